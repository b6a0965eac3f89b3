/*
 * Area for the room's original shape; selecting the room only moves its material between the
 * selected and unselected render queues, and sizing comes from the area base.
 */
using Sugar.Common;
using UnityEngine;
using Application = Sugar.Application;

namespace Sugar.WorldObjects.BuildMode.Rooms.Components
{
    public class OriginalAreaScript : AreaScript
    {
        #region IRoomVisualScript

        public override void RoomSelected(bool selected)
        {
            var meshRenderer = GetComponent<MeshRenderer>();
            if (selected)
            {
                meshRenderer.material.renderQueue = RenderOrders.BuildMode.SelectedOriginal;
            }
            else
            {
                meshRenderer.material.renderQueue = RenderOrders.BuildMode.UnselectedOriginal;
            }
        }

        #endregion
    }
}
