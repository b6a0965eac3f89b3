/*
 * Base behaviour that gives access to its GameObject and position and looks up the Renderer,
 * Collider and BoxCollider on first use.
 */
using UnityEngine;

namespace Sugar
{
    public class BaseScript : MonoBehaviour, IBaseScript {

		/// <summary>
		/// Filled on first access through the matching property.
		/// </summary>
		private Renderer rendererComponent;
		private Collider colliderComponent;
		private BoxCollider boxCollider;

		public UnityEngine.GameObject UnityGameObject
		{
			get
			{
				return gameObject;
			}
		}

		public Vector3 WorldPosition
		{
			get
			{
				return transform.position;
			}

			set
			{
				transform.position = value;
			}
		}

		public Vector3 LocalPosition
		{
			get
			{
				return transform.localPosition;
			}

			set
			{
				transform.localPosition = value;
			}
		}

		public Renderer Renderer
		{
			get
			{
				// The lookup runs again whenever the cache is null. That covers a component that
				// is missing or, by Unity's null check, destroyed.
				if (rendererComponent == null)
				{
					rendererComponent = GetComponent<Renderer>();
				}

				return rendererComponent;
			}
		}

		public Collider Collider
		{
			get
			{
				if (colliderComponent == null)
				{
					colliderComponent = GetComponent<Collider>();
				}

				return colliderComponent;
			}
		}

		public BoxCollider BoxCollider
		{
			get
			{
				if (boxCollider == null)
				{
					boxCollider = GetComponent<BoxCollider>();
				}

				return boxCollider;
			}
		}
	}
}
