/*
 * Converts a set of VAT return files, a main file plus its books, to PDF with Nds2015 and checks
 * pages, text, layout, splitting, signing, cancellation and errors. Two entry points are used: a
 * Convert overload with positional callbacks and flags, and one that takes ConvertParams, built by
 * the Params helpers that the 5.05 and 5.06 tests reuse. Output goes to fresh temporary
 * directories from PdfText and is read back with pdftotext and pdfinfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XmlToPdf;
using Xunit;

namespace Tests
{
    public class Nds504Tests
    {
        /// <summary>
        /// The main file name is built from this identifier with the NO_NDS_ prefix; the error test
        /// copies the file under the same name.
        /// </summary>
        const string Id = "7701_7701_7701234567770101001_20150420_5D4C3B2A";

        static string MainFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "nds504", "NO_NDS_" + Id + ".xml"); }
        }

        [Fact]
        public void ConvertsReturnWithItsBooks()
        {
            var output = Path.Combine(PdfText.TempDirectory(), "out.pdf");
            var errors = new List<string>();
            // The output callback always returns one path and the limit is 1000 pages, so all 30
            // pages land in one file; the three flags are off and the format version is 5.04.
            var result = new Nds2015().Convert(MainFile, output, (step, steps) => { }, (page, limit, number, total) => output,
                1000, (step, steps) => { }, errors.Add, false, false, false, "5.04");

            // Any messages passed to the error callback are joined into the failure text if the
            // result is false.
            Assert.True(result, string.Join("; ", errors));
            Assert.Equal(30, PdfText.Pages(output));
            // Layout mode keeps the printed page-count phrase on one line so the regex can match
            // it, and that count must equal the real 30 pages.
            Assert.Matches(@"На\s+30\s+страницах", PdfText.Read(output, true));
            var text = PdfText.Read(output);
            foreach (var value in new[] { "ООО «СЕВЕРНЫЙ ВЕТЕР»", "7701234567", "ИВАНОВ", "125400", "П-101", "770312345678", "Д-81", "Р-902", "Р-991", "К-1001", "ПР-17", "Л-1101", "Н-1201" })
                Assert.Contains(value, text);
        }
    
        /// <summary>
        /// Uses every file in the data folder as a source and passes the options as strings, where
        /// bool.ToString gives True or False. It is internal so the 5.05 and 5.06 tests can share
        /// it. SignParams starts empty, and a test that wants a signature block replaces it.
        /// </summary>
        internal static ConvertParams Params(string folder, string version, GetNextOutputStream nextOutputStream, int pagesPerPdf, bool newLayout, bool blankPages, List<string> errors)
        {
            return new ConvertParams
            {
                SourceFiles = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", folder)).Select(file => (ISourceFile)new SourceFile(file)).ToList(),
                Progress = (step, steps) => { },
                NextOutputStream = nextOutputStream,
                PagesPerPdf = pagesPerPdf,
                ProgressFiles = (step, steps) => { },
                ReportError = errors.Add,
                Options = new Dictionary<string, string> { { "blankPages", blankPages.ToString() }, { "onlyFirstSection", "False" }, { "fc_new_vis_nds", newLayout.ToString() }, { "fc_format_version", version } },
                SignParams = new Dictionary<string, string>()
            };
        }

        /// <summary>
        /// Fixes the 5.04 sample folder and version, with blank pages off.
        /// </summary>
        static ConvertParams Params(GetNextOutputStream nextOutputStream, int pagesPerPdf, bool newLayout, List<string> errors)
        {
            return Params("nds504", "5.04", nextOutputStream, pagesPerPdf, newLayout, false, errors);
        }

        [Fact]
        public void BooksAsTablesWithPeriod()
        {
            var output = Path.Combine(PdfText.TempDirectory(), "out.pdf");
            var errors = new List<string>();
            // With newLayout on, the books are expected as tables headed by their purchase and
            // sales periods.
            Assert.True(new Nds2015().Convert(Params((page, limit, number, total) => File.Create(output), 1000, true, errors)), string.Join("; ", errors));

            var text = PdfText.Read(output);
            Assert.Contains("Покупка за период: c 01.01.2015 по 31.03.2015", text);
            Assert.Contains("Продажа за период: c 01.01.2015 по 31.03.2015", text);
            Assert.Contains("Книга продаж", text);
            // pdfinfo reports width before height, so this is a landscape page measured in points.
            Assert.Equal("842.25 x 595.5", PdfText.PageSize(output));
        }

        [Fact]
        public void SignatureOnLastPage()
        {
            var output = Path.Combine(PdfText.TempDirectory(), "out.pdf");
            var errors = new List<string>();
            var convertParams = Params((page, limit, number, total) => File.Create(output), 1000, false, errors);
            // Signature parameters are passed by key, and each value is expected on the last page
            // that has text.
            convertParams.SignParams = new Dictionary<string, string> { { "Organization", "УЦ ПРИМЕР" }, { "OwnerName", "Иванов П. С." }, { "OwnerPosition", "Директор" }, { "CertSerial", "01AB23CD" } };

            Assert.True(new Nds2015().Convert(convertParams), string.Join("; ", errors));
            // Splitting on form feeds leaves an empty trailing piece, so the last page with
            // visible text is taken instead of the last piece.
            var lastPage = PdfText.Read(output).Split('\f').Last(page => page.Trim().Length > 0);
            foreach (var value in new[] { "Электронная подпись", "УЦ ПРИМЕР", "Иванов П. С.", "Директор", "01AB23CD" })
                Assert.Contains(value, lastPage);
        }

        [Fact]
        public void SplitsIntoFilesByPages()
        {
            var dir = PdfText.TempDirectory();
            var files = new List<int>();
            var errors = new List<string>();
            // Files are named by the number passed to the callback, so 30 pages at 12 per file
            // give 1.pdf, 2.pdf and 3.pdf with 12, 12 and 6 pages, and the file callback sees 1, 2
            // and 3.
            var convertParams = Params((page, limit, number, total) => File.Create(Path.Combine(dir, number + ".pdf")), 12, false, errors);
            convertParams.ProgressFiles = (step, steps) => files.Add(step);

            Assert.True(new Nds2015().Convert(convertParams), string.Join("; ", errors));
            Assert.Equal(new[] { 12, 12, 6 }, Enumerable.Range(1, 3).Select(n => PdfText.Pages(Path.Combine(dir, n + ".pdf"))));
            Assert.Equal(new[] { 1, 2, 3 }, files);
        }

        [Fact]
        public void CancelStopsConversion()
        {
            var converter = new Nds2015();
            var convertParams = Params((page, limit, number, total) => new MemoryStream(), 1000, false, new List<string>());
            // Cancelling on the first progress report makes Convert return false; the streams live
            // in memory, so nothing is written to disk.
            convertParams.Progress = (step, steps) => converter.Cancel();
            Assert.False(converter.Convert(convertParams));
        }

        [Fact]
        public void ReportsErrors()
        {
            var errors = new List<string>();
            var empty = Params((page, limit, number, total) => new MemoryStream(), 1000, false, errors);
            // An empty source list is reported through ReportError with a false result instead of
            // being thrown.
            empty.SourceFiles = new List<ISourceFile>();
            Assert.False(new Nds2015().Convert(empty));
            Assert.Equal(new[] { "Получен пустой список документов" }, errors);

            var dir = PdfText.TempDirectory();
            var broken = Path.Combine(dir, Path.GetFileName(MainFile));
            // Removing the closing document tag breaks the XML, and the path-based overload is
            // expected to throw with the structure message.
            File.WriteAllText(broken, File.ReadAllText(MainFile).Replace("</Документ>", ""));
            var error = Assert.Throws<Exception>(() => new Nds2015().Convert(broken, Path.Combine(dir, "out.pdf"), (s, t) => { }, (p, l, n, t) => Path.Combine(dir, "out.pdf"), 1000, (s, t) => { }, e => { }, false, false, false, "5.04"));
            Assert.StartsWith("нарушена структура файла", error.Message);

            dir = PdfText.TempDirectory();
            broken = Path.Combine(dir, Path.GetFileName(MainFile));
            // Prefixing a book name with ../ points outside the directory, and this is expected to
            // throw instead of reading that file.
            File.WriteAllText(broken, File.ReadAllText(MainFile).Replace("НаимКнПок=\"", "НаимКнПок=\"../"));
            error = Assert.Throws<Exception>(() => new Nds2015().Convert(broken, Path.Combine(dir, "out.pdf"), (s, t) => { }, (p, l, n, t) => Path.Combine(dir, "out.pdf"), 1000, (s, t) => { }, e => { }, false, false, false, "5.04"));
            Assert.Contains("находится вне каталога", error.Message);
        }
    }
}
