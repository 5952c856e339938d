/*
 * Builds Resources paths from ConstConfig names and loads levels, prefabs and data objects from
 * Unity's Resources folders. Level lookups by name first check GameData_LevelEditor.m_Levels,
 * keyed by the three names joined without separators, and load from "Map/chapter/section/level"
 * only when there is no entry. The integer overloads turn zero-based indexes into one-based,
 * three-digit folder names. The typed loaders go through LoadObject and cast with as, so a missing
 * asset or one of another type comes back as null.
 */
using UnityEngine;

public class ResourceManager {
    /// <summary>
    /// Returns an instantiated copy, so changes to it leave the loaded asset untouched; an m_Levels
    /// entry is returned as is. If nothing loads at the path, Instantiate receives null and throws.
    /// </summary>
    public static GameLevel LoadGameLevel(string chapterName, string sectionName, string levelName) {
        // The key joins the names directly: "Chapter001", "Section001" and "Level001" become
        // "Chapter001Section001Level001".
        if (GameData_LevelEditor.m_Levels.ContainsKey(chapterName + sectionName + levelName)) {
            return GameData_LevelEditor.m_Levels[chapterName + sectionName + levelName];
        }
        string key = string.Format("{0}/{1}/{2}/{3}", ConstConfig.MapFloder, chapterName, sectionName, levelName);
        return Object.Instantiate(Resources.Load(key)) as GameLevel;
    }
    /// <summary>
    /// Unlike LoadGameLevel, this returns the loaded asset itself, not a copy.
    /// </summary>
    public static GameLevel LoadAndSaveGameLevel(string chapterName, string sectionName, string levelName) {
        if (GameData_LevelEditor.m_Levels.ContainsKey(chapterName + sectionName + levelName)) return GameData_LevelEditor.m_Levels[chapterName + sectionName + levelName];
        string key = string.Format("{0}/{1}/{2}/{3}", ConstConfig.MapFloder, chapterName, sectionName, levelName);
        return Resources.Load(key) as GameLevel;
    }
    public static GameLevel[] LoadGameLevels(int chapter) {
        // Index 0 formats as "Chapter001"; an index of 999 or more gives four digits.
        string headStr = string.Format("{0}{1}", ConstConfig.Chapter, (chapter + 1).ToString("000"));
        string key = string.Format("{0}/{1}", ConstConfig.MapFloder, headStr);
        return Resources.LoadAll<GameLevel>(key);
    }

    public static GameLevel[] LoadGameLevels(int chapter, int section) {
        string headStr = string.Format("{0}{1}", ConstConfig.Chapter, (chapter + 1).ToString("000"));
        string middleStr = string.Format("{0}{1}", "Section", (section + 1).ToString("000"));
        string key = string.Format("{0}/{1}/{2}", ConstConfig.MapFloder, headStr, middleStr);
        return Resources.LoadAll<GameLevel>(key);
    }

    /// <summary>
    /// Returns one level despite the plural name; for indexes 0, 0, 0 the path is
    /// "Map/Chapter001/Section001/Level001".
    /// </summary>
    public static GameLevel LoadGameLevels(int chapter, int section, int level) {
        string headStr = string.Format("{0}{1}", ConstConfig.Chapter, (chapter + 1).ToString("000"));
        string middleStr = string.Format("{0}{1}", "Section", (section + 1).ToString("000"));
        string bottomStr = string.Format("{0}{1}", "Level", (level + 1).ToString("000"));
        string key = string.Format("{0}/{1}/{2}/{3}", ConstConfig.MapFloder, headStr, middleStr, bottomStr);
        return Resources.Load(key) as GameLevel;
    }

    public static Object[] LoadAll(string path) {
        return Resources.LoadAll(path);
    }

    /// <summary>
    /// Returns the prefab asset, not an instance, or null when nothing exists at "Words/Word" plus
    /// prefabName.
    /// </summary>
    public static GameObject CreateLetter(string prefabName) {
        string key = string.Format("{0}/{1}", ConstConfig.WordsFloder, ConstConfig.Word + prefabName);
        return Resources.Load<GameObject>(key);
    }

    public static GameObject CreateLetter(string floder, string wordPrefixName, string prefabName) {
        string key = string.Format("{0}/{1}", floder, wordPrefixName + prefabName);
        return Resources.Load<GameObject>(key);
    }
    public static Object LoadObject(string floderName, string fileName) {
        string key = string.Format("{0}/{1}", floderName, fileName);
        return Resources.Load(key);
    }
    public static T LoadMono<T>(string floderName, string fileName) where T : MonoBehaviour {
        string key = string.Format("{0}/{1}", floderName, fileName);
        return Resources.Load<T>(key);
    }
    public static ExtraWord LoadExtraWord(string floderName, string fileName) {
        return LoadObject(floderName, fileName) as ExtraWord;
    }
    public static SolvedLevel LoadSolvedLevel(string floderName, string fileName) {
        return LoadObject(floderName, fileName) as SolvedLevel;
    }
    public static Coin LoadCoin(string floderName, string fileName) {
        return LoadObject(floderName, fileName) as Coin;
    }
    public static Themes LoadThemes(string floderName, string fileName) {
        return LoadObject(floderName, fileName) as Themes;
    }
}
