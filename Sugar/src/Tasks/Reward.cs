/*
 * Carries the amounts granted when a task completes, as five integer protobuf fields; because
 * ImplicitFields is None, only the members tagged with ProtoMember are serialized.
 */
using ProtoBuf;

namespace Sugar.Tasks
{
[ProtoContract(ImplicitFields = ImplicitFields.None)]
public class Reward
{
    [ProtoMember(1)]
    public int Prestige { get; set; }

    [ProtoMember(2)]
    public int Premium { get; set; }

    [ProtoMember(3)]
    public int Standard { get; set; }

    [ProtoMember(4)]
    public int XP { get; set; }
    
    [ProtoMember(5)]
    public int Wood { get; set; }

    public Reward() { }

    public override string ToString()
    {
        return string.Format("[Reward: Prestige={0}, Premium={1}, Standard={2}, XP={3}]",
            Prestige, Premium, Standard, XP);
    }
}
}
