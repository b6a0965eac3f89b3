using System.Collections.Generic;
using Sugar.Common;
using UnityEngine;
using ProtoBuf;

namespace Sugar.Balancing
{

    /// <summary>
    /// This is the root of the balancing tables read with protobuf-net. ProtoMember numbers are the
    /// field tags in the binary data: changing or reusing one misreads existing data, so new fields
    /// need unused numbers. A field absent from the data keeps its default, which is null for
    /// strings and objects and 0 for numbers.
    /// </summary>
    [ProtoContract]
    public class BalancingData
    {
        [ProtoMember(1)]
        public List<RoomType> RoomTypes { get; set; }
        [ProtoMember(2)]
        public List<ExpLevel> ExpLevels { get; set; }
        [ProtoMember(3)]
        public List<PlotLevel> PlotLevels { get; set; }
        [ProtoMember(4)]
        public Coffer Coffer { get; set; }
        [ProtoMember(5)]
        public List<Camp> Camps { get; set; }
        [ProtoMember(6)]
        public List<Category> Categories { get; set; }
        [ProtoMember(7)]
        public StartingConfig StartingConfig { get; set; }
        [ProtoMember(8)]
        public IAPStoreConfig IAPStoreConfig { get; set; }
        [ProtoMember(9)]
        public RushConfig RushConfig { get; set; }
        [ProtoMember(10)]
        public MiscConfig MiscConfig { get; set; }
        [ProtoMember(11)]
        public DailyConfig DailyConfig { get; set; }

        /// <summary>
        /// Lists and nested objects without a ToString override print only their type name, not
        /// their contents.
        /// </summary>
        public override string ToString ()
        {
            return string.Format ("[BalancingData: RoomTypes={0}, ExpLevels={1}, PlotLevels={2}, Coffer={3}, Camps={4}, Categories={5}, StartingConfig={6}, IAPStoreConfig={7}, RushConfig={8}, MiscConfig={9}]", RoomTypes, ExpLevels, PlotLevels, Coffer, Camps, Categories, StartingConfig, IAPStoreConfig, RushConfig, MiscConfig);
        }
    }

    /// <summary>
    /// Class that represents balancing information for a Camp
    /// </summary>
    [ProtoContract]
    public class Camp
    {
        /// <summary>
        /// Name of the Camp
        /// </summary>
        /// <value>The name of the camp.</value>
        [ProtoMember(1)]
        public string CampName { get; set; }
        /// <summary>
        /// Maximum Number of Camps of this type that can be built simultaneously
        /// </summary>
        /// <value>The max camps.</value>
        [ProtoMember(2)]
        public int MaxCamps { get; set; }
        /// <summary>
        /// Maximum Number of Adventurers of this type that can exist simultaneously
        /// </summary>
        /// <value>The max adventurers.</value>
        [ProtoMember(3)]
        public int MaxAdventurers { get; set; }
        /// <summary>
        /// Maximum wander radius for a Camp-generated Adventurer
        /// </summary>
        /// <value>The wander radius.</value>
        [ProtoMember(4)]
        public int WanderRadius { get; set; }
        /// <summary>
        /// List of Camp Costs to build a camp
        /// </summary>
        /// <value>The camp costs.</value>
        [ProtoMember(5)]
        public List<Cost> CampCosts { get; set; }
        /// <summary>
        /// List of Costs for each Adventurer
        /// </summary>
        /// <value>The adventurer costs.</value>
        [ProtoMember(6)]
        public List<Cost> AdventurerCosts { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Sugar.Balancing.Camp"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="Sugar.Balancing.Camp"/>.</returns>
        public override string ToString ()
        {
            return string.Format ("[Camp: CampName={0}, MaxCamps={1}, MaxAdventurers={2}, WanderRadius={3}, CampCosts={4}, AdventurerCosts={5}]", CampName, MaxCamps, MaxAdventurers, WanderRadius, CampCosts, AdventurerCosts);
        }


        /// <summary>
        /// Tag numbers are per class, so this nested contract's tags 1 and 2 do not clash with
        /// Camp's.
        /// </summary>
        [ProtoContract]
        public class Cost
        {
            /// <summary>
            /// Amount of instances of this camp/adventurer that have been bought 
            /// </summary>
            /// <value>The number.</value>
            [ProtoMember(1)]
            public int Number { get; set; }
            /// <summary>
            /// Cost of the camp/adventurer when you want to buy the next instance of this camp/adventurer
            /// </summary>
            /// <value>The price.</value>
            [ProtoMember(2)]
            public int Price { get; set; }
        }
    }

    [ProtoContract]
    public class Category
    {
        [ProtoMember(1)]
        public string Name { get; set; }
        [ProtoMember(2)]
        public int Order { get; set; }
        [ProtoMember(3)]
        public IEnumerable<Subcategory> Subcategories { get; set; }
    }
    

    [ProtoContract]
    public class Coffer
    {
        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor before filling the
        /// members.
        /// </summary>
        public Coffer() {}

		/// <summary>
		/// This property is static and has no ProtoMember, so it is never read from the balancing
		/// data. It is set at runtime and shared by every Coffer.
		/// </summary>
		public static int MaxCoffers { get; set; }

        /// <summary>
        /// Maximum Level for a Coffer
        /// </summary>
        /// <value>The level of the max coffer.</value>
        [ProtoMember(1)]
        public int MaxCofferLevel { get; set; }
        /// <summary>
        /// Number of Prestige Buckets
        /// </summary>
        /// <value>The bucket count.</value>
        [ProtoMember(2)]
        public int BucketCount { get; set; }
        /// <summary>
        /// Values for the various different PrestigeBuckets
        /// </summary>
        /// <value>The buckets.</value>
        [ProtoMember(3)]
        public List<PrestigeBucket> Buckets { get; set; }
        /// <summary>
        /// Values for the various different upgrides
        /// </summary>
        /// <value>The upgrades.</value>
        [ProtoMember(4)]
        public List<CofferConfiguration> Upgrades { get; set; }

        public override string ToString ()
        {
            string description = string.Format("[Coffer: MaxCofferLevel={0}, BucketCount={1}, ", MaxCofferLevel, BucketCount);
            var i = 0;
            foreach(PrestigeBucket puc in Buckets ?? new List<PrestigeBucket>())
            {
                // The index is the position in the list, so the first bucket prints as Bucket0.
                string temp = string.Format("Bucket{0}: {1}, ", i, puc.ToString());
                description += temp;
                i++;
            }
            var j = 0;
            foreach(CofferConfiguration cc in Upgrades ?? new List<CofferConfiguration>())
            {
                string temp = string.Format("Upgrade{0}: {1}", j, cc.ToString());
                description += temp;
                j++;
            }

            return description;
        }
    }

    /// <summary>
    /// Class That represents balancing information for a Coffer upgrade
    /// </summary>
    [ProtoContract]
    public class CofferConfiguration
    {
        /// <summary>
        /// How many upgrades a Coffer has
        /// </summary>
        /// <value>The number.</value>
        [ProtoMember(1)]
        public int Number { get; set; }
        /// <summary>
        /// How much the next upgrade costs
        /// </summary>
        /// <value>The price.</value>
        [ProtoMember(2)]
        public int Price { get; set; }
        /// <summary>
        /// How much money the Coffer can save
        /// </summary>
        /// <value>The capacity.</value>
        [ProtoMember(3)]
        public int Capacity { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Sugar.Balancing.CofferConfiguration"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="Sugar.Balancing.CofferConfiguration"/>.</returns>
        public override string ToString ()
        {
            return string.Format ("[CofferConfiguration: Number={0}, Price={1}, Capacity={2}]", Number, Price, Capacity);
        }
    }

    /// <summary>
    /// Class that represents balancing data for a PrestigeBucket
    /// </summary>
    [ProtoContract]
    public class PrestigeBucket
    {
        /// <summary>
        /// Prestige requirement of the bucket
        /// </summary>
        /// <value>The prestige.</value>
        [ProtoMember(1)]
        public int Prestige { get; set; }
        /// <summary>
        /// Income from the bucket at a certain Coffer level
        /// </summary>
        /// <value>The income.</value>
        [ProtoMember(2)]
        public int Income { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Sugar.Balancing.PrestigeBucket"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="Sugar.Balancing.PrestigeBucket"/>.</returns>
        public override string ToString ()
        {
            return string.Format ("[PrestigeBucket: Prestige={0}, Income={1}]", Prestige, Income);
        }
    }

    [ProtoContract]
    public class ExpLevel
    {
        [ProtoMember(1)]
        public int Number { get; set; }
        [ProtoMember(2)]
        public int XP { get; set; }
    }


    [ProtoContract]
    public class IAPCurrencyProduct
    {
        [ProtoMember(1)]
        public string Identifier { get; set; }
        [ProtoMember(2)]
        public int Payout { get; set; }

		[ProtoMember(3)]
		public string Badge { get; set; }

        public override string ToString ()
        {
            return string.Format ("[IAPCurrencyProduct: Identifier={0}, Payout={1}, Badge={2}]", Identifier, Payout, Badge);
        }
    }

    [ProtoContract]
    public class IAPStoreConfig
    {
        [ProtoMember(1)]
        public List<IAPCurrencyProduct> GoldButtons { get; set; }
        [ProtoMember(2)]
        public List<IAPCurrencyProduct> JewelButtons { get; set; }
        [ProtoMember(3)]
        public List<IAPCurrencyProduct> WoodButtons { get; set; }


        [ProtoMember(4)]
        public float GoldModifier { get; set; }
        [ProtoMember(5)]
        public float JewelModifier { get; set; }
        [ProtoMember(6)]
        public float WoodModifier { get; set; }

        public override string ToString ()
        {
            return string.Format ("[IAPStoreConfig: GoldButtons={0}, JewelButtons={1}, WoodButtons={2}, GoldModifier={3}, JewelModifier={4}, WoodModifier={5}]", GoldButtons == null ? 0 : GoldButtons.Count, JewelButtons == null ? 0 : JewelButtons.Count, WoodButtons == null ? 0 : WoodButtons.Count, GoldModifier, JewelModifier, WoodModifier);
        }
    }

    [ProtoContract]
    public class MiscConfig
    {
        [ProtoMember(1)]
        public int FacebookShareReward { get; set; }
        [ProtoMember(2)]
        public int TwitterShareReward { get; set; }
        [ProtoMember(3)]
        public float CostPerTile { get; set; }
        [ProtoMember(4)]
        public float RoomCountModifier { get; set; }
    }

    [ProtoContract]
    public class PlotLevel
    {
        [ProtoMember(1)]
        public int Level { get; set; }
        [ProtoMember(2)]
        public int Number { get; set; }
        [ProtoMember(3)]
        public int Cost { get; set; }
    }

    [ProtoContract]
    public class RoomType
    {
        [ProtoMember(1)]
        public string Name { get; set; }
        [ProtoMember(2)]
        public int Cost { get; set; }
        [ProtoMember(3)]
        public int MaxCount { get; set; }
        [ProtoMember(4)]
        public int LevelLock { get; set; }
        [ProtoMember(5)]
        public string Description { get; set; }
    }

    [ProtoContract]
    public class RushConfig
    {
        [ProtoMember(1)]
        public CostConfig KnightRushCosts { get; set; }
        [ProtoMember(2)]
        public CostConfig MerchantRushCosts { get; set; }
        [ProtoMember(3)]
        public CostConfig ItemRushCosts { get; set; }

        /// <summary>
        /// Both nested types are contracts of their own, with tags starting at 1 independently of
        /// RushConfig.
        /// </summary>
        [ProtoContract]
        public class CostConfig
        {
            [ProtoMember(1)]
            public List<CostBucket> Buckets { get; set; }
            [ProtoMember(2)]
            public float FinalRatio { get; set; }
        }

        [ProtoContract]
        public class CostBucket
        {
            [ProtoMember(1)]
            public int Floor { get; set; }
            [ProtoMember(2)]
            public int FloorCost { get; set; }
        }
    }

    [ProtoContract]
    public class StartingConfig
    {
        [ProtoMember(1)]
        public int Gold { get; set; }
        [ProtoMember(2)]
        public int Gems { get; set; }
        [ProtoMember(3)]
        public int Wood { get; set; }
    }

    [ProtoContract]
    public class Subcategory
    {
        [ProtoMember(1)]
        public string Name { get; set; }
        [ProtoMember(2)]
        public int Order { get; set; }
    }
}
