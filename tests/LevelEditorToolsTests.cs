/*
 * Drives the level editor scene and two debug components through the Player helper, then checks
 * what the editor saves into GameData_LevelEditor.m_Levels and how the running game reacts. Open
 * loads the LevelEditor scene, fills the three number fields and presses load, so each editor test
 * calls it before touching cells. Shown reads a label's text and Cell builds the path of one grid
 * cell. Saved levels are looked up by zero-padded numbers: chapter 1, section 1, level 2 gives
 * "Chapter001Section001Level002". The last two tests call Start, then add and tick components on
 * EventSystem with command strings.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

// Job 26: the level editor scene (LevelEditorManager, WordCell); job 29: the debug helpers
// DailyPanelTest and EventTest, ticked in the inspector of the running game.
public class LevelEditorToolsTests : GameTest
{
    /// <summary>
    /// Every editor path is rooted at the cloned canvas, and the trailing slash lets child names be
    /// appended directly.
    /// </summary>
    const string Editor = "LevelEditorCanvas(Clone)/";

    void Open(string chapter, string section, string level)
    {
        Player.Load("LevelEditor");
        Player.Type(Editor + "Text_Chapter", chapter);
        Player.Type(Editor + "Text_Sction", section);
        Player.Type(Editor + "Text_Level", level);
        Player.Click(Editor + "Button_LoadLevel");
    }

    string Shown(string name) { return Player.Find(Editor + name).GetComponent<Text>().text; }

    /// <summary>
    /// Cells are numbered row by row from the top left. In a 3-wide grid, cell 4 is the middle one,
    /// so the A typed there is saved at Map[4].
    /// </summary>
    string Cell(int i) { return Editor + "GridCellGroup/" + i + "/"; }

    [Fact]
    public void EditedLevelIsSavedAndThenPlayedForItsNumbers()
    {
        Open("1", "1", "1");
        Player.Type(Cell(4) + "Text_Input", "A");
        // Resetting the key word recomputes the valid words from the edited grid, so AE and EA now
        // sit between LEG and GEL.
        Player.Click(Editor + "Button_ResetKeyWord");
        Assert.Equal("LEG AE EA GEL", Shown("Text_ValidWords"));
        Assert.Equal("LEG", Shown("Text_Word"));
        // Play saves the edited level before leaving the editor, so m_Levels already holds the new
        // Map, with "" for blank cells.
        Player.Click(Editor + "Button_Play");
        GameLevel saved = GameData_LevelEditor.m_Levels["Chapter001Section001Level001"];
        Assert.Equal(new[] { "L", "E", "G", "", "A", "E", "", "", "L" }, saved.Map);
        Assert.Equal("LEG|AE|EA|GEL", saved.ValidWords);

        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(2);
        // Assert.Same checks that the play scene uses the very object that was saved, not an equal
        // copy.
        Assert.Same(saved, Player.Find("PlayCanvas(Clone)").GetComponent<CreateGameLevel>().dataInfo);
        Assert.Empty(Errors);
    }

    [Fact]
    public void LoadOpensTheAskedLevelAndTheEditorReopensIt()
    {
        Open("2", "1", "3");
        Assert.Equal("HCPEA", Shown("Text_Word"));
        Assert.Equal("5行", Shown("Text_Row"));
        // Reloading the scene without Open still shows word and level 3, so the editor reopens the
        // last level it loaded.
        Player.Load("LevelEditor");
        Assert.Equal("HCPEA", Shown("Text_Word"));
        Assert.Equal("3", Player.Find(Editor + "Text_Level").GetComponent<InputField>().text);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ResizedGridAndCellTypesAreSaved()
    {
        Open("1", "1", "2"); // TEA / _A_ / _T_
        Player.Type(Cell(3) + "Text_Input", "S");
        // Widening the 3x3 grid to 4 columns keeps each letter's row and column. The S at old
        // index 3 (row 1, column 0) moves to index 4, and the 3 rows now hold 12 cells.
        Player.Type(Editor + "Slider_Col", "4"); // edits kept, each letter in its row and column
        Assert.Equal(12, Player.Find(Editor + "GridCellGroup").transform.childCount);
        // One click on cell 0 saves it in WordStar. Two clicks on cell 1 save it in WordMapStar
        // instead.
        Player.Click(Cell(0) + "Image_ChangeButton");
        Player.Click(Cell(1) + "Image_ChangeButton");
        Player.Click(Cell(1) + "Image_ChangeButton");
        Player.Type(Cell(2) + "Text_Input", "");
        Player.Click(Editor + "Button_SaveLevel");
        GameLevel saved = GameData_LevelEditor.m_Levels["Chapter001Section001Level002"];
        Assert.Equal(4, saved.X);
        Assert.Equal(new[] { 0 }, saved.WordStar);
        Assert.True(saved.IsStar);
        Assert.Equal(new[] { 1 }, saved.WordMapStar);
        Assert.Equal(new[] { "T", "E", "", "", "S", "A", "", "", "", "T", "", "" }, saved.Map);
        Assert.Empty(Errors);
    }

    [Fact]
    public void RefreshKeyWordShufflesTheLongestWordOfTheEditedGrid()
    {
        Open("1", "2", "2"); // BREAD along the top, BEARD and DEAR down the sides
        Player.Type(Cell(0) + "Text_Input", "");
        Player.Click(Editor + "Button_RefreshKeyWord");
        // Sorting the shown letters makes the check independent of the shuffled order.
        Assert.Equal("ADER", string.Concat(Shown("Text_Word").OrderBy(c => c))); // READ
    }

    [Fact]
    public void DailyPanelTestOpensTheDailyRewardAgain()
    {
        Start();
        Assert.False(DailyReward.Instance.gameObject.activeInHierarchy);
        // Each command names the object, the component and, for set, a field and its value.
        Player.Run("add EventSystem DailyPanelTest");
        Player.Run("set EventSystem DailyPanelTest debug true");
        Assert.True(DailyReward.Instance.gameObject.activeInHierarchy);
        Assert.Empty(Errors);
    }

    [Fact]
    public void EventTestBansTheEventSystemUntilUnticked()
    {
        Start();
        Player.Run("add EventSystem EventTest");
        Player.Run("set EventSystem EventTest ban true");
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(2);
        // While the ban is ticked, Play opens no play canvas. Unticking it lets the same click
        // through.
        Assert.Null(Player.Find("PlayCanvas(Clone)"));
        Player.Run("set EventSystem EventTest ban false");
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(2);
        Assert.NotNull(Player.Find("PlayCanvas(Clone)"));
    }
}
