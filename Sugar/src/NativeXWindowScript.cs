/*
 * Declares a class that has no members, fields or behavior at all.
 */
using Sugar.Common;

namespace Sugar
{
	public class NativeXWindowScript 
	{
	}
}
