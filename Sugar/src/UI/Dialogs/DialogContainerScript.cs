/*
 * Holds a dialog canvas object and returns it on request.
 */
using UnityEngine;

namespace Sugar.UI.Dialogs
{
	public class DialogContainerScript : MonoBehaviour {

		public GameObject DialogCanvas;

		public GameObject GetDialogCanvas() {
			return DialogCanvas;
		}
	}
}
