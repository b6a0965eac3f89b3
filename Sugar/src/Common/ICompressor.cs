/*
 * Compresses and decompresses byte arrays, so Decompress takes Compress output.
 */
using UnityEngine;

namespace Sugar.Common
{
    public interface ICompressor
    {
        byte[] Compress(byte[] rawBytes);
        byte[] Decompress(byte[] compressedBytes);
    }
}
