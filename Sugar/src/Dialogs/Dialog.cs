/*
 * Serializable dialog data for protobuf-net. A Dialog is a name plus an ordered list of Message
 * entries, and each Message carries its text, speaker portrait and name, on-screen placement and
 * size, font size and display flags. The ProtoMember numbers are the wire tags, so renumbering or
 * reusing one breaks reading data written earlier, and enums travel as their integer values.
 */
using Sugar.Common;
using ProtoBuf;
using System.Collections.Generic;

namespace Sugar.Dialogs
{
    /// <summary>
    /// Encapsulates NPC dialog. Content can be localized or not.
    ///
    /// Content can be Asset Fed.
    /// </summary>
    [ProtoContract]
    public class Dialog
    {
        [ProtoMember( 1 )]
        public string Name { get; set; }

        /// <summary>
        /// Messages keep their list order when serialized. Nothing here creates the list, so it can
        /// be null on a new Dialog.
        /// </summary>
        [ProtoMember( 2 )]
        public List<Message> Messages { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// NotSet is value 0, so a Message whose orientation was never assigned reads as NotSet.
        /// </summary>
        [ProtoContract]
        public enum SpeakerOrientation
        {
            NotSet,
            Left,
            Right,
            Center
        }

        [ProtoContract]
        public enum VerticalAlignment
        {
            Top,
            Middle,
            Bottom,
            // The serializer's name for the middle row (wire 1).
            Center = Middle
        }

        /// <summary>
        /// Center is value 1 here, the same number VerticalAlignment gives its middle row.
        /// </summary>
        [ProtoContract]
        public enum HorizontalAlignment
        {
            Left,
            Center,
            Right
        }

        [ProtoContract]
        public class Message
        {
            [ProtoMember( 1 )]
            public string Id { get; set; }

            [ProtoMember( 2 )]
            public string Title { get; set; }

            [ProtoMember( 3 )]
            public string PortraitFileId { get; set; }

            [ProtoMember( 4 )]
            public SpeakerOrientation SpeakerOrientation { get; set; }

            [ProtoMember( 5 )]
            public string Body { get; set; }

            [ProtoMember( 6 )]
            public string Response { get; set; }

            [ProtoMember( 7 )]
            public VerticalAlignment VerticalAlignment { get; set; }

            [ProtoMember( 8 )]
            public HorizontalAlignment HorizontalAlignment { get; set; }

            /// <summary>
            /// X, Y, Height and Width are unchecked integers that are 0 when absent from the data.
            /// </summary>
            [ProtoMember( 9 )]
            public int X { get; set; }

            [ProtoMember( 10 )]
            public int Y { get; set; }

            [ProtoMember( 11 )]
            public int Height { get; set; }

            [ProtoMember( 12 )]
            public int Width { get; set; }

            [ProtoMember( 13 )]
            public string SpeakerName { get; set; }

            [ProtoMember( 14 )]
            public string VariantName { get; set; }

            [ProtoMember( 15 )]
            public bool Mask { get; set; }

            [ProtoMember( 16 )]
            public int FontSize { get; set; }

            [ProtoMember( 17 )]
            public bool ContinueButton { get; set; }
        }
    }
}
