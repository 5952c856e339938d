/*
 * Button handler that, on click, plays the click sound, moves the collection UI in, sets the
 * collection flag and runs the group animation. Press and release tint a child background gray and
 * back to white.
 */
using UnityEngine;

public class Collection : MonoBehaviour 
{
    /// <summary>
    /// Looked up lazily on the first press or release, at the child path
    /// CollectionButton/CollectionBgImage.
    /// </summary>
    private GameObject CollectionBgImage;
    public void OnButtonClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        UIMovement.GetInstance().UI_MyMoveIn(CollectionUIManager.Instance.Scaler);
        CollectionUIManager.Instance.isCollection = true;
        Aux_BtnAni.grpIn("CollectionButton");
    }

    public void OnButtonDown()
    {
        if (CollectionBgImage == null)
        {
            CollectionBgImage = transform.Find("CollectionButton").Find("CollectionBgImage").gameObject;
        }
        // 200 of 255 per channel darkens the image to about 78% while it is held.
        CollectionBgImage.GetComponent<UnityEngine.UI.Image>().color = new Color32(200, 200, 200, 255);
    }

    public void OnButtonUp()
    {
        if (CollectionBgImage == null)
        {
            CollectionBgImage = transform.Find("CollectionButton").Find("CollectionBgImage").gameObject;
        }
        CollectionBgImage.GetComponent<UnityEngine.UI.Image>().color = Color.white;
    }
}
