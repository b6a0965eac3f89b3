/*
 * An abstract text component that exposes its GameObject and a text property; its color setters
 * throw unless a subclass overrides them.
 */
using UnityEngine;

namespace Sugar.UI
{
	public abstract class TextWrapper : MonoBehaviour {
		public abstract GameObject UnityGameObject{ get; }
		public abstract string text{ get; set; }

		public virtual void SetColor(UnityEngine.Color color)
		{
			throw new System.NotImplementedException ();
		}

		public virtual void SetOutlineColor(Color color)
		{
			throw new System.NotImplementedException ();
		}
	}
}
