/*
 * Combines PDF and HTML inputs into one PDF: HTML files are first converted to temporary PDFs.
 * When at least two sources exist, every page of each source is copied, in input order, into a new
 * document saved at the output path. Original inputs may be deleted afterwards, and converted
 * temporaries always are.
 */
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System.Collections.Generic;

namespace XmlToPdf
{
    public class PDFUtils : IPDFUtils
    {
        /// <summary>
        /// Merge all source PDF file into one.
        /// </summary>
        /// <param name="inputFilenames">list of normal source PDF files</param>
        /// <param name="outFilename">full destination file path</param>
        /// <param name="isDeleteInputPDFs">
        /// true - delete all files included in the input list except the result file, normal, only for temp files;
        /// false - do not delete source files
        /// </param>
        public bool MergePDFs(IEnumerable<string> inputFilenames, string outFilename, bool isDeleteInputPDFs)
        {
            // Never changed, so a normal return is always true; failures propagate as exceptions.
            var isSuccess = true;
            var sourcePdfFilenames = new List<string>();
            // wholeHtmlFilenames holds the original inputs for optional deletion;
            // halfHtmlFilenames holds only PDFs produced by conversion, which are deleted whatever
            // isDeleteInputPDFs says.
            var wholeHtmlFilenames = new List<string>();
            var halfHtmlFilenames = new List<string>();

            foreach (var fullFilename in inputFilenames)
            {
                // Extensions match exactly, so only lowercase .pdf, .htm and .html count; any
                // other file is skipped.
                switch (Path.GetExtension(fullFilename))
                {
                    case ".pdf":
                        sourcePdfFilenames.Add(fullFilename);
                        wholeHtmlFilenames.Add(fullFilename);
                        break;
                    case ".htm":
                    case ".html":
                        var pdfPath = PdfConverter.Converter.ConvertHtmlToPdf(fullFilename);
                        // A null or empty path from conversion drops that HTML input entirely.
                        if (!string.IsNullOrEmpty(pdfPath))
                        {
                            sourcePdfFilenames.Add(pdfPath);
                            wholeHtmlFilenames.Add(fullFilename);
                            halfHtmlFilenames.Add(pdfPath);
                        }
                        break;
                }
            }

            // With fewer than two sources nothing is written and no originals are deleted, but
            // converted temporaries are still removed below.
            try
            {
                if (sourcePdfFilenames.Count > 1)
                {
                    using (var outputDocument = new PdfDocument())
                    {
                        foreach (var fileName in sourcePdfFilenames)
                        {
                            using (var inputDocument = PdfReader.Open(fileName, PdfDocumentOpenMode.Import))
                            {
                                for (int idx = 0; idx < inputDocument.PageCount; idx++)
                                    outputDocument.AddPage(inputDocument.Pages[idx]);
                            }
                        }

                        outputDocument.Save(outFilename);

                        if (isDeleteInputPDFs)
                        {
                            foreach (var filename in wholeHtmlFilenames)
                            {
                                // Full paths are compared so that an input which is also the output
                                // file survives the deletion.
                                if (
                                    !Path.GetFullPath(filename)
                                         .Equals(Path.GetFullPath(outFilename))
                                    )
                                    File.Delete(filename);
                            }
                        }
                    }
                }
            }
            finally
            {
                foreach (var filename in halfHtmlFilenames)
                {
                    if (
                        !Path.GetFullPath(filename)
                             .Equals(Path.GetFullPath(outFilename))
                        )
                        File.Delete(filename);
                }
            }

            return isSuccess;
        }
    }
}
