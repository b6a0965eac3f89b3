/*
 * A right-anchored upgrade button for the coffer at index 0 of the coffer manager.
 * SetUpgradeSprites picks the normal and pressed images of the next level from the coffer's
 * current level. Clicking passes that coffer to the coffer level-up canvas and then opens its
 * window.
 */
using UnityEngine.UI;

namespace Sugar.UI.Coffer
{
	using UnityEngine;
	using Sugar;
	using Application = Sugar.Application;
	
	using Sugar.Common;
	using Services;
	using Sugar.WorldObjects.Items.Specialty;
	using Sugar.UI.ContextualItemPanel;

	public class CofferUpgradePanelScript : IndicatorCanvasControl 
	{
		public Image UpgradeImage;
		public Button UpgradeButton;
		
		public Sprite Level2Sprite;
		public Sprite Level2PressedSprite;
		public Sprite Level3Sprite;
		public Sprite Level3PressedSprite;
		public Sprite Level4Sprite;
		public Sprite Level4PressedSprite;
		public Sprite Level5Sprite;
		public Sprite Level5PressedSprite;

		public static CofferUpgradePanelScript Create()
		{
			var prefab = Object.Instantiate (Resources.Load ("UI/Coffer/Prefabs/CofferUpgradePanel"));
			var script = (prefab as GameObject).GetComponent<CofferUpgradePanelScript>();
			script.AnchorPoint = Sugar.UI.Origin.Right;
			script.IsSingleton = true;
			
			return script;
		}

		public void OnUpgradeClicked()
		{
			var coffer = Application.SystemServices.SystemManager.CofferManager.Controllers [0];
			var canvas = Application.SystemServices.SceneResources.UIManager.CofferLevelUpCanvas as CofferLevelUp.CofferLevelUpCanvasScript;
			canvas.InitializeValues (coffer);
			canvas.GetWindow ().Open ();
		}

		public void SetUpgradeSprites()
		{
			var coffer = Application.SystemServices.SystemManager.CofferManager.Controllers [0];
			// Level 1 shows the Level2 pair, and so on up to level 4, which shows the Level5 pair;
			// any other level leaves the current sprites in place.
			switch (coffer.Level)
			{
				case 1:
				{
					SetUpgradeSprites(Level2Sprite, Level2PressedSprite);
					break;
				}
				case 2:
				{
					SetUpgradeSprites(Level3Sprite, Level3PressedSprite);
					break;
				}
				case 3:
				{
					SetUpgradeSprites(Level4Sprite, Level4PressedSprite);
					break;
				}
				case 4:
				{
					SetUpgradeSprites(Level5Sprite, Level5PressedSprite);
					break;
				}
			}
		}

		private void SetUpgradeSprites(Sprite normal, Sprite pressed)
		{
			this.UpgradeImage.sprite = normal;
			
			// SpriteState is a struct, so it is copied, changed and assigned back; changing only
			// the copy would leave the button unchanged.
			var spriteState = this.UpgradeButton.spriteState;
			spriteState.pressedSprite = pressed;
			this.UpgradeButton.spriteState = spriteState;
		}
	}
}
