/*
 * Runs whole files through DocumentConverter.ConvertToDirectory, which detects the format, writes
 * the result into the given directory and reports success along with the written path. The cases
 * cover a VAT return and controlled deals converted to PDF, a reject notice converted to HTML from
 * two encodings, an unknown format, and the progress count. Each test uses its own temporary
 * directory, which Dispose removes.
 */
using System;
using System.IO;
using DocEngineIntegration;
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;
using Xunit;

namespace Tests
{
    public class DocumentConverterTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public DocumentConverterTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "docengine", name);
        }

        [Fact]
        public void ConvertsVatReturnToPdf()
        {
            // Имя файла не передано: декларация берет его из ИдФайл
            var result = new DocumentConverter().ConvertToDirectory(Data("nds505.xml"), _dir, null, new NullProcessProgress());
            Assert.True(result.Result);
            Assert.Equal(_dir, Path.GetDirectoryName(result.FilePath));
            string text = PdfText.Read(result.FilePath);
            Assert.Contains("Форма по КНД 1151001", text);
            Assert.Contains("ООО РОМАШКА", text);
        }

        [Fact]
        public void ConvertsControlledDealsToPdf()
        {
            var result = new DocumentConverter().ConvertToDirectory(Data("cd.xml"), _dir, "cd.xml", new NullProcessProgress());
            Assert.True(result.Result);
            Assert.Equal(".pdf", Path.GetExtension(result.FilePath));
            string text = PdfText.Read(result.FilePath);
            Assert.Contains("Форма по КНД 1110025", text);
            // Spaces are removed because the organization name is drawn one letter per box.
            Assert.Contains("РОМАШКА", text.Replace(" ", string.Empty));
        }

        // В windows-1251 раздел CDATA записан экранированным текстом, а HTML в нём - байты UTF-8;
        // в UTF-8 раздел CDATA читается как есть
        [Theory]
        [InlineData("reject-1251.xml")]
        [InlineData("reject-utf8.xml")]
        public void ConvertsRejectNoticeToHtml(string name)
        {
            var result = new DocumentConverter().ConvertToDirectory(Data(name), _dir, name, new NullProcessProgress());
            Assert.True(result.Result);
            Assert.Equal(_dir, Path.GetDirectoryName(result.FilePath));
            // Both encodings must yield exactly the same HTML text, compared as the whole file.
            Assert.Equal("<html><body><p>Отказ в приёме: неверный формат файла</p></body></html>", File.ReadAllText(result.FilePath));
        }

        [Fact]
        public void RejectsUnknownFormat()
        {
            // Unknown input throws a plain Exception and not a subclass, because Assert.Throws
            // requires the exact type.
            var ex = Assert.Throws<Exception>(() => new DocumentConverter().ConvertToDirectory(Data("unknown.xml"), _dir, "unknown.xml", new NullProcessProgress()));
            Assert.Equal("Не удалось распознать формат файла", ex.Message);
        }

        [Fact]
        public void ProgressReachesItsEnd()
        {
            var progress = new NullProcessProgress();
            new DocumentConverter().ConvertToDirectory(Data("cd.xml"), _dir, "cd.xml", progress);
            // Progress is scaled to 10000 steps, and the conversion must complete all of them.
            Assert.Equal(10000, progress.StepCount);
            Assert.Equal(progress.StepCount, progress.CompletedSteps);
        }
    }
}
