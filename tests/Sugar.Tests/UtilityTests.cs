using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Sugar.AbstractObjects;
using Sugar.Balancing;
using Sugar.Common;
using Sugar.WorldObjects.Items;
using Xunit;
using Version = System.Version;

namespace Sugar.Tests
{
    [Collection("Application.SystemServices")]
    public class UtilityTests
    {
        public class Services : DispatchProxy
        {
            public Global Global;
            protected override object Invoke(MethodInfo method, object[] args) { return Global; }
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(30, 1)]
        [InlineData(60, 1)]
        [InlineData(1830, 11)]
        [InlineData(3600, 20)]
        [InlineData(86400, 260)]
        [InlineData(96400, 270)]
        public void RushCostRunsBetweenTheBucketFloorsAndByTheFinalRatioPastTheLast(long seconds, int gems)
        {
            var config = new RushConfig.CostConfig
            {
                FinalRatio = 0.001f,
                Buckets = new List<RushConfig.CostBucket>
                {
                    new RushConfig.CostBucket { Floor = 3600, FloorCost = 20 },
                    new RushConfig.CostBucket { Floor = 60, FloorCost = 1 },
                    new RushConfig.CostBucket { Floor = 86400, FloorCost = 260 },
                }
            };
            Assert.Equal(gems, Utility.GetRushCost(seconds, config));
        }

        [Fact]
        public void EachBalanceCoversOnlyItsOwnPriceUpToTheBalance()
        {
            var global = new Global { Bank1 = new Bank("bank1", 100), Bank2 = new Bank("bank2", 5), Bank3 = new Bank("bank3", 10) };
            Application.SystemServices = DispatchProxy.Create<ISystemServices, Services>();
            ((Services)(object)Application.SystemServices).Global = global;
            Func<string, int, int, ArtAssetObject> item = (currency, price, wood) => new ArtAssetObject { Currency = currency, Price = price, WoodNeeded = wood };

            Assert.True(Utility.SufficientStandard(item("Standard", 100, 0)));
            Assert.False(Utility.SufficientStandard(item("Standard", 101, 0)));
            Assert.True(Utility.SufficientStandard(item("Premium", 101, 0)));
            Assert.True(Utility.SufficientPremium(item("Premium", 5, 0)));
            Assert.False(Utility.SufficientPremium(item("Premium", 6, 0)));
            Assert.True(Utility.SufficientPremium(item("Standard", 6, 0)));
            Assert.True(Utility.SufficientWood(item("Standard", 0, 10)));
            Assert.False(Utility.SufficientWood(item("Premium", 0, 11)));
        }

        [Theory]
        [InlineData("1.9.9.9", ComparisonType.First, 1)]
        [InlineData("2.6.0.0", ComparisonType.First, 0)]
        [InlineData("2.6.0.0", ComparisonType.Second, -1)]
        [InlineData("2.5.8", ComparisonType.Second, 0)]
        [InlineData("2.5.8", ComparisonType.Third, -1)]
        [InlineData("2.5.7.3", ComparisonType.Third, 0)]
        [InlineData("2.5.7.3", ComparisonType.Fourth, -1)]
        [InlineData("2.5.7.1", ComparisonType.Fourth, 0)]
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
