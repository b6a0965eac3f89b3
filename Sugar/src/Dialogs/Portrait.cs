/*
 * Protobuf-serialized portrait record; the ProtoMember numbers are wire tags, so changing them
 * breaks reading saved data.
 */
using ProtoBuf;
using Sugar.Common;

namespace Sugar.Dialogs
{
    [ProtoContract]
    public class Portrait
    {
        [ProtoMember( 1 )]
        public string Name { get; set; }
        
        [ProtoMember( 2 )]
        public File File { get; set; }
        
        [ProtoMember( 3 )]
        public int Offset { get; set; }
    }
}
