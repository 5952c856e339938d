/*
 * Turns press, release and hover events from letter objects into a drag selection of a contiguous
 * run of letters on one scrolling line. OnClickDown starts a run on the pressed letter and asks
 * its line for select-frame callbacks. Each callback maps the letter under the pointer to OnEnter,
 * which extends the run rightward along the nextAbc chain or trims it back. OnClickUp joins the
 * run and checks it with the word creator; on a match it adds the word to the selected-words panel
 * and plays a blast-then-fly animation. _currentClickDownAbc and _allSelectAbcs hold the run in
 * progress and are reset whenever the run is cancelled or finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 滑动消除的操作类： 监听所有的字母，通过事件控制这些字母
/// </summary>
public class UIScrollWordControler
{
    public UIScrollWordPanel panel;

    private UIScrollLineAbc _currentClickDownAbc;
    /// <summary>
    /// Letters of the run in order; index 0 is always the pressed letter and the last entry is the
    /// current end.
    /// </summary>
    private List<UIScrollLineAbc> _allSelectAbcs = new List<UIScrollLineAbc>();

    /// <summary>
    /// Every letter taken from the panel's pool is routed here, so all letters share this one
    /// controller.
    /// </summary>
    public void ListenAbc(UIScrollLineAbc abc)
    {
        abc.onClickDown = OnClickDown;
        abc.onClickUp = OnClickUp;
        abc.onExit = OnExit;
        abc.onReleaseEvent = OnRelease;
    }

    /// <summary>
    /// Lines start below the content area and rise; a positive anchored y means the line has moved
    /// above its top edge.
    /// </summary>
    bool IsOutScreen(UIScrollLineWord word) 
    {
        var rectTf = (RectTransform)word.transform;
        return rectTf.anchoredPosition.y > 0;
    }

    /// <summary>
    /// Called back by the line while a run is active. It cancels the run when the line scrolls out;
    /// otherwise it forwards the letter under the pointer to OnEnter when that letter differs from
    /// the run's end. A negative nowMouseIndex means no letter is under the pointer.
    /// </summary>
    void OnSelectFrameUpdate(UIScrollLineWord word)
    {
        if(_currentClickDownAbc != null && _currentClickDownAbc.gameObject.activeSelf)
        {
            if(_currentClickDownAbc.lineWord == word)
            {
                if(IsOutScreen(word))
                {
                    this.CancelNowSelectAbcs();
                    return;
                }
                var mouseIndex = word.nowMouseIndex;
                if(mouseIndex >= 0)
                {
                    var onMouseIndexAbc = word.NowAbcs[mouseIndex];
                    if(onMouseIndexAbc != null)
                    {
                        if(onMouseIndexAbc != _allSelectAbcs[_allSelectAbcs.Count - 1])
                        {
                            this.OnEnter(onMouseIndexAbc);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// If the pressed letter goes back to the pool, the run is dropped without calling into its
    /// line.
    /// </summary>
    void OnRelease(UIScrollLineAbc abc) 
    {
        if(abc == _currentClickDownAbc) 
        {
            _currentClickDownAbc = null;
            _allSelectAbcs.Clear();
        }
    }

    /// <summary>
    /// Presses are ignored while the panel is paused and on letters already part of a found word;
    /// any previous run is cancelled first.
    /// </summary>
    void OnClickDown(UIScrollLineAbc abc)
    {
        if(panel.IsPaused) {
            return;
        }
        CancelNowSelectAbcs();
        if(abc.selected) 
        {
            return;
        }
        if (!IsOutScreen(abc.lineWord))
        {
            _currentClickDownAbc = abc;
            _currentClickDownAbc.ShowSelectAni(true);
            // Resetting the pointer index to -1 makes OnSelectFrameUpdate ignore it until the line
            // sets a new index.
            _currentClickDownAbc.lineWord.nowMouseIndex = -1;
            _currentClickDownAbc.lineWord.ListenSelectFrame(_currentClickDownAbc.indexOfLine, OnSelectFrameUpdate);
            _allSelectAbcs.Add(_currentClickDownAbc);

            this.PlayAudio();
        }
    }

    void OnClickUp(UIScrollLineAbc abc) 
    {
        // A match check needs the pressed letter still active and not already taken; otherwise the
        // run is simply cancelled.
        if(_currentClickDownAbc != null && _currentClickDownAbc.gameObject.activeSelf && !_currentClickDownAbc.selected)
        {
            var nowWord = string.Empty;
            for(int i = 0;i < _allSelectAbcs.Count;i++)
            {
                nowWord += _allSelectAbcs[i].Abc;
            }
            // The lookup is case-sensitive against the creator's upper-cased list and also rejects
            // lengths outside the setting's range.
            if (panel.WordCreator.ContainsWord(nowWord))
            {
                _currentClickDownAbc.lineWord.CorrectSelect(this._allSelectAbcs[0].indexOfLine, this._allSelectAbcs[_allSelectAbcs.Count - 1].indexOfLine);
                Vector3 wordExpectPos;
                var selectedWord = panel.selectedPanel.AddSelectedWord(nowWord, out wordExpectPos);
                MonoSingleton<LevelSounds>.Instance.PlayAudio("word_got");
                // The fly animation copies the list, so clearing it before CancelNowSelectAbcs
                // keeps the matched letters highlighted instead of resetting their select
                // animation.
                this.ShowSelectWordFlyAni(_allSelectAbcs, selectedWord, wordExpectPos);
                this._allSelectAbcs.Clear();
                this.CancelNowSelectAbcs();
            }
            else
            {
                // On a miss, the line is told the span, the frame is hidden and listening stops;
                // the letters' animations are not reset here.
                _currentClickDownAbc.lineWord.ErrorSelect(this._allSelectAbcs[0].indexOfLine, this._allSelectAbcs[_allSelectAbcs.Count - 1].indexOfLine);
                this.ShowSelectFrame(false);
                _currentClickDownAbc.lineWord.CancelListenSelectFrame();
                _currentClickDownAbc = null;
                this._allSelectAbcs.Clear();
            }
        }
        else
        {
            this.CancelNowSelectAbcs();
        }
    }

    /// <summary>
    /// Only letters on the pressed letter's line count. Moving right walks nextAbc from the run's
    /// end, adding each letter up to the target; if the chain ends first, the walked letters stay
    /// added but the target does not. Example: a run at indices 2..3 with the pointer on 6 adds 4,
    /// 5 and 6.
    /// </summary>
    void OnEnter(UIScrollLineAbc abc) 
    {
        if(_currentClickDownAbc == null || !_currentClickDownAbc.gameObject.activeSelf)
        {
            return;
        }
        if(abc.selected) 
        {
            return;
        }
        if(abc.lineWord == _currentClickDownAbc.lineWord)
        {
            //选择
            var lastSelectedAbc = _allSelectAbcs[_allSelectAbcs.Count - 1];
            if(lastSelectedAbc.indexOfLine < abc.indexOfLine)
            {
                var rightToFirstAvailableSlot = true;
                while(lastSelectedAbc.nextAbc != abc)
                {
                    lastSelectedAbc = lastSelectedAbc.nextAbc;
                    if(lastSelectedAbc == null)
                    {
                        rightToFirstAvailableSlot = false;
                        break;
                    }
                    _allSelectAbcs.Add(lastSelectedAbc);
                    lastSelectedAbc.ShowSelectAni(true);
                }
                if(rightToFirstAvailableSlot)
                {
                    _allSelectAbcs.Add(abc);
                    abc.ShowSelectAni(true);
                }
            }
            else if(lastSelectedAbc.indexOfLine > abc.indexOfLine)
            {
                // Moving left trims the run back to the target only if the target is inside it;
                // targets left of the pressed letter are ignored. Example: with a run of 2..6 and
                // the pointer on 4, letters 6 and 5 are removed.
                if(abc.indexOfLine >= _currentClickDownAbc.indexOfLine && _allSelectAbcs.Contains(abc))
                {
                    //取消
                    var resumeIndex = _allSelectAbcs.IndexOf(abc);
                    for(var i = _allSelectAbcs.Count - 1;i > resumeIndex;i--)
                    {
                        var removeAbc = _allSelectAbcs[i];
                        _allSelectAbcs.RemoveAt(i);
                        removeAbc.ShowSelectAni(false);
                    }
                }
            }

            ShowSelectFrame(true);

            this.PlayAudio();
        }
    }

    void OnExit(UIScrollLineAbc abc) 
    {
        
    }

    /// <summary>
    /// The frame spans the run's first to last index; a current pressed letter is required.
    /// </summary>
    void ShowSelectFrame(bool value)
    {
        if(value)
        {
            _currentClickDownAbc.lineWord.ShowSelectFrame(_allSelectAbcs[0].indexOfLine, _allSelectAbcs[_allSelectAbcs.Count - 1].indexOfLine);
        }
        else
        {
            _currentClickDownAbc.lineWord.HideSelectFrame();
        }
    }

    /// <summary>
    /// 取消当前选中
    /// </summary>
    void CancelNowSelectAbcs() 
    {
        if(this._currentClickDownAbc != null) 
        {
            ShowSelectFrame(false);
            this._currentClickDownAbc.lineWord.CancelListenSelectFrame();
        }
        if(_currentClickDownAbc != null && _currentClickDownAbc.gameObject.activeSelf)
        {
            for(int i = 0;i < _allSelectAbcs.Count;i++)
            {
                _allSelectAbcs[i].ShowSelectAni(false);
            }
        }
        _allSelectAbcs.Clear();
        _currentClickDownAbc = null;
    }

    /// <summary>
    /// Aims at the entry's world position plus its text offset and hides the entry until arrival.
    /// Cutting nextAbc after the last matched letter bounds the chain walked by both the blast
    /// coroutine and the release loop. Setting waitFlyWord holds back the selected panel's scroll,
    /// so the target stays where it was computed.
    /// </summary>
    void ShowSelectWordFlyAni(List<UIScrollLineAbc> abcs, UIScrollCorrectWord word, Vector3 toPos)
    {
        toPos += (Vector3)word.txtOffSet;
        word.gameObject.SetActive(false);
        abcs[abcs.Count - 1].nextAbc = null;
        UIScrollLineAbc firstAbc = abcs[0];
        // Copy taken because the caller clears the run list right after this call.
        List<UIScrollLineAbc> tempList = new List<UIScrollLineAbc>(abcs);
        panel.selectedPanel.waitFlyWord = true;
        panel.StartCoroutine(ShowSelectPSAni(firstAbc, delegate () 
        {
            var totalTime = 1f;
            var go = new GameObject("flyWord");
            go.transform.SetParent(panel.frontCanvas);
            go.transform.localScale = Vector3.one;
            go.transform.rotation = Quaternion.identity;
            go.transform.position = firstAbc.transform.position;
            var flyWord = go.AddComponent<UIScrollFlyWord>();
            flyWord.SetAbcs(tempList, totalTime);

            // Curved path: the start, a point 100 right and 100 up, then the target. The letters
            // turn to the entry's rotation and shrink to half size over one second.
            Vector3[] toPath = new Vector3[3];
            var firstPos = firstAbc.transform.position;
            toPath[0] = firstPos;
            toPath[2] = toPos;
            var middlePos = firstPos;
            middlePos.x += 100;
            middlePos.y += 100;
            toPath[1] = middlePos;
            flyWord.transform.DORotate(word.transform.eulerAngles, totalTime, RotateMode.Fast);
            flyWord.transform.DOScale(Vector3.one * 0.5f, totalTime);
            var tween = flyWord.transform.DOPath(toPath, totalTime, PathType.CatmullRom, PathMode.Full3D, 10);
            tween.OnComplete(delegate()
            {
                // Releases every letter from the first along the cut chain, then shows the entry
                // if it still exists.
                var traAbc = firstAbc.nextAbc;
                firstAbc.Release();

                while(traAbc != null) 
                {
                    var nextAbc = traAbc.nextAbc;
                    traAbc.Release();
                    traAbc = nextAbc;
                }
                if(word != null) 
                {
                    word.gameObject.SetActive(true);
                }
                panel.selectedPanel.waitFlyWord = false;
            });
        }));
    }

    /// <summary>
    /// One blast per letter, 0.1 seconds apart, so a four-letter word waits 0.4 seconds before
    /// onFinish.
    /// </summary>
    IEnumerator ShowSelectPSAni(UIScrollLineAbc abc, System.Action onFinish) 
    {
        var nowAbc = abc;
        while(nowAbc != null)
        {
            CreatePSBlast(nowAbc.gameObject);
            yield return new WaitForSeconds(0.1f);
            nowAbc = nowAbc.nextAbc;
        }
        if(onFinish != null)
        {
            onFinish();
        }
    }

    void CreatePSBlast(GameObject parent)
    {
        Transform blast = PoolMaster.GetInstance().SpawnItem(PoolType.PSBlast, parent.transform.position, Quaternion.identity);
        blast.transform.localScale = Vector3.one;
        blast.GetComponent<Renderer>().sortingOrder = 4;
    }

    /// <summary>
    /// The clip index is the run length plus one: pressing the first letter plays combo2.
    /// </summary>
    void PlayAudio()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("word_lined_combo" + (_allSelectAbcs.Count + 1));
    }
}
