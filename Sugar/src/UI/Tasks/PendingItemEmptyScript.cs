/*
 * A pooled marker for an empty item slot; Get takes one from the prefab pool and Dispose puts it
 * back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Tasks
{
	public class PendingItemEmptyScript : MonoBehaviour
	{
		private static UIPool <PendingItemEmptyScript> pool = new UIPool <PendingItemEmptyScript>("UI/Tasks/Prefabs/PendingItemEmpty");

		public static PendingItemEmptyScript Get()
		{
			var taskScript = pool.Get ();
			return taskScript;
		}

		public void Dispose()
		{
			pool.Return (this);
		}
	}
}
