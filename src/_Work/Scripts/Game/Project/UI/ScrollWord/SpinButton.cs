/*
 * Rocks a key graphic back and forth, and now and then sweeps a shine material over the button's
 * child images. OnEnable restarts the rocking loop and clears materials. Each left-right cycle may
 * call Button_Shine, which gives every child Image its own material copy and tweens its shader
 * values.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 转盘上的转盘按钮，可以左右旋转
/// </summary>
public class SpinButton : MonoBehaviour {
    [SerializeField]
    private RectTransform _key;
    [SerializeField]
    private Material Material_Shine;

    private void OnEnable() {
        // Starting and stopping by name pairs up, because StopCoroutine with a string only stops
        // coroutines that were started with that string.
        StopCoroutine("keyRotate");
        StartCoroutine("keyRotate");
        ResetButtonShine();
    }

    System.Collections.IEnumerator keyRotate() {
        _key.DOKill();
        while (true) {
            _key.DORotate(new Vector3(0, 0, 10), UnityEngine.Random.Range(0.8f, 1.5f)).SetEase(Ease.InOutSine);
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 2.5f));

            _key.DORotate(new Vector3(0, 0, -10), UnityEngine.Random.Range(0.8f, 1.5f)).SetEase(Ease.InOutSine);
            yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 2.5f));

            // The int Range excludes 100, so 0–19 out of 0–99 gives a 20% chance per cycle.
            if (UnityEngine.Random.Range(0, 100) < 20) {
                Button_Shine();
            }
        }
    }

    public void Button_Shine() {
        if (!gameObject.activeInHierarchy)
            return;

        Image[] images = GetComponentsInChildren<Image>();
        for (int i = 0, length = images.Length; i < length; ++i) {
            // A per-image copy keeps these tweens off the shared asset: _ProcessValue sweeps from
            // 2 to -0.5 over 3s, while _OverLight pulses 0→1→0 starting 0.5s in.
            Material material = Instantiate(Material_Shine);
            images[i].material = material;
            material.SetFloat("_ProcessValue", 2.0f);
            material.SetFloat("_OverLight", 0.0f);
            material.DOFloat(-0.5f, "_ProcessValue", 3.0f).OnComplete(() => {
                material.SetFloat("_OverLight", 0.0f);
            }); ;
            Common_Expand.delayCall(this, () => {
                material.DOFloat(1, "_OverLight", 1.0f).OnComplete(() => {
                    material.DOFloat(0, "_OverLight", 1.0f);
                });
            }, 0.5f);
        }
    }

    private void ResetButtonShine() {
        Image[] images = GetComponentsInChildren<Image>();
        for (int i = 0, length = images.Length; i < length; ++i) {
            images[i].material = null;
        }
    }
}
