/*
 * Groups named string constants into static nested classes, one class per kind of state or
 * identifier, so code stores and compares plain strings rather than enum values. PathToString
 * resolves a "Class.Field" path through reflection to the constant's stored string, so
 * "GameStates.Normal" becomes "Normal".
 */
using System;
using System.Threading.Tasks;
using System.Reflection;

namespace Sugar
{
    /// <summary>
    /// Contains enum like definitions for all the storage classes
    /// This needs to be hand done
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// Splits on every dot and goes on only when there are exactly two non-empty parts, so
        /// "GameStates", "GameStates." and "A.B.C" all return String.Empty. The first part must
        /// name a public nested class here and the second a public field in it, matched
        /// case-sensitively. GetNestedType returns null for an unknown class and GetField returns
        /// null for an unknown field, and the next call on either null throws
        /// NullReferenceException.
        /// </summary>
        public static string PathToString(string path)
        {
            string[] parts = path.Split('.');

            string className = parts[0];
            string fieldName = parts.Length > 1 ? parts[1] : null;

            if (parts.Length == 2 && !String.IsNullOrEmpty(className) && !String.IsNullOrEmpty(fieldName))
            {
                Type enumType = typeof(Sugar.Enums);
                Type embeddedType = enumType.GetNestedType(className);
                FieldInfo field = embeddedType.GetField(fieldName);
                object value = field.GetValue(null); // Since we're referring to constants they're all static, so we pass null

                // Returns the stored value, not the field name, so "DoorRenderState.Closed" yields
                // "full". A non-string field would give null here, but every constant in these
                // classes is a string.
                string str = value as string;

                return str;
            }

            return String.Empty;
        }

        /// <summary>
        /// Like every group below, each member is a const string. C# copies a const value into the
        /// code that uses it, so a changed value reaches other assemblies only after they are
        /// recompiled.
        /// </summary>
        public static class AdventurerStates
        {
            /// <summary>
            /// Many groups share the value "NotSet", and some share others such as "Build" or
            /// "Preview". A state string on its own therefore does not say which group it came
            /// from.
            /// </summary>
            public const string NotSet = "NotSet";
            public const string Available = "Available";
            public const string Busy = "Busy";
        }

        /// <summary>
        /// These values are short lowercase codes that differ from the field names, such as
        /// RewardItem = "reward" and WallTexture = "wtex", and PathToString returns the codes.
        /// </summary>
        public static class AssetType
        {
            public const string Item = "item";
            public const string NPC = "npc";
            public const string Special = "special";

            public const string Coffer = "coffer";
            public const string Tree = "tree";

            public const string Terrain = "terrain";

            public const string RewardItem = "reward";

            public const string CampItem = "camp";

            public const string WallTexture = "wtex";
            public const string FloorTexture = "ftex";
        }

        /// <summary>
        /// "Build" and "Preview" here equal the same strings in GameSubStates, and "Build" also
        /// equals GameStates.Build, so values from these groups compare equal.
        /// </summary>
        public static class BuildModeStates
        {
            public const string NotSet = "NotSet";
            public const string Build = "Build";
            public const string Preview = "Preview";
        }

        public static class CampStates
        {
            public const string NotSet = "NotSet";
            public const string Inactive = "Inactive";
            public const string Active = "Active";
        }

        public static class CampType
        {
            public const string KnightCamp = "KnightCamp";
            public const string MerchantCamp = "MerchantCamp";
        }

        public static class CofferStates
        {
            public const string NotSet = "NotSet";
            public const string Empty = "Empty";
            public const string Half = "Half";
            public const string Full = "Full";
        }

        /// <summary>
        /// Values repeat the field names exactly, so PathToString("CurrencyEnum.Wood") returns
        /// "Wood".
        /// </summary>
        public static class CurrencyEnum
        {
            public const string NotSet = "NotSet";
            public const string Standard = "Standard";
            public const string Premium = "Premium";
            public const string Wood = "Wood";
        }

        public static class Direction
        {
            public const string North = "North";
            public const string South = "South";
            public const string West = "West";
            public const string East = "East";
            public const string NotSet = "NotSet";
        }

        /// <summary>
        /// Unlike most groups, the values are not the field names: Closed holds "full" and Open
        /// holds "frame".
        /// </summary>
        public static class DoorRenderState
        {
            public const string NotSet = "NotSet";
            public const string Closed = "full";
            public const string Open = "frame";
        }

        /// <summary>
        /// NotSet is the only member, so PathToString succeeds here only for "FloorStates.NotSet";
        /// any other field name throws.
        /// </summary>
        public static class FloorStates
        {
            public const string NotSet = "NotSet";
        }

        /// <summary>
        /// EffectsManager.PrestigeAdded sends its flyer only when the current state equals Normal;
        /// every other value here, including NotSet, suppresses the flyer.
        /// </summary>
        public static class GameStates
        {
            public const string NotSet = "NotSet";

            public const string Normal = "Normal";
            public const string Build = "Build";
            public const string Design = "Design";
            public const string Tool = "Tool";
            public const string Visiting = "Visiting";
            public const string Loading = "Loading";
            public const string Camera = "Camera";
        }

        public static class GameSubStates
        {
            public const string NotSet = "NotSet";

            public const string D_Place = "D_Place";
            public const string Build = "Build";
            public const string Preview = "Preview";
            public const string Tasks = "Tasks";
            public const string Store = "Store";
            public const string MyKingdom = "MyKingdom";
            public const string PlacingTexturesOrWall = "PlacingTexturesOrWall";
            public const string RoomSelection = "RoomSelection";

            public const string Preloading = "Preloading";
        }

        public static class InteractiveStates
        {
            public const string NotSet = "NotSet";
            public const string NotSelected = "NotSelected";
            public const string Selected = "Selected";
        }

        public static class ItemStates
        {
            public const string NotSet = "NotSet";
            public const string Preview = "Preview";
            public const string Delivery = "Delivery";
            public const string Accept = "Accept";
            public const string Normal = "Normal";
        }

        public static class LayerEnum
        {
            public const string Default = "Default";

            public const string Indicator = "Indicator";
            public const string HUD = "HUD";
            public const string Flyer = "Flyer";

            public const string Menu = "Menu";
            public const string Alert = "Alert";
            public const string Dialog = "Dialog";
            public const string IAP = "IAP";
            public const string DailyRewards = "DailyRewards";

            public const string Loading = "Loading";
        }

        /// <summary>
        /// Pets is the only field whose value differs from its name. It holds "Pet", so
        /// PathToString("NpcClass.Pets") returns "Pet".
        /// </summary>
        public static class NpcClass
        {
            public const string RoyalFamily = "RoyalFamily";
            public const string Staff = "Staff";
            public const string Adventurer = "Adventurer";
            public const string Pets = "Pet";
        }

        public static class NpcName
        {
            public const string Advisor = "Advisor";
            public const string King = "King";
            public const string Queen = "Queen";
            public const string Prince = "Prince";
            public const string Princess = "Princess";
            public const string BabyPrince = "BabyPrince";
            public const string BabyPrincess = "BabyPrincess";
            public const string Knight = "Knight";
            public const string Merchant = "Merchant";
            public const string Cook = "Cook";
        }

        public static class PlotStates
        {
            public const string NotSet = "NotSet";

            public const string Locked = "Locked";
            public const string Unlockable = "Unlockable";
            public const string LevelConstrained = "LevelConstrained";
            public const string LocationConstrained = "LocationConstrained";
        }

        public static class QuestStates
        {
            public const string NotSet = "NotSet";
            public const string Visible = "Visible";
            public const string Available = "Available";
            public const string InProgress = "InProgress";
            public const string Completed = "Completed";
            public const string Claimed = "Claimed";
            public const string Replaced = "Replaced";
        }

        public static class QuestSubType
        {
            public const string Story = "Story";
            public const string Grind = "Grind";
            public const string Treasure = "Treasure";
        }

        public static class QuestType
        {
            public const string Knight = "Knight";
            public const string Merchant = "Merchant";
        }

        public static class RewardItemRarity
        {
            public const string Common = "Common";
            public const string Uncommon = "Uncommon";
            public const string Rare = "Rare";
            public const string UltraRare = "UltraRare";
        }

        public static class SpaceStates
        {
            public const string NotSet = "NotSet";
            public const string Preview = "Preview";
            public const string Built = "Built";
        }

        /// <summary>
        /// These capitalised values overlap with AssetType's lowercase codes, for example "Coffer"
        /// against "coffer". C# string equality is case-sensitive, so the two never compare equal.
        /// </summary>
        public static class SpecialtyItemTypes
        {
            public const string Coffer = "Coffer";
            public const string Item = "Item";
            public const string NPC = "NPC";
            public const string Tree = "Tree";
        }

        public static class StorageClasses
        {
            public const string Item = "Item";
            public const string Space = "Space";
            public const string Wall = "Wall";
            public const string World = "World";
            public const string Plot = "Plot";
            public const string Tree = "Tree";
            public const string TextureItem = "TextureItem";
            public const string Terrain = "Terrain";
            public const string Npc = "Npc";
            public const string Coffer = "Coffer";
            public const string Camp = "Camp";
            public const string Task = "Task";
            public const string Quest = "Quest";
            public const string Level = "Level";
        }

        public static class TasksEnum
        {
            public const string Room = "Room";
            public const string General = "General";
        }

        /// <summary>
        /// TimerStates and TreeStates have no NotSet member, so code that checks for NotSet finds
        /// nothing to match in them.
        /// </summary>
        public static class TimerStates
        {
            public const string NotStarted = "NotStarted";
            public const string Start = "Start";
            public const string Stop = "Stop";
            public const string Expired = "Expired";
        }

        public static class TreeStates
        {
            public const string NotGrowing = "NotGrowing";
            public const string Growing = "Growing";
        }

        public static class WallStates
        {
            public const string NotSet = "NotSet";
            public const string Up = "Up";
            public const string Down = "Down";
        }

        public static class WorldStates
        {
            public const string NotSet = "NotSet";
        }
    }
}
