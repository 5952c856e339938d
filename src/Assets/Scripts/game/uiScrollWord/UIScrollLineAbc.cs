/*
 * Adds pooling, pointer input and feedback animations to a letter tile. Each pointer event only
 * forwards the tile to its matching public callback, leaving selection logic to whoever
 * subscribes. preAbc and nextAbc link neighbouring tiles within a line and are set by the line
 * that builds them. Release raises onReleaseEvent, restores full opacity, clears those links and
 * hands the tile to the pool callback, or destroys it if none was set. Colour, scale, shine and
 * fade effects run on the image through DOTween or a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIScrollLineAbc : UIScrollBaseAbc, IPoolObj<UIScrollLineAbc> 
    , IPointerClickHandler, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{
    public System.Action<UIScrollLineAbc> onClick;
    public System.Action<UIScrollLineAbc> onEnter;
    public System.Action<UIScrollLineAbc> onClickDown;
    public System.Action<UIScrollLineAbc> onClickUp;
    public System.Action<UIScrollLineAbc> onExit;
    public System.Action<UIScrollLineAbc> onReleaseEvent;

    public Material shineMaterial;

    /// <summary>
    /// Pool return hook; when it is null, Release destroys the object instead of recycling it.
    /// </summary>
    private Action<UIScrollLineAbc> _releaseFun;

    [NonSerialized]
    public UIScrollLineAbc preAbc;
    [NonSerialized]
    public UIScrollLineAbc nextAbc;
    [NonSerialized]
    public UIScrollLineWord lineWord;
    [NonSerialized]
    public int indexOfLine;
    [NonSerialized]
    public bool selected;

    public Color selectColor = Color.green;
    public Color errorColor = Color.red;

    /// <summary>
    /// Per-tile copy of shineMaterial, created on first use so setting its floats leaves the
    /// assigned asset untouched; destroyed in OnDestroy.
    /// </summary>
    private Material _shineMaterial;
    private Image[] _allImages;
    private Material ShineMaterial
    {
        get
        {
            if (_shineMaterial == null)
            {
                _shineMaterial = Instantiate(shineMaterial);
            }
            return _shineMaterial;
        }
    }

    void Awake()
    {
        // Includes inactive children so the fade and the alpha reset in Release cover every image.
        _allImages = GetComponentsInChildren<Image>(true);
    }

    void OnDestroy()
    {
        if (_shineMaterial != null)
        {
            Destroy(_shineMaterial);
        }
    }

    public void Release()
    {
        if (onReleaseEvent != null)
        {
            // Raised before any state is reset, so listeners still see preAbc, nextAbc and
            // lineWord.
            onReleaseEvent(this);
        }

        selected = false;
        if (_allImages != null)
        {
            //初始化状态
            for (int i = 0;i < _allImages.Length;i++)
            {
                Image img = _allImages[i];
                Color color = img.color;
                // Undoes any fade from ShowDisapperAni so a recycled tile shows fully opaque.
                color.a = 1;
                img.color = color;
            }
        }
        
        if (_releaseFun != null)
        {
            preAbc = null;
            nextAbc = null;
            lineWord = null;
            // Drops the shine material set by ShowHintAni before the tile is reused.
            abcImg.material = null;
            _releaseFun(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetReleaseFun(System.Action<UIScrollLineAbc> callFun)
    {
        _releaseFun = callFun;
    }

    //表示自己被选中了，变成绿色
    public void ShowSelectAni(bool value)
    {
        // Running tweens on the image are killed first so a new colour tween does not compete with
        // an old one.
        abcImg.DOKill();
        if (value)
        {
            abcImg.DOColor(selectColor, 0.3f);
            abcImg.rectTransform.DOScale(1.3f, 0.15f);
            // Scales up over 0.15s and back to 1 after the same delay, giving a 0.3s pulse.
            abcImg.delayCall(()=> {
                abcImg.rectTransform.DOScale(1, 0.15f);
            }, 0.15f);
        }
        else
        {
            abcImg.DOColor(Color.white, 0.3f);
        }
    }


    public void OnShowFlyEffect()
    {
    }

    //表示显示提示动画
    public void ShowHintAni()
    {
        abcImg.material = ShineMaterial;
        // _ProcessValue sweeps from 2 to -0.5 over 2s; after 0.3s, _OverLight rises to 1 and falls
        // back to 0 over 0.8s each.
        ShineMaterial.SetFloat("_ProcessValue", 2);
        ShineMaterial.SetFloat("_OverLight", 0);

        ShineMaterial.DOKill();
        ShineMaterial.DOFloat(-0.5f, "_ProcessValue", 2)
            .OnComplete(() =>
            {
                ShineMaterial.SetFloat("_OverLight", 0);
            });

        this.delayCall(() => 
        {
            ShineMaterial.DOFloat(1, "_OverLight", 0.8f)
            .OnComplete(() =>
            {
                ShineMaterial.DOFloat(0, "_OverLight", 0.8f);
            });
        }, 0.3f);
    }

    //表示正确的动画
    public void ShowCorrectAni()
    {
        ShowSelectAni(true);
    }

    //表示错误的动画
    public void ShowErrorAni()
    {
        abcImg.DOColor(errorColor, 0.3f);
        abcImg.delayCall(()=>{
            abcImg.DOColor(Color.white, 0.3f);
        }, 0.3f);
    }

    //表示消失的动画
    public void ShowDisapperAni()
    {
        if (_allImages == null)
        {
            return;
        }

        // A second call restarts the fade instead of stacking it; stopping by name only works
        // because the coroutine is started by name too.
        StopCoroutine("DoDisapper");
        StartCoroutine("DoDisapper");
    }

    IEnumerator DoDisapper()
    {
        yield return null;
        float time =  0.3f;
        // Alpha drops by 1/0.3 per second, so an opaque image reaches 0 in about 0.3s; it is
        // clamped at 0 and not restored here.
        float speed = 1 / time;
        float beginTime = Time.time;
        while (Time.time < beginTime + time)
        {
            for (int i = 0; i < _allImages.Length; i++)
            {
                Image img = _allImages[i];
                Color color = img.color;
                color.a -= speed * Time.deltaTime;
                color.a = color.a < 0 ? 0 : color.a;
                img.color = color;    
            }
            yield return null;
        }
    }

    
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
        {
            onEnter(this);
        }
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (onClickDown != null)
        {
            onClickDown(this);
        }
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
        {
            onExit(this);
        }
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (onClickUp != null)
        {
            onClickUp(this);
        }
    }
}
