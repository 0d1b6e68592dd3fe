using System.IO;
using System.Linq;
using System.Text;
using Jalmevo.Zip;
using Xunit;

namespace Tests
{
    public class ZipFacadeTests
    {
        [Fact]
        public void CreatesReadsAndExtractsArchive()
        {
            byte[] archive;
            using (var zip = ZipWrapper.F.Create())
            {
                zip.AddFile("поток.bin", new MemoryStream(new byte[] { 1, 2, 3 }));
                zip.AddFile("строка.txt", "Итого к уплате");
                zip.AddFile("bytes.bin", new byte[] { 4, 5 });
                var saved = new MemoryStream();
                zip.Save(saved);
                // The saved bytes are kept so that each later block reopens the same archive.
                archive = saved.ToArray();
            }
            Assert.True(ZipWrapper.F.IsZipFile(archive));
            // Decoding the raw archive with code page 866 and finding the Cyrillic name checks
            // that entry names are stored in that encoding.
            Assert.Contains("строка.txt", Encoding.GetEncoding(866).GetString(archive));

            using (var zip = ZipWrapper.F.Create(archive))
            {
                // Entries must come back in insertion order, one from each AddFile overload:
                // stream, string and byte array.
                Assert.Equal(new[] { "поток.bin", "строка.txt", "bytes.bin" }, zip.Select(item => item.FileName));
                // The text entry is decoded with Encoding.Default, so it matches only if string
                // content is stored in that encoding.
                Assert.Equal("Итого к уплате", new StreamReader(new MemoryStream(zip["строка.txt"].ExtractToBytes()), Encoding.Default).ReadToEnd());
            }

            using (var zip = ZipWrapper.F.Create(new MemoryStream(archive)))
            {
                Assert.True(zip.ContainsItem("bytes.bin"));
                zip.RemoveFile("bytes.bin");
                Assert.False(zip.ContainsItem("bytes.bin"));
                // A missing name gives null from the indexer rather than an exception.
                Assert.Null(zip["bytes.bin"]);
                Assert.Equal(2, zip.Count);

                // A random folder under the temp path keeps runs from colliding, and it is deleted
                // recursively after the checks.
                var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                zip.ExtractTo(dir);
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(dir, "поток.bin")));
                // The removed entry must not be extracted.
                Assert.False(File.Exists(Path.Combine(dir, "bytes.bin")));
                Directory.Delete(dir, true);
            }
        }
    }
}
