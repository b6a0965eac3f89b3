/*
 * Builds and runs the store screen. Create instantiates the canvas prefab, hooks world-camera
 * switching into the window's open and close callbacks, and makes one category button per layout
 * category in Order sequence. Selecting a category hides the subcategory strips of all other
 * categories. It builds that category's own horizontal strip the first time and caches it.
 * Selecting a subcategory hands its items to ItemList with a saved scroll position, keyed by
 * category name plus subcategory name. SelectCategory must set LastCategoryName before
 * SelectSubcategory runs, because the key and the repeat check use it rather than the
 * subcategory's own category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Sugar.Enums;
using Sugar.Services.Engine;
using Sugar.UI.Tasks;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Store
{
	#region canvas

	public class StoreCanvasScript : BaseCanvas, IStoreCanvas
	{
		// <data-ui-element, floatValue={}, floatPosition={x-offset, y-offset, z-offset}, isMagicView={true|false}, isUpdateCanvasSize={true|false}>
		private const float subcategoryListBorder = (20f) * 4;

		public Text StandardBalance;
		public Text PremiumBalance;
		public Text WoodBalance;
		public GameObject CategoryContainer;
		public GameObject SubcategoryList;
		public ScrollRect SubcategoryScrollRect;
		public StoreItemListScript ItemList;
		public GameObject TutorialHeaderScreen;
		public GameObject TutorialMainScreen;

		public List<StoreCategoryScript> Categories { get; protected set; }
		private StoreLayout storeLayout;
		/// <summary>
		/// Holds one subcategory strip per category, filled on first selection by
		/// GetSubcategoryContainer. SelectCategory hides every entry here before showing one.
		/// </summary>
		private readonly Dictionary<StoreCategoryScript, GameObject> subcategoryLookup = new Dictionary<StoreCategoryScript, GameObject>();
		private readonly Dictionary<StoreLayout.SubcategoryInfo, GameObject> itemLookup = new Dictionary<StoreLayout.SubcategoryInfo, GameObject>();

		public string LastCategoryName { get; set; }
		public string LastSubcategoryName { get; set; }
		/// <summary>
		/// Records the category that was current when the last subcategory loaded. Paired with
		/// LastSubcategoryName, it makes a same-named subcategory in another category still reload.
		/// </summary>
		private string lastSubcategoryCategoryName;

		/// <summary>
		/// Saved item-list scroll state per key. Entries are added on first visit and stay for the
		/// canvas lifetime; ResetScrollPositions only replaces their values.
		/// </summary>
		private readonly Dictionary<string, ScrollInfo> scrollPositions = new Dictionary<string, ScrollInfo>();
		public Dictionary<string, ScrollInfo> ScrollPositions { get { return scrollPositions; } }
		private static Dictionary<string, Sprite> categorySubcategorySprites;
		public static Dictionary<string, Sprite> CategorySubcategorySprites
		{
			get
			{
				// Loaded on first read and shared by every canvas and every category and
				// subcategory button, which look up their sprites here by name.
				if (categorySubcategorySprites == null)
					categorySubcategorySprites = LoadCategorySubcategorySprites();

				return categorySubcategorySprites;
			}
			protected set { categorySubcategorySprites = value; }
		}

		public static StoreCanvasScript Create(string layer, int sortingOrder)
		{
			GameObject prefab = (GameObject)Instantiate(Resources.Load("UI/Store/Prefabs/StoreCanvas"));

			StoreCanvasScript canvas = prefab.GetComponent<StoreCanvasScript>();

			// The layout is built only when the prefab's component does not already carry one.
			if ( canvas.storeLayout == null ) {
				Repositories repositories = Application.SystemServices.Repositories;
				canvas.storeLayout = new StoreLayout( repositories.Balancing.Categories, repositories.ArtAssetObjectRepository );
			}

			Initialize(canvas, layer, sortingOrder);

			// With these callbacks the world camera turns back on as closing starts and turns off
			// once opening finishes.
			IWindow window = canvas.GetWindow();
			window.BeginCloseAction = canvas.BeginCloseDelegate;
			window.EndOpenAction = canvas.EndOpenDelegate;

			LoadCategorySubcategorySprites();
			// Category buttons read the sprite table, which the property loads on demand;
			// subcategory strips are not built here but on first selection.
			canvas.CreateCategories();

			return canvas;
		}

		private void BeginCloseDelegate()
		{
			Application.SystemServices.SceneResources.WorldCamera.UnityGameObject.SetActive(true);
		}

		private void EndOpenDelegate()
		{
			// If a close began before the open finished, the camera stays on, so the close
			// callback that already enabled it is not undone.
			bool windowIsClosed = Window.IsClosed || Window.IsClosing;
			if (!windowIsClosed)
				Application.SystemServices.SceneResources.WorldCamera.UnityGameObject.SetActive(false);
		}


		private static Dictionary<string, Sprite> LoadCategorySubcategorySprites()
		{
			Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
			Sprite[] loadedSprites = Resources.LoadAll<Sprite>("UI/Store/Sprites/CatSubcatAtlas");

			// Dictionary.Add throws on a second sprite with the same name, so sprite names in the
			// atlas must be unique.
			foreach (Sprite sprite in loadedSprites)
				sprites.Add(sprite.name, sprite);

			return sprites;
		}


		private void CreateCategories()
		{
			Categories = new List<StoreCategoryScript>();

			
			// Buttons are created in ascending Order and each is appended under CategoryContainer
			// by its Initialize, so this also sets their on-screen sequence.
			foreach ( StoreLayout.CategoryInfo info in storeLayout.Categories.OrderBy(c => c.Order) ) {
				StoreCategoryScript category = ((GameObject)Instantiate(Resources.Load("UI/Store/Prefabs/StoreCategory"))).GetComponent<StoreCategoryScript>();
				category.Initialize(info, this);

				Categories.Add(category);
			}
		}

		private void Update()
		{
			// Balances refresh every frame, but only while the engine is in its Normal state and
			// global data exists; otherwise the texts keep their last values.
			if (Application.SystemServices.EngineService.State == EngineState.Normal && Application.SystemServices.GlobalData != null)
			{
				StandardBalance.text = Application.SystemServices.GlobalData.Bank1.GetBalanceAsString();
				PremiumBalance.text = Application.SystemServices.GlobalData.Bank2.GetBalanceAsString();
				WoodBalance.text = Application.SystemServices.GlobalData.Bank3.GetBalanceAsString();
			}
		}
		
		public void SelectCategory(StoreCategoryScript category, bool openDefaultSubcategory = true)
		{
			// Every cached strip is hidden first, so only the chosen category's strip is visible
			// afterwards.
			foreach (GameObject subcategories in subcategoryLookup.Values)
				subcategories.SetActive(false);

			// The first selection of a category builds its subcategory buttons and fills
			// category.Subcategories; before that the list is empty.
			GameObject subcategoryContainer = GetSubcategoryContainer(category);
			subcategoryContainer.SetActive(true);

			category.Select();

			LastCategoryName = category.CategoryInfo.Name;


			// Passing false lets the caller pick the subcategory itself, as StoreWindowScript.Open
			// does. DefaultSubcategory is the first subcategory until SelectSubcategory replaces
			// it with the last one chosen.
			if (openDefaultSubcategory && category.DefaultSubcategory != null)
			{
				SelectSubcategory(category.DefaultSubcategory);
			}
		}

		#region category subcategory management

		private GameObject GetSubcategoryContainer(StoreCategoryScript category)
		{
			if (!subcategoryLookup.ContainsKey(category))
				subcategoryLookup.Add(category, CreateSubcategories(category));

			return subcategoryLookup[category];
		}

		/// <summary>
		/// Builds a horizontal-only ScrollRect stretched over SubcategoryList, with a content child
		/// that lays the buttons out left to right. The ScrollRect stays disabled unless
		/// IsScrollable reports that the buttons overflow the screen.
		/// </summary>
		private GameObject CreateSubcategories(StoreCategoryScript category)
		{
			// create the scroll rect
			ScrollRect scrollRect = new GameObject().AddComponent<ScrollRect>();
			scrollRect.name = category.CategoryInfo.Name;
			scrollRect.vertical = false;
			scrollRect.enabled = false;

			RectTransform scrollRectTransform = scrollRect.transform as RectTransform;
			scrollRectTransform.SetParent(SubcategoryList.transform, false);
			scrollRectTransform.sizeDelta = Vector2.zero;
			scrollRectTransform.localScale = Vector3.one;
			scrollRectTransform.anchorMin = new Vector2(0, 0);
			scrollRectTransform.anchorMax = new Vector2(1, 1);
			scrollRectTransform.pivot = new Vector2(0.5f, 0.5f);
			scrollRectTransform.anchoredPosition = Vector3.zero;
			scrollRectTransform.sizeDelta = Vector2.zero;

			// create the content for the scroll rect
			GameObject content = new GameObject();
			content.name = "Subcategories";
			content.transform.parent = scrollRect.transform;
			content.transform.localScale = Vector3.one;
			content.transform.localPosition = Vector3.zero;

			// set the content layout
			HorizontalLayoutGroup layoutGroup = content.AddComponent<HorizontalLayoutGroup>();
			layoutGroup.childForceExpandHeight = false;
			layoutGroup.childForceExpandWidth = false;
			layoutGroup.childAlignment = TextAnchor.MiddleCenter;
			layoutGroup.spacing = 0;

			// set the content size fitter
			ContentSizeFitter sizeFitter = content.AddComponent<ContentSizeFitter>();
			sizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;

			// set the content rect transform
			RectTransform contentRectTransform = content.transform as RectTransform;
			// Anchored to the left edge and pivoting on it, so the content grows rightward from
			// the strip's start as the size fitter widens it to the buttons' preferred total.
			contentRectTransform.anchorMin = new Vector2(0, 0);
			contentRectTransform.anchorMax = new Vector2(0, 1);
			contentRectTransform.offsetMin = new Vector2(0, 0);
			contentRectTransform.offsetMax = new Vector2(0, 0);
			contentRectTransform.pivot = new Vector2(0, 0.5f);

			// assign the scroll rect content
			scrollRect.content = contentRectTransform;

			// Buttons are instantiated in ascending Order under content, so the layout group
			// places them in that sequence.
			foreach ( StoreLayout.SubcategoryInfo info in category.CategoryInfo.Subcategories.OrderBy(s => s.Order) ) {
				StoreSubcategoryScript subcategory = ((GameObject)Instantiate(Resources.Load("UI/Store/Prefabs/StoreSubcategory"))).GetComponent<StoreSubcategoryScript>();
				subcategory.Initialize(category, info, this, content.transform);
				category.Subcategories.Add(subcategory);
			}		

			category.DefaultSubcategory = category.Subcategories.FirstOrDefault();
			contentRectTransform.anchoredPosition = Vector2.zero;

			// A strip that fits keeps the ScrollRect disabled and instead stretches the content
			// across the full width with a centred pivot, so the MiddleCenter layout centres the
			// buttons.
			if (IsScrollable(category.CategoryInfo.Subcategories.Count))
			{
				scrollRect.enabled = true;
			}
			else
			{
				contentRectTransform.anchorMax = new Vector2(1, 1);
				contentRectTransform.pivot = new Vector2(0.5f, 0.5f);
			}

			RectTransform rt = content.transform as RectTransform;
			Vector2 sizeDelta = rt.sizeDelta;
			sizeDelta.x = 1000;
			rt.sizeDelta = sizeDelta;
			return scrollRect.gameObject;
		}

		private bool IsScrollable(int subcategoryCount)
		{
			bool isScrollable = false;

			// Example: with Screen.width 1920 and scale factor 1, the limit is 1920 - 80 = 1840.
			// Seventeen subcategories give 1802 and stay fixed; eighteen give 1908 and scroll.
			float totalChildLengths = (float)subcategoryCount * 106; // this has equal subcatheight + vertical layout group spacing
			float maxLength = Screen.width / canvasScaler.scaleFactor - subcategoryListBorder; // minus the border to deal with scroll rect border

			if (totalChildLengths > maxLength)
				isScrollable = true;

			return isScrollable;
		}

		public void SelectSubcategory(StoreSubcategoryScript subcategory)
		{
			// Uses the category last selected through SelectCategory, not subcategory.Category, so
			// SelectCategory must run first for the key and the repeat check to match this
			// subcategory.
			string category = this.LastCategoryName;
			string subcategoryName = subcategory.SubcategoryModel.Name;

			// Clicking the already loaded subcategory of the same category does nothing, so its
			// list and scroll position are not reloaded.
			if (subcategoryName != this.LastSubcategoryName || category != lastSubcategoryCategoryName)
			{
				// Names are joined without a separator; for example, category Decor and
				// subcategory Lamps give the key DecorLamps.
				string identifier = category + subcategoryName;

				if (!ScrollPositions.ContainsKey(identifier))
				{
					ScrollPositions.Add(identifier, new ScrollInfo());
				}

				ItemList.LoadSubcategory(identifier, subcategory.SubcategoryModel.Items, ScrollPositions[identifier]);
				
				// Storing it as the default makes a later SelectCategory with default opening
				// return to this subcategory.
				subcategory.Category.DefaultSubcategory = subcategory;
				LastSubcategoryName = subcategory.SubcategoryModel.Name;
				lastSubcategoryCategoryName = category;
				
				subcategory.Select();
			}
		}
		#endregion

		public void OnCloseButtonClicked()
		{
			// Requests the NotSet game sub-state on the window rather than calling Close directly.
			Window.NextState(typeof(GameSubStates), "NotSet");
		}

		public void Open(string categoryName, string subcategoryName)
		{
			StoreWindowScript windowScript = Window as StoreWindowScript;
			windowScript.Open(categoryName, subcategoryName);
		}

		public void ResetScrollPositions()
		{
			// Keys are copied to a list first so the dictionary's values can be replaced while
			// looping.
			ScrollPositions.Keys.ToList().ForEach(k => ScrollPositions[k] = new ScrollInfo());

			foreach (StoreCategoryScript category in Categories)
			{
				foreach (StoreSubcategoryScript subcategory in category.Subcategories)
				{
					// Each button sits under the content object, whose parent is the strip's
					// ScrollRect. A strip with several buttons is therefore reset once per button.
					ScrollRect scrollRect = subcategory.transform.parent.parent.GetComponent<ScrollRect>();
					scrollRect.horizontalNormalizedPosition = 0;
					scrollRect.verticalNormalizedPosition = 0;
				}
			}
		}
		
		/*
		 * Tutorial Mode
		 */
		public void EnterTutorialMode()
		{
			// The flag is static on StoreItemListScript, so it is shared by every item list.
			StoreItemListScript.TutorialMode = true;

			// Only items active at this moment are moved; items loaded later while in tutorial
			// mode are not moved by this loop.
			foreach (GameObject activeItem in ItemList.GetActiveItems())
			{
				Application.SystemServices.SystemManager.TutorialManager.MoveToUILayer(activeItem);
			}
			
			SetTutorialScreens(true);
		}

		public void ExitTutorialMode()
		{
			StoreItemListScript.TutorialMode = false;

			foreach (GameObject activeItem in ItemList.GetActiveItems())
			{
				Application.SystemServices.SystemManager.TutorialManager.MoveToLayer(activeItem, "UI");
			}
			
			SetTutorialScreens(false);
		}
		
		private void SetTutorialScreens(bool show)
		{
			TutorialHeaderScreen.SetActive(show);
			TutorialMainScreen.SetActive(show);
		}
	}

	#endregion

}
