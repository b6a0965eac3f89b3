public sealed partial class ProtoSerializer : ProtoBuf.Meta.TypeModel
{
/// <summary>
/// Writes one Requirement as protobuf fields 1 to 17 in ascending order. The field numbers are the
/// wire contract shared with the reader below, so renumbering any of them breaks data already sent
/// or stored.
/// </summary>
private static void Write(Sugar.Quests.Requirement a, ProtoBuf.ProtoWriter b)
{
// Only the exact Requirement type is accepted. A subclass would carry members this writer never
// emits, so it is rejected instead of being silently cut down to the base fields.
if ((object)((object)a).GetType() != (object)typeof(Sugar.Quests.Requirement))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Requirement), ((object)a).GetType());
}
// Default values (false, null, 0) are never written. On read, an absent field leaves the property
// at whatever the target object already holds, so a false flag cannot clear a true one when
// merging into an existing instance.
bool num = a.RoomCountEnabled;
if (num)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteBoolean(num, b);
}
// A null operator is omitted, but an empty string is still written as a header plus a zero length,
// so null and empty stay distinguishable.
string text = a.RoomCountOperator;
if (text != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
ProtoBuf.ProtoWriter.WriteString(text, b);
}
// Example: RoomCount 5 encodes as header byte 0x18 (field 3 shifted left 3, wire type 0) followed
// by 0x05. A negative count is still written, as a 10-byte varint.
int num2 = a.RoomCount;
if (num2 != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteInt32(num2, b);
}
bool num3 = a.PlotCountEnabled;
if (num3)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteBoolean(num3, b);
}
string text2 = a.PlotCountOperator;
if (text2 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, b);
ProtoBuf.ProtoWriter.WriteString(text2, b);
}
int num4 = a.PlotCount;
if (num4 != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteInt32(num4, b);
}
bool num5 = a.LevelEnabled;
if (num5)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteBoolean(num5, b);
}
string text3 = a.LevelOperator;
if (text3 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, b);
ProtoBuf.ProtoWriter.WriteString(text3, b);
}
int num6 = a.Level;
if (num6 != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteInt32(num6, b);
}
bool num7 = a.TasksEnabled;
if (num7)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteBoolean(num7, b);
}
// A null list and an empty list both produce no bytes, so the reader cannot tell them apart.
System.Collections.Generic.List<Sugar.Quests.Requirement.Task> tasks = a.Tasks;
if (tasks != null)
{
// Each element becomes its own length-prefixed entry under the same field number (11 gives header
// byte 0x5A) instead of one packed block.
foreach (Sugar.Quests.Requirement.Task current in tasks)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, b);
// The token from StartSubItem must be passed to the matching EndSubItem, which fills in the
// element's length prefix. Every start needs exactly one end.
ProtoBuf.SubItemToken val = ProtoBuf.ProtoWriter.StartSubItem((object)current, b);
Write(current, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
}
bool questsEnabled = a.QuestsEnabled;
if (questsEnabled)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteBoolean(questsEnabled, b);
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Quest> quests = a.Quests;
if (quests != null)
{
foreach (Sugar.Quests.Requirement.Quest current2 in quests)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, b);
ProtoBuf.SubItemToken val2 = ProtoBuf.ProtoWriter.StartSubItem((object)current2, b);
Write(current2, b);
ProtoBuf.ProtoWriter.EndSubItem(val2, b);
}
}
bool itemsEnabled = a.ItemsEnabled;
if (itemsEnabled)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteBoolean(itemsEnabled, b);
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Item> items = a.Items;
if (items != null)
{
foreach (Sugar.Quests.Requirement.Item current3 in items)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.String, b);
ProtoBuf.SubItemToken val3 = ProtoBuf.ProtoWriter.StartSubItem((object)current3, b);
Write(current3, b);
ProtoBuf.ProtoWriter.EndSubItem(val3, b);
}
}
bool roomsEnabled = a.RoomsEnabled;
if (roomsEnabled)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteBoolean(roomsEnabled, b);
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Room> rooms = a.Rooms;
if (rooms != null)
{
foreach (Sugar.Quests.Requirement.Room current4 in rooms)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.String, b);
ProtoBuf.SubItemToken val4 = ProtoBuf.ProtoWriter.StartSubItem((object)current4, b);
Write(current4, b);
ProtoBuf.ProtoWriter.EndSubItem(val4, b);
}
}
}

/// <summary>
/// Reads Requirement fields until the current message or sub-item ends. When a is non-null the
/// fields are merged into it; otherwise an instance is created on the first field.
/// </summary>
private static Sugar.Quests.Requirement Read(Sugar.Quests.Requirement a, ProtoBuf.ProtoReader b)
{
int num;
// A header of 0 means the end of the enclosing message.
while ((num = b.ReadFieldHeader()) > 0)
{
bool roomCountEnabled;
string text;
int num2;
ProtoBuf.SubItemToken token;
if (num == 1)
{
// The object is created only when a field actually arrives. It is registered with NoteObject
// before any of its fields are filled, so the reader's reference tracking sees the same instance
// that is later returned.
if ((object)a == null)
{
Sugar.Quests.Requirement requirement = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement, b);
a = requirement;
}
// One local is reused for every boolean field; it carries nothing from one iteration to the next.
roomCountEnabled = b.ReadBoolean();
a.RoomCountEnabled = roomCountEnabled;
continue;
}
if (num == 2)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement2 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement2, b);
a = requirement2;
}
text = b.ReadString();
if (text != null)
{
a.RoomCountOperator = text;
}
continue;
}
if (num == 3)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement3 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement3, b);
a = requirement3;
}
num2 = b.ReadInt32();
a.RoomCount = num2;
continue;
}
if (num == 4)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement4 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement4, b);
a = requirement4;
}
roomCountEnabled = b.ReadBoolean();
a.PlotCountEnabled = roomCountEnabled;
continue;
}
if (num == 5)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement5 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement5, b);
a = requirement5;
}
text = b.ReadString();
if (text != null)
{
a.PlotCountOperator = text;
}
continue;
}
if (num == 6)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement6 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement6, b);
a = requirement6;
}
num2 = b.ReadInt32();
a.PlotCount = num2;
continue;
}
if (num == 7)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement7 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement7, b);
a = requirement7;
}
roomCountEnabled = b.ReadBoolean();
a.LevelEnabled = roomCountEnabled;
continue;
}
if (num == 8)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement8 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement8, b);
a = requirement8;
}
text = b.ReadString();
if (text != null)
{
a.LevelOperator = text;
}
continue;
}
if (num == 9)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement9 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement9, b);
a = requirement9;
}
num2 = b.ReadInt32();
a.Level = num2;
continue;
}
if (num == 10)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement10 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement10, b);
a = requirement10;
}
roomCountEnabled = b.ReadBoolean();
a.TasksEnabled = roomCountEnabled;
continue;
}
if (num == 11)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement11 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement11, b);
a = requirement11;
}
// An existing list is appended to in place, not replaced, so merged data adds elements to it. Only
// a null list gets a new one, which is assigned back after the loop.
System.Collections.Generic.List<Sugar.Quests.Requirement.Task> tasks = a.Tasks;
System.Collections.Generic.List<Sugar.Quests.Requirement.Task> result = tasks;
if (tasks == null)
{
tasks = new System.Collections.Generic.List<Sugar.Quests.Requirement.Task>();
}
// The field number is saved so the loop keeps consuming elements only while the next header
// repeats it. Consecutive entries are read here in one pass.
num2 = b.FieldNumber;
do
{
System.Collections.Generic.List<Sugar.Quests.Requirement.Task> obj = tasks;
token = ProtoBuf.ProtoReader.StartSubItem(b);
Sugar.Quests.Requirement.Task task = Read((Sugar.Quests.Requirement.Task)null, b);
ProtoBuf.ProtoReader.EndSubItem(token, b);
obj.Add(task);
}
while (b.TryReadFieldHeader(num2));
// The list is assigned only when it was newly created. When it was the existing instance, the
// elements are already in place.
result = (object)result == (object)tasks ? null : tasks;
if (result != null)
{
a.Tasks = result;
}
continue;
}
if (num == 12)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement12 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement12, b);
a = requirement12;
}
roomCountEnabled = b.ReadBoolean();
a.QuestsEnabled = roomCountEnabled;
continue;
}
if (num == 13)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement13 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement13, b);
a = requirement13;
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Quest> quests = a.Quests;
System.Collections.Generic.List<Sugar.Quests.Requirement.Quest> result2 = quests;
if (quests == null)
{
quests = new System.Collections.Generic.List<Sugar.Quests.Requirement.Quest>();
}
num2 = b.FieldNumber;
do
{
System.Collections.Generic.List<Sugar.Quests.Requirement.Quest> obj2 = quests;
token = ProtoBuf.ProtoReader.StartSubItem(b);
Sugar.Quests.Requirement.Quest quest = Read((Sugar.Quests.Requirement.Quest)null, b);
ProtoBuf.ProtoReader.EndSubItem(token, b);
obj2.Add(quest);
}
while (b.TryReadFieldHeader(num2));
result2 = (object)result2 == (object)quests ? null : quests;
if (result2 != null)
{
a.Quests = result2;
}
continue;
}
if (num == 14)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement14 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement14, b);
a = requirement14;
}
roomCountEnabled = b.ReadBoolean();
a.ItemsEnabled = roomCountEnabled;
continue;
}
if (num == 15)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement15 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement15, b);
a = requirement15;
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Item> items = a.Items;
System.Collections.Generic.List<Sugar.Quests.Requirement.Item> result3 = items;
if (items == null)
{
items = new System.Collections.Generic.List<Sugar.Quests.Requirement.Item>();
}
num2 = b.FieldNumber;
do
{
System.Collections.Generic.List<Sugar.Quests.Requirement.Item> obj3 = items;
token = ProtoBuf.ProtoReader.StartSubItem(b);
Sugar.Quests.Requirement.Item item = Read((Sugar.Quests.Requirement.Item)null, b);
ProtoBuf.ProtoReader.EndSubItem(token, b);
obj3.Add(item);
}
while (b.TryReadFieldHeader(num2));
result3 = (object)result3 == (object)items ? null : items;
if (result3 != null)
{
a.Items = result3;
}
continue;
}
if (num == 16)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement16 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement16, b);
a = requirement16;
}
roomCountEnabled = b.ReadBoolean();
a.RoomsEnabled = roomCountEnabled;
continue;
}
if (num == 17)
{
if ((object)a == null)
{
Sugar.Quests.Requirement requirement17 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement17, b);
a = requirement17;
}
System.Collections.Generic.List<Sugar.Quests.Requirement.Room> rooms = a.Rooms;
System.Collections.Generic.List<Sugar.Quests.Requirement.Room> result4 = rooms;
if (rooms == null)
{
rooms = new System.Collections.Generic.List<Sugar.Quests.Requirement.Room>();
}
num2 = b.FieldNumber;
do
{
System.Collections.Generic.List<Sugar.Quests.Requirement.Room> obj4 = rooms;
token = ProtoBuf.ProtoReader.StartSubItem(b);
Sugar.Quests.Requirement.Room room = Read((Sugar.Quests.Requirement.Room)null, b);
ProtoBuf.ProtoReader.EndSubItem(token, b);
obj4.Add(room);
}
while (b.TryReadFieldHeader(num2));
result4 = (object)result4 == (object)rooms ? null : rooms;
if (result4 != null)
{
a.Rooms = result4;
}
continue;
}
// Unknown field numbers are skipped, not rejected, so data from a sender with extra fields still
// reads. The object is still created first, so a message made only of unknown fields yields an
// instance.
if ((object)a == null)
{
Sugar.Quests.Requirement requirement18 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement18, b);
a = requirement18;
}
b.SkipField();
}
// An empty message still returns a new instance, never null.
if ((object)a == null)
{
Sugar.Quests.Requirement requirement19 = new Sugar.Quests.Requirement();
ProtoBuf.ProtoReader.NoteObject((object)requirement19, b);
a = requirement19;
}
return a;
}

/// <summary>
/// Item, Room, Quest and Task are written as nested messages inside the Requirement list fields. A
/// null string is omitted, and on read the property then keeps its prior value.
/// </summary>
private static void Write(Sugar.Quests.Requirement.Item a, ProtoBuf.ProtoWriter b)
{
if ((object)((object)a).GetType() != (object)typeof(Sugar.Quests.Requirement.Item))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Requirement.Item), ((object)a).GetType());
}
string name = a.Name;
if (name != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
ProtoBuf.ProtoWriter.WriteString(name, b);
}
}

/// <summary>
/// Returns a new Item for each list entry, because the list reader always passes null.
/// </summary>
private static Sugar.Quests.Requirement.Item Read(Sugar.Quests.Requirement.Item a, ProtoBuf.ProtoReader b)
{
int num;
while ((num = b.ReadFieldHeader()) > 0)
{
if (num == 1)
{
if ((object)a == null)
{
Sugar.Quests.Requirement.Item item = new Sugar.Quests.Requirement.Item();
ProtoBuf.ProtoReader.NoteObject((object)item, b);
a = item;
}
string text = b.ReadString();
if (text != null)
{
a.Name = text;
}
continue;
}
if ((object)a == null)
{
Sugar.Quests.Requirement.Item item2 = new Sugar.Quests.Requirement.Item();
ProtoBuf.ProtoReader.NoteObject((object)item2, b);
a = item2;
}
b.SkipField();
}
if ((object)a == null)
{
Sugar.Quests.Requirement.Item item3 = new Sugar.Quests.Requirement.Item();
ProtoBuf.ProtoReader.NoteObject((object)item3, b);
a = item3;
}
return a;
}

/// <summary>
/// Quest writes QuestId as field 1 and Type as field 2; either may be absent on the wire.
/// </summary>
private static void Write(Sugar.Quests.Requirement.Quest a, ProtoBuf.ProtoWriter b)
{
if ((object)((object)a).GetType() != (object)typeof(Sugar.Quests.Requirement.Quest))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Requirement.Quest), ((object)a).GetType());
}
string questId = a.QuestId;
if (questId != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
ProtoBuf.ProtoWriter.WriteString(questId, b);
}
string type = a.Type;
if (type != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
ProtoBuf.ProtoWriter.WriteString(type, b);
}
}

/// <summary>
/// Same pattern as the other readers: lazy creation, merge when a is given, unknown fields skipped.
/// </summary>
private static Sugar.Quests.Requirement.Quest Read(Sugar.Quests.Requirement.Quest a, ProtoBuf.ProtoReader b)
{
int num;
while ((num = b.ReadFieldHeader()) > 0)
{
string text;
if (num == 1)
{
if ((object)a == null)
{
Sugar.Quests.Requirement.Quest quest = new Sugar.Quests.Requirement.Quest();
ProtoBuf.ProtoReader.NoteObject((object)quest, b);
a = quest;
}
text = b.ReadString();
if (text != null)
{
a.QuestId = text;
}
continue;
}
if (num == 2)
{
if ((object)a == null)
{
Sugar.Quests.Requirement.Quest quest2 = new Sugar.Quests.Requirement.Quest();
ProtoBuf.ProtoReader.NoteObject((object)quest2, b);
a = quest2;
}
text = b.ReadString();
if (text != null)
{
a.Type = text;
}
continue;
}
if ((object)a == null)
{
Sugar.Quests.Requirement.Quest quest3 = new Sugar.Quests.Requirement.Quest();
ProtoBuf.ProtoReader.NoteObject((object)quest3, b);
a = quest3;
}
b.SkipField();
}
if ((object)a == null)
{
Sugar.Quests.Requirement.Quest quest4 = new Sugar.Quests.Requirement.Quest();
ProtoBuf.ProtoReader.NoteObject((object)quest4, b);
a = quest4;
}
return a;
}

private static void Write(Sugar.Quests.Requirement.Room a, ProtoBuf.ProtoWriter b)
{
if ((object)((object)a).GetType() != (object)typeof(Sugar.Quests.Requirement.Room))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Requirement.Room), ((object)a).GetType());
}
string name = a.Name;
if (name != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
ProtoBuf.ProtoWriter.WriteString(name, b);
}
}

private static Sugar.Quests.Requirement.Room Read(Sugar.Quests.Requirement.Room a, ProtoBuf.ProtoReader b)
{
int num;
while ((num = b.ReadFieldHeader()) > 0)
{
if (num == 1)
{
if ((object)a == null)
{
Sugar.Quests.Requirement.Room room = new Sugar.Quests.Requirement.Room();
ProtoBuf.ProtoReader.NoteObject((object)room, b);
a = room;
}
string text = b.ReadString();
if (text != null)
{
a.Name = text;
}
continue;
}
if ((object)a == null)
{
Sugar.Quests.Requirement.Room room2 = new Sugar.Quests.Requirement.Room();
ProtoBuf.ProtoReader.NoteObject((object)room2, b);
a = room2;
}
b.SkipField();
}
if ((object)a == null)
{
Sugar.Quests.Requirement.Room room3 = new Sugar.Quests.Requirement.Room();
ProtoBuf.ProtoReader.NoteObject((object)room3, b);
a = room3;
}
return a;
}

/// <summary>
/// Task writes TaskId as field 1 and GroupId as field 2, both as length-prefixed strings.
/// </summary>
private static void Write(Sugar.Quests.Requirement.Task a, ProtoBuf.ProtoWriter b)
{
if ((object)((object)a).GetType() != (object)typeof(Sugar.Quests.Requirement.Task))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Requirement.Task), ((object)a).GetType());
}
string taskId = a.TaskId;
if (taskId != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
ProtoBuf.ProtoWriter.WriteString(taskId, b);
}
string groupId = a.GroupId;
if (groupId != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
ProtoBuf.ProtoWriter.WriteString(groupId, b);
}
}

private static Sugar.Quests.Requirement.Task Read(Sugar.Quests.Requirement.Task a, ProtoBuf.ProtoReader b)
{
int num;
while ((num = b.ReadFieldHeader()) > 0)
{
string text;
if (num == 1)
{
if ((object)a == null)
{
Sugar.Quests.Requirement.Task task = new Sugar.Quests.Requirement.Task();
ProtoBuf.ProtoReader.NoteObject((object)task, b);
a = task;
}
text = b.ReadString();
if (text != null)
{
a.TaskId = text;
}
continue;
}
if (num == 2)
{
if ((object)a == null)
{
Sugar.Quests.Requirement.Task task2 = new Sugar.Quests.Requirement.Task();
ProtoBuf.ProtoReader.NoteObject((object)task2, b);
a = task2;
}
text = b.ReadString();
if (text != null)
{
a.GroupId = text;
}
continue;
}
if ((object)a == null)
{
Sugar.Quests.Requirement.Task task3 = new Sugar.Quests.Requirement.Task();
ProtoBuf.ProtoReader.NoteObject((object)task3, b);
a = task3;
}
b.SkipField();
}
if ((object)a == null)
{
Sugar.Quests.Requirement.Task task4 = new Sugar.Quests.Requirement.Task();
ProtoBuf.ProtoReader.NoteObject((object)task4, b);
a = task4;
}
return a;
}

/// <summary>
/// Writes a Reward. Fields 1–3 and 5–14 are nested Chance messages written with the same start/end
/// token pairing; the other fields are scalars. The numbers are not grouped by kind: 4 (an int)
/// sits between the experience and item chances, so new fields must take unused numbers, not fill
/// in by type.
/// </summary>
private static void Write(Sugar.Quests.Reward a, ProtoBuf.ProtoWriter b)
{
if ((object)((object)a).GetType() != (object)typeof(Sugar.Quests.Reward))
{
ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Sugar.Quests.Reward), ((object)a).GetType());
}
// A null Chance is omitted entirely. On read, the slot then keeps whatever the target Reward
// already holds.
Sugar.Quests.Reward.Chance experience = a.Experience1;
ProtoBuf.SubItemToken val;
if ((object)experience != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)experience, b);
Write(experience, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
Sugar.Quests.Reward.Chance experience2 = a.Experience2;
if ((object)experience2 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)experience2, b);
Write(experience2, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
Sugar.Quests.Reward.Chance experience3 = a.Experience3;
if ((object)experience3 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)experience3, b);
Write(experience3, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
// A zero probability is not written, so zero and absent read back the same.
int treasureProbability = a.TreasureProbability;
if (treasureProbability != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteInt32(treasureProbability, b);
}
Sugar.Quests.Reward.Chance item = a.Item1;
if ((object)item != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)item, b);
Write(item, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
Sugar.Quests.Reward.Chance item2 = a.Item2;
if ((object)item2 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)item2, b);
Write(item2, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
Sugar.Quests.Reward.Chance item3 = a.Item3;
if ((object)item3 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)item3, b);
Write(item3, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
Sugar.Quests.Reward.Chance item4 = a.Item4;
if ((object)item4 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)item4, b);
Write(item4, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
Sugar.Quests.Reward.Chance standard = a.Standard1;
if ((object)standard != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)standard, b);
Write(standard, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
Sugar.Quests.Reward.Chance standard2 = a.Standard2;
if ((object)standard2 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)standard2, b);
Write(standard2, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
Sugar.Quests.Reward.Chance standard3 = a.Standard3;
if ((object)standard3 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)standard3, b);
Write(standard3, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
Sugar.Quests.Reward.Chance premium = a.Premium1;
if ((object)premium != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)premium, b);
Write(premium, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
Sugar.Quests.Reward.Chance premium2 = a.Premium2;
if ((object)premium2 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)premium2, b);
Write(premium2, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
Sugar.Quests.Reward.Chance premium3 = a.Premium3;
if ((object)premium3 != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.String, b);
val = ProtoBuf.ProtoWriter.StartSubItem((object)premium3, b);
Write(premium3, b);
ProtoBuf.ProtoWriter.EndSubItem(val, b);
}
// The display values follow the same rule: a value of 0 produces no bytes.
int goldDisplay = a.GoldDisplay;
if (goldDisplay != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteInt32(goldDisplay, b);
}
int premiumDisplay = a.PremiumDisplay;
if (premiumDisplay != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteInt32(premiumDisplay, b);
}
int treasureDisplay = a.TreasureDisplay;
if (treasureDisplay != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteInt32(treasureDisplay, b);
}
int xPDisplay = a.XPDisplay;
if (xPDisplay != 0)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(18, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteInt32(xPDisplay, b);
}
// Only a true MysteryDisplay is written; false is left implicit.
bool mysteryDisplay = a.MysteryDisplay;
if (mysteryDisplay)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(19, ProtoBuf.WireType.Variant, b);
ProtoBuf.ProtoWriter.WriteBoolean(mysteryDisplay, b);
}
// Field 20 is the only plain string on Reward; a null value is omitted, while an empty one is
// still written.
string treasureDisplayText = a.TreasureDisplayText;
if (treasureDisplayText != null)
{
ProtoBuf.ProtoWriter.WriteFieldHeader(20, ProtoBuf.WireType.String, b);
ProtoBuf.ProtoWriter.WriteString(treasureDisplayText, b);
}
}
}
