/*
 * Keeps a UI window pinned over a rendered world object. Each LateUpdate, until Removed is called,
 * it projects the object's bounding box onto the screen, takes the point chosen by AnchorPoint,
 * adds RelativePosition and moves the root there through the UI camera. Init subscribes to game
 * state changes and Removed unsubscribes. On each change the window opens or closes depending on
 * the state.
 */
using System;
using Sugar.UI;
using UnityEngine;
using Sugar.WorldObjects;
using Sugar.Services.Engine;
using Sugar.Common;

namespace Sugar
{
	public class IndicatorCanvasControl : WindowScript {
		public RectTransform RootRectTransform;

		IRenderedObject renderedObject;

		/// <summary>
		/// Assigning null is ignored and the previous object is kept. A real object is positioned
		/// at once, before the RenderedObjectSet hook runs.
		/// </summary>
		public IRenderedObject RenderedObject {
			get {
				return this.renderedObject;
			}
			set {
				if (value != null) {
					this.renderedObject = value;
					this.UpdatePosition ();
					this.RenderedObjectSet ();
				}
			}
		}

		protected bool removed;

		public Origin AnchorPoint { get; set; }

		public Vector2 RelativePosition { get; set; }

		protected virtual void UpdatePosition()
		{
			// The cast to MonoBehaviour makes the null test use Unity's equality, so an object
			// that has been destroyed is skipped as well as a missing one.
			if (this.RenderedObject as MonoBehaviour != null && this.RenderedObject.UnityGameObject != null)
			{

				// Set bounds
				Vector3 bounds = this.GetPositioningBounds();
				bounds.x /= Constants.TilesPerMeter;
				bounds.y /= Constants.TilesPerMeter;
				bounds.z /= Constants.TilesPerMeter;
				Vector3[] vertices = new Vector3[8];

				// a
				vertices[0] = new Vector3(0, 0, 0);

				// b
				vertices[1] = new Vector3(bounds.x, 0, 0);

				// c
				vertices[2] = new Vector3(bounds.x, 0, bounds.z);

				// d
				vertices[3] = new Vector3(0, 0, bounds.z);

				// e
				vertices[4] = new Vector3(0, bounds.y, 0);

				// f
				vertices[5] = new Vector3(bounds.x, bounds.y, 0);

				// g
				vertices[6] = new Vector3(bounds.x, bounds.y, bounds.z);

				// h
				vertices[7] = new Vector3(0, bounds.y, bounds.z);

				for (int i = 0; i < 8; i++) {
					// Each corner goes from local to world space through the object's transform,
					// then from world space to screen pixels through the world camera.
					vertices [i] = this.RenderedObject.UnityGameObject.transform.TransformPoint (vertices [i]);
					vertices [i] = Application.SystemServices.SceneResources.WorldCamera.WorldToScreenPoint (vertices [i]);
				}

				// Get max & min for x and y
				float minX = Single.MaxValue;
				float maxX = Single.MinValue;
				float minY = Single.MaxValue;
				float maxY = Single.MinValue;
				// Builds the screen-space rectangle around the projected box. For corners spanning
				// x 100 to 200 and y 50 to 150, Bottom gives (150, 50) and TopLeft gives (100,
				// 150).
				for (int i = 0; i < 8; i++)
				{
					minX = Math.Min(vertices[i].x, minX);
					maxX = Math.Max(vertices[i].x, maxX);
					minY = Math.Min(vertices[i].y, minY);
					maxY = Math.Max(vertices[i].y, maxY);
				}

				Vector3 tempVector;
				switch (this.AnchorPoint)
				{
					case Origin.Bottom:
						tempVector = new Vector3((maxX + minX) / 2, minY, 0);
						break;
					case Origin.BottomLeft:
						tempVector = new Vector3(minX, minY, 0);
						break;
					case Origin.BottomRight:
						tempVector = new Vector3(maxX, minY, 0);
						break;
					case Origin.Center:
						tempVector = new Vector3((maxX + minX) / 2, (maxY + minY) / 2, 0);
						break;
					case Origin.Left:
						tempVector = new Vector3(minX, (maxY + minY) / 2, 0);
						break;
					case Origin.Right:
						tempVector = new Vector3(maxX, (maxY + minY) / 2, 0);
						break;
					case Origin.Top:
						tempVector = new Vector3((maxX + minX) / 2, maxY, 0);
						break;
					case Origin.TopLeft:
						tempVector = new Vector3(minX, maxY, 0);
						break;
					case Origin.TopRight:
						tempVector = new Vector3(maxX, maxY, 0);
						break;
					default:
						tempVector = Vector3.zero;
						break;
				}

				// RelativePosition is added in screen pixels, so an offset of (0, 20) turns (150,
				// 50) into (150, 70).
				tempVector.x += this.RelativePosition.x;
				tempVector.y += this.RelativePosition.y;

				Vector3 newPosition = Application.SystemServices.SceneResources.UICamera.ScreenToWorldPoint (tempVector);
				this.RootRectTransform.transform.position = newPosition;

				// Round the local position
				Vector3 tempPosition = this.RootRectTransform.transform.localPosition;
				// Rounds the local position to whole units, and sets local z to 0 after the
				// screen-to-world conversion.
				tempPosition.x = Mathf.Round(tempPosition.x);
				tempPosition.y = Mathf.Round(tempPosition.y);
				tempPosition.z = 0;
				this.RootRectTransform.transform.localPosition = tempPosition;
			}
		}

		protected virtual Vector3 GetPositioningBounds()
		{
			return this.RenderedObject.Controller.Bounds;
		}

		protected virtual void RenderedObjectSet() {
		}

		public bool IsSingleton {
			get;
			set;
		}

		#region Events
		protected virtual void LateUpdate()
		{
			if (!this.removed) {
				// Repositioning is skipped only while visiting when the engine state is not
				// Normal.
				if (Application.SystemServices.EngineService.State == EngineState.Normal || !Application.SystemServices.VisitService.Visiting)
				{
					this.UpdatePosition();
				}
			}
		}

		public override void NextState(Type stateType, string state) {
			base.NextState (stateType, state);
			// Only ItemStates transitions are forwarded to the rendered object's controller; any
			// other state type goes to the base class alone.
			if(stateType == typeof(Enums.ItemStates)) {
				this.RenderedObject.Controller.State.Set(state);
			}
		}

		/// <summary>
		/// Stops the LateUpdate repositioning and removes the handler added in Init; it does not
		/// close the window.
		/// </summary>
		public virtual void Removed()
		{
			this.removed = true;
			Application.SystemServices.GlobalData.GameStateChangeCommand.RemoveHandler(this.OnGameStateChangedHandler);
		}

		public virtual void Show()
		{
			if (this.CanShow()) {
				this.Open (true);
			}
		}

		public virtual void Hide()
		{
			this.Close ();
		}

		public override void Init()
		{
			base.Init();
			Application.SystemServices.GlobalData.GameStateChangeCommand.AddHandler(this.OnGameStateChangedHandler);
		}

		/// <summary>
		/// Hidden in the "Build" and "Design" game states and shown in any other state.
		/// </summary>
		public virtual bool CanShow () {
			bool showing = true;

			switch (Application.SystemServices.GlobalData.GameState.Current)
			{
				case "Build":
					showing = false;
					break;
				case "Design":
					showing = false;
					break;
			}
			return showing;
		}

		public virtual void OnGameStateChangedHandler(object sender)
		{
			// Skips items whose controller is destroyed; Show checks CanShow again before opening.
			if(!this.RenderedObject.Controller.Destroyed) {
				if (this.CanShow ()) {
					this.Show ();
				} else {
					this.Close ();
				}
			}
		}
		#endregion
	}
}
