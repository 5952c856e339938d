/*
 * Tracks the letters the player drags across and mirrors them as clones in the answer bar. The bar
 * grows with each added clone and shrinks with each removed one. On release it builds the word,
 * hands it to CreateGameLevel for judging, plays the matching sound, and counts consecutive wrong
 * words. That count can open the spin offer. Clearing restores each letter's color and scale, then
 * fades the bar's clones back into GameObjectPool.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WordsManager : MonoSingleton<WordsManager>
{
    public bool isLock = false;
    public bool isEnter = false;
    public List<GameObject> SelectedWords = new List<GameObject>();
    public Vector3 WordPosition;
    public bool IsSelected = false;
    public ChangeValueType ChangeValue = ChangeValueType.Add;
    /// <summary>
    /// Wrong words in a row. A correct word resets it to 0; extra or repeated words leave it
    /// unchanged.
    /// </summary>
    public int FailCombo = 0;

    /// <summary>
    /// 提示按钮闪光的间隔
    /// </summary>
    public float hintShineTime = 15f;

    private float duration = 0.3f;
    private float selWordWidthByBg = 100;
    private float selWordsRawImageBgHeight = 107;
    private float selWordsRawImageHeight = 70;

    private GameObject _selectedWordsRawImageBg = null;
    private GameObject _selectedWordsRawImage = null;

    /// <summary>
    /// 作答欄
    /// </summary>
    private GameObject SelectedWordsRawImageBg
    {
        get
        {
            if (null == _selectedWordsRawImageBg)
            {
                // Found once under the crossword area by child name, then cached.
                _selectedWordsRawImageBg = PlayUIManager.Instance.CrosswordAreaImage.transform.Find("SelectedWordsRawImageBg").gameObject;
            }
            return _selectedWordsRawImageBg;
        }
    }

    private GameObject SelectedWordsRawImage
    {
        get
        {
            if (null == _selectedWordsRawImage)
            {
                _selectedWordsRawImage = SelectedWordsRawImageBg.transform.Find("SelectedWordsRawImage").gameObject;
            }
            return _selectedWordsRawImage;
        }
    }

    /// <summary>
    /// 方法说明:go是否为上一个选中的字母(手指退回时取消最后一个字母)
    /// </summary>
    public bool CheckLastWord(GameObject go)
    {
        // True when go is the second-to-last letter, meaning the finger moved back. Needs at least
        // two selected letters.
        return SelectedWords.Count > 1 && SelectedWords[SelectedWords.Count - 2] == go;
    }

    public void RemoveCurrentWord()
    {
        // The list must not be empty here.
        GameObject go = SelectedWords[SelectedWords.Count - 1];
        SelectedWords.RemoveAt(SelectedWords.Count - 1);
        ResetWord(go);
    }

    /// <summary>
    /// 作答欄内的字母
    /// </summary>
    public WordDrawLine[] GetWordDrawLins()
    {
        return SelectedWordsRawImage.GetComponentsInChildren<WordDrawLine>();
    }

    /// <summary>
    /// 方法说明:作答欄跟随所选字母增减
    /// </summary>
    public void ChangeValueSelectedWordsRawImage()
    {
        WordDrawLine[] words = GetWordDrawLins();

        // Each call adds or removes at most one clone, the one at the first unmatched index.
        // Callers set ChangeValue before each change.
        if (ChangeValue == ChangeValueType.Add && words.Length < SelectedWords.Count)
        {
            GameObject word = SelectedWords[words.Length].GetComponent<WordDrawLine>().Clone(SelectedWordsRawImage.transform);
            word.GetComponent<Picture>().enabled = false;
            word.transform.localScale = Vector3.one;
            RectTransform rect = word.GetComponent<RectTransform>();
            // Scales the clone so its height becomes 70. A 100x100 letter becomes 70x70.
            float ratio = selWordsRawImageHeight / rect.sizeDelta.y;
            rect.sizeDelta = new Vector2(rect.sizeDelta.x * ratio, rect.sizeDelta.y * ratio);
        }
        else if (ChangeValue == ChangeValueType.Remove && words.Length > SelectedWords.Count)
        {
            MonoSingleton<GameObjectPool>.Instance.CollectObject(words[words.Length - 1].gameObject);
        }

        // Each clone counts as its width plus 5. Two 70-wide clones give 150, so the bar is 150
        // wide and its background is 250.
        float allSelWordsWidthBySwr = 0;
        foreach (var item in GetWordDrawLins())
        {
            allSelWordsWidthBySwr += item.GetComponent<RectTransform>().sizeDelta.x;
            allSelWordsWidthBySwr += 5;
        }
        SelectedWordsRawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(allSelWordsWidthBySwr, selWordsRawImageBgHeight);
        SelectedWordsRawImageBg.GetComponent<RectTransform>().sizeDelta = new Vector2(selWordWidthByBg + allSelWordsWidthBySwr, selWordsRawImageBgHeight);

        Image bg = SelectedWordsRawImageBg.GetComponent<Image>();
        // Stops any fade-out left by an earlier clear before making the background fully opaque
        // again.
        bg.DOKill();
        bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, 1f);
    }

    /// <summary>
    /// 方法说明:松开手指,提交所选单词
    /// </summary>
    public void SubmitSelectedWords()
    {
        isEnter = false;

        // A single letter is not judged; it is only cleared.
        if (SelectedWords.Count > 1)
        {
            string selectedWord = string.Empty;
            foreach (var item in SelectedWords)
            {
                // The word is the selected pictures' image names, upper-cased in selection order.
                selectedWord += item.GetComponent<Picture>().ImageName.ToUpper();
            }

            CreateGameLevel.Instance.SelectedWord = selectedWord;
            CreateGameLevel.Instance.isValidSelectedWords = true;
            CreateGameLevel.Instance.ExcuteSelectedResult();

            switch (CreateGameLevel.Instance.SelectedResult)
            {
                case SelectedResult.Correct:
                    FailCombo = 0;
                    MonoSingleton<LevelSounds>.Instance.PlayAudio("word_got");
                    break;
                case SelectedResult.Extra:
                    MonoSingleton<LevelSounds>.Instance.PlayAudio("word_got_extra");
                    break;
                case SelectedResult.Repeat:
                    MonoSingleton<LevelSounds>.Instance.PlayAudio("word_repeat");
                    break;
                default:
                    FailCombo++;
                    MonoSingleton<LevelSounds>.Instance.PlayAudio("word_wrong");
                    // The spin offer needs both the fail count to reach the SDK threshold and a
                    // chapter at or past the start chapter.
                    if (FailCombo >= SDKInfo.Inst.spinShowFailTimes && CreateGameLevel.Instance.chapterIndex >= SDKInfo.Inst.spinStartChapter)
                    {
                        CreateGameLevel.Instance.ShowSpin();
                    }
                    break;
            }
        }

        // Runs whether or not a word was judged.
        ClearSelectedWords();
    }

    public void LevelPass()
    {
        isEnter = false;
        ClearSelectedWords();
    }

    /// <summary>
    /// 方法说明:清空所选字母,作答欄淡出
    /// </summary>
    private void ClearSelectedWords()
    {
        CreateGameLevel.Instance.selecteIndex = 0;
        foreach (var item in SelectedWords)
        {
            ResetWord(item);
        }
        SelectedWords.Clear();

        // Each clone fades out over duration and is then returned to the pool. The captured local
        // keeps each callback on its own clone.
        foreach (var item in GetWordDrawLins())
        {
            GameObject word = item.gameObject;
            item.GetComponent<Image>().DOFade(0f, duration).OnComplete(() =>
            {
                MonoSingleton<GameObjectPool>.Instance.CollectObject(word);
            });
        }
        SelectedWordsRawImageBg.GetComponent<Image>().DOFade(0f, duration);
    }

    private void ResetWord(GameObject go)
    {
        go.GetComponent<WordDrawLine>().isFirst = true;
        go.GetComponent<Image>().color = Color.white;

        // Shrinks letters by 0.05 for each letter beyond three. A Word.Length of 7 gives 1 - 4 ×
        // 0.05 = 0.8.
        float scale = 1.0f - (CreateGameLevel.Instance.dataInfo.Word.Length - 3) * 0.05f;
        // Stops any running scale tween so the new one is not overridden.
        go.transform.DOKill();
        go.transform.DOScale(scale, duration);
    }

    private IEnumerator WaitHintShine()
    {
        // Repeats until the coroutine is stopped, making the hint button shine every hintShineTime
        // seconds.
        while (true)
        {
            yield return new WaitForSeconds(hintShineTime);
            PlayUIManager.Instance.Hint_Shine();
        }
    }
}
