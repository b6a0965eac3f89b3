using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Sugar.Balancing;
using Sugar.Common;
using Sugar.Dialogs;
using Sugar.Quests;
using Sugar.Tasks;
using Sugar.WorldObjects.Items;

namespace Sugar
{
    /// <summary>
    /// The loaded game content: items, tasks and quests keyed by their ids, dialogs, portraits, speakers, balancing,
    /// the texture atlases, and the downloaded files read so far.
    /// </summary>
    public class Repositories : IRepositories
    {
        private readonly Dictionary<string, File> fileRepository = new Dictionary<string, File>();

        public ITextureRepository TextureRepository { get; set; }
        public Dictionary<string, ArtAssetObject> ArtAssetObjectRepository { get; set; }
        public Dictionary<string, File> FileRepository { get { return fileRepository; } }
        public Dictionary<string, TaskData> TaskRepository { get; set; }
        public Dictionary<string, Quest> QuestRepository { get; set; }
        public List<Dialog> DialogRepository { get; set; }
        public List<Portrait> PortraitRepository { get; set; }
        public List<Speaker> SpeakerRepository { get; set; }
        public BalancingData Balancing { get; set; }

        /// <summary>
        /// Reads &lt;Files&gt;/&lt;id&gt; as PathUtility.SaveFile wrote it (encrypted with Auth's key, JSON inside) once,
        /// then answers from FileRepository. Null when no such file was saved.
        /// </summary>
        public File GetFile(string fileId)
        {
            File file;
            if (fileRepository.TryGetValue(fileId, out file))
            {
                return file;
            }
            string path = string.Format("{0}/{1}", PathUtility.GetFilesDirectory(), fileId);
            if (!System.IO.File.Exists(path))
            {
                return null;
            }
            byte[] json = System.IO.File.ReadAllText(path).DecryptBinary(Auth.EncryptionKey, Auth.EncryptionIV);
            file = Utility.Deserialize<File>(Encoding.UTF8.GetString(json));
            fileRepository[fileId] = file;
            return file;
        }

        /// <summary>
        /// Reads the stores that earlier runs saved under the Repositories folder, one a frame; a store with no
        /// saved file keeps what it holds.
        /// </summary>
        public IEnumerator Load(Action done)
        {
            List<ArtAssetObject> items = PathUtility.ReadItemRepository();
            if (items != null)
            {
                ArtAssetObjectRepository = new Dictionary<string, ArtAssetObject>();
                items.ForEach(x => ArtAssetObjectRepository[x.Name] = x);
            }
            yield return null;
            List<TaskData> tasks = PathUtility.ReadTaskRepository();
            if (tasks != null)
            {
                TaskRepository = new Dictionary<string, TaskData>();
                tasks.FindAll(x => x != null).ForEach(x => TaskRepository[x.TaskId] = x);
            }
            yield return null;
            List<Quest> quests = PathUtility.ReadQuestRepository();
            if (quests != null)
            {
                QuestRepository = new Dictionary<string, Quest>();
                quests.ForEach(x => QuestRepository[x.QuestId] = x);
            }
            yield return null;
            DialogRepository = PathUtility.ReadDialogRepository() ?? DialogRepository;
            PortraitRepository = PathUtility.ReadPortraits() ?? PortraitRepository;
            SpeakerRepository = PathUtility.ReadSpeakerRepository() ?? SpeakerRepository;
            Balancing = PathUtility.ReadBalancingData() ?? Balancing;
            if (done != null)
            {
                done();
            }
        }
    }
}
