/*
 * Renders controlled-deal XML samples to PDF and checks the result by reading the text back with
 * pdftotext. Each test gets a fresh temporary directory, because xUnit builds a new instance per
 * test, and Dispose deletes that directory with everything in it. The Render and Pages helpers
 * wrap the common call and turn a PDF into one whitespace-free string per page. Tests cover both
 * overloads, splitting into several files, cancellation and layout cases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using XmlToPdf;
using Xunit;

namespace Tests
{
    public class ControlledDealsTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ControlledDealsTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private static string Sample(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "cd", name);
        }

        /// <summary>
        /// The text of each page of a written PDF, without whitespace (form boxes hold one letter each).
        /// </summary>
        private static string[] Pages(string pdf)
        {
            var pages = Regex.Replace(PdfText.Read(pdf), @"[ \n]", "").Split('\f');
            // pdftotext ends every page with a form feed, so the piece after the last one is empty
            // and is dropped: 7 pages give 8 pieces, of which 7 are kept.
            return pages.Take(pages.Length - 1).ToArray();
        }

        private string[] Render(string sample, int pagesPerPdf, bool blankPages)
        {
            var output = Path.Combine(_dir, "out.pdf");
            // The output callback returns the same path on every call, the progress and file
            // callbacks do nothing, and the last argument is null.
            Assert.True(new ControlledDeals().visualizeControlledDeals(Sample(sample), output, (page, total) => { },
                (page, limit, file, files) => output, pagesPerPdf, (file, files) => { }, blankPages, null));
            return Pages(output);
        }

        [Fact]
        public void ConvertsLegalEntityFromPath()
        {
            var progress = new List<string>();
            var names = new List<string>();
            var output = Path.Combine(_dir, "ul.pdf");
            // Records each progress call as page/total and each output request as file/files, so
            // the test can check that one file was requested and that progress reached 7 of 7.
            Assert.True(new ControlledDeals().visualizeControlledDeals(Sample("ul.xml"), output, (page, total) => progress.Add(page + "/" + total),
                (page, limit, file, files) => { names.Add(file + "/" + files); return output; }, 100, (file, files) => { }, false, null));

            Assert.Equal(new[] { "1/1" }, names);
            Assert.Equal("7/7", progress.Last());
            var pages = Pages(output);
            Assert.Equal(7, pages.Length);
            Assert.Contains("007701234567", pages[0]);
            Assert.Contains("РОМАШКА", pages[0]);
            Assert.Contains("ИВАНОВИЧ", pages[0]);
            Assert.Contains("15.05.2013", pages[0]);
            Assert.Contains("1500000", pages[1]);
            Assert.Contains("ТРУБЫСТАЛЬНЫЕ", pages[2]);
            Assert.Contains("ЛЮТИК", pages[3]);
            Assert.Contains("АРЕНДАСКЛАДА", pages[5]);
            Assert.Contains("771234567890", pages[6]);

            // An output path inside a directory that does not exist is expected to make the
            // conversion throw rather than return false.
            Assert.ThrowsAny<Exception>(() => new ControlledDeals().visualizeControlledDeals(Sample("ul.xml"), output, (page, total) => { },
                (page, limit, file, files) => Path.Combine(_dir, "missing", "ul.pdf"), 100, (file, files) => { }, false, null));
        }

        [Fact]
        public void ConvertsIndividualFromSourceFile()
        {
            var output = Path.Combine(_dir, "fl.pdf");
            // This overload takes an opened source and an output callback that returns a stream
            // instead of a path; the source is disposed after the call.
            using (var source = new SourceFile(Sample("fl.xml")))
                Assert.True(new ControlledDeals().visualizeControlledDeals(source, (page, total) => { },
                    (page, limit, file, files) => File.Create(output), 100, (file, files) => { }, false, null));

            var pages = Pages(output);
            Assert.Equal(5, pages.Length);
            Assert.Contains("500112345678", pages[0]);
            Assert.Contains("СИДОРОВА", pages[0]);
            Assert.Contains("КОНСАЛТ", pages[0]);
            Assert.Contains("03.04.1970", pages[1]);
            Assert.Contains("СОЛНЕЧНОГОРСК", pages[1]);
            Assert.Contains("НЕЖИЛОЕПОМЕЩЕНИЕ", pages[3]);
            // The area value may be written with a point or a comma, so either separator is
            // accepted.
            Assert.Matches("1201[.,]5", pages[3]);
            Assert.Contains("HE123456", pages[4]);
        }

        [Fact]
        public void SplitsIntoFilesAndStopsOnCancel()
        {
            // With blank pages the legal entity gets page 2 and an empty participant page per deal: 10 pages.
            var files = new List<string>();
            var counts = new List<string>();
            // The output path is null and pagesPerPdf is 3, so files are named by the number
            // passed to the callback: 10 pages split into 3, 3, 3 and 1, reported as 1/4 through
            // 4/4.
            Assert.True(new ControlledDeals().visualizeControlledDeals(Sample("ul.xml"), null, (page, total) => { },
                (page, limit, file, total) => { files.Add(Path.Combine(_dir, file + ".pdf")); return files.Last(); },
                3, (file, total) => counts.Add(file + "/" + total), true, null));
            Assert.Equal(new[] { "1/4", "2/4", "3/4", "4/4" }, counts);
            Assert.Equal(new[] { 3, 3, 3, 1 }, files.Select(file => Pages(file).Length));

            var deals = new ControlledDeals();
            files.Clear();
            // Cancel is called from the progress callback when page 4 is reported, so the call
            // returns false and only the first output file is ever requested.
            Assert.False(deals.visualizeControlledDeals(Sample("ul.xml"), null, (page, total) => { if (page == 4) deals.Cancel(); },
                (page, limit, file, total) => { files.Add(Path.Combine(_dir, "c" + file + ".pdf")); return files.Last(); },
                3, (file, total) => { }, true, null));
            Assert.Single(files);
        }

        [Fact]
        public void DrawsSecondPageForIndividualWithOnlyForeignAddress()
        {
            // An individual with only a foreign address is expected to still get a second page
            // that holds that address.
            var pages = Render("fl-foreign.xml", 100, false);
            Assert.Equal(5, pages.Length);
            Assert.Contains("BERLINUNTERDENLINDEN7", pages[1]);
        }

        [Fact]
        public void FillsForeignAddressCountryOnSecondPage()
        {
            Assert.Contains("276", Render("fl-foreign.xml", 100, true)[1]);
        }

        [Fact]
        public void DrawsOverLongContractNumber()
        {
            // A long contract number is expected to appear in full on the fourth page once
            // whitespace has been removed by Pages.
            Assert.Contains("ДОГОВОРВОЗМЕЗДНОГООКАЗАНИЯ", Render("fl-foreign.xml", 100, false)[3]);
        }
    }
}
