/*
 * Protobuf-serializable copy of a Unity Vector3 that converts both ways by copying x, y and z;
 * members 1 to 3 are the wire field numbers.
 */
using ProtoBuf;
using UnityEngine;
using Protobuf = ProtoBuf;

namespace Sugar.Common
{
    [ProtoContract]
    public class SimpleVector3
    {
        [ProtoMember(1)]
        public float X { get; set; }

        [ProtoMember(2)]
        public float Y { get; set; }

        [ProtoMember(3)]
        public float Z { get; set; }

        /// <summary>
        /// Lets the serializer create an empty instance before setting fields; all components start
        /// at 0.
        /// </summary>
        public SimpleVector3()
        {

        }

        public SimpleVector3(float x, float y, float z)
        {
            X = x; Y = y; Z = z;
        }

        public SimpleVector3(Vector3 vector)
        {
            X = vector.x; Y = vector.y; Z = vector.z;
        }

        public Vector3 ToVector3()
        {
            return new Vector3(X, Y, Z);
        }

        public override string ToString()
        {
            return "[" + X + " " + Y + " " + Z + "]";
        }
    }
}
