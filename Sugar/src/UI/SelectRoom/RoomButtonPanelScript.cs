/*
 * Drives one room button in the room selection list. Initialize copies a ButtonInfo into the texts
 * and the stored lock level, then LevelUpdate applies the locked or unlocked look for the player's
 * current level. The selection box shows when the button's GameObject name equals the selection
 * canvas's SelectedRoom. A click forwards that name to the canvas, which matches panels to rooms
 * by this name.
 */
using Sugar.Balancing;
using UnityEngine;
using UnityEngine.UI;


namespace Sugar.UI.SelectRoom
{
    public class RoomButtonPanelScript : MonoBehaviour
    {
        public enum BackgroundEnum
        {
            Background1,
            Background2,
            Background3
        }

        public class ButtonInfo
        {
            public string Name { get; set; }
            public string PrimaryText { get; set; }
            public bool Selected { get; set; }
            public int LockLevel { get; set; }
            public BackgroundEnum Background { get; set; }
        }

        public Button RoomButton;
        public Image RoomButtonImage;
        public Text PrimaryButtonText;
        public Text SecondaryButtonText;
        public Material LockedMaterial;
        public bool Locked { get; set; }
        public Image BackgroundImage;
        public Image SelectionBox;

        /// <summary>
        /// Channels are written as 0–255 values and divided by 255 into Unity's 0–1 range.
        /// </summary>
        readonly Color unlockedFontColor = new Color(92, 58, 14, 255) / 255;
        readonly Color lockedFontColor = new Color(50, 50, 50, 255) / 255;

        const string secondaryText = "unlock at level ";
        int lockLevel;

        public static RoomButtonPanelScript Create(ButtonInfo info)
        {
            var go = Instantiate(Resources.Load<GameObject>("UI/Select Room/Prefabs/RoomButtonPanel"));
            var helper = go.GetComponent<RoomButtonPanelScript>();

            return helper;
        }

        public void Initialize(ButtonInfo info)
        {
            var currentLevel = Application.SystemServices.GlobalData.Level.CurrentLevel;
            RoomButton.enabled = currentLevel >= info.LockLevel;

            // Renames the GameObject; SelectRoomCanvasScript compares this name with SelectedRoom,
            // so it must equal the room type's Name.
            name = info.Name;
            PrimaryButtonText.text = info.PrimaryText;
            PrimaryButtonText.gameObject.SetActive(true);
            lockLevel = info.LockLevel;
            // Re-evaluates the lock from the stored lockLevel and overrides the RoomButton.enabled
            // value set above with the same result.
            LevelUpdate(Application.SystemServices.GlobalData.Level.CurrentLevel);

            var canvas = Application.SystemServices.SceneResources.UIManager.RoomsCanvas as SelectRoomCanvasScript;
            var lockedRoom = canvas.SelectedRoom;

            SelectionBox.gameObject.SetActive(name == lockedRoom);
        }

        public void LevelUpdate(int currentLevel)
        {
            // Example: lockLevel 5 at level 4 is locked and shows "unlock at level 5". At level 5
            // the button is unlocked and the secondary text is hidden.
            Locked = lockLevel > currentLevel;
            RoomButton.enabled = !Locked;

            if (lockLevel > currentLevel)
            {
                SecondaryButtonText.text = secondaryText + lockLevel;
            }

            SecondaryButtonText.gameObject.SetActive(Locked);

            if (Locked)
            {
                BackgroundImage.material = LockedMaterial;
                PrimaryButtonText.color = lockedFontColor;
            }
            else
            {
                // Clearing the material returns the Image to its default UI material.
                BackgroundImage.material = null;
                PrimaryButtonText.color = unlockedFontColor;
            }

        }

        public void OnSelected()
        {
            var canvas = Application.SystemServices.SceneResources.UIManager.RoomsCanvas as SelectRoomCanvasScript;
            canvas.OnRoomButtonSelected(name);
        }
    }
}
