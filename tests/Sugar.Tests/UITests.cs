using System.Linq;
using Sugar.UI;
using Xunit;
using Application = Sugar.Application;

namespace Sugar.Tests
{
    /// <summary>
    /// From the game's start: the main HUD's buttons switch the game state and sub-state, and the HUD of the new
    /// state opens while the others close.
    /// </summary>
    [Collection("Game")]
    public class UITests
    {
        static UIManager ui;

        static Global Start(bool tutorialADone)
        {
            Game.Start();
            var s = Application.SystemServices;
            // Tutorial A is broken off as the game does when the session ends; build mode is open during it.
            s.SystemManager.TutorialManager.Stop();
            s.GlobalData.IsTutorialACompleted = tutorialADone;
            ui = s.SceneResources.UIManager;
            return s.GlobalData;
        }

        static string State(Global g)
        {
            return g.GameState.Current + "/" + g.GameSubState.Current;
        }

        static bool[] Open(params ICanvas[] canvases)
        {
            return canvases.Select(c => !c.GetWindow().IsClosed).ToArray();
        }

        [Fact]
        public void HudButtonsSwitchTheGameStateAndOnlyTheMatchingHudIsOpen()
        {
            Global g = Start(false);
            var huds = new[] { ui.HudMainCanvas, ui.HudBuildCanvas, ui.HudDesignCanvas };
            Assert.Equal(new[] { true, false, false }, Open(huds));

            Game.Press<HudMainCanvasScript>().OnBuildPressed();
            Game.Frames(2);
            Assert.Equal("Build/NotSet", State(g));
            Assert.Equal(new[] { false, true, false }, Open(huds));

            Game.Press<HudBuildCanvasScript>().OnBackClicked();
            Game.Frames(2);
            Game.Press<HudMainCanvasScript>().OnDesignPressed();
            Game.Frames(2);
            Assert.Equal("Design/NotSet", State(g));
            Assert.Equal(new[] { false, false, true }, Open(huds));

            Game.Press<HudDesignCanvasScript>().OnBackClicked();
            Game.Frames(2);
            Game.Press<HudMainCanvasScript>().OnTasksPressed();
            Game.Frames(2);
            Assert.Equal("Normal/Tasks", State(g));
            // The HUD's window stays up in Tasks with only its Design and Build buttons; Design leaves Tasks, and back in
            // Normal the HUD has its elements again.
            Assert.Equal(new[] { true, true, false }, Open(ui.HudMainCanvas, ui.TaskCanvas, ui.MyKingdomCanvas));
            var hud = (HudMainCanvasScript)ui.HudMainCanvas;
            var elements = new[] { hud.DesignButton, hud.BuildButton, hud.TaskButton, hud.MyKingdomButton, hud.MiddlePanel, hud.CurrencyPanel };
            Assert.Equal(new[] { true, true, false, false, false, false }, elements.Select(e => e.activeSelf));
            Game.Click("DesignButton", () => Game.Press<HudMainCanvasScript>().OnDesignPressed());
            Game.Frames(2);
            Assert.Equal("Design/NotSet", State(g));
            Assert.Equal(new[] { false, false, true }, Open(huds));
            Game.Press<HudDesignCanvasScript>().OnBackClicked();
            Game.Frames(2);
            Assert.Equal(new[] { true, false, false }, Open(huds));
            Assert.All(elements, e => Assert.True(e.activeSelf));
        }

        [Fact]
        public void MyKingdomOpensItsCanvasAndBuildIsRefusedBelowLevelThreeOnceTutorialAIsDone()
        {
            Global g = Start(true);
            Game.Press<HudMainCanvasScript>().OnBuildPressed();
            Game.Frames(2);
            Assert.Equal("Normal/NotSet", State(g));
            Assert.Equal(new[] { true, true, false }, Open(ui.BuildModeLockedCanvas, ui.HudMainCanvas, ui.HudBuildCanvas));
            ui.BuildModeLockedCanvas.GetWindow().Close();
            Game.Frames(2);

            Game.Press<HudMainCanvasScript>().OnMyKingdomPressed();
            Game.Frames(2);
            Assert.Equal("Normal/MyKingdom", State(g));
            Assert.Equal(new[] { false, true }, Open(ui.HudMainCanvas, ui.MyKingdomCanvas));
        }
    }
}
