/*
 * Keeps every tutorial arrow it creates in one list, so the arrows can be found, shown, hidden and
 * removed by name or by the object they point at. Arrows come in three kinds: a screen arrow
 * attached to a UI GameObject and opened at once, a bag arrow on the indicator canvas bound to a
 * specialty item and its tutorial delegate, and a world arrow on the indicator canvas that follows
 * a controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sugar.Tutorial;
using Sugar.UI;
using Sugar.UI.Tutorial;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items.Specialty;

namespace Sugar
{
	public class TutorialArrowManager
	{
		private readonly List<ITutorialArrow> arrows = new List<ITutorialArrow>();

		public void CreateArrowControl(string name, GameObject go, ArrowInfo arrowInfo, bool enableAnimation)
		{
			TutorialArrowScript script = TutorialArrowScript.Create();
			script.EnableAnimation(enableAnimation);
			script.name = name;
			script.Offset = arrowInfo.Offset.ToVector3();
			script.UIObject = go;
			script.Rotate(new Vector3(0, 0, arrowInfo.Angle));
			arrows.Add(script);
			script.Open(true);
		}

		public void CreateBagArrow(string name, ArrowInfo arrowInfo, SpecialtyItemController specialtyItemController,  TutorialSpecialtyItemDelegate specialtyItemDelegate, bool enableAnimation)
		{
			var indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
			var script = indicatorCanvas.CreateControl<TutorialBagArrowScript>(specialtyItemController) as TutorialBagArrowScript;
			script.name = name;
			script.EnableAnimation(enableAnimation);
			script.Rotate(new Vector3(0, 0, arrowInfo.Angle));
			script.offset = arrowInfo.Offset.ToVector3();
			arrows.Add(script);
			script.ItemDelegate = specialtyItemDelegate;
			script.ItemController = specialtyItemController;
		}

		public void CreateWorldArrow(string name, ArrowInfo arrowInfo, BaseController baseController, bool enableAnimation)
		{
			var indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
			var script = indicatorCanvas.CreateControl<TutorialArrowScript>(baseController) as TutorialArrowScript;
			script.name = name;
			script.EnableAnimation(enableAnimation);
			script.Rotate(new Vector3(0, 0, arrowInfo.Angle));
			script.offset = arrowInfo.Offset.ToVector3();
			arrows.Add(script);
		}

		public void Remove(string name)
		{
			// Names need not be unique, so every arrow with the name is removed; FindAll returns a
			// separate list, so removing entries does not disturb the loop.
			var items = arrows.FindAll(x => x.Name == name);
			var indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;

			foreach (var item in items)
			{
				arrows.Remove(item);
				// Equals(null) also catches Unity objects that were already destroyed; those are
				// only dropped from the list.
				if( item != null && !item.Equals(null) )
				{
					// Canvas controls are removed through the indicator canvas, while other arrows
					// destroy themselves.
					if(item is IndicatorCanvasControl)
						indicatorCanvas.Remove(item as IndicatorCanvasControl);
					else
						item.Destroy();
				}
			}
		}

		public void Remove(BaseController baseController)
		{
			if (baseController != null)
			{
			    // Only TutorialArrowScript entries on the same rendered object leave the list; the
			    // UI manager then removes the windows parented to that object.
			    var items = arrows.OfType<TutorialArrowScript>().ToList().FindAll(x => x.RenderedObject == baseController.RenderedObject);
			    foreach (var item in items)
			        arrows.Remove(item);
				
				Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(baseController.RenderedObject);
			}
		}

		public ITutorialArrow Find(string name)
		{
			// Returns the first arrow with the name, or null when there is none.
			ITutorialArrow item = arrows.Find(x => x.Name == name);
			return item;
		}

		public void ShowAll()
		{
			arrows.ForEach(x => x.Show());
		}

		public void HideAll()
		{
			arrows.ForEach(x => x.Hide());
		}
	}
}
