/*
 * Acts as the root controller for the world, holding the spaces, plots and items placed in it. It
 * saves its id, state and bounds through WorldRuntime and builds two helper colliders from its
 * bounds. The ceiling collider sits just above wall height and reaches past the world's edges; the
 * other collider is a thin strip along the world's far z edge. ToggleItems and ToggleSpaces show
 * or hide every child of that kind at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Sugar.WorldObjects.Items;
using System;
using Sugar.WorldObjects;
using Sugar.Common;
using Sugar.WorldObjects.Plots;
using Sugar.WorldObjects.Spaces;

namespace Sugar.WorldObjects.Worlds
{
	public class WorldController : BaseController, IGameData<WorldRuntime>
	{
		#region Properties

		public List<SpaceController> Spaces { get; set; }

		public List<PlotController> Plots { get; set; }

        public List<ItemController> Items { get; set; }

        public RenderedWorldScript RenderedWorld
        {
            get { return RenderedObject as RenderedWorldScript; }
            set { RenderedObject = value; }
        }

	    public ColliderObject CeilingCollider { get; protected set; }

	    public ColliderObject KingsForestCollider { get; protected set; }
		#endregion

		public WorldController() : base()
		{
			Spaces = new List<SpaceController>();
			Plots = new List<PlotController>();
			Items = new List<ItemController>();
		}

        public WorldController(WorldRuntime data)
            : this()
        {
            SetData(data);
        }

	    public void CreateCeilingCollider()
	    {
            // An existing collider is closed before a new one is made, so repeated calls leave
            // only one.
            if (CeilingCollider != null)
            {
                CeilingCollider.Close();
            }
	        // Dividing the bounds by TilesPerMeter turns them from tiles into meters.
	        Vector3 size = Bounds/Constants.TilesPerMeter;
            Vector3 colliderSize = new Vector3();
		    // The ceiling is 300 tiles wider and deeper than the world; centered on the world, it
		    // reaches 150 tiles past each edge.
		    colliderSize.x = Mathf.Abs(size.x) + 300.0f / Constants.TilesPerMeter;
            colliderSize.y = .1f;
            colliderSize.z = Mathf.Abs(size.z) + 300.0f / Constants.TilesPerMeter;
		    Vector3 position = size/2;
		    // The box is 0.1 thick and raised by half its thickness, so its underside lies at wall
		    // height.
		    position.y = Constants.WallHeight + colliderSize.y/2;
		    CeilingCollider = ColliderObject.Create("Ceiling", colliderSize, position, this);
	    }

		public void CreateKingsForestCollider()
		{
            if (KingsForestCollider != null)
            {
                KingsForestCollider.Close();
            }
            Vector3 size = Bounds / Constants.TilesPerMeter;
            // The strip spans the full world width, is 0.1 thick and is 80 tiles deep.
            Vector3 colSize = new Vector3(size.x, 0.1f, 80f / Constants.TilesPerMeter);
            Vector3 position = Vector3.zero;
            position.x = size.x / 2;
            // Centered in x, with its far side lying on the world's far z edge.
            position.z = size.z - colSize.z / 2;
            KingsForestCollider = ColliderObject.Create("KingsForest", colSize, position, this);
		    // In the "Tool" game state the strip's box collider is disabled.
		    if (Application.SystemServices.GlobalData.GameState.Current == "Tool")
		    {
				KingsForestCollider.BoxCollider.enabled = false;
		    }
		}

        public void ToggleItems(bool on)
        {
            foreach (var item in Items)
            {
                Utility.SetVisible(item.RenderedItem.UnityGameObject, on);
            }
        }

	    public void ToggleSpaces(bool on)
	    {
	        foreach (var space in Spaces)
	        {
	            space.RenderedSpace.SetVisible(on);
	        }
	    }

        public override string ToString()
        {
            return "World";
        }

        #region IGameData Methods

        public WorldRuntime GetData()
        {
            WorldRuntime data = new WorldRuntime();
            data.Id = Id;
            if (Parent != null)
            {
                data.ParentId = Parent.Id;
                data.ParentType = Parent.StorageClass;
            }
            data.State = State.Current;
            data.BoundsX = Bounds.x;
            data.BoundsY = Bounds.y;
            data.BoundsZ = Bounds.z;
            return data;
        }

		public void SetData(WorldRuntime data)
		{
			if (data != null)
			{
				ParentId = data.ParentId;
				ParentType = data.ParentType;
				Id = data.Id;
				// Bounds are saved as three separate components and rebuilt into a vector here.
				Bounds = new Vector3(data.BoundsX, data.BoundsY, data.BoundsZ);
				State.Initialize(data.State);
				InteractiveState.Initialize("NotSelected");
			}
		}

		protected override void ClickHandler(object sender)
		{
            // Clicking the world always clears the current selection.
            Application.SystemServices.GlobalData.SetSelectedItem(null);
		}
		#endregion

	    public override void AddChild(BaseController child)
		{
			if (child == null) return;
			// Each space, item or plot is added once; other child types are ignored.
			if (child is SpaceController && !Spaces.Contains(child as SpaceController))
			{
				Spaces.Add(child as SpaceController);
			}
			else if (child is ItemController && !Items.Contains(child as ItemController))
			{
                Items.Add(child as ItemController);
			}
		    else if (child is PlotController && !Plots.Contains(child as PlotController))
		    {
		        Plots.Add(child as PlotController);
		    }
		}

	    public override void RemoveChild(BaseController child)
		{
			if (child == null) return;
			if (child is SpaceController)
			{
				Spaces.Remove(child as SpaceController);
			}
			else if (child is ItemController)
			{
				Items.Remove(child as ItemController);
			}
            else if (child is PlotController)
            {
                Plots.Remove(child as PlotController);
            }
		}

		protected override void StateChangeHandler(object sender)
		{
			switch (this.State.Current)
			{
				case "Normal":
					break;
				case "Preview":
					break;
			}
		}
	}
}
