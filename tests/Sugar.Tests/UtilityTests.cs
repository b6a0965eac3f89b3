using System.Linq;
using System.Text;
using Sugar.Common;
using Xunit;
using Version = System.Version;

namespace Sugar.Tests
{
    [Collection("Game")]
    public class UtilityTests
    {
        [Fact]
        public void RushCostRunsBetweenTheBalancingsBucketFloorsAndByTheFinalRatioPastTheLast()
        {
            Game.Start();
            var rush = Application.SystemServices.Repositories.Balancing.RushConfig;
            // Items: 1 jewel from 60 s, 5 at an hour, then 0.001 a second; knights: 10 at an hour, then 0.002.
            Assert.Equal(new[] { 0, 1, 1, 3, 5, 88 }, new long[] { 0, 30, 60, 1830, 3600, 86400 }.Select(t => Utility.GetRushCost(t, rush.ItemRushCosts)));
            Assert.Equal(new[] { 6, 18 }, new long[] { 1830, 7200 }.Select(t => Utility.GetRushCost(t, rush.KnightRushCosts)));
        }

        [Fact]
        public void EachBalanceCoversOnlyItsOwnPriceUpToTheBalance()
        {
            Game.Start();
            var global = Application.SystemServices.GlobalData;
            var items = Application.SystemServices.Repositories.ArtAssetObjectRepository;
            var table = items["kitchentable"];
            var bench = items["bench"];
            global.Bank1.Balance = table.Price;
            global.Bank2.Balance = bench.Price - 1;
            Assert.True(Utility.SufficientStandard(table));
            Assert.False(Utility.SufficientPremium(bench));
            Assert.True(Utility.SufficientPremium(table));
            global.Bank1.Balance--;
            Assert.False(Utility.SufficientStandard(table));
            Assert.True(Utility.SufficientStandard(bench));
        }

        [Theory]
        [InlineData("2.5.8", ComparisonType.Third, -1)]
        [InlineData("2.5.7.3", ComparisonType.Third, 0)]
        public void VersionsCompareOnlyTheLeadingPartsTheTypeNames(string other, ComparisonType type, int expected)
        {
            Assert.Equal(expected, new Version(2, 5, 7, 1).CompareTo(new Version(other), type));
        }

        [Fact]
        public void JsonKeepsSettingsWithPrivateSettersAndEncryptUsesTheSerializerCipher()
        {
            var config = "{\"Quests\":true,\"Music\":false}".Deserialize<Config>();
            Assert.True(config.Quests);
            Assert.False(config.Music);
            var text = Utility.Encrypt("castle", Auth.EncryptionKey, Auth.EncryptionIV);
            Assert.Equal("castle", Encoding.UTF8.GetString(text.DecryptBinary(Auth.EncryptionKey, Auth.EncryptionIV)));
        }
    }
}
