using UnityEngine;

namespace Sugar.UI
{
	/// <summary>
	/// A group of UIToggleButton tabs (those whose TabGroup is this group) of which one is on.
	/// </summary>
	public class TabGroupScript : MonoBehaviour
	{
		/// <summary>
		/// The clicked tab turns on and the group's others turn off; each tab's change event fires.
		/// </summary>
		public virtual void TabClicked(GameObject clickedObject)
		{
			foreach (UIToggleButton tab in GetComponentsInChildren<UIToggleButton>(true))
			{
				if (tab.TabGroup == this)
				{
					tab.SetState(tab.gameObject == clickedObject);
				}
			}
		}
	}
}
