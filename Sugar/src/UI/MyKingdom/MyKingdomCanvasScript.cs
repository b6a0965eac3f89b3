/*
 * Runs the My Kingdom social panel and its three tabs: friends, favorites and followers. Create
 * builds the canvas, caps the main panel width on wide screens, hooks the window's open actions
 * and sets up the friends organizer. Opening the window asks the cloud service for followers and
 * favorites. The replies arrive later as FollowersUpdated and FavoritesUpdated messages, which
 * clear and rebuild the button lists held in two dictionaries keyed by player id. When opening
 * ends, the tab that was active before is selected again, falling back to followers.
 */
using Sugar.Common;
using Sugar.Services.CloudMine;
using Sugar.Services.CloudMine.Transport;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Sugar.UI.MyKingdom
{
    public class MyKingdomCanvasScript : BaseCanvas
    {
        public enum MyPeopleContainer
        {
            Followers,
            Favorites,
            Friends,
            Facebook,
            GameCenter,
            LoginToFacebook
        }

        /// <summary>
        /// Widest the main panel may be, in canvas units, before it stops stretching with the
        /// screen.
        /// </summary>
        private const int maxPanelWidth = 1136;
        /// <summary>
        /// Buttons currently under the favorites container, keyed by the id from the last update.
        /// Removal destroys the button object as well as the entry.
        /// </summary>
        private Dictionary<string, FavoriteButtonScript> favoriteButtons = new Dictionary<string, FavoriteButtonScript>();
        private Dictionary<string, FollowerButtonScript> followerButtons = new Dictionary<string, FollowerButtonScript>();

        public MyKingdomWindowScript MyKingdomWindow
        {
            get
            {
                return Window as MyKingdomWindowScript;
            }
        }

        public RectTransform mainPanelRectTransform;
        public GameObject FriendsTabActive;
        public GameObject FriendsTabInactive;
        public GameObject FavoritesTabActive;
        public GameObject FavoritesTabInactive;
        public GameObject FollowersTabActive;
        public GameObject FollowersTabInactive;
        public GameObject FriendsPanel;
        public GameObject FavoritesPanel;
        public GameObject FollowersPanel;
        public GameObject FriendsContainerPanel;
        public GameObject FavoritesContainerPanel;
        public GameObject FollowersContainerPanel;

        FacebookFriendsOrganizer facebookFriendsOrganizer;

        public static MyKingdomCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject canvasGameObject = (GameObject)Instantiate(Resources.Load("UI/My Kingdom/Prefabs/MyKingdomCanvas"));
            MyKingdomCanvasScript script = canvasGameObject.GetComponent<MyKingdomCanvasScript>();
            BaseCanvas.Initialize(script, layer, sortingOrder);

            script.facebookFriendsOrganizer = new FacebookFriendsOrganizer(script.FriendsContainerPanel);

            // Example: a screen 2436 pixels wide with a CanvasScale of 2 gives 1218, which is
            // above 1136, so the panel is fixed at 1136 wide and centered. Narrower screens keep
            // the prefab's anchors.
            if ((Screen.width / script.CanvasScale) > maxPanelWidth)
            {
                // Set width of panel
                var anchorMin = script.mainPanelRectTransform.anchorMin;
                // Only the x anchors are changed; the y anchors are kept, so the height keeps its
                // prefab behaviour.
                var anchorMax = script.mainPanelRectTransform.anchorMax;
                
                // Set Anchors equal so that the Width isn't stretched
                script.mainPanelRectTransform.anchorMin = new Vector2(0.5f, anchorMin.y);
                script.mainPanelRectTransform.anchorMax = new Vector2(0.5f, anchorMax.y);

                // Set Width
                var sizeDelta = script.mainPanelRectTransform.sizeDelta;
                // With both x anchors equal, sizeDelta.x is the panel's full width rather than an
                // offset from a stretched size.
                script.mainPanelRectTransform.sizeDelta = new Vector2(maxPanelWidth, sizeDelta.y);
            }

            // Data requests go out when opening begins, so replies can arrive while the window is
            // still opening. Tab selection waits until opening ends.
            script.Window.BeginOpenAction = script.OnBeginWindowOpen;
            script.Window.EndOpenAction = script.OnEndWindowOpen;

            // Initialize runs only after the organizer has been built with the friends container.
            script.facebookFriendsOrganizer.Initialize();

            return script;
        }

        private void OnBeginWindowOpen()
        {
            GetFollowers();
            GetFavorites();
        }

        private void OnEndWindowOpen()
        {
            // Reselects the tab that was active before so its panels are set again. Choosing
            // friends also refreshes the friends organizer view. If neither favorites nor friends
            // is active, followers is chosen.
            if (FavoritesTabActive.activeSelf)
                FavoritesTabClicked();
            else if (FriendsTabActive.activeSelf)
                FriendsTabClicked();
            else
                FollowersTabClicked();
        }

        void Awake()
        {
            // Listeners are registered in Awake, before the window ever opens and requests data.
            CreateListeners();
        }

        private void CreateListeners()
        {
            Messages.Listen<List<IdNamePair>>(MessageType.CloudMine, CloudMineMessage.FavoritesUpdated, FavoritesUpdated);
            Messages.Listen<List<IdNamePair>>(MessageType.CloudMine, CloudMineMessage.FollowersUpdated, FollowersUpdated);
        }

        private void GetFollowers()
        {
            Sugar.Application.SystemServices.CloudMineService.GetFollowers();
        }

        private void FollowersUpdated(List<IdNamePair> followers)
        {
            // Removes every old button by index, starting from the end, because removing entries
            // inside a foreach over the dictionary would throw. Each call lowers the count by one,
            // so ElementAt(i) stays in range.
            for (int i = followerButtons.Keys.Count - 1; i >= 0; --i)
            {
                RemoveFollower(followerButtons.Keys.ElementAt(i));
            }

            // A null list only clears the old buttons.
            if (followers != null)
            {
                // Sorts by name; buttons appear in the container in the order they are added, so
                // they end up alphabetical.
                followers = followers.OrderBy(f => f.name).ToList();

                foreach (var follower in followers)
                {
                    FollowerButtonScript script = FollowerButtonScript.Create(follower.name, follower.id);

                    Add(script.gameObject, FollowersContainerPanel.transform);

                    // Ids must be unique in the list. Dictionary.Add throws on a repeated key,
                    // which would stop the rebuild partway.
                    followerButtons.Add(follower.id, script);
                }
            }
        }

        private void GetFavorites()
        {
            Sugar.Application.SystemServices.CloudMineService.GetFavorites();
        }

        private void FavoritesUpdated(List<IdNamePair> favorites)
        {
            // Same full clear as in FollowersUpdated, for the favorite buttons.
            for (int i = favoriteButtons.Keys.Count - 1; i >= 0; --i)
            {
                RemoveFavorite(favoriteButtons.Keys.ElementAt(i));
            }

            if (favorites != null)
            {
                favorites = favorites.OrderBy(f => f.name).ToList();

                foreach (var favorite in favorites)
                {
                    FavoriteButtonScript script = FavoriteButtonScript.Create(favorite.name, favorite.id);

                    Add(script.gameObject, FavoritesContainerPanel.transform);

                    favoriteButtons.Add(favorite.id, script);
                }
            }
        }

        /// <summary>
        /// Takes the dictionary key, which is the id from the favorites update despite the
        /// parameter name. An unknown key does nothing.
        /// </summary>
        public void RemoveFavorite(string playerName)
        {
            if (favoriteButtons.ContainsKey(playerName))
            {
                FavoriteButtonScript script = favoriteButtons[playerName];
                // The entry is removed before the object is destroyed, so the dictionary never
                // holds a destroyed button.
                favoriteButtons.Remove(playerName);
                Destroy(script.gameObject);
            }
        }

        void RemoveFollower(string playerName)
        {
            if (followerButtons.ContainsKey(playerName))
            {
                FollowerButtonScript script = followerButtons[playerName];
                followerButtons.Remove(playerName);
                Destroy(script.gameObject);
            }
        }

        private void Add(GameObject obj, Transform parent)
        {
            // With worldPositionStays false, the button keeps its local layout values under the
            // new parent rather than its world position.
            obj.transform.transform.SetParent(parent, false);
            // Forces a local scale of one, whatever scale the created button had.
            obj.transform.localScale = Vector3.one;
        }

        public void FriendsTabClicked()
        {
            // Only the friends tab refreshes its content on click; favorites and followers rely on
            // the cloud updates.
            facebookFriendsOrganizer.UpdateView();

            // Each tab method turns on its own active tab image and panel, plus the inactive
            // images of the other two tabs.
            FriendsTabActive.SetActive(true);
            FriendsTabInactive.SetActive(false);
            FavoritesTabActive.SetActive(false);
            FavoritesTabInactive.SetActive(true);
            FollowersTabActive.SetActive(false);
            FollowersTabInactive.SetActive(true);

            FriendsPanel.SetActive(true);
            FavoritesPanel.SetActive(false);
            FollowersPanel.SetActive(false);
        }

        public void FavoritesTabClicked()
        {
            FriendsTabActive.SetActive(false);
            FriendsTabInactive.SetActive(true);
            FavoritesTabActive.SetActive(true);
            FavoritesTabInactive.SetActive(false);
            FollowersTabActive.SetActive(false);
            FollowersTabInactive.SetActive(true);

            FriendsPanel.SetActive(false);
            FavoritesPanel.SetActive(true);
            FollowersPanel.SetActive(false);
        }

        public void FollowersTabClicked()
        {
            FriendsTabActive.SetActive(false);
            FriendsTabInactive.SetActive(true);
            FavoritesTabActive.SetActive(false);
            FavoritesTabInactive.SetActive(true);
            FollowersTabActive.SetActive(true);
            FollowersTabInactive.SetActive(false);

            FriendsPanel.SetActive(false);
            FavoritesPanel.SetActive(false);
            FollowersPanel.SetActive(true);
        }
    }
}
