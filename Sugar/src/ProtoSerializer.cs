/*
 * Encodes and decodes a tree of balancing objects in protocol buffer format by calling
 * protobuf-net's ProtoWriter and ProtoReader directly, with one Write and one Read overload per
 * type. Write goes through an object's properties in field-number order. For each one it emits a
 * field header followed by either a scalar value or a length-delimited sub-message, whose body the
 * matching Write overload produces between StartSubItem and EndSubItem. Read loops over field
 * headers until the reader reports zero, switches on the field number, and recurses into the
 * matching Read overload for nested messages. The Write and Read overloads of a type must agree on
 * field numbers and wire types, or fields written by one will be skipped or misread by the other.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Sugar.Balancing;
using System.Reflection.Emit;

public sealed partial class ProtoSerializer : TypeModel {

    private static readonly Dictionary<Type, int> knownTypes;

    /// <summary>
    /// Serializes BalancingData as eleven fields numbered 1 through 11. Each list becomes one
    /// length-delimited entry per element, all under the same field number. Each single object
    /// becomes one entry when it is non-null. A null list writes nothing, and so does an empty
    /// list, so a reader cannot tell the two apart.
    /// </summary>
    private static void Write(Sugar.Balancing.BalancingData obj, ProtoWriter dest) {
        // Only the exact declared type is accepted. An instance of a subclass makes
        // ThrowUnexpectedSubtype throw before anything is written, because the field layout here
        // covers only this type's own properties.
        if(obj.GetType() != typeof(Sugar.Balancing.BalancingData)) ThrowUnexpectedSubtype(typeof(Sugar.Balancing.BalancingData), obj.GetType());
        // The property is read once into a local, so the null check and the loop see the same
        // list.
        List<RoomType> roomTypes = obj.RoomTypes;
        if (roomTypes != null) {
            foreach (RoomType roomType in roomTypes) {
                // Every element gets its own header. Field 1 with the length-delimited wire type
                // encodes as the tag byte (1 << 3) | 2 = 0x0A, so a list of three room types
                // produces three entries that each start with 0x0A.
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                // The token returned here must be handed back to EndSubItem. The sub-item's length
                // prefix covers exactly what the nested Write call emits between the two calls, so
                // nothing else may be written in between.
                SubItemToken token = ProtoWriter.StartSubItem(roomType, dest);
                Write(roomType, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        List<ExpLevel> expLevels = obj.ExpLevels;
        if (expLevels != null) {
            foreach (ExpLevel expLevel in expLevels) {
                ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(expLevel, dest);
                Write(expLevel, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        List<Sugar.Balancing.PlotLevel> plotLevels = obj.PlotLevels;
        if (plotLevels != null) {
            foreach (Sugar.Balancing.PlotLevel plotLevel in plotLevels) {
                ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(plotLevel, dest);
                Write(plotLevel, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        // Singular sub-message: it is written once at field 4 only when present, and nothing on
        // the wire marks its absence.
        Coffer coffer = obj.Coffer;
        if (coffer != null) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(coffer, dest);
            Write(coffer, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        List<Camp> camps = obj.Camps;
        if (camps != null) {
            foreach (Camp camp in camps) {
                ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(camp, dest);
                Write(camp, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        List<Category> categories = obj.Categories;
        if (categories != null) {
            foreach (Category category in categories) {
                ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(category, dest);
                Write(category, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        StartingConfig startingConfig = obj.StartingConfig;
        if (startingConfig != null) {
            ProtoWriter.WriteFieldHeader(7, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(startingConfig, dest);
            Write(startingConfig, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        IAPStoreConfig iAPStoreConfig = obj.IAPStoreConfig;
        if (iAPStoreConfig != null) {
            ProtoWriter.WriteFieldHeader(8, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(iAPStoreConfig, dest);
            Write(iAPStoreConfig, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        RushConfig rushConfig = obj.RushConfig;
        if (rushConfig != null) {
            ProtoWriter.WriteFieldHeader(9, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(rushConfig, dest);
            Write(rushConfig, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        MiscConfig miscConfig = obj.MiscConfig;
        if (miscConfig != null) {
            ProtoWriter.WriteFieldHeader(10, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(miscConfig, dest);
            Write(miscConfig, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        DailyConfig dailyConfig = obj.DailyConfig;
        if (dailyConfig != null) {
            ProtoWriter.WriteFieldHeader(11, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(dailyConfig, dest);
            Write(dailyConfig, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
    }
    /// <summary>
    /// Reads BalancingData fields until ReadFieldHeader returns zero, which happens at the end of
    /// the enclosing sub-item or stream. When obj is non-null, incoming fields are merged into it.
    /// Otherwise a new instance is created on the first field, or after the loop if there were no
    /// fields. Fields may arrive in any order, and unknown numbers are skipped.
    /// </summary>
    private static Sugar.Balancing.BalancingData Read(Sugar.Balancing.BalancingData obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1: {
                    // The instance is created lazily and registered with the reader through
                    // NoteObject before any nested content is read. The object registered is the
                    // same one that gets filled and returned.
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    List<RoomType> tmpValue;
                    // Starts from the existing list when there is one, so decoded elements are
                    // appended after whatever it already holds instead of replacing it. Separate
                    // runs of field 1, split up by other fields, also accumulate into one list.
                    List<RoomType> originalValue = tmpValue = obj.RoomTypes;
                    if (tmpValue == null) {
                        tmpValue = new List<RoomType>();
                    }
                    // Remembers the current field number. TryReadFieldHeader only advances when
                    // the next header carries this same number. For example, headers 1, 1, 1, 2
                    // add three elements here and leave field 2 for the outer loop.
                    int expectedField = source.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        // Passing a null instance makes each element decode into a fresh object
                        // instead of merging into a previous one.
                        tmpValue.Add(Read((RoomType)null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(expectedField));
                    // The property is assigned only when a new list was created here. An existing
                    // list was already changed in place.
                    if (originalValue != tmpValue) obj.RoomTypes = tmpValue;
                    break;

                }
                case 2: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    List<ExpLevel> tmpValue;
                    List<ExpLevel> originalValue = tmpValue = obj.ExpLevels;
                    if (tmpValue == null) {
                        tmpValue = new List<ExpLevel>();
                    }
                    int expectedField = source.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        tmpValue.Add(Read((ExpLevel)null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(expectedField));
                    if (originalValue != tmpValue) obj.ExpLevels = tmpValue;
                    break;

                }
                case 3: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    List<Sugar.Balancing.PlotLevel> tmpValue;
                    List<Sugar.Balancing.PlotLevel> originalValue = tmpValue = obj.PlotLevels;
                    if (tmpValue == null) {
                        tmpValue = new List<Sugar.Balancing.PlotLevel>();
                    }
                    int expectedField = source.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        tmpValue.Add(Read((Sugar.Balancing.PlotLevel)null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(expectedField));
                    if (originalValue != tmpValue) obj.PlotLevels = tmpValue;
                    break;

                }
                case 4: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    // Unlike list elements, the current Coffer is passed in, so an incoming
                    // message merges into the existing instance. The property is only replaced
                    // when the result is non-null.
                    Coffer available = obj.Coffer;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    Coffer tmpValue = Read(available, source);
                    ProtoReader.EndSubItem(token, source);
                    if (tmpValue != null) obj.Coffer = tmpValue;
                    break;

                }
                case 5: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    List<Camp> tmpValue;
                    List<Camp> originalValue = tmpValue = obj.Camps;
                    if (tmpValue == null) {
                        tmpValue = new List<Camp>();
                    }
                    int expectedField = source.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        tmpValue.Add(Read((Camp)null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(expectedField));
                    if (originalValue != tmpValue) obj.Camps = tmpValue;
                    break;

                }
                case 6: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    List<Category> tmpValue;
                    List<Category> originalValue = tmpValue = obj.Categories;
                    if (tmpValue == null) {
                        tmpValue = new List<Category>();
                    }
                    int expectedField = source.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        tmpValue.Add(Read((Category)null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(expectedField));
                    if (originalValue != tmpValue) obj.Categories = tmpValue;
                    break;

                }
                case 7: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    // Uses the same merge pattern as field 4: an existing StartingConfig is filled
                    // in place, and a missing one is created by the nested Read.
                    StartingConfig available = obj.StartingConfig;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    StartingConfig tmpValue = Read(available, source);
                    ProtoReader.EndSubItem(token, source);
                    if (tmpValue != null) obj.StartingConfig = tmpValue;
                    break;

                }
                case 8: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    IAPStoreConfig available = obj.IAPStoreConfig;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    IAPStoreConfig tmpValue = Read(available, source);
                    ProtoReader.EndSubItem(token, source);
                    if (tmpValue != null) obj.IAPStoreConfig = tmpValue;
                    break;

                }
                case 9: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    RushConfig available = obj.RushConfig;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    RushConfig tmpValue = Read(available, source);
                    ProtoReader.EndSubItem(token, source);
                    if (tmpValue != null) obj.RushConfig = tmpValue;
                    break;

                }
                case 10: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    MiscConfig available = obj.MiscConfig;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    MiscConfig tmpValue = Read(available, source);
                    ProtoReader.EndSubItem(token, source);
                    if (tmpValue != null) obj.MiscConfig = tmpValue;
                    break;

                }
                case 11: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    DailyConfig available = obj.DailyConfig;
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    DailyConfig tmpValue = Read(available, source);
                    ProtoReader.EndSubItem(token, source);
                    if (tmpValue != null) obj.DailyConfig = tmpValue;
                    break;

                }
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
                    // Unknown field numbers are skipped according to their wire type, so input
                    // carrying extra fields still decodes. The instance is still created so that
                    // the method returns an object.
                    source.SkipField();
                    break;
                }
            }
        }
        // Handles a message with no fields. For a zero-length sub-item the loop exits at once, and
        // an empty instance is returned instead of null.
        if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.BalancingData(), source);
        return obj;

    }
    /// <summary>
    /// Serializes a Camp in this order: the name as a length-delimited string at field 1, three
    /// integers as varints at fields 2 to 4, and two lists of Cost at fields 5 and 6. The two lists
    /// share the Cost type and are told apart only by their field number.
    /// </summary>
    private static void Write(Camp obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(Camp)) ThrowUnexpectedSubtype(typeof(Camp), obj.GetType());
        string campName = obj.CampName;
        if (campName != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(campName, dest);
        }
        int maxCamps = obj.MaxCamps;
        // Zero is the default and is not written, so a zero value and an absent one decode the
        // same way. A negative value is written by WriteInt32 as a sign-extended ten-byte varint:
        // -1 takes ten bytes, while 1 takes one.
        if (maxCamps != default(int)) {
            // Field 2 with the varint wire type gives the tag byte (2 << 3) | 0 = 0x10, so
            // MaxCamps = 5 is written as 0x10 0x05.
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(maxCamps, dest);
        }
        int maxAdventurers = obj.MaxAdventurers;
        if (maxAdventurers != default(int)) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(maxAdventurers, dest);
        }
        int wanderRadius = obj.WanderRadius;
        if (wanderRadius != default(int)) {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(wanderRadius, dest);
        }
        List<Sugar.Balancing.Camp.Cost> campCosts = obj.CampCosts;
        if (campCosts != null) {
            foreach (Sugar.Balancing.Camp.Cost cost in campCosts) {
                ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(cost, dest);
                Write(cost, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        List<Sugar.Balancing.Camp.Cost> adventurerCosts = obj.AdventurerCosts;
        if (adventurerCosts != null) {
            foreach (Sugar.Balancing.Camp.Cost cost in adventurerCosts) {
                ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(cost, dest);
                Write(cost, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }
    /// <summary>
    /// Mirrors the Camp writer field by field. Integer fields overwrite whatever the instance held.
    /// When merging into an existing Camp, a field absent from the input leaves the existing value
    /// in place, and since zeros are never written, a merge cannot set an integer back to zero.
    /// </summary>
    private static Sugar.Balancing.Camp Read(Sugar.Balancing.Camp obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp(), source);
                    string tmpValue = source.ReadString();
                    // The name is only assigned from a non-null read, so an earlier value is never
                    // replaced with null.
                    if (tmpValue != null) obj.CampName = tmpValue;
                    break;

                }
                case 2: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp(), source);
                    obj.MaxCamps = source.ReadInt32();
                    break;

                }
                case 3: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp(), source);
                    obj.MaxAdventurers = source.ReadInt32();
                    break;

                }
                case 4: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp(), source);
                    obj.WanderRadius = source.ReadInt32();
                    break;

                }
                case 5: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp(), source);
                    List<Sugar.Balancing.Camp.Cost> tmpValue;
                    // Camp costs and adventurer costs decode through the same Cost overload but
                    // land in separate lists, chosen by field 5 or 6. Swapping these numbers
                    // without also changing the writer would exchange the two lists.
                    List<Sugar.Balancing.Camp.Cost> originalValue = tmpValue = obj.CampCosts;
                    if (tmpValue == null) {
                        tmpValue = new List<Sugar.Balancing.Camp.Cost>();
                    }
                    int expectedField = source.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        tmpValue.Add(Read((Sugar.Balancing.Camp.Cost)null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(expectedField));
                    if (originalValue != tmpValue) obj.CampCosts = tmpValue;
                    break;

                }
                case 6: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp(), source);
                    List<Sugar.Balancing.Camp.Cost> tmpValue;
                    List<Sugar.Balancing.Camp.Cost> originalValue = tmpValue = obj.AdventurerCosts;
                    if (tmpValue == null) {
                        tmpValue = new List<Sugar.Balancing.Camp.Cost>();
                    }
                    int expectedField = source.FieldNumber;
                    do {
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        tmpValue.Add(Read((Sugar.Balancing.Camp.Cost)null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(expectedField));
                    if (originalValue != tmpValue) obj.AdventurerCosts = tmpValue;
                    break;

                }
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp(), source);
                    source.SkipField();
                    break;
                }
            }
        }
        // As with BalancingData, a Camp message with no fields still yields an instance.
        if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp(), source);
        return obj;

    }
    /// <summary>
    /// Writes the two integers of a Cost as varints at fields 1 and 2, each omitted when zero. A
    /// Cost with both values zero becomes an empty sub-message, which the reader still turns into
    /// an instance.
    /// </summary>
    private static void Write(Sugar.Balancing.Camp.Cost obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(Sugar.Balancing.Camp.Cost)) ThrowUnexpectedSubtype(typeof(Sugar.Balancing.Camp.Cost), obj.GetType());
        int number = obj.Number;
        if (number != default(int)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(number, dest);
        }
        int price = obj.Price;
        if (price != default(int)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(price, dest);
        }
    }
    /// <summary>
    /// Reads Number and Price and skips any other field. An empty body produces a Cost holding
    /// whatever its constructor sets.
    /// </summary>
    private static Sugar.Balancing.Camp.Cost Read(Sugar.Balancing.Camp.Cost obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp.Cost(), source);
                    obj.Number = source.ReadInt32();
                    break;

                }
                case 2: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp.Cost(), source);
                    obj.Price = source.ReadInt32();
                    break;

                }
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp.Cost(), source);
                    source.SkipField();
                    break;
                }
            }
        }
        if(obj == null) ProtoReader.NoteObject(obj = new Sugar.Balancing.Camp.Cost(), source);
        return obj;

    }
    /// <summary>
    /// Writes Name at field 1, Order at field 2, and each Subcategory as its own sub-message at
    /// field 3. Subcategories is only enumerated here, so any IEnumerable value can be written.
    /// </summary>
    private static void Write(Category obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(Category)) ThrowUnexpectedSubtype(typeof(Category), obj.GetType());
        string name = obj.Name;
        if (name != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoWriter.WriteString(name, dest);
        }
        int order = obj.Order;
        if (order != default(int)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(order, dest);
        }
        IEnumerable<Subcategory> subcategories = obj.Subcategories;
        if (subcategories != null) {
            foreach (Subcategory subcategory in subcategories) {
                ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                SubItemToken token = ProtoWriter.StartSubItem(subcategory, dest);
                Write(subcategory, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
    }
    /// <summary>
    /// Reads a Category in the same lazy-create, merge-into-existing pattern as the other Read
    /// overloads, with Subcategories accumulated through an ICollection.
    /// </summary>
    private static Category Read(Category obj, ProtoReader source) {
        int fieldNumber;
        while ((fieldNumber = source.ReadFieldHeader()) > 0) {
            switch(fieldNumber) {
                case 1: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Category(), source);
                    string tmpValue = source.ReadString();
                    if (tmpValue != null) obj.Name = tmpValue;
                    break;

                }
                case 2: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Category(), source);
                    obj.Order = source.ReadInt32();
                    break;

                }
                case 3: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Category(), source);
                    IEnumerable<Subcategory> tmpValue;
                    // An existing Subcategories value is reused and added to through ICollection.
                    // It must therefore implement ICollection<Subcategory> and not be read-only. A
                    // plain enumerable fails the cast on the first element, and a read-only
                    // collection throws when Add is called.
                    IEnumerable<Subcategory> originalValue = tmpValue = obj.Subcategories;
                    if (tmpValue == null) {
                        // When the property is null, a List is created, which always satisfies the
                        // cast below.
                        tmpValue = new List<Subcategory>();
                    }
                    int expectedField = source.FieldNumber;
                    do {
                        // The cast runs on each pass but yields the same collection every time.
                        ICollection<Subcategory> collection = (ICollection<Subcategory>)tmpValue;
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        collection.Add(Read((Subcategory)null, source));
                        ProtoReader.EndSubItem(token, source);
                    }
                    while (source.TryReadFieldHeader(expectedField));
                    if (originalValue != tmpValue) obj.Subcategories = tmpValue;
                    break;

                }
                default: {
                    if(obj == null) ProtoReader.NoteObject(obj = new Category(), source);
                    source.SkipField();
                    break;
                }
            }
        }
        if(obj == null) ProtoReader.NoteObject(obj = new Category(), source);
        return obj;

    }
    /// <summary>
    /// Writes Number and XP as varints at fields 1 and 2, each omitted when zero. For example,
    /// Number = 3 with XP = 0 produces only the two bytes 0x08 0x03.
    /// </summary>
    private static void Write(ExpLevel obj, ProtoWriter dest) {
        if(obj.GetType() != typeof(ExpLevel)) ThrowUnexpectedSubtype(typeof(ExpLevel), obj.GetType());
        int number = obj.Number;
        if (number != default(int)) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoWriter.WriteInt32(number, dest);
        }
        int xp = obj.XP;
        if (xp != default(int)) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32(xp, dest);
        }
    }
}
