/*
 * A social button for a Facebook friend. Create stores the ID, sets up the shared button parts,
 * hides the button and asks the Facebook service for the profile image; the button appears only
 * once that image arrives. Clicking closes the kingdom window and posts a Facebook visit message
 * with the ID.
 */
using Sugar.Common;
using Sugar.Services.Visit;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.MyKingdom
{
	public class FacebookFriendButtonScript : SocialButtonScript
	{
		public Image ProfileImage;

		public string FacebookId { get; protected set; }

		public static FacebookFriendButtonScript Create(string displayName, string facebookId)
		{
			var buttonObject = Object.Instantiate(Resources.Load("UI/My Kingdom/Prefabs/FacebookFriendButton")) as GameObject;
			var script = buttonObject.GetComponent<FacebookFriendButtonScript>();
			script.FacebookId = facebookId;
			script.SetComponents(displayName, facebookId);
			script.gameObject.SetActive(false);
			script.SetProfileImage(facebookId);
			return script;
		}

        /// <summary>
        /// Set in OnDestroy so that a late image callback does not touch a destroyed button.
        /// </summary>
        bool destroyed;

		void SetProfileImage(string facebookId)
		{
			Application.SystemServices.FacebookService.ProfileImageForId(facebookId, ProfileImageForIdResponse);
		}

		void ProfileImageForIdResponse(Texture2D texture)
        {
            if (!destroyed)
            {
                ProfileImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                gameObject.SetActive(true);
            }
		}

        void OnDestroy()
        {
            destroyed = true;
        }

        protected override void ClickHandler()
		{
			base.ClickHandler();
			Messages.Post(MessageType.Visit, VisitMessage.VisitFacebook, id);
		}
	}	
}
