/*
 * Lets a general 2D world item take its click and drag rules and its event reactions from outside
 * code, through two Func<bool> properties and an ISpecialtyItemDelegate. Each overridden event
 * handler runs the base handler first and then tells the delegate, if one is set. GetData and
 * SetData copy the item's identity, tool data, position and states to and from a
 * SpecialtyItemRuntime record.
 */
using System;
using Sugar.AbstractObjects.Delegates;
using Sugar.WorldObjects.Items.Components;

namespace Sugar.WorldObjects.Items.Specialty
{
	public class SpecialtyItemController : Object2DController,
		IGameData<SpecialtyItemRuntime>
	{
		public SpecialtyItemController () : base()
		{
		}

		public SpecialtyItemController (SpecialtyItemRuntime data) : this()
		{
			SetData (data);
		}

		public Func<bool> CanClickDelegate { get; set; }
		public Func<bool> CanDragDelegate { get; set; }
		public ISpecialtyItemDelegate SpecialtyItemDelegate { get; set; }

		/// <summary>
		/// If no CanClickDelegate is set, the item can't be clicked; CanDrag below works the same
		/// way.
		/// </summary>
		public override bool CanClick ()
		{
			var result = false;
			if (CanClickDelegate != null) {
				result = CanClickDelegate ();
			}

			return result;
		}

		public override bool CanDrag ()
		{
			return CanDragDelegate != null && CanDragDelegate ();
		}

		public SpecialtyItemRuntime GetData()
		{
			// Takes a snapshot for saving; ParentType comes from the live parent's StorageClass,
			// so Parent must be set.
			var data = new SpecialtyItemRuntime (ToolData.Name) {
				Id = Id,
				ParentId = ParentId,
				ParentType = Parent.StorageClass,
				State = this.State.Current,
				InteractiveState = this.InteractiveState.Current,
				LocalPosition = this.RenderedObject.LocalPosition,
				LocalOrientation = this.RenderedItem.GetLocalOrientation(),
				Immutable = Immutable,
				PlotObject = PlotObject,
			};

			return data;
		}

		/// <summary>
		/// A null record leaves the controller unchanged; otherwise tool data is looked up by the
		/// lowercased name, and the bounds come from it.
		/// </summary>
		public void SetData(SpecialtyItemRuntime data)
		{
			if (data != null) {
				this.ToolData = Application.SystemServices.Repositories.ArtAssetObjectRepository[data.Name.ToLower()];
				Bounds = this.ToolData.Bounds.ToVector3 ();
				this.Id = data.Id;
				this.ParentId = data.ParentId;
				this.ParentType = data.ParentType;

				this.State.Initialize(data.State);
				this.InteractiveState.Initialize(data.InteractiveState);
			}
		}

		protected override void StateChangeHandler (object sender)
		{
			base.StateChangeHandler (sender);
			if (this.SpecialtyItemDelegate != null) {
				this.SpecialtyItemDelegate.OnStateChanged (this);
			}
		}

		protected override void RenderStateChangeHandler (object sender)
		{
			base.RenderStateChangeHandler (sender);
			if (this.SpecialtyItemDelegate != null) {
				this.SpecialtyItemDelegate.OnRenderStateChanged (this);
			}
		}

		protected override void InteractiveStateChangeHandler (object sender)
		{
			base.InteractiveStateChangeHandler (sender);
			if (this.SpecialtyItemDelegate != null) {
				this.SpecialtyItemDelegate.OnInteractiveStateChanged (this);
			}
		}

		protected override void NewStateEnteredHandler (object sender)
		{
			base.NewStateEnteredHandler (sender);
			if (this.SpecialtyItemDelegate != null) {
				this.SpecialtyItemDelegate.OnNewStateEntered (this);
			}
		}

		protected override void ClickHandler (object sender)
		{
			// While visiting, a click does nothing: neither the base handler nor the delegate
			// runs.
			if (!Application.SystemServices.VisitService.Visiting) {
				base.ClickHandler (sender);
				if (this.SpecialtyItemDelegate != null) {
					this.SpecialtyItemDelegate.OnClicked (this);
				}
			}
		}

		protected override void CreatedHandler (object sender)
		{
			base.CreatedHandler (sender);
			if (this.SpecialtyItemDelegate != null) {
				this.SpecialtyItemDelegate.OnCreated (this);
			}
		}
	}
}
