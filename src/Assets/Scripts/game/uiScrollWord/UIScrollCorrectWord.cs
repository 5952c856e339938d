/*
 * Shows a word in a Text and widens its own rect to the text's preferred width plus padding on
 * both sides; e.g. a preferred width of 80 with padding 20 gives 120. Ticking debug in the
 * Inspector applies debugStr once on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollCorrectWord : BaseMonoPoolObj<UIScrollCorrectWord> {
    public Text txt;

    /// <summary>
    /// 文本与左上角偏移量
    /// </summary>
    [Header("文本与左上角偏移量")]
    public Vector2 txtOffSet = new Vector2(22, -24);

    public bool debug;
    public string debugStr;
    public float padding = 20;

    public void SetWord(string word)
    {
        txt.text = word;
        RectTransform t = (RectTransform)transform;
        float width = txt.preferredWidth + padding * 2;
        Vector2 size = t.sizeDelta;
        size.x = width;
        t.sizeDelta = size;
    }

    void Update()
    {
        if (debug)
        {
            debug = false;
            SetWord(debugStr);
        }
    }
}
