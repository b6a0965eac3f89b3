/*
 * Bobs a head image and an alert image up and down with looping DOTween tweens while the button is
 * shown. Show tracks visibility, so tweens start only on a change from hidden to shown and are
 * killed when it is hidden. The rest positions are captured once, so each restart begins from the
 * same place.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Sugar.UI.HudMain
{
    public class AttentionDialogButtonScript : MonoBehaviour
    {
        public RectTransform HeadImage;
        public RectTransform AlertImage;

        bool currentlyVisible;
        bool initialized;
        Vector3 headStartPos;
        Vector3 alertStartPos;

        List<Tween> activeTweens = new List<Tween>();

        public void Show(bool value)
        {
            gameObject.SetActive(value);

            if (value)
            {
                if (!currentlyVisible)
                {
                    StartTweens();
                }
            }
            else
            {
                KillTweens();
            }

            currentlyVisible = value;
        }

        void StartTweens()
        {
            if (!initialized)
            {
                Initialize();
            }

            // Resetting to the captured positions matters because KillTweens leaves the images
            // wherever they were mid-bob.
            HeadImage.anchoredPosition = headStartPos;
            AlertImage.anchoredPosition = alertStartPos;

            var pos = HeadImage.anchoredPosition + new Vector2(0f, 4f);
            // Moves 4 units up over 0.4 s and back, forever; the alert starts 0.1 s later than the
            // head, so the two bob out of step.
            var tween = HeadImage.DOAnchorPos(pos, 0.4f).SetDelay(0.2f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            TrackTweenLifeCycle(tween);

            pos = AlertImage.anchoredPosition + new Vector2(0f, 4f);
            tween = AlertImage.DOAnchorPos(pos, 0.4f).SetDelay(0.3f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            TrackTweenLifeCycle(tween);
        }

        void Initialize()
        {
            headStartPos = HeadImage.anchoredPosition;
            alertStartPos = AlertImage.anchoredPosition;
            initialized = true;
        }

        void KillTweens()
        {
            foreach (var tween in activeTweens)
            {
                // Passing false kills the tween without jumping to its end value.
                tween.Kill(false);
            }
            activeTweens.Clear();
        }

        void TrackTweenLifeCycle(Tween tween)
        {
            activeTweens.Add(tween);
            tween.OnComplete(() => activeTweens.Remove(tween));
        }

    }
}
