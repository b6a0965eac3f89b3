/*
 * Builds the overlay shown while visiting another player's castle and runs its follow toggle.
 * Create loads and initializes the prefab, then sets an EndOpenAction. When the window finishes
 * opening, that action fills in the host's alias, level and prestige and decides the starting
 * state of the follow button. ConfigureFollowButton stores the Following and IsSelrelia flags that
 * OnFollowButton later reads, so a click relies on that open action having run first. The back and
 * random buttons only post visit messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sugar.Common;
using Sugar.Services.Visit;
using Sugar.Services.Engine;
using Sugar.Services.CloudMine.Transport;
using Sugar.UI.MyKingdom;
using Sugar.UI;

namespace Sugar
{
    public class HudVisitingCanvasScript : BaseCanvas
    {
        public bool Following { get; set; }
        public bool IsSelrelia { get; set; }
        public TextWrapper VisitingShieldText;
        public TextWrapper VisitingCrownText;
        public TextWrapper UserName;
        public UIToggleButton FollowButton;

        #region Public Methods

        public static HudVisitingCanvasScript Create(string layer, int sortingOrder)
        {

            GameObject hudCanvas = (GameObject)Instantiate(Resources.Load("UI/HUD - Visiting/Prefabs/HudVisitingCanvas"));
            HudVisitingCanvasScript canvasComponent = hudCanvas.GetComponent<HudVisitingCanvasScript>();

            Initialize(canvasComponent, layer, sortingOrder);

            // This runs after the window has opened, so the labels use the visit data current at
            // that moment, not at creation time.
            canvasComponent.Window.EndOpenAction = () =>
            {                
                VisitData visit = Application.SystemServices.VisitService.VisitData;
                canvasComponent.UserName.text = String.Format("{0}'s castle",visit.UserAlias);

	            Global globalData = Application.SystemServices.GlobalData;
	            if (globalData != null)
	            {
		            canvasComponent.VisitingShieldText.text = globalData.Level.CurrentLevel.ToString();
		            // The n0 format adds group separators and no decimals. For example, 1234567
		            // shows as "1,234,567" under an English culture.
		            canvasComponent.VisitingCrownText.text = String.Format("{0:n0}", globalData.Prestige);
	            }

				bool following = false;
				List<IdNamePair> favorites = Application.SystemServices.CloudMineService.Favorites.ToList();
				if(favorites != null)
				{
					// The comparison ignores case, so a favorite stored as "ABC" matches a visited
					// id "abc".
					following = favorites.Exists(f=>f.id.Equals(Application.SystemServices.VisitService.VisitData.UserId, StringComparison.OrdinalIgnoreCase));
				}
				// Visiting the ShowcaseHost id forces the button into the followed state whatever
				// the favorites list holds.
				bool isSelrelia = "ShowcaseHost".Equals(visit.UserId, StringComparison.OrdinalIgnoreCase);
                canvasComponent.ConfigureFollowButton(following, isSelrelia);

                HudDesignCanvasScript hudInterface = Application.SystemServices.SceneResources.UIManager.HudDesignCanvas as HudDesignCanvasScript;
                // Clears the new-storage alert on the design HUD each time this overlay finishes
                // opening.
                hudInterface.ShowNewStorageAlert(false);               
            };

            return canvasComponent;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The toggle shows as followed when either flag is true. Only the ShowcaseHost case turns
        /// off the active button's interactivity, so that toggle cannot be switched off.
        /// </summary>
        void ConfigureFollowButton(bool following, bool isSelrelia)
        {
            Following = following;
            IsSelrelia = isSelrelia;

            FollowButton.SetState(following ||isSelrelia,false);
            // Reads whichever button the toggle reports as active after SetState, so the state has
            // to be applied before interactivity is set.
            UnityEngine.UI.Button uiButton = FollowButton.activeButton.GetComponent<UnityEngine.UI.Button>();

            if (isSelrelia)
            {
                uiButton.interactable = false;
            }
            else
            {
                uiButton.interactable = true;
            }
        }

        #endregion

        #region Event Handlers

        public void OnBackClicked()
        {
            // Acts only by posting a message; whatever listens on the Visit channel performs the
            // return.
            Messages.Post(MessageType.Visit, VisitMessage.ReturnToPlaySession);
        }

        /// <summary>
        /// Toggles following; clicks on the ShowcaseHost castle do nothing. Unfollowing also
        /// removes the entry from the My Kingdom list, matched by id.
        /// </summary>
        public void OnFollowButton()
        {
            VisitService visit = Application.SystemServices.VisitService;
            
            if (!IsSelrelia)
            {
                // Following mirrors the toggle. Each branch changes the cloud favorites first,
                // then the flag and the button state.
                if (!Following)
                {
                    Application.SystemServices.CloudMineService.AddFavorite(visit.VisitData.UserId, visit.VisitData.UserAlias);
                    Following = true;
                    FollowButton.SetState(Following,false);
                }
                else
                {
                    Application.SystemServices.CloudMineService.RemoveFavorite(visit.VisitData.UserId, visit.VisitData.UserAlias);
                    MyKingdomCanvasScript mykCanvas = Application.SystemServices.SceneResources.UIManager.MyKingdomCanvas as MyKingdomCanvasScript;
                    mykCanvas.RemoveFavorite(visit.VisitData.UserId);
                    Following = false;
                    FollowButton.SetState(Following,false);
                }

            }
        }
                
        public void OnRandomButton()
        {
            // Posts VisitRandom on the Visit channel for the visit flow to handle.
            Messages.Post(MessageType.Visit, VisitMessage.VisitRandom);            
        }
        #endregion
    }

}
