/*
 * Handles a pointer click on the wall: it runs the wall controller's click command only when the
 * controller's CanClick returns true.
 */
using Sugar.WorldObjects;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Walls
{
    public class WallClicker : MonoBehaviour, IPointerClickHandler
    {
        public RenderedWallScript RenderedWall { get; set; }
        public BoxCollider BoxCollider { get; set; }

        public void OnPointerClick(PointerEventData data)
        {
            WallController c = RenderedWall.WallController;
            if(c.CanClick())
            {
                c.ClickCommand.Execute();
            }
        }
    }
}
