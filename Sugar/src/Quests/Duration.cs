/*
 * A protobuf length of time, given as a DurationUnits unit plus an integer count.
 */
using ProtoBuf;

namespace Sugar.Quests
{
	[ProtoContract]
	public class Duration
	{
		[ProtoMember(1)]
		public DurationUnits Units { get; set; }

		[ProtoMember(2)]
		public int Value { get; set;}

		public override string ToString()
		{
			return string.Format("[Duration: Units={0}, Value={1}]", Units, Value);
		}
	}
}
