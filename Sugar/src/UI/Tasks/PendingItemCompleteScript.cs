/*
 * A pooled slot marker for an item already counted as complete; Get and Dispose only take it from
 * and return it to the prefab pool.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Tasks
{
	public class PendingItemCompleteScript : MonoBehaviour
	{
		private static UIPool <PendingItemCompleteScript> pool = new UIPool <PendingItemCompleteScript>("UI/Tasks/Prefabs/PendingItemComplete");

		public static PendingItemCompleteScript Get()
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
