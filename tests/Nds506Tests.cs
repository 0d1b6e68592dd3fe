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
            var dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "nds506");
            var outDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(outDir);
            try
            {
                var outputs = new List<string>();
                var errors = new List<string>();
                var ok = new Nds2015().Convert(new ConvertParams
                {
                    SourceFiles = Directory.GetFiles(dataDir, "*.xml").Select(f => (ISourceFile)new SourceFile(f)).ToList(),
                    Progress = (step, steps) => { },
                    ProgressFiles = (step, steps) => { },
                    NextOutputStream = (page, limit, fileNumber, totalFiles) =>
                    {
                        var name = Path.Combine(outDir, fileNumber + ".pdf");
                        outputs.Add(name);
                        return File.Create(name);
                    },
                    PagesPerPdf = 1000,
                    ReportError = errors.Add,
                    Options = new Dictionary<string, string>
                    {
                        { "blankPages", "True" },
                        { "onlyFirstSection", "False" },
                        { "fc_new_vis_nds", "False" },
                        { "fc_format_version", "5.06" }
                    },
                    SignParams = new Dictionary<string, string>()
                });

                Assert.True(ok, string.Join("; ", errors));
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
            finally
            {
                Directory.Delete(outDir, true);
            }
        }
    }
}
