/*
 * Runs the main HUD shown in Normal mode: it copies balances, level and XP from global data into
 * its texts every frame while the engine is in its Normal state, and routes button presses to
 * state changes, the IAP store or dialogs. Create must call UpdateValues and
 * InitializePulseSequence before the first Update, because Update plays or rewinds pulseSequence
 * on every frame. A newTask flag, set through ShowNewTask, drives a pulse tween and an Animation
 * on the task button once IsTutorialACompleted is true. A UIElementsStateEnum bit mask lets
 * callers save, restore or set the visibility of six HUD elements.
 */
using System.Linq;

using DG.Tweening;

using Sugar.Effects;
using Sugar.Service.IAPStore;
using Sugar.UI.HudMain;
using Sugar.UI.IAPStore;
using Sugar.WorldObjects.Items.Specialty;

using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI
{
    /// <summary>
    /// Main HUD shown in Normal mode.
    /// </summary>
    public class HudMainCanvasScript : BaseCanvas
    {
        /// <summary>
        /// Players below this level get the locked dialog instead of Build Mode, but only when
        /// IsTutorialACompleted is true.
        /// </summary>
        private const int BUILD_MODE_UNLOCK_LEVEL = 3;

        public TextWrapper PrestigeText;

        public TextWrapper LevelText;
        public TextWrapper XPText;

        public TextWrapper GoldText;
        public TextWrapper JewelsText;
        public TextWrapper WoodText;
        public Slider XpSlider;
        public TextWrapper EarningRateText;

        public GameObject EarningPanel;
        public GameObject DeselectButton;

        public GameObject NewTaskAlertIcon;

        public RectTransform AddGoldButton;
        public RectTransform AddJewelsButton;
        public RectTransform AddWoodButton;

        public AttentionDialogButtonScript AttentionDialogButton;

        public GameObject MyKingdomButton;
        public GameObject MiddlePanel;
        public GameObject CurrencyPanel;

        public RectTransform TaskButtonContainer;
        public RectTransform TaskButtonMidContainer;
        public Animation NewTaskAnimation;
        public GameObject TaskButton;
        public Image TaskImage;
        public GameObject DesignButton;
        public GameObject BuildButton;

        public GameObject AttentionButton;

        /// <summary>
        /// Bit mask written by SaveUIElementsState and read by RestoreUIElementsState; a cleared
        /// bit means that element was inactive when saved.
        /// </summary>
        UIElementsStateEnum UIElementsState;

        /// <summary>
        /// Dialog shown when the attention button is clicked; a null or empty value hides the
        /// button.
        /// </summary>
        string attentionDialogName;

        /// <summary>
        /// Read every frame by Update to start or stop the task button's pulse and animation.
        /// </summary>
        bool newTask;

        /// <summary>
        /// Built once in InitializePulseSequence; Update plays it while a new task is flagged and
        /// rewinds it otherwise.
        /// </summary>
        Sequence pulseSequence;

        public static HudMainCanvasScript Create(string layer, int sortingOrder)
        {
            var go = Instantiate(Resources.Load<GameObject>("UI/HUD - Main/Prefabs/HudMainCanvas"));
            var helper = go.GetComponent<HudMainCanvasScript>();
            Initialize(helper, layer, sortingOrder);
            // Fills the texts right away, so values appear even when the engine is not in its
            // Normal state and Update skips the refresh.
            helper.UpdateValues();
            helper.InitializePulseSequence();

            return helper;
        }

        public void InitializePulseSequence()
        {
            float time = 0.45f;

            // Lower colour bound of the pulse; Color32 channels are bytes and convert implicitly
            // to Unity's 0–1 float Color.
            Color min = new Color32(194,194,194,255);

            pulseSequence = EffectsManager.CreatePulseSequence(TaskButtonContainer, TaskImage, min, time);
        }
        public void ShowEarningPanel(bool show)
        {
            EarningPanel.SetActive(show);
            DeselectButton.SetActive(show);
        }

        public void OnMyKingdomPressed()
        {
            Application.SystemServices.AudioManager.PlaySound("uidefault");
            Window.NextState(typeof(Sugar.Enums.GameSubStates), Sugar.Enums.GameSubStates.MyKingdom.ToString());
        }

        public void OnTasksPressed()
        {
            Application.SystemServices.AudioManager.PlaySound("uidefault");
            Window.NextState(typeof(Sugar.Enums.GameSubStates), Sugar.Enums.GameSubStates.Tasks.ToString());
        }

        public void OnBuildPressed()
        {
            Application.SystemServices.AudioManager.PlaySound("uidefault");

            var currentLevel = Application.SystemServices.GlobalData.Level.CurrentLevel;
            var tutorialACompleted = Application.SystemServices.GlobalData.IsTutorialACompleted;

            // Example: at level 2 with IsTutorialACompleted true, the locked dialog opens and the
            // method returns. At level 2 with it false, the check falls through and Build Mode
            // opens, just as it does at level 3 or above.
            if (currentLevel < BUILD_MODE_UNLOCK_LEVEL)
            {
                if (tutorialACompleted)
                {
                    var canvas = Application.SystemServices.SceneResources.UIManager.BuildModeLockedCanvas;
                    canvas.GetWindow().Open(true);
                    return;
                }
            }

            // The main state is set first, then the sub-state is reset to NotSet, so no earlier
            // sub-state carries into Build Mode.
            Window.NextState(typeof(Sugar.Enums.GameStates), Sugar.Enums.GameStates.Build.ToString());
            Window.NextState(typeof(Sugar.Enums.GameSubStates), Sugar.Enums.GameSubStates.NotSet.ToString());
        }

        public void OnDesignPressed()
        {
            Application.SystemServices.AudioManager.PlaySound("uidefault");
            Window.NextState(typeof(Sugar.Enums.GameStates), Sugar.Enums.GameStates.Design.ToString());
            Window.NextState(typeof(Sugar.Enums.GameSubStates), Sugar.Enums.GameSubStates.NotSet.ToString());
        }

        public void OnGoldPressed()
        {
            var canvas = Application.SystemServices.SceneResources.UIManager.IAPStoreCanvas;
            var store = canvas.GetWindow() as IAPStoreWindowScript;

            // The currency is set before Open, so the store opens with Gold active; the jewel and
            // wood handlers differ only in this value.
            store.SetActiveCurrency(IAPCurrency.Gold);

            canvas.GetWindow().Open(true);
        }

        public void OnJewelPressed()
        {
            var canvas = Application.SystemServices.SceneResources.UIManager.IAPStoreCanvas;
            var store = canvas.GetWindow() as IAPStoreWindowScript;

            store.SetActiveCurrency(IAPCurrency.Jewels);

            canvas.GetWindow().Open(true);
        }

        public void OnWoodPressed()
        {
            var canvas = Application.SystemServices.SceneResources.UIManager.IAPStoreCanvas;
            var store = canvas.GetWindow() as IAPStoreWindowScript;

            store.SetActiveCurrency(IAPCurrency.Wood);

            canvas.GetWindow().Open(true);
        }

        public Vector3 GetPrestigeBalanceScreenPosition()
        {
            return Common.Utility.UiToScreenPosition(PrestigeText.gameObject);
        }

        public Vector3 GetStandardBalanceScreenPosition()
        {
            var screenPosition = Common.Utility.UiToScreenPosition(AddGoldButton.gameObject);
            // Offsets the position by half the button's sizeDelta in x and y. For example, a
            // position of (500, 900) with a sizeDelta of (100, 60) becomes (450, 870).
            screenPosition = screenPosition - AddGoldButton.sizeDelta / 2;
            return screenPosition;
        }

        public Vector3 GetPremiumBalanceScreenPosition()
        {
            var screenPosition = Common.Utility.UiToScreenPosition(AddJewelsButton.gameObject);
            screenPosition = screenPosition - AddJewelsButton.sizeDelta / 2;
            return screenPosition;
        }

        public Vector3 GetWoodBalanceScreenPosition()
        {
            var screenPosition = Common.Utility.UiToScreenPosition(AddWoodButton.gameObject);
            screenPosition = screenPosition - AddWoodButton.sizeDelta / 2;
            return screenPosition;
        }

        public void SetAttentionDialog(string dialogName)
        {
            attentionDialogName = dialogName;
            // Null and empty both hide the button, so SetAttentionDialog(null) is the way to clear
            // it.
            if (!string.IsNullOrEmpty(attentionDialogName))
            {
                AttentionDialogButton.Show(true);
            }
            else
            {
                AttentionDialogButton.Show(false);
            }
        }

        public void OAttentionDialognClick()
        {
            Application.SystemServices.AudioManager.PlaySound("uidefault");
            // Runs one frame later. attentionDialogName is read when the delayed action runs, not
            // at click time, and the stored attention dialog in global data is cleared after it is
            // shown.
            Common.Utility.FrameDelay(() =>
            {
                Application.SystemServices.SystemManager.DialogManager.Show(attentionDialogName, false);
                Application.SystemServices.GlobalData.SetAttentionDialog(null);
            });
        }

        public void ShowNewTask(bool show)
        {

            // Setting the flag to true always applies, but clearing it applies only once
            // IsTutorialACompleted is true, so a raised flag stays raised until then.
            if( show || Application.SystemServices.GlobalData.IsTutorialACompleted)
            {
                newTask = show;
            }
        }

        UIElementsStateEnum GetState(GameObject go, UIElementsStateEnum state)
        {
            // Checks activeSelf, the object's own flag, so an element hidden only by an inactive
            // parent still counts as shown.
            if(!go.activeSelf)
            {
                return UIElementsStateEnum.None;
            }

            return state;
        }

        public void SaveUIElementsState()
        {
            // Starts from None so bits from an earlier save don't survive.
            UIElementsState = UIElementsStateEnum.None;
            UIElementsState |= GetState(MyKingdomButton, UIElementsStateEnum.MyKingdomButton);
            UIElementsState |= GetState(MiddlePanel, UIElementsStateEnum.MiddlePanel);
            UIElementsState |= GetState(CurrencyPanel, UIElementsStateEnum.CurrencyPanel);
            UIElementsState |= GetState(TaskButton, UIElementsStateEnum.TaskButton);
            UIElementsState |= GetState(DesignButton, UIElementsStateEnum.DesignButton);
            UIElementsState |= GetState(BuildButton, UIElementsStateEnum.BuildButton);
        }

        public void RestoreUIElementsState()
        {
            MyKingdomButton.SetActive(CheckState(UIElementsState, UIElementsStateEnum.MyKingdomButton));
            MiddlePanel.SetActive(CheckState(UIElementsState, UIElementsStateEnum.MiddlePanel));
            CurrencyPanel.SetActive(CheckState(UIElementsState, UIElementsStateEnum.CurrencyPanel));
            TaskButton.SetActive(CheckState(UIElementsState, UIElementsStateEnum.TaskButton));
            DesignButton.SetActive(CheckState(UIElementsState, UIElementsStateEnum.DesignButton));
            BuildButton.SetActive(CheckState(UIElementsState, UIElementsStateEnum.BuildButton));
        }

        bool CheckState( UIElementsStateEnum requestedState, UIElementsStateEnum uiElementState)
        {
            // True only when every bit of uiElementState is set in requestedState. For example,
            // MiddlePanel|TaskButton checked against TaskButton gives true, and checked against
            // BuildButton gives false.
            return (requestedState & uiElementState) == uiElementState;
        }

        /// <summary>
        /// Applies a caller's mask instead of the saved one; every element whose bit is clear is
        /// deactivated, so None hides all six.
        /// </summary>
        public void ShowUIElements(UIElementsStateEnum requestedState)
        {
            MyKingdomButton.SetActive(CheckState(requestedState, UIElementsStateEnum.MyKingdomButton));
            MiddlePanel.SetActive(CheckState(requestedState, UIElementsStateEnum.MiddlePanel));
            CurrencyPanel.SetActive(CheckState(requestedState, UIElementsStateEnum.CurrencyPanel));
            TaskButton.SetActive(CheckState(requestedState, UIElementsStateEnum.TaskButton));
            DesignButton.SetActive(CheckState(requestedState, UIElementsStateEnum.DesignButton));
            BuildButton.SetActive(CheckState(requestedState, UIElementsStateEnum.BuildButton));
        }

        void UpdateValues()
        {
            var currencies = Application.SystemServices.GlobalData;
            if (currencies != null)
            {
                PrestigeText.text = currencies.GetPrestigeAsText();

                LevelText.text = currencies.Level.GetCurrentLevelAsText();
                XPText.text = currencies.Level.GetXpAsText();

                // When both values are integers, the cast makes the division floating-point: 30 of
                // 120 gives 0.25 rather than 0.
                XpSlider.value = (float)currencies.Level.CurrentExperience / currencies.Level.RequiredXP;

                GoldText.text = currencies.Bank1.GetBalanceAsMonoSpaceString();
                JewelsText.text = currencies.Bank2.GetBalanceAsMonoSpaceString();
                WoodText.text = currencies.Bank3.GetBalanceAsMonoSpaceString();

                // The earning rate comes from the first coffer controller only; with none, the
                // text keeps its last value.
                var coffer = Application.SystemServices.SystemManager.CofferManager.Controllers.FirstOrDefault();
                if(coffer != null)
                {
                    EarningRateText.text = coffer.GetIncomePerMinuteAsText();
                }
            }
        }

        void Update()
        {
            // Outside the Normal engine state the texts keep their last values.
            if (Application.SystemServices.EngineService.State == Sugar.Services.Engine.EngineState.Normal)
            {
                UpdateValues();
            }

            if (newTask && Application.SystemServices.GlobalData.IsTutorialACompleted)
            {
                pulseSequence.Play();
                if (!NewTaskAnimation.isPlaying)
                {
                    NewTaskAnimation.Play();
                }
            }
            else
            {
                // Rewinding returns the pulse to its start, and the colour is forced to white so
                // the image doesn't stay at a mid-pulse tint.
                pulseSequence.Rewind();
                TaskImage.color = Color.white;
                if (NewTaskAnimation.isPlaying)
                {
                    // Rewind, Play, Sample and Stop together put the animated objects back at the
                    // first frame's pose before halting; Stop alone would leave them where
                    // playback was.
                    NewTaskAnimation.Rewind();
                    NewTaskAnimation.Play();
                    NewTaskAnimation.Sample();
                    NewTaskAnimation.Stop();
                }
            }
        }
    }
}
