/*
 * On pointer release, and only when WordsManager.isEnter is true, submits the selected word
 * through WordsManager and clears the swipe line.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClearDrawLine : MonoBehaviour, IPointerUpHandler
{
    public void OnPointerUp(PointerEventData eventData)
    {
        if (MonoSingleton<WordsManager>.Instance.isEnter == false)
        {
            return;
        }

        //提交所选单词
        MonoSingleton<WordsManager>.Instance.SubmitSelectedWords();

        //清線
        DrawLine.Instance.ClearLine();
    }
}
