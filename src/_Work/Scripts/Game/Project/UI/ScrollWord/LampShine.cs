/*
 * Fades an Image's alpha toward 1 again and again, at random intervals, until a set time has
 * passed. Start makes the image transparent white; StartShine stores the time window, limits and
 * curves, then starts the shine coroutine, which issues one DOFade per cycle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 随机闪烁
/// </summary>
public class LampShine : MonoBehaviour {
    private Image _light;
    private float _minTime;//最小闪烁时间
    private float _maxTime;//最大闪烁时间
    private float _endTime;//结束闪烁时间
    private float _startTime;
    private AnimationCurve _shineCurve;
    private AnimationCurve _curve;

    private void Start() {
        _light = gameObject.GetComponent<Image>();
        Color color = Color.white;
        color.a = 0;
        _light.color = color;
    }

    public void StartShine(AnimationCurve curve, AnimationCurve curveShine, float stayTime, float minTime = 0.2f, float maxTime = 2) {
        _startTime = Time.time;
        _endTime = Time.time + stayTime;
        _curve = curve;
        _shineCurve = curveShine;
        _minTime = minTime;
        _maxTime = maxTime;
        StartCoroutine(shine());
    }

    System.Collections.IEnumerator shine() {
        yield return new WaitForSeconds(Random.Range(0, 0.5f));
        while (Time.time < _endTime) {
            // Fade length follows _curve over the elapsed seconds, scaled by _maxTime and clamped
            // to [_minTime, _maxTime]. With the defaults, a curve value of 0.5 gives 1s, and 0.05
            // gives 0.1s, which is raised to 0.2s.
            float fadeTime = _curve.Evaluate(Time.time - _startTime) * _maxTime;
            if (fadeTime < _minTime)
                fadeTime = _minTime;
            else if (fadeTime > _maxTime)
                fadeTime = _maxTime;

            _light.DOFade(1, fadeTime).SetEase(_shineCurve);

            yield return new WaitForSeconds(fadeTime + Random.Range(0, 1f));
        }
    }
}
