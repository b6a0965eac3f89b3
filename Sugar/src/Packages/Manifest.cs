/*
 * The server-side package manifest, a CloudMine CMObject with JSON-mapped game, client version and
 * package names. LocalManifest.CheckForNewPackages reads PackageNames from it.
 */
using System.Collections.Generic;
using CloudMineSDK.Model;
using Newtonsoft.Json;

namespace Sugar.Packages
{
	public class Manifest : CMObject
	{
		[JsonProperty]
		public string ClientVersion
		{
			get;
			set;
		}

		/// <summary>
		/// The name of the game.
		/// </summary>
		/// <value>The game.</value>
		[JsonProperty]
		public string Game
		{
			get;
			set;
		}

		[JsonProperty]
		public List<string> PackageNames
		{
			get;
			set;
		}

		/// <summary>
		/// Example: names ["a","b"] give "PackageNames=a, b, " with a trailing separator. A null
		/// PackageNames throws here.
		/// </summary>
		public override string ToString()
		{
			string tmp = string.Empty;
			foreach (string name in PackageNames)
			{
				tmp += string.Format("{0}, ", name);
			}
			return string.Format("[Manifest: Game={0}, PackageNames={1}]", Game, tmp);
		}
	}
}
