/*
 * Data shapes for a cloud user profile. DorrivioUserProfile extends the SDK's CMUserProfile with
 * display and identity fields and a nested DorrivioUserData record. That record holds level,
 * version, segment and a list of commands. Each class creates its nested object in its
 * constructor, and each ToString override produces a one-line bracketed dump of its fields.
 */
using System;
using System.Collections.Generic;
using CloudMineSDK.Model;

namespace Sugar
{
	namespace Services
	{
		namespace CloudMine
		{
			public class DorrivioUserData
			{
				public string LastUpdate { get; set; }
				public int Level { get; set; }
				public string MasterUUID { get; set; }
				public bool FailedLogin { get; set; }
				public string SqlFilename { get; set; }
				public string Version { get; set; }
				public string Segment { get; set; }
				public List<CloudMineCommand> Commands { get; set; }

				/// <summary>
				/// Starts with an empty command list, so callers can add to Commands without a null
				/// check.
				/// </summary>
				public DorrivioUserData ()
				{
					this.Commands = new List<CloudMineCommand>();
				}

				public override string ToString ()
				{
					// List's ToString prints the list's type name, not the commands inside it.
					return string.Format ("[DorrivioUserData: LastUpdate={0}, MasterUUID={1}, FailedLogin={2}, SqlFilename={3}, Version={4}, Segment={5}, Commands={6}]", LastUpdate, MasterUUID, FailedLogin, SqlFilename, Version, Segment, this.Commands);
				}
			}

			/// <summary>
			/// Cloud profile extended with game fields. DorrivioUserData is created in the constructor,
			/// so ToString can call into it directly.
			/// </summary>
			public class DorrivioUserProfile : CMUserProfile
			{
				public string Version { get; set; }

				public ulong ServerTime { get; set; }

				public string CreationDate { get; set; }

				public string DisplayName { get; set; }

				public string Alias { get; set; }

				public string FbId { get; set; }

				public DorrivioUserData DorrivioUserData { get; set; }

				public bool Initialized {
					get;
					set;
				}

				public DorrivioUserProfile() : base()
				{
					this.DorrivioUserData = new DorrivioUserData();
				}

				public override string ToString ()
				{
					return string.Format ("[DorrivioUserProfile: CreationDate={0}, DisplayName={1}, Alias={2}, FbId={3}, DorrivioUserData={4}, Initialized={5}, ServerTime={6}]", CreationDate, DisplayName, Alias, FbId, this.DorrivioUserData.ToString (), Initialized, this.ServerTime);
				}
			}
		}
	}
}
