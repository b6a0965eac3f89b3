/*
 * Protobuf contract for a font record. Fields are matched by the numbers 1 to 5, so renumbering
 * them breaks data that was already serialized.
 */
using System;
using ProtoBuf;

namespace Sugar.UI {
    [ProtoContract]
    public class Font {
        [ProtoMember(1)]
        public String Name { get; set; }

        [ProtoMember(2)]
        public String FileId { get; set; }

        [ProtoMember(3)]
        public String Version { get; set; }

        [ProtoMember(4)]
        public String FontData { get; set; }

        [ProtoMember(5)]
        public String TextureData { get; set; }
    }
}
