/*
 * Holds the music and sound-effect on/off switches, saved in PlayerPrefs and on by default, plus
 * SoundData pairing a clip with a volume. The getters read PlayerPrefs on each call. The public
 * fields only mirror them at Initialize or when a setter passes isReal. Start plays the click
 * sound and asks SndMgr to start the "map" music at once.
 */
using UnityEngine;

[System.Serializable]
public class SoundData
{
    public AudioClip clip;
    /// <summary>
    /// Volume from 0 to 1; SoundPlayer passes it to PlayOneShot as the scale.
    /// </summary>
    [Range(0,1)]
    public float volumn;
}

public class SoundManger : MonoSingleton<SoundManger> {


    [HideInInspector]
    public bool IsMusicOpen = true;
    [HideInInspector]
    public bool IsAudioOpen = true;
    protected override void Initialize()
    {
        IsMusicOpen  = getIsMusicOpen();
        IsAudioOpen = getIsAudioOpen();
    }

    void Start()
    {
        LevelSounds.Instance.PlayAudio("btn_click");

        // changeBgm returns early when music is switched off, so no music starts then.
        Glb<SndMgr>.Inst.changeBgm("map", true);

    }

    public bool getIsAudioOpen()
    {
        // A missing key counts as 1, meaning the switch is on.
        return Common_Expand.IntToBool(PlayerPrefs.GetInt("IsAudioOpen", 1));
    }

    public void setIsAudioOpen(bool Open, bool isReal = false)
    {
        PlayerPrefs.SetInt("IsAudioOpen", Common_Expand.BoolToInt(Open));
        // Without isReal only the saved preference changes; the getter reflects it at once while
        // the field keeps its old value.
        if (isReal)
            IsAudioOpen = Open;
    }

    public void setIsMusicOpen(bool Open, bool isReal = false)
    {
        PlayerPrefs.SetInt("IsMusicOpen",  Common_Expand.BoolToInt(Open));
        if (isReal)
            IsMusicOpen = Open;
    }

    public bool getIsMusicOpen()
    {
        return Common_Expand.IntToBool(PlayerPrefs.GetInt("IsMusicOpen", 1));
    }

}
