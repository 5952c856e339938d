/*
 * Click handler that plays the click sound, then opens the app URL held by SDKInfo.
 */
using UnityEngine;

public class Comtact : MonoBehaviour

{
    public static string CONTACTURL = "https://www.facebook.com/example-studio";
    public void OnButtonClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        Application.OpenURL(SDKInfo.Inst.APPURL);
    }
}
