using System.Linq;
using Sugar.ContextualMessages;
using Sugar.Tutorial;
using Sugar.UI;
using Sugar.UI.ContextualMessage;
using Sugar.UI.ContextualItemPanel;
using Sugar.UI.Dialogs;
using Sugar.UI.LevelUp;
using Sugar.UI.Plots;
using Sugar.UI.QuestComplete;
using Sugar.UI.Quests;
using Sugar.UI.RedeemQuest;
using Sugar.UI.SelectRoom;
using Sugar.UI.Store;
using UnityEngine;
using Xunit;
using Application = Sugar.Application;

namespace Sugar.Tests
{
    /// <summary>Tutorials, dialogs and contextual messages from the game's real start.</summary>
    [Collection("Game")]
    public class TutorialTests
    {
        static ISystemServices S { get { return Application.SystemServices; } }

        // The dialog canvas's Next button until the dialog closes; the texts shown, in order.
        static string[] ReadDialog()
        {
            var shown = new System.Collections.Generic.List<string>();
            for (int i = 0; i < 20 && S.SystemManager.DialogManager.CurrentDialog != null; i++)
            {
                var canvas = Game.Press<DialogCanvasScript>();
                shown.Add(canvas.Text.text);
                canvas.Next();
                Game.Frames(2);
            }
            return shown.ToArray();
        }

        static void Next()
        {
            Game.Press<DialogCanvasScript>().Next();
            Game.Frames(3);
        }

        static void Step(string tutorialStep)
        {
            var step = S.SystemManager.TutorialManager.CurrentStep;
            Assert.Equal(tutorialStep, step == null ? null : step.StepInfo.TutorialMode + step.StepInfo.Step);
        }

        static void DragWall(string wall, float dx, float dy)
        {
            Game.Drag(Touchscreen.Find("Partition (" + wall + ")/Dragger"), new Vector2(dx, dy));
        }

        static void TapMerchantCamp()
        {
            Game.Tap(S.SystemManager.CampManager.GetMerchantCamp().RenderedObject.UnityGameObject);
            Game.Frames(30);
        }

        // Tutorial A's first steps, as README's host example plays them: the build button, the kitchen chosen.
        static void ChooseTheKitchen()
        {
            Step("A2");
            Game.Click("BuildButton", () => Game.Press<HudMainCanvasScript>().OnBuildPressed());
            Game.Frames(3);
            Step("A3");
            Game.Press<HudBuildCanvasScript>().OnBuildNewRoomClicked();
            Game.Frames(3);
            Game.Click("Kitchen", () => Game.Press<SelectRoomCanvasScript>().OnRoomButtonSelected("Kitchen"));
            Game.Frames(3);
            Step("A4");
            Game.Press<SelectRoomCanvasScript>().OnBuildRoom();
            Game.Frames(3);
        }

        // The rest of tutorial A: both walls dragged, the kitchen built, a stove bought, finished and taken, its task's
        // window closed, back to normal mode, the tasks shown.
        static void FinishTutorialA()
        {
            DragWall("s", -300, -150);
            Step("A5");
            DragWall("e", 300, -150);
            Step("A6");
            int gold = S.GlobalData.Bank1.Balance;
            Game.Click("AcceptButton", () => Game.Press<RoomConstructionCanvasScript>().OnAcceptClicked());
            Game.Frames(200);
            Step("A7");
            Assert.Single(S.SystemManager.SpacesManager.Controllers);
            Assert.True(S.GlobalData.Bank1.Balance < gold);
            Next();
            Game.Click("DesignButton", () => Game.Press<HudMainCanvasScript>().OnDesignPressed());
            Game.Frames(3);
            Step("A9");
            Next();
            Game.Press<HudDesignCanvasScript>().OnStoreClicked();
            Game.Frames(30);
            Game.Press<StoreItemScript>().ClickHandler();
            Game.Frames(3);
            Game.Press<ContextualCancelRotateBuyWindowScript>().OnBuyItemButtonClicked();
            Game.Frames(3);
            Step("A13");
            Game.Click("HudDesignCanvas/Window", () => Game.Press<HudDesignCanvasScript>().OnBackClicked());
            Game.Frames(3);
            Step("A15");
            var stove = S.SystemManager.ItemsManager.Controllers.Single(c => c.ToolData.Name == "stove");
            Assert.Equal("Delivery", stove.State.Current);
            Game.Tap(stove.RenderedObject.UnityGameObject);
            Game.Frames(3);
            Game.Press<ContextualCraftingCanvasScript>().OnFinishNowClicked();
            Game.Frames(3);
            Step("A15b");
            Next();
            Step("A12");
            Game.Tap(stove.RenderedObject.UnityGameObject);
            Game.Frames(3);
            Game.Click("TaskCompleteCanvas/Window");
            Game.Frames(3);
            Step("A14");
            Assert.Equal("Normal", S.GlobalData.GameState.Current);
            Game.Press<QuestCompleteCanvasScript>().OkClick();
            Game.Frames(3);
            Next();
            Next();
            Step("A17");
            Game.Click("TaskButton", () => Game.Press<HudMainCanvasScript>().OnTasksPressed());
            Game.Frames(3);
            Next();
            Next();
            Step(null);
        }

        [Fact]
        public void TutorialAIsPlayedToItsEndByThePlayersInputAndAStartInItsMiddleGoesBackToTheBuildButton()
        {
            Game.Start();
            Game.Frames(3);
            Assert.True(S.SystemManager.TutorialManager.TutorialARunning);
            Step("A1");
            Assert.Equal("TutorialA1", S.SystemManager.DialogManager.CurrentDialog.Name);
            Next();
            ChooseTheKitchen();
            DragWall("s", -300, -150);
            Step("A5");

            // The room under construction is not saved: a start in the middle of it goes back to the build button.
            Game.Start(Game.Folder, acceptTerms: false);
            Game.Frames(3);
            Step("A2");
            Assert.Equal("2", S.GlobalData.TutorialAStep);
            ChooseTheKitchen();
            FinishTutorialA();
            Assert.True(S.GlobalData.IsTutorialACompleted);
            Assert.False(S.SystemManager.TutorialManager.TutorialRunning);

            Game.Start(Game.Folder, acceptTerms: false);
            Game.Frames(3);
            Assert.True(S.GlobalData.IsTutorialACompleted);
            Assert.False(S.SystemManager.TutorialManager.TutorialRunning);
        }

        // Tutorials A and A2 played, then B up to its trade route sent (B5, the merchant window open).
        static void PlayToTheTradeRoute()
        {
            Game.Start();
            Game.Frames(3);
            Next();
            ChooseTheKitchen();
            FinishTutorialA();
            Assert.True(S.GlobalData.Bank1.Balance >= 0);
            var camp = S.SystemManager.CampManager.GetMerchantCamp();
            S.GlobalData.Level.AddExperience(S.Repositories.Balancing.ExpLevels.Where(l => l.Number <= camp.UnlockLevel).Sum(l => l.XP));
            Game.Frames(3);
            Assert.Equal(camp.UnlockLevel, S.GlobalData.Level.CurrentLevel);
            while (Game.Press<LevelUpCanvasScript>() != null)
            {
                Game.Press<LevelUpCanvasScript>().OkClick();
                Game.Frames(3);
            }

            // A2: the kitchen enlarged.
            Step("A221");
            Next();
            Game.Click("BuildButton", () => Game.Press<HudMainCanvasScript>().OnBuildPressed());
            Game.Frames(200);
            Step("A223");
            var kitchen = S.SystemManager.BuildModeManager.RoomManager.Controllers.Single();
            float width = kitchen.SouthPartition.Length;
            Game.Tap(kitchen.RenderedRoom.UnityGameObject);
            Game.Frames(3);
            DragWall("s", -300, -150);
            DragWall("e", 300, -150);
            Step("A225");
            Game.Click("AcceptButton", () => Game.Press<RoomConstructionCanvasScript>().OnAcceptClicked());
            Game.Frames(30);
            Assert.True(S.GlobalData.IsTutorialA2Completed);
            Assert.True(S.SystemManager.SpacesManager.Controllers.Single().Shape.Width > width);
            Assert.True(S.GlobalData.Bank1.Balance >= 0);

            // B: the merchant camp built and a trade route sent.
            Step("B1");
            Game.Press<HudBuildCanvasScript>().OnBackClicked();
            Game.Frames(3);
            Next();
            Game.Frames(200);
            TapMerchantCamp();
            Assert.Equal(1, S.SystemManager.CampManager.GetMerchantCamp().Level);
            Assert.True(S.GlobalData.Bank1.Balance >= 0);
            TapMerchantCamp();
            Step("B4");
            Game.Click("GoButton", () => Game.Press<QuestCardScript>().GoClickHandler());
            Game.Frames(3);
            Step("B5");
        }

        [Fact]
        public void AtTheMerchantCampsLevelA2ThenBArePlayedAndAGeneralTaskCompletedThenStartsC()
        {
            PlayToTheTradeRoute();
            // The route finished now and its reward claimed.
            Next();
            int gold = S.GlobalData.Bank1.Balance;
            Game.Click("FinishButton");
            Game.Frames(3);
            Game.Click("ClaimButton", () => Game.Press<QuestCardScript>().ClaimClickHandler());
            Game.Frames(3);
            Step("B7");
            Game.Click("RedeemTradeRouteCanvas/Window", () => Game.Press<RedeemQuestCanvasScript>().OnClaimClicked());
            Game.Frames(3);
            Assert.True(S.GlobalData.Bank1.Balance > gold);
            Next();
            Assert.True(S.GlobalData.IsTutorialBCompleted);
            Assert.False(S.SystemManager.TutorialManager.TutorialRunning);

            // C, once a general task is completed: the first plot unlocked; a merchant hired.
            while (Game.Press<LevelUpCanvasScript>() != null)
            {
                Game.Press<LevelUpCanvasScript>().OkClick();
                Game.Frames(3);
            }
            S.GlobalData.Bank1.Balance += S.Repositories.Balancing.PlotLevels[0].Cost;
            UnityEngine.Object.FindObjectsOfType(typeof(UnlockPlotPanelScript)).OfType<UnlockPlotPanelScript>().First(p => p.SignButton.activeInHierarchy).SignButtonClicked();
            Game.Frames(3);
            Game.Press<PlotUnlockCanvasScript>().OnUnlockClicked();
            Game.Frames(30);
            Assert.True(S.SystemManager.TutorialManager.TutorialCRunning);
            // The unlock's banner, queued first, is closed by a tap: its prefab wires its window's Close.
            Game.Click("PlotUnlockedBannerCanvas/Window", () => S.SceneResources.UIManager.GetCurrentQueuedWindow().Close(true));
            Game.Frames(30);
            Next();
            Game.Frames(200);
            TapMerchantCamp();
            Game.Click("AddButton", () => Game.Press<AdventurerCardScript>().AddNPC());
            Game.Frames(3);
            Game.Click("goldText", () => Game.Press<AddAdventurerWindowScript>().OkButtonHandler());
            Game.Frames(3);
            Assert.Equal(2, S.SystemManager.CampManager.GetMerchantCamp().Level);
            Assert.True(S.GlobalData.Bank1.Balance >= 0);
            Assert.True(S.GlobalData.IsTutorialCCompleted);
        }

        [Fact]
        public void ATradeRouteRunningOutDuringB5GoesToB7AndWhenSentAgainAndFinishedClosesNoLaterDialog()
        {
            PlayToTheTradeRoute();
            var quest = S.SystemManager.QuestManager.QuestsInProgress.First();
            // The route's 300 s of device clock run out, as the timer would count them.
            quest.QuestTimer.TimeRemaining = 0;
            quest.QuestTimer.State.Set("Expired");
            Game.Frames(5);
            Step("B7");
            Game.Click("ClaimButton", () => Game.Press<QuestCardScript>().ClaimClickHandler());
            Game.Frames(3);
            Game.Click("RedeemTradeRouteCanvas/Window", () => Game.Press<RedeemQuestCanvasScript>().OnClaimClicked());
            Game.Frames(3);
            Next();
            Assert.True(S.GlobalData.IsTutorialBCompleted);

            // The route sent again, once the level-ups are closed; a dialog shown meanwhile stays open when the
            // route is finished now.
            while (Game.Press<LevelUpCanvasScript>() != null)
            {
                Game.Press<LevelUpCanvasScript>().OkClick();
                Game.Frames(3);
            }
            TapMerchantCamp();
            Game.Click("GoButton", () => Game.Press<QuestCardScript>().GoClickHandler());
            Game.Frames(3);
            S.SystemManager.DialogManager.Show(S.Repositories.DialogRepository.First(d => d.Messages.Count > 1).Name);
            Game.Frames(3);
            Assert.NotNull(Game.Press<DialogCanvasScript>());
            Game.Click("FinishButton", () => Game.Press<QuestCardScript>().FinishClickHandler());
            Game.Frames(3);
            Assert.Equal("Completed", quest.State.Current);
            Assert.NotNull(Game.Press<DialogCanvasScript>());
        }

        [Fact]
        public void AnAttentionDialogIsKeptAcrossARestartAndShowsItsMessagesInOrderWhenPressed()
        {
            Game.Start();
            Game.SkipTutorials();
            var dialog = S.Repositories.DialogRepository.First(d => d.Messages.Count > 1);
            S.GlobalData.SetAttentionDialog(dialog.Name);
            S.GlobalData.Save();

            Game.Start(Game.Folder, acceptTerms: false);
            Game.Frames(3);
            Assert.Equal(dialog.Name, S.GlobalData.GetAttentionDialog());
            Game.Press<HudMainCanvasScript>().OAttentionDialognClick();
            Game.Frames(2);
            Assert.Null(S.GlobalData.GetAttentionDialog());
            Assert.Equal(dialog.Messages.Select(m => m.Body).ToArray(), ReadDialog());
            Assert.Null(S.SystemManager.DialogManager.CurrentDialog);
        }

        [Fact]
        public void ADialogLeftOpenIsShownAgainAfterARestart()
        {
            Game.Start();
            Game.SkipTutorials();
            var dialog = S.Repositories.DialogRepository.First(d => d.Messages.Count > 1);
            S.SystemManager.DialogManager.Show(dialog.Name);
            S.GlobalData.Save();

            Game.Start(Game.Folder, acceptTerms: false);
            Game.Frames(3);
            Assert.Equal(dialog.Name, S.SystemManager.DialogManager.CurrentDialog.Name);
            Assert.Equal(dialog.Messages[0].Body, Game.Press<DialogCanvasScript>().Text.text);
        }

        [Fact]
        public void DesignModeShowsItsHintWhichThePlayerCollapsesAndTheCollapseIsSaved()
        {
            Game.Start();
            Game.Frames(3);
            Game.Press<HudMainCanvasScript>().OnDesignPressed();
            Game.Frames(2);
            Assert.Null(S.SystemManager.ContextualMessageManager.CurrentMessage); // no hints while a tutorial runs

            Game.SkipTutorials();
            Game.Press<HudDesignCanvasScript>().OnBackClicked();
            Game.Frames(2);
            Game.Press<HudMainCanvasScript>().OnDesignPressed();
            Game.Frames(2);
            var hint = Game.Press<ContextualMessageCanvasScript>();
            Assert.Equal(ContextualMessageManager.Messages["DesignMain"].Text, hint.Text.text);
            hint.ToggleMessage();
            Assert.False(hint.Text.UnityGameObject.activeSelf);
            S.GlobalData.Save();

            // A new process starts with no message collapsed; the save brings the collapse back.
            foreach (var m in ContextualMessageManager.Messages.Values) m.Collapsed = false;
            Game.Start(Game.Folder, acceptTerms: false);
            Assert.Equal("DesignMain", S.SystemManager.ContextualMessageManager.GetCollapsedContextualMessages());
            ContextualMessageManager.Messages["DesignMain"].Collapsed = false;
        }
    }
}
