/*
 * Opens and closes the list of the current level's extra words. Show activates the list canvas,
 * adds a WordsText label under WordsImage for each word and slides this panel down to y 52. Close
 * deactivates the canvas, destroys every label, including inactive ones, and slides the panel up
 * to y 964, both over 2 s along curve.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ExtraWordsList : MonoBehaviour {
    public AnimationCurve curve;  
    [HideInInspector]
    public void OnButtonClickClose()
    {
        ExtraWordsListUIManager.Instance.gameObject.SetActive(false);
        Transform wordsImage = ExtraWordsListUIManager.Instance.ExtraWordsListImage.transform.Find("WordsImage");
        Text[] wordsText = wordsImage.GetComponentsInChildren<Text>(true);
        foreach(Text w in wordsText)
        {
            Destroy(w.gameObject);
        }
        transform.DOLocalMove(new Vector3(0, 964, 0), 2.0f).SetEase(curve);
    

    }
    public void OnButtonClickShow()
    {
        ExtraWordsListUIManager.Instance.gameObject.SetActive(true);
        foreach (string word in CreateGameLevel.Instance.dataInfo.ExtraWords)
        {

            GameObject wordsTextPrefab = (GameObject)ResourceManager.LoadObject("Prefab", "WordsText");
            GameObject text = GameObject.Instantiate(wordsTextPrefab);
            text.GetComponent<Text>().text = word;

            Transform extra_wordsImageTransform = ExtraWordsListUIManager.Instance.ExtraWordsListImage.transform.Find("WordsImage");
            text.transform.SetParent(extra_wordsImageTransform);


        }
        transform.DOLocalMove(new Vector3(0, 52, 0), 2.0f).SetEase(curve);
    }
}
