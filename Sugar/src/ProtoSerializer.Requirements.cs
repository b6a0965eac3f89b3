public sealed partial class ProtoSerializer : ProtoBuf.Meta.TypeModel
{
/// <summary>
/// Emits Requirement fields in ascending order, 1 to 17. The four groups (tasks, quests, items,
/// rooms) each pair a boolean flag with a repeated list field. Every scalar is skipped when it
/// holds its default (false, null or 0). The Read overload below only assigns fields it finds, so a
/// skipped value leaves the target's property as it already was.
/// </summary>
private static void Write(Sugar.Quests.Requirement obj, ProtoBuf.ProtoWriter dest)
{
// The check is for the exact type, so a subclass instance is rejected through
// ThrowUnexpectedSubtype. Nothing here encodes extra subtype fields, so such an instance could not
// be written faithfully.
if (obj.GetType() != typeof(Sugar.Quests.Requirement))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Requirement), obj.GetType());
}
bool roomCountEnabled = obj.RoomCountEnabled;
// A false flag is not written. On reading, a false therefore only comes back as false when the
// receiving instance already starts false.
if (roomCountEnabled)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteBoolean(roomCountEnabled, dest);
}
string roomCountOperator = obj.RoomCountOperator;
// Only null is skipped here. An empty string is non-null, so it is written as a zero-length field
// and read back as an empty string.
if (roomCountOperator != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
ProtoBuf.ProtoWriter.WriteString(roomCountOperator, dest);
}
int roomCount = obj.RoomCount;
// Only zero is skipped. A negative count such as -1 is still written; under protobuf's plain Int32
// varint rule it is sign-extended and takes ten bytes.
if (roomCount != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteInt32(roomCount, dest);
}
bool plotCountEnabled = obj.PlotCountEnabled;
if (plotCountEnabled)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteBoolean(plotCountEnabled, dest);
}
string plotCountOperator = obj.PlotCountOperator;
// The same null rule as the room-count operator applies: null is omitted, and an empty string is
// still written.
if (plotCountOperator != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
ProtoBuf.ProtoWriter.WriteString(plotCountOperator, dest);
}
int plotCount = obj.PlotCount;
// As with the room count, zero is omitted and any other value, including a negative one, goes out
// as a varint.
if (plotCount != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteInt32(plotCount, dest);
}
bool levelEnabled = obj.LevelEnabled;
if (levelEnabled)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteBoolean(levelEnabled, dest);
}
string levelOperator = obj.LevelOperator;
// The null-string rule applies again. Of the three operator strings, Read assigns each only when
// the decoded text is non-null.
if (levelOperator != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, dest);
ProtoBuf.ProtoWriter.WriteString(levelOperator, dest);
}
int level = obj.Level;
// Level follows the same zero-skipping rule as the two counts above.
if (level != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteInt32(level, dest);
}
bool tasksEnabled = obj.TasksEnabled;
if (tasksEnabled)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteBoolean(tasksEnabled, dest);
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Task> tasks = obj.Tasks;
// The list is written as one field-11 entry per element rather than as a single packed block. An
// empty list writes nothing at all, so on the wire it cannot be told apart from a null list.
if (tasks != null)
{
foreach (Sugar.Quests.Requirement.Task task in tasks)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, dest);
// The token returned here ties the length prefix to this nested message. The element's own Write
// must run between StartSubItem and EndSubItem, and the pair must close before the next header is
// written.
ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(task, dest);
Write(task, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
}
bool questsEnabled = obj.QuestsEnabled;
if (questsEnabled)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteBoolean(questsEnabled, dest);
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Quest> quests = obj.Quests;
// The quests list uses field 13 with the same one-entry-per-element layout as tasks. An empty list
// again produces no bytes.
if (quests != null)
{
foreach (Sugar.Quests.Requirement.Quest quest in quests)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, dest);
ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(quest, dest);
Write(quest, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
}
bool itemsEnabled = obj.ItemsEnabled;
if (itemsEnabled)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteBoolean(itemsEnabled, dest);
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Item> items = obj.Items;
// The items list is encoded the same way under field 15. Each Item becomes its own
// length-delimited entry.
if (items != null)
{
foreach (Sugar.Quests.Requirement.Item item in items)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.String, dest);
ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, dest);
Write(item, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
}
bool roomsEnabled = obj.RoomsEnabled;
if (roomsEnabled)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteBoolean(roomsEnabled, dest);
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Room> rooms = obj.Rooms;
// The rooms list is the last field, 17. After it the method returns; no terminator is written,
// because the sub-item length or the end of the stream marks the end of the message.
if (rooms != null)
{
foreach (Sugar.Quests.Requirement.Room room in rooms)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.String, dest);
ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(room, dest);
Write(room, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
}
}

/// <summary>
/// Reads Requirement fields until the current message or sub-item ends. When obj is non-null the
/// fields are merged into it; otherwise an instance is created on the first field.
/// </summary>
private static Sugar.Quests.Requirement Read(Sugar.Quests.Requirement obj, ProtoBuf.ProtoReader source)
{
int fieldNumber;
// ReadFieldHeader returns 0 when the current message or sub-item is exhausted, which ends the
// loop. Fields may arrive in any order and any number of times, and each occurrence overwrites the
// scalar it targets.
while ((fieldNumber = source.ReadFieldHeader()) > 0)
{
string text;
int expectedField;
ProtoBuf.SubItemToken token;
if (fieldNumber == 1)
{
if (obj == null)
{
// NoteObject registers the new instance with the reader as soon as it exists, before any field
// value is assigned. Every branch repeats this lazy creation, so the first field of any kind
// decides when the object is made.
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
obj.RoomCountEnabled = source.ReadBoolean();
continue;
}
if (fieldNumber == 2)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
text = source.ReadString();
// When the decoded string is null, the property keeps its previous value instead of being cleared.
if (text != null)
{
obj.RoomCountOperator = text;
}
continue;
}
if (fieldNumber == 3)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
// The reader takes the value as a plain Int32 varint, matching how Write encodes the count. A
// repeated field 3 simply replaces the earlier value.
obj.RoomCount = source.ReadInt32();
continue;
}
if (fieldNumber == 4)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
obj.PlotCountEnabled = source.ReadBoolean();
continue;
}
if (fieldNumber == 5)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
text = source.ReadString();
if (text != null)
{
obj.PlotCountOperator = text;
}
continue;
}
if (fieldNumber == 6)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
obj.PlotCount = source.ReadInt32();
continue;
}
if (fieldNumber == 7)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
obj.LevelEnabled = source.ReadBoolean();
continue;
}
if (fieldNumber == 8)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
text = source.ReadString();
if (text != null)
{
obj.LevelOperator = text;
}
continue;
}
if (fieldNumber == 9)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
obj.Level = source.ReadInt32();
continue;
}
if (fieldNumber == 10)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
obj.TasksEnabled = source.ReadBoolean();
continue;
}
if (fieldNumber == 11)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
// Lists are merged, not replaced. New entries are appended to whatever list the property already
// holds. For example, if obj.Tasks has 2 entries and the stream carries 3 field-11 entries, the
// result has 5.
System.Collections.Generic.List<Sugar.Quests.Requirement.Task> tasks = obj.Tasks;
System.Collections.Generic.List<Sugar.Quests.Requirement.Task> original = tasks;
if (tasks == null)
{
tasks = new System.Collections.Generic.List<Sugar.Quests.Requirement.Task>();
}
// The current field number is remembered so the do/while can keep consuming adjacent entries with
// the same number. If field-11 entries are split by other fields, the outer loop re-enters this
// branch and keeps appending to the same list, because obj.Tasks is set by then.
expectedField = source.FieldNumber;
do
{
token = ProtoBuf.ProtoReader.StartSubItem(source);
// Passing null makes each element a new Task instance rather than a merge into an existing one.
// StartSubItem and EndSubItem confine that nested read to the element's length-prefixed bytes.
Sugar.Quests.Requirement.Task task = Read((Sugar.Quests.Requirement.Task)null, source);
ProtoBuf.ProtoReader.EndSubItem(token, source);
tasks.Add(task);
}
while (source.TryReadFieldHeader(expectedField));
// The property is assigned only when this branch had to create the list. A list that was already
// present has been filled in place.
if (tasks != original)
{
obj.Tasks = tasks;
}
continue;
}
if (fieldNumber == 12)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
obj.QuestsEnabled = source.ReadBoolean();
continue;
}
if (fieldNumber == 13)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Quest> quests = obj.Quests;
System.Collections.Generic.List<Sugar.Quests.Requirement.Quest> original = quests;
if (quests == null)
{
quests = new System.Collections.Generic.List<Sugar.Quests.Requirement.Quest>();
}
expectedField = source.FieldNumber;
do
{
token = ProtoBuf.ProtoReader.StartSubItem(source);
// As with tasks, each quest element gets a new instance. A null Quests list is replaced by the
// list built here once the loop ends.
Sugar.Quests.Requirement.Quest quest = Read((Sugar.Quests.Requirement.Quest)null, source);
ProtoBuf.ProtoReader.EndSubItem(token, source);
quests.Add(quest);
}
while (source.TryReadFieldHeader(expectedField));
if (quests != original)
{
obj.Quests = quests;
}
continue;
}
if (fieldNumber == 14)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
obj.ItemsEnabled = source.ReadBoolean();
continue;
}
if (fieldNumber == 15)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Item> items = obj.Items;
System.Collections.Generic.List<Sugar.Quests.Requirement.Item> original = items;
if (items == null)
{
items = new System.Collections.Generic.List<Sugar.Quests.Requirement.Item>();
}
expectedField = source.FieldNumber;
do
{
token = ProtoBuf.ProtoReader.StartSubItem(source);
// Items are read and appended exactly as tasks are, using field 15.
Sugar.Quests.Requirement.Item item = Read((Sugar.Quests.Requirement.Item)null, source);
ProtoBuf.ProtoReader.EndSubItem(token, source);
items.Add(item);
}
while (source.TryReadFieldHeader(expectedField));
if (items != original)
{
obj.Items = items;
}
continue;
}
if (fieldNumber == 16)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
obj.RoomsEnabled = source.ReadBoolean();
continue;
}
if (fieldNumber == 17)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Room> rooms = obj.Rooms;
System.Collections.Generic.List<Sugar.Quests.Requirement.Room> original = rooms;
if (rooms == null)
{
rooms = new System.Collections.Generic.List<Sugar.Quests.Requirement.Room>();
}
expectedField = source.FieldNumber;
do
{
token = ProtoBuf.ProtoReader.StartSubItem(source);
// Rooms follow the same append-and-merge rule, using field 17.
Sugar.Quests.Requirement.Room room = Read((Sugar.Quests.Requirement.Room)null, source);
ProtoBuf.ProtoReader.EndSubItem(token, source);
rooms.Add(room);
}
while (source.TryReadFieldHeader(expectedField));
if (rooms != original)
{
obj.Rooms = rooms;
}
continue;
}
if (obj == null)
{
// An unrecognised field still creates the object, and then its payload is skipped by wire type.
// Data from a newer layout with extra field numbers therefore decodes without error.
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
source.SkipField();
}
if (obj == null)
{
// A message with no fields at all, such as a zero-length sub-item, still yields a new instance.
// The method never returns null.
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement(), source);
}
return obj;
}

/// <summary>
/// An Item carries only its Name, in field 1. A null name writes nothing, so an unnamed item
/// serializes to an empty sub-message.
/// </summary>
private static void Write(Sugar.Quests.Requirement.Item obj, ProtoBuf.ProtoWriter dest)
{
if (obj.GetType() != typeof(Sugar.Quests.Requirement.Item))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Requirement.Item), obj.GetType());
}
string name = obj.Name;
if (name != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
ProtoBuf.ProtoWriter.WriteString(name, dest);
}
}

/// <summary>
/// Reads an Item, with obj either given for a merge or null for a new instance. Field 1 sets Name
/// when it is non-null, and every other field is skipped. An empty sub-message still returns a new
/// Item, which is how an unnamed item written above comes back.
/// </summary>
private static Sugar.Quests.Requirement.Item Read(Sugar.Quests.Requirement.Item obj, ProtoBuf.ProtoReader source)
{
int fieldNumber;
while ((fieldNumber = source.ReadFieldHeader()) > 0)
{
if (fieldNumber == 1)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Item(), source);
}
string text = source.ReadString();
if (text != null)
{
obj.Name = text;
}
continue;
}
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Item(), source);
}
source.SkipField();
}
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Item(), source);
}
return obj;
}

/// <summary>
/// Writes a Quest as QuestId in field 1 and Type in field 2. Each is omitted when null, and the
/// exact-type check rejects subclasses just as in the Requirement writer.
/// </summary>
private static void Write(Sugar.Quests.Requirement.Quest obj, ProtoBuf.ProtoWriter dest)
{
if (obj.GetType() != typeof(Sugar.Quests.Requirement.Quest))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Requirement.Quest), obj.GetType());
}
string questId = obj.QuestId;
if (questId != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
ProtoBuf.ProtoWriter.WriteString(questId, dest);
}
string type = obj.Type;
if (type != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
ProtoBuf.ProtoWriter.WriteString(type, dest);
}
}

/// <summary>
/// Same pattern as the other readers: lazy creation, merge when obj is given, unknown fields skipped.
/// </summary>
private static Sugar.Quests.Requirement.Quest Read(Sugar.Quests.Requirement.Quest obj, ProtoBuf.ProtoReader source)
{
int fieldNumber;
while ((fieldNumber = source.ReadFieldHeader()) > 0)
{
string text;
// When field 1 repeats, the last non-null QuestId read wins.
if (fieldNumber == 1)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Quest(), source);
}
text = source.ReadString();
if (text != null)
{
obj.QuestId = text;
}
continue;
}
if (fieldNumber == 2)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Quest(), source);
}
text = source.ReadString();
if (text != null)
{
obj.Type = text;
}
continue;
}
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Quest(), source);
}
source.SkipField();
}
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Quest(), source);
}
return obj;
}

/// <summary>
/// A Room is encoded exactly like an Item: a single optional Name string in field 1.
/// </summary>
private static void Write(Sugar.Quests.Requirement.Room obj, ProtoBuf.ProtoWriter dest)
{
if (obj.GetType() != typeof(Sugar.Quests.Requirement.Room))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Requirement.Room), obj.GetType());
}
string name = obj.Name;
if (name != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
ProtoBuf.ProtoWriter.WriteString(name, dest);
}
}

/// <summary>
/// Reads a Room the same way as an Item. It is created lazily on the first field, Name is set only
/// when non-null, other fields are skipped, and an empty message still returns a new instance.
/// </summary>
private static Sugar.Quests.Requirement.Room Read(Sugar.Quests.Requirement.Room obj, ProtoBuf.ProtoReader source)
{
int fieldNumber;
while ((fieldNumber = source.ReadFieldHeader()) > 0)
{
if (fieldNumber == 1)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Room(), source);
}
string text = source.ReadString();
if (text != null)
{
obj.Name = text;
}
continue;
}
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Room(), source);
}
source.SkipField();
}
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Room(), source);
}
return obj;
}

/// <summary>
/// Writes a Task as TaskId in field 1 and GroupId in field 2, each skipped when null. The
/// Requirement writer calls this between StartSubItem and EndSubItem, which supply the length
/// prefix.
/// </summary>
private static void Write(Sugar.Quests.Requirement.Task obj, ProtoBuf.ProtoWriter dest)
{
if (obj.GetType() != typeof(Sugar.Quests.Requirement.Task))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Requirement.Task), obj.GetType());
}
string taskId = obj.TaskId;
if (taskId != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
ProtoBuf.ProtoWriter.WriteString(taskId, dest);
}
string groupId = obj.GroupId;
if (groupId != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
ProtoBuf.ProtoWriter.WriteString(groupId, dest);
}
}

/// <summary>
/// Reads a Task when called from the Requirement reader with obj set to null. Either identifier may
/// be absent and stays at its default. Unknown fields are skipped, and a Task is still returned.
/// </summary>
private static Sugar.Quests.Requirement.Task Read(Sugar.Quests.Requirement.Task obj, ProtoBuf.ProtoReader source)
{
int fieldNumber;
while ((fieldNumber = source.ReadFieldHeader()) > 0)
{
string text;
if (fieldNumber == 1)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Task(), source);
}
text = source.ReadString();
if (text != null)
{
obj.TaskId = text;
}
continue;
}
if (fieldNumber == 2)
{
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Task(), source);
}
text = source.ReadString();
if (text != null)
{
obj.GroupId = text;
}
continue;
}
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Task(), source);
}
source.SkipField();
}
if (obj == null)
{
ProtoBuf.ProtoReader.NoteObject(obj = new Sugar.Quests.Requirement.Task(), source);
}
return obj;
}

/// <summary>
/// Writes a Reward, mixing nested Chance messages with plain fields. Fields 1–3 and 5–14 are Chance
/// sub-messages, 4 and 15–18 are Int32 values, 19 is a boolean and 20 is a string. Each field is
/// emitted only when it is non-null, non-zero or true.
/// </summary>
private static void Write(Sugar.Quests.Reward obj, ProtoBuf.ProtoWriter dest)
{
if (obj.GetType() != typeof(Sugar.Quests.Reward))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Reward), obj.GetType());
}
Sugar.Quests.Reward.Chance experience1 = obj.Experience1;
// One token variable is reused for every Chance field. This is possible because each StartSubItem
// is matched by its EndSubItem before the next field begins, so no two sub-items are ever open at
// once.
ProtoBuf.SubItemToken token;
if (experience1 != null)
{
// Each Chance is written through its own Write overload inside a length-delimited wrapper. A null
// Chance leaves the field absent rather than writing an empty message.
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(experience1, dest);
Write(experience1, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
Sugar.Quests.Reward.Chance experience2 = obj.Experience2;
if (experience2 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(experience2, dest);
Write(experience2, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
Sugar.Quests.Reward.Chance experience3 = obj.Experience3;
if (experience3 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(experience3, dest);
Write(experience3, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
int treasureProbability = obj.TreasureProbability;
// The treasure probability sits between the experience and item Chance fields, at field 4. Like
// the other integers, zero is not written.
if (treasureProbability != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteInt32(treasureProbability, dest);
}
Sugar.Quests.Reward.Chance item1 = obj.Item1;
if (item1 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(item1, dest);
Write(item1, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
Sugar.Quests.Reward.Chance item2 = obj.Item2;
if (item2 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(item2, dest);
Write(item2, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
Sugar.Quests.Reward.Chance item3 = obj.Item3;
if (item3 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(item3, dest);
Write(item3, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
Sugar.Quests.Reward.Chance item4 = obj.Item4;
if (item4 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(item4, dest);
Write(item4, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
Sugar.Quests.Reward.Chance standard1 = obj.Standard1;
if (standard1 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(standard1, dest);
Write(standard1, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
Sugar.Quests.Reward.Chance standard2 = obj.Standard2;
if (standard2 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(standard2, dest);
Write(standard2, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
Sugar.Quests.Reward.Chance standard3 = obj.Standard3;
if (standard3 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(standard3, dest);
Write(standard3, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
Sugar.Quests.Reward.Chance premium1 = obj.Premium1;
if (premium1 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(premium1, dest);
Write(premium1, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
Sugar.Quests.Reward.Chance premium2 = obj.Premium2;
if (premium2 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(premium2, dest);
Write(premium2, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
Sugar.Quests.Reward.Chance premium3 = obj.Premium3;
if (premium3 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, dest);
token = ProtoBuf.ProtoWriter.StartSubItem(premium3, dest);
Write(premium3, dest);
ProtoBuf.ProtoWriter.EndSubItem(token, dest);
}
int goldDisplay = obj.GoldDisplay;
// The four display counters (fields 15–18) are all written as Int32 varints. Each is left out when
// zero.
if (goldDisplay != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteInt32(goldDisplay, dest);
}
int premiumDisplay = obj.PremiumDisplay;
if (premiumDisplay != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteInt32(premiumDisplay, dest);
}
int treasureDisplay = obj.TreasureDisplay;
if (treasureDisplay != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteInt32(treasureDisplay, dest);
}
int xPDisplay = obj.XPDisplay;
if (xPDisplay != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteInt32(xPDisplay, dest);
}
bool mysteryDisplay = obj.MysteryDisplay;
// Field 19 is written only when true. Like every flag in this document, a false value produces no
// bytes.
if (mysteryDisplay)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.Variant, dest);
ProtoBuf.ProtoWriter.WriteBoolean(mysteryDisplay, dest);
}
string treasureDisplayText = obj.TreasureDisplayText;
// The display text, field 20, is the last field. It is omitted when null, while an empty string is
// still written as a zero-length value.
if (treasureDisplayText != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.String, dest);
ProtoBuf.ProtoWriter.WriteString(treasureDisplayText, dest);
}
}
}
