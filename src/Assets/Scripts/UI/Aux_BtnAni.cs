/*
 * Plays entry, exit, idle and click animations on a UI element with Tween components, and lets
 * groups of elements animate together. Each instance registers in a static map under its tag, or
 * "base" when the tag is empty, from Awake until OnDestroy; grpIn and grpOut run ui_in or ui_out
 * on every member and call one callback when all have finished. ui_in plays _in and then restarts
 * the _default idle tweens, ui_out stops everything and plays _out, and a click plays _click and
 * then restarts _default. Completion is counted through each tween's _onEnd event.
 */
using CommonCode;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Aux_BtnAni : MonoBehaviour, IPointerClickHandler {
    #region 组操作
    /// <summary>
    /// Maps a tag to its members; the tag must not change between reg and remove, since both derive
    /// the key from it.
    /// </summary>
    static Dictionary<string, HashSet<Aux_BtnAni>> _glbList = new Dictionary<string, HashSet<Aux_BtnAni>>(32);
    static void reg(Aux_BtnAni btnAni) {
        var tagPath = btnAni._tag.Length > 0 ? btnAni._tag : "base";
        HashSet<Aux_BtnAni> grp;
        _glbList.TryGetValue(tagPath, out grp);
        if (grp == null) {
            grp = new HashSet<Aux_BtnAni>();
            _glbList[tagPath] = grp;
        }
        grp.Add(btnAni);
    }
    static void remove(Aux_BtnAni btnAni) {
        var tagPath = btnAni._tag.Length > 0 ? btnAni._tag : "base";
        HashSet<Aux_BtnAni> grp;
        _glbList.TryGetValue(tagPath, out grp);
        if (grp == null) {
            return;
        }
        grp.Remove(btnAni);
    }
    public static void grpIn(string tag = "base", Action endCall = null) {
        HashSet<Aux_BtnAni> grp;
        _glbList.TryGetValue(tag, out grp);
        if (grp == null) {
            return;
        }
        // 聚合结束回调
        var endCount = 0;
        // Counts member completions and fires endCall when the count reaches the group size, read
        // at that moment. Members with no _in tweens report at once, inside the loop below.
        Action csEnd = () => {
            endCount++;
            if (endCount == grp.Count) {
                if (endCall != null) { endCall(); }
            }
        };
        foreach (var item in grp) {
            item.ui_in(csEnd);
        }
    }
    public static void grpOut(string tag = "base", Action endCall = null) {
        HashSet<Aux_BtnAni> grp;
        _glbList.TryGetValue(tag, out grp);
        if (grp == null) {
            return;
        }
        // 聚合结束回调
        var endCount = 0;
        Action csEnd = () => {
            endCount++;
            if (endCount == grp.Count) {
                if (endCall != null) { endCall(); }
            }
        };
        foreach (var item in grp) {
            item.ui_out(csEnd);
        }
    }
    #endregion

    /// <summary>
    /// Group key; empty means the "base" group.
    /// </summary>
    [SerializeField] string _tag = string.Empty;
    [SerializeField] bool _autoStart = true;
    /// <summary>
    /// Tween lists; entries on other objects are cloned onto this object in Awake.
    /// </summary>
    [SerializeField] Tween[] _in;
    [SerializeField] Tween[] _out;
    [SerializeField] Tween[] _default;
    [SerializeField] Tween[] _click;
    // 动画结束回调
    public Action endCall;
    /// <summary>
    /// Cloning runs before reg and before Start builds _allTween, so every later step works on
    /// tweens attached here.
    /// </summary>
    void Awake() {
        initTween(_default);
        initTween(_click);
        initTween(_out);
        initTween(_in);
        reg(this);
    }
    void OnDestroy() {
        remove(this);
    }
    void Start() {
        // The local transform is captured now and restored after the tweens are reset, undoing any
        // pose they applied.
        var trans = base.transform;
        var oriPos = trans.localPosition;
        var oriRot = trans.localRotation;
        var oriScale = trans.localScale;
        // Through delayCall with a delay of 0, all tweens are disabled with reset, the transform
        // restored, and the entry animation started if _autoStart is set, passing the endCall
        // field.
        Common_Expand.delayCall(this, () => {
            disableAll(true);
            trans.localPosition = oriPos;
            trans.localRotation = oriRot;
            trans.localScale = oriScale;
            if (_autoStart) {
                ui_in(endCall);
            }
        }, 0);
    }

    void initTween(Tween[] tweenList) {
        for (var i = 0; i < tweenList.Length; i++) {
            if (tweenList[i].gameObject != base.gameObject) {
                // Adds a component of the same tween type here, copies settings with copyTo and
                // swaps it into the array in place of the original.
                var cloneTween = base.gameObject.AddComponent(tweenList[i].GetType()) as Tween;
                tweenList[i].copyTo(cloneTween);
                tweenList[i] = cloneTween;
            }
        }
    }
    List<Tween> _allTween;
    /// <summary>
    /// The combined list is built on the first call and reused. Only enabled tweens are touched:
    /// with reset they are replayed before being disabled, otherwise they simply stop.
    /// </summary>
    void disableAll(bool reset = true) {
        if (_allTween == null) {
            _allTween = new List<Tween>(_in.Length + _out.Length + _default.Length + _click.Length);
            if (_in.Length > 0) {
                _allTween.AddRange(_in);
            }
            if (_out.Length > 0) {
                _allTween.AddRange(_out);
            }
            if (_default.Length > 0) {
                _allTween.AddRange(_default);
            }
            if (_click.Length > 0) {
                _allTween.AddRange(_click);
            }
        }
        foreach (var item in _allTween) {
            if (item.enabled) {
                if (reset) {
                    item.replay();
                }
                item.enabled = false;
            }
        }
    }

    // 播放动画入口
    public bool rInTween { get { return _inTween; } }
    /// <summary>
    /// True from the start of an entry or exit animation until all its tweens end. _aniFrame is the
    /// frame it began, used to drop clicks in that frame.
    /// </summary>
    bool _inTween;
    int _aniFrame;
    public void ui_in(Action endCall = null) {
        if (_in.Length > 0) {
            _aniFrame = Time.frameCount;
            _inTween = true;
            // The counter belongs to this call, so each call counts its own completions from zero.
            var endCount = 0;
            UnityEngine.Events.UnityAction csEnd = () => {
                endCount++;
                if (endCount == _in.Length) {
                    // 恢复休息动画
                    foreach (var tween in _default) {
                        tween.replay();
                    }
                    if (endCall != null) { endCall(); }
                    _inTween = false;
                }
            };
            foreach (var tween in _in) {
                tween.replay();
                // Clearing listeners first keeps callbacks from an earlier call from counting
                // toward this one.
                tween._onEnd.RemoveAllListeners();
                tween._onEnd.AddListener(csEnd);
            }
        } else {
            // With no entry tweens, idle tweens restart and the callback runs at once, without
            // setting _inTween.
            foreach (var tween in _default) {
                tween.replay();
            }
            if (endCall != null) { endCall(); }
        }
    }
    public void ui_out(Action endCall = null) {
        // Stops all running tweens, idle ones included, without resetting them, so the exit starts
        // from the current pose.
        disableAll(false);
        if (_out.Length > 0) {
            _aniFrame = Time.frameCount;
            _inTween = true;
            var endCount = 0;
            UnityEngine.Events.UnityAction csEnd = () => {
                endCount++;
                if (endCount == _out.Length) {
                    if (endCall != null) { endCall(); }
                    _inTween = false;
                }
            };
            foreach (var tween in _out) {
                // Listeners are replaced before each tween restarts, so only this call's counter
                // receives the end events.
                tween._onEnd.RemoveAllListeners();
                tween._onEnd.AddListener(csEnd);
                tween.replay();
            }
        } else {
            // With no exit tweens the callback runs at once.
            if (endCall != null) { endCall(); }
        }
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
        // 动画开始的同一帧不响应点击
        if (_aniFrame == Time.frameCount) {
            return;
        }
        if (_click.Length > 0) {
            // Click tweens interrupt whatever is running, and the idle tweens resume once every
            // click tween has ended; endCall is not called.
            disableAll(false);
            var endCount = 0;
            UnityEngine.Events.UnityAction csEnd = () => {
                endCount++;
                if (endCount == _click.Length) {
                    // 恢复休息动画
                    foreach (var tween in _default) {
                        tween.replay();
                    }
                }
            };
            foreach (var tween in _click) {
                tween._onEnd.RemoveAllListeners();
                tween._onEnd.AddListener(csEnd);
                tween.replay();
            }
        }
    }
}
