/*
 * Forwards pointer down and up events received on this object to the assigned RenderedCampScript,
 * and does nothing while none is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Camps.Components
{
	public class ForwardPressScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public RenderedCampScript RenderedCamp;

		public void OnPointerDown(PointerEventData eventData)
		{
			if (RenderedCamp != null)
			{
				RenderedCamp.OnPointerDown(eventData);
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (RenderedCamp != null)
			{
				RenderedCamp.OnPointerUp(eventData);
			}
		}
	}
}
