/*
 * Spawns short-lived effects from prefabs loaded through Resources by path. A floater appears
 * above a world object and drifts up while its icon and text fade, then it is destroyed. A flyer
 * moves between two screen positions in UI-camera space and can leave a tinted particle puff where
 * it lands. Each of the four *Added methods floats a signed amount over the source object and can
 * fly toward the matching HUD balance icon, whose screen position comes from the HUD canvas.
 * Static helpers spawn one-off particle prefabs and build a looping pulse.
 */
using DG.Tweening;
using Sugar.Common;
using Sugar.UI;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Sugar.Effects
{
    public class EffectsManager
    {
        /// <summary>
        /// Seconds a floater takes to rise and fade out.
        /// </summary>
        private const float FLOAT_DURATION = 1f;
        /// <summary>
        /// World units a floater rises above its starting point.
        /// </summary>
        private const float FLOAT_DISTANCE = 0.7f;
        private const float FLYER_DURATION = 0.7f;

        /// <summary>
        /// Each path is passed to Resources.Load, so its prefab must sit at that path under a
        /// Resources folder.
        /// </summary>
        public string StandardFloater
        {
            get { return "Effects/Floaters/StandardFloater"; }
        }
        public string PremiumFloater
        {
            get { return "Effects/Floaters/PremiumFloater"; }
        }
        public string WoodFloater
        {
            get { return "Effects/Floaters/WoodFloater"; }
        }
        public string PrestigeFloater
        {
            get { return "Effects/Floaters/PrestigeFloater"; }
        }
        public string TextFloater
        {
            get { return "Effects/Floaters/TextFloater"; }
        }
        public string StandardFlyer
        {
            get { return "Effects/Flyers/StandardFlyer"; }
        }
        public string PremiumFlyer
        {
            get { return "Effects/Flyers/PremiumFlyer"; }
        }
        public string WoodFlyer
        {
            get { return "Effects/Flyers/WoodFlyer"; }
        }
        public string PrestigeFlyer
        {
            get { return "Effects/Flyers/PrestigeFlyer"; }
        }

        public void CofferCollection(CofferController coffer, int collectionAmount, Vector3 collectionPoint, Camera worldCamera, Camera uiCamera)
        {
            var effectHandle = CofferCollectionEffectScript.Create(coffer, collectionAmount, worldCamera, uiCamera);

            effectHandle.Run(collectionPoint);
        }

        /// <summary>
        /// Puts the sign in front of the amount, so 25 gives "+25", or "-25" when negative is true.
        /// </summary>
        public GameObject Float(string prefabPath, int amount, IRenderedObject2D sourceItem, int offset = 0, bool negative = false)
        {
            string amountStr = negative ? "-" : "+";
            amountStr += amount.ToString();

            return Float(prefabPath, amountStr, sourceItem, offset);
        }
        /// <summary>
        /// The prefab needs a Text among its children. Writing the message after the tweens have
        /// started does no harm, since those tweens animate only position and color.
        /// </summary>
        public GameObject Float(string prefabPath, string message, IRenderedObject2D sourceItem, int offset = 0)
        {
            GameObject floaterHandle = Float(prefabPath, sourceItem, offset);

            Text textHandle = floaterHandle.GetComponentInChildren<Text>();
            textHandle.text = message;

            return floaterHandle;
        }
        /// <summary>
        /// Starts at the source's top edge, which is its world center plus half its bounds height.
        /// With a bounds height of 2 the floater starts 1 unit above center and ends 0.7 higher.
        /// Each offset step lifts both points by 0.3, so offset 2 raises the whole path by 0.6 and
        /// keeps floaters with different offsets apart.
        /// </summary>
        private GameObject Float(string prefabPath, IRenderedObject2D sourceItem, int offset = 0)
        {
            Vector3 worldPos = sourceItem.GetWorldCenter() + Vector3.up * sourceItem.Bounds.y / 2f;
            Vector3 endPos = worldPos + new Vector3(0, FLOAT_DISTANCE, 0);

            if (offset != 0)
            {
                Vector3 offsetVec = new Vector3(0, 0.3f * offset, 0);
                worldPos += offsetVec;
                endPos += offsetVec;
            }

            return Float(prefabPath, worldPos, endPos, FLOAT_DURATION);
        }
        /// <summary>
        /// The prefab needs both an Image and a Text among its children. They fade to alpha 0 with
        /// an InQuad ease, so they stay visible early and vanish near the end, while the movement
        /// itself is linear.
        /// </summary>
        private GameObject Float(string prefabPath, Vector3 start, Vector3 end, float duration, System.Action done = null)
        {
            GameObject floater = Object.Instantiate(Resources.Load(prefabPath)) as GameObject;
            floater.transform.position = start;

            Image iconHandle = floater.GetComponentInChildren<Image>();
            Text textHandle = floater.GetComponentInChildren<Text>();

            iconHandle.DOFade(0, duration).SetEase(Ease.InQuad);
            textHandle.DOColor(new Color(textHandle.color.r, textHandle.color.g, textHandle.color.b, 0), duration).SetEase(Ease.InQuad);

            // done runs before Destroy, so the callback can still touch the floater.
            DOTween.To(() => floater.transform.position, x => floater.transform.localPosition = x, end, duration).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (done != null)
                    done();

                Object.Destroy(floater.gameObject);
            });

            return floater;
        }
        /// <summary>
        /// start and end are screen positions, and the UI camera turns them into world points,
        /// using each z as the distance from the camera. Nothing is returned, so done is the only
        /// signal of arrival.
        /// </summary>
        public void Fly(string prefabPath, Vector3 start, Vector3 end, Color? smokePuffColor = null, float duration = FLYER_DURATION, System.Action done = null)
        {
            Camera cam = Application.SystemServices.SceneResources.UICamera;

            Vector3 uiStart = cam.ScreenToWorldPoint(start);
            Vector3 uiEnd = cam.ScreenToWorldPoint(end);

            GameObject flyer = Object.Instantiate(Resources.Load(prefabPath)) as GameObject;
            flyer.transform.position = uiStart;

            // On arrival the puff spawns first, then done runs, then the prefab's FlyerScript
            // removes the flyer, so the prefab must carry that component.
            DOTween.To(() => flyer.transform.position, x => flyer.transform.position = x, uiEnd, duration).SetEase(Ease.InSine).OnComplete(() =>
            {
                if (smokePuffColor.HasValue)
                {
                    SpawnFlyerHit(uiEnd, smokePuffColor.Value);
                }

                if (done != null)
                {
                    done();
                }

                flyer.GetComponent<FlyerScript>().Destroy();
            });
        }

        /// <summary>
        /// The floater always appears. The flyer runs only in the Normal game state and when flyer
        /// is true, and the HUD icon is looked up only in that case. Unlike the other adders, no
        /// sound plays.
        /// </summary>
        public void PrestigeAdded(int amount, IRenderedObject2D sourceItem, int offset = 0, bool flyer = true)
        {
            UIManager ui = Application.SystemServices.SceneResources.UIManager;

            if (Application.SystemServices.GlobalData.GameState.Current == Enums.GameStates.Normal)
            {
                HudMainCanvasScript hudCanvas = ui.HudMainCanvas as HudMainCanvasScript;
                Vector3 prestigeIconLocation = hudCanvas.GetPrestigeBalanceScreenPosition();

                if (flyer)
                {
                    this.Fly(PrestigeFlyer, sourceItem.UnityGameObject.WorldToScreenPosition(), prestigeIconLocation, new Color(0.3059f, 0.5922f, 0.8235f, 0.6f));
                }
            }

            this.Float(PrestigeFloater, amount, sourceItem, offset);
        }
        /// <summary>
        /// Standard and premium follow the same steps: float the amount, then fly to the balance
        /// icon, and when the flyer lands play "collectui" after its puff.
        /// </summary>
        public void StandardAdded(int amount, IRenderedObject2D sourceItem, int offset = 0)
        {
            UIManager ui = Application.SystemServices.SceneResources.UIManager;
            HudMainCanvasScript hudCanvas = ui.HudMainCanvas as HudMainCanvasScript;
            Vector3 standardIconLocation = hudCanvas.GetStandardBalanceScreenPosition();

            this.Float(StandardFloater, amount, sourceItem, offset);
            this.Fly(StandardFlyer, sourceItem.UnityGameObject.WorldToScreenPosition(), standardIconLocation, new Color(1f, 0.8941f, 0f, 0.6f), done: () =>
            {
                Application.SystemServices.AudioManager.PlaySound("collectui");
            });
        }
        public void PremiumAdded(int amount, IRenderedObject2D sourceItem, int offset = 0)
        {
            UIManager ui = Application.SystemServices.SceneResources.UIManager;
            HudMainCanvasScript hudCanvas = ui.HudMainCanvas as HudMainCanvasScript;
            Vector3 premiumIconLocation = hudCanvas.GetPremiumBalanceScreenPosition();

            this.Float(PremiumFloater, amount, sourceItem, offset);
            this.Fly(PremiumFlyer, sourceItem.UnityGameObject.WorldToScreenPosition(), premiumIconLocation, new Color(0f, 0.3529f, 1f, 0.6f), done: () =>
            {
                Application.SystemServices.AudioManager.PlaySound("collectui");
            });
        }
        /// <summary>
        /// No puff color is passed, so no FlyerHit spawns. Instead done converts the icon's screen
        /// position with the UI camera again, giving the same point as Fly's end point, and spawns
        /// a leaf burst there after the sound.
        /// </summary>
        public void WoodAdded(int amount, IRenderedObject2D sourceItem, int offset = 0)
        {
            UIManager ui = Application.SystemServices.SceneResources.UIManager;
            HudMainCanvasScript hudCanvas = ui.HudMainCanvas as HudMainCanvasScript;
            Vector3 woodIconLocation = hudCanvas.GetWoodBalanceScreenPosition();

            this.Float(WoodFloater, amount, sourceItem, offset);
            this.Fly(WoodFlyer, sourceItem.UnityGameObject.WorldToScreenPosition(), woodIconLocation, done: () =>
            {
                Application.SystemServices.AudioManager.PlaySound("collectui");

                Camera uiCam = Application.SystemServices.SceneResources.UICamera;
                Vector3 uiEnd = uiCam.ScreenToWorldPoint(woodIconLocation);

                SpawnLeafBurst(uiEnd);
            });
        }

        /// <summary>
        /// The prefab's root needs a ParticleSystem. The colors passed by the adders carry alpha
        /// 0.6, so the puff is partly transparent.
        /// </summary>
        private static void SpawnFlyerHit(Vector3 uiPosition, Color color)
        {
            GameObject effectHandle = Object.Instantiate(Resources.Load("Effects/Flyers/FlyerHit")) as GameObject;
            effectHandle.transform.position = uiPosition;

            ParticleSystem system = effectHandle.GetComponent<ParticleSystem>();
            system.startColor = color;
        }
        private static void SpawnLeafBurst(Vector3 uiPosition)
        {
            GameObject effectHandle = Object.Instantiate(Resources.Load("Effects/Flyers/LeafBurst")) as GameObject;
            effectHandle.transform.position = uiPosition;
        }
        /// <summary>
        /// Nothing in this class destroys the spawned poof, here or in SpawnLogPoof.
        /// </summary>
        public static void SpawnReplantPoof(Vector3 worldPosition)
        {
            GameObject poof = Object.Instantiate(Resources.Load("Effects/ReplantPoof")) as GameObject;
            poof.transform.position = worldPosition;
        }
        public static void SpawnLogPoof(Vector3 worldPosition)
        {
            GameObject poof = Object.Instantiate(Resources.Load("Effects/LogPoof")) as GameObject;
            poof.transform.position = worldPosition;
        }

        public static Sequence CreatePulseSequence(Image fadeTarget, Color startColor, float duration)
        {
            return CreatePulseSequence(fadeTarget.rectTransform, fadeTarget, startColor, duration);

        }
        /// <summary>
        /// Applies startColor at once, then runs two tweens of equal duration together from time 0.
        /// One moves the color toward white and the other moves the scale from the current
        /// localScale toward 1.04 on each axis.
        /// </summary>
        public static Sequence CreatePulseSequence(RectTransform scaleTargetTransform, Image fadeTarget, Color startColor, float duration)
        {
            Sequence pulseSequence = DOTween.Sequence();
            fadeTarget.color = startColor;

            Tweener fadeInTweener = DOTween.To(() => fadeTarget.color, x => fadeTarget.color = x, Color.white, duration).SetEase(Ease.InSine);

            var targetScale = Vector3.one * 1.04f;
            Tweener scaleTweener = DOTween.To(() => scaleTargetTransform.localScale, x => scaleTargetTransform.localScale = x, targetScale, duration).SetEase(Ease.InSine);

            pulseSequence.Insert(0, fadeInTweener);
            pulseSequence.Insert(0, scaleTweener);
            // -1 with Yoyo loops forever, each pass reversing the one before. Color and scale
            // swing back and forth until the caller kills the returned sequence.
            pulseSequence.SetLoops(-1, LoopType.Yoyo);

            return pulseSequence;
        }
    }
}
