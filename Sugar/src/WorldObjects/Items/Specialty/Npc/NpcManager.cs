/*
 * Creates, places, stores and tracks the NPCs of the world on top of a generic controller manager.
 * New NPCs come from type names, art-asset names or saved runtime data. Each one is placed by
 * searching for a vacant spot near a start position, avoiding nearby colliders. An NPC that cannot
 * be placed is deactivated, hidden and kept in a stored list, which PlaceStoredNpcs retries on a
 * timer. Load must run before space destruction reaches this class, because it subscribes the
 * handler that removes or rehomes NPCs whose room is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Sugar.Tasks;
using Sugar.Tasks.GeneralTasks;
using Sugar.UI.QuestComplete;
using Sugar.WorldObjects.Camps;
using Sugar.WorldObjects.Items.Behavior;
using Sugar.WorldObjects.Items.Components;
using Sugar.WorldObjects.Spaces;
using UnityEngine;
using Application = Sugar.Application;

namespace Sugar.WorldObjects.Items.Specialty.Npc
{

    public class NpcManager : BaseControllerManager, ICameraOrientation
    {
        /// <summary>
        /// Holds the live NPC controllers and does the actual creation, saving, lookup and
        /// destruction; most public members here forward to it.
        /// </summary>
        private readonly ControllerManager<NpcController, NpcRuntime> manager;
        /// <summary>
        /// Keeps DestroyedSpaceSubscribe from assigning the handler again when Load runs more than
        /// once.
        /// </summary>
        private bool isDestroyedSpaceSubscribed;

        /// <summary>
        /// Lazily filled cache behind ArtAssetObjectRepository; null until first read.
        /// </summary>
        private List<ArtAssetObject> artAssetObjectRepository;

        public NpcManager(IRenderedObject2DFactory renderedFactory)
        {
            manager = new ControllerManager<NpcController, NpcRuntime>(renderedFactory);
        }

        public List<ArtAssetObject> ArtAssetObjectRepository
        {
            get
            {
                // Filled on first read only, keeping assets whose AssetType is "npc" in any letter
                // case. Assets added to the repository afterwards are not picked up.
                if (artAssetObjectRepository == null)
                    artAssetObjectRepository =
                        Application.SystemServices.Repositories.ArtAssetObjectRepository.Values
                            .Where(x => x.AssetType.ToLower() == "npc").ToList();
                return artAssetObjectRepository;
            }
        }

        public string StorageClass => "Npc";

        /// <summary>
        /// Builds a fresh list on every call, so callers can iterate it while NPCs are created or
        /// destroyed, but each read costs a copy.
        /// </summary>
        public List<NpcController> Controllers => new List<NpcController>(manager.Controllers.Cast<NpcController>());

        /// <summary>
        /// Matches on the Type string that GetNpcType assigns at creation, so an NPC whose name is
        /// unmapped belongs to neither list.
        /// </summary>
        public List<NpcController> KnightControllers => Controllers.Where(x => x.Type == "Knight").ToList();
        public List<NpcController> MerchantControllers => Controllers.Where(x => x.Type == "Merchant").ToList();

        public int KnightCount => KnightControllers.Count;

        /// <summary>
        /// Any state other than "Busy" counts as available.
        /// </summary>
        public int AvailableKnights => KnightControllers.Count(x => x.State.Current != "Busy");

        public int MerchantCount => MerchantControllers.Count;

        public int AvailableMerchants => MerchantControllers.Count(x => x.State.Current != "Busy");

        /// <summary>
        /// Seconds to wait before the next stored-NPC retry once the store is empty; also the delay
        /// from construction to the first retry.
        /// </summary>
        private static readonly int PlacementDelay = 120;
        /// <summary>
        /// Seconds between retries while stored NPCs remain.
        /// </summary>
        private static readonly int PlacementPartialDelay = 5;


        /// <summary>
        /// NPCs that found no vacant spot; each entry is inactive and Hidden until
        /// RemoveFromStorage takes it out.
        /// </summary>
        private readonly List<NpcController> storedNpcs = new List<NpcController>();
        public List<NpcController> StoredNpcs => storedNpcs;

        private DateTime nextPlacementTime = DateTime.Now.AddSeconds(PlacementDelay);
        public DateTime NextPlacementTime {  get { return nextPlacementTime; } set { nextPlacementTime = value; } }

        public void Destroy(BaseController controller)
        {
            manager.Destroy(controller as NpcController);
        }

        public void Close()
        {
            manager.Close();
        }

        /// <summary>
        /// Coroutine that subscribes the space-destroyed handler, then recreates saved NPCs not
        /// already present by id. It yields after every 10 records, so 25 records yield after the
        /// 10th and 20th and finish on the third step.
        /// </summary>
        public IEnumerator Load()
        {
            var count = 0;
            DestroyedSpaceSubscribe();
            var dataCollection = Application.SystemServices.SystemManager.GameDataManager.Load<NpcRuntime>();

            foreach (var data in dataCollection)
            {
                // Ids already in the manager are skipped but still count toward the yield batch.
                if (!manager.ControllersDictionary.ContainsKey(data.Id))
                    Create(data);

                count++;
                if (count >= 10)
                {
                    count = 0;
                    yield return null;
                }
            }
        }

        public void Save()
        {
            manager.Save();
        }

        /// <summary>
        /// Maps a type name to its art-asset name and start position, then activates the NpcArrival
        /// general tasks. Royal types and Cook dereference roomOwner, so a null room throws for
        /// them. An unknown type returns null and activates nothing.
        /// </summary>
        public NpcController CreateType(string typeEnum, SpaceController roomOwner = null)
        {
            var campManager = Application.SystemServices.SystemManager.CampManager;
            NpcController controller = null;

            switch (typeEnum)
            {
                case "Advisor":
                    // The advisor starts its search at a fixed world point, gets no room owner,
                    // and is remembered in Advisor.
                    controller = Create("npc0001", new UnityEngine.Vector3(20, 0, 20));
                    Advisor = controller;
                    break;

                case "King":
                    controller = Create("npc0002", roomOwner.RenderedSpace.GetWorldCenter());
                    break;

                case "Queen":
                    controller = Create("npc0003", roomOwner.RenderedSpace.GetWorldCenter());
                    break;

                case "Prince":
                    controller = Create("npc0004", roomOwner.RenderedSpace.GetWorldCenter());
                    break;

                case "Princess":
                    controller = Create("npc0005", roomOwner.RenderedSpace.GetWorldCenter());
                    break;

                case "BabyPrince":
                    controller = Create("npc0006", roomOwner.RenderedSpace.GetWorldCenter());
                    break;

                case "BabyPrincess":
                    controller = Create("npc0007", roomOwner.RenderedSpace.GetWorldCenter());
                    break;

                case "Knight":
                    var knightCamp = campManager.GetKnightCamp().RenderedCamp;
                    controller = Create("npc0008", knightCamp.GetSpawnPoint());
                    // The create path places the NPC with rotation 0, so the camp's spawn rotation
                    // is applied afterwards.
                    controller.RenderedItem.SetLocalOrientation(knightCamp.GetSpawnRotation());
                    break;

                case "Merchant":
                    var merchantCamp = campManager.GetMerchantCamp().RenderedCamp;
                    controller = Create("npc0009", merchantCamp.GetSpawnPoint());
                    controller.RenderedItem.SetLocalOrientation(merchantCamp.GetSpawnRotation());
                    break;

                case "Cook":
                    controller = Create("npc0010", roomOwner.RenderedSpace.GetWorldCenter());
                    break;
            }

            if (controller != null)
                Application.SystemServices.SystemManager.TasksManager.ActivateGeneralTasks(controller, GeneralTriggerTypes.NpcArrival);

            return controller;
        }

        /// <summary>
        /// Searches from the room's world centre flattened to ground height and records the room as
        /// owner.
        /// </summary>
        public NpcController Create(string name, SpaceController roomOwner)
        {
            var startPosition = roomOwner.RenderedSpace.GetWorldCenter();
            startPosition.y = 0;

            var controller = Create(name, startPosition, roomOwner);

            return controller;
        }

        /// <summary>
        /// Starts the search from the world centre, as the advisor's placement does.
        /// </summary>
        public NpcController Create(string name)
        {
            return Create(name, Application.SystemServices.SystemManager.WorldsManager.WorldController.Bounds/2f);
        }

        /// <summary>
        /// RoomOwner and Parent are set before placement, so a later retry from storage can fall
        /// back to the room's centre.
        /// </summary>
        public NpcController Create(string name, UnityEngine.Vector3 startPosition, SpaceController roomOwner = null)
        {
            var controller = manager.Create(name);

            controller.RoomOwner = roomOwner;
            controller.Parent = Application.SystemServices.SystemManager.WorldsManager.WorldController;

            PlaceNpc(controller, startPosition);

            // Activates NpcArrival tasks and checks for completed ones, naming this NPC's tool
            // data.
            CheckGeneralTasks(controller);

            controller.Type = GetNpcType(name);

            return controller;
        }

        /// <summary>
        /// Rebuilds an NPC from saved data. An art-asset name missing from the repository, checked
        /// in lower case, returns null after a warning. Unlike the name-based overloads, it neither
        /// places the NPC nor triggers arrival tasks.
        /// </summary>
        public NpcController Create(NpcRuntime data)
        {
            if (!Application.SystemServices.Repositories.ArtAssetObjectRepository.ContainsKey(data.Name.ToLower()))
            {
                Application.LogWarning("Attempting to create an Npc that does not exist in tool repository.");
                return null;
            }

            var controller = manager.Create(data);

            // A positive id is resolved to an existing space, or a space is created with that id
            // when none is found, so the owner link survives load order.
            if (data.RoomOwnerId > 0)
            {
                var controllerRoomOwner =
                    Application.SystemServices.SystemManager.Find("Space", data.RoomOwnerId) as
                        SpaceController;
                controller.RoomOwner = controllerRoomOwner ??
                                       Application.SystemServices.SystemManager.Create("Space",
                                           data.RoomOwnerId) as SpaceController;
            }

            switch (data.Type)
            {
                case "Advisor":
                    Advisor = controller;
                    break;
            }

            controller.Type = GetNpcType(data.Name);

            return controller;
        }

        /// <summary>
        /// Turns an art-asset name, in any case, into the type string used by the Knight and
        /// Merchant filters. Unknown names give an empty string.
        /// </summary>
        private string GetNpcType(string name)
        {
            var type = string.Empty;
            switch (name.ToLower())
            {
                case "npc0001":
                    type = "Advisor";
                    break;
                case "npc0002":
                    type = "King";
                    break;
                case "npc0003":
                    type = "Queen";
                    break;
                case "npc0004":
                    type = "Prince";
                    break;
                case "npc0005":
                    type = "Princess";
                    break;
                case "npc0006":
                    type = "BabyPrince";
                    break;
                case "npc0007":
                    type = "BabyPrincess";
                    break;
                case "npc0008":
                    type = "Knight";
                    break;
                case "npc0009":
                    type = "Merchant";
                    break;
                case "npc0010":
                    type = "Cook";
                    break;
            }

            return type;
        }

        /// <summary>
        /// Returns null when no saved data has this id or when Create rejects the data.
        /// </summary>
        public BaseController Create(int id)
        {
            NpcController controller = null;
            var data = Application.SystemServices.SystemManager.GameDataManager.Get<NpcRuntime>(id);
            if (data != null)
                controller = Create(data);

            return controller;
        }

        /// <summary>
        /// Spawns each NPC whose asset names this space's Name as its room once the space has
        /// completed enough tasks. For example, with RequiredTasks 3 and CompletedTasks 3, the
        /// first call shows the arrival popup and creates the NPC. Later calls find a controller
        /// with that owner and asset name and skip it.
        /// </summary>
        public void CheckRequiredTasks(SpaceController spaceController)
        {
            var candidates =
                ArtAssetObjectRepository.FindAll(x => x.Npc.Room == spaceController.Name);

            foreach (var candidate in candidates)
            {
                if (spaceController.CompletedTasks >= candidate.Npc.RequiredTasks &&
                    Controllers.Count(x => x.RoomOwner == spaceController && x.ToolData.Name == candidate.Name) == 0)
                {
                    var popupCanvas = Application.SystemServices.SceneResources.UIManager.QuestCompleteCanvas as
                        QuestCompleteCanvasScript;
                    popupCanvas.SetArrival();
                    Create(candidate.Name, spaceController);
                }
            }
        }

        public BaseController Find(int id)
        {
            return manager.Find(id);
        }

        public void SetCameraOrientation(int rotation)
        {
            manager.SetCameraOrientation(rotation);
        }

        /// <summary>
        /// Unhides each NPC that is not Busy and leaves it where it is if its spot is valid.
        /// Otherwise it searches again from the current world centre of its collider, counting camp
        /// items as obstacles. Then it refreshes the path of any NPC that overlaps a space's
        /// collider.
        /// </summary>
        public void ReturnToNormalMode()
        {
            var npcs = Controllers;

            foreach (var npc in npcs)
            {
                if (npc.State.Current == "Busy") continue;
                npc.Hidden = false;
                
                if (CheckValid(npc)) continue;
                var colliders = GetColliders(npc);
                colliders.AddRange(GetCampContentCollisionTargets().Select(c => c.BoxCollider));
                var startPosition = npc.RenderedObject.UnityGameObject.transform.TransformPoint(npc.RenderedObject.BoxCollider.center);
                if (!PlaceNpc(npc, startPosition, colliders))
                    PlaceNpc(npc, colliders);
                else 
                    foreach (var space in Application.SystemServices.SystemManager.SpacesManager.Controllers)
                        if (Utility.CheckCollision(npc.RenderedObject, space.RenderedObject.BoxCollider.bounds))
                        {
                            var pathFind = npc.RenderedObject.UnityGameObject.GetComponent<NpcBehavior>();
                            pathFind.UpdatePath();
                        }
            }
         }

        /// <summary>
        /// Builds the obstacle set for one NPC: boxes from its own collision test list plus the box
        /// of every other NPC. The camps' own colliders are removed, so a camp's footprint does not
        /// block placement. It is static, so it reads other NPCs through the application's NPC
        /// manager.
        /// </summary>
        private static List<BoxCollider> GetColliders(NpcController npc)
        {
            var invalidLocationScript = npc.RenderedItem.InvalidLocationCheck;
            var unityObjectsColliders = invalidLocationScript.GenerateCollisionTestList();

            var colliders = unityObjectsColliders.Select(x => x.BoxCollider).ToList();

            foreach (var npcController in Application.SystemServices.SystemManager.NpcManager.Controllers
                .Where(n => n != npc))
                colliders.Add(npcController.RenderedObject.BoxCollider);

            var campControllers = Application.SystemServices.SystemManager.CampManager.Controllers;
            for (var i = 0; i < campControllers.Count; i++)
            {
                var campController = campControllers[i];
                colliders.Remove(campController.RenderedObject.BoxCollider);
            }

            return colliders;
        }

        /// <summary>
        /// True when no candidate collides. The candidates are the NPC's test list plus every camp
        /// item.
        /// </summary>
        private static bool CheckValid(NpcController npc)
        {
            var invalidLocationScript = npc.RenderedItem.InvalidLocationCheck;
            var candidatesList = invalidLocationScript.GenerateCollisionTestList();

            var campContentList = GetCampContentCollisionTargets();
            candidatesList.AddRange(campContentList);

            var result = invalidLocationScript.CheckForCollision(candidatesList);

            return result == null;
        }

        /// <summary>
        /// Gathers the rendered object of every item in every camp, in camp order.
        /// </summary>
        private static List<IRenderedObject> GetCampContentCollisionTargets()
        {
            var camps = new List<IRenderedObject>();

            var campControllers = Application.SystemServices.SystemManager.CampManager.Controllers;
            for (var i = 0; i < campControllers.Count; i++)
            {
                var campController = campControllers[i];
                for (var j = 0; j < campController.Items.Count; j++)
                {
                    camps.Add(campController.Items[j].RenderedObject);
                }
            }
            return camps;
        }

        /// <summary>
        /// Retries only the first stored NPC, and only after NextPlacementTime has passed. After an
        /// attempt, the next one is 5 seconds away; with an empty store, the timer moves 120
        /// seconds ahead.
        /// </summary>
        public void PlaceStoredNpcs()
        {
            if (DateTime.Now > NextPlacementTime)
            {
                var npc = StoredNpcs.FirstOrDefault();
                if (npc != null)
                {
                    if (PlaceNpc(npc))
                    {
                        NextPlacementTime = DateTime.Now.Add(TimeSpan.FromSeconds(PlacementPartialDelay));
                    }
                }
                else
                {
                    NextPlacementTime = DateTime.Now.Add(TimeSpan.FromSeconds(PlacementDelay));
                }
            }
        }

        /// <summary>
        /// Recomputes obstacles for the NPC and uses its type's usual start position.
        /// </summary>
        private bool PlaceNpc(NpcController npc)
        {
            var colliders = GetColliders(npc);
            return PlaceNpc(npc, colliders);
        }

        /// <summary>
        /// Picks the start by game-object name. The advisor uses the world centre, knights and
        /// merchants use their camp's spawn point and rotation, and every other NPC uses its owning
        /// room's centre, so an NPC without RoomOwner throws here.
        /// </summary>
        private bool PlaceNpc(NpcController npc, List<BoxCollider> colliders)
        {
            UnityEngine.Vector3 startPosition;
            var startRotation = 0;
                  
            switch (npc.RenderedObject.UnityGameObject.name)
            {
                case "npc0001":
                    startPosition = Application.SystemServices.SystemManager.WorldsManager.WorldController.Bounds/2f;
                    break;

                case "npc0008":
                    var knightCamp = Application.SystemServices.SystemManager.CampManager.GetKnightCamp().RenderedCamp;
                    startPosition = knightCamp.GetSpawnPoint();
                    startRotation = knightCamp.GetSpawnRotation();
                    break;

                case "npc0009":
                    var merchantCamp = Application.SystemServices.SystemManager.CampManager.GetMerchantCamp().RenderedCamp;
                    startPosition = merchantCamp.GetSpawnPoint();
                    startRotation = merchantCamp.GetSpawnRotation();
                    break;

                default:
                    startPosition = npc.RoomOwner.RenderedSpace.GetWorldCenter();
                    break;
            }

           
            return PlaceNpc(npc, startPosition, colliders, startRotation);
        }

        public bool PlaceNpc(NpcController npc, SpaceController roomOwner)
        {
            // Uses the room's world centre directly as the search origin.
            var startPosition = roomOwner.RenderedSpace.GetWorldCenter();

            return PlaceNpc(npc, startPosition, GetColliders(npc));
        }

        private bool PlaceNpc(NpcController npc, UnityEngine.Vector3 startPosition)
        {
            return PlaceNpc(npc, startPosition, GetColliders(npc));
        }

        /// <summary>
        /// Searches for a vacant spot up to 75 times in steps of 1 from startPosition, using the
        /// collider's bounds against the given obstacles. On success, the NPC is oriented, moved,
        /// stopped and taken out of storage. On failure, it is deactivated and stored.
        /// </summary>
        private bool PlaceNpc(NpcController npc, UnityEngine.Vector3 startPosition, List<BoxCollider> colliders, int startRotation = 0)
        {

            var gameObject = npc.RenderedObject.UnityGameObject;
            gameObject.SetActive(true);     // need this true so we can do logic to see where we can stand

            var bc = gameObject.GetComponent<BoxCollider>();
            // Bounds are read after SetActive(true), so they reflect the object's current
            // transform.
            var result = Placement.FindVacant(startPosition, bc.bounds, colliders, maxRetries: 75, retryIncrement: 1);

            // Orientation is set before the offset below is computed, so the collider centre is
            // turned by the new rotation.
            if (result.Success)
            {
                // set orientation
                npc.RenderedItem.SetLocalOrientation(startRotation);

                // set position
                var pos = result.WorldLocation - gameObject.transform.TransformDirection(bc.center);
                // The found location is where the collider centre should go, so the rotated centre
                // offset is subtracted to get the pivot. With an unrotated centre of (0,1,0.5) and
                // a found point of (10,1,10), the pivot becomes (10,0,9.5) after flattening.
                pos.y = 0;
                gameObject.transform.position = pos;

                // Set to wait
                var pathFind = npc.RenderedObject.UnityGameObject.GetComponent<NpcBehavior>();
                // Stops the walk that was in progress before the move.
                pathFind.StopWalking();

                RemoveFromStorage(npc);
            }
            else
            {
                // deactivate gameObject 
                gameObject.SetActive(false);
                AddToStorage(npc);
            }

            return true;
        }

        /// <summary>
        /// Adds the NPC only once and keeps Hidden set to true while it is stored.
        /// </summary>
        private void AddToStorage(NpcController npc)
        {
            if (!storedNpcs.Contains(npc))
            {
                storedNpcs.Add(npc);
                npc.Hidden = true;
            }
        }

        /// <summary>
        /// Clears Hidden only for an NPC that was actually stored, so placing a visible NPC leaves
        /// its flag untouched.
        /// </summary>
        private void RemoveFromStorage(NpcController npc)
        {
            if (storedNpcs.Contains(npc))
            {
                storedNpcs.Remove(npc);
                npc.Hidden = false;
            }
        }

        /// <summary>
        /// Assigning the delegate replaces any handler already set on DestroyedSpace instead of
        /// adding to it.
        /// </summary>
        private void DestroyedSpaceSubscribe()
        {
            if (!isDestroyedSpaceSubscribed)
            {
                Application.SystemServices.SystemManager.SpacesManager.DestroyedSpace =
                    DestroyingSpaceHandler;
                isDestroyedSpaceSubscribed = true;
            }
        }

        /// <summary>
        /// NPCs owned by the destroyed space are matched by space id. Non-unique ones are
        /// destroyed. Unique ones are moved to the first space whose Name equals their asset's
        /// room, and keep the destroyed space as owner when no such space exists.
        /// </summary>
        private void DestroyingSpaceHandler(object sender)
        {
            SpaceController parentSpace;

            var spaceController = sender as SpaceController;
            // Every NPC owned by the destroyed space is handled per call.
            foreach (var controller in manager.Controllers.FindAll((x)=>x.RoomOwner != null && x.RoomOwner.Id == spaceController.Id))
            {
            if (controller != null && !controller.ToolData.Npc.Unique)
            {
                manager.Destroy(controller);
                continue;
            }

            if (controller != null)
            {
                parentSpace = Application.SystemServices.SystemManager.SpacesManager.Controllers
                    .Find(x => x.Name == controller.ToolData.Npc.Room);

                if (parentSpace != null)
                {
                    controller.RoomOwner = parentSpace;
                }
            }
            }
        }

        /// <summary>
        /// Activation runs before the completion check, so NpcArrival tasks that only start now can
        /// be completed by this same arrival.
        /// </summary>
        private void CheckGeneralTasks(NpcController npc)
        {
            var taskManager = Application.SystemServices.SystemManager.TasksManager;
            taskManager.ActivateGeneralTasks(npc, GeneralTriggerTypes.NpcArrival);

            var generalTaskEvalArgs = new GeneralObjectiveEvalArgs
            {
                NpcArrival = npc.ToolData.Name
            };
            taskManager.CheckForGeneralTaskCompletion(generalTaskEvalArgs);
        }

        /// <summary>
        /// Set when an advisor is created by type or loaded from data whose Type is "Advisor";
        /// otherwise it stays null.
        /// </summary>
        public NpcController Advisor { get; set; }
    }
}
