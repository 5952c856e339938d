/*
 * Opens the collection panel: it plays the click sound, slides the scaler in, sets isCollection
 * and plays the CollectionButton group entrance.
 */
using UnityEngine;

public class CollectionButton : ABaseBttController
{
    public void OnCollectionButton()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        UIMovement.GetInstance().UI_MyMoveIn(CollectionUIManager.Instance.Scaler);
        CollectionUIManager.Instance.isCollection = true;
        Aux_BtnAni.grpIn("CollectionButton", null);
    }

}
