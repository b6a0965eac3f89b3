/*
 * A protobuf record that pairs a database name with its File payload.
 */
using Sugar.Common;
using ProtoBuf;

namespace Sugar.Packages
{
	[ProtoContract]
	public class Database
	{
		[ProtoMember(1)]
		public string Name
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public File File
		{
			get;
			set;
		}
	}
}
