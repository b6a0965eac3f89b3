using System;
using UnityEngine;

namespace Sugar
{
	/// <summary>
	/// The in-game log console: writes what is logged to the engine log. This device has no console window to
	/// open, close or clear.
	/// </summary>
	public class AppConsole : IAppConsole
	{
		public void Log( System.Object message )
		{
			Debug.Log( message );
		}

		public void LogWarning( System.Object message )
		{
			Debug.LogWarning( message );
		}

		public void LogError( System.Object message )
		{
			Debug.LogError( message );
		}

		public void LogException( System.Exception message )
		{
			Debug.LogException( message );
		}

		public void Open()
		{
		}

		public void Close()
		{
		}

		public void Clear()
		{
		}
	}
}
