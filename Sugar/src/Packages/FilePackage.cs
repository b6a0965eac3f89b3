/*
 * Protobuf records for a file package: its set, client and package version, and its item and
 * portrait file lists.
 */
using System.Collections.Generic;
using Sugar.Common;
using ProtoBuf;

namespace Sugar.Packages
{
	[ProtoContract]
	public class FilePackage
	{
		[ProtoMember(1)]
		public string Set
		{
			get;
			set;
		}

		[ProtoMember(2)]
		public string ClientVersion
		{
			get;
			set;
		}

		[ProtoMember(3)]
		public string PackageVersion
		{
			get;
			set;
		}

		[ProtoMember(4)]
		public ItemFiles ItemFiles
		{
			get;
			set;
		}

		[ProtoMember(6)]
		public PortraitFiles PortraitFiles
		{
			get;
			set;
		}
	}

    [ProtoContract]        
    public class ItemFiles
    {      
        [ProtoMember(1)]
        public List<File> Files
        {
            get;
            set;
        }

		/// <summary>
		/// New instances start with an empty list rather than null.
		/// </summary>
		public ItemFiles()
        {
            Files = new List<File>();
        }        
    }
}
