using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sugar.UI.MyKingdom
{
    /// <summary>
    /// Keeps the friends container's children in step with the Facebook friends list. Selrelia is a
    /// fixed first entry, and a login button is shown while the player is signed out.
    /// </summary>
    public class FacebookFriendsOrganizer
    {
        private SelreliaButtonScript selreliaButton;

        private readonly GameObject friendsContainer;

        /// <summary>
        /// Keyed by Facebook id. It holds only buttons built from the Facebook list, so Selrelia and
        /// the login button are never in it and RemoveAllFriends leaves them in place.
        /// </summary>
        private Dictionary<string, FacebookFriendButtonScript> friendMap
            = new Dictionary<string, FacebookFriendButtonScript>();

        private FacebookLoginButtonScript facebookLoginButton;

        public FacebookFriendsOrganizer(GameObject friendsContainer)
        {
            this.friendsContainer = friendsContainer;
        }

        public void Initialize()
        {
            // Add Selrelia as the first friend
            AddSelrelia();
        }

        /// <summary>
        /// Selrelia goes in at sibling index 0, ahead of every other button, so later inserts can use
        /// index 1 to land directly after Selrelia.
        /// </summary>
        private void AddSelrelia()
        {
            selreliaButton = SelreliaButtonScript.Create("Selrelia", "Selrelia");
            AddFriend(0, selreliaButton.gameObject);
        }

        /// <summary>
        /// Appends at the end of the container. Scale is reset because prefabs may be instantiated
        /// with a non-unit scale.
        /// </summary>
        private void AddFriend(GameObject friend)
        {
            friend.transform.SetParent(friendsContainer.transform, false);
            friend.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// The friend is parented before its index is clamped, so childCount already includes it.
        /// With only Selrelia present, childCount is 2 after parenting, so a requested index of 1 stays
        /// 1 and anything larger becomes 1.
        /// </summary>
        private void AddFriend(int index, GameObject friend)
        {
            friend.transform.SetParent(friendsContainer.transform, false);
            friend.transform.localScale = Vector3.one;

            if (index >= friendsContainer.transform.childCount)
            {
                index = friendsContainer.transform.childCount - 1;
            }
            friend.transform.SetSiblingIndex(index);
        }

        public void UpdateView()
        {
            // While signed out, all Facebook buttons are dropped. The login button is created at
            // most once, on mobile platforms only, and placed right after Selrelia.
            if (!Application.SystemServices.FacebookService.IsLoggedIn)
            {
                RemoveAllFriends();
                // When not logged in add a login button
                if (UnityEngine.Application.isMobilePlatform && facebookLoginButton == null)
                {
                    // The button is handed DestroyFacebookLoginButton so it can remove itself and
                    // clear this field. A later signed-out update then creates a fresh button.
                    facebookLoginButton = FacebookLoginButtonScript.Create(DestroyFacebookLoginButton);
                    AddFriend(1, facebookLoginButton.gameObject);
                }
            }
            else
            {
                // While signed in, the login button is removed before the friends request is sent.
                // The list is refreshed only when the request reports success; a failure leaves
                // the current buttons as they are.
                DestroyFacebookLoginButton();

                // Update the friends list from facebook
                Application.SystemServices.FacebookService.GetFriends(GetFriendsResponseHandler);
            }
        }

        private void GetFriendsResponseHandler(bool success)
        {
            if (success)
            {
                UpdateFriends();
            }
        }

        private void UpdateFriends()
        {
            // A null list leaves every current button untouched.
            List<Friend> friends = Application.SystemServices.FacebookService.Friends;

            if (friends != null)
            {
                // Add new friends
                foreach (Friend friend in friends)
                {
                    // Ids already shown are skipped, so repeated updates never duplicate a button.
                    // New friends are appended at the end of the container.
                    if (!friendMap.ContainsKey(friend.FbId))
                    {
                        FacebookFriendButtonScript friendButton = FacebookFriendButtonScript.Create(friend.Name, friend.FbId);
                        AddFriend(friendButton.gameObject);
                        friendMap.Add(friend.FbId, friendButton);
                    }
                }

                // Remove friends not in the new list

                // Don't use a for each to iterate over the container and modify the items inside it
                List<string> removeList = new List<string>();

                // Removals are collected first because RemoveFriend changes friendMap, and a
                // Dictionary cannot be modified while it is being enumerated.
                foreach (KeyValuePair<string, FacebookFriendButtonScript> friendButton in friendMap)
                {
                    if (friends.Any(f => f.FbId == friendButton.Key) == false)
                    {
                        // Cannot remove Selrelia.  If this becomes useful then remove the conditional and hardcode all
                        // the friends
                        if (friendButton.Key != "Selrelia")
                        {
                            removeList.Add(friendButton.Key);
                        }
                    }
                }

                foreach (string facebookId in removeList)
                {
                    RemoveFriend(facebookId);
                }
            }
        }

        private void RemoveAllFriends()
        {
            // ToList copies the keys so RemoveFriend can modify the dictionary during the loop.
            foreach (string facebookID in friendMap.Keys.ToList())
            {
                RemoveFriend(facebookID);
            }
        }

        private void RemoveFriend(string facebookID)
        {
            if (friendMap.ContainsKey(facebookID))
            {
                FacebookFriendButtonScript friendButton = friendMap[facebookID];
                // The button is detached before Destroy because Destroy only takes effect at the
                // end of the frame. Unparenting removes it from childCount and sibling order
                // straight away, which AddFriend's index clamp depends on.
                friendButton.gameObject.transform.SetParent(null);
                GameObject.Destroy(friendButton.gameObject);
                friendMap.Remove(facebookID);
            }
        }

        private void DestroyFacebookLoginButton()
        {
            if (facebookLoginButton != null)
            {
                facebookLoginButton.gameObject.transform.SetParent(null);
                GameObject.Destroy(facebookLoginButton.gameObject);
            }
            // The field is cleared even when it was already null, so it never refers to a
            // destroyed object.
            facebookLoginButton = null;
        }

    }
}
