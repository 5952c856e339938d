/*
 * replay rewinds the component and enables it; Update then feeds onTween each frame and switches
 * the component off at the end, so it stays idle until the next replay.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CommonCode {
    // 补间动画组件基类：按进度 0~1 播放一次，结束时触发 _onEnd；具体组件在 onTween 中设置自己的属性
    public class Tween : MonoBehaviour {
        public float duration = 0.3f;
        public float delay = 0f;
        public UnityEvent _onEnd = new UnityEvent();

        float _time;

        // 从头播放
        public void replay() {
            // Starting below zero spends the delay first: with delay 0.2 and duration 0.3,
            // progress is 0.5 at 0.35 s and reaches 1 at 0.5 s.
            _time = -delay;
            enabled = true;
            // Applies the start state at once, during the delay.
            onTween(0f);
        }

        /// <summary>
        /// Copies only the timing; subclasses add their own values.
        /// </summary>
        public virtual void copyTo(Tween target) {
            target.duration = duration;
            target.delay = delay;
        }

        void Update() {
            _time += Time.deltaTime;
            if (_time < 0f) {
                return;
            }
            if (_time < duration) {
                onTween(_time / duration);
                return;
            }
            onTween(1f);
            enabled = false;
            _onEnd.Invoke();
        }

        protected virtual void onTween(float factor) {
        }
    }
}
