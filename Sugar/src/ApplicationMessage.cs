/*
 * Lists the application lifecycle events as an enumeration marked with MessageEnum.
 */
using Sugar.Common;

namespace Sugar
{
	[MessageEnum]
	public enum ApplicationMessage
	{
		Start,
		EnterBackground,
		LooseFocus,
		GainFocus,
		ReturnFromBackground,
	}
}
