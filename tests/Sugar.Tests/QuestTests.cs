using System;
using System.IO;
using System.Linq;
using Sugar.Quests;
using Sugar.Service.PushNotification;
using Sugar.UI.Quests;
using Sugar.UI.RedeemQuest;
using Sugar.UI.Settings;
using Sugar.WorldObjects.Camps;
using Xunit;

namespace Sugar.Tests
{
    /// <summary>
    /// Camps and quests from the real start: a merchant camp built and hired into, a trade route run, rushed
    /// and redeemed for its reward.
    /// </summary>
    [Collection("Game")]
    public class QuestTests
    {
        static ISystemServices Start(int level)
        {
            Game.Start();
            Game.SkipTutorials();
            var s = Application.SystemServices;
            while (s.GlobalData.Level.CurrentLevel < level) s.GlobalData.Level.AddExperience(50);
            // The quests climb one rung of their visibility ladder a timer tick (a second).
            Game.Frames(4, 1f);
            return s;
        }

        static void TapCamp(CampController camp)
        {
            Game.Tap(camp.RenderedObject.UnityGameObject);
            Game.Frames(1);
        }

        [Fact]
        public void AMerchantCampRunsATradeRouteThatIsRushedRedeemedForItsRewardAndNotifiedOnPause()
        {
            var s = Start(3);
            var camps = s.SystemManager.CampManager;
            TapCamp(camps.GetMerchantCamp());
            Assert.Equal(1, camps.GetMerchantCamp().Level);
            Assert.Equal(1, s.SystemManager.NpcManager.AvailableMerchants);
            TapCamp(camps.GetMerchantCamp());
            Assert.True(Game.Press<QuestCanvasScript>().QuestWindow.Type == QuestWindowScript.QuestType.Merchant);

            var card = Game.Press<QuestCardScript>();
            QuestController quest = s.SystemManager.QuestManager.Quests.Single(q => q.IsMerchant());
            card.GoClickHandler();
            Assert.Equal("InProgress", quest.State.Current);
            Assert.Equal(0, s.SystemManager.NpcManager.AvailableMerchants);
            Game.Frames(2);
            int jewels = s.GlobalData.Bank2.Balance, rush = quest.GetRushCost();
            Assert.True(rush > 0);
            Game.Press<QuestCardScript>().FinishClickHandler();
            Game.Frames(2);
            Assert.Equal("Completed", quest.State.Current);
            Assert.Equal(jewels - rush, s.GlobalData.Bank2.Balance);

            QuestCompletionReward reward = quest.Reward;
            int gold = s.GlobalData.Bank1.Balance, xp = s.GlobalData.Level.CurrentExperience;
            Game.Press<QuestCardScript>().ClaimClickHandler();
            // The redeem window stays open a few seconds and logs no exception.
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            Game.Frames(90);
            Console.SetOut(console);
            Assert.DoesNotContain("Exception", log.ToString());
            var redeem = Game.Press<RedeemQuestCanvasScript>();
            redeem.OnClaimClicked();
            Assert.Equal(gold + reward.StandardCurrency, s.GlobalData.Bank1.Balance);
            // Its XP lifts a level-3 player two levels (150 and 200 XP, Balancing.ExpLevels): four reach level 9.
            Assert.Equal(new[] { 5, xp + reward.Experience - 350 }, new[] { s.GlobalData.Level.CurrentLevel, s.GlobalData.Level.CurrentExperience });
            Assert.Equal("Available", quest.State.Current);
            // A second press while the window closes pays nothing more.
            redeem.OnClaimClicked();
            Assert.Equal(gold + reward.StandardCurrency, s.GlobalData.Bank1.Balance);

            // Sent again and the game paused: with the quests toggle on the device is handed one notification, at
            // the trade route's end, dropped on resume; with it off, none.
            Game.Frames(2);
            Game.Press<QuestCardScript>().GoClickHandler();
            Assert.Equal("InProgress", quest.State.Current);
            var push = (PushNotificationService)s.PushNotificationService;
            var settings = (SettingsCanvasScript)s.SceneResources.UIManager.SettingsCanvas;
            foreach (bool on in new[] { true, false })
            {
                settings.OnQuestsChanged(on);
                UnityEngine.Engine.SendApplicationPause(true);
                Game.Frames(30);
                Assert.Equal(on ? 1 : 0, push.Notifications.Count);
                if (on) Assert.InRange(push.Notifications[0].Key, DateTime.Now.AddSeconds(quest.DurationSeconds - 10), DateTime.Now.AddSeconds(quest.DurationSeconds));
                UnityEngine.Engine.SendApplicationPause(false);
                Game.Frames(30);
                Assert.Empty(push.Notifications);
            }
        }

        [Fact]
        public void HiringAKnightAtTheCampsCardPaysTheCampsUpgradeCostAndAddsAKnightButNotWhenJewelsAreShort()
        {
            var s = Start(9);
            var camps = s.SystemManager.CampManager;
            TapCamp(camps.GetKnightCamp());
            TapCamp(camps.GetKnightCamp());
            int cost = camps.GetKnightCamp().UpgradeCost, knights = s.SystemManager.NpcManager.KnightCount;
            s.GlobalData.Bank2.Balance = cost - 1;
            Hire();
            Assert.Equal(knights, s.SystemManager.NpcManager.KnightCount);

            s.GlobalData.Bank2.Balance = cost;
            Hire();
            Assert.Equal(knights + 1, s.SystemManager.NpcManager.KnightCount);
            Assert.Equal(0, s.GlobalData.Bank2.Balance);
            Assert.Equal(2, camps.GetKnightCamp().Level);
        }

        [Fact]
        public void AKnightQuestStartedWithAKnightFinishesAfterItsDurationAndRedeemingItPaysTheReward()
        {
            var s = Start(9);
            TapCamp(s.SystemManager.CampManager.GetKnightCamp());
            TapCamp(s.SystemManager.CampManager.GetKnightCamp());
            QuestController quest = s.SystemManager.QuestManager.Quests.Single(q => q.IsKnight());
            Game.Press<QuestCardScript>().GoClickHandler();
            Assert.Equal("InProgress", quest.State.Current);
            Assert.Single(quest.AdventurerControllers);
            Game.Frames(2);
            Assert.Equal("InProgress", quest.State.Current);

            // The timer counts the device clock: the 3 s duration passes for real.
            var end = System.DateTime.UtcNow.AddSeconds(quest.DurationSeconds + 3);
            while (quest.State.Current == "InProgress" && System.DateTime.UtcNow < end)
            {
                System.Threading.Thread.Sleep(200);
                Game.Frames(1, 0.2f);
            }
            Assert.Equal("Completed", quest.State.Current);

            QuestCompletionReward reward = quest.Reward;
            int gold = s.GlobalData.Bank1.Balance, xp = s.GlobalData.Level.CurrentExperience;
            Game.Press<QuestCardScript>().ClaimClickHandler();
            Game.Frames(1);
            Game.Press<RedeemQuestCanvasScript>().OnClaimClicked();
            Assert.Equal(gold + reward.StandardCurrency, s.GlobalData.Bank1.Balance);
            Assert.Equal(xp + reward.Experience, s.GlobalData.Level.CurrentExperience);
            Assert.Equal("Available", quest.State.Current);
        }

        static void Hire()
        {
            Game.Press<QuestCanvasScript>().QuestWindow.AdventurerCardContainer.AdventurerCards.First(c => c.AddButton.activeSelf).AddNPC();
            Game.Frames(1);
            Game.Press<AddAdventurerWindowScript>().OkButtonHandler();
            Game.Frames(2);
        }
    }
}
