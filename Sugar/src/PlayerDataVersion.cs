/*
 * An Entity that holds a single version string for player data.
 */
using Newtonsoft.Json;

namespace Sugar
{
	public class PlayerDataVersion : Entity
	{
		public string Version
		{
			get;
			set;
		}
	}
}
