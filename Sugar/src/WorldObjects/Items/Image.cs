/*
 * Protobuf contract for one sprite image: file, facing, state, frame, display time, position and
 * stacking flag. The member numbers fix the wire tags, so changing them breaks stored data.
 */
using ProtoBuf;
using Sugar.Common;


namespace Sugar.WorldObjects.Items {
  [ProtoContract]
  public class Image {
    [ProtoMember(1)]
    public File File { get; set; }

    [ProtoMember(2)]
    public string Facing { get; set; }

    [ProtoMember(3)]
    public string FileId { get; set; }

    [ProtoMember(4)]
    public int Frame { get; set; }

    [ProtoMember(5)]
    public int DisplayTime { get; set; }

    [ProtoMember(6)]
    public string State { get; set; }

    [ProtoMember(7)]
    public SimpleVector3 Position { get; set; }

    [ProtoMember(8)]
    public bool Stackable { get; set; }
  }
}
