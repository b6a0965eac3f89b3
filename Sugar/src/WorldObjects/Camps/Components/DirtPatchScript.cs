/*
 * Swaps the patch renderer's material between the tapped and untapped materials assigned in the
 * inspector.
 */
using UnityEngine;
namespace Sugar.WorldObjects.Camps.Components
{
	public class DirtPatchScript : BaseScript
	{
		public Material TappedMaterial;
		public Material UntappedMaterial;

		public void SetTappedState(bool tapInProgress)
		{
			Renderer.material = tapInProgress ? TappedMaterial : UntappedMaterial;
		}
	}
}
