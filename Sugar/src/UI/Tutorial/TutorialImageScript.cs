/*
 * Factory methods that instantiate tutorial image prefabs and register each one as a canvas on the
 * "Dialog" layer at sorting order 6 through the base Initialize. The card and circle variants load
 * fixed prefabs as they are. The two Create overloads load a generic image prefab, assign a sprite
 * loaded from Resources at its native pixel size, and position it either with centered anchors or
 * with anchors the caller supplies.
 */
using Sugar.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Tutorial {
	public class TutorialImageScript : BaseCanvas {

		public Image Image;

		public static TutorialImageScript CreateCard() {
			var component = Instantiate( Resources.Load( "UI/Tutorial/Prefabs/TutorialCardImage" ) ) as GameObject;
			var scriptComponent = component.GetComponent<TutorialImageScript>();
			Initialize( scriptComponent, "Dialog", 6 );
			return scriptComponent;
		}

		public static TutorialImageScript CreateCircle() {
			var component = Instantiate( Resources.Load( "UI/Tutorial/Prefabs/TutorialCircleImage" ) ) as GameObject;
			var scriptComponent = component.GetComponent<TutorialImageScript>();
			Initialize( scriptComponent, "Dialog", 6 );
			return scriptComponent;
		}
		
		public static TutorialImageScript Create(string spritePath, Vector3 position) {

			var component = Instantiate( Resources.Load( "UI/Tutorial/Prefabs/TutorialImage" ) ) as GameObject;
			var scriptComponent = component.GetComponent<TutorialImageScript>();
			// The sprite is looked up by its Resources path, so the path is relative to a
			// Resources folder and has no file extension.
			scriptComponent.Image.sprite = Resources.Load<Sprite>( spritePath );
			// SetNativeSize sizes the rect to the sprite's pixel dimensions before the canvas is
			// initialized and placed.
			scriptComponent.Image.SetNativeSize();
			Initialize( scriptComponent, "Dialog", 6 );
			var rectTransform = scriptComponent.transform as RectTransform;
			// With both anchors at the parent's center, the rect keeps its native size instead of
			// stretching with the parent.
			rectTransform.anchorMax = new Vector2(0.5f,0.5f);
			rectTransform.anchorMin = new Vector2(0.5f,0.5f);
			rectTransform.localPosition = position;
			return scriptComponent;
		}

		public static TutorialImageScript Create(string spritePath, Vector3 position, Vector2 anchorMin, Vector2 anchorMax){
			
			var component = Instantiate( Resources.Load( "UI/Tutorial/Prefabs/TutorialImage" ) ) as GameObject;
			var scriptComponent = component.GetComponent<TutorialImageScript>();
			scriptComponent.Image.sprite = Resources.Load<Sprite>( spritePath );
			scriptComponent.Image.SetNativeSize();
			Initialize( scriptComponent, "Dialog", 6 );
			var rectTransform = scriptComponent.transform as RectTransform;
			// When anchorMin and anchorMax differ on an axis, the rect stretches with its parent
			// on that axis, and the native size from SetNativeSize then acts as an offset on top
			// of the anchored area.
			rectTransform.anchorMin = anchorMin;
			rectTransform.anchorMax = anchorMax;
			// localPosition is applied after the anchors so that the final placement reflects the
			// new anchor setup.
			rectTransform.localPosition = position;
			return scriptComponent;
		}
		
	}
}
