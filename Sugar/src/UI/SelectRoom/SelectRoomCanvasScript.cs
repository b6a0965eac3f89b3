/*
 * Runs the room selection window. Create instantiates it, registers a level-up handler and selects
 * the room type with the lowest LevelLock, then hooks open and close actions that refill or clear
 * the list and reset the selection. Selecting a room highlights the matching panel by GameObject
 * name, then refreshes the header, description, count message and build button. It uses the
 * balancing RoomType and the number of existing spaces with that name. Building passes the
 * selected RoomType to the build mode manager and closes the window.
 */
using System;
using System.Linq;

using Sugar.Balancing;
using Sugar.Extensions;
using UnityEngine;
using UnityEngine.UI;

using Sugar.WorldObjects.Spaces;

namespace Sugar.UI.SelectRoom
{
    public class SelectRoomCanvasScript : BaseCanvas
    {
        public Image DownUpImage;
        public TextWrapper HeaderText;
        public Text MainDescriptionText;
        public Text MessageText;
        public Text WarningMessageText;
        public GameObject ContentPanel;
        public Button BuildRoomButton;
        public ScrollRect ButtonScrollRect;
        public SelectRoomListScript SelectRoomList;
        /// <summary>
        /// Name of the selected RoomType, matched exactly against panel names and RoomType.Name.
        /// </summary>
        public string SelectedRoom { get; set; }
        public Material InvalidMaterial;

        public static SelectRoomCanvasScript Create(string layer, int sortingOrder)
        {
            var go = Instantiate(Resources.Load<GameObject>("UI/Select Room/Prefabs/SelectRoomCanvas"));
            var canvas = go.GetComponent<SelectRoomCanvasScript>();
            Initialize(canvas, layer, sortingOrder);

            Application.SystemServices.GlobalData.Level.LevelUpCommand.AddHandler(canvas.HandleLevelUpCommand);
            // OrderBy is stable, so on equal LevelLock values the first in repository order wins;
            // First throws when there are no room types.
            canvas.SelectedRoom = Application.SystemServices.Repositories.Balancing.RoomTypes.OrderBy(r => r.LevelLock).First().Name;

            canvas.GetWindow().BeginOpenAction = () =>
			{
				// Each open refreshes the list and the texts. Each close clears the list and
				// resets the selection, so the next open starts from the lowest-LevelLock room
				// again.
				canvas.SelectRoomList.UpdateQueue(0);
				canvas.UpdateDescriptionText();
			};
			canvas.GetWindow().BeginCloseAction = () =>
			{
				canvas.SelectRoomList.ClearRooms();
				canvas.SelectedRoom = Application.SystemServices.Repositories.Balancing.RoomTypes.OrderBy(r => r.LevelLock).First().Name;
			};
            return canvas;
        }

        public void OnRoomButtonSelected(string name)
        {
            SelectRoom(name);
        }

        public void SelectRoom(string name, bool scrollToRoom = false)
        {
           // Only active list items are updated here; panels set up later pick up SelectedRoom in
           // their own Initialize.
           foreach (var selectionPanel in SelectRoomList.GetActiveItems().Select(i => i.GetComponent<RoomButtonPanelScript>()))
           {
				var show = selectionPanel.name == name;
				selectionPanel.SelectionBox.gameObject.SetActive(show);
		   }

            // Scrolling happens only for a name found in the list, but an unknown name still
            // becomes SelectedRoom.
            foreach (var roomBtnInfo in SelectRoomList.GetAllRooms())
            {
                if (roomBtnInfo.Name == name)
                {
                    if (scrollToRoom)
                    {
                        ScrollToRoom(roomBtnInfo.Name);
                    }
                }
            }

            SelectedRoom = name;

            UpdateDescriptionText();
        }

        void ScrollToRoom(string roomName)
        {
            SelectRoomList.ScrollToRoom(roomName);
        }

        public void OnBuildRoom()
        {
            Application.SystemServices.AudioManager.PlaySound("buildroom", false);
            BuildRoom();
            Window.Close();
        }

        public enum DownUpImageEnum
        {
            Down,
            Up
        };

        public void OnCloseButtonClicked()
        {
            Window.NextState(typeof(Sugar.Enums.GameSubStates), "NotSet");
        }

        public void UpdateAll()
        {
            // Each UpdateDisplay call overwrites the same texts and button, so afterwards they
            // show the last room type in the repository.
            Application.SystemServices.Repositories.Balancing.RoomTypes.ForEach(UpdateDisplay);
        }

        public void UpdateDescriptionText()
        {
            if (!string.IsNullOrEmpty(SelectedRoom))
            {
                var roomType = Application.SystemServices.Repositories.Balancing.RoomTypes.Find(x => x.Name == SelectedRoom);
                UpdateDisplay(roomType);
            }
        }

        void UpdateDisplay(RoomType roomType)
        {
            MainDescriptionText.text = roomType.Description;
            HeaderText.text = roomType.Name;
            int roomCount = GetRoomCount(roomType);
            string pluralName = GetPluralName(roomType);

			UpdateMessageText(roomType, roomCount, pluralName);
            UpdateBuildValidity(roomType, roomCount, pluralName);
        }

        int GetRoomCount(RoomType roomType)
        {
            // Counts existing spaces whose Name equals the room type's Name, ignoring case.
            var count = Application.SystemServices.SystemManager.SpacesManager.Controllers.Count(x => string.Compare(x.Name, roomType.Name, StringComparison.OrdinalIgnoreCase) == 0);
            return count;
        }

        string GetPluralName(RoomType roomType)
        {
            string pluralName;
            // Picks the plural from the last letter, ignoring case. "Kitchens" stays as is,
            // "Library" loses its trailing y and gains "ies" to become "Libraries", "Hallway" is
            // special-cased to "Hallways", and "Hall" becomes "Halls".
            switch (roomType.Name.Last().ToString().ToLower())
            {
                case "s":
                    pluralName = roomType.Name;
                    break;
                case "y":
                    if (string.Compare(roomType.Name, "hallway", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        pluralName = roomType.Name + "s";
                    }
                    else
                    {
                        pluralName = roomType.Name.TrimEnd('y');
                        pluralName = pluralName + "ies";
                    }
                    break;
                default:
                    pluralName = roomType.Name + "s";
                    break;
            }

            return pluralName;
        }

        void UpdateMessageText(RoomType roomType, int roomCount, string pluralName)
        {
            if (string.Compare(roomType.Name, "hallway", StringComparison.OrdinalIgnoreCase) == 0)
            {
                pluralName = roomType.Name + "s";
            }

            // Any count other than 1, including 0, uses the ToWord form of the count with the
            // plural name.
            if (roomCount == 1)
            {
                MessageText.text = string.Format("You currently have 1 {0}.", roomType.Name);
            }
            else
            {
                MessageText.text = string.Format("You currently have {0} {1}.", roomCount.ToWord(), pluralName);
            }
        }

        void UpdateBuildValidity(RoomType roomType, int roomCount, string pluralName)
        {
            bool isValid = true;
            // Example: MaxCount 3 with two rooms built at level 8 takes this branch and blocks
            // building with the level 10 message. At level 10 the next branch runs instead and
            // stays valid because 3 > 2. With no rooms built, this branch never applies.
            if (roomCount > 0 && roomType.MaxCount > roomCount && Application.SystemServices.GlobalData.Level.CurrentLevel < 10)
            {
                WarningMessageText.text = string.Format("Reach level 10 to build another {0}", roomType.Name);
                isValid = false;
            }
            else if (roomType.MaxCount > 0)
            {
                if (roomType.MaxCount == 1)
                {
                    WarningMessageText.text = string.Format("You may have 1 {0} in your castle.", roomType.Name);
                }
                else
                {
                    WarningMessageText.text = string.Format("You may have {0} {1} in your castle.", roomType.MaxCount.ToWord(), pluralName);
                }
                // At or over the cap the warning stays shown and building is blocked.
                if (roomType.MaxCount <= roomCount)
                {
                    isValid = false;
                }
            }

            // A MaxCount of 0 skips both branches, so building stays enabled and the warning text
            // keeps its previous value.
            if (isValid)
            {
                BuildRoomButton.interactable = true;
                BuildRoomButton.image.material = null;
                BuildRoomButton.image.color = Color.white;
            }
            else
            {
                BuildRoomButton.interactable = false;
                BuildRoomButton.image.material = InvalidMaterial;
                // 170 of 255 per channel, scaled into Unity's 0–1 range, greys out the blocked
                // button.
                BuildRoomButton.image.color = new Color(170f, 170f, 170f, 255f) / 255;
            }
        }

        public void SetDownUpImage(DownUpImageEnum image)
        {
            switch (image)
            {
                case DownUpImageEnum.Down:
                    {
                        break;
                    }
                case DownUpImageEnum.Up:
                    {
                        break;
                    }
            }
        }

        void BuildRoom()
        {
            // Looks up the same RoomType, by exact name, that UpdateDescriptionText displayed.
            var roomDetails = Application.SystemServices.Repositories.Balancing.RoomTypes.Find(x => x.Name == SelectedRoom);
            Application.SystemServices.SystemManager.BuildModeManager.CreateNewSpace(roomDetails);
        }

        void HandleLevelUpCommand(object sender)
        {
        }
    }
}
