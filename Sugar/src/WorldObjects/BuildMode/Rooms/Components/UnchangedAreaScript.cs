/*
 * Area for the unchanged part of a room; selecting the room swaps its texture and its render queue
 * between selected and unselected settings.
 */
using UnityEngine;
using Application = Sugar.Application;

namespace Sugar.WorldObjects.BuildMode.Rooms.Components
{
    public class UnchangedAreaScript : AreaScript
    {
        private void Start()
        {
        }

        #region IRoomVisualScript

        public override void RoomSelected(bool selected)
        {
            var meshRenderer = GetComponent<MeshRenderer>();
            if (selected)
            {
                // Both textures are loaded again on every call instead of being kept in a field.
                meshRenderer.material.mainTexture = Resources.Load<Texture2D>("UnchangedTexture");
                meshRenderer.material.renderQueue = RenderOrders.BuildMode.SelectedUnchanged;
            }
            else
            {
                meshRenderer.material.mainTexture = Resources.Load<Texture2D>("InactiveTexture");
                meshRenderer.material.renderQueue = RenderOrders.BuildMode.UnselectedUnchanged;
            }
        }

        #endregion

    }
}
