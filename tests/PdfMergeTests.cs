/*
 * Checks PDFUtils.MergePDFs, which is expected to join PDF and HTML inputs in list order into one
 * output and optionally delete the inputs. The inputs are blank PDFs with a chosen page count,
 * written with PdfSharp, so page totals show where each input landed.
 */
using System.IO;
using PdfSharp.Pdf;
using XmlToPdf;
using Xunit;

namespace Tests
{
    public class PdfMergeTests
    {
        static string WritePdf(string dir, string name, int pages)
        {
            var path = Path.Combine(dir, name);
            using (var document = new PdfDocument())
            {
                for (int i = 0; i < pages; i++)
                    document.AddPage();
                document.Save(path);
            }
            return path;
        }

        [Fact]
        public void MergesPdfsAndHtmlInOrder()
        {
            var dir = PdfText.TempDirectory();
            var html = Path.Combine(dir, "notice.html");
            File.WriteAllText(html, "<html><head><title>x</title></head><body><p>Уведомление &laquo;об отказе&raquo;</p></body></html>");
            var output = Path.Combine(dir, "all.pdf");

            // 2 blank pages, the HTML as one page, then 3 more pages give 6, so the HTML text must
            // land on the third page, index 2, with its entities decoded.
            Assert.True(new PDFUtils().MergePDFs(new[] { WritePdf(dir, "a.pdf", 2), html, WritePdf(dir, "b.pdf", 3) }, output, false));

            Assert.Equal(6, PdfText.Pages(output));
            var pages = PdfText.Read(output).Split('\f');
            Assert.Contains("Уведомление «об отказе»", pages[2]);
            // With deletion off, the HTML input must remain.
            Assert.True(File.Exists(html));
        }

        [Fact]
        public void DeletesInputsButNotOutput()
        {
            var dir = PdfText.TempDirectory();
            var a = WritePdf(dir, "a.pdf", 1);
            var b = WritePdf(dir, "b.pdf", 1);
            // The output is also an input and appears twice; afterwards only that file is left,
            // holding all 3 pages, and b.pdf is gone.
            new PDFUtils().MergePDFs(new[] { a, b, a }, a, true);
            Assert.Equal(new[] { a }, Directory.GetFiles(dir));
            Assert.Equal(3, PdfText.Pages(a));

            var single = WritePdf(dir, "c.pdf", 1);
            // With a single input and deletion on, the input is expected to remain and no output
            // is written.
            new PDFUtils().MergePDFs(new[] { single }, Path.Combine(dir, "d.pdf"), true);
            Assert.True(File.Exists(single));
            Assert.False(File.Exists(Path.Combine(dir, "d.pdf")));
        }
    }
}
