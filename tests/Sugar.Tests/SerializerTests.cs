using System;
using System.Collections.Generic;
using System.IO;
using Sugar.Balancing;
using Sugar.Dialogs;
using Sugar.Packages;
using Sugar.Quests;
using Sugar.Serializer;
using Sugar.Tasks;
using Sugar.Tasks.GeneralTasks;
using Sugar.WorldObjects.Items;
using Xunit;

namespace Sugar.Tests
{
    /// <summary>
    /// Content through ProtoSerializerService: the precompiled ProtoSerializer writes and reads it.
    /// "Equal" is the same bytes when the read-back object is written again, plus spot checks.
    /// </summary>
    public class SerializerTests
    {
        readonly ProtoSerializerService service = new ProtoSerializerService();

        public class OddDay : Day { }

        static RushConfig.CostConfig Costs(int floor, int cost, float ratio)
        {
            return new RushConfig.CostConfig { Buckets = new List<RushConfig.CostBucket> { new RushConfig.CostBucket { Floor = floor, FloorCost = cost }, new RushConfig.CostBucket { Floor = floor * 2, FloorCost = cost * 3 } }, FinalRatio = ratio };
        }

        static BalancingData Balancing(params Day[] days)
        {
            Func<string, int, IAPCurrencyProduct> p = (id, n) => new IAPCurrencyProduct { Identifier = id, Payout = n, Badge = "best" };
            return new BalancingData
            {
                RoomTypes = new List<RoomType> { new RoomType { Name = "Kitchen", Cost = 100, MaxCount = 2, LevelLock = 3, Description = "d" } },
                ExpLevels = new List<ExpLevel> { new ExpLevel { Number = 2, XP = 50 } },
                PlotLevels = new List<PlotLevel> { new PlotLevel { Level = 1, Number = 4, Cost = 300 } },
                Coffer = new Coffer { MaxCofferLevel = 5, BucketCount = 1, Buckets = new List<PrestigeBucket> { new PrestigeBucket { Prestige = 10, Income = 3 } }, Upgrades = new List<CofferConfiguration> { new CofferConfiguration { Number = 1, Price = 20, Capacity = 500 } } },
                Camps = new List<Camp> { new Camp { CampName = "Knight", MaxCamps = 2, MaxAdventurers = 4, WanderRadius = 6, CampCosts = new List<Camp.Cost> { new Camp.Cost { Number = 1, Price = 9 } }, AdventurerCosts = new List<Camp.Cost> { new Camp.Cost { Number = 2, Price = 7 } } } },
                Categories = new List<Category> { new Category { Name = "Decor", Order = 1, Subcategories = new List<Subcategory> { new Subcategory { Name = "Rugs", Order = 2 } } } },
                StartingConfig = new StartingConfig { Gold = 1000, Gems = 20, Wood = 30 },
                IAPStoreConfig = new IAPStoreConfig { GoldButtons = new List<IAPCurrencyProduct> { p("gold1", 500), p("gold2", 1200) }, JewelButtons = new List<IAPCurrencyProduct> { p("gem1", 25) }, WoodButtons = new List<IAPCurrencyProduct> { p("wood1", 40) }, GoldModifier = 1.5f, JewelModifier = 0.25f, WoodModifier = 2f },
                RushConfig = new RushConfig { KnightRushCosts = Costs(60, 1, 0.5f), MerchantRushCosts = Costs(120, 2, 0.75f), ItemRushCosts = Costs(30, 3, 1.25f) },
                MiscConfig = new MiscConfig { FacebookShareReward = 5, TwitterShareReward = 3, CostPerTile = 2.5f, RoomCountModifier = 1.1f },
                DailyConfig = new DailyConfig { InitialDelay = 60, Cooldown = 1440, Days = new List<Day>(days) },
            };
        }

        static Day Day(string currency, int amount)
        {
            return new Day { Currency = currency, Amount = amount, Image = currency + ".png" };
        }

        [Fact]
        public void BalancingDataAndMetadataPackageRoundTripEqual()
        {
            var chance = new Sugar.Quests.Reward.Chance { Probability = 40, Value = "rare" };
            var package = new MetadataPackage
            {
                Set = "base", ClientVersion = "1.2", PackageVersion = "7",
                BalancingData = Balancing(Day("Gold", 100), Day("Gems", 5)),
                Database = new Database { Name = "default", File = new Sugar.Common.File { Id = "f1", Name = "default.db", ContentType = "application/x-sqlite3" } },
                Items = new List<ArtAssetObject> { new ArtAssetObject { Name = "chair", AssetType = "reward", Price = 40, DeliveryTime = 90, QuestReward = new QuestReward { Rarity = "rare", Repeatable = true }, Images = new List<Image> { new Image { FileId = "img1", Facing = "SE", Frame = 2 } } } },
                Quests = new List<Quest> { new Quest { QuestId = "q1", Name = "Feast", Duration = new Duration { Units = DurationUnits.Weeks, Value = 2 },
                    Visible = new Requirement { LevelEnabled = true, LevelOperator = ">=", Level = 3, TasksEnabled = true, Tasks = new List<Requirement.Task> { new Requirement.Task { TaskId = "t1", GroupId = "g" } }, QuestsEnabled = true, Quests = new List<Requirement.Quest> { new Requirement.Quest { QuestId = "q0", Type = "Arc" } }, ItemsEnabled = true, Items = new List<Requirement.Item> { new Requirement.Item { Name = "chair" } }, RoomsEnabled = true, Rooms = new List<Requirement.Room> { new Requirement.Room { Name = "Kitchen" } } },
                    Cost = new Cost { StandardEnabled = true, Standard = 50 },
                    Rewards = new Sugar.Quests.Reward { Experience1 = chance, Item4 = chance, Premium3 = chance, TreasureProbability = 30, XPDisplay = 12, MysteryDisplay = true, TreasureDisplayText = "chest" } } },
                Tasks = new List<TaskData> { new TaskData { TaskId = "t1", Title = "Cook", Reward = new Sugar.Tasks.Reward { Wood = 4, XP = 2 },
                    GeneralObjectives = new List<GeneralObjectiveData> { new GeneralObjectiveData { Index = 1, Count = 2, QuestCompletedEnabled = true, QuestCompleted = "q1", RateUsEnabled = true } } } },
                Dialogs = new List<Dialog> { new Dialog { Name = "intro", Messages = new List<Dialog.Message> { new Dialog.Message { Id = "m1", SpeakerOrientation = Dialog.SpeakerOrientation.Center, VerticalAlignment = Dialog.VerticalAlignment.Center, HorizontalAlignment = Dialog.HorizontalAlignment.Center } } } },
                Speakers = new List<Speaker> { new Speaker { Name = "King", Variants = new List<Speaker.Variant> { new Speaker.Variant { Name = "happy", PortraitFileId = "p1" } } } },
            };

            byte[] bytes = service.SerializeProtoObjectToBytes(package);
            MetadataPackage back = service.DeserializeProtoObject<MetadataPackage>(bytes);

            Assert.Equal(bytes, service.SerializeProtoObjectToBytes(back));
            BalancingData b = back.BalancingData;
            Assert.Equal(1200, b.IAPStoreConfig.GoldButtons[1].Payout);
            Assert.Equal(9, b.RushConfig.ItemRushCosts.Buckets[1].FloorCost);
            Assert.Equal(2.5f, b.MiscConfig.CostPerTile);
            Assert.Equal("Gems", b.DailyConfig.Days[1].Currency);
            Assert.Equal(DurationUnits.Weeks, back.Quests[0].Duration.Units);
            Assert.Equal(70, back.Quests[0].Rewards.CurrencyProbability);
            Assert.Equal(Dialog.VerticalAlignment.Center, back.Dialogs[0].Messages[0].VerticalAlignment);
            Assert.Equal(Dialog.HorizontalAlignment.Center, back.Dialogs[0].Messages[0].HorizontalAlignment);
            Assert.Equal(GeneralObjectiveFlag.QuestCompleted, back.Tasks[0].GeneralObjectives[0].generalFlags);
        }

        [Fact]
        public void EncryptedSaveReadsBackThroughLoadObjectFromEncryptedPath()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sugar-ser-" + Guid.NewGuid().ToString("N"));
            BalancingData balancing = Balancing(Day("Wood", 8));
            service.SaveObjectToEncryptedPath(dir, "balancing", balancing);
            string path = Path.Combine(dir, "balancing");

            Assert.DoesNotContain("Kitchen", File.ReadAllText(path));
            BalancingData back = service.LoadObjectFromEncryptedPath<BalancingData>(path);
            Assert.Equal(service.SerializeProtoObjectToBytes(balancing), service.SerializeProtoObjectToBytes(back));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DerivedTypeIsRefused()
        {
            BalancingData balancing = Balancing(Day("Gold", 1), new OddDay { Currency = "Gems" });
            Assert.Throws<InvalidOperationException>(() => service.SerializeProtoObjectToBytes(balancing));
        }
    }
}
