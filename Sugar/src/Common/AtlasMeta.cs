/*
 * Defines protobuf-net contracts for atlas data: AtlasData holds one AtlasMeta and an array of
 * Frame entries, each pairing a filename with an AtlasRect. The ProtoMember numbers are the wire
 * field tags, so renumbering them stops previously serialized data from reading back into the same
 * properties.
 */
using ProtoBuf;

namespace Sugar.Common
{
    [ProtoContract]
    public class AtlasMeta
    {
        [ProtoMember(1)]
        public string version { get; set; }

        [ProtoMember(2)]
        public string format { get; set; }

        [ProtoMember(3)]
        public string image { get; set; }

    }


    [ProtoContract]
    public class Frame
    {
        [ProtoMember(1)]
        public string filename { get; set; }


        [ProtoMember(2)]
        public AtlasRect frame { get; set; }
    }


    [ProtoContract]
    public class AtlasData
    {
        [ProtoMember(1)]
        public AtlasMeta meta { get; set; }

        /// <summary>
        /// Each Frame here is serialized as repeated field 2 of AtlasData.
        /// </summary>
        [ProtoMember(2)]
        public Frame[] frames { get; set; }

    }
    
    [ProtoContract]
    public class AtlasRect
    {
        [ProtoMember(1)]
        public int x { get; set; }
        [ProtoMember(2)]
        public int y { get; set; }
        [ProtoMember(3)]
        public int w { get; set; }
        [ProtoMember(4)]
        public int h { get; set; }
    }
}
