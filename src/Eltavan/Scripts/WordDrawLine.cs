/*
 * Makes a letter tile respond to drag-to-spell input. A pointer down on an allowed tile clears the
 * answer bar and the drawn line, opens the drag through WordsManager.isEnter and selects the tile.
 * Entering other tiles while dragging selects them too; when WordsManager.CheckLastWord accepts an
 * already-selected tile, the last selection and the line's last vertex are removed instead. In NG,
 * extra-word and star levels, a tile counts only if its letter matches the answer at
 * CreateGameLevel.selecteIndex, which moves forward on each selection and back on each removal.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WordDrawLine : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler {


	/// <summary>
	/// Cleared when this tile is added to SelectedWords; while it is false, entering the tile takes
	/// the removal branch instead.
	/// </summary>
	public bool isFirst = true;
    public bool isClear = true;

	public void OnPointerEnter(PointerEventData eventData)
	{
		// Enter events are ignored until isEnter is set, which OnPointerDown does.
		if (MonoSingleton<WordsManager> .Instance.isEnter == false) 
		{
			return;
		}

		if (isFirst) 
		{
            if (CreateGameLevel.Instance.IsNG())
            {
                string guideAnswer = ShadeUIManager.Instance.isHideFlag == 0 ? ShadeUIManager.Instance.LegAnswer : ShadeUIManager.Instance.GelAnswer;

                // An empty answer bumps isHideFlag and retries once. With LegAnswer empty, the
                // flag goes from 0 to 1 and the retry checks GelAnswer; if that is empty too, the
                // flag reaches 2 and the tile is ignored.
                if (guideAnswer.Length < 1)
                {
                    ShadeUIManager.Instance.isHideFlag++;
                    if (ShadeUIManager.Instance.isHideFlag < 2) this.OnPointerEnter(eventData);
                    return;
                }

                // The match ignores case, so tile E matches answer letter e; any other letter
                // leaves the selection unchanged.
                if (GetComponent<Picture>().ImageName.ToUpper() != guideAnswer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper())
                    return;

                CreateGameLevel.Instance.selecteIndex++;

            }

            if (CreateGameLevel.Instance.IsExtraWord())
            {
                string extraWordAnswer = ShadeUIManager.Instance.ExtraWordAnswer;
                // Here an index past the answer's end rejects the tile instead of reading beyond
                // the string.
                if (extraWordAnswer.Length <= CreateGameLevel.Instance.selecteIndex ||
                    GetComponent<Picture>().ImageName.ToUpper() != extraWordAnswer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper())
                    return;

                CreateGameLevel.Instance.selecteIndex++;
            }

          
			if(CreateGameLevel.Instance.IsStar()) {
                string starAnswer = ShadeUIManager.Instance.StarAnswer;
                if (GetComponent<Picture>().ImageName.ToUpper() != starAnswer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper())
                    return;

                CreateGameLevel.Instance.selecteIndex++;

            }

			isFirst = false;
			MonoSingleton<WordsManager> .Instance.WordPosition = this.transform.position;
			MonoSingleton<WordsManager> .Instance.SelectedWords.Add (this.gameObject);
			MonoSingleton<WordsManager> .Instance.IsSelected = true;
			MonoSingleton<WordsManager>.Instance.ChangeValue = ChangeValueType.Add;
			WordAni ();
		} 
        else if (MonoSingleton<WordsManager>.Instance.CheckLastWord(this.gameObject) && MonoSingleton<WordsManager>.Instance.SelectedWords.Count > 1)
        {
            // Steps selecteIndex back by one to match the removed letter.
            CreateGameLevel.Instance.selecteIndex--;

			MonoSingleton<WordsManager>.Instance.ChangeValue = ChangeValueType.Remove;
			MonoSingleton<WordsManager>.Instance.RemoveCurrentWord ();
            isClear = true;
            DrawLine.Instance.RemoveLastVertex();
        }

		// Runs after every enter that passed the isEnter check, including ones that neither add
		// nor remove.
		MonoSingleton<WordsManager>.Instance.ChangeValueSelectedWordsRawImage ();
    }

	public void OnPointerDown(PointerEventData eventData)
    {
        // isLock blocks starting a new trace entirely.
        if (MonoSingleton<WordsManager>.Instance.isLock)
            return;

        if (CreateGameLevel.Instance.IsNG()) {
            Debug.Log(ShadeUIManager.Instance.LegAnswer + "/" + ShadeUIManager.Instance.GelAnswer);
            string guideAnswer = ShadeUIManager.Instance.isHideFlag == 0 ? ShadeUIManager.Instance.LegAnswer : ShadeUIManager.Instance.GelAnswer;

            if (guideAnswer.Length < 1)
            {
                ShadeUIManager.Instance.isHideFlag++;
                if (ShadeUIManager.Instance.isHideFlag < 2) this.OnPointerDown(eventData);
                return;
            }

            if (GetComponent<Picture>().ImageName.ToUpper()!= guideAnswer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper())
                return;

            CreateGameLevel.Instance.selecteIndex++;
        }

        if (CreateGameLevel.Instance.IsExtraWord())
        {
            string extraWordAnswer = ShadeUIManager.Instance.ExtraWordAnswer;
            if (GetComponent<Picture>().ImageName.ToUpper() !=
                extraWordAnswer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper())
                return;

            CreateGameLevel.Instance.selecteIndex++;
        }

        if (CreateGameLevel.Instance.IsStar()) {
            string starAnswer = ShadeUIManager.Instance.StarAnswer;
            if (GetComponent<Picture>().ImageName.ToUpper() != starAnswer[CreateGameLevel.Instance.selecteIndex].ToString().ToUpper())
                return;

            CreateGameLevel.Instance.selecteIndex++;

        }

        // Set only after the guide checks pass, so a rejected first letter never opens the drag.
        MonoSingleton<WordsManager>.Instance.isEnter = true;
        DrawLine.Instance.PlayAudio();

        //清除作答欄內的text
        foreach (var item in MonoSingleton<WordsManager>.Instance.GetWordDrawLins())
        {
            // Tweens on each answer-bar image are killed before it returns to the pool, so none
            // keeps running on a reused object.
            item.GetComponent<Image>().DOKill();
            MonoSingleton<GameObjectPool>.Instance.CollectObject(item.gameObject, 0f);
        }

        //清線
        DrawLine.Instance.ClearLine();

        if (isFirst) {
            isFirst = false;
            MonoSingleton<WordsManager>.Instance.WordPosition = this.transform.position;
            MonoSingleton<WordsManager>.Instance.SelectedWords.Add(this.gameObject);
            MonoSingleton<WordsManager>.Instance.IsSelected = true;
            MonoSingleton<WordsManager>.Instance.ChangeValue = ChangeValueType.Add;
            WordAni();
        }

        MonoSingleton<WordsManager>.Instance.ChangeValueSelectedWordsRawImage();


    }

	private void ResetWord()
	{
		GetComponent<Image> ().color = Color.white;
		// Returns the tile to white, then scales it back to 1 over one second, after which any
		// tweens on the transform are killed.
		transform.DOScale (1f, 1f).OnComplete(()=>
		{
			transform.DOKill();
		});
	}

	private void WordAni()
	{
        // The Easter theme uses its own tint; Default and every other theme share one tint.
        if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Default)
            GetComponent<Image>().color = new Color32(255, 182, 95, 255);
        else if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter)
            GetComponent<Image>().color = new Color32(205, 109, 255, 255);
        else
            GetComponent<Image>().color = new Color32(255, 182, 95, 255);

        // Longer words shrink the tile more: 5 letters gives 1 - 2×0.05 = 0.9, and 3 letters gives
        // 1.0.
        float baseScale = 1.0f - (CreateGameLevel.Instance.dataInfo.Word.Length - 3) * 0.05f;

        var loopCurve = GetComponent<Picture>().loop;

        // Any running pulse is killed first; then a 0.1 s dip to baseScale is followed by a 0.75 s
        // grow to 1.2, eased by the tile's Picture.loop curve.
        transform.DOKill ();
		transform.DOScale (baseScale, 0.1f).OnComplete(()=>
		{		
				transform.DOScale (1.2f, 0.75f).SetEase (loopCurve);
		});
	}

	public GameObject Clone(Transform parent)
	{
		GameObject wordClone = GameObject.Instantiate(this.gameObject);
		// The copy's WordDrawLine is disabled so it ignores pointer events, and its tilt is
		// cleared before it is parented.
		wordClone.GetComponent<WordDrawLine>().enabled = false;
		wordClone.transform.rotation = Quaternion.identity;
		wordClone.gameObject.transform.SetParent (parent);
        return wordClone;
	}
}
