/*
 * Wraps one task identifier as protobuf field 1; TaskData.Next holds a list of these.
 */
using ProtoBuf;

namespace Sugar.Tasks
{
[ProtoContract(ImplicitFields = ImplicitFields.None)]
public class NextTask
{
    [ProtoMember(1)]
    public string TaskId { get; set; }

    public NextTask() { }

    public override string ToString()
    {
        return string.Format("[NextTask: TaskId={0}]", TaskId);
    }
}
}
