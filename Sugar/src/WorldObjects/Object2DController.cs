/*
 * Base for 2D world objects arranged in a parent-child tree. Each object owns a render state, and
 * RenderStateChangeHandler forwards its changes to the rendered item. Whether the object may be
 * clicked or dragged is decided from the global game state, the game substate and the current
 * selection. When its interactive state changes, it updates its selection mesh and shader and can
 * copy the new state to every descendant.
 */
using UnityEngine;

using System.Collections.Generic;
using Sugar;
using Sugar.Common;
using Sugar.AbstractObjects;
using Sugar.AbstractObjects.Timers;
using Sugar.Commands;
using Sugar.WorldObjects.Items;

namespace Sugar.WorldObjects
{

    public abstract class Object2DController : BaseController
    {
	    public List<Object2DController> Children
	    {
		    get
		    {
			    return children;
		    }
	    }
        
        List<Object2DController> children = new List<Object2DController>();

        protected ICommand RenderStateChangeCommand { get; set; }
        
        protected Object2DController()
        {

            Initialize();
        }

        void Initialize()
        {
            RenderStateChangeCommand = new Command();
            // Starts at "NotSet" without firing the command; RegisterHandlers then attaches
            // RenderStateChangeHandler for later changes.
            RenderState = new State("NotSet", RenderStateChangeCommand);
            RegisterHandlers();
        }
	    
	    public void RecursivelyGetChildren(List<Object2DController> outputList)
	    {
			// Appends to outputList without clearing it, direct children first and then each
			// child's descendants. For A with children B and C, and D under B, it yields B, C, D.
			// The tree must have no cycles, or this recursion never ends.
			outputList.AddRange(children);
			foreach(Object2DController child in children)
			{
				child.RecursivelyGetChildren(outputList);
			}
	    }

        public Sugar.WorldObjects.Items.IRenderedObject2D RenderedItem
        {
            get { return RenderedObject as Sugar.WorldObjects.Items.IRenderedObject2D; }
            set { RenderedObject = value; }
        }

        public  IState RenderState { get; set; }
        public bool PlotObject { get; set; }
        public bool Immutable { get; set; }
        public bool TaskConsumed { get; set; }
        public Sugar.WorldObjects.Items.ArtAssetObject ToolData { get; set; }

        public override void AddChild(BaseController child)
        {
            var newA80Child = child as Object2DController;
            // Controllers that are not 2D objects, and children already present, are ignored.
            if (newA80Child != null && !Children.Contains(child as Object2DController))
            {
                Children.Add(child as Object2DController);
            }
        }

        public override void RemoveChild(BaseController child)
        {
            var newA80Child = child as Object2DController;
            if (newA80Child != null)
            {
                Children.Remove(child as Object2DController);
            }
        }

        public override bool CanClick()
        {
            // used to enforce some business rules.
            Global g = Application.SystemServices.GlobalData;

            // Immutable or plot objects can be clicked only in the "Tool" game state, and nothing
            // can be clicked during the "PlacingTexturesOrWall" or "Preview" substates. Example: a
            // plot object in "Design" returns false.
            if (base.CanClick() && (!Immutable && !PlotObject || g.GameState.Current == "Tool") && g.GameSubState.Current != "PlacingTexturesOrWall" && g.GameSubState.Current != "Preview")
            {
	            return true;
            }
            return false;
        }

        public override bool CanDrag()
        {
			ISystemServices s = Application.SystemServices;

			if (!base.CanDrag())
			{
				return false;
			}

	        if (Immutable || PlotObject)
	        {
		        if (s.GlobalData.GameState.Current != "Tool")
		        {
                    return false;
                }
	        }

            // Only the currently selected item can be dragged.
            if (s.GlobalData.SelectedItem != this)
            {
                return false;
            }

            // In "Preview" the object must also be in its "Selected" interactive state.
            if (s.GlobalData.GameSubState.Current == "Preview" && InteractiveState.Current != "Selected")
            {
                return false;
            }

            if (s.GlobalData.GameSubState.Current == "PlacingTexturesOrWall")
            {
                return false;
            }

            return true;
        }

        protected override void InteractiveStateChangeHandler(object sender)
        {
            base.InteractiveStateChangeHandler(sender);

            switch (InteractiveState.Current)
            {
                case "Selected":
                    // don't put this logic in design mode, it doesn't do enough to warrant exposing it there
                    if (Application.SystemServices.GlobalData.GameState.Current == "Design")
                    {
                        // A selection is passed to descendants only in "Design", while a
                        // deselection below is passed on in every game state.
                        SetChildrenSelectedState(InteractiveState.Current);
                        RenderedItem.UpdateShaderState();
                    }
                    // The selection mesh shows only for the globally selected item, and not while
                    // visiting.
                    if (Application.SystemServices.GlobalData.SelectedItem == this && !Application.SystemServices.VisitService.Visiting)
                    {
                        RenderedItem.ShowSelectionMesh(true);
                    }
                    break;
                
                case "NotSelected":
                    SetChildrenSelectedState(InteractiveState.Current);
                    RenderedItem.UpdateShaderState();
                    RenderedItem.ShowSelectionMesh(false);
                    break;
            }
        }

        /// <summary>
        /// This empty override does not call the base, so no state-change handling runs here.
        /// </summary>
        protected override void StateChangeHandler(object sender)
        {
        }

        protected virtual void RenderStateChangeHandler(object sender)
        {
            RenderedItem.SetState(RenderState.Current, false);
        }

	    void RegisterHandlers()
	    {
            RenderStateChangeCommand.AddHandler(RenderStateChangeHandler);
	    }

        /// <summary>
        /// The parameter has the same name as the property, so inside this method InteractiveState
        /// is the string being copied to each descendant.
        /// </summary>
        private void SetChildrenSelectedState(string InteractiveState)
        {
            List<Object2DController> childList = new List<Object2DController>();
            RecursivelyGetChildren(childList);
            foreach (Object2DController child in childList)
            {
                child.InteractiveState.Current = InteractiveState;
                child.RenderedItem.UpdateShaderState();
            }
        }

    }
}
