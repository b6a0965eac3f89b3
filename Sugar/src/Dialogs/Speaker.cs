/*
 * Protobuf-serialized speaker holding a list of named variants, each carrying a portrait file id.
 * The nested class numbers its tags separately, and renumbering either class breaks stored data.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Sugar.Dialogs
{
    [ProtoContract]
    public class Speaker
    {
        [ProtoMember( 1 )]
        public string Name { get; set; }

        [ProtoMember( 2 )]
        public List<Variant> Variants { get; set; }
        
        [ProtoContract]
        public class Variant
        {
            [ProtoMember( 1 )]
            public string Name { get; set; }
        
            [ProtoMember( 2 )]
            public string PortraitFileId { get; set; }
        }
    }
}
