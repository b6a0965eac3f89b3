/*
 * Implements IRenderedObject2D for texture items with mostly fixed answers, so code written for
 * sprite-based objects can hold these too. Rotation, facing, sorting, state and shader calls do
 * nothing, and facing and validity queries report success. Several members that would need sprite
 * data throw NotImplementedException, so callers must avoid them for texture items. Bounds is set
 * by the factory, and Controller exposes Object2DController.
 */
using System;
using UnityEngine;


namespace Sugar.WorldObjects.Items.Specialty.TextureItem {

	public class RenderedTextureItemScript : RenderedObjectScript, IRenderedObject2D {

		private bool plotObject;

		/// <summary>
		/// Exposes Object2DController as the base controller, so it is null until that property is
		/// assigned.
		/// </summary>
		public override BaseController Controller {
			get {
				return Object2DController;
			}
		}

		/// <summary>
		/// Throws on every read, as do CurrentSprite, CurrentDirection and CurrentShaderState, so
		/// generic code must not read them on texture items.
		/// </summary>
		public Components.InvalidLocationCheckScript InvalidLocationCheck {
			get {
				throw new NotImplementedException ();
			}
		}

		public bool InvalidLocation { get; set; }
		public int WorldOrientation { get; set; }
		public Object2DController Object2DController { get; set; }
		public GameObject SpriteContainer { get; set; }
		public bool PlotObject { 
			get { return plotObject; }
			set { plotObject = value; }
		}

		/// <summary>
		/// Size in meters, set by RenderedTextureItemFactory from the asset's tile bounds.
		/// </summary>
		public Vector3 Bounds { get; set; }
		public Sugar.WorldObjects.Items.Components.IShaderSelector ShaderSelector { get; set; }
		public Action ForwardClick { get; set; }

		public ItemSprite CurrentSprite { get { throw new NotImplementedException (); } }
		public DirectionScript CurrentDirection { get { throw new NotImplementedException (); } }
		public Sugar.WorldObjects.Items.Components.ShaderStateConfig CurrentShaderState { get { throw new NotImplementedException (); } }

		#region IRenderedObject2D implementation

		public int SortLayersNeeded { get{ return 0; } set { } }	//This doesn't really do anything, just needed for compatibility with other IRenderedObject2D objects
		public Color Shade { get; set; }
		public Behavior.NpcBehavior Behavior { get; set; }

		/// <summary>
		/// Orientation is fixed at 0, and SetLocalOrientation reports success without storing
		/// anything.
		/// </summary>
		public int GetLocalOrientation() {
			return 0;
		}

		public bool SetLocalOrientation(int orientation) {
			return true;
		}

		public void SetCameraOrientation(int rotation) { }
		public void SetSortOrder(int sortingOrder) { }
		public string GetState() { return string.Empty; }
		public void SetState(string state, bool overrideUpdated = false) { }
		public void RotateClockwise() { }
		public void RotateCounterClockwise() { }
		public void Rotate180() { }
		/// <summary>
		/// The face calls return true and change nothing.
		/// </summary>
		public bool FaceSouth() { return true; }
		public bool FaceWest() { return true; }
		public bool FaceNorth() { return true; }
		public bool FaceEast() { return true; }
		public void ShowSelectionMesh(bool show) { }
		public void UpdateShaderState() { }
		public void SetShaderState (ShaderState shaderState) { }
		public void SetShaderState (Components.ShaderStateConfig renderState) { }

		/// <summary>
		/// Pixel and center queries throw, while TestForOpacity always reports opaque and
		/// GetWorldCenter returns the world origin.
		/// </summary>
		public Color GetPixel(Vector3 world) { throw new NotImplementedException (); }
		public bool TestForOpacity(Vector3 world, int radius = 7) { return true; }
		public void Fade(float to, float duration, Action done = null) { }
		public Vector3 GetCenter() { throw new NotImplementedException (); }
		public Vector3 GetWorldCenter() { return Vector3.zero; }
		/// <summary>
		/// Invalid-location bookkeeping throws, but SetValid, LocationValid and SetLocationValid
		/// behave as if the location were always valid.
		/// </summary>
		public void SetInvalidLocationFlag(bool value) { throw new NotImplementedException (); }
		public void CheckValidity(bool initial = false) { throw new NotImplementedException (); }
		public Vector3 GetLastGoodPosition() { throw new NotImplementedException (); }
		public int GetLastGoodRotation() { throw new NotImplementedException (); }
		public bool HasHadValidLocation() { throw new NotImplementedException (); }
		public void SetHasHadValidLocation(bool valid) { throw new NotImplementedException (); }
		public bool RestingInvalid() { throw new NotImplementedException (); }
		public void SetValid() { }
		public bool LocationValid() { return true; }
		public void SetLocationValid(bool valid) { }
		public void ShowStackingGrid(bool show) { throw new NotImplementedException (); }

		/// <summary>
		/// Passes the inherited UnityGameObject to Destroy instead of running base.Destroy.
		/// </summary>
		public override void Destroy() {
			Destroy(UnityGameObject);
		}
		#endregion
	}
}
