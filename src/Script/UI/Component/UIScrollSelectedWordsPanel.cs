/*
 * Shows the words the player has matched as a wrapping grid of pooled entries inside contentRoot,
 * filling each row left to right and starting a new row one lineHeight lower when the next entry
 * would overflow the width. AddSelectedWord places each entry and reports the world position it
 * will occupy once contentRoot has scrolled so the current row and the one above it are visible;
 * the controller flies matched letters to that position. While waitFlyWord is set, the scroll is
 * deferred through _waitScroll and carried out by Update once the flag is cleared. After each
 * scroll tween, entries left above the visible area go back to the pool.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Plugins;

/// <summary>
/// 已经选中的单词面板，展示当前用户已匹配到的单词
/// </summary>
public class UIScrollSelectedWordsPanel : MonoBehaviour
{
    public UIScrollCorrectWord wordPre;
    public RectTransform contentRoot;
    public bool debug;
    public bool clear;

    public int maxRow = 2;
    public float lineHeight = 100;
    [System.NonSerialized]
    public bool waitFlyWord;

    public bool debugShow;
    public string debugWord;
	
    /// <summary>
    /// Created lazily by Pool, with wordPre as the prefab and this transform as the root.
    /// </summary>
    private MonoObjPool<UIScrollCorrectWord> _pool;
    /// <summary>
    /// Anchored position where the next entry goes; x grows by each entry's width and y steps down
    /// by lineHeight per new row, so y stays at or below zero.
    /// </summary>
    private Vector2 _nowAnchorPos = Vector2.zero;
    private List<string> _allSelectedWords = new List<string>();
    /// <summary>
    /// Entries still on screen; Clear and RefreshContentPos release them back to the pool.
    /// </summary>
    private List<UIScrollCorrectWord> _allWords = new List<UIScrollCorrectWord>();
    /// <summary>
    /// True when a scroll was skipped during a fly animation and is still owed.
    /// </summary>
    private bool _waitScroll;

    private MonoObjPool<UIScrollCorrectWord> Pool
    {
        get
        {
            if(_pool == null)
            {
                _pool = new MonoObjPool<UIScrollCorrectWord>();
                _pool.pre = this.wordPre;
                _pool.root = this.transform;
            }
            return _pool;
        }
    }

    public List<string> AllSelectedWords
    {
        get
        {
            return _allSelectedWords;
        }
    }

    // Use this for initialization
    void Start()
    {
        this.wordPre.gameObject.SetActive(false);
    }
    
	public void AddSelectedWord(string word)
	{
        var wordExpectPos = Vector3.zero;
        AddSelectedWord(word, out wordExpectPos);
	}

    /// <summary>
    /// Returns the entry, and through wordExpectPos its world position after the coming scroll.
    /// Example: with rows at y 0 and -100, a new row at -200, lineHeight 100 and content at y 0,
    /// the best y is 100, so the entry is shifted up by 100, its world position is read, and then
    /// it is put back.
    /// </summary>
    public UIScrollCorrectWord AddSelectedWord(string word, out Vector3 wordExpectPos)
    {
        wordExpectPos = Vector3.zero;
        _allSelectedWords.Add(word);
		var cword = Pool.GetFromPool();
        cword.transform.SetParent(contentRoot);
        cword.transform.localRotation = Quaternion.identity;
        cword.transform.localScale = Vector3.one;
        cword.SetWord(word);
        cword.gameObject.SetActive(true);
        _allWords.Add(cword);

        //计算位置
        var rootSizeDelta = this.contentRoot.sizeDelta;
        var tf = (RectTransform)cword.transform;
        var wordSizeDelta = tf.sizeDelta;
        // Example: root width 600, x at 500 and an entry 150 wide give 650 > 600, so the entry
        // starts a new row at x 0.
        if(wordSizeDelta.x + _nowAnchorPos.x > rootSizeDelta.x)
        {
            this._nowAnchorPos.x = 0;
            this._nowAnchorPos.y -= lineHeight;
        }
        tf.anchoredPosition = _nowAnchorPos;
        _nowAnchorPos.x += wordSizeDelta.x;
        //决定滚动的最佳位置
        var contentBestY = Mathf.Abs(_nowAnchorPos.y) - lineHeight;
        contentBestY = contentBestY < 0 ? 0 : contentBestY;
        var contentPos = contentRoot.anchoredPosition;
        var offset = contentBestY - contentPos.y;
        // Shifting the entry by the scroll offset lets Unity compute its future world position;
        // the original local position is restored right after.
        var tempWordPos = (Vector2)tf.localPosition;
        Vector2 wordFlyToPos = tempWordPos;
        wordFlyToPos.y += offset;
        tf.localPosition = wordFlyToPos;
        wordExpectPos = tf.position;
        tf.localPosition = tempWordPos;

        if(!waitFlyWord)
        {
            this.RefreshContentPos();
            _waitScroll = false;
        }
        else
        {
            _waitScroll = true;
        }
        return cword;
    }

    /// <summary>
    /// Tweens contentRoot to the same best y over 0.3 seconds, skipping the tween when it is
    /// already there.
    /// </summary>
    void RefreshContentPos()
    {
        if(this._allWords.Count == 0)
        {
            return;
        }
        //决定滚动的最佳位置
        var contentBestY = Mathf.Abs(_nowAnchorPos.y) - lineHeight;
        contentBestY = contentBestY < 0 ? 0 : contentBestY;
        var contentPos = contentRoot.anchoredPosition;
        if(contentPos.y != contentBestY)
        {
            //检查单词是否已经在显示范围外 ，在范围外进行释放回池
            var tween = contentRoot.DOAnchorPosY(contentBestY, 0.3f);
            tween.OnComplete(()=> 
            {
                for (int i = _allWords.Count - 1; i >= 0; i--)
                {
                    var word = _allWords[i];
                    RectTransform rectTf = (RectTransform)word.transform;
                    // An entry above -contentBestY sits in a row scrolled out of view; for
                    // example, a best y of 100 releases the row at y 0 but keeps -100 and -200.
                    // Iterating backwards keeps RemoveAt from skipping entries.
                    if (rectTf.anchoredPosition.y > -contentBestY)
                    {
                        _allWords.RemoveAt(i);
                        word.Release();
                    }
                }
            });
        }
    }

	/// <summary>
	/// Returns every entry to the pool and resets layout, scroll position and both wait flags, so
	/// the next word starts at the top-left.
	/// </summary>
	public void Clear()
	{
		for(int i = 0; i < this._allWords.Count; i++)
		{
			this._allWords[i].Release();
		}
		_nowAnchorPos = Vector2.zero;
		_allWords.Clear();
		_allSelectedWords.Clear();
		contentRoot.anchoredPosition = Vector3.zero;
		waitFlyWord = false;
        _waitScroll = false;
    }

    /// <summary>
    /// Slides the panel up from 10 units below its own height to y 0 over 0.3 seconds; Hide
    /// reverses this.
    /// </summary>
    public void Show() 
    {
        this.gameObject.SetActive(true);
        var tf = (RectTransform)transform;
        var from = new Vector2(0, -tf.sizeDelta.y - 10);
        tf.anchoredPosition = from;
        tf.DOAnchorPosY(0, 0.3f);
    }

    public void Hide() 
    {
        var tf = (RectTransform)transform;
        var to = -tf.sizeDelta.y - 10;
        tf.DOAnchorPosY(to, 0.3f);
    }

    void OnDestroy() 
    {
        // Flags the pool as banned before releasing everything it holds.
        Pool.ban = true;
        Pool.ReleaseAll();
    }

    // Update is called once per frame
    void Update()
    {
        if (debug)
        {
            debug = false;
            this.AddSelectedWord(debugWord);
        }
        if (clear)
        {
            clear = false;
            this.Clear();
        }
        if(debugShow)
        {
            debugShow = false;
            var rectTf = (RectTransform)transform;
            if(rectTf.anchoredPosition.y >= 0)
            {
                this.Hide();
            }
            else
            {
                this.Show();
            }
            
        }
        // Performs the scroll owed by AddSelectedWord once the fly animation has cleared
        // waitFlyWord.
        if (_waitScroll && !waitFlyWord)
        {
            _waitScroll = false;
            this.RefreshContentPos();
        }
    }


}
