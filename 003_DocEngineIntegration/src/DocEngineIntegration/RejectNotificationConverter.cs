/*
 * Extracts HTML carried as CDATA inside an XML document and saves it as a UTF-8 .html file.
 * ConvertToDirectory reads the source file, picks a random .html name in the target folder and
 * hands the bytes to ConvertContentXmlCdataToHtml. That method scans nodes with XmlTextReader
 * until the first CDATA section, found either as a real CDATA node or as escaped text that still
 * spells one out. Progress and performance reporting reach their final step whether or not HTML is
 * found.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Jalmevo.WELTERIX.DocEngine.Interaction;
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;

namespace DocEngineIntegration
{
    public class RejectNotificationConverter : IDocumentConverter
    {
        const string FileExtension = "html";

        /// <summary>
        /// Returns true only when non-blank HTML was found and written; blank or absent CDATA gives
        /// false and leaves resultFileName unwritten. Malformed XML is not caught: an XmlException
        /// from the reader or from XDocument.Parse propagates to the caller.
        /// </summary>
        public bool ConvertContentXmlCdataToHtml(byte[] content, string resultFileName, IProcessProgress processProgress = null, IPerformanceCounter performanceCounter = null)
        {
            // Missing counter and progress objects are replaced by defaults so the rest of the
            // method can report without null checks.
            if (performanceCounter == null)
            {
                performanceCounter = new BlankPerformanceCounter();
            }

            if (processProgress == null)
            {
                processProgress = new Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress.NullProcessProgress();
            }

            // The counter gets ticks 1, 2 and 3 out of 100, while progress uses four steps: 1
            // after recognition, 3 after reading and 4 on both return paths.
            performanceCounter.Init(100);
            processProgress.StepCount = 4;
            processProgress.CompletedSteps = 0;
            string strHtml = string.Empty;

            using (MemoryStream fs = new MemoryStream(content))
            {
                using (XmlTextReader xtr = new XmlTextReader(fs))
                {
                    // No external DTDs or entities are fetched while reading.
                    xtr.XmlResolver = null;
                    while (xtr.Read())
                    {
                        //Разный формат записи кодировки
                        if (xtr.NodeType == XmlNodeType.Text && xtr.HasValue) // <?xml version="1.0" encoding="windows-1251"?>
                        {
                            // Handles CDATA that arrived escaped, so the reader returns it as
                            // text: element content &lt;![CDATA[<p>x</p>]]&gt; reads as the text
                            // <![CDATA[<p>x</p>]]>. All three markers must appear; other text is
                            // skipped and scanning continues.
                            if (xtr.Value.Contains("CDATA") && xtr.Value.Contains("<") && xtr.Value.Contains(">"))
                            {
                                performanceCounter.Update(1, "recognize");
                                processProgress.CompletedSteps = 1;

                                // A dummy root lets XDocument parse the text:
                                // <element><![CDATA[<p>x</p>]]></element> yields an XCData whose
                                // value is <p>x</p>. Only the first CDATA is taken; if none parses
                                // out, strHtml stays empty.
                                XDocument cdata = XDocument.Parse(string.Format("<element>{0}</element>", xtr.Value));
                                XCData parsedCdata = cdata.DescendantNodes().OfType<XCData>().FirstOrDefault(); ;
                                // The text is encoded to Windows-1251 bytes, which are then
                                // decoded as UTF-8. Text whose characters each stand for one UTF-8
                                // byte thus comes back as intended, e.g. "Рђ" (bytes D0 90)
                                // becomes "А". Characters absent from 1251 are encoded as '?'.
                                strHtml = parsedCdata != null ? ConvertStringEncoding(Encoding.GetEncoding(1251), Encoding.UTF8, parsedCdata.Value) : string.Empty;

                                break;
                            }

                        }
                        else if (xtr.NodeType == XmlNodeType.CDATA) // <? xml version="1.0" encoding="utf-8"?>
                        {
                            performanceCounter.Update(1, "recognize");
                            processProgress.CompletedSteps = 1;

                            // A real CDATA node is used as is, without re-encoding; the reader has
                            // already decoded it using the document's encoding.
                            strHtml = xtr.Value;

                            // Only the first CDATA section matters; any later ones are never read.
                            break;
                        }
                    }
                }
            }

            performanceCounter.Update(2, "import");
            processProgress.CompletedSteps = 3;

            // Whitespace-only content counts as no HTML.
            if (string.IsNullOrWhiteSpace(strHtml))
            {
                performanceCounter.Update(3, "export");
                processProgress.CompletedSteps = 4;
                return false; //Не содержит html
            }

            // Overwrites any existing file; a StreamWriter using Encoding.UTF8 writes a byte order
            // mark before the HTML.
            using (StreamWriter sw = new StreamWriter(resultFileName, false, Encoding.UTF8))
            {
                sw.Write(strHtml);
            }

            performanceCounter.Update(3, "export");
            processProgress.CompletedSteps = 4;

            return true;
        }

        /// <summary>
        /// Changes the characters, not just the bytes: the string is encoded with src and the same
        /// bytes are decoded with dst.
        /// </summary>
        private string ConvertStringEncoding(Encoding src, Encoding dst, string value)
        {
            byte[] srcByteArray = src.GetBytes(value);

            return dst.GetString(srcByteArray);
        }

        public bool Convert(string sourceFilePath, string resultFilePath, string formatFileName, IProcessProgress processProgress)
        {
            return false;
        }

        public IDocumentConverterResult ConvertToDirectory(string sourceFilePath, string resultDirectoryPath, string formatFileName, IProcessProgress processProgress)
        {
            // A missing source yields a failed result with an empty path instead of an exception.
            var sourceFileInfo = new System.IO.FileInfo(sourceFilePath);
            if (!sourceFileInfo.Exists)
            {
                return new DocumentConverterResult
                {
                    FilePath = string.Empty,
                    Result = false,
                };
            }

            // GetRandomFileName returns a name such as abcd1234.xyz, and ChangeExtension turns it
            // into abcd1234.html inside resultDirectoryPath. FilePath is returned even when no
            // file gets written.
            string fileName = System.IO.Path.ChangeExtension(System.IO.Path.Combine(resultDirectoryPath, System.IO.Path.GetRandomFileName()), FileExtension);

            byte[] sourceContent = System.IO.File.ReadAllBytes(sourceFilePath);
            return new DocumentConverterResult
            {
                FilePath = fileName,
                Result = ConvertContentXmlCdataToHtml(sourceContent, fileName, processProgress),
            };
        }
    }
}
