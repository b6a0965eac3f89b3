/*
 * Declares a console that logs objects at three severities, logs exceptions, and can be opened,
 * closed and cleared.
 */
using System;

namespace Sugar
{
	public interface IAppConsole
	{
		void Log( System.Object message );
		void LogWarning( System.Object message );
		void LogError( System.Object message );
		void LogException( System.Exception message );

		void Open();
		void Close();
		void Clear();
	}
}
