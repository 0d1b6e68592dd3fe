/*
 * Renders the 5.05 sample set, a main file plus seven books, into one PDF through the shared
 * Params helper with blank pages on, then checks the page count and a list of values taken from
 * each part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using XmlToPdf;
using Xunit;

namespace Tests
{
    public class Nds505Tests
    {
        [Fact]
        public void MainFileAndBooksRender()
        {
            var pdf = Path.Combine(PdfText.TempDirectory(), "nds505.pdf");
            var errors = new List<string>();
            Assert.True(new Nds2015().Convert(Nds504Tests.Params("nds505", "5.05", (page, limit, fileNumber, totalFiles) => File.Create(pdf), 1000, false, true, errors)), string.Join("; ", errors));

            var text = PdfText.Read(pdf, true);
            // 12 pages of the main file, then 4 + 4 + 7 + 7 + 4 + 4 + 2 of books 8, 8.1, 9, 9.1, 10, 11, 12
            Assert.Equal(44, text.Split('\f').Length - 1);
            // The page count printed on the document must equal the 44 actual pages.
            Assert.Matches(@"На\s+44\s+страницах", text);
            Assert.All(new[]
            {
                "ООО РОМАШКА", "ДОВЕРЕННОСТЬ 15", "18210301000011000110", "ООО ВАСИЛЕК", "ПЕТРОВИЧ", "131400", "104100",
                "СКЛАД", "770501001", "1010402", "1010410", "1010426", "1010801",
                "П-102", "10130010/150116/0001234", "18540", "Д-202", "ПП8101", "Р-303", "Л-402",
                "ПП9101", "В-502", "С-512", "Г-602", "7722111111", "Н-702", "772500000009"
            }, value => Assert.Contains(value, text));
        }
    }
}
