/*
 * Declares what a scene script exposes: its GameObject, world and local positions, renderer and
 * colliders.
 */
using UnityEngine;
using Sugar.Common;

namespace Sugar
{
	public interface IBaseScript
	{
		GameObject UnityGameObject { get; }
		
		Vector3 WorldPosition { get; set; }
		Vector3 LocalPosition { get; set; }
		
		Renderer Renderer { get; }
		Collider Collider { get; }
		BoxCollider BoxCollider { get; }
	}
}
