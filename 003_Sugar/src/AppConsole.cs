using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sugar
{
	/// <summary>
	/// The in-game log console: keeps the lines logged since the last Clear, writes them to the engine log,
	/// and is shown while open.
	/// </summary>
	public class AppConsole : IAppConsole
	{
		public List<string> Lines { get; private set; }
		public bool IsOpen { get; private set; }

		public AppConsole()
		{
			Lines = new List<string>();
		}

		public void Log( System.Object message )
		{
			Lines.Add( "Log: " + message );
			Debug.Log( message );
		}

		public void LogWarning( System.Object message )
		{
			Lines.Add( "Warning: " + message );
			Debug.LogWarning( message );
		}

		public void LogError( System.Object message )
		{
			Lines.Add( "Error: " + message );
			Debug.LogError( message );
		}

		public void LogException( System.Exception message )
		{
			Lines.Add( "Exception: " + message );
			Debug.LogException( message );
		}

		public void Open()
		{
			IsOpen = true;
		}

		public void Close()
		{
			IsOpen = false;
		}

		public void Clear()
		{
			Lines.Clear();
		}
	}
}
