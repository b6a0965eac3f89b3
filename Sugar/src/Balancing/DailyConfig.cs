/*
 * Protobuf-serialized reward schedule; DailyRewardsManager reads InitialDelay and Cooldown as
 * minutes, and Days as the 0-based repeating reward cycle.
 */
using System.Collections.Generic;
using ProtoBuf;
using Protobuf = ProtoBuf;

namespace Sugar.Balancing
{
    [ProtoContract(ImplicitFields=ImplicitFields.None)]
    public class DailyConfig
    {
        [ProtoMember(1)]
        public int InitialDelay { get; set; }

        [ProtoMember(2)]
        public int Cooldown { get; set; }

        [ProtoMember(3)]
        public List<Day> Days { get; set; }
    }
}
