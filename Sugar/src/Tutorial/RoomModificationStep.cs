using Sugar.UI;

namespace Sugar.Tutorial
{
    /// <summary>
    /// Base of the wall-drag steps: the room construction canvas's accept button is held off until
    /// the walls have been dragged.
    /// </summary>
    public class RoomModificationStep : DefaultStep
    {
        protected void DisableRoomAcceptButton()
        {
            RoomCanvas.DisableAcceptButton();
        }

        protected void EnableRoomAcceptButton()
        {
            RoomCanvas.EnableAcceptButton();
        }

        static RoomConstructionCanvasScript RoomCanvas
        {
            get { return Application.SystemServices.SceneResources.UIManager.RoomConstructionCanvas as RoomConstructionCanvasScript; }
        }
    }
}
