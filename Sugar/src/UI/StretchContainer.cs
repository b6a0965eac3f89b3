using UnityEngine;

namespace Sugar.UI
{
	/// <summary>
	/// Keeps its RectTransform at the prefab's height plus VerticalPadding, so a row grows by the
	/// content placed below it.
	/// </summary>
	public class StretchContainer : MonoBehaviour
	{
		private float baseHeight;
		private float verticalPadding;

		public float VerticalPadding
		{
			get { return verticalPadding; }
			set
			{
				verticalPadding = value;
				((RectTransform)transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, baseHeight + value);
			}
		}

		private void Awake()
		{
			baseHeight = ((RectTransform)transform).rect.height;
		}
	}
}
