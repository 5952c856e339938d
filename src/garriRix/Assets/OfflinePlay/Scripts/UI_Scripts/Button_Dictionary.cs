/*
 * On click, spawns a dictionary prefab at the button's position. While any gift is ready, it also
 * shows a tag that shines on a timer. OnEnable sets the tag's visibility from
 * GameData.Dic_GiftReadyList and starts the timer coroutine by name. OnDisable can then stop it
 * with the same string. Each shine clones the shine material and tweens its properties with
 * DOTween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DictionaryButton : MonoBehaviour
{
    [SerializeField] GameObject DictionaryPrefab;
    public void OnButtonClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        // Spawned without a parent, using this button's world position and rotation.
        Instantiate(DictionaryPrefab, transform.position, transform.rotation);
    }

    /// <summary>
    /// GiftReady时TAG有扫光效果
    /// </summary>
    [SerializeField] GameObject _tag;
    [SerializeField] Material Material_Shine;
    private void OnEnable()
    {
        if (GameData.Dic_GiftReadyList.Count > 0)
        {
            _tag.SetActive(true);
            // Started by name so that StopCoroutine("WaitTagShine") in OnDisable matches it.
            StartCoroutine("WaitTagShine");
        }
        else
        {
            _tag.SetActive(false);
        }
    }

    private void OnDisable()
    {
        StopCoroutine("WaitTagShine");
    }

    IEnumerator WaitTagShine()
    {
        yield return new WaitForSeconds(3.0f);
        // The first shine comes 3 s after enabling, then every 8 s (t=3, 11, 19...) while the tag
        // stays active.
        while (_tag.activeInHierarchy)
        {
            Tag_Shine();//_tag此时为激活状态
            //每8秒扫光一次
            for (int i = 0, n = 8; i < n; i++)
            {
                yield return new WaitForSeconds(1.0f);
                // Checked once a second, so the tag hides within about 1 s of the gift list
                // emptying.
                if (GameData.Dic_GiftReadyList.Count < 1)
                {
                    _tag.SetActive(false);
                    // Leaves the inner loop; the while test then sees an inactive tag and ends the
                    // coroutine.
                    break;
                }
            }
        }
    }

    public void Tag_Shine()
    {
        if (!_tag.activeInHierarchy)
        {
            return;
        }
        var img = _tag.GetComponent<Image>();
        // A fresh material copy per shine, so the tweens never change the shared asset.
        var mat = Instantiate(Material_Shine);
        img.material = mat;
        mat.SetFloat("_ProcessValue", 2.0f);
        mat.SetFloat("_OverLight", 0.0f);
        // _ProcessValue sweeps from 2.0 to -0.5 over 2 s. From 0.3 s, _OverLight rises to 1 over
        // 0.8 s, then falls back to 0 over 0.8 s.
        mat.DOFloat(-0.5f, "_ProcessValue", 2.0f).OnComplete(() =>
        {
            mat.SetFloat("_OverLight", 0.0f);
        });
        Common_Expand.delayCall(this, () =>
        {
            mat.DOFloat(1.0f, "_OverLight", 0.8f).OnComplete(() =>
            {
                mat.DOFloat(0.0f, "_OverLight", 0.8f);
            });
        },0.3f);
    }
}
