/*
 * Turns objects into protobuf bytes and back through one shared serializer, reading from Unity
 * resources, files or streams and writing to files. The encrypted variants pass the serialized
 * bytes through EncryptBinary, which yields text saved with WriteAllText. Reading them back goes
 * through DecryptBinary and then the byte-array DeserializeProtoObject overload. Save methods
 * create the target directory when needed, and an empty directory argument writes fileName as
 * given.
 */
using UnityEngine;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;
using Sugar.Common;
using Sugar.Packages;
using File = System.IO.File;

namespace Sugar.Serializer
{
	public class ProtoSerializerService : IProtoSerializerService
	{
		/// <summary>
		/// Serializer instance used by every method here; it is created once in the constructor.
		/// </summary>
		private readonly ProtoSerializer m_serializer;

        public ProtoSerializerService()
        {
            m_serializer = new ProtoSerializer();
        }

		public T LoadObjectFromResources<T>(string resourcePath)
		{
			var textAsset = Resources.Load(resourcePath,typeof(TextAsset)) as TextAsset;
			// A missing asset, or one that is not a TextAsset, becomes null through the as cast,
			// so the caller gets default(T) instead of an exception.
			if (textAsset == null) return default(T);
			return DeserializeProtoObject<T>(textAsset.bytes);

		}

		public T LoadObjectFromEncryptedResources<T>(string resourcePath)
		{
			var textAsset = Resources.Load(resourcePath, typeof(TextAsset)) as TextAsset;
			if (textAsset == null)
				return default(T);
			// The asset is read as text rather than bytes, matching the string that
			// SaveObjectToEncryptedPath writes.
			return this.DeserializeProtoObject<T>(textAsset.text.DecryptBinary(Auth.EncryptionKey,Auth.EncryptionIV));
		}

		public T LoadObjectFromPath<T>(string path)
		{
			// Checked first because FileMode.Open throws on a missing file.
			if (!File.Exists(path)) return default(T);

            using (FileStream file = new FileStream(path, FileMode.Open))
		    {
		        return (T)this.m_serializer.Deserialize(file, null, typeof(T));
		    }
		}

		public T LoadObjectFromEncryptedPath<T>(string encryptedFilePath)
		{
		    using (StreamReader reader = File.OpenText(encryptedFilePath))
		    {
		        return this.DeserializeProtoObject<T>(reader.ReadToEnd().DecryptBinary(Auth.EncryptionKey, Auth.EncryptionIV));

		    }
		}

        public void SaveObjectToEncryptedPath<T>(string objPath, string fileName, T serializedObject)
        {
            if (string.IsNullOrEmpty(objPath))
            {
                // With no directory, fileName is resolved against the process's current directory.
                File.WriteAllText(fileName, SerializeProtoObjectToBytes(serializedObject).EncryptBinary(Auth.EncryptionKey,Auth.EncryptionIV));
                return;
            }
            if (!Directory.Exists(objPath))
            {
                Directory.CreateDirectory(objPath);
            }
            File.WriteAllText(Path.Combine(objPath, fileName), SerializeProtoObjectToBytes(serializedObject).EncryptBinary(Auth.EncryptionKey, Auth.EncryptionIV));
        }

		public void SaveObjectToPath<T>(string objPath, string fileName, T serializedObject)
		{
            if (string.IsNullOrEmpty(objPath))
            {
				// FileMode.Create truncates an existing file, so the old contents are replaced
				// rather than partly overwritten.
				using (FileStream file = new FileStream(fileName, FileMode.Create))
					this.m_serializer.Serialize(file, serializedObject);
				return;
            }
            if (!Directory.Exists(objPath))
			{
				Directory.CreateDirectory(objPath);
			}
			using (FileStream file = new FileStream(Path.Combine(objPath, fileName), FileMode.Create))
				this.m_serializer.Serialize(file, serializedObject);

        }

		public byte[] SerializeProtoObjectToBytes<T>(T obj)
		{
		    using (var ms = new MemoryStream())
		    {
                this.m_serializer.Serialize(ms, obj);
		        // ToArray copies the whole buffer whatever the stream position is.
		        return ms.ToArray();
		    }
		}

		public T DeserializeProtoObject<T> (byte[] bytes)
		{
		    using (var mem = new MemoryStream(bytes))
		    {
		        return (T)this.m_serializer.Deserialize(mem, null, typeof(T));
		    }
		}
        public MemoryStream SerializeProtoObject<T>(T obj)
        {
            MemoryStream stream = new MemoryStream();
            m_serializer.Serialize(stream, obj);
            // The stream comes back with its position after the written data, so a reader must set
            // Position to 0 first; disposal is left to the caller.
            return stream;
        }
        public T DeserializeProtoObject<T>(Stream stream)
        {
            // Reads from the stream's current position and does not dispose the stream.
            return (T)m_serializer.Deserialize(stream, null, typeof(T));
        }
	}
}
