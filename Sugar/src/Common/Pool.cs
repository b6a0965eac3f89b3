using System;
using System.Collections.Generic;

namespace Sugar.Common
{
	/// <summary>
	/// LIFO pool; Return does no reset or duplicate check, so an object returned twice is handed
	/// out twice.
	/// </summary>
	public class Pool<T>
	{
		public delegate T CreateObject();

		readonly CreateObject activator;
		readonly Stack<T> stack = new Stack<T>();

		public Pool(CreateObject activator)
		{
			this.activator = activator;
		}

		/// <summary>
		/// Gets an instantiated object
		/// </summary>
		/// <remarks> Otherwise creates new object
		/// </remarks>
		public T Get(Action<T> initialization = null)
		{
			T result = default(T);
			if (stack.Count > 0)
			{
				result = stack.Pop();
			}
			else
			{
				result = activator();
				// Runs only on newly created objects; popped ones come back as returned.
				if (initialization != null)
					initialization(result);
			}
			return result;
		}

		/// <summary>
		/// When we want to return a object to the pool
		/// </summary>
		public void Return(T returnObject)
		{
			stack.Push(returnObject);
		}
	}
}
