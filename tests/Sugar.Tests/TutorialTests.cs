using System.Linq;
using Sugar.ContextualMessages;
using Sugar.Tutorial;
using Sugar.UI;
using Sugar.UI.ContextualMessage;
using Sugar.UI.Dialogs;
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

        [Fact]
        public void TutorialAGoesOnWithThePlayersActionsAndResumesAtItsStepAfterARestart()
        {
            Game.Start();
            Game.Frames(3);
            TutorialManager tutorials = S.SystemManager.TutorialManager;
            Assert.True(tutorials.TutorialARunning);
            Assert.IsType<TutorialAStep1>(tutorials.CurrentStep);
            Assert.Equal(new[] { "1", "A" }, new[] { S.GlobalData.TutorialAStep, S.GlobalData.RunningTutorial });
            Assert.Equal("TutorialA1", S.SystemManager.DialogManager.CurrentDialog.Name);

            ReadDialog();
            Assert.IsType<EnterBuildMode>(tutorials.CurrentStep);
            Assert.Equal("2", S.GlobalData.TutorialAStep);

            // The build button: its prefab wires the HUD's handler (pressed) and the button's tutorial notifier (clicked).
            Game.Press<HudMainCanvasScript>().OnBuildPressed();
            Game.Click("BuildButton");
            Game.Frames(3);
            Assert.Equal("Build", S.GlobalData.GameState.Current);
            Assert.IsType<SelectKitchen>(tutorials.CurrentStep);
            Assert.Equal("3", S.GlobalData.TutorialAStep);

            Game.Start(Game.Folder, acceptTerms: false);
            Game.Frames(3);
            Assert.IsType<SelectKitchen>(S.SystemManager.TutorialManager.CurrentStep);
            Assert.Equal("3", S.GlobalData.TutorialAStep);
            Assert.False(S.GlobalData.IsTutorialACompleted);
        }

        [Fact]
        public void TutorialBDueAtLevelTwoWaitsForTutorialAAndStartsOnceAIsDone()
        {
            Game.Start();
            Game.Frames(3);
            S.GlobalData.Level.AddExperience(100);
            Game.Frames(3);
            Assert.Equal(2, S.GlobalData.Level.CurrentLevel);
            Assert.True(S.SystemManager.TutorialManager.TutorialARunning);

            // Tutorial A broken off and marked done, as its last step marks it; the level-2 trigger was saved.
            S.SystemManager.TutorialManager.Stop();
            S.GlobalData.IsTutorialACompleted = true;
            S.GlobalData.RunningTutorial = null;
            S.GlobalData.Save();
            Game.Start(Game.Folder, acceptTerms: false);
            Game.Frames(3);
            Assert.True(S.SystemManager.TutorialManager.TutorialBRunning);
            Assert.Equal(new[] { "B", "1", "TutorialB1" }, new[] { S.GlobalData.RunningTutorial, S.GlobalData.TutorialBStep, S.SystemManager.DialogManager.CurrentDialog.Name });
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
