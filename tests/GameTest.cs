using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

// Each test is a new run of the game: an empty PlayerPrefs store, no objects, the game's static
// state as at start; then it loads a scene and plays it through the host's Player.
public abstract class GameTest : IDisposable
{
    protected readonly Player Player;
    protected readonly List<string> Logs = new List<string>();
    protected readonly List<string> Errors = new List<string>();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(AppContext.BaseDirectory, "test-prefs.json"));
        PlayerLoop.Reset();
        PlayerPrefs.DeleteAll();
        // Statics are reset type by type, so state left by one test never reaches the next.
        foreach (Type t in typeof(GameData).Assembly.GetTypes())
        {
            // Fields of an open generic type cannot be set, so those types are skipped.
            if (t.ContainsGenericParameters) continue;
            // Statics without an initializer too (e.g. a cached asset) start blank, as in a new run.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer != null) Rerun(t.TypeInitializer);
        }
        // Hooked before the Player exists, so messages logged while the first scene loads are
        // caught too.
        Application.logMessageReceived += OnLog;
        Player = new Player();
    }

    // ConstructorInfo.Invoke does not run a type initializer a second time; a call from IL does.
    static void Rerun(ConstructorInfo typeInitializer)
    {
        // The last argument skips visibility checks, which lets the method call the private static
        // constructor.
        var method = new DynamicMethod("cctor", null, Type.EmptyTypes, typeInitializer.Module, true);
        ILGenerator il = method.GetILGenerator();
        il.Emit(OpCodes.Call, typeInitializer);
        il.Emit(OpCodes.Ret);
        ((Action)method.CreateDelegate(typeof(Action)))();
    }

    // The start screen with this level reached (0-based), today's daily reward taken and the four
    // tutorials done unless asked otherwise.
    protected void Start(int chapter = 0, int section = 0, int level = 0, bool dailyDone = true, bool guidesDone = true)
    {
        if (dailyDone)
        {
            PlayerPrefs.SetInt("year", DateTime.Today.Year);
            PlayerPrefs.SetInt("month", DateTime.Today.Month);
            PlayerPrefs.SetInt("day", DateTime.Today.Day);
        }
        if (guidesDone)
            foreach (string guide in new[] { "isNG", "isExtraWord", "isButterfly", "isStar" }) PlayerPrefs.SetInt(guide, 1);
        // The chapter argument indexes the order that Resources.LoadAll returns.
        Chapter c = Resources.LoadAll<Chapter>("Chapters")[chapter];
        PlayerPrefs.SetInt("SolvedChapterIndex", chapter);
        PlayerPrefs.SetInt("SolvedSectionIndex", section);
        PlayerPrefs.SetInt("SolvedLevelIndex", level);
        PlayerPrefs.SetString("SolvedChapterName", c.ChapterName);
        PlayerPrefs.SetString("SolvedSectionName", c.Sections[section]);
        Player.Load("GamePlayScene");
    }

    // Swipes the word's letters on the wheel, in order, as a finger does; the result starts as
    // Invalid, which the game never gives, so a swipe that submits nothing shows.
    protected SelectedResult Swipe(string word)
    {
        CreateGameLevel.Instance.SelectedResult = SelectedResult.Invalid;
        const string Wheel = "PlayCanvas(Clone)/ShuffleCenterPostion";
        Transform wheel = Player.Find(Wheel).transform;
        var used = new List<int>();
        foreach (char c in word)
            used.Add(Enumerable.Range(0, wheel.childCount).First(i => !used.Contains(i) && wheel.GetChild(i).GetComponent<Picture>().ImageName == c.ToString()));
        Player.Swipe(used.Select(i => Wheel + "/Picture(Clone)[" + i + "]").ToArray());
        Player.Wait(1);
        return CreateGameLevel.Instance.SelectedResult;
    }

    protected bool Active(string path) { GameObject go = Player.Find(path); return go != null && go.activeInHierarchy; }
    protected static int Coins { get { return GameData.Instance.GetGoldValue(); } }

    void OnLog(string message, string stack, LogType type)
    {
        Logs.Add(message);
        if (type == LogType.Error || type == LogType.Exception) Errors.Add(message + Environment.NewLine + stack);
    }

    /// <summary>
    /// Application.logMessageReceived is static, so without this an old test's lists would keep
    /// collecting messages.
    /// </summary>
    public void Dispose() { Application.logMessageReceived -= OnLog; }
}
