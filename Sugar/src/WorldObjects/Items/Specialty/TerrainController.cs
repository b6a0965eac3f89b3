/*
 * Controls a removable terrain item through its states: selecting a Normal item opens a removal
 * window, the Delivery state shows a countdown icon and offers a paid rush, and the Accept state
 * lets a click remove the item. A removal timer, restored from or saved to TerrainRuntime, drives
 * the change to Accept: the manager that listens on RemovalTimerExpiredCommand sets that state.
 * RemovedCommand tells that same manager to destroy the controller. Both commands are created with
 * this controller as their owner, so the listeners can find it again.
 */
using System;
using Sugar.WorldObjects.Items.Components;
using UnityEngine;
using Sugar.Balancing;
using Sugar.Commands;
using Sugar.AbstractObjects.Timers;
using Sugar.AbstractObjects.Delegates;
using Sugar.UI.RemoveTerrainItem;
using Sugar.UI;

namespace Sugar.WorldObjects.Items.Specialty
{
	public class
	TerrainController : Object2DController, IGameData<TerrainRuntime>
	{
		public ICommand RemovedCommand { get; set; }

		public ITimerCommand RemovalTimerExpiredCommand { get; set; }

		public ITimer RemovalTimer { get; protected set; }

		public bool IsRock {
			get {
				// An item counts as a rock when its tool data gives a delivery time greater than
				// zero.
				return ToolData.DeliveryTime > 0;
			}
		}

		public TerrainController () : base()
		{
			// Listeners find this controller through each command's owner, so both commands must
			// be created with this.
			RemovedCommand = new Command (this);
			RemovalTimerExpiredCommand = new TimerCommand (this);
		}

		public TerrainController(TerrainRuntime data) : this()
		{
			SetData (data);
		}

		/// <summary>
		/// Dragging needs both the base rules and the Tool game state.
		/// </summary>
		public override bool CanDrag ()
		{
			if (!base.CanDrag ()) {
				return false;
			}

			var gameState = Application.SystemServices.GlobalData.GameState.Current;
			if (gameState == Enums.GameStates.Tool) {
				return true;
			}

			return false;
		}

		protected override void InteractiveStateChangeHandler (object sender)
		{
			base.InteractiveStateChangeHandler (sender);

			if (!Application.SystemServices.VisitService.Visiting) {
				switch (InteractiveState.Current) {
				case InteractiveStateInfo.StateList.States.Selected:
					{
						// The removal window opens only for items that are in the Normal state and
						// are not plot objects.
						if (PlotObject == true || State.Current != TerrainRuntime.StateList.States.Normal)
							break;
						IndicatorCanvasScript indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas
							as IndicatorCanvasScript;
						RemoveTerrainItemWindowScript terrainItemOptionWindow = indicatorCanvas.CreateControl<RemoveTerrainItemWindowScript>(this) as RemoveTerrainItemWindowScript;
						terrainItemOptionWindow.SetTerrainController(this);
						terrainItemOptionWindow.Open(true);
						break;
					}
				case InteractiveStateInfo.StateList.States.NotSelected:
					{
						// Any deselection removes the removal window from the indicator canvas,
						// whatever state the item is in.
						IndicatorCanvasScript indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
						indicatorCanvas.Remove<RemoveTerrainItemWindowScript>();
						break;
					}
				}
			}
		}

		protected override void StateChangeHandler (object sender)
		{
			base.StateChangeHandler (sender);
			switch (this.State.Current)
			{
			case TerrainRuntime.StateList.States.Delivery:
				IndicatorCanvasScript indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
				indicatorCanvas.CreateControl<RemoveTerrainItemDeliveryIconScript>(this);
				break;
			// On Accept, any windows attached to this item and the rush window close, and the
			// accept icon takes their place.
			case TerrainRuntime.StateList.States.Accept:
				Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(this.RenderedObject);
				Application.SystemServices.SceneResources.UIManager.RushTerrainItemRemovalCanvas.GetWindow().Close(true);
				IndicatorCanvasScript acceptIndicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
				acceptIndicatorCanvas.CreateControl<RemoveTerrainItemAcceptIconScript>(this);
				break;
			}

			// Shading is refreshed on every state change, including states with no case above.
			this.RenderedItem.UpdateShaderState();
		}

		/// <summary>
		/// Holds the last rush cost worked out by GetRushCost.
		/// </summary>
		int rushCost;
		/// <summary>
		/// Returns 0 unless the removal timer is running; otherwise the cost comes from the
		/// remaining time and the item rush costs in the balancing data.
		/// </summary>
		public int GetRushCost()
		{
			var cost = 0;
			if (this.RemovalTimer.State.Current == TimerStates.Start)
			{
				var remainingTime = this.RemovalTimer.TimeRemaining;
				var balancingData = Application.SystemServices.Repositories.Balancing;
				var itemRushCosts = balancingData.RushConfig.ItemRushCosts;
				cost = Common.Utility.GetRushCost(remainingTime, itemRushCosts);
				if (rushCost != cost) {
					rushCost = cost;
				}
			}

			return cost;
		}

		public void RemoveTerrainItem()
		{
			Application.SystemServices.AudioManager.PlaySound("rock");
			Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(this.RenderedObject);
			var controller = this.RenderedObject.Controller as TerrainController;
			// Running RemovedCommand lets the subscribed manager destroy this controller; the poof
			// effect is then placed at the world centre of the item's collider.
			controller.RemovedCommand.Execute ();
			GameObject poofPrefab = UnityEngine.Object.Instantiate(Resources.Load("Effects/Poof")) as GameObject;
			poofPrefab.transform.position = this.RenderedObject.UnityGameObject.transform.TransformPoint(this.RenderedObject.BoxCollider.center);
		}

		public void ShowRushUI()
		{
			RushTerrainItemRemovalCanvasScript removalCanvas = Application.SystemServices.SceneResources.UIManager.RushTerrainItemRemovalCanvas as RushTerrainItemRemovalCanvasScript;
			removalCanvas.SetTerrainController(this);
			IndicatorCanvasControl removalWindow = removalCanvas.GetWindow() as IndicatorCanvasControl;
			removalWindow.RenderedObject = this.RenderedObject;
			removalWindow.Open(true);
		}

		protected override void ClickHandler (object sender)
		{
			// A click in Delivery opens the rush offer and a click in Accept removes the item; the
			// base handler runs only in the other states.
			if (State.Current == TerrainRuntime.StateList.States.Delivery) {
				ShowRushUI ();
				return;
			} else if (this.State.Current == TerrainRuntime.StateList.States.Accept) {
				this.RemoveTerrainItem ();
				return;
			}

			base.ClickHandler (sender);
		}

		public TerrainRuntime GetData()
		{
			var data = new TerrainRuntime(this.ToolData.Name) ;
			data.Id = this.Id;
			data.ParentId = this.ParentId;
			data.ParentType = this.Parent.StorageClass;
			data.State = this.State.Current;
			data.InteractiveState = this.InteractiveState.Current;
			data.LocalPosition = this.RenderedObject.LocalPosition;
			data.LocalOrientation = this.RenderedItem.GetLocalOrientation();
			data.Immutable = Immutable;
			data.PlotObject = PlotObject;

			// Timer fields are saved only when a timer exists; SetData does not create one when
			// there is no timer manager.
			if (this.RemovalTimer != null)
			{
				data.TimeRemaining = this.RemovalTimer.TimeRemaining;
				data.TimerState = this.RemovalTimer.State.Current;
			}

			return data;
		}

		public void SetData(TerrainRuntime data)
		{
			if (data != null) {
				this.ToolData = Application.SystemServices.Repositories.ArtAssetObjectRepository[data.Name.ToLower()];
				Bounds = this.ToolData.Bounds.ToVector3();
				this.Id = data.Id;
				this.ParentId = data.ParentId;
				this.ParentType = data.ParentType;

				var timerManager = Application.SystemServices.SystemManager.TimerManager;
				if (timerManager != null) {
					RemovalTimerExpiredCommand.TimerManager = timerManager;
					// A timer saved as "Start" resumes with the time it had left; any other saved
					// state starts a new timer with the full DeliveryTime, in that saved state.
					switch (data.TimerState) {
					case "Start":
						RemovalTimer = timerManager.CreateTimer(data.TimeRemaining, RemovalTimerExpiredCommand, data.TimerState);
						break;
					default:
						RemovalTimer = timerManager.CreateTimer(this.ToolData.DeliveryTime, RemovalTimerExpiredCommand, data.TimerState);
						break;
					}
					// The expiry command needs both the manager and the timer set on it before the
					// timer can fire it.
					RemovalTimerExpiredCommand.Timer = RemovalTimer;
				}

				this.State.Initialize(data.State);
				this.InteractiveState.Initialize(data.InteractiveState);
			}
		}
	}
}
