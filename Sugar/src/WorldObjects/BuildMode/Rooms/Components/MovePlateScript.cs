/*
 * Shows the move plate only while its room is selected by activating or deactivating the whole
 * object, and shades it at rest with a transparent unlit shader.
 */
using Sugar.Common;
using UnityEngine;
using Application = Sugar.Application;
using Object = UnityEngine.Object;

namespace Sugar.WorldObjects.BuildMode.Rooms.Components
{
    public class MovePlateScript : RoomComponentScript
    {
        public override void RoomSelected(bool selected)
        {
            gameObject.SetActive(selected);
        }

        protected override Shader GetShader()
        {
            return Shaders.OrderedUnlitTransparent;
        }
    }
}
