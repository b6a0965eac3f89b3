/*
 * Serializes objects with protobuf-net. Objects load from Unity resources or file paths, plain or
 * encrypted, and save to a directory plus file name. Objects also round-trip through byte arrays
 * or streams, and SerializeProtoObject returns a MemoryStream.
 */
using ProtoBuf;
using System.IO;
using UnityEngine;

namespace Sugar.Packages
{
    public interface IProtoSerializerService
    {
        T LoadObjectFromResources<T>(string resourcePath);
        T LoadObjectFromEncryptedResources<T>(string resourcePath);
        T LoadObjectFromPath<T>(string path);
        T LoadObjectFromEncryptedPath<T>(string encryptedFilePath);
        void SaveObjectToEncryptedPath<T>(string objPath, string fileName, T serializedObject);
        void SaveObjectToPath<T>(string objPath, string fileName, T serializedObject);
        byte[] SerializeProtoObjectToBytes<T>(T obj);
        T DeserializeProtoObject<T>(byte[] bytes);
        MemoryStream SerializeProtoObject<T>(T obj);
        T DeserializeProtoObject<T>(Stream stream);
    }
}
