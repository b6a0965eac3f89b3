/*
 * A protobuf container for a package's game metadata. It holds the set and version identity,
 * balancing data, a database, item art assets, quests, tasks, dialogs and speakers. The tags run 1
 * to 4, then 7 to 12.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Sugar.Balancing;
using Sugar.Dialogs;
using Sugar.Quests;
using Sugar.Tasks;
using Sugar.WorldObjects.Items;
using Object = UnityEngine.Object;

namespace Sugar.Packages
{
	[ProtoContract]
	public class MetadataPackage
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
		public BalancingData BalancingData
		{
			get;
			set;
		}
		
		/// <summary>
		/// The tag numbers are fixed by data already written; reusing or changing them would
		/// misread existing packages.
		/// </summary>
		[ProtoMember(7)]
        public Database Database
        {
            get;
            set;
        }
		
		[ProtoMember(8)]
		public List<ArtAssetObject> Items
		{
			get;
			set;
		}
		
		[ProtoMember(9)]
		public List<Quest> Quests
		{
			get;
			set;
		}
		
		[ProtoMember(10)]
		public List<TaskData> Tasks
		{
			get;
			set;
		}

		[ProtoMember(11)]
		public List<Dialog> Dialogs
		{
			get;
			set;
		}

		[ProtoMember(12)]
		public List<Speaker> Speakers
		{
			get;
			set;
		}
    }
}
