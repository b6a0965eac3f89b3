using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Sugar.Common;
using Sugar.Services.Player;
using Sugar.UI;
using Sugar.UI.SelectRoom;
using Sugar.UI.Store;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items.Specialty;
using Application = Sugar.Application;

namespace Sugar.Tutorial
{
    /// <summary>
    /// Runs the tutorials one step at a time, as Resources/Tutorial.xml lays them out. A (building the
    /// kitchen) runs for a new player; A2 (enlarging it) and B (the merchant's trade route) once the
    /// merchant camp opens; C (hiring at that camp, once B has built it) after a general task completed
    /// past A. The running tutorial and each tutorial's current step are kept in Global and saved at
    /// every step, so a restarted game resumes where the player was. Each frame the current step is
    /// set up until it is ready, then executed; once complete it is cleaned up and the step it names
    /// is started.
    /// </summary>
    public class TutorialManager
    {
        public const string UILayer = "TutorialUI";
        public const string WorldLayer = "TutorialWorld";

        private readonly TutorialArrowManager arrowManager = new TutorialArrowManager();
        private TutorialModeEnum? activeMode;
        private bool ticking;
        private string lastFailure;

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
                SetModes(null);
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
            // The open panel of that name, queued ones (a task's completion) included.
            BaseCanvas canvas = UnityEngine.Object.FindObjectsOfType(typeof(BaseCanvas)).OfType<BaseCanvas>()
                .FirstOrDefault(c => c.name.StartsWith(panelName, StringComparison.Ordinal) && c.GetWindow() != null && !c.GetWindow().IsClosed);
            if (canvas == null)
            {
                return null;
            }
            // The named button the panel shows carries the notifier its prefab gives it (a hidden pooled button
            // of that name may be reused under another).
            Transform button = canvas.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == buttonName);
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
            // Unblocked, the world camera answers on what it shows, but for the walls while building (BuildModeManager).
            ICamera camera = Application.SystemServices.SceneResources.WorldCamera;
            int unblocked = Global.GameState.Current == "Build" ? camera.Camera.cullingMask & ~LayerMask.GetMask("Wall") : camera.Camera.cullingMask;
            camera.Raycaster.eventMask = block ? LayerMask.GetMask(WorldLayer) : unblocked;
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

        /// <summary>
        /// A2 and B are due once the merchant camp that B builds opens, at the level that also opens build mode, which
        /// A2 uses, to a player past tutorial A (HudMainCanvasScript).
        /// </summary>
        private void LevelUpdated(int level)
        {
            if (level >= Application.SystemServices.SystemManager.CampManager.GetMerchantCamp().UnlockLevel)
            {
                Global.TriggerTutorialA2 = !Global.IsTutorialA2Completed;
                Global.TriggerTutorialB = !Global.IsTutorialBCompleted;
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
                default: return Global.IsTutorialBCompleted && Global.TriggerTutorialC;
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
            Application.Log(string.Format("Tutorial {0} step {1}: {2}", mode, step, tutorialStep.StepInfo.StepClass), null, "Tutorial");
            SetModes(tutorialStep);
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

        /// <summary>
        /// A step whose Setup throws is not ready yet (what it works on, a room or a window, is not there): it is
        /// set up again on the next frame.
        /// </summary>
        private IEnumerator Run()
        {
            while (CurrentStep != null)
            {
                try
                {
                    Tick();
                }
                catch (Exception e)
                {
                    string failure = string.Format("Tutorial step {0} not ready: {1}", CurrentStep.StepInfo.Step, e.Message);
                    if (failure != lastFailure)
                    {
                        Application.LogWarning(failure);
                        lastFailure = failure;
                    }
                }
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
                // The step's buttons, with the notifiers their prefabs give them, once their panels are open.
                for (int i = 0; i < step.StepInfo.PanelNames.Count; i++)
                {
                    Find(step.StepInfo.PanelNames[i], step.StepInfo.ButtonNames[i]);
                }
                try
                {
                    step.Setup();
                }
                finally
                {
                    // Until what the step works on is there, input is the player's, to bring it about.
                    if (!step.IsReady)
                    {
                        BlockInput(false);
                    }
                }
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
            SetModes(null);
            Application.SystemServices.AnalyticsService.RecordTutorialComplete(mode.ToString());
            Global.Save();
            ResumeActiveTutorials();
        }

        /// <summary>
        /// The room list's and the store's tutorial modes, whose buttons answer above the tutorial's block: on while a
        /// step has the player choose the kitchen, or buy from the store (from the store card to the way back).
        /// </summary>
        private static void SetModes(ITutorialStep step)
        {
            SelectRoomListScript.TutorialMode = step is SelectKitchen;
            var store = (StoreCanvasScript)Application.SystemServices.SceneResources.UIManager.StoreCanvas;
            if (step is DisplayStoreCard || step is BackToNormalMode)
            {
                store.EnterTutorialMode();
            }
            else if (StoreItemListScript.TutorialMode)
            {
                store.ExitTutorialMode();
            }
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
        /// The steps of Resources/Tutorial.xml, read afresh for each step run (a step may re-route its own
        /// NextStep). Panels are canvas names and buttons the names of their ButtonNotifyTutorialScript objects.
        /// </summary>
        private static IEnumerable<StepInfo> Steps()
        {
            TextAsset file = Resources.Load<TextAsset>("Tutorial");
            using (var reader = new StringReader(file.text))
            {
                return (List<StepInfo>)new XmlSerializer(typeof(List<StepInfo>)).Deserialize(reader);
            }
        }
    }
}
