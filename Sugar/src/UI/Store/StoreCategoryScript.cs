/*
 * Drives one store category button. Initialize takes the category's name, finds its normal and
 * selected sprites in the shared atlas table, parents the button under the canvas's category
 * container and sends clicks to StoreCanvasScript.SelectCategory. A static reference to the
 * selected button makes selection exclusive across all category buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Store
{
	#region script

	public class StoreCategoryScript : MonoBehaviour
	{
		// <data-ui-element, floatValue={}, floatPosition={x-offset, y-offset, z-offset}, isMagicView={true|false}, isUpdateCanvasSize={true|false}>
		public Image Image;
		public Button Button;
		public Sprite SelectedSprite,
					  UnselectedSprite;
	
		public StoreLayout.CategoryInfo CategoryInfo { get; set; }
		public System.Collections.Generic.List<StoreSubcategoryScript> Subcategories { get; protected set; }
		public StoreSubcategoryScript DefaultSubcategory { get; set; }
		
		private static StoreCategoryScript selectedCategory;
		
		public void Initialize(StoreLayout.CategoryInfo categoryInfo, StoreCanvasScript canvas)
		{
			CategoryInfo = categoryInfo;
			Subcategories = new System.Collections.Generic.List<StoreSubcategoryScript>();

			string name = CategoryInfo.Name;
			// Key example: Home & Garden becomes cat_home  garden, keeping the space left by the
			// removed ampersand. A missing key makes the dictionary lookup throw.
			string canvName = name.ToLower();
			canvName = canvName.Replace("&", "");
			canvName = canvName.Replace("'", "");	// for now catering so that Kid's can be named with an apostrophe
			string spriteName = string.Format("cat_{0}", canvName);		// for now am hardcoding the name to match the current atlas sprites 
			string selSpriteName = spriteName + "_sel";
			UnselectedSprite = StoreCanvasScript.CategorySubcategorySprites[spriteName];
			SelectedSprite = StoreCanvasScript.CategorySubcategorySprites[selSpriteName];

			Image.sprite = UnselectedSprite;
			Button.onClick.AddListener(() => canvas.SelectCategory(this));

			gameObject.name = name;
			gameObject.transform.SetParent(canvas.CategoryContainer.transform, false);
			gameObject.transform.localScale = Vector3.one;
		}

		public void Select()
		{
			// Reselecting the current button deselects and then selects it, leaving it selected.
			if (selectedCategory != null)
				selectedCategory.Deselect();

			Image.sprite = SelectedSprite;
			selectedCategory = this;
		}

		public void Deselect()
		{
			Image.sprite = UnselectedSprite;
		}
	}

	#endregion
}
