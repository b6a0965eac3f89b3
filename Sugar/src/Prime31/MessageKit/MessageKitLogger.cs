using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31.MessageKit
{
	public static class MessageKitLogger
	{
		public static void LogListeners( List<Action> list )
		{
			var sb = string.Format( "{0} - Message listener count: {1}", DateTime.Now.ToString(), list.Count.ToString() );
			// Lists from the last entry back to the first. A listener without a Target, such as a
			// static method, is named by its declaring type.
			for( var i = list.Count - 1; i >= 0; i-- )
				sb += string.Format( "{0}{1}.{2}", Environment.NewLine, ( list[i].Target != null ? list[i].Target.GetType() : list[i].Method.DeclaringType ).Name, list[i].Method.Name );
			Sugar.Application.DevLog( sb );
		}


		public static void LogListeners<T>( List<Action<T>> list )
		{
			var sb = string.Format( "{0} - Message listener count: {1}", DateTime.Now.ToString(), list.Count.ToString() );
			for( var i = list.Count - 1; i >= 0; i-- )
				sb += string.Format( "{0}{1}.{2}", Environment.NewLine, ( list[i].Target != null ? list[i].Target.GetType() : list[i].Method.DeclaringType ).Name, list[i].Method.Name );
			Sugar.Application.DevLog( sb );
		}
	}
}
