using UnityEngine;

namespace Sugar.Common
{
    /// <summary>
    /// Where a world object appears on the screen, through the world camera.
    /// </summary>
    public static class GameObjectExtension
    {
        public static Vector3 WorldToScreenPosition(this GameObject gameObject)
        {
            return Application.SystemServices.SceneResources.WorldCamera.WorldToScreenPoint(gameObject.transform.position);
        }
    }
}
