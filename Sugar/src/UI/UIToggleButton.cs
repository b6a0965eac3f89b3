/*
 * Shows one of two button objects according to a boolean state. SetState always updates both, but
 * raises OnStateChange only when the state changes and allowEvent is true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI
{
	public class UIToggleButton : MonoBehaviour
	{
		public GameObject activeButton;
		public GameObject inactiveButton;

		public Toggle.ToggleEvent OnStateChange;
		public TabGroupScript TabGroup;

		private bool state;
		public bool State
		{
			get { return state; }
		}

		public void SetState(bool value, bool allowEvent = true) {
			activeButton.SetActive(value);
			inactiveButton.SetActive(!value);

			if (state != value) {
				state = value;
				if (allowEvent)
					OnStateChange.Invoke(state);
			}
		}

		public void ToggleState() {
			SetState(true);
		}

		/// <summary>
		/// Flips the current state.
		/// </summary>
		public void ToggleState(bool allowEvent) {
			SetState(!state, allowEvent);
		}
	}
}
