/*
 * Builds file-system paths under one root folder and reads, writes and deletes the serialized data
 * kept there. GetApplicationPath computes that root once and caches it, and GetDirectory joins it
 * with a subfolder name and creates the folder if it is missing. Each repository group serializes
 * a list or object through the proto serializer service into a named .rep file under Repositories,
 * and reads it back from the same path. Package files and a line-per-name manifest live under
 * Packages, while visited castles go under the temporary cache instead of the root.
 */
using UnityEngine;
using System.IO;
using Sugar;
using Sugar.Services;
using System;
using System.Collections.Generic;
using Sugar.WorldObjects.Items;
using Sugar.Balancing;
using Sugar.UI.Tutorial;
using Sugar.Dialogs;
using Sugar.Tasks;
using Sugar.Quests;

namespace Sugar.Common
{
	public static class PathUtility
	{
		/// <summary>
		/// Cached root; empty until the first GetApplicationPath call, and never recomputed after
		/// that, so changing the unit-test flag later does not move the root.
		/// </summary>
		private static string applicationPath = string.Empty;
		
		public static string AtlasFullResourcePath { get { return "Art/Atlases/Full/"; } } 
		public static string AtlasReducedResourcePath { get { return "Art/Atlases/Reduced/"; } } 
		
		public static string GetTOSFilePath()
		{
			// Joined with "/" rather than Path.Combine, and sits directly in the root with no
			// folder created for it.
			string path = string.Format("{0}/TermsOfService", PathUtility.GetApplicationPath());
			return path;
		}
		
		public static string Object2DResourcePath { get { return "Art/Files/Object2Ds/"; } }
		public static string TextureResourcePath { get { return "Art/Files/Textures/"; } }
		
		/// <summary>
		/// Relative path for Resources.Load below, not a file-system path.
		/// </summary>
		public static string TerrainDetailResourcePath { get { return "TerrainDetail/"; } }
		
		public static Texture2D ReadTerrainDetailTexture()
		{
			// Resources.Load returns null when no asset of that type is found, so callers can
			// receive null.
			return Resources.Load<Texture2D>(TerrainDetailResourcePath + "TerrainDetail");		
		}
		
		public static Mesh[] ReadTerrainDetailMeshes()
		{
			// Exactly four meshes, loaded as TerrainDetailMesh_0 through TerrainDetailMesh_3; any
			// name that fails to load leaves a null slot in the array.
			Mesh[] meshes = new Mesh[4];
			string path = PathUtility.TerrainDetailResourcePath;
			
			for(int i = 0; i < meshes.Length; i++)
			{
				meshes[i] = Resources.Load<Mesh>(path + "TerrainDetailMesh_" + i);		
			}
			
			return meshes;
		}
		
		public static string GetCampToolFolder()
		{
			return GetDirectory("CampTool");
		}
		
		public static string GetTerrainToolFolder()
		{
			return GetDirectory("TerrainTool");
		}
		
		public static string GetTexturesResourcePath()
		{
			// Resolves to the same "Files" folder that GetFilesDirectory returns.
			return GetDirectory("Files");
		}
		
		public static string GetCampsDirectory()
		{
			string path = GetDirectory("Camps");
			return path;
		}
		
		
		public static string GetApplicationPath()
		{
			// An empty cache triggers the lookup, which is why the field starts as string.Empty.
			if(string.IsNullOrEmpty(PathUtility.applicationPath))
			{
				if(!Sugar.Application.UnitTest)
				{
					PathUtility.applicationPath = UnityEngine.Application.persistentDataPath;
				}
				else
				{
					// Under unit tests the process working directory stands in for the persistent
					// data path.
					PathUtility.applicationPath = Directory.GetCurrentDirectory();
				}
			}
			
			return PathUtility.applicationPath;
		}
		
		
		public static string GetEventDatabasePath()
		{	
			// The event database file sits directly in the root; GetEventDatabaseFolder returns
			// the root unchanged, so the Copies and Dev folders below are subfolders of the root.
			string path = string.Format("{0}/EventActionConfig.eac", PathUtility.GetApplicationPath());
			return path;		
		}
		
		public static string GetEventDatabaseFolder()
		{	
			string path = PathUtility.GetApplicationPath();
			return path;
		}
		

		public static string GetPlayerDatabaseFolder()
		{
			// Creates the Castles folder on demand, so the player database path and timestamp path
			// always point into an existing folder.
			string folder = Path.Combine(PathUtility.GetApplicationPath(), "Castles");
			
			if(!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			
			return folder;
		}
		
		public static string GetCurrentPlayerDatabasePath()
		{
			var folder = PathUtility.GetPlayerDatabaseFolder();
			// The file name comes from the cloud service, so the player database path depends on
			// that service being set up.
			var filename = Application.SystemServices.CloudMineService.GetUserDataFilename();

			return Path.Combine(folder, filename);
		}
	
		public static string GetScreenshtoPath()
		{
			return Path.Combine(GetApplicationPath(), "screenshot.png");
		}
		
		public static string GetConfigPath()
		{
			return Path.Combine(GetApplicationPath(), "config.txt");
		}
		
		public static string GetVisitedDatabaseFolder ()
		{
			// Rooted in the temporary cache path rather than the application root, so the
			// unit-test switch does not affect it.
			string folder = Path.Combine(UnityEngine.Application.temporaryCachePath, "VisitedCastles");
						
			if(!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
						
			return folder;
		}
		
		public static string GetTimeStampFilePath(string userId)
		{
			// Example: userId "abc" gives <root>/Castles/abc_timestamp.
			return Path.Combine (GetPlayerDatabaseFolder(), string.Format ("{0}_timestamp", userId));
		}
		
		public static string GetDatabaseCopyFolder()
		{
			// Unlike GetDirectory, neither Copies nor Dev is created here; callers get a path that
			// may not exist yet.
			return Path.Combine(GetEventDatabaseFolder(), "Copies");
		}
		
		public static string GetDevDatabaseFolder()
		{
			string folder = Path.Combine(GetEventDatabaseFolder(), "Dev");
			return folder;
		}
		
		
		public static string GetItemRepositoryPath()
		{
			// GetRepositoriesDirectory creates the Repositories folder, so the save methods can
			// write without creating it themselves.
			string path = Path.Combine(PathUtility.GetRepositoriesDirectory(), "Item.rep");
			return path;
		}
		
		public static void SaveItemRepository(List<ArtAssetObject> data)
		{
			// WriteAllBytes creates the file or overwrites it whole, so each save replaces the
			// previous repository contents.
			byte[] bytes = Sugar.Application.SystemServices.ProtoSerializerService.SerializeProtoObjectToBytes<List<ArtAssetObject>>(data);
			
			string path = PathUtility.GetItemRepositoryPath();
		
			System.IO.File.WriteAllBytes(path, bytes);
		}
		
		public static List<ArtAssetObject> ReadItemRepository()
		{
			string path = PathUtility.GetItemRepositoryPath();
			
			return Sugar.Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<List<ArtAssetObject>>(path);
		}
		
		public static void DeleteItemRepository()
		{
			string path = PathUtility.GetItemRepositoryPath();
			
			// File.Delete does not throw when the file is absent, and the folder exists because
			// the path lookup creates it, so deleting twice is harmless.
			System.IO.File.Delete(path);
		
		}
		
		public static bool ItemRepositoryExists()
		{
			string path = PathUtility.GetItemRepositoryPath();
			
			return System.IO.File.Exists(path);
		}
		
		public static string GetTaskRepositoryPath()
		{
			string path = Path.Combine(PathUtility.GetRepositoriesDirectory(), "Task.rep");
			return path;
		}
		
		public static void SaveTaskRepository(List<TaskData> data)
		{
			byte[] bytes = Sugar.Application.SystemServices.ProtoSerializerService.SerializeProtoObjectToBytes<List<TaskData>>(data);
			
			string path = PathUtility.GetTaskRepositoryPath();
			
			System.IO.File.WriteAllBytes(path, bytes);
		}
		
		public static List<TaskData> ReadTaskRepository()
		{
			string path = PathUtility.GetTaskRepositoryPath();
			
			return Sugar.Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<List<TaskData>>(path);
		}
		
		public static void DeleteTaskRepository()
		{
			string path = PathUtility.GetTaskRepositoryPath();
			
			System.IO.File.Delete(path);
		}
		
		
		public static string GetQuestgRepositoryPath()
		{
			string path = Path.Combine(PathUtility.GetRepositoriesDirectory(), "Quest.rep");
			return path;
		}
		
		public static void SaveQuestRepository(List<Quest> data)
		{
			byte[] bytes = Sugar.Application.SystemServices.ProtoSerializerService.SerializeProtoObjectToBytes<List<Quest>>(data);
			
			string path = PathUtility.GetQuestgRepositoryPath();
			
			System.IO.File.WriteAllBytes(path, bytes);
		}
		
		public static List<Quest> ReadQuestRepository()
		{
			string path = PathUtility.GetQuestgRepositoryPath();
			
			return Sugar.Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<List<Quest>>(path);
		}
		
		public static void DeleteQuestRepository()
		{
			string path = PathUtility.GetQuestgRepositoryPath();
			
			System.IO.File.Delete(path);
		}
		
		
		public static string GetDialogRepositoryPath()
		{
			string path = Path.Combine(PathUtility.GetRepositoriesDirectory(), "Dialog.rep");
			return path;
		}
		
		public static void SaveDialogRepository(List<Dialog> data)
		{
			byte[] bytes = Sugar.Application.SystemServices.ProtoSerializerService.SerializeProtoObjectToBytes<List<Dialog>>(data);
			
			string path = PathUtility.GetDialogRepositoryPath();
			
			System.IO.File.WriteAllBytes(path, bytes);
		}
		
		public static List<Dialog> ReadDialogRepository()
		{
			string path = PathUtility.GetDialogRepositoryPath();
			
			return Sugar.Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<List<Dialog>>(path);
		}
		
		public static void DeleteDialogRepository()
		{
			string path = PathUtility.GetDialogRepositoryPath();
			
			System.IO.File.Delete(path);
		}
		
		
		public static string GetSpeakerRepositoryPath()
		{
			string path = Path.Combine(PathUtility.GetRepositoriesDirectory(), "Speaker.rep");
			return path;
		}
		
		public static void SaveSpeakerRepository(List<Speaker> data)
		{
			byte[] bytes = Sugar.Application.SystemServices.ProtoSerializerService.SerializeProtoObjectToBytes<List<Speaker>>(data);
			
			string path = PathUtility.GetSpeakerRepositoryPath();
			
			System.IO.File.WriteAllBytes(path, bytes);
		}
		
		public static List<Speaker> ReadSpeakerRepository()
		{
			string path = PathUtility.GetSpeakerRepositoryPath();
			
			return Sugar.Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<List<Speaker>>(path);
		}
		
		public static void DeleteSpeakerRepository()
		{
			string path = PathUtility.GetSpeakerRepositoryPath();
			
			System.IO.File.Delete(path);
		}
		
		
		public static string GetPortraitRepositoryPath()
		{
			// The file is named Portraits.rep, with a trailing s, unlike the other repository
			// files.
			string path = Path.Combine(PathUtility.GetRepositoriesDirectory(), "Portraits.rep");
			return path;
		}
		
		public static bool PortraitsExists()
		{
			var path = GetPortraitRepositoryPath();
			return System.IO.File.Exists(path);
		}
		
		public static void SavePortraits(List<Portrait> data)
		{
			// The serializer's type argument is inferred from the List<Portrait> argument.
			byte[] bytes = Application.SystemServices.ProtoSerializerService.SerializeProtoObjectToBytes(data);
			
			string path = PathUtility.GetPortraitRepositoryPath();

			System.IO.File.WriteAllBytes(path, bytes);
		}
		
		public static List<Portrait> ReadPortraits()
		{
			string path = PathUtility.GetPortraitRepositoryPath();
			
			return Sugar.Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<List<Portrait>>(path);
		}
		
		public static void DeletePortraits()
		{
			string path = PathUtility.GetPortraitRepositoryPath();
			
			System.IO.File.Delete(path);
		}
		
		public static string GetBalancingRepositoryPath()
		{
			// Holds one BalancingData object rather than a list like the other repositories.
			string path = Path.Combine (PathUtility.GetRepositoriesDirectory(), "BalancingData.rep");
			return path;
		}
		
		public static void SaveBalancingData (BalancingData data)
		{
			byte[] bytes = Sugar.Application.SystemServices.ProtoSerializerService.SerializeProtoObjectToBytes (data);

			string path = PathUtility.GetBalancingRepositoryPath();

			System.IO.File.WriteAllBytes (path, bytes);
		}

		public static BalancingData ReadBalancingData ()
		{
			string path = PathUtility.GetBalancingRepositoryPath();
			return Sugar.Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<BalancingData> (path);
		}
		
		public static void DeleteBalancingData()
		{
			string path = PathUtility.GetBalancingRepositoryPath();

			System.IO.File.Delete (path);
		}
#region Assets Repository		
		public static string GetAssetsRepositoryPath()
		{
			string path = Path.Combine(PathUtility.GetRepositoriesDirectory(),"Assets.rep");
			return path;
		}
		
		public static void DeleteAssets()
		{		
			string path= PathUtility.GetAssetsRepositoryPath();			
			
			System.IO.File.Delete(path);		
		}
		
		public static void DeletePackageDirectory()
		{
			string path = PathUtility.GetPackagesDirectory();
			// The path lookup creates the folder first, so the recursive delete always has a
			// folder to remove; it removes every package along with the manifest.
			Directory.Delete(path,true);
		}
		
		/// <summary>
		/// Returns the path of the manifest file itself, not a folder.
		/// </summary>
		public static string GetManifestPath()
		{
			string path = Path.Combine(PathUtility.GetPackagesDirectory(), "PackageManifest");
			return path;
		}
		
		public static string ReadPackageManifest()
		{
			// The result is unused; the call only makes sure the Packages folder exists before the
			// file is opened.
			PathUtility.GetPackagesDirectory();
			string path = PathUtility.GetManifestPath();
			
			// OpenOrCreate creates a missing manifest as an empty file, so the first read returns
			// an empty string instead of failing.
			using(FileStream stream = System.IO.File.Open(path, FileMode.OpenOrCreate))
			{
				using(StreamReader reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}
		}
		
		public static void AddPackageToManifest(string name)
		{
			PathUtility.GetPackagesDirectory();
			string path = PathUtility.GetManifestPath();
			
			// Append creates the file if needed and writes at its end; names are not checked for
			// duplicates, so adding "a" then "b" leaves two lines, a and b, and adding "a" again
			// adds a third line.
			using(FileStream stream = System.IO.File.Open(path, FileMode.Append))
			{
				using(StreamWriter writer = new StreamWriter(stream))
				{
					writer.WriteLine(name);
				}
			}
		}
		
		public static void DeletePackageManifest()
		{
			PathUtility.GetPackagesDirectory();
			System.IO.File.Delete(PathUtility.GetManifestPath());
		}
		
		public static string GetDirectory(string directoryName)
		{
			// Example: with root /data and name "Camps" the result is /data/Camps.
			string path = string.Format("{0}/{1}",
			                            PathUtility.GetApplicationPath(), 
			                            directoryName);
			
			// CreateDirectory also creates any missing parent folders.
			if(!Directory.Exists(path))
				Directory.CreateDirectory(path);
			
			return path;
		}
		
		public static string GetPackagesDirectory()
		{		
			return GetDirectory("Packages");	
		}
		
		public static string GetFilesDirectory()
		{
			return GetDirectory("Files");
		}
		
		public static string GetRepositoriesDirectory()
		{

			return GetDirectory("Repositories");
		}
		
#endregion
		
		public static void SaveFile(File file, string encryptionKey, string encryptionIV)
		{
			// The file is stored under Files, named by its Id, and a file with the same Id is
			// overwritten.
			string filePath = string.Format("{0}/{1}", 
			                                 PathUtility.GetFilesDirectory(),
			                                 file.Id);
			
			string unencryptedFileData = Utility.Serialize(file);
			
			// The serialized text is encrypted with the given key and IV before writing, so
			// reading it back needs the same pair.
			string encryptedFileData = Utility.Encrypt(unencryptedFileData,encryptionKey,encryptionIV);
			
			System.IO.File.WriteAllText(filePath, encryptedFileData);
		}
		
		public static string ReadOffline()
		{
			// Offline.rep sits in the root, not under Repositories, and ReadAllText throws if it
			// does not exist.
			string path = string.Format("{0}/Offline.rep", 
			                            PathUtility.GetApplicationPath());
			
			return System.IO.File.ReadAllText(path);
		}
		
		public static void SavePackage(string packageName, string encodedText)
		{
			string path = string.Format("{0}/{1}", PathUtility.GetPackagesDirectory(), packageName);
			
			try 
			{
				// Invalid base64 throws a FormatException, which is logged along with any write
				// error; no file is written, and callers are not told of the failure.
				byte[] bytes = Convert.FromBase64String(encodedText);
				
				System.IO.File.WriteAllBytes(path, bytes);
			} 
			catch (System.Exception ex)
			{
				Sugar.Application.LogException(ex);
			}
		}
		
		public static void SavePackage(string packageName, byte[] data)
		{
			string path = string.Format("{0}/{1}", PathUtility.GetPackagesDirectory(), packageName);
			
			try 
			{
				// Write failures are logged and swallowed here in the same way.
				System.IO.File.WriteAllBytes(path, data);
			} 
			catch (System.Exception ex)
			{
				Sugar.Application.LogException(ex);
			}
		}
		
		public static void DeleteRepositoriesDirectory()
		{
			string path = PathUtility.GetRepositoriesDirectory();
			// Recursive delete removes every .rep file at once; the next repository path lookup
			// recreates an empty folder.
			Directory.Delete(path,true);
		}
		
		public static string GetInstalledVersionPath()
		{
			// Version file in the root, joined with Path.Combine.
			return System.IO.Path.Combine(GetApplicationPath (), "InstalledVersion.txt");
		}
	}
}
