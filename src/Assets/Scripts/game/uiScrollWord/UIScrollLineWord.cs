/*
 * Builds one row of letter tiles and the selection frame drawn over them. CreateLine takes tiles
 * from the panel's pool, places them left to right and links neighbours. _nowAbcs keeps one slot
 * per input character, holding null for spaces and, after CorrectSelect, for matched letters, so
 * indices stay aligned with the source string. While listening, Update stretches the frame from
 * the start tile toward the mouse each frame and reports progress through the callback given to
 * ListenSelectFrame. Release returns every remaining tile, then the row itself, to their pools.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UIScrollLineWord : MonoBehaviour, IPoolObj<UIScrollLineWord>
{
    public Action<UIScrollLineWord> onRelease;

    private Action<UIScrollLineWord> _releaseFun;
    private Action<UIScrollLineWord> _selectFrameUpdateFun;

    public UIScrollWordPanel panel;
    public UIScrollLineAbcSetting set = new UIScrollLineAbcSetting();

    /// <summary>
    /// 选择框
    /// </summary>
    [Header("选择框")]
    public RectTransform selectFrame;

    /// <summary>
    /// Index of the furthest tile whose midpoint the pointer has passed while listening; set to -1
    /// when the start slot turns out empty.
    /// </summary>
    [NonSerialized]
    public int nowMouseIndex = -1;

    [Header("测试用")]
    public bool debug;
    public bool debugShowShine; 
    public string debugStr;
    public string debugDesignWord;
    public int debugDesignBeginIndex;
    [NonSerialized]
    public string designWord;
    [NonSerialized]
    public int designWordBeginIndex;
    [NonSerialized]
    public bool hasSelected;

    private List<UIScrollLineAbc> _nowAbcs = new List<UIScrollLineAbc>();

    private bool _listenSelectFrame;
    private int _selectBeginIndex;

    public List<UIScrollLineAbc> NowAbcs { get { return _nowAbcs; } }

    /// <summary>
    /// 生成一行字母组件
    /// 会自动根据字母返回的宽度进行拓展
    /// </summary>
    /// <param name="fullStr">所有字母</param>
    public void CreateLine(string fullStr)
    {
        // Tiles left from a previous line are destroyed outright here, not returned to the pool.
        for (int i = 0; i < _nowAbcs.Count; i++)
        {
            if (_nowAbcs[i] != null)
            {
                Destroy(_nowAbcs[i].gameObject);
            }
        }
        _nowAbcs.Clear();

        int len = fullStr.Length;

        string upperStr = fullStr.ToUpper();
        float left = 0;
        UIScrollLineAbc preAbc = null;
        for (int i = 0; i < len; i++)
        {
            string letter = upperStr.Substring(i, 1);
            // A space takes half a tile's size and a null slot, so later indices still match the
            // string; e.g. in "AB C" the C sits at index 3.
            if (letter.Trim() == string.Empty)
            {
                //表示空白,留50%空间空白
                left += set.size * 0.5f;
                _nowAbcs.Add(null);
                continue;
            }

            UIScrollLineAbc abc = panel.GetAbcFromPool();
            abc.transform.SetParent(transform);
            abc.transform.localScale = Vector3.one;
            abc.transform.localRotation = Quaternion.identity;
            // Every tile shares this row's setting object, so its size, spacing and sprites follow
            // this row.
            abc.set = set;
            abc.SetABC(letter);
            abc.preAbc = preAbc;
            if (preAbc != null)
            {
                preAbc.nextAbc = abc;
            }
            abc.nextAbc = null;
            abc.lineWord = this;
            abc.indexOfLine = i;
            preAbc = abc;
            RectTransform t = (RectTransform)abc.transform;
            Vector2 pos = Vector2.zero;
            pos.x = left;
            t.anchoredPosition = pos;
            abc.gameObject.SetActive(true);
            // Advances by the tile's own width, which depends on tight mode, plus the gap.
            left += abc.Width + set.space;

            _nowAbcs.Add(abc);
        }

        RectTransform me = (RectTransform)transform;
        if (len > 0)
        {
            // Removes the gap added after the last letter; e.g. two 100-wide tiles with space 10
            // give a row width of 210.
            left -= set.space;
        }
        Vector2 size = me.sizeDelta;
        size.x = left;
        me.sizeDelta = size;

        selectFrame.gameObject.SetActive(false);
        Vector2 selectSize = selectFrame.sizeDelta;
        // The frame takes the row's height and starts hidden at the left edge.
        selectSize.y = size.y;
        selectFrame.sizeDelta = selectSize;
        selectFrame.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// 返回宽度
    /// </summary>
    public float Width
    {
        get
        {
            return ((RectTransform)transform).sizeDelta.x;
        }
    }

    public void Release()
    {
        if (onRelease != null)
        {
            onRelease(this);
        }

        // Slots cleared by CorrectSelect or left for spaces are skipped.
        foreach (var abc in _nowAbcs)
        {
            if (abc != null)
            {
                abc.Release();
            }
        }
        _nowAbcs.Clear();
        _listenSelectFrame = false;
        hasSelected = false;

        if (_releaseFun != null)
        {
            _releaseFun(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (debug)
        {
            debug = false;
            CreateLine(debugStr);
            designWord = debugDesignWord;
            designWordBeginIndex = debugDesignBeginIndex;
        }

        if (debugShowShine)
        {
            debugShowShine = false;
            ShowDesignWordHint();
        }

        if (_listenSelectFrame)
        {
            //先检查，是否存在该选中点
            if (_nowAbcs[_selectBeginIndex] == null)
            {
                selectFrame.gameObject.SetActive(false);
                _listenSelectFrame = false;
                nowMouseIndex = -1;
                return;
            }

            selectFrame.gameObject.SetActive(true);
            RectTransform startT = (RectTransform)_nowAbcs[_selectBeginIndex].transform;
            float sleft = startT.anchoredPosition.x;
            float sright = sleft + startT.sizeDelta.x;

            Vector2 mousePos;
            // Converts the screen mouse position into this row's local space using the panel
            // canvas camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform
                , (Vector2)Input.mousePosition
                , panel.PanelCanvas.worldCamera
                , out mousePos);

            //让选择框的右侧，不小于起点右侧
            float right = Math.Max(sright, mousePos.x);

            // The frame follows the mouse but never extends past the right edge of the last tile
            // before a gap or the row end; e.g. with tiles at 0-100 and 110-210, a mouse at 150
            // gives a frame of 0-150 and nowMouseIndex 0, while a mouse at 500 gives 0-210 and
            // index 1.
            float choseRight = sright;
            //让选择框的右侧，是在最边边的，最大值为刚超过移动点
            for (int i = _selectBeginIndex; i < _nowAbcs.Count; i++)
            {
                UIScrollLineAbc abc = _nowAbcs[i];
                if (abc == null)
                {
                    //这里为空白了，直接退出
                    break;
                }

                RectTransform t = (RectTransform)abc.transform;
                float width = t.sizeDelta.x;
                if (mousePos.x > t.anchoredPosition.x + width * 0.5f)
                {
                    //表示目前选择到了这个地方，这里是目前选择的（小于这个就不选）
                    nowMouseIndex = i;
                }

                float tRight = t.anchoredPosition.x + width;
                choseRight = tRight;
                if (choseRight > right)
                {
                    //超过右边，直接结束
                    break;
                }
            }

            right = Mathf.Min(right, choseRight);//取最小值
            Vector2 size = selectFrame.anchoredPosition;
            size.x = sleft;
            selectFrame.anchoredPosition = size;
            size = selectFrame.sizeDelta;
            size.x = right - sleft;
            selectFrame.sizeDelta = size;

            //监听选择更新
            if (_selectFrameUpdateFun != null)
            {
                // Called every frame while listening, not only when the selection changes.
                _selectFrameUpdateFun(this);
            }
        }
    }

    public void SetReleaseFun(System.Action<UIScrollLineWord> callFun)
    {
        _releaseFun = callFun;
    }

    /// <summary>
    /// 播放设计点文本的高亮动画
    /// </summary>
    public void ShowDesignWordHint()
    {
        if (designWord != null)
        {
            // Indices past the row end and empty slots are skipped.
            for (int i = designWordBeginIndex; i < designWordBeginIndex + designWord.Length; i++)
            {
                if (i < _nowAbcs.Count && _nowAbcs[i] != null)
                {
                    _nowAbcs[i].ShowHintAni();
                }
            }
        }
    }

    /// <summary>
    /// 展示选中的正确动画，带连接
    /// </summary>
    /// <param name="beginIndex">开始位置，包括在内</param>
    /// <param name="endIndex">结束位置，包括在内</param>
    public void CorrectSelect(int beginIndex, int endIndex)
    {
        // Only the begin slot is checked; every other slot in the range is dereferenced, so each
        // must hold a tile.
        if (_nowAbcs[beginIndex] == null)
        {
            //表示这行已经全部被选中了
            return;
        }

        hasSelected = true;

        // Unlinks the range from its neighbours, so the tiles outside no longer chain into it.
        UIScrollLineAbc temp = _nowAbcs[beginIndex].preAbc;
        if (temp != null)
        {
            temp.nextAbc = null;
        }

        temp = _nowAbcs[endIndex].nextAbc;
        if (temp != null)
        {
            temp.preAbc = null;
        }

        for (int i = beginIndex; i <= endIndex; i++)
        {
            _nowAbcs[i].selected = true;
            _nowAbcs[i].ShowCorrectAni();
            // Nulling the slot removes the tile from this row, so Release and later selections
            // skip it; the tile itself is not released here.
            _nowAbcs[i] = null;
        }
    }

    /// <summary>
    /// 展示选择框
    /// </summary>
    /// <param name="beginIndex"></param>
    /// <param name="endIndex"></param>
    public void ShowSelectFrame(int beginIndex, int endIndex)
    {
        // Ignored while the mouse-driven frame is active, which keeps that frame in control.
        if (!_listenSelectFrame)
        {
            //先检查，是否存在该选中点
            if (_nowAbcs[beginIndex] == null)
            {
                selectFrame.gameObject.SetActive(false);
                _listenSelectFrame = false;
                return;
            }

            selectFrame.gameObject.SetActive(true);
            RectTransform startT = (RectTransform)_nowAbcs[beginIndex].transform;
            float sleft = startT.anchoredPosition.x;

            RectTransform endT = startT;
            // Scans back from endIndex to the last live tile, so a trailing space does not end the
            // frame; falls back to the start tile.
            for (int i = endIndex; i >= beginIndex; i--)
            {
                if (_nowAbcs[i] != null)
                {
                    endT = (RectTransform)_nowAbcs[i].transform;
                    break;
                }
            }
            float eright = endT.anchoredPosition.x + endT.sizeDelta.x;

            Vector2 size = selectFrame.anchoredPosition;
            size.x = sleft;
            selectFrame.anchoredPosition = size;
            size = selectFrame.sizeDelta;
            size.x = eright - sleft;
            selectFrame.sizeDelta = size;
        }
    }

    public void HideSelectFrame()
    {
        selectFrame.gameObject.SetActive(false);
    }

    /// <summary>
    /// 展示选择不正确的动画
    /// </summary>
    /// <param name="beginIndex">开始位置，包括在内</param>
    /// <param name="endIndex">结束位置，包括在内</param>
    public void ErrorSelect(int beginIndex, int endIndex)
    {
        for (int i = beginIndex; i <= endIndex; i++)
        {
            if (_nowAbcs[i] != null)
            {
                _nowAbcs[i].ShowErrorAni();
            }
        }
    }

    /// <summary>
    /// 监听选择框的信息
    /// </summary>
    /// <param name="beginIndex"></param>
    public void ListenSelectFrame(int beginIndex, Action<UIScrollLineWord> onFrameUpdate)
    {
        // Update drives the frame from the next frame on, so beginIndex must be a valid index into
        // _nowAbcs.
        _selectFrameUpdateFun = onFrameUpdate;
        _listenSelectFrame = true;
        _selectBeginIndex = beginIndex;
        selectFrame.gameObject.SetActive(true);
    }

    /// <summary>
    /// 取消监听选择框的信息
    /// </summary>
    public void CancelListenSelectFrame()
    {
        _listenSelectFrame = false; 
        selectFrame.gameObject.SetActive(false);
    }
}
