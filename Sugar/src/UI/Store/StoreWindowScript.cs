/*
 * Opens and closes the store window at a chosen or remembered category and subcategory. The plain
 * Open reopens at the canvas's last names and does nothing while the window is already open. The
 * named Open resets defaults, selects the category without its default, then selects the
 * subcategory. Close turns the world camera on, saves the item list's scroll position and clears
 * the open flag.
 */
using Sugar.Services.Engine;
using System.Linq;
using UnityEngine;

namespace Sugar.UI.Store
{
	#region script

	public class StoreWindowScript : WindowScript
	{
		// <data-ui-element, floatValue={}, floatPosition={x-offset, y-offset, z-offset}, isMagicView={true|false}, isUpdateCanvasSize={true|false}, windows={pushed-window}>
		public StoreCanvasScript StoreCanvas;
		
		private bool alreadyOpen;

		public override void Open(bool allowAnimation = true)
		{
			if (!alreadyOpen)
			{
				// if you sneak in here, you must be opening the store FRESH
				string category = StoreCanvas.LastCategoryName;
				string subcategory = StoreCanvas.LastSubcategoryName;
				
				Open(category, subcategory, allowAnimation);
			}
		}

		public void Open(string categoryName, string subcategoryName, bool allowAnimation = true)
		{
			alreadyOpen = true;
			foreach (StoreCategoryScript category in StoreCanvas.Categories)
			{
				category.DefaultSubcategory = category.Subcategories.FirstOrDefault();
			}

			StoreCategoryScript categoryScript;
			if (!string.IsNullOrEmpty(categoryName))
			{
				// Matches the category GameObject name, which is set from the category name,
				// ignoring case; First throws if nothing matches.
				categoryScript = StoreCanvas.Categories.First(c => c.name.ToLower() == categoryName.ToLower());
			}
			else
			{
				categoryScript = StoreCanvas.Categories.First();
			}

			// This builds the category's subcategories on first use, so the list read below is
			// filled.
			StoreCanvas.SelectCategory(categoryScript, false);

			StoreSubcategoryScript subcategoryScript;
			if (!string.IsNullOrEmpty(subcategoryName))
			{
				subcategoryScript = categoryScript.Subcategories.First(s => s.name.ToLower() == subcategoryName.ToLower());
			}
			else
			{
				subcategoryScript = categoryScript.Subcategories.FirstOrDefault();
			}

			if (subcategoryScript != null)
			{
				StoreCanvas.SelectSubcategory(subcategoryScript);
			}

			base.Open(allowAnimation);
		}

		public override void Close(bool allowAnimation = true)
		{
			Application.SystemServices.SceneResources.WorldCamera.UnityGameObject.SetActive(true);

			base.Close(allowAnimation);
			
			StoreCanvas.ItemList.SaveCurrentScrollPosition();
			StoreCanvas.ItemList.CurrentSubcategoryIdentifier = null;
			
			alreadyOpen = false;
		}
	}
	#endregion
}
