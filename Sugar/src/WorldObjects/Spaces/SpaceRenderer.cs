using UnityEngine;

namespace Sugar.WorldObjects.Spaces
{
    /// <summary>
    /// Creates the GameObject for the Space type.
    /// </summary>
    public class SpaceRenderer
    {
		/// <summary>
		/// Returns a bare GameObject with no components.
		/// </summary>
		public static GameObject Render() {

			GameObject gameObject = new GameObject("Space");

			return gameObject;
		}
    }
}
