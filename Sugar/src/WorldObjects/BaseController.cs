/*
 * Base for world object controllers. Each instance gets a State and an InteractiveState tied to
 * five commands whose handlers are virtual methods that subclasses override. It also keeps a
 * parent link mirrored in ParentId, ParentType and the Unity transform hierarchy. Setting Parent
 * detaches from the old parent through RemoveChild, records the new parent's Id and StorageClass,
 * reparents the rendered object unless Application.UnitTest is set, and then calls AddChild.
 * ObjectCounter is a static tally raised by each constructor and lowered by the finalizer.
 */
using System;
using Sugar.Common;
using Sugar.Commands;
using UnityEngine;

namespace Sugar.WorldObjects
{
    public abstract class BaseController : IEntity
    {
        /// <summary>
        /// Shared across every controller type; both constructors add one and the finalizer
        /// subtracts one.
        /// </summary>
        public static int ObjectCounter;
        public ICommand InteractiveStateChangeCommand { get; set; }
        public ICommand StateChangeCommand { get; set; }
        public ICommand NewStateEnteredCommand { get; set; }
        public ICommand ClickCommand { get; set; }
        public ICommand CreatedCommand { get; set; }
        public virtual Vector3 Bounds
        {
            get { return bounds; }
            set { bounds = value; }
        }
        public BaseController Parent
        {
            get { return parent; }
            set
            {
                // remove ourselves from the old parent.
                if (parent != null)
                {
                    // Runs before the field changes so the old parent is still the one told to
                    // drop this child; RemoveChild does nothing in this base class.
                    parent.RemoveChild(this);
                }

                // set the parent and move us to wherever our parent is,
                if (value != null)
                {
                    parent                     = value;
                    ParentId                   = value.Id;
                    // ParentType receives the parent's class name with "Controller" removed, e.g.
                    // a PartitionController parent gives "Partition".
                    ParentType                 = value.StorageClass;
                    // When Application.UnitTest is not set, the transform follows the new parent
                    // and keeps its world position (see SetParent).
                    if (!Application.UnitTest) SetParent(parent.RenderedObject.UnityGameObject.transform);
                    parent.AddChild(this);
                }
                else
                {
                    parent       = value;
                    ParentId     = 0;
                    ParentType   = string.Empty;
                    // With no parent the transform moves to the scene root; the Equals(null) check
                    // also skips a rendered object that compares equal to null, as destroyed Unity
                    // objects do.
                    if (!Application.UnitTest
                        && RenderedObject != null
                        && !RenderedObject.Equals(null)) RenderedObject.UnityGameObject.transform.parent = null;
                }
            }
        }
        public string ParentType
        {
            get { return parentType; }
            set
            {
                // A null value is ignored and the previous type is kept; any other value has every
                // "Controller" substring removed.
                if (value != null)
                {
                    parentType = value.Replace("Controller", string.Empty);
                }
            }
        }
        public int    Id          { get; set; }
        public int    ParentId    { get; set; }
        public string StorageClass
        {
            get
            {
                // Taken from the runtime type, so each subclass reports its own name.
                var className = GetType()
                    .Name.Replace("Controller", string.Empty);
                return className;
            }
        }
        public IRenderedObject RenderedObject     { get; protected set; }
        public IState          InteractiveState   { get; set; }
        public IState          State              { get; set; }
        public bool            Destroyed          { get; set; }

        #region Private
        private string parentType = string.Empty;
        private Vector3 bounds;

        private BaseController parent;

        #endregion

        #region Constructors

        /// <summary>
        /// Each controller built this way gets its own five new Command objects.
        /// </summary>
        protected BaseController()
        {
            ObjectCounter++;
            Create(new Command(), new Command(), new Command(), new Command(), new Command());
        }
        ~BaseController()
        {
            ObjectCounter--;
        }
        protected BaseController(ICommand stateChangeCommand,
            ICommand newEnteredStateCommand,
            ICommand clickCommand,
            ICommand createdCommand,
            ICommand interactiveStateChanged)
        {
            Create(stateChangeCommand, newEnteredStateCommand, clickCommand, createdCommand, interactiveStateChanged);
            ObjectCounter++;
        }
        protected void Create(ICommand stateChangeCommand,
            ICommand newEnteredStateCommand,
            ICommand clickCommand,
            ICommand createdCommand,
            ICommand interactiveStateChanged)
        {
            // The main state starts at "NotSet" and is tied to the state-change and new-state
            // commands; the interactive state starts at "NotSelected" and is tied only to its
            // change command.
            State = new State("NotSet", stateChangeCommand, newEnteredStateCommand);
            InteractiveState = new State("NotSelected", interactiveStateChanged);
            StateChangeCommand = stateChangeCommand;
            NewStateEnteredCommand = newEnteredStateCommand;
            InteractiveStateChangeCommand = interactiveStateChanged;
            ClickCommand = clickCommand;
            CreatedCommand = createdCommand;

            // Must run after the commands are stored, because it subscribes the virtual handlers
            // to those same command objects.
            RegisterHandlers();
        }
        private void RegisterHandlers()
        {
            InteractiveStateChangeCommand.AddHandler(InteractiveStateChangeHandler);
            StateChangeCommand.AddHandler(StateChangeHandler);
            NewStateEnteredCommand.AddHandler(NewStateEnteredHandler);
            CreatedCommand.AddHandler(CreatedHandler);
            ClickCommand.AddHandler(ClickHandler);
        }
        #endregion
        #region Public
        public void Close()
        {
        }
        #endregion

        #region Protected
        protected virtual void CreatedHandler(object sender) { }
        protected virtual void ClickHandler(object sender)
        {
            // Clicking an object that is not already "Selected" makes it the global selection;
            // clicking a selected one does nothing here.
            if (InteractiveState.Current != "Selected")
            {
                Application.SystemServices.GlobalData.SetSelectedItem(this);
            }

        }
        protected virtual void InteractiveStateChangeHandler(object sender)
        {
            switch (InteractiveState.Current)
            {
                case "Selected":
                    break;
                case "NotSelected":
                    break;
            }
        }
        protected virtual void StateChangeHandler(object sender) { }
        protected virtual void NewStateEnteredHandler(object sender) { }
        #endregion
        #region Internal
        public BaseController FindByParentType(string parentType)
        {
            // The checks run in order: with no parent the result is null, a parent whose
            // ParentType is "World" is returned at once, and a match on this object's own
            // ParentType returns the parent; otherwise the search repeats from the parent.
            if (Parent == null) return null;
            if (Parent.ParentType == "World") return Parent;
            if (ParentType == parentType) return Parent;
            return Parent.FindByParentType(parentType);
        }
        public virtual void AddChild(BaseController child) { }
        public virtual void RemoveChild(BaseController child) { }
        public virtual void RemoveAll() { }
        protected virtual void SetParent(Transform newParent)
        {
            // worldPositionStays is true, so the object keeps its place in the world and its local
            // transform is recomputed under the new parent.
            RenderedObject.UnityGameObject.transform.SetParent(newParent, true);
        }
        public virtual bool CanDrag()
        {
            return true;
        }

        public virtual bool CanClick()
        {
            // Clicking is blocked only while the game state is "Design" and its sub-state is
            // "Preview".
            var specialCondition = Application.SystemServices.GlobalData.GameState.Current == "Design" &&
                                   Application.SystemServices.GlobalData.GameSubState.Current == "Preview";
            return !specialCondition;
        }

        #endregion
    }
}
