/*
 * Converts a VAT declaration, held in a main XML file plus its linked section files, into PDF
 * output through Nds2015Report. The path-based Convert reads the main file, adds the files that
 * its НДС element names from the same folder, and hands the list to the ConvertParams overload.
 * That overload sorts the files into eight slots by name pattern and runs a page-counting pass
 * over each present section. It then builds the report from the main document, runs the processing
 * pass over the sections in the same order, and returns Finish's result. The _terminate flag is
 * handed by ref to every report call, and Cancel sets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using XmlToPdf.Helpers;
using Delimon.Win32.IO;
using NDS_1;
using File = Delimon.Win32.IO.File;
using FileMode = Delimon.Win32.IO.FileMode;
using Path = Delimon.Win32.IO.Path;

namespace XmlToPdf
{
    /// <summary>
    /// Документ НДС 2015
    /// </summary>
    public class Nds2015 : IXmlToPdf
    {
        /// <summary>
        /// File name patterns, one per slot: two 4-digit groups, then an ID of 12 digits or of 14
        /// digits, two word characters and 3 digits, then 8 digits, 1 to 36 non-space characters
        /// and a lower-case .xml, since matching is case-sensitive. In the section patterns the dot
        /// after NO_NDS matches any single character, and the _ after the section number keeps
        /// NO_NDS.8_ from matching a NO_NDS.81_ name.
        /// </summary>
        private const string RegexMain = @"^NO_NDS_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        private const string Regex8 = @"^NO_NDS.8_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        private const string Regex81 = @"^NO_NDS.81_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        private const string Regex9 = @"^NO_NDS.9_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        private const string Regex91 = @"^NO_NDS.91_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        private const string Regex10 = @"^NO_NDS.10_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        private const string Regex11 = @"^NO_NDS.11_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        private const string Regex12 = @"^NO_NDS.12_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";

        /// <summary>
        /// Cancellation flag passed by ref into each Nds2015Report call, so the report reads its
        /// current value rather than a copy.
        /// </summary>
        private bool _terminate;

        /// <summary>
        /// Конвертироваь xml файл в pdf
        /// </summary>
        /// <param name="inputFile">Имя входного файла</param>
        /// <param name="outputFile">Имя выходного файла</param>
        /// <param name="progress">Progress bar</param>
        /// <param name="nextOutputFilename">Делегат получения выходного имени файла</param>
        /// <param name="pagesPerPdf">Максимальное кол-во страниц в выходном файле</param>
        /// <param name="progressFiles">Progress bar для многострочных выходных файлов</param>
        /// <param name="reportError">Делегат получения ошибки</param>
        /// <param name="blankPages">Вставлять пустые страницы?</param>
        /// <param name="onlyFirstSection">Формировать только раздел 1</param>
        /// <returns>Ok</returns>
        public bool Convert(string inputFile, string outputFile, UpdateProgress progress, GetNextOutputFilename nextOutputFilename, int pagesPerPdf, UpdateProgressFiles progressFiles, ReportError reportError, bool blankPages, bool onlyFirstSection)
        {
            // Resolved to a full path so that the folder taken from it can locate the linked files
            // named in the main document.
            inputFile = Path.GetFullPath(inputFile);
            var subfolder = Path.GetDirectoryName(inputFile);

            // Adapts the filename callback to streams: an empty name yields null instead of a
            // stream, and any other name is created or overwritten and opened for read and write
            // with no sharing.
            GetNextOutputStream nextOutputStream = (page, limit, fileNumber, totalFiles) =>
            {
                var dataFilename = nextOutputFilename(page, limit, fileNumber, totalFiles);
                if (dataFilename == String.Empty)
                {
                    return null;
                }
                return File.Open(dataFilename, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            };

            var files = new List<ISourceFile>();
            // The main file goes first and is the one deserialized just below; the other overload
            // ignores this order and picks the main file by its name pattern.
            ISourceFile sourceFile = new SourceFile(inputFile);
            files.Add(sourceFile);

            var xmlSerializer = new XmlSerializer(typeof(NDS_1.Файл));
            NDS_1.Файл mainDoc;
            using (var contentStream = files[0].CreateContentStream())
                mainDoc = (NDS_1.Файл)xmlSerializer.Deserialize(contentStream);
            // Without Документ or НДС there are no linked names to read, so only the main file is
            // passed on.
            if (mainDoc.Документ == null || mainDoc.Документ.НДС == null)
            {
                var convertParams = new ConvertParams { SourceFiles = files, Progress = progress, NextOutputStream = nextOutputStream, PagesPerPdf = pagesPerPdf, ProgressFiles = progressFiles, ReportError = reportError, Options = new Dictionary<string, string> { { "blankPages", blankPages.ToString() }, { "onlyFirstSection", onlyFirstSection.ToString() } } };
                return Convert(convertParams);
            }

            // Each of these seven blocks adds one linked file when its name attribute is non-empty
            // and sections are wanted. The added files are later sorted into slots by their own
            // names, not by which element named them, so a name that matches no pattern is
            // ignored.
            if (!onlyFirstSection && mainDoc.Документ.НДС.КнигаПокуп != null && !String.IsNullOrEmpty(mainDoc.Документ.НДС.КнигаПокуп.НаимКнПок))
            {
                sourceFile = new SourceFile(subfolder + "\\" + mainDoc.Документ.НДС.КнигаПокуп.НаимКнПок);
                files.Add(sourceFile);
            }

            if (!onlyFirstSection && mainDoc.Документ.НДС.КнигаПокупДЛ != null && !String.IsNullOrEmpty(mainDoc.Документ.НДС.КнигаПокупДЛ.НаимКнПокДЛ))
            {
                sourceFile = new SourceFile(subfolder + "\\" + mainDoc.Документ.НДС.КнигаПокупДЛ.НаимКнПокДЛ);
                files.Add(sourceFile);
            }

            if (!onlyFirstSection && mainDoc.Документ.НДС.КнигаПрод != null && !String.IsNullOrEmpty(mainDoc.Документ.НДС.КнигаПрод.НаимКнПрод))
            {
                sourceFile = new SourceFile(subfolder + "\\" + mainDoc.Документ.НДС.КнигаПрод.НаимКнПрод);
                files.Add(sourceFile);
            }

            if (!onlyFirstSection && mainDoc.Документ.НДС.КнигаПродДЛ != null && !String.IsNullOrEmpty(mainDoc.Документ.НДС.КнигаПродДЛ.НаимКнПродДЛ))
            {
                sourceFile = new SourceFile(subfolder + "\\" + mainDoc.Документ.НДС.КнигаПродДЛ.НаимКнПродДЛ);
                files.Add(sourceFile);
            }

            if (!onlyFirstSection && mainDoc.Документ.НДС.ЖУчВыстСчФ != null && !String.IsNullOrEmpty(mainDoc.Документ.НДС.ЖУчВыстСчФ.НаимЖУчВыстСчФ))
            {
                sourceFile = new SourceFile(subfolder + "\\" + mainDoc.Документ.НДС.ЖУчВыстСчФ.НаимЖУчВыстСчФ);
                files.Add(sourceFile);
            }

            if (!onlyFirstSection && mainDoc.Документ.НДС.ЖУчПолучСчФ != null && !String.IsNullOrEmpty(mainDoc.Документ.НДС.ЖУчПолучСчФ.НаимЖУчПолучСчФ))
            {
                sourceFile = new SourceFile(subfolder + "\\" + mainDoc.Документ.НДС.ЖУчПолучСчФ.НаимЖУчПолучСчФ);
                 files.Add(sourceFile);
            }

            if (!onlyFirstSection && mainDoc.Документ.НДС.ВыстСчФ_1735 != null && !String.IsNullOrEmpty(mainDoc.Документ.НДС.ВыстСчФ_1735.НаимВыстСчФ_1735))
            {
                sourceFile = new SourceFile(subfolder + "\\" + mainDoc.Документ.НДС.ВыстСчФ_1735.НаимВыстСчФ_1735);
                files.Add(sourceFile);
            }

            {
                // Both exits pass the options as bool.ToString() text, "True" or "False", which
                // GetBool in the other overload parses back.
                var convertParams = new ConvertParams { SourceFiles = files, Progress = progress, NextOutputStream = nextOutputStream, PagesPerPdf = pagesPerPdf, ProgressFiles = progressFiles, ReportError = reportError, Options = new Dictionary<string, string> { { "blankPages", blankPages.ToString() }, { "onlyFirstSection", onlyFirstSection.ToString() } } };
                return Convert(convertParams);
            }
        }

        /// <summary>
        /// Конвертироваь xml файл в pdf
        /// </summary>
        /// <returns>Ok</returns>
        public bool Convert(ConvertParams convertParams)
        {
            try
            {
                // This exception, like any thrown below, is caught at the end: its message goes to
                // ReportError and the method returns false.
                if (!convertParams.SourceFiles.Any())
                {
                    throw new Exception("Получен пустой список документов");
                }

                // Slot 0 holds the main file, and slots 1 to 7 hold the files matched by Regex8,
                // Regex81, Regex9, Regex91, Regex10, Regex11 and Regex12. A later file matching
                // the same pattern replaces an earlier one. If no file matches RegexMain, slot 0
                // stays null and reading it below throws, which ends in ReportError.
                var lnums = new List<ISourceFile> {null, null, null, null, null, null, null, null};
                var fileMain = new Regex(RegexMain);
                var file8 = new Regex(Regex8);
                var file81 = new Regex(Regex81);
                var file9 = new Regex(Regex9);
                var file91 = new Regex(Regex91);
                var file10 = new Regex(Regex10);
                var file11 = new Regex(Regex11);
                var file12 = new Regex(Regex12);

                // Both keys must be present or the dictionary indexer throws KeyNotFoundException;
                // the path-based overload always supplies them.
                var onlyFirstSection = Helper.GetBool(convertParams.Options["onlyFirstSection"]);
                var blankPages = Helper.GetBool(convertParams.Options["blankPages"]);

                foreach (var ifile in convertParams.SourceFiles)
                {
                    // The main file is taken even when onlyFirstSection is set; the section slots
                    // then stay null, which skips every section step below.
                    if (fileMain.Match(ifile.Filename).Success)
                        lnums[0] = ifile;

                    if (!onlyFirstSection && file8.Match(ifile.Filename).Success)
                        lnums[1] = ifile;

                    if (!onlyFirstSection && file81.Match(ifile.Filename).Success)
                        lnums[2] = ifile;

                    if (!onlyFirstSection && file9.Match(ifile.Filename).Success)
                        lnums[3] = ifile;

                    if (!onlyFirstSection && file91.Match(ifile.Filename).Success)
                        lnums[4] = ifile;

                    if (!onlyFirstSection && file10.Match(ifile.Filename).Success)
                        lnums[5] = ifile;

                    if (!onlyFirstSection && file11.Match(ifile.Filename).Success)
                        lnums[6] = ifile;

                    if (!onlyFirstSection && file12.Match(ifile.Filename).Success)
                        lnums[7] = ifile;
                }

                // One report object spans all passes, configured with the page limit, the
                // blank-page choice, and the stream, file-progress and progress callbacks.
                var report = new Nds2015Report(convertParams.PagesPerPdf, blankPages, convertParams.NextOutputStream, convertParams.ProgressFiles, convertParams.Progress);

                // Counting passes run for every present section before CreateReport, each on its
                // own content stream, so a section file is opened twice: once here and once in its
                // processing pass. A false from any counting step ends the conversion with false
                // and no ReportError call.
                if (!onlyFirstSection && lnums.Count()>1 && lnums[1] != null && !report.CountPagesSection8(lnums[1].CreateContentStream(), ref _terminate))
                    return false;

                if (!onlyFirstSection && lnums.Count()>2 && lnums[2] != null && !report.CountPagesSection81(lnums[2].CreateContentStream(), ref _terminate))
                    return false;

                if (!onlyFirstSection && lnums.Count()>3 && lnums[3] != null && !report.CountPagesSection9(lnums[3].CreateContentStream(), ref _terminate))
                    return false;

                if (!onlyFirstSection && lnums.Count()>4 && lnums[4] != null && !report.CountPagesSection91(lnums[4].CreateContentStream(), ref _terminate))
                    return false;

                if (!onlyFirstSection && lnums.Count()>5 && lnums[5] != null && !report.CountPagesSection10(lnums[5].CreateContentStream(), ref _terminate))
                    return false;

                if (!onlyFirstSection && lnums.Count() > 6 && lnums[6] != null && !report.CountPagesSection11(lnums[6].CreateContentStream(), ref _terminate))
                    return false;

                if (!onlyFirstSection && lnums.Count() > 7 && lnums[7] != null && !report.CountPagesSection12(lnums[7].CreateContentStream(), ref _terminate))
                    return false;

                // The main file is deserialized again here from slot 0, independent of the read in
                // the path-based overload.
                var xmlSerializer = new XmlSerializer(typeof(NDS_1.Файл));
                NDS_1.Файл mainDoc;
                using (var mainStream = lnums[0].CreateContentStream())
                    mainDoc = (NDS_1.Файл)xmlSerializer.Deserialize(mainStream);
                // The report is built from the main document only after all counting passes; a
                // false here also returns without a ReportError call.
                if (!report.CreateReport(mainDoc, ref _terminate))
                    return false;

                // Processing passes follow the same section order as counting; nothing is read
                // back from these calls, so only an exception or Finish decides the outcome.
                if (!onlyFirstSection && lnums.Count() > 1 && lnums[1] != null)
                    report.ProcSection8(lnums[1].CreateContentStream(), ref _terminate);

                if (!onlyFirstSection && lnums.Count() > 2 && lnums[2] != null)
                    report.ProcSection81(lnums[2].CreateContentStream(), ref _terminate);

                if (!onlyFirstSection && lnums.Count() > 3 && lnums[3] != null)
                    report.ProcSection9(lnums[3].CreateContentStream(), ref _terminate);

                if (!onlyFirstSection && lnums.Count() > 4 && lnums[4] != null)
                    report.ProcSection91(lnums[4].CreateContentStream(), ref _terminate);

                if (!onlyFirstSection && lnums.Count() > 5 && lnums[5] != null)
                    report.ProcSection10(lnums[5].CreateContentStream(), ref _terminate);

                if (!onlyFirstSection && lnums.Count() > 6 && lnums[6] != null)
                    report.ProcSection11(lnums[6].CreateContentStream(), ref _terminate);

                if (!onlyFirstSection && lnums.Count() > 7 && lnums[7] != null)
                    report.ProcSection12(lnums[7].CreateContentStream(), ref _terminate);

                // Finish's result becomes the method's result when no earlier step has failed.
                var res = report.Finish();
                return res;
            }
            catch (Exception ex)
            {
                // Only the exception's own message is forwarded; inner exception messages are not
                // included.
                convertParams.ReportError(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Прерывание операции конвертации
        /// </summary>
        public void Cancel()
        {
            // Only sets the flag that each report call receives by ref; no code in this class sets
            // it back to false.
            _terminate = true;
        }
    }
}
