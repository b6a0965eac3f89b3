/*
 * Runs one placeable item: it saves to and restores from ItemRuntime, owns a delivery timer whose
 * expiry moves the item from "Delivery" to "Accept", and gates clicking and dragging on the global
 * game state. Clicking an item in "Accept" during the "Normal" game state moves it to "Normal";
 * entering that state adds prestige and checks room tasks. Clicking during "Delivery" opens the
 * rush panel instead. DeliveryTimer is created only in SetData, and only when a timer manager
 * exists, yet the "Delivery" state handler and GetRushCost both dereference it. State changes open
 * indicator-canvas panels and refresh the rendered item's shader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.AbstractObjects.Timers;
using Sugar.Balancing;
using Sugar.Commands;
using Sugar.Tasks.RoomTasks;
using Sugar.UI;
using Sugar.UI.ContextualItemPanel;
using UnityEngine;

namespace Sugar.WorldObjects.Items
{
	public class ItemController : Object2DController, IGameData<ItemRuntime>
	{
		/// <summary>
		/// Filled from saved data in SetData, but GetData reads the orientation from RenderedItem
		/// rather than from this field.
		/// </summary>
		private int localOrientation;
		private int rushCost = 0;

		/// <summary>
		/// When true, the next entry into "Normal" adds prestige without showing the effect.
		/// NewStateEnteredHandler resets it to false after every state entry.
		/// </summary>
		public bool Restoring { get; set; }

		public ITimerCommand DeliveryTimerExpiredCommand { get; set; }

		public ITimer DeliveryTimer { get; set; }

		/// <summary>
		/// The expiry command and its handler are attached here, so the timer that SetData creates
		/// later can fire DeliveryTimerExpiredHandler.
		/// </summary>
		public ItemController () 
		{
			DeliveryTimerExpiredCommand = new TimerCommand();
			DeliveryTimerExpiredCommand.AddHandler(DeliveryTimerExpiredHandler);
		}

		/// <summary>
		/// Chains to the parameterless constructor so the expiry command already exists when
		/// SetData hands it to the timer manager.
		/// </summary>
		public ItemController(ItemRuntime data) : this()
		{
			SetData(data);
		}

		public int LocalOrientation { get { return localOrientation; } set { localOrientation = value; } }

		public bool InvalidLocation { get { return RenderedItem.InvalidLocation; } }

		public override bool CanDrag()
		{
			if (!base.CanDrag()) { return false; }

			var gameState = Application.SystemServices.GlobalData.GameState.Current;

			if (gameState == "Tool" || gameState == "Design") {
				return true;
			}

			return false;
		}

		public override Vector3 Bounds 
		{
			get { return ToolData.Bounds.ToVector3(); }
		}
		
		public override void AddChild(BaseController child) 
		{
			base.AddChild(child);
		}

		public override void RemoveChild(BaseController child) 
		{
			base.RemoveChild(child);
		}

		/// <summary>
		/// Takes a snapshot and clears the list first, then gives each Object2DController child to
		/// this item's parent. Each child's world position is snapped onto the parent's grid
		/// movement plane so it stays where it sat. Children of other types are dropped without
		/// being reparented. Parent must be non-null whenever such a child exists.
		/// </summary>
		public override void RemoveAll()
		{
			var formerChildren = Children.ToArray();
			Children.Clear();

			foreach (var controller in formerChildren)
			{
				var child = controller as Object2DController;
				
				if (child != null)
				{
					child.Parent = Parent;
					var pos = Parent.RenderedObject.LocalGrid.PlaceWorldPointOnMovementPlane(child.RenderedObject.WorldPosition);
					child.RenderedObject.WorldPosition = Parent.RenderedObject.LocalGrid.ToWorldPosition(pos);
				}
			}
		}

		/// <summary>
		/// "Design" and "Tool" always allow a click, and "Normal" allows one only while the item is
		/// in "Accept" or "Delivery". A refused click in "Normal" also clears the global selection;
		/// other game states just return false.
		/// </summary>
		public override bool CanClick()
		{
			if (!base.CanClick()) { return false; }

			var canClick = false;

			var gameState = Application.SystemServices.GlobalData.GameState.Current;

			if ( (gameState == "Design")  || (gameState == "Tool") ) {

				canClick = true;

			} else if ((gameState == "Normal" && State.Current == "Accept") || (gameState == "Normal" && State.Current == "Delivery")) {
			
				canClick = true;
			
			} else if (gameState == "Normal") {
				//I.E if the above condition is not satisfied, then unset selected items when gamestate is normal
				Application.SystemServices.GlobalData.SetSelectedItem(null);
			}

			return canClick;
		}

		/// <summary>
		/// A freshly created item becomes the selected item and enters "Preview". Door items switch
		/// to the "full" render state.
		/// </summary>
		protected override void CreatedHandler(object sender)
		{
			Application.SystemServices.GlobalData.SetSelectedItem(this);
			State.Current = "Preview";
			
			if(ToolData.Door){
				RenderState.Set("full");
			}
		}

		public ItemRuntime GetData()
		{
			// Without a timer, the saved state stays empty and the time stays zero. On load,
			// SetData then takes its default branch and starts from the full DeliveryTime.
			var deliveryTimerState = string.Empty;
			long deliveryTimerSeconds = 0;

			if (DeliveryTimer != null)
			{
				deliveryTimerState = DeliveryTimer.State.Current;
				deliveryTimerSeconds = DeliveryTimer.TimeRemaining;
			}

			var data = new ItemRuntime
			{
				Name = ToolData.Name,
				TimerState = deliveryTimerState,
				TimeRemaining = deliveryTimerSeconds,
				State = State.Current,
				InteractiveState = InteractiveState.Current,
				RenderState = RenderState.Current,
				Id = Id,
				LocalPosition = RenderedObject.LocalPosition,
				LocalOrientation = RenderedItem.GetLocalOrientation()
			};
			
			// The parent's id and StorageClass are stored so the item can be reattached on load;
			// both are left unset for an unparented item.
			if (Parent != null) 
			{
				data.ParentId = Parent.Id;
				data.ParentType = Parent.StorageClass;
			}
			
			data.PlotObject = PlotObject;
			data.Immutable = Immutable;
			data.TaskConsumed = TaskConsumed;
			
			return data;
		}
		
		public void SetData(ItemRuntime data)
		{
			if (data != null) 
			{
				// The repository key is the lower-cased item name, so saved names match regardless
				// of case.
				ToolData = Application.SystemServices.Repositories.ArtAssetObjectRepository[data.Name.ToLower()];
				Bounds = ToolData.Bounds.ToVector3();
				Id = data.Id;
				ParentId = data.ParentId;
				ParentType = data.ParentType;
				LocalOrientation = data.LocalOrientation;
				TaskConsumed = data.TaskConsumed;
				
				var timerManager = Application.SystemServices.SystemManager.TimerManager;

				// With no timer manager, no timer is built and DeliveryTimer keeps its previous
				// value.
				if (timerManager != null) 
				{
					DeliveryTimerExpiredCommand.TimerManager = timerManager;

					var state = data.TimerState;

					// Only a timer saved in "Start" resumes with its remaining time, for example
					// 30 seconds left gives a 30-second timer. Any other saved state gets the full
					// ToolData.DeliveryTime but keeps the saved state string.
					switch (state)
					{
						case "Start":
							DeliveryTimer = timerManager.CreateTimer(data.TimeRemaining,  DeliveryTimerExpiredCommand, data.TimerState);
							break;

						default:
							DeliveryTimer = timerManager.CreateTimer(ToolData.DeliveryTime,  DeliveryTimerExpiredCommand, data.TimerState);
							break;
					}

					// The command needs a back-reference to the timer it belongs to.
					DeliveryTimerExpiredCommand.Timer = DeliveryTimer;
				}

				// The state machines are initialized after the timer exists. A null render state
				// falls back to "NotSet".
				State.Initialize(data.State);
				InteractiveState.Initialize(data.InteractiveState);
				RenderState.Initialize(data.RenderState ?? "NotSet");
			}
		}
		
		/// <summary>
		/// Accept in Normal activates the item and closes its attached windows. Delivery in Normal
		/// opens the rush panel. In Design, an unselected item becomes selected. Any other Normal
		/// click only clears the selection.
		/// </summary>
		protected override void ClickHandler(object sender)
		{
			var gameState = Application.SystemServices.GlobalData.GameState.Current;
			if (State.Current == "Accept" && gameState == "Normal") 
			{
				// Activate item
				base.ClickHandler(sender);
				State.Set("Normal");
				Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(RenderedObject);
				Application.SystemServices.GlobalData.SetSelectedItem(null);
			} 
			else if (State.Current == "Delivery" && gameState == "Normal")
			{
				// Rush
				base.ClickHandler(sender);
				OpenContextualCraftingPanel();
				Application.SystemServices.GlobalData.SetSelectedItem(null);
			} 
			else if (gameState == "Design" && InteractiveState.Current != "Selected") 
			{
				// Select for editing
				Application.SystemServices.GlobalData.SetSelectedItem(this);
			} 
			else if (gameState == "Normal")
			{
				Application.SystemServices.GlobalData.SetSelectedItem(null);
			}
		}

		protected override void StateChangeHandler(object sender)
		{
			switch (State.Current)
			{
				case "NotSet":
				case "Preview":
				case "Normal":
					break;

				// Shows the clock panel and starts the timer, unless it has already expired, so a
				// restored expired timer is not restarted.
				case "Delivery":
					(Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript).CreateControl<ClockPanelScript>(this);
					if( DeliveryTimer.State.Current != "Expired" )
						DeliveryTimer.State.Set("Start");
					break;
				
				case "Accept":
				    (Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript).CreateControl<AcceptPanelScript>(this);
					break;
			}
			
			// Runs for every state, including the ones that need no panel.
			RenderedItem.UpdateShaderState();
		}
		
		protected override void InteractiveStateChangeHandler(object sender)
		{
			base.InteractiveStateChangeHandler(sender);
			
			switch (InteractiveState.Current)
			{
				// In Design, a "Normal" item shows the rotate/place/sell window and sets the
				// sub-state to "D_Place". A "Delivery" or "Accept" item only resets the sub-state.
				case "Selected":
					
					var gameState = Application.SystemServices.GlobalData.GameState.Current;
					if (State.Current == "Normal" && gameState == "Design")
					{
						Application.SystemServices.AudioManager.PlaySound("uidefault");
						(Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript).CreateControl<ContextualRotatePlaceSellWindowScript>(this);
						Application.SystemServices.GlobalData.GameSubState.Set("D_Place");
					}
					else if ((State.Current == "Delivery" || State.Current == "Accept") && gameState == "Design")
					{
						Application.SystemServices.GlobalData.GameSubState.Set("NotSet");
					}

					break;
				
				case "NotSelected":

					var prevGameState = Application.SystemServices.GlobalData.GameState.Current;
					Application.SystemServices.GlobalData.GameSubState.Set("NotSet");
					
					// On deselection from an invalid spot, the item goes back to its last good
					// rotation and position, but only if it ever had a valid one. Otherwise a
					// "Normal" item in Design just removes its indicator controls.
					if(InvalidLocation && RenderedItem.HasHadValidLocation()){
						
						RenderedItem.SetLocalOrientation(RenderedItem.GetLastGoodRotation());
						RenderedItem.LocalPosition = RenderedItem.GetLastGoodPosition();
						RenderedItem.SetInvalidLocationFlag(false);
						RenderedItem.UpdateShaderState();
					}
					else{
						if (State.Current == "Normal" && prevGameState == "Design")
						{
							var indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
							indicatorCanvas.Remove(RenderedObject);
						}
					}
					break;
			}
		}
		
		/// <summary>
		/// On expiry, the windows attached to this item are closed and the item moves to "Accept".
		/// StateChangeHandler then shows the accept panel.
		/// </summary>
		public void DeliveryTimerExpiredHandler(object sender)
		{
			Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(RenderedObject);
			State.Current = "Accept";
		}
		
		protected override void NewStateEnteredHandler(object sender)
		{
			switch( State.Current )
			{
				case "NotSet":
					break;

				case "Preview":
					(Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript).CreateControl<ContextualCancelRotateBuyWindowScript>(this);
					Application.SystemServices.GlobalData.SetSelectedItem(this);
					Application.SystemServices.GlobalData.GameSubState.Set("Preview");
					break;
				
				// Items still pending delivery or acceptance may be linked to a future room task.
				case "Delivery":
				case "Accept":
					CheckForFutureTaskCompletion();
					break;
				
				case "Normal":
				    // Prestige is always added, but the effect plays only for items with a
				    // positive delivery time, and it is shown unless the item is being restored.
				    var prestige = Application.SystemServices.GlobalData.AddPrestige(ToolData.Quality);
				    if(ToolData.DeliveryTime > 0 ){
				    var prestigeDisplayed = !Restoring;
				    Application.SystemServices.SystemManager.EffectsManager.PrestigeAdded(prestige, RenderedItem, 0, prestigeDisplayed);
				    }
					// TaskConsumed stops an item that already completed a task from counting again
					// on a later entry into "Normal".
					if (!TaskConsumed)
					{
						CheckForTaskCompletion();
					}
					break;
			}

			Restoring = false;
		}

		/// <summary>
		/// Returns 0 unless the timer is running. Otherwise the remaining time is priced through
		/// the item rush-cost table from balancing data.
		/// </summary>
		public virtual int GetRushCost()
		{
			int cost = 0;
			if (DeliveryTimer.State.Current == "Start")
			{
				var timeRemaining = DeliveryTimer.TimeRemaining;
				BalancingData balancing = Application.SystemServices.Repositories.Balancing;
			
				RushConfig.CostConfig config = balancing.RushConfig.ItemRushCosts;
			
				cost = Common.Utility.GetRushCost(timeRemaining, config);
				if (rushCost != cost) {
					rushCost = cost;
				}
			}

            return cost;
		}
		
		/// <summary>
		/// Binds the crafting window to this item's rendered object and refreshes the rush cost
		/// before opening the window.
		/// </summary>
		public void OpenContextualCraftingPanel()
		{
			var window = Application.SystemServices.SceneResources.UIManager.ContextualCraftingCanvas.GetWindow() as IndicatorCanvasControl;
			window.RenderedObject = RenderedObject;
			(Application.SystemServices.SceneResources.UIManager.ContextualCraftingCanvas as ContextualCraftingCanvasScript).SetRushCost();
			window.Open(true);
		}
		
		private void CheckForTaskCompletion()
		{
			var roomObjectiveEvalArgs = GetTaskCompletionArgs();
			
			var roomId = GetParentSpaceId();
			
			bool completion = Application.SystemServices.SystemManager.TasksManager.CheckForRoomTaskCompletion(roomObjectiveEvalArgs, roomId, this);

			if (completion)
			{
				TaskConsumed = true;
			}
		}
		
		/// <summary>
		/// A consumed item is skipped. Any existing link is destroyed before the tasks manager
		/// re-evaluates, so the item holds at most the link that evaluation produces.
		/// </summary>
		public void CheckForFutureTaskCompletion()
		{
			if (TaskConsumed)
				return;

			if (LinkedRoomObjective != null)
			{
				LinkedRoomObjective.DestroyLink();
			}

			Application.SystemServices.SystemManager.TasksManager.CheckForFutureTaskCompletion(this);
		}

		/// <summary>
		/// Returns 0 when there is no parent or when FindByParentType finds no "Space".
		/// </summary>
		public int GetParentSpaceId()
		{
			var result = 0;

			if (Parent != null) 
			{
				var parentSpace = FindByParentType("Space");
				if (parentSpace != null)
				{
					result = parentSpace.Id;
				}
			}

			return result;
		}

		public RoomObjectiveEvalArgs GetTaskCompletionArgs()
		{
			var args = new RoomObjectiveEvalArgs()
				{ 
					Price = ToolData.Price, 
					Quality = ToolData.Quality,
					Currency = ToolData.Currency,
					Category = ToolData.Category,
					Subcategory = ToolData.Subcategory
				};
			return args;
		}

		public PendingItemLinker LinkedRoomObjective { get; protected set; }

		/// <summary>
		/// Replacing a link first destroys the old one.
		/// </summary>
		public void LinkRoomObjective(PendingItemLinker objective)
		{
			if (LinkedRoomObjective != null) {
				LinkedRoomObjective.DestroyLink ();
			}
			LinkedRoomObjective = objective;
		}

		/// <summary>
		/// Clears the link only when the caller names the current link, so a stale linker cannot
		/// drop a newer link.
		/// </summary>
		public void UnlinkRoomObjective(PendingItemLinker objective)
		{
			if (LinkedRoomObjective == objective) {
				LinkedRoomObjective = null;
			}
		}

		/// <summary>
		/// Does not null the field itself; within this class it is cleared only by
		/// UnlinkRoomObjective or replaced by LinkRoomObjective.
		/// </summary>
		public void DestroyLinkedRoomObjective()
		{
			if (LinkedRoomObjective != null) {
				LinkedRoomObjective.DestroyLink ();
			}
		}

		public bool IsLinkedToRoomObjective()
		{
			var result = LinkedRoomObjective != null;
			return result;
		}
	}
}
