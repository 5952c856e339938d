/*
 * Drives three channels: background music, an ambient loop and sound effects. Music and ambient
 * change clips through one fade coroutine per channel. Requests that arrive during a fade only
 * replace the pending clip, which the running coroutine picks up. Music keys map to clips loaded
 * from Resources in Awake. When the music stops and the blank time has passed, Update replays the
 * current key unless end-stop is set. Effects go into a buffer keyed by clip and are flushed each
 * Update. Repeats of one clip in a frame play once, at the last requested volume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 音效管理 v2.0
/// - BGM自動接力撥放
/// - BGM有跳播、淡出淡入
/// - 音效可延遲撥放
/// - 無輸出 IO
/// 
/// - <color=red>修改時請注意避免使用會導致Garbage文字(如:ToString()、yield return new WaitForXXXX、String類函式)</color>
/// </summary>
public class SndMgr : MonoBehaviour {
    /// <summary>
    /// Pending-clip marker meaning "fade out and play nothing"; null instead means no request is
    /// pending.
    /// </summary>
    static readonly object _muteClip = new object();

    [SerializeField]
    private AudioSource _bgm;
    [SerializeField]
    private AudioSource _amb;
    [SerializeField]
    private AudioSource _snd;

    [SerializeField]
    private string _curBgmGrpKey = string.Empty;

    /// <summary>
    /// Seconds of silence Update waits after the music stops before replaying the current key.
    /// </summary>
    [SerializeField]
    private float _bgmBlankTime = 10f;
    [SerializeField]
    private float _bgmFadeTime = 3f;
    [SerializeField]
    private float _ambFadeTime = 3f;

    [SerializeField]
    private Dictionary<string, string> _bgmList = new Dictionary<string, string>();

    /// <summary>
    /// _loop sets AudioSource.loop on the next clip started; _endStop stops Update from replaying.
    /// </summary>
    bool _loop = false;
    bool _endStop = false;

    /// <summary>
    /// 設定BGM的基礎播放音量，由這個基礎音量再乘上SoundData的個別音量值
    /// </summary>
    /// <remarks>
    /// Encapsulate异常：设定值时淡入淡出的接力赛BGM实际音量不会变，只会改变淡出完后的值
    /// </remarks>
    public float BgmVol
    {
        get { return _settingBgmVol; }
        set
        {
            _settingBgmVol = value;
            // While a fade runs, the coroutine owns _bgm.volume and restores it to this setting
            // when done.
            if (null == _coBgmfade)
                _bgm.volume = value;
        }
    }
    float _settingBgmVol;

    /// <summary>
    /// 設定AMB的基礎播放音量，由這個基礎音量再乘上SoundData的個別音量值
    /// </summary>
    public float AmbVol
    {
        get { return _settingAmbVol; }
        set
        {
            _settingAmbVol = value;
            if (null == _coAmbfade)
                _amb.volume = value;
        }
    }
    float _settingAmbVol;

    /// <summary>
    /// 設定SND的基礎播放音量，由這個基礎音量再乘上SoundData的個別音量值
    /// </summary>
    public float SndVol
    {
        get { return _settingSndVol; }
        set
        {
            _settingSndVol = value;
            _snd.volume = value;
        }
    }
    float _settingSndVol;

    /// <summary>
    /// Countdown of the blank time; it only runs while the music source is stopped.
    /// </summary>
    float _blankTimeLeft;

    Dictionary<string, AudioClip> _bgmDict = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Maps a clip to its volume; a clip appears at most once per flush.
    /// </summary>
    Dictionary<AudioClip, float> _sndPlayBuf = new Dictionary<AudioClip, float>(32);

    void Awake()
    {
        // Base volumes start from the AudioSource volumes set in the inspector.
        _settingBgmVol = _bgm.volume;
        _settingAmbVol = _amb.volume;
        _settingSndVol = _snd.volume;
        _amb.loop = true;
        _bgmList.Add("map", "bgm_map_loop");
        _bgmList.Add("game", "bgm_fight_loop");
        // A clip that fails to load is stored as null, so changeBgm later rejects that key.
        foreach (string key in _bgmList.Keys)
        {
            AudioClip clip = Resources.Load("Sounds/Musics/" + _bgmList[key]) as AudioClip;
            _bgmDict.Add(key, clip);
        }
    }

    void Update()
    {
        if (_sndPlayBuf.Count > 0)
        {
            foreach (var ps in _sndPlayBuf)
            {
                var clip = ps.Key;
                var vol = ps.Value;
                // Every buffered clip, including delayed ones that have come due, plays here once
                // per frame.
                _snd.PlayOneShot(clip, vol);
            }
            _sndPlayBuf.Clear();
        }

        if (!_bgm.isPlaying)
        {
            if (_blankTimeLeft > 0f)
            {
                _blankTimeLeft -= Time.smoothDeltaTime;
                return;
            }

            // After stopBgm or changeBgm with endStop, the music stays silent until another
            // request.
            if (_endStop)
                return;

            //接力BGM不空窗淡出後呼叫換歌
            if (null != _coBgmfade)
                return;

            // Example: with blank time 10, the value is set to 10 when the clip starts. After a
            // non-looping clip ends, Update waits about 10 s before replaying.
            playCurBgm();
            _blankTimeLeft = _bgmBlankTime;
        }
    }

    #region BGM Controller

    /// <summary>
    /// 改變BGM
    /// </summary>
    public void changeBgm(string targetBgmGrpKey, bool changeNow = false,bool sLoop = false, bool endStop = false)
    {
        // With the music switch off, the request is dropped and the key and flags stay as they
        // were.
        if (!MonoSingleton<SoundManger>.Instance.getIsMusicOpen())
            return;

        var chk = _bgmDict.getVal(targetBgmGrpKey, null);
        if (null == chk)
        {
            return;
        }
        // Without changeNow, the new key only plays once the current clip stops and the blank time
        // passes. A looping clip keeps playing until something stops it.
        _curBgmGrpKey = targetBgmGrpKey;
        _loop = sLoop;
        _endStop = endStop;


        //立即切換BGM
        if (changeNow)
        {
            playCurBgm();
        }
    }

    /// <summary>
    /// 停止BGM
    /// </summary>
    public void stopBgm(bool stopNow = false)
    {
        // Immediate stop: any fade is cancelled, the source stops and goes back to base volume,
        // and the pending clip is cleared.
        if (stopNow)
        {
            _nextBgmClip = null;
            if (null != _coBgmfade)
            {
                StopCoroutine(_coBgmfade);
                _coBgmfade = null;
            }
            _loop = false;
            _endStop = true;
            _bgm.Stop();
            _bgm.volume = _settingBgmVol;
            _blankTimeLeft = 0;
        }
        else
        {
            // Gradual stop: the fade restarts from the current volume and ends on the silence
            // marker, so nothing plays next.
            _nextBgmClip = _muteClip;
            if (null != _coBgmfade)
                StopCoroutine(_coBgmfade);
            _loop = false;
            _endStop = true;
            StartCoroutine(_coBgmfade = coBgmFade(false));
        }
    }

    void playCurBgm()
    {
        var bgmClip = _bgmDict.getVal(_curBgmGrpKey, null);
        if (null == bgmClip)
        {
            return;
        }
        playBgm(bgmClip);
    }

    /// <summary>
    /// 控制音樂播放
    /// </summary>
    void playBgm(AudioClip bgmClip)
    {
        // Asking for the clip already playing does not restart it.
        if (_bgm.isPlaying && _bgm.clip == bgmClip)//正在播放時的呼叫：判斷為循環時的呼叫
            return;

        if (null == bgmClip)
            _nextBgmClip = _muteClip;
        else
            _nextBgmClip = bgmClip;

        //淡出中：換歌, 淡出中時換歌．直接取_nextBgmClip，不用管要現在開始或下首時播放
        if (null != _coBgmfade)
            return;

        // It fades in only if something was playing; starting from silence plays straight at base
        // volume.
        StartCoroutine(_coBgmfade = coBgmFade(_bgm.isPlaying));
    }
    object _nextBgmClip;
    IEnumerator _coBgmfade = null;
    IEnumerator coBgmFade(bool fadeIn)
    {
        //如果正在撥放BGM，執行淡出
        if (_bgmFadeTime > 0 && _bgm.isPlaying)
        {
            // The rate is fixed from the starting volume. For example, 0.6 over 3 s falls 0.2 per
            // second and reaches zero in about 3 s at any frame rate.
            float fadeFactor = _bgm.volume / _bgmFadeTime;
            while (_bgm.volume > 0)
            {
                // Ends the fade early if the clip finishes on its own.
                if (!_bgm.isPlaying)
                    break;
                _bgm.volume -= fadeFactor * Time.smoothDeltaTime;
                yield return null;
            }
        }

        //BGM停止[含淡出]
        _bgm.Stop();
        _bgm.volume = _settingBgmVol;

        //依淡入切撥放新歌
        if (_nextBgmClip != null && _nextBgmClip != _muteClip)
        {
            // Loops only when looping was asked for and end-stop is off.
            if (_loop && !_endStop)//剛好播放非循環且結尾停止的歌曲時讓更動元件的值沒作用
                _bgm.loop = true;
            else
                _bgm.loop = false;
            _bgm.clip = _nextBgmClip as AudioClip;
            _bgm.Play();
            _nextBgmClip = null;

            #region 如果要執行淡入
            if (fadeIn && _bgmFadeTime > 0f)
            {
                // The rate comes from the base volume at fade start; the target is read live on
                // each step.
                float fadeFactor = _settingBgmVol / _bgmFadeTime;
                _bgm.volume = 0;
                while (_bgm.volume < _settingBgmVol)
                {
                    if (!_bgm.isPlaying)
                        break;
                    _bgm.volume += fadeFactor * Time.smoothDeltaTime;
                    yield return null;
                }
                // Snaps to the exact setting to remove the last step's overshoot.
                _bgm.volume = _settingBgmVol;
            }
            #endregion

            //BGM接力：如果在第一個BGM淡出時換歌，要立刻換第二歌
            if (null != _nextBgmClip)
            {
                // Relay: a request made during the fade-in fades this clip out in a new coroutine.
                // yield break keeps _coBgmfade pointing at that coroutine instead of clearing it
                // below.
                StartCoroutine(_coBgmfade = coBgmFade(_bgm.isPlaying));
                yield break;
            }
        }
        else
        {
            // The silence marker is used up and the source stays stopped.
            _nextBgmClip = null;
        }

        // No fade is running now, so BgmVol and playBgm act on the source directly.
        _coBgmfade = null;
    }

    #endregion

    #region AMB Controller

    /// <summary>
    /// 播放背景音樂 (same as playBgm)
    /// </summary>
    public void playAmbSnd(AudioClip sndClip)
    {
        // Same pending-clip rules as playBgm, but with the ambient source and its own coroutine.
        if (_amb.isPlaying && _amb.clip == sndClip)
            return;

        if (null == sndClip)
            _nextAmbClip = _muteClip;
        else
            _nextAmbClip = sndClip;

        //如果正在淡出時換歌，直接取_nextAmbClip。淡出中才不管是否要立即換歌，因為會重新開始coAmbFade
        if (null != _coAmbfade)
            return;

        StartCoroutine(_coAmbfade = coAmbFade());
    }
    object _nextAmbClip;
    IEnumerator _coAmbfade = null;
    IEnumerator coAmbFade()
    {
        //淡出：如果正在撥放Amb等待結束
        if (_ambFadeTime > 0f && _amb.isPlaying)
        {
            // Same fixed-rate fade as the music channel, based on the ambient volume at the start.
            float fadeFactor = _amb.volume / _ambFadeTime;
            while (_amb.volume > 0f)
            {
                if (!_amb.isPlaying)
                    break;
                _amb.volume -= fadeFactor * Time.smoothDeltaTime;
                yield return null;
            }
        }

        //Amb停止[含淡出]
        _amb.Stop();
        _amb.volume = _settingAmbVol;//把音量重設，在淡出較慢制定新曲時比較好觀察狀態

        //依淡入切撥放新歌
        if (_nextAmbClip != null && _nextAmbClip != _muteClip)
        {
            _amb.clip = _nextAmbClip as AudioClip;
            _amb.Play();
            _nextAmbClip = null;

            // Unlike the music channel, a new ambient clip always fades in when the fade time is
            // above zero.
            if (_ambFadeTime > 0f)
            {
                float fadeFactor = _settingAmbVol / _ambFadeTime;
                _amb.volume = 0f;
                while (_amb.volume < _settingAmbVol)
                {
                    if (!_amb.isPlaying)
                        break;
                    _amb.volume += fadeFactor * Time.smoothDeltaTime;
                    yield return null;
                }
                _amb.volume = _settingAmbVol;
            }

            //淡入中又換歌要重新淡出
            if (null != _nextAmbClip)
            {
                // A clip requested during the fade-in restarts the cycle and fades the current one
                // out.
                StartCoroutine(_coAmbfade = coAmbFade());
                yield break;
            }
        }
        else
        {
            _nextAmbClip = null;
        }

        _coAmbfade = null;
    }

    #endregion

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="sndClip">撥放的Clip，為null時不作事</param>
    /// <param name="delay">延遲播放時間(delay大於0時有效)</param>
    /// <param name="vol">撥放音量</param>
    /// <remarks>
    /// 因為如果超過0.1秒的音效同時播放會有歪掉的聲音問題，暫時用同秒內的音效只撥一個解決
    /// </remarks>
    public void playSnd(AudioClip sndClip, float delay = -1f, float vol = 1f)
    {
        // The switch is only checked here; delays already running still add their clip when they
        // finish.
        if (!MonoSingleton<SoundManger>.Instance.getIsAudioOpen())
            return;

        if (null == sndClip)
            return;

        // Any delay of zero or less, including the default -1, buffers the clip at once.
        if (delay > 0f)
            StartCoroutine(delaySnd(sndClip, delay, vol));
        else
        {
            // Requesting the same clip again before the flush only replaces its volume.
            _sndPlayBuf[sndClip] = vol;
        }
    }
    IEnumerator delaySnd(AudioClip sndClip, float delay,float vol = 1f)
    {
        while (delay > 0f)
        {
            // Counts down per frame. For example, 0.5 s at 60 fps takes about 30 frames, then the
            // clip plays at the next Update flush.
            delay -= Time.smoothDeltaTime;
            yield return null;
        }
        _sndPlayBuf[sndClip] = vol;
    }
}
