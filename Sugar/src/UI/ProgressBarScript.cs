/*
 * Shows progress on a slider whose shown value eases toward a target. IncrementValue only raises
 * the target and LateUpdate climbs toward it each frame, while SetValue and Reset move the display
 * at once. The slider runs inverted, reading 1 at zero and 0 at the maximum. Easing pauses while
 * the window's UI animation is in progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI
{
    public class ProgressBarScript : MonoBehaviour
    {
        public const float MAX_CHANGE_PERCENTAGE_PER_SEC = 0.25f;
        public const float DEFAULT_MAX_VALUE = 100f;

        public WindowScript Window;
        public Slider ProgressSlider;

        private float maxValue = DEFAULT_MAX_VALUE;

        public float MaxValue
        {
            get { return maxValue; }
        }

        private float targetValue;

        public float CurrentValue
        {
            get { return targetValue; }
        }

        private float displayValue;

        public void SetMaxValue(float maxValue)
        {
            this.maxValue = maxValue;
        }

        public void IncrementValue(float amount)
        {
            targetValue += amount;
        }

        public void SetValue(float value)
        {
            targetValue = value;
            UpdateDisplay(value);
        }

        public void Reset()
        {
            maxValue = DEFAULT_MAX_VALUE;
            targetValue = 0.0f;
            UpdateDisplay(0.0f);
        }

        private void LateUpdate()
        {
            if (Window.UIAnimationController.AnimationInProgess)
            {
                return;
            }
            var deltaTime = Time.deltaTime;
            // The step is a quarter of the maximum per second, so with max 100 and a 0.02 s frame
            // it is 0.5.
            var displayChange = deltaTime * maxValue * MAX_CHANGE_PERCENTAGE_PER_SEC;
            // Jumps to the target when the step would overshoot or the target lies below the shown
            // value, so only rises are eased.
            var value = displayChange < targetValue - displayValue ? displayValue + displayChange : targetValue;
            UpdateDisplay(value);
        }

        private void UpdateDisplay(float value)
        {
            displayValue = value;
            ProgressSlider.value = 1f - displayValue / maxValue;
        }
    }
}
