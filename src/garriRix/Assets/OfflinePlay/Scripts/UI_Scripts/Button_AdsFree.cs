/*
 * Button handler that only plays the click sound.
 */
using UnityEngine;

public class AdsFree : MonoBehaviour 
{
    public void OnButtonClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
    }
}
