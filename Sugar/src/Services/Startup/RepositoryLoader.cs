/*
 * Builds the game's data repositories from bundled packages, downloaded packages and files already
 * saved on disk, then posts them as one Repositories object. Load must run as a coroutine and
 * receives the local manifest. It loads texture atlases, merges the bundled file and metadata
 * packages when the manifest lacks them, and then merges every manifest entry that is not yet
 * unpacked. Each merge writes its result to disk and keeps it in a field. CreateRepositories reads
 * from disk only the repositories no package filled during this run. Finally it posts
 * RepositoriesUpdated with the result and then RepositoryLoaderComplete, which StartupPhaseTwo
 * waits for.
 */
namespace Sugar.Services.Startup
{
    #region Dialogs

    using Dialogs;

    #endregion
    #region System

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    #endregion
    #region Quests

    using Quests;

    #endregion
    #region Packages

    using Packages;

    #endregion
    #region Tasks

    using Tasks;

    #endregion
    #region Common

    using Common;
    using System.IO;

    #endregion
    #region WorldObjects

    using WorldObjects.Items;

    #endregion
    #region Balancing

    using Balancing;

    #endregion
    #region UnityEngine

    using UnityEngine;
    using Application = Sugar.Application;

    #endregion

    public class RepositoryLoader
    {
        #region Public Members, Properties

        /// <summary>
        /// Resource name of the bundled file package; it is loaded from Resources only when the
        /// local manifest has no entry with this exact name.
        /// </summary>
        public const string EmbeddedFilePackageName = "DORRIVIO_Core_1.0.8_0_FILES.bytes";

        /// <summary>
        /// Resource name of the bundled metadata package, handled the same way as the file package.
        /// </summary>
        public const string EmbeddedMetadataPackageName = "DORRIVIO_Core_1.0.8_0_METADATA.bytes";
        #endregion
        #region Private Members, Properties

        #region Repositories
        /// <summary>
        /// Each repository field stays null until a package merge or a disk read in
        /// CreateRepositories fills it. A new loader therefore starts empty, and every Load call
        /// reads or merges afresh.
        /// </summary>
        private Dictionary<string, ArtAssetObject> artAssetObjectRepository;
        private Dictionary<string, Quest> questRepository;
        private Dictionary<string, TaskData> taskRepository;
        private List<Dialog> dialogRepository;
        private List<Portrait> portraitRepository;
        private List<Speaker> speakerRepository;

        private TextureRepository textureRepository;
        private BalancingData balancingData;

        #endregion

        #region Paths
        private string manifestPath;
        private string artRepositoryPath;

        private string taskRepositoryPath;

        private string dialogRepositoryPath;

        private string portraitRepositoryPath;

        private string speakerRepositoryPath;

        private string balancingDataPath;

        private string questRepositoryPath;

        private string assetRepositoryPath;

        /// <summary>
        /// Holds the instance passed to Load, not a copy, so the AddOrUpdateManifestEntry calls
        /// below change the caller's manifest.
        /// </summary>
        private LocalManifest localManifest;

        #endregion
        #endregion
        #region Public Methods, Functions

        /// <summary>
        /// The order matters: paths must be set before any merge or disk read, and bundled packages
        /// merge before downloaded ones. Merges that replace entries by name or replace whole lists
        /// therefore let the downloaded data win.
        /// </summary>
        public IEnumerator Load(LocalManifest manifest) {
            localManifest = manifest;  

            SetPaths();
            LoadTextureRepository();

            yield return Application.SystemServices.RunAsCoroutine(LoadEmbeddedPackages);
            yield return Application.SystemServices.RunAsCoroutine(ProcessPackages);

            Repositories repositories = CreateRepositories();
            // RepositoriesUpdated carries the data. RepositoryLoaderComplete comes after it, so a
            // listener waiting on completion can rely on the update having been posted.
            Messages.Post(MessageType.Startup, StartupMessage.RepositoriesUpdated, repositories);

            Messages.Post(MessageType.Startup, StartupMessage.RepositoryLoaderComplete);
        }

        private void SetPaths() {
            artRepositoryPath = PathUtility.GetItemRepositoryPath();
            taskRepositoryPath = PathUtility.GetTaskRepositoryPath();
            manifestPath = string.Format ("{0}/PackageManifest", PathUtility.GetPackagesDirectory ());
            dialogRepositoryPath = PathUtility.GetDialogRepositoryPath();
            portraitRepositoryPath = PathUtility.GetPortraitRepositoryPath();
            speakerRepositoryPath = PathUtility.GetSpeakerRepositoryPath();
            balancingDataPath = PathUtility.GetBalancingRepositoryPath();
            questRepositoryPath = PathUtility.GetQuestgRepositoryPath();
            assetRepositoryPath = PathUtility.GetAssetsRepositoryPath();
        }

        private void LoadTextureRepository() {
            // Atlases are loaded at most once per loader instance; InitializeAtlases is called
            // later in CreateRepositories.
            if (textureRepository == null) {
                textureRepository = new TextureRepository();
                textureRepository.LoadAtlases();
            }
        }

        private IEnumerator LoadEmbeddedPackages() {
            // Names are matched against the manifest by the full constant, including the .bytes
            // suffix, even though the resource itself is loaded without it.
            if (!localManifest.ContainsPackage(EmbeddedFilePackageName)) {
                yield return Application.SystemServices.RunAsCoroutine(LoadEmbeddedFilePackage);
            }			

            if (!localManifest.ContainsPackage(EmbeddedMetadataPackageName)) {
                yield return Application.SystemServices.RunAsCoroutine(LoadEmbeddedMetaDataPackage);
            }
        }

        private IEnumerator LoadEmbeddedFilePackage() {
            // Resources paths omit the extension, so the request is for Packages/ followed by the
            // constant with .bytes removed.
            ResourceRequest request = Resources.LoadAsync<TextAsset>(string.Format("Packages/{0}", EmbeddedFilePackageName.Replace(".bytes", string.Empty)));
            yield return request;
            TextAsset asset = request.asset as TextAsset;

            byte[] packageData = asset.bytes;
            FilePackage filePackage = Application.SystemServices.ProtoSerializerService.DeserializeProtoObject<FilePackage>(packageData);

            MergeFiles(filePackage);
            // The bundled package is recorded in the manifest only after its merge has finished.
            localManifest.AddOrUpdateManifestEntry(EmbeddedFilePackageName, true, true);
        }

        private IEnumerator LoadEmbeddedMetaDataPackage() {
            ResourceRequest request = Resources.LoadAsync<TextAsset>(string.Format("Packages/{0}", EmbeddedMetadataPackageName.Replace(".bytes", string.Empty)));
            yield return request;

            TextAsset asset = request.asset as TextAsset;

            byte[] packageData = asset.bytes;

            MetadataPackage metaDataPackage = Application.SystemServices.ProtoSerializerService.DeserializeProtoObject<MetadataPackage>(packageData);
            MergeMetaData(metaDataPackage);
            localManifest.AddOrUpdateManifestEntry(EmbeddedMetadataPackageName, true, true);
        }

        /// <summary>
        /// Item files are written one at a time. Portraits are merged by name with the portraits
        /// already saved, then the result is saved and cached. If the package has no portrait
        /// files, portraitRepository keeps whatever it held before.
        /// </summary>
        private void MergeFiles(FilePackage package) {
            if (package.ItemFiles != null) {
                package.ItemFiles.Files.ForEach (f => {
                    PathUtility.SaveFile (f, Auth.EncryptionKey, Auth.EncryptionIV);
                });
            }
            if (package.PortraitFiles != null) {
                List<Portrait> repositoryPortraits = new List<Portrait> ();
                if (PathUtility.PortraitsExists()) {
                    List<Portrait> portraits = PathUtility.ReadPortraits();
                    if (portraits != null) {
                        repositoryPortraits.AddRange(portraits);
                    }
                }

                // Replaces by name and appends at the end: saved [A, B] merged with package [B',
                // C] gives [A, B', C]. If the saved list holds two entries with one name, only the
                // first is removed.
                foreach (Portrait portrait in package.PortraitFiles.Files) {
                    Portrait oldPortrait = repositoryPortraits.FirstOrDefault(a => a.Name == portrait.Name);
                    if (oldPortrait != null) {
                        repositoryPortraits.Remove (oldPortrait);
                    }

                    repositoryPortraits.Add(portrait);	
                }
                PathUtility.SavePortraits (repositoryPortraits);
                portraitRepository = repositoryPortraits;
            }
        }

        private void MergeMetaData (MetadataPackage metadata) {
            // Balancing data and the quest, task, dialog and speaker lists each replace their
            // saved file whole when present. Items are merged by name instead.
            if (metadata.BalancingData != null) {
                PathUtility.SaveBalancingData(metadata.BalancingData);
                balancingData = metadata.BalancingData;
            }
            // Items also need a non-empty list. For the other lists, null is enough to skip them,
            // so an empty quest list still overwrites the saved quests with nothing.
            if (metadata.Items != null && metadata.Items.Count > 0) {
                List<ArtAssetObject> artAssetList = MergeItems (metadata.Items);
                // The dictionary is built from the full merged list, not only from the new items.
                artAssetObjectRepository = ConvertArtAssetsToArtAssetRepository(artAssetList);
            }
            if (metadata.Quests != null) {
                PathUtility.SaveQuestRepository (metadata.Quests);
                questRepository = ConvertQuestsToQuestRepository (metadata.Quests);
            }
            if (metadata.Tasks != null) {
                PathUtility.SaveTaskRepository (metadata.Tasks);
                taskRepository = ConvertTasksToTaskRepository (metadata.Tasks);
            }
            if (metadata.Dialogs != null) {
                PathUtility.SaveDialogRepository (metadata.Dialogs);
                dialogRepository = metadata.Dialogs;
            }
            if (metadata.Speakers != null) {
                PathUtility.SaveSpeakerRepository (metadata.Speakers);
                speakerRepository = metadata.Speakers;
            }
        }

        /// <summary>
        /// Uses the same replace-by-name merge as portraits: the saved list is read if it exists,
        /// each new item replaces the first saved item with its name, and the merged list is saved
        /// before it is returned.
        /// </summary>
        private List<ArtAssetObject> MergeItems (List<ArtAssetObject> newItems) {
            List<ArtAssetObject> repositoryItems;

            if (PathUtility.ItemRepositoryExists()) {
                repositoryItems = PathUtility.ReadItemRepository();
            } else {
                repositoryItems = new List<ArtAssetObject>();
            }

            foreach (ArtAssetObject newItem in newItems) {
                ArtAssetObject oldItem = repositoryItems.FirstOrDefault (i => i.Name == newItem.Name);
                if (oldItem != null) {
                    repositoryItems.Remove (oldItem);
                }

                repositoryItems.Add (newItem);			
            }
            PathUtility.SaveItemRepository (repositoryItems);
            return repositoryItems;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate Name and ArgumentNullException on
        /// a null one. A null collection makes the foreach throw.
        /// </summary>
        private Dictionary<string, ArtAssetObject> ConvertArtAssetsToArtAssetRepository(IEnumerable<ArtAssetObject> artAssets) {
            Dictionary<string, ArtAssetObject> repository = new Dictionary<string, ArtAssetObject>();
            foreach (ArtAssetObject article in artAssets) {
                repository.Add(article.Name, article);
            }
            return repository;
        }

        private Dictionary<string, Quest> ConvertQuestsToQuestRepository(IEnumerable<Quest> quests) {
            Dictionary<string, Quest> repository = new Dictionary<string, Quest> ();
            foreach (Quest quest in quests) {
                // Quest entries are not null-checked here, unlike tasks below.
                repository.Add (quest.QuestId, quest);
            }
            return repository;
        }

        private Dictionary<string, TaskData> ConvertTasksToTaskRepository(IEnumerable<TaskData> tasks) {
            Dictionary<string, TaskData> repository = new Dictionary<string, TaskData>();
            foreach (TaskData task in tasks) {
                // Null task entries are skipped, but duplicate TaskIds still throw from Add.
                if (task != null) {
                    repository.Add(task.TaskId, task);
                }
            }
            return repository;
        }

        private IEnumerator ProcessPackages() {

            // FindAll takes a snapshot, so entries updated by AddOrUpdateManifestEntry during the
            // loop do not change which packages are processed.
            List<LocalManifest.LocalManifestEntry> unmergedPackages = localManifest.ManifestEntries.FindAll (x => x.Unpacked == false);

            foreach (LocalManifest.LocalManifestEntry manifestEntry in unmergedPackages) {
                ProcessDownloadedPackage (manifestEntry.PackageName, manifestEntry.Type, localManifest);
                // Yields after each package, which spreads the merges over one frame per package.
                yield return null;
            }
        }

        private void ProcessDownloadedPackage(string filename, string type, LocalManifest localManifest) {
            // The type is compared case-insensitively against FILES and METADATA. Any other type
            // is ignored and its manifest entry is left unchanged.
            if (type.Equals ("FILES", StringComparison.OrdinalIgnoreCase)) {
                // Downloaded packages are read from the packages directory joined with the entry's
                // name by a slash.
                FilePackage filePackage = Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<FilePackage> (string.Format ("{0}/{1}", PathUtility.GetPackagesDirectory (), filename));

                if (filePackage != null) {
                    MergeFiles (filePackage);
                    localManifest.AddOrUpdateManifestEntry (filename, true, true);
                } else {
                    Application.LogError("Error", "ProcessDownloadedPackage", "File package is null");
                }
            } else if (type.Equals ("METADATA", StringComparison.OrdinalIgnoreCase)) {
                string path = string.Format("{0}/{1}", PathUtility.GetPackagesDirectory (), filename);
                MetadataPackage metaDataPackage = Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<MetadataPackage>(path);
                if (metaDataPackage != null) {
                    MergeMetaData(metaDataPackage);
                    localManifest.AddOrUpdateManifestEntry(filename, true, true);
                } else {
                    Application.LogError("Error", "ProcessDownloadedPackage", "Metadata package is null");
                }
            }
        }

        /// <summary>
        /// Only repositories still null are read from disk, so data merged earlier in this Load is
        /// not read back. Every field is then copied into a new Repositories object.
        /// </summary>
        private Repositories CreateRepositories() {
            LoadArtAssetRepository();
            LoadTaskRepository();
            LoadDialogRepository();
            LoadPortraitRepository();
            LoadSpeakerRepository();
            LoadBalancingData();
            LoadQuestRepository();

            textureRepository.InitializeAtlases();

            Repositories repositories = new Repositories ();
            repositories.ArtAssetObjectRepository = artAssetObjectRepository;
            repositories.Balancing = balancingData;
            repositories.DialogRepository = dialogRepository;
            repositories.PortraitRepository = portraitRepository;
            repositories.SpeakerRepository = speakerRepository;
            repositories.QuestRepository = questRepository;
            repositories.TaskRepository = taskRepository;
            repositories.TextureRepository = textureRepository;

            return repositories;
        }

        private void LoadArtAssetRepository() {
            // Each Load method reads its saved file only when nothing was merged into that field
            // during this run.
            if (artAssetObjectRepository == null) {
                artAssetObjectRepository = ConvertArtAssetsToArtAssetRepository(Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<ArtAssetObject[]>(artRepositoryPath));
            }
        }

        private void LoadTaskRepository() {
            if (taskRepository == null) {
                taskRepository = ConvertTasksToTaskRepository(Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<List<TaskData>>(taskRepositoryPath));
            }
        }

        private void LoadDialogRepository() {
            if (dialogRepository == null) {
                dialogRepository = Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<List<Dialog>>(dialogRepositoryPath);
            }
        }

        private void LoadPortraitRepository() {
            if(portraitRepository == null) {
                portraitRepository = Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<List<Portrait>>(portraitRepositoryPath);
            }
        }

        private void LoadSpeakerRepository() {
            if (speakerRepository == null) {
                speakerRepository = Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<List<Speaker>>(speakerRepositoryPath);
            }
        }

        private void LoadBalancingData() {
            if (balancingData == null) {
                balancingData = Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<BalancingData>(balancingDataPath);
            }
        }

        private void LoadQuestRepository() {
            if (questRepository == null) {
                questRepository = ConvertQuestsToQuestRepository(Application.SystemServices.ProtoSerializerService.LoadObjectFromPath<List<Quest>>(questRepositoryPath));
            }
        }
        #endregion
    }
}
