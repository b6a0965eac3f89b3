using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Tasks
{
	/// <summary>
	/// Base of an objective row in the task list: its description and its check mark.
	/// </summary>
	public class ObjectiveScript : MonoBehaviour
	{
		public Text Text;
		public GameObject CheckObject;
	}
}
