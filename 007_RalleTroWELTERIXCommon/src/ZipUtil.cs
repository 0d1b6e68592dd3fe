/*
 * GZip-compresses a string or byte array into a byte array and reverses it; every method returns
 * null for null input. The string pair relies on the StreamWriter and StreamReader defaults, so
 * UnZip reverses the string Zip, and UnZipToBytes reverses the byte Zip.
 */
namespace RalleTro.WELTERIX.Common
{
    using System.IO;
    using System.IO.Compression;
    using System.Linq;

    public static class ZipUtil
    {
        public static byte[] Zip(string data)
        {
            if (data == null)
            {
                return null;
            }

            // The writer and the GZipStream must both be disposed before ToArray, because
            // disposing flushes the writer and writes the gzip footer. ToArray still works even
            // though the GZipStream has closed the MemoryStream by then.
            using (MemoryStream stream = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(stream, CompressionMode.Compress))
                {
                    using (StreamWriter writer = new StreamWriter(zip))
                    {
                        writer.Write(data);
                    }
                }

                return stream.ToArray();
            }
        }

        public static byte[] Zip(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            using (var stream = new MemoryStream())
            {
                using (var zip = new GZipStream(stream, CompressionMode.Compress))
                {
                    using (var writer = new BinaryWriter(zip))
                    {
                        // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix,
                        // so decompressing gives back the same array.
                        writer.Write(data);
                    }
                }

                return stream.ToArray();
            }
        }

        public static string UnZip(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream(data))
            {
                using (GZipStream zip = new GZipStream(stream, CompressionMode.Decompress))
                {
                    using (StreamReader reader = new StreamReader(zip))
                    {
                        // StreamReader honours a byte-order mark and otherwise reads UTF-8, which
                        // matches the StreamWriter default of UTF-8 with no mark.
                        return reader.ReadToEnd();
                    }
                }
            }
        }

        public static byte[] UnZipToBytes(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream(data))
            {
                using (var zip = new GZipStream(stream, CompressionMode.Decompress))
                {
                    // Returning from inside the usings disposes both streams only after the bytes
                    // have been read.
                    return StreamUtil.ReadAllBytes(zip);
                }
            }
        }
    }
}
