/*
 * Keeps the local record of downloaded content packages in a text file named PackageManifest
 * inside persistentDataPath/Packages. Each line has the form "packageName,y" or "packageName,n",
 * where the flag says whether the package has been unpacked. CreateLocalManifest loads the file,
 * each entry splits its name into underscore-separated parts, and the list is kept sorted by the
 * PackageVersion string. Mutators take an autoSave flag; Save rewrites the whole file.
 * CheckForNewPackages compares the list against a server Manifest.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Sugar
{
	public class LocalManifest
	{
		public List<LocalManifestEntry> ManifestEntries { get; private set; }

		/// <summary>
		/// Initialised when the type is first used, so that first use also creates the Packages
		/// directory through GetPackagesPath.
		/// </summary>
		private static readonly string manifestPath = string.Format("{0}/PackageManifest", GetPackagesPath());

		/// <summary>
		/// Private, so instances come only from CreateLocalManifest or Clone.
		/// </summary>
		private LocalManifest()
		{
			ManifestEntries = new List<LocalManifestEntry>();
		}
			
		/// <summary>
		/// A missing file yields an empty manifest. A non-empty line with no comma throws at
		/// lineSplit[1]. A name with fewer than five underscore parts throws while it is parsed.
		/// </summary>
		public static LocalManifest CreateLocalManifest()
		{
			LocalManifest localManifest = new LocalManifest();

			if (File.Exists(manifestPath)) 
			{
				List<string> localManifestLines = new List<string>(File.ReadAllLines(manifestPath));

				foreach (string localMaifestLine in localManifestLines)
				{
					if (string.IsNullOrEmpty(localMaifestLine))
					{
						continue;
					}
					LocalManifestEntry localManifestEntry = new LocalManifestEntry(localMaifestLine);
					localManifest.ManifestEntries.Add(localManifestEntry);
				}
			}

			localManifest.Sort();
			return localManifest;
		}

		/// <summary>
		/// Each entry is added with autoSave off, and at most one Save runs at the end, so the file
		/// is written once however many packages there are.
		/// </summary>
		public void AddPackages(List<string> packages, bool isUnpacked = false, bool autoSave = false)
		{
			foreach (string package in packages)
			{
				AddOrUpdateManifestEntry(package, isUnpacked, autoSave: false);
			}

			if (autoSave)
			{
				Save();
			}
		}

		/// <summary>
		/// Unlike the other add and update methods, this one does not pass its autoSave on through
		/// AddPackages.
		/// </summary>
		public void AddOrUpdateManifestEntry(string packageName, bool isUnpacked, bool autoSave = true)
		{
			if (!ContainsPackage(packageName))
			{
				AddManifestEntry(packageName, isUnpacked, autoSave);
			}
			else
			{
				UpdateManifestEntry(packageName, isUnpacked, autoSave);
			}
		}

		/// <summary>
		/// Does not check for duplicates, so calling it directly with an existing name adds a
		/// second entry; AddOrUpdateManifestEntry avoids that.
		/// </summary>
		public void AddManifestEntry(string packageName, bool isUnpacked, bool autoSave = true)
		{
			LocalManifestEntry localManifestEntry = new LocalManifestEntry(packageName, isUnpacked);
			ManifestEntries.Add(localManifestEntry);
			Sort();

			if (autoSave)
			{
				Save();
			}
		}

		/// <summary>
		/// An unknown name changes nothing and does not save, even with autoSave set.
		/// </summary>
		public void UpdateManifestEntry(string packageName, bool isUnpacked, bool autoSave = true)
		{
			LocalManifestEntry entry = GetEntryByName(packageName);
			if (entry != null)
			{ 
				entry.Unpacked = isUnpacked;
			
				if (autoSave)
				{
					Save();
				}
			}
		}

		/// <summary>
		/// Save still runs when the name was not found, rewriting the file unchanged.
		/// </summary>
		public void RemoveManifestEntry(string packageName, bool autoSave = true)
		{
			LocalManifestEntry entry = GetEntryByName(packageName);
			if (entry != null)
			{
				ManifestEntries.Remove(entry);
			}

			if (autoSave)
			{
				Save();
			}
		}

		public LocalManifestEntry GetEntryByName(string packageName)
		{
			// Exact, case-sensitive match; the first entry with that name is returned, or null.
			return ManifestEntries.Find(x => x.PackageName == packageName);
		}

		/// <summary>
		/// Returns true at the first server package name with no local entry, and false for an
		/// empty server list.
		/// </summary>
		public bool CheckForNewPackages(Packages.Manifest serverManifest)
		{
			bool foundNewPackages = false;

			List<string> packageNames = serverManifest.PackageNames;
			foreach (string packageName in packageNames)
			{
				if (ContainsPackage(packageName) == false)
				{
					foundNewPackages = true;
					break;
				}
			}
			return foundNewPackages;
		}

		public bool ContainsPackage(string packageName)
		{
			return GetEntryByName(packageName) != null;
		}

		/// <summary>
		/// Compares versions as strings, not numbers: "10" sorts before "9", because '1' comes
		/// before '9'. List.Sort is not stable, so entries with equal versions may change order.
		/// </summary>
		public void Sort()
		{
			ManifestEntries.Sort(delegate(LocalManifestEntry x, LocalManifestEntry y)
			{
				return x.PackageVersion.CompareTo(y.PackageVersion);
			});
		}

		/// <summary>
		/// Overwrites the whole file from the in-memory list, using each entry's ToString.
		/// </summary>
		public void Save()
		{
			string[] localManifestLines = new string[ManifestEntries.Count];
			for (int index = 0; index < this.ManifestEntries.Count; index++) 
			{
				localManifestLines [index] = ManifestEntries [index].ToString();
			}
			File.WriteAllLines (manifestPath, localManifestLines);
		}

		/// <summary>
		/// A deep copy: each entry is rebuilt from its name and flag, so changes to the clone do
		/// not touch the original.
		/// </summary>
		public LocalManifest Clone()
		{
			LocalManifest result = new LocalManifest();
			foreach (LocalManifestEntry localManifestEntry in ManifestEntries)
			{
				result.ManifestEntries.Add(localManifestEntry.Clone());
			}

			return result;
		}

		private static string GetPackagesPath()
		{
			string localManifestDirectory = string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, "Packages");
			if (Directory.Exists(localManifestDirectory) == false) 
			{
				Directory.CreateDirectory(localManifestDirectory);
			}

			return localManifestDirectory;
		}

		/// <summary>
		/// One package record; all the fields after PackageName and Unpacked are derived from the
		/// name.
		/// </summary>
		public class LocalManifestEntry
		{
			public string PackageName
			{
				get;
				set;
			}

			public string Game
			{
				get;
				set;
			}

			public string Set
			{
				get;
				set;
			}

			public string ClientVersion
			{
				get;
				set;
			}

			public string PackageVersion
			{
				get;
				set;
			}

			public string Segment
			{
				get;
				set;
			}

			public string Type
			{
				get;
				set;
			}

			public bool Unpacked
			{
				get;
				set;
			}

			public bool IsEmbeddedPackage
			{
				// The version "0" marks an embedded package.
				get { return PackageVersion == "0"; }
			}

			/// <summary>
			/// Only a second field of "y" or "Y" means unpacked; any other value reads as false.
			/// </summary>
			public LocalManifestEntry(string localManifestLine)
			{
				string[] lineSplit = localManifestLine.Split(new char[] { ',' });

				PackageName = lineSplit[0];
				Unpacked = lineSplit[1].ToLower() == "y" ? true : false;
				
				ParseNameToComponents(PackageName);
			}

			public LocalManifestEntry(string packageName, bool isUnpacked)
			{
				PackageName = packageName;
				Unpacked = isUnpacked;
				
				ParseNameToComponents(packageName);
			}

			public override string ToString()
			{
				// The inverse of the line constructor, so a saved line reads back to the same name
				// and flag.
				return PackageName + (Unpacked ? ",y" : ",n");
			}

			public LocalManifestEntry Clone()
			{
				LocalManifestEntry result = new LocalManifestEntry(PackageName, Unpacked);
				return result;
			}

			/// <summary>
			/// Example: "Game_Set_1.2_7_art.bytes" becomes "Game_Set_1.2_7_art", which splits into
			/// five parts: Game, Set, ClientVersion "1.2", PackageVersion "7", Type "art", with
			/// Segment left null. With six parts, the fifth is Segment and the sixth is Type.
			/// Replace strips these extensions wherever they appear in the name, not only at the
			/// end.
			/// </summary>
			private void ParseNameToComponents(string packageName)
			{
				packageName = packageName.Replace(".bytes", string.Empty);
				packageName = packageName.Replace(".txt", string.Empty);
				packageName = packageName.Replace(".pkg", string.Empty);

				// Packages Scheme: Game_Set_ClientVersion_PackageVersion_Segment_Type
				string[] nameSplit = packageName.Split('_');
				Game = nameSplit[0];
				Set = nameSplit[1];				
				ClientVersion = nameSplit[2];
				PackageVersion = nameSplit[3];	
				if (nameSplit.Length < 6)
				{
					Type = nameSplit[4];
				}
				else
				{
					Segment = nameSplit[4];
					Type = nameSplit[5];
				}
			}
		}
	}
}
