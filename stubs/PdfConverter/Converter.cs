// Stand-in for the commercial HTML-to-PDF converter PdfConverter (not served by any registry):
// writes the HTML file's text, tags stripped, to a new PDF in the temp folder, drawn through the
// report stand-in (PDFsharp underneath), and returns the PDF's path.
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Text;

namespace PdfConverter
{
    public static class Converter
    {
        public static string ConvertHtmlToPdf(string htmlPath)
        {
            var html = File.ReadAllText(htmlPath);
            html = Regex.Replace(html, @"<(head|script|style)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<(br|/p|/div|/tr|/h\d|/li)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            var text = WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", ""));
            text = Regex.Replace(Regex.Replace(text, @"[ \t\r]+", " "), @"\s*\n\s*", "\n").Trim();

            var report = new Report();
            var content = report.AddSection().AddText();
            content.Style = new Style(new Font(Fonts.Arial.Name, 10), Brushes.Black);
            content.AddContent(text);
            var pdfPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            using (var stream = File.Create(pdfPath))
                report.Publish(stream, FileFormat.PDF);
            return pdfPath;
        }
    }
}
