using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Sugar.UI;
using UnityEngine;
using Xunit;

namespace Sugar.Tests
{
    [Collection("Game")]
    public class TweenTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "sugar-tween-" + Guid.NewGuid().ToString("N"));

        public TweenTests()
        {
            foreach (var v in new[] { "UNITY_DATA_PATH", "UNITY_PERSISTENT_DATA_PATH", "UNITY_TEMPORARY_CACHE_PATH" })
            {
                Environment.SetEnvironmentVariable(v, Path.Combine(dir, v));
            }
        }

        public void Dispose()
        {
            if (Directory.Exists(dir)) { Directory.Delete(dir, true); }
        }

        [Fact]
        public void OpenAnimationTweensOverFramesThenRestoresTheRestingState()
        {
            var panel = new GameObject("panel", typeof(RectTransform), typeof(CanvasGroup));
            var group = panel.GetComponent<CanvasGroup>();
            var rect = (RectTransform)panel.transform;
            var animation = panel.AddComponent<UIAnimationScript>();
            animation.OpeningConfig.fade = new UIAnimationScript.FadeConfig { enabled = true, canvasGroup = group, start = 0f, end = 1f, duration = 1f, ease = Ease.Linear };
            animation.OpeningConfig.scale = new UIAnimationScript.ScaleConfig { enabled = true, rectTransform = rect, start = 0.5f, end = 1f, duration = 0.5f, delay = 0.5f, ease = Ease.Linear };
            animation.ClosingConfig.fade = new UIAnimationScript.FadeConfig { enabled = true, canvasGroup = group, start = 0.8f, end = 0f, duration = 1f };
            animation.ClosingConfig.scale = new UIAnimationScript.ScaleConfig { enabled = true, rectTransform = rect, start = 2f, end = 0f, duration = 1f };
            var controller = panel.AddComponent<UIAnimationControllerScript>();
            controller.UIAnimations = new List<UIAnimationScript> { animation };
            var completed = 0;

            controller.PlayOpenAnimation(() => completed++);
            controller.PlayOpenAnimation(() => completed++);
            Engine.RunFrame(0.25f);
            Engine.RunFrame(0.25f);
            Assert.Equal(0.5f, group.alpha, 3);
            Assert.Equal(0.5f, rect.localScale.x, 3);
            Engine.RunFrame(0.25f);
            Assert.Equal(0.75f, group.alpha, 3);
            Assert.Equal(0.75f, rect.localScale.y, 3);
            Assert.True(controller.AnimationInProgess);

            Engine.RunFrame(0.25f);
            Assert.Equal(1, completed);
            Assert.False(controller.AnimationInProgess);
            Assert.Equal(0.8f, group.alpha, 3);
            Assert.Equal(2f, rect.localScale.z, 3);
        }
    }
}
