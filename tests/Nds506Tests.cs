/*
 * Renders the 5.06 sample set through the shared Params helper into one PDF, then checks that it
 * has 42 pages and holds values from the title page, the sections and every book.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XmlToPdf;
using Xunit;

namespace Tests
{
    public class Nds506Tests
    {
        [Fact]
        public void MainFileAndBooksRenderIntoOnePdf()
        {
            var outDir = PdfText.TempDirectory();
            var outputs = new List<string>();
            var errors = new List<string>();
            // Each output request records its file name, so Assert.Single below proves that the
            // 1000-page limit kept everything in one file; blank pages are on.
            Assert.True(new Nds2015().Convert(Nds504Tests.Params("nds506", "5.06", (page, limit, fileNumber, totalFiles) =>
            {
                var name = Path.Combine(outDir, fileNumber + ".pdf");
                outputs.Add(name);
                return File.Create(name);
            }, 1000, false, true, errors)), string.Join("; ", errors));
            var text = PdfText.Read(Assert.Single(outputs));
            // pdftotext ends every page with a form feed
            Assert.Equal(42, text.Count(c => c == '\f'));
            // title page, sections 1-7 with the lists of section 3, then books 8, 8.1, 9, 9.1, 10, 11, 12
            foreach (var value in new[] { "ОБРАЗЕЦ-506", "Сидоров", "25060", "ИНОПРОДАВЕЦ", "31061", "5060000", "770501001",
                                          "40506", "50901", "60506", "70506",
                                          "СФ-802", "3031", "ДЛ-811", "2704", "РЛ-901", "90099", "ДЛ-912", "92099",
                                          "ЖВ-1002", "ЖП-1101", "Н-1202" })
                Assert.Contains(value, text);
        }
    }
}
