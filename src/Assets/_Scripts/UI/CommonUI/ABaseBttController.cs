/*
 * A base class for controllers that own one button object btt. It shows or hides btt instantly, or
 * through its Aux_BtnAni in and out animations with an end callback.
 */
using System;
using UnityEngine;

public abstract class ABaseBttController : MonoBehaviour
{
    public GameObject btt;

    private Aux_BtnAni _bttAni;

    //按钮动画（不放在Awake里取，子类有自己的Awake）
    private Aux_BtnAni BttAni
    {
        get
        {
            if (_bttAni == null)
            {
                // Fetched from btt on first use, so btt must be assigned before any animated show
                // or hide.
                _bttAni = btt.GetComponent<Aux_BtnAni>();
            }
            return _bttAni;
        }
    }

    public void ShowBttDirect(bool show)
    {
        btt.SetActive(show);
    }

    public void ShowBttWithAni(bool show, Action onEnd)
    {
        if (show)
        {
            // Activated before ui_in, because the animation runs on btt.
            btt.SetActive(true);
            BttAni.ui_in(onEnd);
        }
        else
        {
            BttAni.ui_out(onEnd);
        }
    }
}
