/*
 * Drives one subcategory button inside a category's strip. Initialize records its category and
 * layout entry, finds its sprites by category and subcategory name, parents the button under the
 * strip content and sends clicks to StoreCanvasScript.SelectSubcategory. A static reference to the
 * selected button makes the highlight exclusive across the strips of every category.
 */
using Sugar.Services.Engine;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Store
{
	#region script

	public class StoreSubcategoryScript : MonoBehaviour
	{
		// <data-ui-element, floatValue={}, floatPosition={x-offset, y-offset, z-offset}, isMagicView={true|false}, isUpdateCanvasSize={true|false}>
		public Image Image;
		public Button Button;
		public Sprite SelectedSprite,
					  UnselectedSprite;

		public StoreCategoryScript Category { get; set; }
		public StoreLayout.SubcategoryInfo SubcategoryModel { get; set; }

		private static StoreSubcategoryScript selectedSubcategory;
	
		public void Initialize(StoreCategoryScript category, StoreLayout.SubcategoryInfo subcategoryInfo, StoreCanvasScript storeCanvas, Transform parent)
		{
			Category = category;
			SubcategoryModel = subcategoryInfo;
			
			string name = SubcategoryModel.Name;
			string catName = category.CategoryInfo.Name.ToLower();
			catName = catName.Replace("&", "");
			catName = catName.Replace("'", "");
			string subCatName = name.ToLower();
			subCatName = subCatName.Replace("&", "");
			subCatName = subCatName.Replace("'", "");
			
			// Example: category Kid's and subcategory Beds give subcat_kids-beds and
			// subcat_kids-beds_sel. Both keys must exist in the sprite table or the lookup throws.
			string spriteName = string.Format("subcat_{0}-{1}", catName, subCatName);	// for now am hardcoding the name to match the current atlas sprites 
			string selSpriteName = spriteName + "_sel";
			UnselectedSprite = StoreCanvasScript.CategorySubcategorySprites[spriteName];
			SelectedSprite = StoreCanvasScript.CategorySubcategorySprites[selSpriteName];

			Image.sprite = UnselectedSprite;
			Button.onClick.AddListener(() => storeCanvas.SelectSubcategory(this));

			gameObject.name = name;

			gameObject.transform.SetParent(parent, false);
			gameObject.transform.localScale = Vector3.one;
			// Position is zeroed so the strip's layout group sets the final placement.
			gameObject.transform.localPosition = Vector3.zero;
		}

		public void Select()
		{
			if (selectedSubcategory != null)
				selectedSubcategory.Deselect();
			Image.sprite = SelectedSprite;

			selectedSubcategory = this;
		}

		public void Deselect()
		{
			Image.sprite = UnselectedSprite;
		}
	}

	#endregion
}
