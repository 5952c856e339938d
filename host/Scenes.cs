// The scenes are not written (Unity scene files are absent): each is the few lines that create its
// root objects; SceneManager.LoadScene(name) in the game runs the same code.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.s_Scenes["GamePlayScene"] = GamePlayScene;
        SceneManager.s_Scenes["LevelEditor"] = LevelEditor;
    }

    static void GamePlayScene()
    {
    }

    static void LevelEditor()
    {
    }
}
