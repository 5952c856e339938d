// The scenes are not written (Unity scene files are absent): each is the few lines that create its
// root objects; SceneManager.LoadScene(name) in the game runs the same code.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.s_Scenes["GamePlayScene"] = GamePlayScene;
        SceneManager.s_Scenes["LevelEditor"] = LevelEditor;
    }

    // Cameras, the event system and the music player; then the start screen and the top bar.
    static void GamePlayScene()
    {
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        new GameObject("UICamera", typeof(Camera));
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("SndMgr", typeof(SndMgr));
        MonoSingleton<SoundManger>.Instance.enabled = true;
        StartUIManager.Instance.gameObject.SetActive(true);
        CommonUIManager.Instance.gameObject.SetActive(true);
    }

    // The event system and the editor's canvas (LevelEditorManager, its controls and the cell grid).
    static void LevelEditor()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        Object.Instantiate(Resources.Load<LevelEditorManager>("Prefab/LevelEditor/LevelEditorCanvas"));
    }
}
