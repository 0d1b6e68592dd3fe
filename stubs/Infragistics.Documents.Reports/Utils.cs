/*
 * Stand-in for Infragistics.Documents.Reports.Utils of the outside report library: the file buffer
 * that callers hand to reports and images. The stand-in writes the PDF straight to the caller's
 * stream, so the buffer keeps nothing; it only holds the temp file it is given and Close removes it.
 */
namespace Infragistics.Documents.Reports.Utils
{
    public class FileBuffer
    {
        readonly string path;

        public FileBuffer(string path)
        {
            this.path = path;
        }

        public void Close()
        {
            System.IO.File.Delete(path);
        }
    }
}
