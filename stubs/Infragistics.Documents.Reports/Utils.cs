/*
 * Stand-in for Infragistics.Documents.Reports.Utils of the outside report library: the file buffer
 * that callers hand to reports and images. The stand-in writes the PDF straight to the caller's
 * stream, so the buffer keeps nothing and has nothing to close.
 */
namespace Infragistics.Documents.Reports.Utils
{
    public class FileBuffer
    {
        public FileBuffer(string path)
        {
        }

        public void Close()
        {
        }
    }
}
