/*
 * A favorite entry in the social list, built from its prefab with a display name and cloud id.
 * Clicking it runs the shared button handling, then posts a visit-friend message carrying the
 * button's id.
 */
using UnityEngine;
using Sugar.Common;
using Sugar.Services.Visit;

namespace Sugar.UI.MyKingdom
{
    public class FavoriteButtonScript : SocialButtonScript
    {
        public static FavoriteButtonScript Create(string displayName, string cloudMineId)
        {
            GameObject button = Instantiate(Resources.Load("UI/My Kingdom/Prefabs/FavoriteButton")) as GameObject;
            FavoriteButtonScript script = button.GetComponent<FavoriteButtonScript>();
            script.SetComponents(displayName, cloudMineId);
            return script;
        }

        protected override void ClickHandler()
        {
            base.ClickHandler();
            Messages.Post(MessageType.Visit, VisitMessage.VisitFriend, id);
        }
    }
}
