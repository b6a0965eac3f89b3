/*
 * Builds a pooled row for one room objective: description, check mark, a shop button while items
 * are still needed, and a grid of item slots. Slots are laid out in order, completed then pending
 * then empty, six per row, and the container grows to fit. The shop button opens the store
 * filtered by the objective's category, closes the task window and pans the camera to the room
 * found by parentId. Dispose returns every slot to its pool before returning the row.
 */
using System.Collections.Generic;
using System.Linq;
using Sugar.Tasks.RoomTasks;
using Sugar.UI.Store;
using Sugar.WorldObjects.Spaces;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Sugar.UI.Tasks
{
	public class RoomObjectiveScript : ObjectiveScript
	{
		private static UIPool <RoomObjectiveScript> pool = new UIPool <RoomObjectiveScript>("UI/Tasks/Prefabs/RoomObjective");

		/// <summary>
		/// Slot size and gaps in pixels; AddPendingItem's grid positions and the container height
		/// both come from these.
		/// </summary>
		private const int PENDING_ITEM_HEIGHT = 46;
		private const int PENDING_ITEM_WIDTH = 46;
		private const int PENDING_ITEM_V_PADDING = 16;
		private const int PENDING_ITEM_H_PADDING = 16;
		private const int PENDING_ITEM_TOP_PADDING = 10;
		private const int PENDING_ITEM_BOTTOM_PADDING = 0;
		private const int NUM_COLUMNS = 6;

		public Button GotoShopButton;
		public StretchContainer StretchContainer;
		public GameObject PendingItemsContainer;

		private RoomObjective taskObjective;
		private List<PendingItemCompleteScript> pendingItemCompleteList = new List<PendingItemCompleteScript>();
		private List<PendingItemScript> pendingItemList = new List<PendingItemScript>();
		private List<PendingItemEmptyScript> pendingItemEmptyList = new List<PendingItemEmptyScript>();
		private int parentId;
		/// <summary>
		/// Static, so all rows share it; the latest shop click sets it.
		/// </summary>
		internal static SpaceController SpaceController;

		public static RoomObjectiveScript Get( RoomObjective objective, int parentId )
		{
			var objectiveScript = pool.Get();
			objectiveScript.Initialize( objective, parentId );
			return objectiveScript;
		}

		private void Initialize( RoomObjective objective, int parentId )
		{
			taskObjective = objective;
			this.parentId = parentId;
			Text.text = objective.ToolData.Description;
			CheckObject.SetActive( objective.IsComplete );
			
			// The shop button shows only while the objective is incomplete and its pending items
			// won't complete it.
			bool isActive = !objective.IsComplete && !objective.PendingItemsWillComplete();
			GotoShopButton.gameObject.SetActive( isActive );

			// Set the width of the text component to the maximum width when buy button is active and shrink it to make room for the item images.
			if ( isActive )
			{
				Text.rectTransform.sizeDelta = new Vector2 ( -212.0f, 0 );
			}
			else
			{
				Text.rectTransform.sizeDelta = new Vector2 ( -38.0f, 0 );
			}

			// The grid shows only for an incomplete objective with a pending item or some
			// progress; otherwise the container collapses to zero height.
			bool showPendingItems = !objective.IsComplete && ( objective.PendingItems.Count > 0 || ( objective.RemainingCount < objective.ToolData.Count ) );
			if ( showPendingItems )
			{
				InitializePendingItems( objective );
			}
			else
			{
				StretchContainer.VerticalPadding = 0;
				PendingItemsContainer.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
			}
		}

		private void InitializePendingItems( RoomObjective objective )
		{
			List<WorldObjects.Items.ItemController> pendingItems = objective.PendingItems.ToItemList();
			// The row count is the ceiling of Count/6; for example, Count 7 gives 6/6+1 = 2 rows,
			// so the height is 10 + 2*46 + 16 = 118.
			int numRows = ( ( objective.ToolData.Count - 1 ) / NUM_COLUMNS ) + 1;
			int containerHeight = PENDING_ITEM_TOP_PADDING + ( numRows * PENDING_ITEM_WIDTH ) + ( ( numRows - 1 ) * PENDING_ITEM_V_PADDING );
			StretchContainer.VerticalPadding = containerHeight;
			PendingItemsContainer.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, containerHeight);

			int pendingItemIndex = 0;
			// Slots fill in order: Count-RemainingCount complete slots, then the pending items,
			// then RemainingCount minus pending empty slots. For example, Count 7, remaining 4 and
			// one pending item give 3 complete, 1 pending and 3 empty slots.
			int completeCount = ( objective.ToolData.Count - objective.RemainingCount );
			for( int i = 0; i < completeCount; i++ )
			{
				var pendingItemComplete = PendingItemCompleteScript.Get();
				pendingItemCompleteList.Add( pendingItemComplete );
				AddPendingItem( pendingItemComplete.gameObject, pendingItemIndex );
				pendingItemIndex++;
			}

			for( int i = 0; i < pendingItems.Count; i++ )
			{
				var pendingItem = PendingItemScript.Get( pendingItems[i] );
				pendingItemList.Add( pendingItem );
				AddPendingItem( pendingItem.gameObject, pendingItemIndex );
				pendingItemIndex++;
			}

			int pendingCount = objective.RemainingCount - pendingItems.Count;
			for( int i = 0; i < pendingCount; i++ )
			{
				var pendingItemEmpty = PendingItemEmptyScript.Get();
				pendingItemEmptyList.Add( pendingItemEmpty );
				AddPendingItem( pendingItemEmpty.gameObject, pendingItemIndex );
				pendingItemIndex++;
			}
		}

		/// <summary>
		/// Index i goes to column i%6 and row i/6. x is the slot centre, col*62+23, and y goes
		/// down, -row*62-23-10. For example, index 7 gives x = 85 and y = -95.
		/// </summary>
		private void AddPendingItem( GameObject gameObject, int index )
		{
			RectTransform itemRectTransform = gameObject.GetComponent<RectTransform>();
			itemRectTransform.SetParent( PendingItemsContainer.transform );

			int x = ( index % NUM_COLUMNS ) * ( PENDING_ITEM_WIDTH + PENDING_ITEM_H_PADDING ) + ( PENDING_ITEM_WIDTH / 2 );
			int y = ( ( index / NUM_COLUMNS ) * -1 * ( PENDING_ITEM_HEIGHT + PENDING_ITEM_V_PADDING ) - ( PENDING_ITEM_HEIGHT / 2 ) - PENDING_ITEM_TOP_PADDING );
			itemRectTransform.anchoredPosition = new Vector2 ( x, y );
		}

		public void OnGotoShopClicked()
		{
			if( taskObjective != null )
			{
				Application.SystemServices.GlobalData.GameState.Set( "Design" );

				// A disabled filter is passed as an empty string.
				string filterCategory = taskObjective.ToolData.CategoryEnabled ? taskObjective.ToolData.Category : string.Empty;
				string filterSubcategory = taskObjective.ToolData.SubcategoryEnabled ? taskObjective.ToolData.Subcategory : string.Empty;

				var storeCanvas = Application.SystemServices.SceneResources.UIManager.StoreCanvas.GetWindow () as StoreWindowScript;
				storeCanvas.Open( filterCategory, filterSubcategory, false );

				Application.SystemServices.GlobalData.GameSubState.Set( "Store" );

				var taskCanvas = Application.SystemServices.SceneResources.UIManager.TaskCanvas as TaskCanvasScript;
				taskCanvas.GetWindow().Close(true);
				taskCanvas.MarkTasksAsOld(true);

				// The room is looked up by the parentId given to Get, and the result is kept in
				// the shared static field.
				SpaceController = Application.SystemServices.SystemManager.SpacesManager.Find( parentId ) as SpaceController;
				Vector3 spaceCenter = SpaceController.RenderedSpace.GetWorldCenter();
				Application.SystemServices.SceneResources.WorldCamera.PanTo( spaceCenter, 25.0f, Ease.Linear );
			}
		}

		/// <summary>
		/// Every slot goes back to its own pool before the lists are cleared, so no slot is left
		/// orphaned when the row is reused.
		/// </summary>
		public void Dispose()
		{
			for( int i = 0; i < pendingItemCompleteList.Count; i++ )
			{
				pendingItemCompleteList[i].Dispose();
			}

			for( int i = 0; i < pendingItemList.Count; i++ )
			{
				pendingItemList[i].Dispose();
			}

			for( int i = 0; i < pendingItemEmptyList.Count; i++ )
			{
				pendingItemEmptyList[i].Dispose();
			}

			pendingItemCompleteList.Clear();
			pendingItemList.Clear();
			pendingItemEmptyList.Clear();
			taskObjective = null;
			pool.Return (this);
		}
	}
}
