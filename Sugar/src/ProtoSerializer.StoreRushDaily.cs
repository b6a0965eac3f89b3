using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Sugar.Balancing;

public sealed partial class ProtoSerializer : TypeModel {

    /// <summary>
    /// The store and rush tables, the daily rewards and MiscConfig's writer, in the style of the
    /// other parts: defaults (0, null) are not written, lists are one sub-message per element.
    /// </summary>
    private static void Write(IAPCurrencyProduct obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(IAPCurrencyProduct)) ThrowUnexpectedSubtype(typeof(IAPCurrencyProduct), obj.GetType());
        string identifier = obj.Identifier;
        if (identifier != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(identifier, dest);
        }
        int payout = obj.Payout;
        if (payout != default(int)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(payout, dest);
        }
        string badge = obj.Badge;
        if (badge != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoWriter.WriteString(badge, dest);
        }
    }
    private static IAPCurrencyProduct Read(IAPCurrencyProduct obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if(obj == null) ProtoReader.NoteObject(obj = new IAPCurrencyProduct(), source);
            switch(fieldNumber) {
                case 1: {
                    string tmpValue = source.ReadString();
                    if (tmpValue != null) obj.Identifier = tmpValue;
                    break;
                }
                case 2: obj.Payout = source.ReadInt32(); break;
                case 3: {
                    string tmpValue = source.ReadString();
                    if (tmpValue != null) obj.Badge = tmpValue;
                    break;
                }
                default: source.SkipField(); break;
            }
        }
        if(obj == null) ProtoReader.NoteObject(obj = new IAPCurrencyProduct(), source);
        return obj;
    }
    private static void Write(IAPStoreConfig obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(IAPStoreConfig)) ThrowUnexpectedSubtype(typeof(IAPStoreConfig), obj.GetType());
        WriteProducts(1, obj.GoldButtons, dest);
        WriteProducts(2, obj.JewelButtons, dest);
        WriteProducts(3, obj.WoodButtons, dest);
        WriteSingle(4, obj.GoldModifier, dest);
        WriteSingle(5, obj.JewelModifier, dest);
        WriteSingle(6, obj.WoodModifier, dest);
    }
    private static void WriteProducts(int field, List<IAPCurrencyProduct> products, ProtoWriter dest) {
        if (products == null) return;
        foreach (IAPCurrencyProduct product in products) {
            ProtoWriter.WriteFieldHeader(field, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(product, dest);
            Write(product, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }
    private static void WriteSingle(int field, float value, ProtoWriter dest) {
        if (value == 0F) return;
        ProtoWriter.WriteFieldHeader(field, WireType.Fixed32, dest);
        ProtoWriter.WriteSingle(value, dest);
    }
    private static void WriteInt32(int field, int value, ProtoWriter dest) {
        if (value == default(int)) return;
        ProtoWriter.WriteFieldHeader(field, WireType.Variant, dest);
        ProtoWriter.WriteInt32(value, dest);
    }
    /// <summary>
    /// Appends the run of elements under the current field number to list, creating it when null.
    /// </summary>
    private static List<IAPCurrencyProduct> ReadProducts(List<IAPCurrencyProduct> list, ProtoReader source) {
        if (list == null) list = new List<IAPCurrencyProduct>();
        int expectedField = source.FieldNumber;
        do {
            SubItemToken token = ProtoReader.StartSubItem(source);
            list.Add(Read((IAPCurrencyProduct)null, source));
            ProtoReader.EndSubItem(token, source);
        }
        while (source.TryReadFieldHeader(expectedField));
        return list;
    }
    private static IAPStoreConfig Read(IAPStoreConfig obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if(obj == null) ProtoReader.NoteObject(obj = new IAPStoreConfig(), source);
            switch(fieldNumber) {
                case 1: obj.GoldButtons = ReadProducts(obj.GoldButtons, source); break;
                case 2: obj.JewelButtons = ReadProducts(obj.JewelButtons, source); break;
                case 3: obj.WoodButtons = ReadProducts(obj.WoodButtons, source); break;
                case 4: obj.GoldModifier = source.ReadSingle(); break;
                case 5: obj.JewelModifier = source.ReadSingle(); break;
                case 6: obj.WoodModifier = source.ReadSingle(); break;
                default: source.SkipField(); break;
            }
        }
        if(obj == null) ProtoReader.NoteObject(obj = new IAPStoreConfig(), source);
        return obj;
    }
    private static void Write(RushConfig obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(RushConfig)) ThrowUnexpectedSubtype(typeof(RushConfig), obj.GetType());
        WriteCostConfig(1, obj.KnightRushCosts, dest);
        WriteCostConfig(2, obj.MerchantRushCosts, dest);
        WriteCostConfig(3, obj.ItemRushCosts, dest);
    }
    private static void WriteCostConfig(int field, RushConfig.CostConfig costs, ProtoWriter dest) {
        if (costs == null) return;
        ProtoWriter.WriteFieldHeader(field, WireType.String, dest);
        SubItemToken token = ProtoWriter.StartSubItem(costs, dest);
        Write(costs, dest);
        ProtoWriter.EndSubItem(token, dest);
    }
    /// <summary>
    /// A repeated cost table merges into the one already read, as the other singular sub-messages do.
    /// </summary>
    private static RushConfig.CostConfig ReadCostConfig(RushConfig.CostConfig available, ProtoReader source) {
        SubItemToken token = ProtoReader.StartSubItem(source);
        RushConfig.CostConfig tmpValue = Read(available, source);
        ProtoReader.EndSubItem(token, source);
        return tmpValue;
    }
    private static RushConfig Read(RushConfig obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if(obj == null) ProtoReader.NoteObject(obj = new RushConfig(), source);
            switch(fieldNumber) {
                case 1: obj.KnightRushCosts = ReadCostConfig(obj.KnightRushCosts, source); break;
                case 2: obj.MerchantRushCosts = ReadCostConfig(obj.MerchantRushCosts, source); break;
                case 3: obj.ItemRushCosts = ReadCostConfig(obj.ItemRushCosts, source); break;
                default: source.SkipField(); break;
            }
        }
        if(obj == null) ProtoReader.NoteObject(obj = new RushConfig(), source);
        return obj;
    }
    private static void Write(RushConfig.CostConfig obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(RushConfig.CostConfig)) ThrowUnexpectedSubtype(typeof(RushConfig.CostConfig), obj.GetType());
        List<RushConfig.CostBucket> buckets = obj.Buckets;
        if (buckets != null) {
            foreach (RushConfig.CostBucket bucket in buckets) {
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(bucket, dest);
                Write(bucket, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        WriteSingle(2, obj.FinalRatio, dest);
    }
    private static RushConfig.CostConfig Read(RushConfig.CostConfig obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if(obj == null) ProtoReader.NoteObject(obj = new RushConfig.CostConfig(), source);
            switch(fieldNumber) {
                case 1: {
                    List<RushConfig.CostBucket> tmpValue = obj.Buckets ?? new List<RushConfig.CostBucket>();
                    int expectedField = source.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        tmpValue.Add(Read((RushConfig.CostBucket)null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(expectedField));
                    obj.Buckets = tmpValue;
                    break;
                }
                case 2: obj.FinalRatio = source.ReadSingle(); break;
                default: source.SkipField(); break;
            }
        }
        if(obj == null) ProtoReader.NoteObject(obj = new RushConfig.CostConfig(), source);
        return obj;
    }
    private static void Write(RushConfig.CostBucket obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(RushConfig.CostBucket)) ThrowUnexpectedSubtype(typeof(RushConfig.CostBucket), obj.GetType());
        WriteInt32(1, obj.Floor, dest);
        WriteInt32(2, obj.FloorCost, dest);
    }
    private static RushConfig.CostBucket Read(RushConfig.CostBucket obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if(obj == null) ProtoReader.NoteObject(obj = new RushConfig.CostBucket(), source);
            switch(fieldNumber) {
                case 1: obj.Floor = source.ReadInt32(); break;
                case 2: obj.FloorCost = source.ReadInt32(); break;
                default: source.SkipField(); break;
            }
        }
        if(obj == null) ProtoReader.NoteObject(obj = new RushConfig.CostBucket(), source);
        return obj;
    }
    private static void Write(DailyConfig obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(DailyConfig)) ThrowUnexpectedSubtype(typeof(DailyConfig), obj.GetType());
        WriteInt32(1, obj.InitialDelay, dest);
        WriteInt32(2, obj.Cooldown, dest);
        List<Day> days = obj.Days;
        if (days != null) {
            foreach (Day day in days) {
                ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(day, dest);
                Write(day, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }
    private static DailyConfig Read(DailyConfig obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if(obj == null) ProtoReader.NoteObject(obj = new DailyConfig(), source);
            switch(fieldNumber) {
                case 1: obj.InitialDelay = source.ReadInt32(); break;
                case 2: obj.Cooldown = source.ReadInt32(); break;
                case 3: {
                    List<Day> tmpValue = obj.Days ?? new List<Day>();
                    int expectedField = source.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        tmpValue.Add(Read((Day)null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(expectedField));
                    obj.Days = tmpValue;
                    break;
                }
                default: source.SkipField(); break;
            }
        }
        if(obj == null) ProtoReader.NoteObject(obj = new DailyConfig(), source);
        return obj;
    }
    private static void Write(Day obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(Day)) ThrowUnexpectedSubtype(typeof(Day), obj.GetType());
        string currency = obj.Currency;
        if (currency != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(currency, dest);
        }
        WriteInt32(2, obj.Amount, dest);
        string image = obj.Image;
        if (image != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoWriter.WriteString(image, dest);
        }
    }
    private static Day Read(Day obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            if(obj == null) ProtoReader.NoteObject(obj = new Day(), source);
            switch(fieldNumber) {
                case 1: {
                    string tmpValue = source.ReadString();
                    if (tmpValue != null) obj.Currency = tmpValue;
                    break;
                }
                case 2: obj.Amount = source.ReadInt32(); break;
                case 3: {
                    string tmpValue = source.ReadString();
                    if (tmpValue != null) obj.Image = tmpValue;
                    break;
                }
                default: source.SkipField(); break;
            }
        }
        if(obj == null) ProtoReader.NoteObject(obj = new Day(), source);
        return obj;
    }
    /// <summary>
    /// The counterpart of MiscConfig's reader: two int32 rewards, then two 32-bit floats.
    /// </summary>
    private static void Write(MiscConfig obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(MiscConfig)) ThrowUnexpectedSubtype(typeof(MiscConfig), obj.GetType());
        WriteInt32(1, obj.FacebookShareReward, dest);
        WriteInt32(2, obj.TwitterShareReward, dest);
        WriteSingle(3, obj.CostPerTile, dest);
        WriteSingle(4, obj.RoomCountModifier, dest);
    }
}
