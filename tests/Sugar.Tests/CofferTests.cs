using System.Linq;
using Sugar.UI;
using Sugar.UI.Coffer;
using Sugar.UI.CofferLevelUp;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;
using Xunit;
using Application = Sugar.Application;

namespace Sugar.Tests
{
    /// <summary>
    /// The castle's coffer from the game's start: income over time, collected by a tap, upgraded from its panel, rotated in Design.
    /// </summary>
    [Collection("Game")]
    public class CofferTests
    {
        static ISystemServices S => Application.SystemServices;
        static CofferController Coffer => S.SystemManager.CofferManager.Controllers.Single();

        static void Tap()
        {
            Game.Tap(Coffer.RenderedObject.UnityGameObject);
            Game.Frames(1);
        }

        [Fact]
        public void IncomeAccruesATapCollectsItIntoGoldAndTheUpgradeIsPaidForAndRaisesCapacity()
        {
            StoreTests.StartPastTutorial();
            // Income comes every 20 ticks of the timer service (a tick a second, the first one may be under way).
            int start = Coffer.Balance, income = Coffer.Income;
            long tick = S.TimerService.Time;
            Game.Frames(100, 1f);
            long grants = (S.TimerService.Time - tick) / CofferController.ticksPerIncomeGeneration;
            Assert.True(grants >= 2);
            Assert.InRange(Coffer.Balance - start, income * grants, income * (grants + 1));

            int gold = S.GlobalData.Bank1.Balance, collected = Coffer.Balance;
            Tap();
            Assert.Equal(0, Coffer.Balance);
            Assert.Equal(gold + collected, S.GlobalData.Bank1.Balance);

            var upgrade = S.Repositories.Balancing.Coffer.Upgrades;
            Game.Press<CofferUpgradePanelScript>().OnUpgradeClicked();
            Game.Frames(2);
            Game.Press<CofferLevelUpCanvasScript>().OnLevelUpClicked();
            Game.Frames(2);
            Assert.Equal(gold + collected - upgrade[0].Price, S.GlobalData.Bank1.Balance);
            Assert.Equal(2, Coffer.Level);
            Assert.Equal(upgrade[1].Capacity, Coffer.Capacity);

            // Past level 2 the upgrades are paid in jewels, up to level 4.
            S.GlobalData.Bank2.Balance = upgrade[1].Price + upgrade[2].Price;
            for (int i = 0; i < 2; i++)
            {
                Game.Press<CofferUpgradePanelScript>().OnUpgradeClicked();
                Game.Frames(2);
                Game.Press<CofferLevelUpCanvasScript>().OnLevelUpClicked();
                Game.Frames(2);
            }
            Assert.Equal(0, S.GlobalData.Bank2.Balance);
            Assert.Equal(4, Coffer.Level);
            Assert.Equal(upgrade[3].Capacity, Coffer.Capacity);
        }

        [Fact]
        public void AnUpgradeShortOfGoldIsRefusedAndTheCofferTurnsInDesign()
        {
            StoreTests.StartPastTutorial();
            Tap();
            S.GlobalData.Bank1.Balance = S.Repositories.Balancing.Coffer.Upgrades[0].Price - 1;
            Game.Press<CofferUpgradePanelScript>().OnUpgradeClicked();
            Game.Frames(2);
            Game.Press<CofferLevelUpCanvasScript>().OnLevelUpClicked();
            Game.Frames(2);
            Assert.Equal(1, Coffer.Level);
            Assert.Equal(S.Repositories.Balancing.Coffer.Upgrades[0].Price - 1, S.GlobalData.Bank1.Balance);

            Game.Press<HudMainCanvasScript>().OnDesignPressed();
            Game.Frames(2);
            Tap();
            int turn = Coffer.RenderedItem.GetLocalOrientation();
            Game.Press<CofferRotatePanelScript>().OnRotateClicked();
            Assert.Equal((turn + 1) % 4, Coffer.GetData().LocalOrientation);
        }
    }
}
