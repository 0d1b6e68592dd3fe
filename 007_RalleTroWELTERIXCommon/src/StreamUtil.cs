/*
 * Copies a stream from its current position to its end into a new byte array; the source stream
 * stays open.
 */
namespace RalleTro.WELTERIX.Common
{
    using System.IO;

    public static class StreamUtil
    {
        public static byte[] ReadAllBytes(Stream stream)
        {
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
