using System;
using Sugar.UI;
using UnityEngine;

namespace Sugar
{
    /// <summary>
    /// Base window: opens and closes its object through the UIAnimationController, runs the
    /// begin/end actions around each, and reports every completed close to the UIManager so the
    /// next queued canvas can open.
    /// </summary>
    public class WindowScript : MonoBehaviour, IWindow
    {
        public UIAnimationControllerScript UIAnimationController;

        public event Action OnWindowClosed;

        public bool IsClosed { get; protected set; }
        public bool IsClosing { get; protected set; }
        public bool IsOpening { get; protected set; }

        public Action BeginOpenAction { get; set; }
        public Action EndOpenAction { get; set; }
        public Action BeginCloseAction { get; set; }
        public Action EndCloseAction { get; set; }

        public GameObject UnityGameObject
        {
            get { return gameObject; }
        }

        /// <summary>
        /// A window starts closed and hidden; no close is reported for it.
        /// </summary>
        public virtual void Init()
        {
            IsOpening = false;
            IsClosing = false;
            IsClosed = true;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// An open or opening window stays as it is; a closing one turns back and opens.
        /// </summary>
        public virtual void Open(bool allowAnimation = true)
        {
            if (!IsClosed && !IsClosing)
            {
                return;
            }
            IsClosed = false;
            IsClosing = false;
            IsOpening = true;
            gameObject.SetActive(true);
            // A canvas handed back to the UIManager's pool is hidden (ReturnCanvas): opening its window shows it.
            for (Transform p = transform; p != null; p = p.parent)
            {
                // GetComponents: a lookup that makes no component on a placeholder object.
                if (p.GetComponents<BaseCanvas>().Length > 0)
                {
                    p.gameObject.SetActive(true);
                    break;
                }
            }
            if (BeginOpenAction != null)
            {
                BeginOpenAction();
            }
            if (CanAnimate(allowAnimation))
            {
                UIAnimationController.PlayOpenAnimation(EndOpen);
            }
            else
            {
                EndOpen();
            }
        }

        public virtual void Close(bool allowAnimation = true)
        {
            if (IsClosed || IsClosing)
            {
                return;
            }
            IsOpening = false;
            IsClosing = true;
            if (BeginCloseAction != null)
            {
                BeginCloseAction();
            }
            if (CanAnimate(allowAnimation))
            {
                UIAnimationController.PlayCloseAnimation(EndClose);
            }
            else
            {
                EndClose();
            }
        }

        /// <summary>
        /// GameStates, GameSubStates and WallStates set Global's state of that name; other state
        /// types are left to the windows that know them.
        /// </summary>
        public virtual void NextState(Type stateType, string state)
        {
            Global global = Application.SystemServices.GlobalData;
            if (stateType == typeof(Enums.GameStates))
            {
                global.GameState.Set(state);
            }
            else if (stateType == typeof(Enums.GameSubStates))
            {
                global.GameSubState.Set(state);
            }
            else if (stateType == typeof(Enums.WallStates))
            {
                global.WallState.Set(state);
            }
        }

        /// <summary>
        /// The controller drops an animation asked for while another runs (its callback would
        /// never come), so a window that turns around mid-animation does so at once.
        /// </summary>
        private bool CanAnimate(bool allowAnimation)
        {
            return allowAnimation && UIAnimationController != null && !UIAnimationController.AnimationInProgess;
        }

        private void EndOpen()
        {
            // A close that came during the animation has already taken over.
            if (!IsOpening)
            {
                return;
            }
            IsOpening = false;
            if (EndOpenAction != null)
            {
                EndOpenAction();
            }
        }

        private void EndClose()
        {
            if (!IsClosing)
            {
                return;
            }
            IsClosing = false;
            IsClosed = true;
            gameObject.SetActive(false);
            if (EndCloseAction != null)
            {
                EndCloseAction();
            }
            if (OnWindowClosed != null)
            {
                OnWindowClosed();
            }
            Application.SystemServices.SceneResources.UIManager.WindowClosed(this);
        }
    }
}
