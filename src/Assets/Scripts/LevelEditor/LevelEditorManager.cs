/*
 * Drives a grid editor for word levels: it loads a GameLevel for the chapter, section and level
 * picked in the input fields and shows its size, letters and star cells on a pool of WordCell
 * objects. It also writes edited grids back into GameData_LevelEditor.m_Levels. LoadLevel is the
 * hub: it copies size and words from dataInfo into the UI, rebuilds the cells through
 * refreshCells, and records the level in PlayerPrefs so Start reopens it. Cells are indexed
 * row-major, y * columns + x, in m_Cells, dataInfo.Map and both star index lists. The word scans
 * read letters from the cells, not from dataInfo.Map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelEditorManager : MonoBehaviour
{
    [SerializeField]
    protected Slider Slider_Row;
    [SerializeField]
    protected Slider Slider_Col;
    [SerializeField]
    protected Text Text_Row;
    [SerializeField]
    protected Text Text_Col;
    [SerializeField]
    protected Text Text_Word;
    [SerializeField]
    protected Text Text_ValidWords;
    [SerializeField]
    protected GridLayoutGroup GridCellGroup;
    [SerializeField]
    protected GameObject Prefab_Cell;
    [SerializeField]
    protected InputField Text_Chapter;
    [SerializeField]
    protected InputField Text_Sction;
    [SerializeField]
    protected InputField Text_Level;
    [SerializeField]
    protected Toggle Toggle_ButterFly;

    /// <summary>
    /// Level being edited; LoadLevel replaces it and ChangeSquareScale rewrites its size, map and
    /// star lists. X is the column count and Y the row count.
    /// </summary>
    private GameLevel dataInfo;

    /// <summary>
    /// PlayerPrefs key for the packed level number chapter * 100000 + section * 1000 + level;
    /// chapter 1, section 1, level 2 packs to 101002.
    /// </summary>
    private string EDIT_LEVEL_PASS_KEY = "EDIT_LEVEL_PASS_KEY";
    /// <summary>
    /// Numeric parts of the level address; ParseCustomPass and OnPassChange set them, and the
    /// chapter, section and level names are built from them.
    /// </summary>
    int Count_Chapter = 1;
    int Count_Section = 1;
    int Count_Level = 2;

    /// <summary>
    /// Pixel bounds the grid must fit inside; refreshCells derives the cell size from them.
    /// </summary>
    private int MaxX = 620;
    private int MaxY = 420;

    private int Size_Cell = 120;
    private int Scale_Row = 3;

    private int Scale_Col = 3;
    /// <summary>
    /// Cell components in row-major order; refreshCells grows or shrinks the list to rows *
    /// columns.
    /// </summary>
    private List<WordCell> m_Cells = new List<WordCell>();

    private string word = string.Empty;
    /// <summary>
    /// Valid words joined with spaces for display, built by RefreshWords.
    /// </summary>
    private string validWords = string.Empty;
    /// <summary>
    /// Resource names of the level, each number zero padded to three digits by CombinePass.
    /// </summary>
    private string chapter = "Chapter001";
    private string section = "Section001";
    private string level = "Level002";

    // Use this for initialization
    void Start()
    {
        // ParseCustomPass must run first so LoadLevel opens the level stored in PlayerPrefs rather
        // than the field defaults.
        ParseCustomPass();
        LoadLevel();
    }

    void LoadLevel()
    {
        //加载数据
        dataInfo = ResourceManager.LoadGameLevel(chapter, section, level);
        //刷新行列数据
        Scale_Col = dataInfo.X;
        Scale_Row = dataInfo.Y;
        // Scale_Row and Scale_Col already hold the loaded size, so if ChangeSquareScale runs from
        // a slider change here it finds the size unchanged and leaves the loaded map alone.
        Slider_Row.value = Scale_Row;
        Slider_Col.value = Scale_Col;
        Text_Row.text = Scale_Row + "行";
        Text_Col.text = Scale_Col + "列";
        Toggle_ButterFly.isOn = dataInfo.IsButterfly;

        //有效单词/还原的单词
        RefreshWords();
        // refreshCells needs dataInfo and the scale fields set above, since it sizes the pool and
        // fills the cells from dataInfo.Map.
        refreshCells();
        // Storing the packed number and the dash-joined name lets the next Start reopen this
        // level.
        PlayerPrefs.SetInt(EDIT_LEVEL_PASS_KEY, Count_Chapter * 100000 + Count_Section * 1000 + Count_Level);
        PlayerPrefs.SetString("customsPass", chapter + "-" + section + "-" + level);
    }

    /// <summary>
    /// 单词 提示词 有关项
    /// </summary>
    void RefreshWords()
    {
        //有效单词/还原单词
        word = dataInfo.Word;
        Text_Word.text = word;

        // ValidWords is stored pipe separated; splitting and rejoining with spaces turns "CAT|DOG"
        // into "CAT DOG". An empty ValidWords gives one empty entry and an empty display.
        string[] words = dataInfo.ValidWords.Split('|');
        this.validWords = string.Empty;
        for (int i = 0, max = words.Length; i < max; i++)
        {
            if (i > 0)
            {
                this.validWords += " ";
            }
            this.validWords += words[i];
        }
        Text_ValidWords.text = validWords;


    }

    #region 行列设置相关
    /// <summary>
    /// slider倍速变化行列值
    /// </summary>
    /// <param name="isRow"></param>
    public void ChangeSquareScale(bool isRow)
    {
        // The old size is kept because m_Cells is still laid out with the old column count until
        // refreshCells runs.
        int oldRow = Scale_Row;
        int oldCol = Scale_Col;
        if (isRow)
        {
            Scale_Row = (int)Slider_Row.value;
            Text_Row.text = Scale_Row + "行";
            dataInfo.Y = Scale_Row;
        }
        else
        {
            Scale_Col = (int)Slider_Col.value;
            Text_Col.text = Scale_Col + "列";
            dataInfo.X = Scale_Col;
        }
        //行列变了 先把格子里的编辑按原来的行列位置存回数据
        if (oldRow != Scale_Row || oldCol != Scale_Col)
        {
            // Map and star lists are rebuilt from the cells on screen, so unsaved edits survive
            // the resize. Each cell is read at its old index y * oldCol + x and written at y *
            // Scale_Col + x; going from 3 to 4 columns moves row 1, column 0 from index 3 to index
            // 4. Positions outside the old grid become empty, and cells outside the new grid are
            // dropped.
            dataInfo.Map = new List<string>();
            dataInfo.WordStar = new List<int>();
            dataInfo.WordMapStar = new List<int>();
            for (int y = 0; y < Scale_Row; y++)
            {
                for (int x = 0; x < Scale_Col; x++)
                {
                    WordCell cell = (y < oldRow && x < oldCol) ? m_Cells[y * oldCol + x] : null;
                    dataInfo.Map.Add(cell == null ? string.Empty : cell.GetLetter());
                    if (cell != null && cell.GetSquareType() == SquareType.Word_Star)
                    {
                        dataInfo.WordStar.Add(y * Scale_Col + x);
                    }
                    else if (cell != null && cell.GetSquareType() == SquareType.Word_Star_Hint)
                    {
                        dataInfo.WordMapStar.Add(y * Scale_Col + x);
                    }
                }
            }
        }
        refreshCells();
    }

    /// <summary>
    /// 刷新格子布局
    /// </summary>
    void refreshCells()
    {
        // Cell size is the smaller of the height fit and the width fit, leaving a 5 pixel gap per
        // cell. For 3 rows and 3 columns: (420 - 5) / 3 - 5 = 133 and (620 - 5) / 3 - 5 = 200, so
        // cells are 133 pixels. Both counts must be nonzero, since they divide.
        Size_Cell = (MaxY - 5) / Scale_Row - 5;
        int colCellSize = (MaxX - 5) / Scale_Col - 5;
        if (Size_Cell > colCellSize)
        {
            Size_Cell = colCellSize;
        }
        GridCellGroup.cellSize = Vector2.one * Size_Cell;
        // The grid rectangle fits the cells with their spacing plus a 15 pixel margin; 3 columns
        // of 133 give (133 + 5) * 3 + 15 = 429.
        GridCellGroup.GetComponent<RectTransform>().sizeDelta = new Vector2((Size_Cell + 5) * Scale_Col + 15, (Size_Cell + 5) * Scale_Row + 15);

        int cellCount = Scale_Col * Scale_Row;
        //格子数不够添加格子
        if (cellCount > m_Cells.Count)
        {
            // New cells are appended and named by index, which keeps m_Cells in row-major order.
            for (int i = m_Cells.Count; i < cellCount; i++)
            {
                GameObject cell = GameObject.Instantiate(Prefab_Cell, GridCellGroup.transform);
                cell.transform.localScale = Vector3.one;
                cell.name = i.ToString();
                m_Cells.Add(cell.GetComponent<WordCell>());
            }
        }
        //格子数超过 删除格子
        else if (cellCount < m_Cells.Count)
        {
            // Surplus cells are removed from the end; each leaves the list at once, while Unity
            // destroys its object at the end of the frame.
            int tIndex = m_Cells.Count;
            while (tIndex > cellCount)
            {
                tIndex--;
                GameObject.Destroy(m_Cells[tIndex].gameObject);
                m_Cells.RemoveAt(tIndex);

            }
        }

        //调整格子size 按钮大小
        for (int i = 0; i < cellCount; i++)
        {
            // Button scale follows the cell size relative to 80 pixels: a 133 pixel cell gives 133
            // * 0.6 / 80, about 1.0.
            float scaleValue = Size_Cell * 0.6f / 80f;
            m_Cells[i].SetButtonScale(scaleValue);
            SquareType type = SquareType.Empty;
            string letter = string.Empty;

            // Every cell is reset first: a nonempty map entry makes a plain word cell, and a
            // missing or empty entry makes an empty cell.
            if (dataInfo.Map.Count > i && dataInfo.Map[i].Length > 0)
            {
                letter = dataInfo.Map[i];
                type = SquareType.Word;
            }
            m_Cells[i].SetCell(letter, type);
        }

        // Star indices then override the type of their cells, keeping the letter from the map;
        // indices beyond the pool are skipped.
        int starCount = dataInfo.WordStar.Count;
        for (int i = 0; i < starCount; i++)
        {
            if (m_Cells.Count > dataInfo.WordStar[i])
            {
                m_Cells[dataInfo.WordStar[i]].SetCell(dataInfo.Map[dataInfo.WordStar[i]], SquareType.Word_Star);
            }
        }

        // Hint stars are applied after stars, so an index in both lists ends as a hint star.
        starCount = dataInfo.WordMapStar.Count;
        for (int i = 0; i < starCount; i++)
        {
            if (m_Cells.Count > dataInfo.WordMapStar[i])
            {
                m_Cells[dataInfo.WordMapStar[i]].SetCell(dataInfo.Map[dataInfo.WordMapStar[i]], SquareType.Word_Star_Hint);
            }
        }
    }
    #endregion


    #region 保存加载


    /// <summary>
    /// Joins the level names with underscores, for example "Chapter001_Section001_Level002".
    /// </summary>
    string CombineCustomsPass()
    {
        return chapter + "_" + section + "_" + level;
    }

    /// <summary>
    /// Left-pads with zeros to three digits: 7 gives "007", 42 gives "042", and 1234, already
    /// longer, stays "1234".
    /// </summary>
    string CombinePass(int index)
    {
        string padded = string.Empty;
        for (int i = 3, max = index.ToString().Length; i > max; i--)
        {
            padded += "0";
        }
        padded += index.ToString();
        return padded;
    }

    void ParseCustomPass()
    {
        // The default literal is decimal 101002, since a leading zero does not make a C# literal
        // octal, so with nothing stored the editor opens chapter 1, section 1, level 2. Unpacking
        // reverses LoadLevel: 101002 % 1000 = 2 for the level, 101002 / 1000 = 101, then 101 % 100
        // = 1 section and 101 / 100 = 1 chapter. Only sections below 100 and levels below 1000
        // round-trip.
        int pass = PlayerPrefs.GetInt(EDIT_LEVEL_PASS_KEY, 0101002);
        Count_Level = pass % 1000;
        pass = pass / 1000;
        Count_Section = pass % 100;
        Count_Chapter = pass / 100;
        chapter = "Chapter" + CombinePass(Count_Chapter);
        section = "Section" + CombinePass(Count_Section);
        level = "Level" + CombinePass(Count_Level);
        Text_Chapter.text = Count_Chapter.ToString();
        Text_Sction.text = Count_Section.ToString();
        Text_Level.text = Count_Level.ToString();
    }

    /// <summary>
    /// Index 0, 1 or 2 selects the chapter, section or level field. Text that does not parse as an
    /// integer is ignored and the previous number stays; nothing loads until Button_LoadLevel.
    /// </summary>
    public void OnPassChange(int index)
    {
        try
        {
            switch (index)
            {
                case 0:
                    Count_Chapter = int.Parse(Text_Chapter.text);
                    chapter = "Chapter" + CombinePass(Count_Chapter);
                    break;
                case 1:
                    Count_Section = int.Parse(Text_Sction.text);
                    section = "Section" + CombinePass(Count_Section);
                    break;
                case 2:
                    Count_Level = int.Parse(Text_Level.text);
                    level = "Level" + CombinePass(Count_Level);
                    break;
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// The three names are rebuilt from the numbers so values typed since the last load take
    /// effect.
    /// </summary>
    public void Button_LoadLevel()
    {
        chapter = "Chapter" + CombinePass(Count_Chapter);
        section = "Section" + CombinePass(Count_Section);
        level = "Level" + CombinePass(Count_Level);
        LoadLevel();
    }

    public void Button_SaveLevel()
    {
        // The saved level is built from the cells as they are now, not from dataInfo.Map, so every
        // edit on screen is included.
        GameLevel editedLevel = new GameLevel();
        editedLevel.IsButterfly = Toggle_ButterFly.isOn;
        editedLevel.X = Scale_Col;
        editedLevel.Y = Scale_Row;
        int max = m_Cells.Count;
        Debug.Log(m_Cells.Count + "/" + max);
        for (int i = 0; i < max; i++)
        {
            editedLevel.Map.Add(m_Cells[i].GetLetter());
            switch (m_Cells[i].GetSquareType())
            {
                case SquareType.Word_Star:
                    editedLevel.WordStar.Add(i);
                    // IsStar becomes true when at least one cell is a star cell.
                    editedLevel.IsStar = true;
                    break;
                case SquareType.Word_Star_Hint:
                    editedLevel.WordMapStar.Add(i);
                    break;
            }
        }

        // ValidWords is recomputed from the grid before being copied; Word is copied as it stands,
        // so the key word changes only through the key-word buttons.
        ReFreshValidWords();
        editedLevel.ValidWords = this.dataInfo.ValidWords;
        editedLevel.Word = this.dataInfo.Word;

        // Levels are keyed by the concatenated names, such as "Chapter001Section001Level002"; an
        // existing entry is replaced.
        if (!GameData_LevelEditor.m_Levels.ContainsKey(this.chapter + this.section + this.level))
        {
            GameData_LevelEditor.m_Levels.Add(this.chapter + this.section + this.level, editedLevel);
        }
        else
        {
            GameData_LevelEditor.m_Levels[this.chapter + this.section + this.level] = editedLevel;
        }

        // Reloading resets sliders, words and cells to what LoadLevel gets for this address and
        // records it in PlayerPrefs.
        LoadLevel();
    }

    public void Button_Play()
    {
        // The grid is saved before the play scene loads.
        Button_SaveLevel();
        SceneManager.LoadScene("GamePlayScene");
    }


    //刷新有效单词
    void ReFreshValidWords()
    {
        // Words are maximal runs of two or more nonempty cells, found across rows left to right
        // and then down columns top to bottom; a row "C A T _ O" yields "CAT" and drops the lone
        // "O".
        GameLevel data = dataInfo;
        data.ValidWords = string.Empty;
        string Validword = string.Empty;

        //横列
        List<string> words = new List<string>();
        for (int y = 0; y < Scale_Row; y++)
        {
            for (int x = 0; x < Scale_Col; x++)
            {
                if (m_Cells[y * Scale_Col + x].GetLetter().Equals(string.Empty))//遇上空格就终止（空格的下一个是新词）
                {
                    // A run ends at an empty cell; each word is kept once, in order of first
                    // appearance.
                    if (Validword.Length > 1 && !words.Contains(Validword))
                    {
                        words.Add(Validword);
                    }
                    Validword = string.Empty;
                    continue;
                }
                Validword += m_Cells[y * Scale_Col + x].GetLetter();

                // The last cell of a row also ends a run, so runs never carry over to the next
                // row.
                if (Scale_Col - x == 1)
                {
                    if (Validword.Length > 1 && !words.Contains(Validword))
                    {
                        words.Add(Validword);
                    }
                    Validword = string.Empty;
                    continue;
                }
            }
        }
        //竖列
        for (int x = 0; x < Scale_Col; x++)
        {
            for (int y = 0; y < Scale_Row; y++)
            {
                if (m_Cells[x + y * Scale_Col].GetLetter().Equals(string.Empty))//遇上空格就终止（空格的下一个是新词）
                {
                    if (Validword.Length > 1 && !words.Contains(Validword))
                    {
                        words.Add(Validword);
                    }
                    Validword = string.Empty;
                    continue;
                }
                Validword += m_Cells[x + y * Scale_Col].GetLetter();

                if (Scale_Row - y == 1)
                {
                    if (Validword.Length > 1 && !words.Contains(Validword))
                    {
                        words.Add(Validword);
                    }
                    Validword = string.Empty;
                    continue;
                }
            }
        }

        // Joins with '|' between words and none after the last: "CAT" and "DOG" become "CAT|DOG".
        for (int i = 0, max = words.Count; i < max; i++)
        {
            //如果到最后了 就不加| 否则 加一个| 方便做区分
            if (max - i > 1)
            {
                data.ValidWords += words[i] + "|";
            }
            else
            {
                data.ValidWords += words[i];
            }
        }

        // RefreshWords then shows the new list.
        RefreshWords();
    }

    /// <summary>
    ///（全部重置）全部刷新 包括单词根
    /// </summary>
    public void Button_ResetKeyWord()
    {
        // Same scan as ReFreshValidWords, but the longest run is also kept as the key word; on
        // equal length the first found wins, rows before columns, because the comparison is
        // strict.
        GameLevel data = dataInfo;
        data.ValidWords = string.Empty;
        string Validword = string.Empty;
        string keyWord = string.Empty;

        //横列
        List<string> words = new List<string>();
        for (int y = 0; y < Scale_Row; y++)
        {
            for (int x = 0; x < Scale_Col; x++)
            {
                if (m_Cells[y * Scale_Col + x].GetLetter().Equals(string.Empty))//遇上空格就终止（空格的下一个是新词）
                {
                    if (Validword.Length > 1)
                    {
                        if (!words.Contains(Validword))
                        {
                            words.Add(Validword);
                        }
                        if (Validword.Length > keyWord.Length)
                        {
                            keyWord = Validword;
                        }
                    }
                    Validword = string.Empty;
                    continue;
                }
                Validword += m_Cells[y * Scale_Col + x].GetLetter();

                if (Scale_Col - x == 1)
                {
                    if (Validword.Length > 1 && !words.Contains(Validword))
                    {
                        words.Add(Validword);
                    }
                    // The two-letter check is not applied at a row end, so when nothing longer has
                    // been found a single letter ending a row can become the key word.
                    if (Validword.Length > keyWord.Length)
                    {
                        keyWord = Validword;
                    }
                    Validword = string.Empty;
                    continue;
                }
            }
        }
        //竖列
        for (int x = 0; x < Scale_Col; x++)
        {
            for (int y = 0; y < Scale_Row; y++)
            {
                if (m_Cells[x + y * Scale_Col].GetLetter().Equals(string.Empty))//遇上空格就终止（空格的下一个是新词）
                {
                    if (Validword.Length > 1)
                    {
                        if (!words.Contains(Validword))
                        {
                            words.Add(Validword);
                        }
                        if (Validword.Length > keyWord.Length)
                        {
                            keyWord = Validword;
                        }
                    }
                    Validword = string.Empty;
                    continue;
                }
                Validword += m_Cells[x + y * Scale_Col].GetLetter();

                if (Scale_Row - y == 1)
                {
                    if (Validword.Length > 1 && !words.Contains(Validword))
                    {
                        words.Add(Validword);
                    }
                    if (Validword.Length > keyWord.Length)
                    {
                        keyWord = Validword;
                    }
                    Validword = string.Empty;
                    continue;
                }
            }
        }

        for (int i = 0, max = words.Count; i < max; i++)
        {
            //如果到最后了 就不加| 否则 加一个| 方便做区分
            if (max - i > 1)
            {
                data.ValidWords += words[i] + "|";
            }
            else
            {
                data.ValidWords += words[i];
            }
        }
        // The longest word, unscrambled, becomes the level's Word.
        data.Word = keyWord;
        RefreshWords();
    }

    /// <summary>
    ///刷新key 的单词 不刷新有效的单词
    /// </summary>
    public void Button_RefreshKeyWord()
    {
        // Valid words are recomputed first; the scan below only looks for the longest run.
        ReFreshValidWords();
        GameLevel data = dataInfo;
        string Validword = string.Empty;
        string keyWord = string.Empty;

        //横列
        for (int y = 0; y < Scale_Row; y++)
        {
            for (int x = 0; x < Scale_Col; x++)
            {
                if (m_Cells[y * Scale_Col + x].GetLetter().Equals(string.Empty))//遇上空格就终止（空格的下一个是新词）
                {
                    if (Validword.Length > 1)
                    {

                        if (Validword.Length > keyWord.Length)
                        {
                            keyWord = Validword;
                        }
                    }
                    Validword = string.Empty;
                    continue;
                }
                Validword += m_Cells[y * Scale_Col + x].GetLetter();

                if (Scale_Col - x == 1)
                {
                    if (Validword.Length > keyWord.Length)
                    {
                        keyWord = Validword;
                    }
                    Validword = string.Empty;
                    continue;
                }
            }
        }
        //竖列
        for (int x = 0; x < Scale_Col; x++)
        {
            for (int y = 0; y < Scale_Row; y++)
            {
                if (m_Cells[x + y * Scale_Col].GetLetter().Equals(string.Empty))//遇上空格就终止（空格的下一个是新词）
                {
                    if (Validword.Length > 1)
                    {

                        if (Validword.Length > keyWord.Length)
                        {
                            keyWord = Validword;
                        }
                    }
                    Validword = string.Empty;
                    continue;
                }
                Validword += m_Cells[x + y * Scale_Col].GetLetter();

                if (Scale_Row - y == 1)
                {
                    if (Validword.Length > keyWord.Length)
                    {
                        keyWord = Validword;
                    }
                    Validword = string.Empty;
                    continue;
                }
            }
        }

        // Each position is swapped with one drawn from the whole word, Random.Range excluding its
        // upper bound, so "CAT" may become "TCA" or stay unchanged.
        char[] letters = keyWord.ToCharArray();
        for (int i = 0, max = letters.Length; i < max; i++)
        {
            char temp = letters[i];
            int randomIndex = UnityEngine.Random.Range(0, letters.Length);
            letters[i] = letters[randomIndex];
            letters[randomIndex] = temp;
        }

        keyWord = new string(letters);
        Debug.Log(keyWord);
        // The scrambled key word becomes the level's Word and is shown by RefreshWords.
        data.Word = keyWord;
        RefreshWords();
    }



    #endregion
}
