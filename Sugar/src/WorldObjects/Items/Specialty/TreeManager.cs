/*
 * Creates, stores and advances trees through their growth chain, using a generic ControllerManager
 * for TreeController and TreeRuntime. Every controller made here is subscribed to four commands,
 * and each one calls back to replace the tree with its next stage: a growing tree becomes its
 * GrowInto tree, a chopped tree becomes a wood pile ("tree0002") on an auto-collect timer, a
 * collected wood pile pays its yield into Bank3 and may leave a seed ("tree0001"), and a tapped
 * seed becomes the tree it stores. Destroy and Close remove timers and handlers before the inner
 * manager drops the controllers. Load builds trees from saved data in batches.
 */
namespace Sugar.WorldObjects.Items.Specialty
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Common;
    using Sugar;
    using Sugar.Effects;
    using Sugar.UI;
    using Sugar.UI.SelectedTree;
    using Sugar.WorldObjects.Items.Specialty.Tree;
    using UnityEngine;
    using Application = Sugar.Application;

    public class TreeManager : BaseControllerManager, ICameraOrientation
    {
        /// <summary>
        /// Keeps the controllers and saved records; this class adds growth rules, handlers and
        /// plant UI on top of it.
        /// </summary>
        private readonly ControllerManager<TreeController, TreeRuntime> manager;

        public string StorageClass
        {
            get { return "Tree"; }
        }

        public List<TreeController> Controllers
        {
            get { return this.manager.Controllers; }
        }

        public TreeManager(IRenderedObject2DFactory renderedFactory)
        {
            this.manager = new ControllerManager<TreeController, TreeRuntime>(renderedFactory);
        }

        public TreeController Create(string name)
        {
            // The new controller is subscribed before its state is set and CreatedCommand runs, so
            // handlers are in place when its commands fire.
            TreeController controller = this.manager.Create(name);

            this.SubscribeForNotifications(controller);

            // A wood pile starts Growing and gets its collect timer in CreateWoodPile; a seed
            // starts NotGrowing and shows the plant UI.
            if (name == "tree0002")
            {
                controller.State.Set("Growing");
            }
            else if (name == "tree0001")
            {
                this.DisplayPlantUI(controller);
                controller.State.Set("NotGrowing");
            }
            else
            {
                // Other trees grow unless their tool data marks the last stage.
                if (controller.ToolData.FinalState)
                {
                    controller.State.Set("NotGrowing");
                }
                else
                {
                    controller.State.Set("Growing");
                }
            }

            controller.CreatedCommand.Execute();

            return controller;
        }

        public TreeController Create(TreeRuntime data)
        {
            // The name is looked up in lower case; an unknown name logs a warning and returns
            // null, so callers must check for null, as Load does.
            if (!Application.SystemServices.Repositories.ArtAssetObjectRepository.ContainsKey(data.Name.ToLower()))
            {
                Application.LogWarning("Attempting to create a tree that does not exist in tool repository.");
                return null;
            }

            TreeController controller = this.manager.Create(data);
            this.SubscribeForNotifications(controller);
            // Seeds made from data or id also show the plant UI; states are not set here.
            if (controller.ToolData.Name == "tree0001")
            {
                this.DisplayPlantUI(controller);
            }

            return controller;
        }

        public BaseController Create(int id)
        {
            TreeController controller = this.manager.Create(id);
            this.SubscribeForNotifications(controller);
            if (controller.ToolData.Name == "tree0001")
            {
                this.DisplayPlantUI(controller);
            }

            return controller;
        }

        private void CreateSeed(TreeController controller)
        {
            int originalOrientation = controller.RenderedItem.GetLocalOrientation();
            TreeController seedController = this.Create("tree0001");
            // Copying CustomGrowInto makes the seed later grow into the same tree the wood pile
            // was given.
            seedController.CustomGrowInto = controller.CustomGrowInto;
            seedController.RenderedItem.SetLocalOrientation(originalOrientation);
            seedController.WorldCenterPosition = controller.WorldCenterPosition;
            seedController.RenderedItem.UpdateShaderState();
        }

        private void CreateWoodPile(TreeController controller, string growInto)
        {
            int originalOrientation = controller.RenderedItem.GetLocalOrientation();
            TreeController woodPileController = this.Create("tree0002");
            // Yield and replantable come from the chopped tree's tool data, and growInto from the
            // end of its growth chain.
            woodPileController.CustomReplantable = controller.ToolData.Replantable;
            woodPileController.CustomYield = controller.ToolData.Yield;
            woodPileController.CustomGrowInto = growInto;
            woodPileController.RenderedItem.SetLocalOrientation(originalOrientation);
            woodPileController.WorldCenterPosition = controller.WorldCenterPosition;

            EffectsManager.SpawnLogPoof(woodPileController.RenderedItem.GetWorldCenter());
            AbstractObjects.Timers.ITimerManager timerManager = Application.SystemServices.SystemManager.TimerManager;
            woodPileController.GrowthTimerExpiredCommand.TimerManager = timerManager;
            // The timer is created unstarted, linked to the wood pile's command both ways, then
            // started; when it expires GrowthTimerExpiredHandler collects the pile as if tapped.
            AbstractObjects.Timers.ITimer timer = timerManager.CreateTimer(TreeController.WOOD_COLLECT_EXPIRATION_SECONDS, woodPileController.GrowthTimerExpiredCommand, "NotStarted");
            timer.Name = woodPileController.ToolData.Name + " TreeController.GrowthTimer";
            woodPileController.GrowthTimer = timer;
            woodPileController.GrowthTimerExpiredCommand.Timer = timer;
            woodPileController.GrowthTimer.State.Set("Start");
        }

        private TreeController CreateNextTree(TreeController controller)
        {
            string treeName;
            // Seeds and wood piles carry their target in CustomGrowInto; other trees use GrowInto
            // from tool data.
            if (controller.ToolData.Name == "tree0002" || controller.ToolData.Name == "tree0001")
            {
                treeName = controller.CustomGrowInto;
            }
            else
            {
                treeName = controller.ToolData.GrowInto;
            }

            // The new tree keeps the old one's orientation and world center; the caller destroys
            // the old controller.
            int originalOrientation = controller.RenderedItem.GetLocalOrientation();
            TreeController tree = this.Create(treeName);
            tree.RenderedItem.SetLocalOrientation(originalOrientation);
            tree.RenderedItem.UpdateShaderState();
            tree.WorldCenterPosition = controller.WorldCenterPosition;
            return tree;
        }

        private void SubscribeForNotifications(TreeController controller)
        {
            // All four commands report back to this manager; ClearHandlers undoes this before a
            // controller is destroyed.
            controller.GrowthTimerExpiredCommand.AddHandler(this.GrowthTimerExpiredHandler);
            controller.ChoppedDownCommand.AddHandler(this.ChoppedDownHandler);
            controller.SeedTappedCommand.AddHandler(this.SeedTappedHandler);
            controller.WoodPileTappedCommand.AddHandler(this.WoodPileTappedHandler);
        }

        private void DisplayPlantUI(TreeController controller, float delaySeconds = 0.0f)
        {
            // No plant UI is shown while visiting; a positive delay defers it through
            // Common.Utility.Wait, but every call here uses no delay.
            if (!Application.SystemServices.VisitService.Visiting)
            {
                Action displayUI = () =>
                {
                    IndicatorCanvasScript indicatorCanvasScript =
                        Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
                    indicatorCanvasScript.CreateControl<PlantTreeWindowScript>(controller);
                };

                if (delaySeconds > 0.0f)
                {
                    Common.Utility.Wait(delaySeconds, () => displayUI());
                }
                else
                {
                    displayUI();
                }
            }
        }

        private void GrowthTimerExpiredHandler(object sender)
        {
            Commands.ITimerCommand command = (Commands.ITimerCommand)sender;
            if (command.Owner != null)
            {
                TreeController treeController = (TreeController)command.Owner;
                // An expired wood pile timer collects the pile through the same path as a tap.
                if (treeController.ToolData.Name == "tree0002")
                {
                    treeController.WoodPileTappedCommand.Execute();
                }
                else
                {
                    TreeController newController = this.CreateNextTree(treeController);
                    this.Destroy(treeController);

                    if (newController.ToolData.Name != "tree0001" && newController.ToolData.Name != "tree0002" &&
                        !newController.ToolData.FinalState)
                    {
                        // The time the old timer ran past expiry is taken off the new timer and
                        // expiry is checked at once, so a long gap can advance several stages;
                        // e.g. an overshoot of 30 with 20 remaining leaves -10 and the new timer
                        // expires right away.
                        newController.GrowthTimer.TimeRemaining -= (long)command.Timer.Overshoot;
                        newController.GrowthTimer.CheckForExpiration(
                            Application.SystemServices.EngineService.CurrentTimeInSeconds);
                    }
                }
            }
        }

        private void ChoppedDownHandler(object sender)
        {
            Commands.ICommand completedCommand = sender as Commands.ICommand;
            if (completedCommand.Owner != null)
            {
                TreeController treeController = completedCommand.Owner as TreeController;
                // The wood pile replants the end of the chain's GrowInto, not the chopped tree's
                // own next stage.
                ArtAssetObject finalTree = FindFinalTree(treeController.ToolData);
                string growInto = finalTree.GrowInto;
                this.CreateWoodPile(treeController, growInto);
                this.Destroy(treeController);
            }
        }

        private void SeedTappedHandler(object sender)
        {
            Commands.ICommand command = (Commands.ICommand)sender;
            if (command.Owner != null)
            {
                TreeController treeController = (TreeController)command.Owner;
                // The seed is replaced by the tree in its CustomGrowInto, then destroyed.
                this.CreateNextTree(treeController);
                this.Destroy(treeController);
            }
        }

        private void WoodPileTappedHandler(object sender)
        {
            Commands.ICommand command = (Commands.ICommand)sender;
            if (command.Owner != null)
            {
                Application.SystemServices.AudioManager.PlaySound("resource");
                TreeController treeController = command.Owner as TreeController;
                int yield = treeController.CustomYield;
                // The bank display is locked around the balance change and unlocked after.
                Common.Messages.Post(MessageType.Bank, AbstractObjects.BankMessage.LockDisplay);
                Application.SystemServices.GlobalData.Bank3.Balance += yield;
                Common.Messages.Post(MessageType.Bank, AbstractObjects.BankMessage.UnlockDisplay);
                var args = new Tasks.GeneralTasks.GeneralObjectiveEvalArgs();
                args.CollectedWood = yield;
                // Collected wood is reported so general tasks that count wood can complete.
                Application.SystemServices.SystemManager.TasksManager.CheckForGeneralTaskCompletion(args);

                var effectsManager = Application.SystemServices.SystemManager.EffectsManager;
                effectsManager.WoodAdded(treeController.CustomYield, treeController.RenderedItem);

                // A replantable pile leaves a seed in its place before it is destroyed.
                if (treeController.CustomReplantable)
                {
                    this.CreateSeed(treeController);
                }

                this.Destroy(treeController);
            }
        }

        private static ArtAssetObject FindFinalTree(ArtAssetObject tree)
        {
            if (tree.FinalState)
            {
                return tree;
            }

            // Follows GrowInto by lower-case repository key until a FinalState entry, so each
            // chain must reach one or the recursion will not end.
            return FindFinalTree(Application.SystemServices.Repositories.ArtAssetObjectRepository[tree.GrowInto.ToLower()]);
        }

        public BaseController Find(int id)
        {
            return this.manager.Find(id);
        }

        public void Destroy(BaseController controller)
        {
            TreeController treeController = controller as TreeController;
            // Timers and handlers are cleared first so the destroyed tree no longer calls back
            // here.
            this.ClearHandlers(treeController);
            this.manager.Destroy(treeController);
        }

        public void Close()
        {
            foreach (TreeController controller in this.Controllers)
            {
                // Every controller's timers and handlers are cleared before the inner manager
                // closes.
                this.ClearHandlers(controller);
            }

            this.manager.Close();
        }

        private TreeRuntime CheckTreeGrowth(TreeRuntime data, long elapsedTime)
        {
            // Seeds and wood pile records are not advanced; they only get an id if they have none.
            if (data.Name != "tree0002" && data.Name != "tree0001")
            {
                if (data.TimeRemaining > 0)
                {
                    // Time left over after this stage finishes; e.g. 100 remaining and 250 elapsed
                    // gives 150, enough for the next stage.
                    long adjustedTime = elapsedTime - data.TimeRemaining;
                    if (adjustedTime > 0)
                    {
                        ArtAssetObject currentTree = Application.SystemServices.Repositories.ArtAssetObjectRepository[data.Name.ToLower()];
                        ArtAssetObject treeGrowInto = Application.SystemServices.Repositories.ArtAssetObjectRepository[currentTree.GrowInto.ToLower()];

                        // The old record's id is queued for deletion, since the rewritten data
                        // gets a new id below.
                        if (data.Id > 0)
                        {
                            this.manager.deletedRecords.Add(data.Id);
                        }

                        data.LocalPosition = this.CalculateNewPosition(data, currentTree, treeGrowInto);

                        data.GrowInto = treeGrowInto.GrowInto;
                        data.Name = treeGrowInto.Name;
                        data.TimeRemaining = treeGrowInto.GrowthTime;
                        data.Yield = treeGrowInto.Yield;
                        data.Replantable = treeGrowInto.Replantable;
                        // A growth time of 0 gives NotGrowing, and a final stage is then forced to
                        // an expired timer with no time left.
                        data.State = treeGrowInto.GrowthTime == 0 ? "NotGrowing" : "Growing";
                        data.Id = 0;

                        if (treeGrowInto.FinalState)
                        {
                            data.TimerState = "Expired";
                            data.State = "NotGrowing";
                            data.TimeRemaining = 0;
                        }
                        else
                        {
                            // Uses the leftover time on the new stage; e.g. 150 left against a 120
                            // growth time leaves 30 for the stage after. Equal times do not
                            // advance, as adjustedTime must be above zero.
                            this.CheckTreeGrowth(data, adjustedTime);
                        }
                    }
                }
            }

            // Rewritten records, and records saved with id 0, get a fresh id from the player
            // service.
            if (data.Id == 0)
            {
                data.Id = Application.SystemServices.PlayerService.GenerateId();
            }

            return data;
        }

        private Vector3 CalculateNewPosition(TreeRuntime treeRuntime, ArtAssetObject currentTree, ArtAssetObject newTree)
        {
            Vector3 currentTreeBounds = currentTree.Bounds.ToVector3();
            currentTreeBounds.x = Mathf.Abs(currentTreeBounds.x);
            Vector3 newTreeBounds = newTree.Bounds.ToVector3();
            newTreeBounds.x = Mathf.Abs(newTreeBounds.x);

            // Half the size change, with x taken as absolute; e.g. bounds (2,_,2) growing to
            // (4,_,6) give x 1 and z 2.
            Vector3 diff = (newTreeBounds - currentTreeBounds) / 2.0f;
            Vector3 offset = Vector3.zero;
            // Each orientation 0 to 3 signs the offset differently, so the example gives (1,0,-2)
            // for 0 and (-1,0,-2) for 1; other values give no offset.
            switch (treeRuntime.LocalOrientation)
            {
                case 0:
                    offset = new Vector3(diff.x, 0, -diff.z);
                    break;
                case 1:
                    offset = new Vector3(-diff.x, 0, -diff.z);
                    break;
                case 2:
                    offset = new Vector3(-diff.x, 0, diff.z);
                    break;
                case 3:
                    offset = new Vector3(diff.x, 0, diff.z);
                    break;
            }

            // The offset is turned into meters before it is added to the stored local position.
            Vector3 newPosition = treeRuntime.LocalPosition + Common.Constants.ToMeters(offset);
            return newPosition;
        }

        public IEnumerator Load()
        {
            IEnumerable<TreeRuntime> dataCollection = Application.SystemServices.SystemManager.GameDataManager.Load<TreeRuntime>();
            int count = 0;
            foreach (TreeRuntime treeData in dataCollection)
            {
                // Records whose id is already loaded are skipped, but still counted toward the
                // batch.
                if (!this.manager.ControllersDictionary.ContainsKey(treeData.Id))
                {
                    TreeController treeController = this.Create(treeData);
                    // Seeds and wood piles take their replantable flag, yield and target from the
                    // saved record into their tool data.
                    if (treeController != null && treeController.ToolData.Name == "tree0001")
                    {
                        treeController.ToolData.Replantable = treeData.Replantable;
                        treeController.ToolData.Yield = treeData.Yield;
                        treeController.ToolData.GrowInto = treeData.GrowInto;
                    }
                    else if (treeController != null && treeController.ToolData.Name == "tree0002")
                    {
                        treeController.ToolData.Replantable = treeData.Replantable;
                        treeController.ToolData.Yield = treeData.Yield;
                        treeController.ToolData.GrowInto = treeData.GrowInto;
                    }
                }
                count++;
                // Yields after every 50 records so a large save is spread across several coroutine
                // steps.
                if (count >= 50)
                {
                    count = 0;
                    yield return null;
                }
            }
        }

        public void Save()
        {
            this.manager.Save();
        }

        public void SetCameraOrientation(int rotation)
        {
            this.manager.SetCameraOrientation(rotation);
        }

        private void ClearHandlers(TreeController treeController)
        {
            // Both the growth and tap timers leave the timer manager, and all five commands lose
            // their handlers.
            Application.SystemServices.SystemManager.TimerManager.Remove(treeController.GrowthTimer);
            Application.SystemServices.SystemManager.TimerManager.Remove(treeController.TapTimer);
            treeController.ChoppedDownCommand.ClearHandlers();
            treeController.GrowthTimerExpiredCommand.ClearHandlers();
            treeController.SeedTappedCommand.ClearHandlers();
            treeController.WoodPileTappedCommand.ClearHandlers();
            treeController.TapTimerExpiredCommand.ClearHandlers();
        }
    }
}
