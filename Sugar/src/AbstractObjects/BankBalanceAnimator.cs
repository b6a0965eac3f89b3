using System;
using DG.Tweening;
using UnityEngine;

namespace Sugar.AbstractObjects
{
    /// <summary>
    /// Counts a bank's displayed balance up or down to its actual balance; the actual balance is
    /// read on every step, so a change made mid-animation is followed.
    /// </summary>
    public class BankBalanceAnimator
    {
        private const float Duration = 1f;

        private readonly Func<int> getDisplayedBalance;
        private readonly Action<int> setDisplayedBalance;
        private readonly Func<int> getActualBalance;
        private readonly Action onComplete;
        private Tween tween;

        public BankBalanceAnimator(Func<int> getDisplayedBalance, Action<int> setDisplayedBalance, Func<int> getActualBalance, Action onComplete)
        {
            this.getDisplayedBalance = getDisplayedBalance;
            this.setDisplayedBalance = setDisplayedBalance;
            this.getActualBalance = getActualBalance;
            this.onComplete = onComplete;
        }

        public void Run()
        {
            int start = getDisplayedBalance();
            tween = DOTween.To(t => setDisplayedBalance(Mathf.RoundToInt(Mathf.Lerp(start, getActualBalance(), t))), 0f, 1f, Duration)
                .SetEase(Ease.OutQuad)
                .OnComplete(() =>
                {
                    tween = null;
                    setDisplayedBalance(getActualBalance());
                    onComplete();
                });
        }

        /// <summary>
        /// Stops where it is; the completion callback does not run.
        /// </summary>
        public void Kill()
        {
            if (tween != null)
            {
                tween.Kill();
                tween = null;
            }
        }
    }
}
