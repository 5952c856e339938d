/*
 * Takes over a set of letter tiles, reparents them under itself and tweens them side by side with
 * no gaps, using each tile's image width. After the tween time it releases every tile and destroys
 * its own object.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIScrollFlyWord : MonoBehaviour {

    private List<UIScrollLineAbc> _abcs = new List<UIScrollLineAbc>();

    public void SetAbcs(List<UIScrollLineAbc> list, float duration)
    {
        _abcs.Clear();
        float left = 0;
        for (int i = 0; i < list.Count; i++)
        {
            UIScrollLineAbc abc = list[i];
            _abcs.Add(abc);
            abc.transform.SetParent(transform);
            RectTransform t = (RectTransform)abc.transform;
            t.DOAnchorPosX(left, duration);
            left += abc.TightWidth;
        }

        this.delayCall(()=> {
            for (int i = 0; i < _abcs.Count; i++)
            {
                _abcs[i].Release();
            }
            Destroy(gameObject);
        }, duration);
    }
}
