/*
 * Holds a span as a start value and a length, both settable after construction.
 */
namespace Sugar.Common
{
	public class Overlap
	{
		public float Start { get; set; }
		public float Length { get; set; }

		public Overlap( float start, float length )
		{
			Start = start;
			Length = length;
		}
	}
}
