/*
 * Provides byte array helpers that detect archives by their leading signature bytes and compress
 * or decompress data as GZip or Zip. Detection compares the first bytes with fixed headers. GZip
 * uses the framework GZipStream, while Zip goes through ZipWrapper and stores the data as one
 * entry under a fixed name, which decompression looks up again.
 */
using System.IO;
using System.IO.Compression;
using Jalmevo.Zip;
using Jalmevo.Zip.Interfaces;

namespace Jalmevo.Shared.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Файл - архив GZip (GZipStream) определяется по заголовку 1f,8b
        /// </summary>
        private static readonly byte[] HeaderGZipBytes = new byte[] { 0x1f, 0x8b };

        /// <summary>
        /// Файл - архив Zip (ZipLib) определяется по заголовку
        /// http://en.wikipedia.org/wiki/List_of_file_signatures
        /// </summary>
        private static readonly byte[] HeaderZipBytes = new byte[] { 0x50, 0x4b, 0x03, 0x04 };

        /// <summary>
        /// Файл - архив Rar(WinRAR) определяется по заголовку
        /// </summary>
        private static readonly byte[] HeaderRarBytes = new byte[] { 0x52, 0x61, 0x72, 0x21, 0x1a, 0x07, 0x00 };

        /// <summary>
        /// Compression and decompression must agree on this entry name; Zip data lacking an entry
        /// with this name decompresses to null.
        /// </summary>
        private const string DefaultZipFileEntryName = "file";

        /// <summary>
        /// Проверка массива байт на архив GZip по магическому числу
        /// </summary>
        public static bool IsGZipped(this byte[] array)
        {
            // Beyond the two header bytes, the array must be longer than two bytes with a non-zero
            // third byte, so a bare two-byte header is not treated as GZip.
            return CheckMagicNumber(array, HeaderGZipBytes) && array.Length > 2 && array[2] != 0;
        }

        /// <summary>
        /// Проверка массива байт на архив Zip по магическому числу
        /// </summary>
        public static bool IsZipped(this byte[] array)
        {
            return CheckMagicNumber(array, HeaderZipBytes);
        }

        /// <summary>
        /// Проверка массива байт на архив Rar по магическому числу
        /// </summary>
        public static bool IsRarArchive(this byte[] array)
        {
            return CheckMagicNumber(array, HeaderRarBytes);
        }

        /// <summary>
        /// Проверка массива байт на архив по магическому числу
        /// </summary>
        public static bool IsArchive(this byte[] array)
        {
            // True for any of the three signatures; BaseDALC.ShouldCompress uses this to leave
            // archived data uncompressed.
            return IsGZipped(array) || IsRarArchive(array) || IsZipped(array);
        }

        public static bool CheckMagicNumber(byte[] array, byte[] number)
        {
            // Null arrays and arrays shorter than the signature return false instead of throwing;
            // an empty signature matches any non-null array.
            if (array == null || array.Length < number.Length)
            {
                return false;
            }

            for (int i = 0; i < number.Length; i++)
            {
                if (array[i] != number[i])
                {
                    return false;
                }
            }

            return true;
        }

        public static byte[] CompressGZip(this byte[] array)
        {
            using (var stream = new MemoryStream())
            {
                using (var zip = new GZipStream(stream, CompressionMode.Compress))
                {
                    zip.Write(array, 0, array.Length);
                    // Closing the GZip stream before reading the buffer writes its final block and
                    // footer; MemoryStream.ToArray still works after the stream is closed.
                    zip.Close();

                    return stream.ToArray();
                }
            }
        }

        public static byte[] CompressZip(this byte[] array)
        {
            using (IZipFile zip = ZipWrapper.F.Create())
            {
                // Favors speed over output size.
                zip.CompressionLevel = Zip.CompressionLevel.BestSpeed;
                zip.AddFile(DefaultZipFileEntryName, array);
                return zip.SaveToBytes();
            }
        }

        public static byte[] DecompressGZip(this byte[] array)
        {
            using (var input = new MemoryStream(array))
            {
                using (var output = new MemoryStream())
                {
                    using (var zip = new GZipStream(input, CompressionMode.Decompress))
                    {
                        // A null input throws from the MemoryStream constructor, and non-GZip data
                        // makes GZipStream throw while reading.
                        zip.CopyTo(output);
                        zip.Close();

                        return output.ToArray();
                    }
                }
            }
        }

        public static byte[] DecompressZip(this byte[] array)
        {
            using (IZipFile zip = ZipWrapper.F.Create(array))
            {
              IZipItem item = zip[DefaultZipFileEntryName];
              return item == null ? null : item.ExtractToBytes();
            }
        }
    }
}
