/*
 * A static, process-wide map from string keys to GameLevel objects.
 */
using System.Collections.Generic;

public static class GameData_LevelEditor
{
    public static Dictionary<string, GameLevel> m_Levels = new Dictionary<string, GameLevel>();
}
