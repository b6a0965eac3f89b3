/*
 * Owns the game's UI canvases under one root object and hands them out by type. Create builds one
 * instance per type by reflection on the type's static Create(layer, sortingOrder) and caches it,
 * while GetCanvas and ReturnCanvas recycle instances through per-type pools. A queued canvas takes
 * a pooled instance and opens its window at once when no queued window is open; otherwise it waits
 * in a queue that WindowClosed drains in arrival order. Each property below calls one of these, so
 * a read may create a canvas or open or enqueue a window. Close shuts queued and cached windows.
 */
using Sugar.Common;
using Sugar.Dialogs;
using Sugar.UI.Camps;
using Sugar.UI.ContextualItemPanel;
using Sugar.UI.ContextualMessage;
using Sugar.UI.CofferLevelUp;
using Sugar.UI.Dialogs;
using Sugar.UI.EverythingOk;
using Sugar.UI.HudCamera;
using Sugar.UI.HudMain;
using Sugar.UI.HudVisiting;
using Sugar.UI.Tasks;
using Sugar.UI.Plots;
using Sugar.UI.Quests;
using Sugar.UI.QuestComplete;
using Sugar.UI.RedeemQuest;
using Sugar.UI.InsufficientResources;
using Sugar.UI.ItemStored;
using Sugar.UI.LoadingScreen;
using Sugar.UI.MasterUUID;
using Sugar.UI.MessageBox;
using Sugar.UI.RemoveTerrainItem;
using Sugar.UI.RushQuest;
using Sugar.UI.SellConfirmation;
using Sugar.UI.Settings;
using Sugar.UI.Storage;
using Sugar.UI.Store;
using Sugar.UI.StoreSet;
using Sugar.UI.DailyRewards;
using Sugar.UI.IAPStore;
using Sugar.UI.Upgrade;
using Sugar.UI.LevelUp;
using Sugar.UI.TaskComplete;
using Sugar.UI.SelectRoom;
using Sugar.WorldObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sugar.UI.MyKingdom;
using UnityEngine;

namespace Sugar.UI
{
  public class UIManager
  {
    /// <summary>
    /// Root of all UI built here; canvases from CreateCanvas and GetCanvas are parented to it.
    /// </summary>
    private readonly GameObject uiContainer;
    /// <summary>
    /// Parent for canvases handed back through ReturnCanvas while they wait in canvasPool.
    /// </summary>
    private readonly GameObject canvasPoolContainer;
    /// <summary>
    /// Set inactive in the constructor, so anything parented to it stays hidden.
    /// </summary>
    private readonly GameObject uiPoolContainer;
    /// <summary>
    /// The single queued window currently open, or null when none is; WindowClosed moves this to
    /// the next queued canvas.
    /// </summary>
    private IWindow currentQueuedWindow;

    /// <summary>
    /// One canvas per type, added by Create and removed by Destroy; pooled and queued canvases are
    /// never added, so Find and the main loop of Close do not see them.
    /// </summary>
    internal readonly Dictionary<Type, ICanvas> canvases = new Dictionary<Type, ICanvas> ();
    /// <summary>
    /// Queued canvases waiting for currentQueuedWindow to close, first in first out; the open one
    /// is not in this queue.
    /// </summary>
    private readonly Queue<ICanvas> queuedCanvases = new Queue<ICanvas> ();
    /// <summary>
    /// Per-type queues of returned canvases, filled by ReturnCanvas and drained by GetCanvas;
    /// either method creates a type's queue on first use.
    /// </summary>
    private Dictionary<Type, Queue<ICanvas>> canvasPool = new Dictionary<Type, Queue<ICanvas>> ();

    /// <summary>
    /// True only when nothing is waiting and no queued window is open.
    /// </summary>
    public bool IsQueuedCanvasEmpty { get { return queuedCanvases.Count == 0 && currentQueuedWindow == null; } }

    public GameObject UIContainer { get { return uiContainer; } }

    public GameObject UIPoolContainer { get { return uiPoolContainer; } }

    public IPoolScript BlockingScreenPool { get; private set; }

    #region Indicator Canvas
    /// <summary>
    /// The first read creates and caches the indicator canvas; later reads return the same
    /// instance.
    /// </summary>
    public ICanvas IndicatorCanvas
    {
      get
      {
        return Create<IndicatorCanvasScript> ("Indicator");
      }
    }
    #endregion

    #region Hud Build Canvas
    public ICanvas HudBuildCanvas
    {
      get
      {
        return Create<HudBuildCanvasScript> ("HUD");
      }
    }
    #endregion

    #region Hud Design Canvas
    public ICanvas HudDesignCanvas
    {
      get
      {
        return Create<HudDesignCanvasScript> ("HUD");
      }
    }
    #endregion

    #region Hud Main Canvas
    public ICanvas HudMainCanvas
    {
      get
      {
        return Create<HudMainCanvasScript> ("HUD");
      }
    }
    #endregion

    #region Hud Visiting Canvas
    public ICanvas HudVisitingCanvas
    {
      get
      {
        return Create<HudVisitingCanvasScript> ("HUD");
      }
    }
    #endregion

    #region Hud Camera Canvas
    public ICanvas HudCameraCanvas
    {
      get
      {
        return Create<HudCameraCanvasScript> ("HUD");
      }
    }
    #endregion

    #region Room Construction Canvas
    public ICanvas RoomConstructionCanvas
    {
      get
      {
        return Create<RoomConstructionCanvasScript> ("HUD");
      }
    }
    #endregion

    #region Slideout Panel Canvas
    public ICanvas SlideoutPanelCanvas
    {
      get
      {
        return Create<SlideoutPanelCanvasScript>("HUD");
      }
    }
    #endregion

    #region Share Snapshot Canvas
    public ICanvas ShareSnapshotCanvas
    {
      get
      {
        // Offset 5 gives a higher sorting order than the Menu canvases here, which use offset 0 or
        // 1.
        return Create<ShareSnapshotCanvasScript> ("Menu", 5);
      }
    }
    #endregion

    #region FB Complete Canvas
    public ICanvas FacebookCompleteCanvas
    {
      get { return Create<FacebookCompleteCanvasScript> ("Menu", 5); }
    }
    #endregion

    #region Hud Design Cancel Canvas
    public ICanvas HudDesignCancelCanvas
    {
      get
      {
        return Create<HudDesignCancelCanvasScript> ("HUD");
      }
    }
    #endregion

    #region Texture Buy Cancel Canvas
    public ICanvas TextureBuyCancelCanvas
    {
      get
      {
        return Create<TextureBuyCancelCanvasScript>("HUD");
      }
    }
    #endregion

    #region Texture Sell/Storage Canvas
    public ICanvas TextureSellStorageCanvas
    {
      get { return Create<TextureSellStorageCanvasScript> ("HUD"); }
    }
    #endregion

    #region Contextual Message Canvas

    public ICanvas ContextualMessageCanvas
    {
      get { return Create<ContextualMessageCanvasScript> ("HUD"); }
    }
    #endregion

    #region Rooms Canvas
    public ICanvas RoomsCanvas
    {
      get { return Create<SelectRoomCanvasScript> ("Menu"); }
    }
    #endregion

    #region Storage Canvas
    public ICanvas StorageCanvas
    {
      get { return Create<StorageCanvasScript> ("Menu"); }
    }
    #endregion

    #region Store Canvas
    public ICanvas StoreCanvas
    {
      get { return Create<StoreCanvasScript> ("Menu"); }
    }
    #endregion

    #region Task Canvas
    public ICanvas TaskCanvas
    {
      get { return Create<TaskCanvasScript> ("Menu"); }
    }
    #endregion

    #region Knight Canvas
    public ICanvas KnightCanvas
    {
      get { return Create<KnightCanvasHelper> ("Menu"); }
    }
    #endregion

    #region Merchant Canvas
    public ICanvas MerchantCanvas
    {
      get { return Create<MerchantCanvasHelper> ("Menu"); }
    }
    #endregion

    #region My Kingdom Canvas
    public ICanvas MyKingdomCanvas
    {
      get { return Create<MyKingdomCanvasScript> ("Menu"); }
    }
    #endregion

    #region Store Set Canvas
    public ICanvas StoreSetCanvas
    {
      get { return Create<StoreSetCanvasScript> ("Menu", 1); }
    }
    #endregion

    #region Settings Canvas
    public ICanvas SettingsCanvas
    {
      get { return Create<SettingsCanvasScript> ("Menu", 1); }
    }
    #endregion

    #region Delete Room Confirmation Canvas
    public ICanvas DeleteRoomConfirmationCanvas
    {
      get { return Create<DeleteRoomConfirmationCanvasScript>("Alert"); }
    }

    #endregion Delete Room Confirmation Canvas

    #region Cannot Delete Room Instance Canvas

    public ICanvas CannotDeleteRoomInstanceCanvas
    {
      get { return Create<CannotDeleteRoomInstanceCanvasScript> ("Alert"); }
    }
    #endregion

    #region Message Box Canvas

    /// <summary>
    /// Unlike the Create-based properties, each read takes a pooled or new canvas and opens or
    /// enqueues its window, so read it once per message and keep the result.
    /// </summary>
    public ICanvas MessageBoxCanvas
    {
      get { return CreateQueuedCanvas<MessageBoxCanvasScript> ("Alert"); }
    }

    #endregion

    #region Command Canvas

    public ICanvas CommandCanvas
    {
      get { return CreateQueuedCanvas<CommandCanvasScript> ("Alert"); }
    }

    #endregion

    #region Plot Unlock Canvas
    public ICanvas PlotUnlockCanvas
    {
      get { return Create<PlotUnlockCanvasScript> ("Alert"); }
    }
    #endregion

    #region Plot Constrained Canvas

    public ICanvas PlotLevelConstrainedCanvas
    {
      get { return Create<PlotLevelConstrainedCanvasScript> ("Alert"); }
    }
    public ICanvas PlotLocationConstrainedCanvas
    {
      get { return Create<PlotLocationConstrainedCanvasScript> ("Alert"); }
    }
    #endregion

    #region Coffer Level Up Canvas
    public ICanvas CofferLevelUpCanvas
    {
      get { return Create<CofferLevelUpCanvasScript> ("Alert"); }
    }
    #endregion

    #region Task Complete Canvas
    public ICanvas TaskCompleteCanvas
    {
      get { return CreateQueuedCanvas<TaskCompleteCanvasScript> ("Alert"); }
    }
    #endregion

    #region Quest Complete Canvas
    public ICanvas QuestCompleteCanvas
    {
      get { return CreateQueuedCanvas<QuestCompleteCanvasScript>("Alert"); }
    }
    #endregion

    #region Plot Unlocked Banner Canvas

    public ICanvas PlotUnlockedBannerCanvas
    {
      get { return CreateQueuedCanvas<PlotUnlockedBannerCanvasScript> ("Alert"); }
    }
    #endregion

    #region Level Up Canvas

    public ICanvas LevelUpCanvas
    {
      get
      {
        var levelUpCanvas = CreateQueuedCanvas<LevelUpCanvasScript> ("Alert");
        //There are places in code where DialogManager checks if any queued windows are open to determine If it can open the next requested dialog
        //The LevelUpCanvas is queued so that it is displayed AFTER dialog prompts.
        return levelUpCanvas;
      }
    }

    #endregion

    #region Push Notification Canvas

    public ICanvas PushNotificationCanvas
    {
      get { return CreateQueuedCanvas<PushNotificationCanvasScript> ("Alert"); }
    }
    #endregion

    #region Rush Terrain Item Removal Canvas
    public ICanvas RushTerrainItemRemovalCanvas
    {
      get { return Create<RushTerrainItemRemovalCanvasScript> ("Alert"); }
    }
    #endregion

    #region Camp Locked Canvas

    public ICanvas CampLockedCanvas
    {
      get { return Create<CampLockedCanvasScript> ("Alert"); }
    }
    #endregion

    #region Build mode locked Canvas
    public ICanvas BuildModeLockedCanvas
    {
      get {return Create<BuildModeLockedCanvasScript> ("Alert");}
    }
    #endregion
    #region Redeem Trade Route Canvas

    public ICanvas RedeemTradeRouteCanvas
    {
      get { return Create<RedeemTradeRouteHelper> ("Alert"); }
    }
    #endregion

    #region Redeem Knight No Item Canvas

    public ICanvas RedeemKnightNoItemCanvas
    {
      get { return Create<RedeemKnightNoItemHelper> ("Alert"); }
    }

    #endregion

    #region Redeem Knight Item Canvas (knight with item info & plea is complete)

    public ICanvas RedeemKnightItemCanvas
    {
      get { return Create<RedeemKnightItemHelper> ("Alert"); }
    }

    #endregion

    #region Item Stored Canvas

    public ICanvas ItemStoredCanvas
    {
      get { return Create<ItemStoredCanvasScript> ("Alert", 1); }
    }

    #endregion

    #region Hire Knight Canvas

    public ICanvas HireKnightCanvas
    {
      get { return Create<HireKnightCanvasScript> ("Alert"); }
    }

    #endregion

    #region Hire Merchant Canvas

    public ICanvas HireMerchantCanvas
    {
      get { return Create<HireMerchantCanvasScript> ("Alert"); }
    }

    #endregion

    #region Rush Quest Canvas

    public ICanvas RushQuestCanvas
    {
      get { return Create<RushQuestCanvasScript> ("Alert"); }
    }

    #endregion

    #region Sell Confirmation Canvas

    public ICanvas SellConfirmationCanvas
    {
      get { return Create<SellConfirmationCanvasScript> ("Alert"); }
    }

    #endregion

    #region Trade Route Complete Canvas

    public ICanvas TradeRouteCompleteCanvas
    {
      get { return Create<TradeRouteCompleteCanvasScript> ("HUD"); }
    }

    #endregion

    #region Game Center Canvas

    public ICanvas GameCenterCanvas
    {
      get { return Create<GameCenterCanvasScript> ("Loading", 1); }
    }

    #endregion

    #region Insufficient Adventurers Canvas

    public ICanvas InsufficientAdventurersCanvas
    {
      get { return Create<InsufficientAdventurersCanvasScript> ("Alert"); }
    }

    #endregion

    #region Contextual Crafting Canvas

    public ICanvas ContextualCraftingCanvas
    {
      get { return Create<ContextualCraftingCanvasScript> ("Alert"); }
    }

    #endregion

    #region InsufficientResourcesCanvas

    public ICanvas InsufficientResourcesCanvas
    {
      get { return Create<InsufficientResourcesCanvasScript> ("Alert", 1); }
    }

    #endregion

    #region InsufficientGoldCanvas

    public ICanvas InsufficientGoldCanvas
    {
      get { return Create<InsufficientGoldCanvasScript> ("Alert", 1); }
    }

    #endregion

    #region Invite Friends Canvas
    public ICanvas InviteFriendsCanvas
    {
      get { return Create<InviteFriendsCanvasScript> ("Alert"); }
    }
    #endregion

    #region VideoNotAvailableCanvas
    public ICanvas VideoNotAvailableCanvas
    {
      get { return Create<VideoNotAvailableCanvasScript> ("Alert", 2); }
    }
    #endregion

    #region ClearPlotCanvas
    public ICanvas ClearPlotCanvas
    {
      get { return CreateQueuedCanvas<ClearPlotCanvasScript>("Alert"); }
    }
    #endregion

    #region QueuedDialogCanvas
    public ICanvas QueuedDialogCanvas
    {
      // Only canvases of this type are listed by GetPendingDialogNames, through their DialogName.
      get { return CreateQueuedCanvas<DialogCanvasScript> ("Dialog"); }
    }
    #endregion

    #region IAP Store Canvas
    public ICanvas IAPStoreCanvas
    {
      get { return Create<IAPStoreCanvasScript> ("IAP"); }
    }
    #endregion

    #region NativeXRewardCanvas
    public ICanvas NativeXRewardCanvas
    {
      get { return Create<NativeXRewardCanvasScript>("IAP", 1); }
    }
    #endregion
    
    #region IAP Reward Canvas
    public ICanvas IAPRewardCanvas
    {
      get { return CreateQueuedCanvas<IAPRewardCanvasScript>("IAP", 1); }
    }
    #endregion

    #region Starter Reward Canvas
    public ICanvas StarterRewardCanvas
    {
      get { return CreateQueuedCanvas<StarterRewardCanvasScript>("IAP", 1); }
    }
    #endregion

    #region ItemBundle Reward Canvas
    public ICanvas ItemBundleRewardCanvas
    {
      get { return CreateQueuedCanvas<ItemBundleRewardCanvasScript>("IAP", 1); }
    }
    #endregion

    #region Daily Rewards
    public ICanvas DailyRewardsCanvas
    {
      get { return Create<DailyRewardsCanvasScript>("DailyRewards", 1); }
    }
    #endregion
    
    #region Loading Screen Canvas
    public ICanvas LoadingScreenCanvas
    {
      get { return Create<LoadingScreenCanvasScript> ("Loading"); }
    }
    #endregion

    #region TermsOfServiceCanvas
    public ICanvas TermsOfServiceCanvas
    {
      get { return Create<TermsOfServiceCanvasScript> ("Loading", 1); }
    }
    #endregion

    #region GC Login Canvases
    public ICanvas MasterUUIDFirstAlertCanvas
    {
      get { return Create<MasterUUIDFirstAlertCanvasScript> ("Loading", 1); }
    }

    public ICanvas EverythingOkCanvas
    {
      get { return Create<EverythingOkCanvasScript> ("Loading", 1); }
    }

    public ICanvas MasterUUIDSecondAlertCanvas
    {
      get { return Create<MasterUUIDSecondAlertCanvasScript> ("Loading", 1); }
    }
    #endregion

    #region VisitingFailedCanvas
    public ICanvas VisitingFailedCanvas
    {
      get { return Create<VisitingFailedCanvasScript> ("Loading", 1); }
    }


    public ICanvas UpgradeCanvas
    {
      get { return Create<UpgradeCanvasScript>("Loading", 2); }
    }
    #endregion

    #region NoCastlesFoundCanvas
    public ICanvas NoCastlesFoundCanvas
    {
      get { return Create<NoCastlesFoundCanvasScript> ("Loading", 2); }
    }
    #endregion

    #region No Internet Connection Canvas
    public ICanvas NoInternetConnectionCanvas
    {
      get
      {
        return Create<NoInternetConnectionCanvasScript>("Loading", 5);
      }
    }
    #endregion

    #region Enter Background Prompt Canvas
    public ICanvas EnterBackgroundPromptCanvas
    {
      get
      {
        // Offset 6 is the largest used by these properties, so this prompt gets the highest
        // sorting order produced here.
        return Create<EnterBackgroundPromptCanvasScript>("Loading", 6);
      }
    }
    #endregion

    public UIManager(Camera UICamera)
    {
      // Builds the UI root, instantiates the blocking screen pool prefab beneath it and adds the
      // two pool containers; no canvas is created here.
      uiContainer = new GameObject ("UI");
      uiContainer.transform.position = Vector3.zero;

      GameObject blockScreen = UnityEngine.Object.Instantiate (UnityEngine.Resources.Load ("UI/BlockingScreen/BlockingScreenPool")) as GameObject;
      blockScreen.transform.SetParent (uiContainer.transform);

      canvasPoolContainer = new GameObject ("CanvasPool");
      canvasPoolContainer.transform.SetParent (uiContainer.transform);

      uiPoolContainer = new GameObject ("UIPoolContainer");
      uiPoolContainer.transform.SetParent (uiContainer.transform);
      uiPoolContainer.SetActive (false);

      // Set Blocking screen pool
      var blockingScreenCanvas = blockScreen.GetComponent<Canvas> ();
      // The blocking screen canvas renders through the given UI camera, one unit in front of it.
      blockingScreenCanvas.worldCamera = UICamera;
      blockingScreenCanvas.planeDistance = 1f;
      BlockingScreenPool = blockScreen.GetComponent<PoolScript> ();
    }

    /// <summary>
    /// Creates that specified canvas on layer
    /// </summary>
    /// <typeparam name="TCanvas">The 1st type parameter.</typeparam>
    public ICanvas Create<TCanvas> (string layer, int orderOffset = 0)
    {
      // The sorting order is Constants.BASE_LAYER_ORDER (5) plus the offset, so an offset of 2
      // gives order 7.
      var sortingOrder = Constants.BASE_LAYER_ORDER + orderOffset;
      // The cache key is typeof(TCanvas), so layer and orderOffset take effect only on the first
      // call; a later call with another layer returns the cached canvas unchanged.
      if (!canvases.ContainsKey(typeof(TCanvas)))
      {
        var canvas = CreateCanvas<TCanvas> (layer, sortingOrder);
        canvases.Add (typeof(TCanvas), canvas);
      }
      //Else this canvas should be using the Get/ReturnCanvas so, we should not use the standard Create method.  Create is a singleton and should only ever be one instance created.
      return canvases [typeof (TCanvas)];
    }

    private ICanvas CreateCanvas<TCanvas>(string layer, int sortingOrder)
    {
      // Calls the public static Create(string, int) of TCanvas through reflection, with a null
      // target since the method is static. If TCanvas has no such method, GetMethod returns null
      // and Invoke throws; a result that is not a BaseCanvas makes the cast throw.
      var createMethodInfo = typeof (TCanvas).GetMethod ("Create");
      var parms = new object[] {layer, sortingOrder};
      BaseCanvas canvas = (BaseCanvas) createMethodInfo.Invoke (null, parms);
      // Passing true for worldPositionStays keeps the canvas's world placement when it moves under
      // uiContainer.
      canvas.GetGameObject().transform.SetParent(uiContainer.transform, true);
      return canvas;
    }
    
    /// <summary>
    /// Creates alert canvas that will be queued and open after all other windows have been closed.
    /// </summary>
    /// <typeparam name="TCanvas">The 1st type parameter.</typeparam>
    private ICanvas CreateQueuedCanvas<TCanvas>(string layer, int orderOffset = 0)
    {
      // GetCanvas yields a separate instance on each call, so every queued request has its own
      // canvas, even for the same type.
      ICanvas canvas = GetCanvas<TCanvas>(layer, orderOffset);

      // Example: three calls in a row while nothing is queued: the first opens at once and becomes
      // currentQueuedWindow, and the next two are enqueued, opening one by one as WindowClosed
      // reports each close.
      if (currentQueuedWindow == null)
      {
        currentQueuedWindow = canvas.GetWindow();
        currentQueuedWindow.Open(true);
      }
      else
      {
        //When landing in loading as a visitor while preloading we want one queued alert dialog to open after loading, regardless of what more are opened with completion handlers
        if (Application.SystemServices.GlobalData.GameState.Current != "Loading" || 
            Application.SystemServices.GlobalData.GameSubState.Current != "Preloading")
        {
          // In Loading/Preloading the canvas is neither opened nor enqueued, yet it is still
          // returned to the caller.
          queuedCanvases.Enqueue(canvas);
        }
      }

      return canvas;
    }

    /// <summary>
    /// Returns a pooled canvas of this type if one was handed back earlier, or else builds a new
    /// one. Either way it is not registered in canvases, and it returns to the pool only through
    /// ReturnCanvas with the same type argument.
    /// </summary>
    public ICanvas GetCanvas<TCanvas>(string layer, int orderOffset = 0)
    {
      ICanvas canvas;
      var sortingOrder = Constants.BASE_LAYER_ORDER + orderOffset;
      
      if (!canvasPool.ContainsKey (typeof(TCanvas)))
      {
        canvasPool.Add(typeof(TCanvas), new Queue<ICanvas>());
      }

      Queue<ICanvas> queue = canvasPool [typeof(TCanvas)];

      if (queue.Count > 0)
      {
        canvas = queue.Dequeue();

        BaseCanvas baseCanvas = canvas as BaseCanvas;

        // A pooled canvas may have served another layer or offset before, so both are set again,
        // and it is moved back out of canvasPoolContainer.
        baseCanvas.SetLayer (layer, sortingOrder);
        baseCanvas.gameObject.transform.SetParent(uiContainer.transform);
      }
      else
      {
        canvas = CreateCanvas<TCanvas> (layer, sortingOrder);
      }

      return canvas;
    }

    public void ReturnCanvas<TCanvas> (ICanvas canvas)
    {
      // Deactivates the canvas and parks it under canvasPoolContainer. The pool key is TCanvas,
      // not the runtime type, so a different type argument puts it in another type's queue.
      var canvasGameObject = canvas.GetGameObject();
      canvasGameObject.SetActive (false);
      canvasGameObject.gameObject.transform.SetParent(canvasPoolContainer.transform);

      if (!canvasPool.ContainsKey (typeof(TCanvas)))
      {
        canvasPool.Add(typeof(TCanvas), new Queue<ICanvas>());
      }

      Queue<ICanvas> queue = canvasPool [typeof(TCanvas)];
      queue.Enqueue(canvas);
    }

    public void Destroy(ICanvas c)
    {
      // Removes the cache entry keyed by the canvas's runtime type, which matches only when that
      // type is the TCanvas it was created under. A canvas sitting in canvasPool or queuedCanvases
      // stays listed there, and the next read of a matching property builds a fresh canvas.
      canvases.Remove (c.GetType ());
      c.ClearHandlers();
      UnityEngine.Object.Destroy (c.GetGameObject());
    }

    public void RemoveParentedWindows(IRenderedObject parentRenderedObject)
    {
      // Reading IndicatorCanvas creates it if it does not exist yet; then every indicator control
      // bound to this rendered object is removed and destroyed.
      var indicatorCanvas = IndicatorCanvas as IndicatorCanvasScript;
      indicatorCanvas.Remove(parentRenderedObject);
    }

    public ICanvas Find(string name)
    {
      // Ordinal prefix match on the GameObject names of cached canvases only; Dictionary order is
      // not defined, so with two matching names either may come back. Null when none matches.
      ICanvas canvas = canvases.Values.FirstOrDefault (x => ((BaseCanvas) x).name.StartsWith (name, StringComparison.Ordinal));
      return canvas;
    }

    public void WindowClosed(IWindow window)
    {
      // Only the current queued window advances the queue; closes of any other window are ignored
      // here. The next canvas opens with Open(true) and becomes current; otherwise the slot is
      // cleared, so the next CreateQueuedCanvas opens its window at once.
      if (window == currentQueuedWindow)
      {
        if (queuedCanvases.Count > 0)
        {
          var nextCanvas = queuedCanvases.Dequeue ();
          currentQueuedWindow = nextCanvas.GetWindow();
          currentQueuedWindow.Open (true);
        }
        else
        {
          currentQueuedWindow = null;
        }
      }
    }

    public IWindow GetCurrentQueuedWindow ()
    {
      return currentQueuedWindow;
    }
    public List<ICanvas> GetQueuedCanvases()
    {
      // A copy in queue order, without the currently open queued window.
      return queuedCanvases.ToList ();
    }

    /// <summary>
    /// This method will gather a list of all currently queued dialogs including the current queued 
    /// dialog window, then it will create a comma separate list of the names of those dialogs.
    /// </summary>
    /// <returns>String containing a comma separated list of all current queued dialogs.</returns>
    public string GetPendingDialogNames()
    {
      var dialogsPending = new List<string>();
      // The first name comes from DialogManager's current dialog, not from currentQueuedWindow;
      // then each queued DialogCanvasScript adds its DialogName in queue order, and other queued
      // canvas types are skipped.
      Dialog currentWindowAsDialog = Application.SystemServices.SystemManager.DialogManager.CurrentDialog;
      if (currentWindowAsDialog != null)
      {
        dialogsPending.Add(currentWindowAsDialog.Name);
      }
      foreach (var canvas in queuedCanvases.OfType<DialogCanvasScript>())
      {
        dialogsPending.Add(canvas.DialogName);
      }
      var stringBuilder = new StringBuilder();
      // Example: current dialog A with queued dialogs B and C gives "A,B,C"; with nothing pending
      // the result is an empty string.
      var shouldAppendComma = false;
      // create a comma separated list of dialog's currently pending
      foreach (string dialog in dialogsPending)
      {
        if (shouldAppendComma)
        {
          stringBuilder.Append(",");
        }
        stringBuilder.Append(dialog);
        shouldAppendComma = true;
      }

      return stringBuilder.ToString();

    }

    public void LoadPendingDialogs(string names)
    {
      // Inverse of GetPendingDialogNames: each comma-separated name is shown through DialogManager
      // with false as the second argument; null or empty input shows nothing.
      if (!string.IsNullOrEmpty(names)) 
        {
          foreach (string name in names.Split(',')) 
            {
              Application.SystemServices.SystemManager.DialogManager.Show (name, false);
            }
        }
    }

    public void Close()
    {
      // The queue is copied and cleared before closing, so if a close leads to WindowClosed, it
      // finds nothing to open next.
      var queuedCanvasClosers = queuedCanvases.ToList();
      queuedCanvases.Clear();
      foreach (var iCanvas in queuedCanvasClosers)
      {
        iCanvas.GetWindow().Close(false);
      }

      foreach (KeyValuePair<Type, ICanvas> kvp in canvases)
      {
        // Indicators must remain open when the game goes inactive.
        // So windows without parentChild relationships that need to stay open need 
        // to be added here by type.
        if (!(kvp.Value is IndicatorCanvasScript) &&
            !(kvp.Value is LoadingScreenCanvasScript) &&
            !(kvp.Value is VisitingFailedCanvasScript))
        {
          kvp.Value.GetWindow ().Close (false);
        }
      }
      
      // Closed last; currentQueuedWindow is not reset here, and only WindowClosed clears it.
      if (currentQueuedWindow != null)
      {
        currentQueuedWindow.Close (false);
      }
    }

    public void CreateIndicatorCanvas()
    {
      // Reading IndicatorCanvas creates the canvas on first use; its window is then opened with
      // false.
      var indicatorCanvas = IndicatorCanvas as IndicatorCanvasScript;
      indicatorCanvas.GetWindow().Open(false);
    }
  }
}
