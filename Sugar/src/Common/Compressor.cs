using System.IO;
using System.IO.Compression;

namespace Sugar.Common
{
    /// <summary>
    /// GZip compression of whole byte arrays.
    /// </summary>
    public class Compressor : ICompressor
    {
        public byte[] Compress(byte[] rawBytes)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(rawBytes, 0, rawBytes.Length);
                }
                return output.ToArray();
            }
        }

        public byte[] Decompress(byte[] compressedBytes)
        {
            using (var gzip = new GZipStream(new MemoryStream(compressedBytes), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
