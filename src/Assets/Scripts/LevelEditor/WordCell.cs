/*
 * Editor grid cell holding one letter entry and one of four square types, shown through an input
 * field, a text label and two tinted images. OnWordChange and ChangeType update the state from the
 * UI, SetCell sets it from level data, and each ends in Refresh to restyle the cell.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WordCell : MonoBehaviour
{
    /// <summary>
    /// The type drives both styling and GetLetter; an Empty cell reports no letter even if m_Word
    /// holds text.
    /// </summary>
    private SquareType m_type;
    [SerializeField]
    protected InputField Text_Input;
    [SerializeField]
    protected Text Text_Word;
    [SerializeField]
    protected Image Image_BG;
    [SerializeField]
    protected Image Image_ChangeButton;
    private Color32 Color_Button = new Color32(77, 163, 127, 255);

    /// <summary>
    /// Assigned only in OnWordChange, from the input field's text.
    /// </summary>
    private string m_Word = string.Empty;
    // Use this for initialization
    void Start()
    {
        Refresh();
    }

    /// <summary>
    /// 单词更改 ---InputField
    /// </summary>
    public void OnWordChange()
    {
        m_Word = Text_Input.text;
        // Clearing the text empties the cell; typing into an empty cell makes it a plain word
        // cell, while a star or hint cell keeps its type.
        if (m_Word == string.Empty)
        {
            m_type = SquareType.Empty;
        }
        else if (m_type == SquareType.Empty)
        {
            m_type = SquareType.Word;
        }
        Refresh();
    }

    /// <summary>
    /// 类型更改  --- 按钮
    /// </summary>
    public void ChangeType()
    {
        // Steps to the next of the four types by numeric value, wrapping after the fourth back to
        // zero; the letter is untouched, so a cell with no text can still get a word type.
        m_type = (SquareType)(((int)m_type + 1) % 4);
        Refresh();
    }

    /// <summary>
    /// 更新格子样式
    /// </summary>
    void Refresh()
    {
        switch (m_type)
        {
            case SquareType.Empty:
                Image_BG.color = new Color(1f, 1f, 1f, 0.2f);
                // Empty cells dim the background, give the button the usual colour at low alpha
                // and hide the text.
                Image_ChangeButton.color = new Color32(77, 163, 127, 60);
                Text_Word.text = string.Empty;
                Text_Word.color = Color.clear;
                break;
            case SquareType.Word:
                Image_BG.color = Color.white;
                Image_ChangeButton.color = Color_Button;
                Text_Word.text = m_Word;
                Text_Word.color = Color.black;
                break;
            case SquareType.Word_Star:
                Image_BG.color = Color.white;
                Image_ChangeButton.color = Color_Button;
                Text_Word.text = m_Word;
                Text_Word.color = Color.red;
                break;
            case SquareType.Word_Star_Hint:
                Image_BG.color = Color.white;
                Image_ChangeButton.color = Color_Button;
                Text_Word.text = m_Word;
                Text_Word.color = new Color32(255, 160, 58, 255);
                break;
        }
    }

    /// <summary>
    /// 按钮大小 随格子大小调整
    /// </summary>
    /// <param name="newScale"></param>
    public void SetButtonScale(float newScale)
    {
        Image_ChangeButton.transform.localScale = Vector2.one * newScale;
    }

    /// <summary>
    /// 按照参数 设置格子
    /// </summary>
    /// <param name="Letter"></param>
    /// <param name="type"></param>
    public void SetCell(string Letter, SquareType type)
    {
        // Writes the input field, not m_Word; m_Word reflects the new text only once OnWordChange
        // runs.
        Text_Input.text = Letter;
        m_type = type;
        Refresh();
    }

    /// <summary>
    /// 获取格子文字
    /// </summary>
    /// <returns></returns>
    public string GetLetter()
    {
        if (m_type == SquareType.Empty) { return string.Empty; }
        return m_Word;
    }

    public SquareType GetSquareType()
    {
        return m_type;
    }

}
