/*
 * Holds loaded game content: textures, art assets, files, tasks and quests keyed by string, plus
 * lists of dialogs, portraits and speakers and the balancing data. Load returns an IEnumerator, so
 * it runs as a coroutine, and it takes a done callback. FileRepository has no setter, so files are
 * only read, through it or through GetFile by id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sugar.Balancing;
using Sugar.Common;
using Sugar.Dialogs;
using Sugar.Quests;
using Sugar.Tasks;
using Sugar.WorldObjects.Items;

namespace Sugar
{
    public interface IRepositories
    {
        ITextureRepository TextureRepository { get; set; }
        Dictionary<string, ArtAssetObject> ArtAssetObjectRepository { get; set; }
        Dictionary<string, Sugar.Common.File> FileRepository { get; }
        Dictionary<string, TaskData> TaskRepository { get; set; }
        Dictionary<string, Quest> QuestRepository { get; set; }
        List<Dialog> DialogRepository { get; set; }
        List<Portrait> PortraitRepository { get; set; }
        List<Speaker> SpeakerRepository { get; set; }
        BalancingData Balancing { get; set; }

        Sugar.Common.File GetFile(string fileId);
        IEnumerator Load(Action done);
    }
}
