/*
 * Runs one item tile used both for buying from the store and for placing from storage; a null
 * StorageController marks the buying mode. Initialize fills the title, the quality and the
 * thumbnail fitted to its container. For store tiles it also shows either the set cost panel or
 * the single-item cost panel. ClickHandler then either closes the store and starts placing a new
 * item, or starts placing from storage and closes the storage window. For storage placement, a
 * static handler subscribes to ItemPlacement.ItemPlacedDelegate; when placement finishes it
 * restores the item's state and delivery timer, removes the storage record and selects the placed
 * object.
 */
using System;
using System.Linq;
using Sugar.AbstractObjects.Storages;
using Sugar.AbstractObjects.Timers;
using Sugar.Commands;
using Sugar.Common;
using Sugar.Effects;
using Sugar.Services.Engine;
using Sugar.UI.StoreSet;
using Sugar.UI.Tasks;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty.TextureItem;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Store
{
	#region script

	public class StoreItemScript : MonoBehaviour
	{
		// <data-ui-element, floatValue={}, floatPosition={x-offset, y-offset, z-offset}, isMagicView={true|false}, isUpdateCanvasSize={true|false}>
		public Text Title;
		public TextWrapper RarityText;
		public TextWrapper MultipleCountText;
		public StoreItemQualityContainerScript QualityContainer;
		public RawImage DisplayImage;
		public Button Button;
		public GameObject NonSetContainer;
		public GameObject SetContainer;
		public StoreItemCostContainerScript SetCost;
		public StoreItemCostContainerScript NonSetCost;
		public GameObject ViewSetButton;
		
		public StorageController StorageController;
		
		private ArtAssetObject item;

		/// <summary>
		/// Shared by all tiles, so at most one handler registered through SetItemPlacedHandler is
		/// subscribed at a time; a new one replaces the old.
		/// </summary>
		private static Action<Object2DController> currentItemPlacedHandler;
		
		public static void ClearItemPlacedHandler()
		{
			SetItemPlacedHandler(null);
		}

		private static void SetItemPlacedHandler(Action<Object2DController> newHandler)
		{
			if (currentItemPlacedHandler != null)
			{
				ItemPlacement.ItemPlacedDelegate -= currentItemPlacedHandler; 
			}

			currentItemPlacedHandler = newHandler;

			if (newHandler != null)
			{
				ItemPlacement.ItemPlacedDelegate += newHandler;
			}
		}


		public void Initialize(StorageController storageController, int multipleCount = 0)
		{
			StorageController = storageController;
			
			// A count of 3 shows x3; 0 or 1 hides the label.
			if (multipleCount > 1)
			{
				MultipleCountText.text = "x" + multipleCount;
				MultipleCountText.gameObject.SetActive(true);
			}
			else
				MultipleCountText.gameObject.SetActive(false);
				
				
			// The art asset is looked up by the storage record's name in lower case, so repository
			// keys are expected in lower case.
			ArtAssetObject itemModel = Application.SystemServices.Repositories.ArtAssetObjectRepository[storageController.Name.ToLower()];

			Initialize(itemModel);
		}

		/// <summary>
		/// Passing overrideSet as true shows the single-item cost panel even for items that belong
		/// to a set.
		/// </summary>
		public void Initialize(ArtAssetObject itemModel, bool overrideSet = false)
		{			
			item = itemModel;

			Title.text = itemModel.StoreName;
			QualityContainer.SetQualityLevel(itemModel.Quality);
			
			AtlasTexture atlasTexture = Application.SystemServices.Repositories.TextureRepository.GetTexture(itemModel.ThumbnailFileId);

			float uvWidth = atlasTexture.MaxUV.x - atlasTexture.MinUV.x;
			float uvHeight = atlasTexture.MaxUV.y - atlasTexture.MinUV.y;

			//Pulls the displayImage and sets it to the right size. Mainly being used for figurines because they don't bleed into multiple tiles.
			DisplayImage.texture = atlasTexture.SourceTexture;
			//Gets the uvRect ratios for the displayImage so it can exapand into the perspective tile.
			DisplayImage.uvRect = new Rect(atlasTexture.MinUV.x, atlasTexture.MinUV.y, uvWidth, uvHeight);
				
			RectTransform spriteContainer = (DisplayImage.transform.parent).transform as RectTransform;
			float containerWidth = spriteContainer.rect.width,
				  containerHeight = spriteContainer.rect.height;

			float imageWidth = atlasTexture.AtlasRect.w,
				  imageHeight = atlasTexture.AtlasRect.h;

			string assetType = itemModel.AssetType.ToLower();

			// Walls and floors get a fixed size and offset; every other type is scaled to fit the
			// container while keeping its aspect ratio.
			if (assetType != "wall" && assetType != "floor")
			{
				// figure out the proper width and height for the assets based on the max tile size
				float newImageWidth = imageWidth,
				      newImageHeight = imageHeight,
				      imageRatio = (atlasTexture.AtlasRect.w / Convert.ToSingle(atlasTexture.AtlasRect.h));

				// if the width is too big for the container, set it at the max size and figure out the height
				if (newImageWidth > containerWidth)
				{
					// Width is clamped first and height is checked afterwards, so an image too
					// large in both directions ends up fitting both.
					newImageWidth = containerWidth;
					newImageHeight = (newImageWidth / imageRatio);
				}

				// if the height is too big for the container, set it at the max size and figure out the width
				if (newImageHeight > containerHeight)
				{
					newImageHeight = containerHeight;
					newImageWidth = (newImageHeight * imageRatio);
				}

				// Example: a 150 by 150 container and a 300 by 200 atlas region give ratio 1.5,
				// width 150 and height 100, so xPos is 0 and yPos is 25. Images smaller than the
				// container are not enlarged.
				float xPos = Mathf.Floor((containerWidth / 2) - (newImageWidth / 2)),
					  yPos = Mathf.Floor((containerHeight / 2) - (newImageHeight / 2));

				DisplayImage.rectTransform.anchoredPosition = new Vector2(xPos, yPos);
				DisplayImage.rectTransform.sizeDelta = new Vector2(newImageWidth, newImageHeight);
			}
			else
			{
				// set the height and width  and anchor it to the middle back bottom of the tile
				DisplayImage.rectTransform.anchoredPosition = new Vector2(11, 4); // these are magic numbers for the x, y relative to the national mall tile images because they aren't uniform
				DisplayImage.rectTransform.sizeDelta = new Vector2(130, 130);
			}
			
			int price = itemModel.Price;
			int woodCost = itemModel.WoodNeeded;
			long time = itemModel.DeliveryTime;
			// Only the exact string Standard counts as cash; any other currency value is passed as
			// false.
			bool cash = itemModel.Currency == "Standard";
			bool isSet = !overrideSet && !String.IsNullOrEmpty(itemModel.Set);

			// Storage tiles hide all cost panels and the view-set button, and show only the rarity
			// label, and only for reward items.
			if (StorageController != null)
			{
				NonSetContainer.SetActive(false);
				SetContainer.SetActive(false);
				ViewSetButton.SetActive(false);
				
				//Display the 'rarity' pill if it's a milestone reward
				if (itemModel.AssetType.Equals("reward", StringComparison.OrdinalIgnoreCase))
				{
					RarityText.text = RewardItemUtil.GetRarityLabel(itemModel.QuestReward.Rarity);
					RarityText.SetColor(RewardItemUtil.GetRarityColor(itemModel.QuestReward.Rarity));
					RarityText.gameObject.SetActive(true);
				}
				else
				{
					RarityText.gameObject.SetActive(false);
				}
			}
			else if (isSet)
			{
				// Set items show the set cost panel and the view-set button; ViewSetClickHandler
				// opens the set canvas for this item.
				SetCost.InitializeValues(price, woodCost, time, cash);
				
				NonSetContainer.SetActive(false);
				SetContainer.SetActive(true);
				ViewSetButton.SetActive(true);
			}
			else
			{
				NonSetCost.InitializeValues(price, woodCost, time, cash);
				
				NonSetContainer.SetActive(true);
				SetContainer.SetActive(false);
				ViewSetButton.SetActive(false);
			}
			

			gameObject.name = itemModel.StoreName;
		}

		/// <summary>
		/// A null StorageController marks a store tile, so a click buys; otherwise the item is
		/// placed from storage and the storage window closes.
		/// </summary>
		public void ClickHandler()
		{
			if (StorageController == null)
			{
				PurchaseClickHandler();
			}
			else
			{
				Place();
				
				Application.SystemServices.SceneResources.UIManager.StorageCanvas.GetWindow().Close();
			}
		}
		
		private void PurchaseClickHandler()
		{
			// The store window closes before placement starts.
			Application.SystemServices.SceneResources.UIManager.StoreCanvas.GetWindow().Close();

			// For walls, windows, doors and floor or wall asset types, a pending room objective is
			// highlighted and then cleared, so it is used once.
			if ( item.Wall || item.Window || item.Door
				|| item.AssetType.ToLower() == "floor" || item.AssetType.ToLower() == "wall" ) {
					if ( RoomObjectiveScript.SpaceController != null ) {
						RoomObjectiveScript.SpaceController.Highlight();
						RoomObjectiveScript.SpaceController = null;
					}
			}

			ItemPlacement.Place(item, null, false, true);
		}

		public void ViewSetClickHandler()
		{
			StoreSetCanvasScript setCanvas = Application.SystemServices.SceneResources.UIManager.StoreSetCanvas as StoreSetCanvasScript;
			setCanvas.LoadSet(item);
			setCanvas.GetWindow().Open();
		}

		public void Place()
		{
			bool success = true;
			// Store purchases count as successful; from storage, success is the record's
			// TaskConsumed flag.
			if (StorageController != null)
			{
				success = StorageController.TaskConsumed;
			}
			
			// Subscribing replaces any handler left by an earlier tile.
			SetItemPlacedHandler(ItemPlacedHandler);
			
			ItemPlacement.Place(item, null, true, success);
		}

		/// <summary>
		/// Replaces the item's delivery timer from the storage record. The old timer is stopped,
		/// removed from the timer manager and its command's handlers are cleared, so it can no
		/// longer call back into the item.
		/// </summary>
		private void SetTimeRemaining(ItemController itemController, StorageController storageController)
		{
			ITimerManager timerManager = Application.SystemServices.SystemManager.TimerManager;

			if (itemController.DeliveryTimer != null)
			{
				itemController.DeliveryTimer.Set("Stop");
				timerManager.Remove(itemController.DeliveryTimer);
				itemController.DeliveryTimerExpiredCommand.ClearHandlers();
			}

			itemController.DeliveryTimerExpiredCommand = new TimerCommand();

			// Items still in delivery get a started timer with the remaining time and the stored
			// time; any other state gets a zero-length timer created as Expired.
			if (storageController.ItemState == "Delivery")
			{
				itemController.DeliveryTimerExpiredCommand.AddHandler(itemController.DeliveryTimerExpiredHandler);

				long deliveryTime = storageController.TimeRemaining;
				// Read from the field, which is the same controller that ItemPlacedHandler passes
				// in.
				long storedTime = StorageController.StoredTime;

				itemController.DeliveryTimer = timerManager.CreateTimer(deliveryTime, itemController.DeliveryTimerExpiredCommand, storedTime, "Start");
				itemController.DeliveryTimer.Set("Start");
				itemController.DeliveryTimer.Start();

			}
			else
			{
				itemController.DeliveryTimer = timerManager.CreateTimer(0, itemController.DeliveryTimerExpiredCommand, "Expired");
			}
		}
	
		/// <summary>
		/// Runs once per storage placement and expects StorageController to be set, as it is on the
		/// ClickHandler path.
		/// </summary>
		private void ItemPlacedHandler(Object2DController object2D)
		{
			// Unsubscribes itself first so that placing another item later does not run this
			// handler again.
			ItemPlacement.ItemPlacedDelegate -= ItemPlacedHandler;
			
			Global gd = Application.SystemServices.GlobalData;
			int prestigeAmount = 0;
			
			// Prestige is decided from the state the placed object has before the storage state is
			// applied below, and only for Normal.
			if (object2D.State.Current == "Normal")
			{
				prestigeAmount = gd.ConvertQualityToPrestige(item.Quality);
			}

			ItemController itemObject = object2D as ItemController;
			if (itemObject != null)
			{
				if (!StorageController.QuestReward)
				{
					// Non-reward items take back the state they had in storage, such as Delivery,
					// together with the matching timer.
					itemObject.State.Set(StorageController.ItemState);


					SetTimeRemaining(itemObject, StorageController);


					// Only Delivery or Accept items are checked against future tasks.
					if (object2D.State.Current == "Delivery" || object2D.State.Current == "Accept") {
						Application.SystemServices.SystemManager.TasksManager.CheckForFutureTaskCompletion(itemObject);
					}
				}
				else
				{
					// Quest rewards are always set to Normal.
					itemObject.State.Set("Normal");						
					
				}
				

				if (prestigeAmount > 0)
				{
					EffectsManager em = Application.SystemServices.SystemManager.EffectsManager;
					em.Float(em.PrestigeFloater, prestigeAmount, object2D.RenderedItem, 0, false);
				}
			}

			
			
			if (object2D is TextureItemController)
			{
				// Placing a texture item sends every texture controller still marked
				// PendingTexture back to storage.
				foreach (TextureItemController controller in Application.SystemServices.SystemManager.TextureItemManager.Controllers.Where(x=>x.PendingTexture))
				{
					Utility.SendToStorage(controller);
				}
			}
			
			// The storage record is destroyed only after its data has been applied to the placed
			// object.
			Application.SystemServices.SystemManager.StorageManager.Destroy(StorageController);
			
			// Texture items return the game to the NotSet sub-state; other objects become the
			// selected item.
			if (object2D is TextureItemController) 
			{
				gd.GameSubState.Set("NotSet");
			}
			else 
			{	
				gd.SetSelectedItem(object2D);
			}

			Application.SystemServices.GlobalData.RestoreWallState();
		}

		public void PlayButtonSound()
		{
			Application.SystemServices.AudioManager.PlayButtonSound();
		}
	}

	#endregion
}
