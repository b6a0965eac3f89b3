using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sugar.Common;
using Sugar.Services.Player;
using Sugar.UI;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items.Specialty;
using Application = Sugar.Application;

namespace Sugar.Tutorial
{
    /// <summary>
    /// Runs the tutorials one step at a time. A (building the kitchen) runs for a new player, A2
    /// (enlarging it) and B (the merchant's trade route) are triggered at levels 3 and 2, C (hiring
    /// at the merchant camp) by the first general task completed after A. The running tutorial and
    /// each tutorial's current step are kept in Global and saved at every step, so a restarted game
    /// resumes where the player was. Each frame the current step is set up until it is ready, then
    /// executed; once complete it is cleaned up and the step it names is started.
    /// </summary>
    public class TutorialManager
    {
        public const string UILayer = "TutorialUI";
        public const string WorldLayer = "TutorialWorld";

        private readonly TutorialArrowManager arrowManager = new TutorialArrowManager();
        private TutorialModeEnum? activeMode;
        private bool ticking;

        public ITutorialStep CurrentStep { get; private set; }

        public string WorldCameraLayerName { get { return WorldLayer; } }
        public string UICameraLayerName { get { return UILayer; } }

        public bool TutorialRunning { get { return activeMode != null; } }
        public bool TutorialARunning { get { return activeMode == TutorialModeEnum.A; } }
        public bool TutorialA2Running { get { return activeMode == TutorialModeEnum.A2; } }
        public bool TutorialBRunning { get { return activeMode == TutorialModeEnum.B; } }
        public bool TutorialCRunning { get { return activeMode == TutorialModeEnum.C; } }

        private static Global Global { get { return Application.SystemServices.GlobalData; } }

        public void SetupTriggers()
        {
            Messages.Remove<int>(MessageType.Player, PlayerMessage.LevelUpdated, LevelUpdated);
            Messages.Listen<int>(MessageType.Player, PlayerMessage.LevelUpdated, LevelUpdated);
            LevelUpdated(Global.Level.CurrentLevel);
        }

        /// <summary>
        /// Resumes the tutorial that was running, else starts the first one due, at its saved step.
        /// </summary>
        public void ResumeActiveTutorials()
        {
            if (CurrentStep != null)
            {
                return;
            }
            TutorialModeEnum mode;
            if (!Enum.TryParse(Global.RunningTutorial, out mode) || IsCompleted(mode))
            {
                var due = new[] { TutorialModeEnum.A, TutorialModeEnum.A2, TutorialModeEnum.B, TutorialModeEnum.C }
                    .Where(m => !IsCompleted(m) && IsTriggered(m));
                if (!due.Any())
                {
                    return;
                }
                mode = due.First();
            }
            string step = GetStep(mode);
            ITutorialStep saved = CreateStep(mode, step);
            Begin(mode, saved == null ? step : saved.Restore());
        }

        /// <summary>
        /// Breaks off the running step (the app goes to the background or the session ends). The
        /// step it names to go back to is kept, and the tutorial stays the running one in Global.
        /// </summary>
        public void Stop()
        {
            if (CurrentStep != null)
            {
                string step = CurrentStep.IsReady ? CurrentStep.Cleanup() : null;
                SetStep(activeMode.Value, string.IsNullOrEmpty(step) ? CurrentStep.StepInfo.Step : step);
                CurrentStep = null;
                BlockInput(false);
            }
            activeMode = null;
        }

        public void StartTutorialC(string taskId)
        {
            if (Global.IsTutorialACompleted && !Global.IsTutorialCCompleted && !Global.TriggerTutorialC)
            {
                Application.Log("Tutorial C triggered by task " + taskId, null, "Tutorial");
                Global.TriggerTutorialC = true;
                ResumeActiveTutorials();
            }
        }

        public bool IsCompleted(TutorialModeEnum mode)
        {
            switch (mode)
            {
                case TutorialModeEnum.A: return Global.IsTutorialACompleted;
                case TutorialModeEnum.A2: return Global.IsTutorialA2Completed;
                case TutorialModeEnum.B: return Global.IsTutorialBCompleted;
                default: return Global.IsTutorialCCompleted;
            }
        }

        public void MoveToLayer(GameObject go, string layerName)
        {
            int layer = LayerMask.NameToLayer(layerName);
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.layer = layer;
            }
        }

        public void MoveToUILayer(GameObject go)
        {
            MoveToLayer(go, UILayer);
        }

        /// <summary>
        /// Lifts the named button of the named panel onto the tutorial UI layer; null while the
        /// panel or the button is not there yet.
        /// </summary>
        public INotifyTutorial MoveToUILayer(string panelName, string buttonName)
        {
            INotifyTutorial notify = Find(panelName, buttonName);
            if (notify != null)
            {
                MoveToUILayer(((Component)notify).gameObject);
            }
            return notify;
        }

        public INotifyTutorial Find(string panelName, string buttonName)
        {
            ICanvas canvas = Application.SystemServices.SceneResources.UIManager.Find(panelName);
            if (canvas == null)
            {
                return null;
            }
            // The named button of the panel carries the notifier its prefab gives it.
            Transform button = canvas.GetGameObject().GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == buttonName);
            return button == null ? null : button.GetComponent<ButtonNotifyTutorialScript>();
        }

        /// <summary>
        /// The canvas's own raycasters are switched off and a tutorial one takes their place.
        /// </summary>
        public void AddRaycaster(ICanvas canvas)
        {
            GameObject go = canvas.GetGameObject();
            foreach (GraphicRaycaster raycaster in go.GetComponents<GraphicRaycaster>().Where(r => !(r is TutorialGraphicRaycaster)))
            {
                raycaster.enabled = false;
            }
            if (go.GetComponent<TutorialGraphicRaycaster>() == null)
            {
                go.AddComponent<TutorialGraphicRaycaster>();
            }
        }

        public void RemoveRaycaster(ICanvas canvas)
        {
            GameObject go = canvas.GetGameObject();
            foreach (GraphicRaycaster raycaster in go.GetComponents<GraphicRaycaster>())
            {
                if (raycaster is TutorialGraphicRaycaster)
                {
                    UnityEngine.Object.Destroy(raycaster);
                }
                else
                {
                    raycaster.enabled = true;
                }
            }
        }

        /// <summary>
        /// While a step blocks input only the tutorial layers answer: UI canvases stop taking hits
        /// on the plain UI layer and the world camera hits only the tutorial world layer.
        /// </summary>
        public void BlockInput(bool block)
        {
            if (block)
            {
                LayeredGraphicRaycaster.DisableLayer("UI");
            }
            else
            {
                LayeredGraphicRaycaster.EnableLayer("UI");
            }
            ICamera camera = Application.SystemServices.SceneResources.WorldCamera;
            camera.Raycaster.eventMask = block ? LayerMask.GetMask(WorldLayer) : camera.Camera.cullingMask;
        }

        public void CreateArrow(string name, ArrowInfo arrowInfo, GameObject go, bool enableAnimation)
        {
            arrowManager.CreateArrowControl(name, go, arrowInfo, enableAnimation);
        }

        public void CreateArrow(string name, ArrowInfo arrowInfo, BaseController controller, bool enableAnimation)
        {
            var item = controller as SpecialtyItemController;
            if (item != null && item.SpecialtyItemDelegate is TutorialSpecialtyItemDelegate)
            {
                arrowManager.CreateBagArrow(name, arrowInfo, item, (TutorialSpecialtyItemDelegate)item.SpecialtyItemDelegate, enableAnimation);
            }
            else
            {
                arrowManager.CreateWorldArrow(name, arrowInfo, controller, enableAnimation);
            }
        }

        public void DestroyArrow(string name)
        {
            arrowManager.Remove(name);
        }

        public void DestroyArrow(BaseController controller)
        {
            arrowManager.Remove(controller);
        }

        private void LevelUpdated(int level)
        {
            if (level >= 2 && !Global.IsTutorialBCompleted)
            {
                Global.TriggerTutorialB = true;
            }
            if (level >= 3 && !Global.IsTutorialA2Completed)
            {
                Global.TriggerTutorialA2 = true;
            }
            ResumeActiveTutorials();
        }

        private bool IsTriggered(TutorialModeEnum mode)
        {
            switch (mode)
            {
                case TutorialModeEnum.A: return true;
                case TutorialModeEnum.A2: return Global.IsTutorialACompleted && Global.TriggerTutorialA2;
                case TutorialModeEnum.B: return Global.IsTutorialACompleted && Global.TriggerTutorialB;
                default: return Global.TriggerTutorialC;
            }
        }

        private void Begin(TutorialModeEnum mode, string step)
        {
            ITutorialStep tutorialStep = CreateStep(mode, step);
            if (tutorialStep == null)
            {
                Application.LogWarning(string.Format("Tutorial {0} has no step {1}.", mode, step));
                Finish(mode);
                return;
            }
            tutorialStep.Completed = (m, s) => Application.SystemServices.AnalyticsService.RecordStepTutorialComplete(m.ToString(), s);
            CurrentStep = tutorialStep;
            activeMode = mode;
            Global.RunningTutorial = mode.ToString();
            SetStep(mode, step);
            Global.Save();
            if (!ticking)
            {
                ticking = true;
                Application.SystemServices.RunAsCoroutine(Run);
            }
        }

        private IEnumerator Run()
        {
            while (CurrentStep != null)
            {
                Tick();
                yield return null;
            }
            ticking = false;
        }

        private void Tick()
        {
            ITutorialStep step = CurrentStep;
            if (step.IsComplete)
            {
                string next = step.Cleanup();
                CurrentStep = null;
                if (string.IsNullOrEmpty(next))
                {
                    Finish(step.StepInfo.TutorialMode);
                }
                else
                {
                    Begin(step.StepInfo.TutorialMode, next);
                }
                return;
            }
            if (!step.IsReady)
            {
                step.Setup();
            }
            if (step.IsReady && !step.IsExecuting)
            {
                step.Execute();
            }
        }

        private void Finish(TutorialModeEnum mode)
        {
            switch (mode)
            {
                case TutorialModeEnum.A: Global.IsTutorialACompleted = true; break;
                case TutorialModeEnum.A2: Global.IsTutorialA2Completed = true; break;
                case TutorialModeEnum.B: Global.IsTutorialBCompleted = true; break;
                default: Global.IsTutorialCCompleted = true; break;
            }
            CurrentStep = null;
            activeMode = null;
            Global.RunningTutorial = null;
            BlockInput(false);
            Application.SystemServices.AnalyticsService.RecordTutorialComplete(mode.ToString());
            Global.Save();
            ResumeActiveTutorials();
        }

        private static string GetStep(TutorialModeEnum mode)
        {
            switch (mode)
            {
                case TutorialModeEnum.A: return Global.TutorialAStep ?? Global.FirstTutorialAStep;
                case TutorialModeEnum.A2: return Global.TutorialA2Step ?? Global.FirstTutorialA2Step;
                case TutorialModeEnum.B: return Global.TutorialBStep ?? Global.FirstTutorialBStep;
                default: return Global.TutorialCStep ?? Global.FirstTutorialCStep;
            }
        }

        private static void SetStep(TutorialModeEnum mode, string step)
        {
            switch (mode)
            {
                case TutorialModeEnum.A: Global.TutorialAStep = step; break;
                case TutorialModeEnum.A2: Global.TutorialA2Step = step; break;
                case TutorialModeEnum.B: Global.TutorialBStep = step; break;
                default: Global.TutorialCStep = step; break;
            }
        }

        private static ITutorialStep CreateStep(TutorialModeEnum mode, string step)
        {
            StepInfo info = Steps().FirstOrDefault(s => s.TutorialMode == mode && s.Step == step);
            if (info == null)
            {
                return null;
            }
            var tutorialStep = (ITutorialStep)Activator.CreateInstance(Type.GetType(typeof(DefaultStep).Namespace + "." + info.StepClass));
            tutorialStep.StepInfo = info;
            return tutorialStep;
        }

        /// <summary>
        /// The steps, made afresh for each step run (a step may re-route its own NextStep). Panels
        /// are canvas names and buttons the names of their ButtonNotifyTutorialScript objects.
        /// </summary>
        private static IEnumerable<StepInfo> Steps()
        {
            const TutorialModeEnum A = TutorialModeEnum.A, A2 = TutorialModeEnum.A2, B = TutorialModeEnum.B, C = TutorialModeEnum.C;
            return new[]
            {
                S(A, "1", "TutorialAStep1", "2", "TutorialA1"),
                S(A, "2", "EnterBuildMode", "3", "TutorialA2", "HudMainCanvas", "BuildButton", Arrow(225, -50, -50)),
                S(A, "3", "SelectKitchen", "4", "TutorialA3", "SelectRoomCanvas", "Kitchen"),
                S(A, "4", "DragFirstWall", "5", "TutorialA4", zoom: 1.6f),
                S(A, "5", "DragSecondWall", "6", "TutorialA5", zoom: 1.8f),
                S(A, "6", "BuildKitchen", "7", "TutorialA6", "RoomConstructionCanvas", "AcceptButton", Arrow(135, 40, -40)),
                S(A, "7", "PanToGreatHallStep", "8", "TutorialA7"),
                S(A, "8", "EnterDesignMode", "9", "TutorialA8", "HudMainCanvas", "DesignButton", Arrow(225, -50, -50), zoom: 1.4f),
                S(A, "9", "DisplayStoreCard", "10", "TutorialA9"),
                S(A, "10", "TutorialAStep10", "11", "TutorialA10"),
                S(A, "11", "TaskUIRoomTaskTabStep", "12", "TutorialA11"),
                S(A, "12", "CloseTaskCompleteCanvas", "13", "TutorialA12", "TaskCompleteCanvas", "CloseButton"),
                S(A, "13", "BackToNormalMode", "14", "TutorialA13", "HudDesignCanvas", "BackButton", Arrow(45, 50, -50)),
                S(A, "14", "CloseEarningPanel", "15", "TutorialA14"),
                S(A, "15", "FinishCraftingStep", "16", "TutorialA15", "ContextualCraftingCanvas", "FinishButton", Arrow(180, 0, 60)),
                S(A, "15b", "DialogOnlyStep", "16", "TutorialA15b"),
                S(A, "16", "PrestigeStep", "17", "TutorialA16", "HudMainCanvas", "PrestigeButton", Arrow(315, 50, -50)),
                S(A, "17", "NoArrowStep", null, "TutorialA17", "HudMainCanvas", "TaskButton"),
                S(A2, "21", "DialogOnlyStep", "22", "TutorialA221"),
                S(A2, "22", "EnterBuildModeB", "23", "TutorialA222", "HudMainCanvas", "BuildButton", Arrow(225, -50, -50)),
                S(A2, "23", "DragFirstWallB", "24", "TutorialA223", zoom: 2.4f),
                S(A2, "24", "DragSecondWallB", "25", "TutorialA224", zoom: 2.4f),
                S(A2, "25", "BuildKitchen", null, "TutorialA225", "RoomConstructionCanvas", "AcceptButton", Arrow(135, 40, -40)),
                S(B, "1", "DialogOnlyStep", "2", "TutorialB1"),
                S(B, "2", "ArrowPointingAtCamp", "3", "TutorialB2", arrow: Arrow(135, 20, 70)),
                S(B, "3", "DialogOnlyStep", "4", "TutorialB3"),
                S(B, "4", "MerchantQuestStep", "5", "TutorialB4", "MerchantCanvas", "StartQuestButton", restore: "3"),
                S(B, "5", "TradeRouteInProgress", "6", "TutorialB5", restore: "5"),
                S(B, "6", "FinishNowStep", "7", "TutorialB6", "MerchantCanvas", "FinishNowButton", restore: "5"),
                S(B, "7", "AcceptMerchantReward", "8", "TutorialB7", "RedeemTradeRouteCanvas", "CollectButton"),
                S(B, "8", "CloseQuestUI", null, "TutorialB8"),
                S(C, "1", "DialogOnlyStep", "2", "TutorialC1"),
                S(C, "2", "TutorialCStep2", "3", "TutorialC2", arrow: Arrow(135, 20, 70), zoom: 1.2f),
                S(C, "3", "TutorialCStep3", "4", "TutorialC3", "MerchantCanvas", "HireButton", restore: "2"),
                S(C, "4", "TutorialCStep4", null, "TutorialC4", "HireMerchantCanvas", "HireButton", restore: "2")
            };
        }

        private static StepInfo S(TutorialModeEnum mode, string step, string stepClass, string next, string dialog,
            string panel = null, string button = null, ArrowInfo arrow = null, string restore = null, float zoom = 0)
        {
            var info = new StepInfo { TutorialMode = mode, Step = step, StepClass = stepClass, NextStep = next, DialogName = dialog, RestoreToStep = restore };
            info.CameraPanTo.Y = zoom;
            if (panel != null)
            {
                info.PanelNames.Add(panel);
                info.ButtonNames.Add(button);
            }
            if (arrow != null)
            {
                info.ArrowInfos.Add(arrow);
            }
            return info;
        }

        private static ArrowInfo Arrow(float angle, float x, float y)
        {
            return new ArrowInfo { Angle = angle, Offset = new SimpleVector3(x, y, 0), AnimationType = AnimationTypeEnum.Bounce };
        }
    }
}
