/*
 * Wraps command-line PDF tools by running each one and parsing its standard output, and creates
 * empty temporary directories for tests to write into.
 */
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// Reads a written PDF back with poppler's pdftotext and pdfinfo.
    /// </summary>
    static class PdfText
    {
        public static string Read(string pdfPath, bool layout = false)
        {
            // The trailing - sends the text to standard output, and -layout keeps the physical
            // arrangement so that phrases stay on one line; the path is quoted so spaces survive.
            return Run("pdftotext", (layout ? "-layout \"" : "\"") + pdfPath + "\" -");
        }

        public static int Pages(string pdfPath)
        {
            // Takes the number after Pages: in the pdfinfo report; if that line is missing, the
            // group is empty and int.Parse throws.
            return int.Parse(Regex.Match(Run("pdfinfo", "\"" + pdfPath + "\""), @"Pages:\s+(\d+)").Groups[1].Value);
        }

        public static string PageSize(string pdfPath)
        {
            // Returns the width x height text in points exactly as printed, without parsing it.
            return Regex.Match(Run("pdfinfo", "\"" + pdfPath + "\""), @"Page size:\s+(\S+ x \S+)").Groups[1].Value;
        }

        static string Run(string tool, string arguments)
        {
            var info = new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = System.Text.Encoding.UTF8 };
            using (var process = Process.Start(info))
            {
                // Standard output is read to the end before waiting, so a full pipe buffer cannot
                // stall the tool while the test waits for it to exit.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        public static string TempDirectory()
        {
            // A random name gives each caller its own directory, which nothing here deletes
            // afterwards.
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
