/*
 * Measures how allocated memory changes across a using block and logs the difference, under the
 * given label and user, when the tracker is disposed.
 */
using System;
using UnityEngine;

namespace Sugar.Common
{
	public struct MemoryTracker : IDisposable
	{
		string label;
		int startMemory;
		string logUser;

		public MemoryTracker(string key, string user = null)
		{
			startMemory = GetMemory();
			label = key;
			logUser = user;
		}

		public void Dispose()
		{
			int end = GetMemory();
			// Integer division truncates, so a growth of 1999 bytes logs 1.
			int diff = (end - startMemory) / 1000; //Get the difference in the order of kilobytes
			string message = string.Format("{0} (KB): {1}", label, diff.ToString());
			Application.Log(message, logUser, "profiling, memory, tracker");
		}

		static int GetMemory()
		{
			int amt = Convert.ToInt32(Profiler.GetTotalAllocatedMemory());
			return amt;
		}
	}
}
