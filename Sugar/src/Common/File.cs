/*
 * Protocol-buffer message for a named file whose Data holds a base64 string. DataBytes decodes it
 * once and caches the bytes, while GetData decodes afresh on every call.
 */
using ProtoBuf;
using System;

namespace Sugar.Common {
	
	[ProtoContract]
	public class File {
		
		string data;
		byte[] dataBytes;
		
		[ProtoMember(1)]
		public string Id { get; set; }
		
		[ProtoMember(2)]
		public string _id { get; set; }
		
		[ProtoMember(3)]
		public string ContentType { get; set; }
		
		[ProtoMember(4)]
		public string Data { get { return data; } set { data = value; SetDataBytes(); } }

		[ProtoMember(5)]
		public string Encoding { get; set; }

		[ProtoMember(6)]
		public string Name { get; set; }

		[ProtoMember(7)]
		public string Type { get; set; }

		public byte[] DataBytes { 
			get {
				SetDataBytes();
				return dataBytes;
			}
		}
		

		void SetDataBytes() {
			if (dataBytes == null) { 
				// Convert.FromBase64String throws FormatException on malformed input and
				// ArgumentNullException when Data is null.
				dataBytes = Convert.FromBase64String(Data);
			}
		}


		public byte[] GetData() {
			return Convert.FromBase64String(Data);
		}
	}
}
