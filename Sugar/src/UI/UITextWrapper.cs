using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI
{
	/// <summary>
	/// A TextWrapper over the UI Text (and its Outline) on its own object.
	/// </summary>
	public class UITextWrapper : TextWrapper {
		public override GameObject UnityGameObject { get { return gameObject; } }

		public override string text
		{
			get { return GetComponent<Text>().text; }
			set { GetComponent<Text>().text = value; }
		}

		public override void SetColor(Color color)
		{
			GetComponent<Text>().color = color;
		}

		public override void SetOutlineColor(Color color)
		{
			GetComponent<Outline>().effectColor = color;
		}
	}
}
