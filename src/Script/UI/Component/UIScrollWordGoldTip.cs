/*
 * Component whose RefreshFound hook is empty; it holds no state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollWordGoldTip : MonoBehaviour
{
    public void RefreshFound()
    {

    }
}
