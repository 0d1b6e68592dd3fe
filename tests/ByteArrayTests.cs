/*
 * Tests the byte-array extensions for gzip and zip round trips and archive detection. A BaseDALC
 * subclass exposes both TransformBody overloads, so the tests can check when a body is stored
 * compressed and when it is stored raw.
 */
using System.Text;
using Jalmevo.Shared.ConnectionScope;
using Jalmevo.Shared.Enums;
using Jalmevo.Shared.Extensions;
using Xunit;

namespace Tests
{
    public class ByteArrayTests
    {
        /// <summary>
        /// 'я' takes two bytes in UTF-8, so Data is 200 bytes long.
        /// </summary>
        private static readonly byte[] Data = Encoding.UTF8.GetBytes(new string('я', 100));

        /// <summary>
        /// StorageMethod lets a test switch the default storage method between calls. Write and
        /// Read reach the writing and reading overloads of TransformBody.
        /// </summary>
        private class BodyDALC : BaseDALC
        {
            public BodyStorageMethod StorageMethod = BodyStorageMethod.CompressedGzip;

            protected override BodyStorageMethod DefaultBodyStorageMethod
            {
                get { return StorageMethod; }
            }

            public byte[] Write(byte[] body, out BodyStorageMethod method)
            {
                return TransformBody(body, out method);
            }

            public byte[] Read(byte[] body, BodyStorageMethod method)
            {
                return TransformBody(body, method);
            }
        }

        [Fact]
        public void CompressesAndRecognisesArchives()
        {
            Assert.Equal(Data, Data.CompressGZip().DecompressGZip());
            Assert.Equal(Data, Data.CompressZip().DecompressZip());
            Assert.True(Data.CompressGZip().IsGZipped());
            Assert.True(Data.CompressZip().IsZipped());
            // An eight-byte header with no body after it must still be recognised by IsRarArchive.
            Assert.True(new byte[] { 0x52, 0x61, 0x72, 0x21, 0x1a, 0x07, 0x00, 0x01 }.IsRarArchive());
            Assert.True(Data.CompressGZip().IsArchive() && Data.CompressZip().IsArchive());
            Assert.False(Data.IsGZipped() || Data.IsZipped() || Data.IsRarArchive() || Data.IsArchive());
            // A short three-byte array must not be taken for a gzip stream.
            Assert.False(new byte[] { 0x1f, 0x8b, 0x00 }.IsGZipped());
        }

        [Fact]
        public void DalcCompressesOnlyLongPlainBodies()
        {
            // The threshold is 199, one below the 200 bytes of Data, so the body is long enough to
            // be compressed.
            using (var dalc = new BodyDALC { UseCompression = true, MinNonCompressedDatalength = Data.Length - 1 })
            {
                BodyStorageMethod method;
                var stored = dalc.Write(Data, out method);
                Assert.Equal(BodyStorageMethod.CompressedGzip, method);
                Assert.Equal(Data, dalc.Read(stored, method));

                dalc.StorageMethod = BodyStorageMethod.CompressedZip;
                stored = dalc.Write(Data, out method);
                Assert.Equal(BodyStorageMethod.CompressedZip, method);
                Assert.Equal(Data, dalc.Read(stored, method));

                // Bytes that are already compressed come back as the same array marked Raw, so an
                // archive is never compressed a second time. Reading with Raw also returns the
                // array untouched.
                Assert.Same(stored, dalc.Write(stored, out method));
                Assert.Equal(BodyStorageMethod.Raw, method);
                Assert.Same(stored, dalc.Read(stored, BodyStorageMethod.Raw));

                // A threshold equal to the length (200) stores Data raw, so a body must be longer
                // than the threshold to be compressed.
                dalc.MinNonCompressedDatalength = Data.Length;
                Assert.Same(Data, dalc.Write(Data, out method));
                Assert.Equal(BodyStorageMethod.Raw, method);

                // The threshold of 0 would allow compression, but UseCompression false turns it
                // off and wins.
                dalc.MinNonCompressedDatalength = 0;
                dalc.UseCompression = false;
                Assert.Same(Data, dalc.Write(Data, out method));
                Assert.Equal(BodyStorageMethod.Raw, method);
            }
        }
    }
}
