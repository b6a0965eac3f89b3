/*
 * Base for the visual parts of a room in build mode. Scroll events on a part are handed to the
 * shared input manager, so scrolling over the room works like scrolling elsewhere. The room
 * notifications for shift, select, resize, rotate and applied changes do nothing here, so
 * subclasses override only what they need. Shading sets white at rest, blue for valid and red for
 * invalid, and subclasses change the rest shader through GetShader.
 */
using Sugar.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using Application = Sugar.Application;

namespace Sugar.WorldObjects.BuildMode.Rooms.Components
{
    public class RoomComponentScript : BaseScript, IScrollHandler
    {
        public void OnScroll(PointerEventData data)
        {
            Application.SystemServices.SceneResources.InputManagerScript.HandleScroll(data);
        }

        public virtual void Show(bool show)
        {
            Utility.SetVisible(gameObject, show);
        }

        public virtual void RoomShifted(int amountTiles, bool isWidth, bool anchored)
        {

        }

        public virtual void RoomShifted(Vector3 amount, bool anchored)
        {

        }

        public virtual void RoomSelected(bool selected)
        {

        }

        public virtual void RoomResized(int widthTiles, int depthTiles)
        {

        }

        public virtual void RoomRotated(float degrees)
        {

        }

        public virtual void ChangesApplied(int widthTiles, int depthTiles)
        {

        }

        /// <summary>
        /// At rest the part uses GetShader with white parameters, so an override there also changes
        /// how ShadeRest looks.
        /// </summary>
        public virtual void ShadeRest()
        {
            Shader shader = GetShader();
            Utility.SetShader(gameObject, shader, Shaders.WhiteParams);
        }

        public virtual void ShadeValid()
        {
            Utility.SetShader(gameObject, Shaders.GenericColoredTransparent, Shaders.BlueParams);
        }

        public virtual void ShadeInvalid()
        {
            Utility.SetShader(gameObject, Shaders.GenericColoredTransparent, Shaders.RedParams);
        }

        protected virtual Shader GetShader()
        {
            return Shaders.OrderedUnlitTexture;
        }
    }
}
