/*
 * One protobuf-serialized reward day, holding a currency name, an amount and an image.
 */
using ProtoBuf;
using Protobuf = ProtoBuf;
using UnityEngine;

namespace Sugar.Balancing
{
    [ProtoContract(ImplicitFields = ImplicitFields.None)]
    public class Day
    {
        [ProtoMember(1)]
        public string Currency { get; set; }

        [ProtoMember(2)]
        public int Amount { get; set; }

        [ProtoMember(3)]
        public string Image { get; set; }

        public int GetNumber()
        {
            var database = Application.SystemServices.Repositories.Balancing;
            // Day overrides no Equals, so IndexOf matches by reference: only the instance in the
            // loaded config list finds its 0-based index, and any other gives -1.
            var dayNumber = database.DailyConfig.Days.IndexOf(this);
            
            return dayNumber;
        }
    }
}
