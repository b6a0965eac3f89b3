/*
 * A follower entry, loaded from its own prefab and filled with a display name and cloud id. A
 * click runs the base handling first, then posts the same visit-friend message with this button's
 * id.
 */
using UnityEngine;
using Sugar.Common;
using Sugar.Services.Visit;

namespace Sugar.UI.MyKingdom
{
    public class FollowerButtonScript : SocialButtonScript
    {
        public static FollowerButtonScript Create(string displayName, string cloudMineId)
        {
            GameObject button = Instantiate(Resources.Load("UI/My Kingdom/Prefabs/FollowerButton")) as GameObject;
            FollowerButtonScript script = button.GetComponent<FollowerButtonScript>();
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
