/*
 * Runs the Nds2015 XML-to-PDF conversion from the command line. Arguments are positional: input
 * path, output path, then an optional per-file limit and two flags; with fewer than two arguments
 * nothing is done. Callbacks that print progress, name the output files and report errors are
 * passed into one Convert call, and any exception sets exit code 1.
 */
using System;
using System.IO;
using System.Text;
using XmlToPdf;

namespace XmlToPdfNds2015
{
    class Program
    {
        static void Main(string[] args)
        {
            // Code page 1251 is the Windows Cyrillic encoding, so the Russian messages below print
            // correctly.
            Console.OutputEncoding = Encoding.GetEncoding(1251);

            try
            {
                string inputPath =
                2 <= args.Length
                ? args[0]
                : string.Empty;

                string outputFile =
                    2 <= args.Length
                         ? args[1]
                         : string.Empty;

                // Defaults to 1000; a non-numeric third argument makes Convert.ToInt32 throw,
                // which lands in the catch block.
                int filesLimit =
                    3 <= args.Length
                         ? Convert.ToInt32(args[2])
                         : 1000;

                //не разбирался почему иногда не удается прочитать кмд указанные boolени
                //конвертируем 0/1 если не bool
                bool convertInSeparateProcess = true;
                if (4 <= args.Length)
                {
                    bool param;

                    // Accepts true/false text, otherwise an integer where any nonzero value means
                    // true, e.g. "0" gives false and "2" gives true.
                    if (bool.TryParse(args[3], out param)) convertInSeparateProcess = param;
                    else convertInSeparateProcess = Convert.ToBoolean(Convert.ToInt32(args[3]));
                }

                bool testMode = false;
                if (5 <= args.Length)
                {
                    bool param;
                    if (bool.TryParse(args[4], out param)) testMode = param;
                    else testMode = Convert.ToBoolean(Convert.ToInt32(args[4]));
                }

                if (2 > args.Length) return;

                UpdateProgress updateProgress =
                    (step, steps) =>
                    Console.WriteLine(string.Format("{0}/{1}", steps, step));

                UpdateProgressFiles updateProgressFiles =
                    (step, steps) =>
                    Console.WriteLine(string.Format("Сохранение файла {0} из {1}...", step, steps));

                GetNextOutputFilename getNextOutputFilename =
                    (page, limit, fileNumber, totalFiles) =>
                    {
                        var disk = Delimon.Win32.IO.Path.GetPathRoot(outputFile);
                        foreach (DriveInfo info in DriveInfo.GetDrives())
                        {
                            // An empty name is returned when the output drive has less than
                            // 104,857,600 bytes (100 MB) free.
                            if (info.Name == disk && info.TotalFreeSpace < 1024 * 1024 * 100) return string.Empty;
                        }

                        // A single file keeps the given path; otherwise the name gets the file
                        // number and a page range, e.g. C:\out\r.pdf with limit 1000, file 2 and
                        // page 2001 gives C:\out\r_002_1001-2000.pdf.
                        return
                            1 == totalFiles
                            ? Delimon.Win32.IO.Path.GetFullPath(outputFile)
                            : string.Format(@"{0}\{1}_{2:000}_{3}-{4}{5}",
                                Delimon.Win32.IO.Path.GetDirectoryName(Delimon.Win32.IO.Path.GetFullPath(outputFile)),
                                Delimon.Win32.IO.Path.GetFileNameWithoutExtension(outputFile),
                                fileNumber,
                                (fileNumber - 1) * limit + 1,
                                page - 1,
                                Delimon.Win32.IO.Path.GetExtension(outputFile));
                    };
                        

                ReportError reportError =
                    errorMsg =>
                    {
                        Console.WriteLine("Произошла ошибка: " + errorMsg);
                    };

                IXmlToPdf converter =
                    new Nds2015();
                // The last argument is the root element's ВерсФорм attribute; the input is loaded
                // a second time just to read it, and a missing attribute yields null.
                converter.Convert(
                    inputPath,
                    outputFile,
                    updateProgress,
                    getNextOutputFilename,
                    filesLimit,
                    updateProgressFiles,
                    reportError,
                    convertInSeparateProcess,
                    testMode,
                    false,
                    (string)System.Xml.Linq.XElement.Load(inputPath).Attribute("ВерсФорм"));
            }
            catch (Exception ex)
            {
                // The short notice goes to standard output and the full exception to standard
                // error.
                Console.WriteLine("При обработке файла произошла ошибка");
                Console.Error.WriteLine(ex);
                Environment.ExitCode = 1;
            }
        }
    }
}
