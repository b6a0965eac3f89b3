using System;
using UnityEngine;

namespace Sugar.Tutorial
{
    /// <summary>
    /// Base tutorial step. Setup blocks input outside the tutorial layers, hooks the step's first
    /// button and points the step's arrow at it; Execute shows its dialog; a notified click marks
    /// the step clicked and Evaluate completes it; Cleanup unhooks it and returns the step to go
    /// on with.
    /// </summary>
    public class DefaultStep : ITutorialStep
    {
        protected INotifyTutorial notifyTutorial;
        protected bool buttonClicked;

        public bool IsComplete { get; set; }
        public Action<TutorialModeEnum, string> Completed { get; set; }
        public StepInfo StepInfo { get; set; }
        public bool IsExecuting { get; protected set; }
        public bool IsReady { get; protected set; }

        protected static TutorialManager Manager
        {
            get { return Application.SystemServices.SystemManager.TutorialManager; }
        }

        /// <summary>
        /// The step a restarted game resumes at: RestoreToStep when the step names one, else the
        /// step itself.
        /// </summary>
        public virtual string Restore()
        {
            return string.IsNullOrEmpty(StepInfo.RestoreToStep) ? StepInfo.Step : StepInfo.RestoreToStep;
        }

        /// <summary>
        /// Stays not ready (and is called again) until the step's button is found.
        /// </summary>
        public virtual void Setup()
        {
            if (IsReady)
            {
                return;
            }
            DisableRayCaster();
            if (StepInfo.PanelNames.Count > 0)
            {
                SetupButton(StepInfo.PanelNames[0], StepInfo.ButtonNames[0]);
                if (notifyTutorial == null)
                {
                    return;
                }
                SetupDefaultArrow();
            }
            IsReady = true;
        }

        public virtual void Execute()
        {
            IsExecuting = true;
            if (!string.IsNullOrEmpty(StepInfo.DialogName))
            {
                Application.SystemServices.SystemManager.DialogManager.Show(StepInfo.DialogName, true);
            }
        }

        public void Evaluate()
        {
            if (buttonClicked)
            {
                CompleteAndNotify();
            }
        }

        public virtual string Cleanup()
        {
            if (notifyTutorial != null)
            {
                notifyTutorial.Notify = null;
                notifyTutorial = null;
            }
            Manager.DestroyArrow("Step" + StepInfo.Step);
            IsExecuting = false;
            return NextStep();
        }

        protected virtual void CompleteAndNotify()
        {
            if (IsComplete)
            {
                return;
            }
            IsComplete = true;
            if (Completed != null)
            {
                Completed(StepInfo.TutorialMode, StepInfo.Step);
            }
        }

        /// <summary>
        /// A completed step goes on to NextStep (empty ends the tutorial); one broken off goes back
        /// to where Restore says.
        /// </summary>
        protected virtual string NextStep()
        {
            return IsComplete ? StepInfo.NextStep : Restore();
        }

        /// <summary>
        /// Lifts the button above the tutorial's block and marks the step clicked when it is
        /// pressed.
        /// </summary>
        protected virtual void SetupButton(string panelName, string buttonName)
        {
            notifyTutorial = Manager.MoveToUILayer(panelName, buttonName);
            if (notifyTutorial != null)
            {
                notifyTutorial.Notify = o =>
                {
                    buttonClicked = true;
                    Evaluate();
                };
            }
        }

        protected virtual void SetupDefaultArrow()
        {
            if (StepInfo.ArrowInfos.Count > 0 && notifyTutorial is Component)
            {
                ArrowInfo arrow = StepInfo.ArrowInfos[0];
                Manager.CreateArrow("Step" + StepInfo.Step, arrow, ((Component)notifyTutorial).gameObject, arrow.AnimationType != AnimationTypeEnum.Solid);
            }
        }

        protected void DisableRayCaster()
        {
            Manager.BlockInput(true);
        }

        protected void EnableRayCaster()
        {
            Manager.BlockInput(false);
        }
    }
}
