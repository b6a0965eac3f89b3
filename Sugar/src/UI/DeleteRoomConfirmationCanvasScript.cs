using UnityEngine;

namespace Sugar.UI
{
    /// <summary>
    /// Asks before deleting the room selected in build mode; confirming deletes it and returns
    /// build mode to its main HUD.
    /// </summary>
    public class DeleteRoomConfirmationCanvasScript : BaseCanvas
    {
        public static DeleteRoomConfirmationCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Instantiate(Resources.Load("UI/MessageBox/Prefabs/DeleteRoomConfirmationCanvas"));
            var canvasScript = canvasObject.GetComponent<DeleteRoomConfirmationCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        public void OnConfirmClicked()
        {
            Window.Close();
            Application.SystemServices.SystemManager.BuildModeManager.DeleteSelectedRoom();
            Application.SystemServices.SceneResources.UIManager.RoomConstructionCanvas.GetWindow().Close(true);
            Window.NextState(typeof(Sugar.Enums.GameSubStates), "NotSet");
        }

        public void OnCancelClicked()
        {
            Window.Close();
        }
    }
}
