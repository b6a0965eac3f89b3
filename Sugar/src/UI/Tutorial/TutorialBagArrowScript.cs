/*
 * Tutorial arrow whose button click passes ItemController to ItemDelegate.OnClicked; both
 * properties must be set before the click.
 */
using System;
using UnityEngine;
using Sugar.WorldObjects.Items.Specialty;
using Sugar;

namespace Sugar.UI.Tutorial
{
	public class TutorialBagArrowScript : TutorialArrowScript {
		
		public ISpecialtyItemDelegate ItemDelegate {
			get;
			set;
		}

		public SpecialtyItemController ItemController {
			get;
			set;
		}

		public void ArrowButtonClicked()
		{
			this.ItemDelegate.OnClicked (this.ItemController);
		}

		/// <summary>
		/// Looks up the prefab's component as the base TutorialArrowScript and sets its anchor to
		/// the centre.
		/// </summary>
		public static TutorialArrowScript Create()
		{
			GameObject go = UnityEngine.Object.Instantiate(Resources.Load("UI/Tutorial/Prefabs/TutorialBagArrow")) as GameObject;
			TutorialArrowScript tutorialArrow = go.GetComponent<TutorialArrowScript>();
			tutorialArrow.AnchorPoint = Origin.Center;

			return tutorialArrow;
		}
	}
}
