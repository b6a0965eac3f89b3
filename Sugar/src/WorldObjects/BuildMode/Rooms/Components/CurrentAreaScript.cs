/*
 * Area for the room's current shape; selecting the room only moves its material between the
 * selected and unselected render queues, and sizing comes from the area base.
 */
using Sugar.Common;
using UnityEngine;
using Application = Sugar.Application;

namespace Sugar.WorldObjects.BuildMode.Rooms.Components
{
    public class CurrentAreaScript : AreaScript
    {
        #region IRoomVisualScript

        public override void RoomSelected(bool selected)
        {
            var meshRenderer = GetComponent<MeshRenderer>();
            if (selected)
            {
                meshRenderer.material.renderQueue = RenderOrders.BuildMode.SelectedCurrent;
            }
            else
            {
                meshRenderer.material.renderQueue = RenderOrders.BuildMode.UnselectedCurrent;
            }
        }

        #endregion
    }
}
