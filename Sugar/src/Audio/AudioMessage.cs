using Sugar.Common;

namespace Sugar.Audio
{
	/// <summary>
	/// Represents an enumeration of sound messages
	/// </summary> 
	[MessageEnum]
	public enum AudioMessage
	{
		/// <summary>
		/// Declaration order fixes the underlying values, so new messages belong after this one.
		/// </summary>
		ConfigureAudio
	}
}
