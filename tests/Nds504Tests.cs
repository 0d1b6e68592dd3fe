using System;
using System.Collections.Generic;
using System.IO;
using XmlToPdf;
using Xunit;

namespace Tests
{
    public class Nds504Tests
    {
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
            var result = new Nds2015().Convert(MainFile, output, (step, steps) => { }, (page, limit, number, total) => output,
                1000, (step, steps) => { }, errors.Add, false, false, false, "5.04");

            Assert.True(result, string.Join("; ", errors));
            Assert.Equal(30, PdfText.Pages(output));
            var text = PdfText.Read(output);
            foreach (var value in new[] { "ООО «СЕВЕРНЫЙ ВЕТЕР»", "7701234567", "ИВАНОВ", "125400", "П-101", "770312345678", "Д-81", "Р-902", "Р-991", "К-1001", "ПР-17", "Л-1101", "Н-1201" })
                Assert.Contains(value, text);
        }
    }
}
