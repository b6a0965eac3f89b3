using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;


namespace Sugar
{
/// <summary>
/// Prevent opaque-only input collider raycasts during 3D object selection.
/// </summary>
public class TransparencyRaycaster : PhysicsRaycaster 
{
	/// <summary>
	/// Modified PhysicsRaycaster.Raycast to cast against objects without transparency alone
	/// </summary>
	/// <param name="eventData"></param>
	/// <param name="resultAppendList"></param>
	public override void Raycast (PointerEventData eventData, List<RaycastResult> resultAppendList) 
	{
	    // Create Unity ray from camera position + pointer offset
		if (eventCamera == null)
			return;

		var ray = eventCamera.ScreenPointToRay(eventData.position);
		// The maximum ray length is 10000 units. A null hit means nothing passed the transparency
		// test, so no result is added.
		var hit = Application.SystemServices.SceneResources.InputManagerScript.TransparencyRaycast(ray, 10000f, finalEventMask);
	     
		if(hit != null)
		{
			RaycastHit rch = (RaycastHit)hit;
			// LastHit and LastTouchPosition are stored for the input manager to read later.
			Application.SystemServices.SceneResources.InputManagerScript.LastHit = rch;
			Application.SystemServices.SceneResources.InputManagerScript.LastTouchPosition = eventData.pressPosition;
			
		    var result = new RaycastResult
		    {
		        gameObject = rch.collider.gameObject,
		        module = this,
		        distance = rch.distance,
		        worldPosition = rch.point,
		        worldNormal = rch.normal,
		        index = resultAppendList.Count,
		        sortingLayer = 0,
		        sortingOrder = 0
		    };
		    resultAppendList.Add(result);
		}

	}
}	
}
