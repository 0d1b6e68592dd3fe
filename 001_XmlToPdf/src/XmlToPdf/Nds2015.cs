/*
 * Turns a main return XML file and the files it references into PDF output. The public entry point
 * takes the main file's path. It reads the main file's НДС element to collect the referenced files
 * from the same directory, packs the flags into a string options dictionary, and hands everything
 * to the ConvertParams overload. That overload sorts the files into eight fixed slots by file-name
 * pattern and drives Nds2015Report through CreateReport and then Finish. Structure errors come
 * back as a plain Exception whose message may include the file name. Other failures go to the
 * ReportError callback and the method returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Delimon.Win32.IO;
using PdfConverter;
using XmlToPdf.Helpers;

namespace XmlToPdf
{
    /// <summary>
    /// Implements IXmlToPdf for this format and inherits the _terminate cancellation flag from
    /// XmlToPdfCanceller, which is handed to the report while it is built.
    /// </summary>
    public class Nds2015 : XmlToPdfCanceller, IXmlToPdf
    {

        #region RegExps
        /// <summary>
        /// Each pattern is anchored at both ends and has the same tail: two 4-digit groups, then
        /// either 12 digits or 14 digits + 2 word characters + 3 digits, then 8 digits, then 1 to
        /// 36 non-space characters and ".xml". The main pattern has "NO_NDS_" right after the
        /// start. The others have "NO_NDS." plus a suffix, so no name can match two patterns; for
        /// example "NO_NDS.8_" is not matched by the "NO_NDS.81_" pattern, because of the
        /// underscore.
        /// </summary>
        const string RegexMain = @"^NO_NDS_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        const string Regex8 = @"^NO_NDS\.8_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        const string Regex81 = @"^NO_NDS\.81_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        const string Regex9 = @"^NO_NDS\.9_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        const string Regex91 = @"^NO_NDS\.91_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        const string Regex10 = @"^NO_NDS\.10_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        const string Regex11 = @"^NO_NDS\.11_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        const string Regex12 = @"^NO_NDS\.12_\d{4}_\d{4}_(\d{12}|\d{14}\w{2}\d{3})_\d{8}_\S{1,36}\.xml$";
        #endregion

        /// <param name="inputFile">Входной файл Xml</param>
        /// <param name="progress">Функция репортинга процесса выполнения</param>
        /// <param name="nextOutputFilename">Функция получения наименования выходного файла</param>
        /// <param name="pagesPerPdf">Количеств страниц в результирующем PDF файле</param>
        public bool Convert(string inputFile, string outputFile, UpdateProgress progress, GetNextOutputFilename nextOutputFilename, int pagesPerPdf, UpdateProgressFiles progressFiles, ReportError reportError, bool blankPages, bool onlyFirstSection, bool fc_new_vis_nds, string versForm)
        {
            // Stays false unless a conversion call below returns true; an exception leaves the
            // method before it is returned.
            bool ResPdfReport = false;
            // Set only after more than one file has been collected, and read only by the catch
            // blocks. It decides whether the error message names the main input file; the name
            // shown is always the main file's, even when the fault was in a referenced file.
            var filesError = false;
            try
            {
                // Made absolute so that dirNDSFiles is a full directory, which
                // GetReferencedFilePath needs for its containment check.
                inputFile = Path.GetFullPath(inputFile);
                var dirNDSFiles = Path.GetDirectoryName(inputFile);
                // Adapts the caller's file-name callback into the stream callback the report
                // expects. An empty name yields a null stream instead of a file; otherwise the
                // named file is opened for writing with no sharing.
                GetNextOutputStream getNextOutputStream = (page, limit, fileNumber, totalFiles) =>
                                                          {
                                                              string nextOutputFilename1 = nextOutputFilename.Invoke(page, limit, fileNumber, totalFiles);
                                                              if (nextOutputFilename1 == string.Empty) return null;
                                                              return File.Open(nextOutputFilename1, FileMode.Create, FileAccess.Write, FileShare.None);
                                                          };
                // A file whose name does not match the main pattern is converted alone. Its own
                // contents are never read here for references, and onlyFirstSection is forced to
                // false for it.
                var regexMainInstance = new Regex(RegexMain, RegexOptions.IgnoreCase);
                if (!regexMainInstance.Match(Path.GetFileName(inputFile)).Success)
                {
                    var sourceFiles = new List<ISourceFile> {new SourceFile(inputFile)};
                    ResPdfReport = Convert(new ConvertParams
                                           {
                                               SourceFiles = sourceFiles,
                                               Progress = progress,
                                               NextOutputStream = getNextOutputStream,
                                               PagesPerPdf = pagesPerPdf,
                                               ProgressFiles = progressFiles,
                                               ReportError = reportError,
                                               Options = new Dictionary<string, string>
                                                         {
                                                             {
                                                                 "blankPages",
                                                                 blankPages.ToString()
                                                             },
                                                             {
                                                                 "onlyFirstSection",
                                                                 false.ToString()
                                                             },
                                                             {
                                                                 "fc_new_vis_nds",
                                                                 fc_new_vis_nds.ToString()
                                                             },
                                                             {
                                                                 "fc_format_version",
                                                                 versForm
                                                             }
                                                         },
                                               SignParams = new Dictionary<string, string>()
                                           });
                }
                else
                {
                    var sourceFiles = new List<ISourceFile>();
                    var mainNdsFile = new SourceFile(inputFile);
                    sourceFiles.Add(mainNdsFile);
                    // The main file is deserialized here only to read the names of the referenced
                    // files; the conversion itself reopens it through the source list.
                    var xmlSer = new XmlSerializer(typeof (NDS_1.Файл));
                    NDS_1.Файл ndsInstance;
                    using (var contentStream = sourceFiles[0].CreateContentStream())
                        ndsInstance = (NDS_1.Файл) xmlSer.Deserialize(contentStream);
                    // With no Документ or НДС element there are no references to follow, so the
                    // main file is converted alone, with the caller's onlyFirstSection value.
                    if (ndsInstance.Документ == null || ndsInstance.Документ.НДС == null)
                    {
                        ResPdfReport = Convert(new ConvertParams
                                               {
                                                   SourceFiles = sourceFiles,
                                                   Progress = progress,
                                                   NextOutputStream = getNextOutputStream,
                                                   PagesPerPdf = pagesPerPdf,
                                                   ProgressFiles = progressFiles,
                                                   ReportError = reportError,
                                                   Options = new Dictionary<string, string>
                                                             {
                                                                 {
                                                                     "blankPages",
                                                                     blankPages.ToString()
                                                                 },
                                                                 {
                                                                     "onlyFirstSection",
                                                                     onlyFirstSection.ToString()
                                                                 },
                                                                 {
                                                                     "fc_new_vis_nds",
                                                                     fc_new_vis_nds.ToString()
                                                                 },
                                                                 {
                                                                     "fc_format_version",
                                                                     versForm
                                                                 }
                                                             },
                                                   SignParams = new Dictionary<string, string>()
                                               });
                    }
                    else
                    {
                        // Referenced files are collected only when the whole return is wanted.
                        // Each one is added only when its element exists and its name is
                        // non-empty, and always in the same order, with the main file first.
                        if (!onlyFirstSection)
                        {
                            if (ndsInstance.Документ.НДС.КнигаПокуп != null && !string.IsNullOrEmpty(ndsInstance.Документ.НДС.КнигаПокуп.НаимКнПок))
                            {
                                var file1 = new SourceFile(GetReferencedFilePath(dirNDSFiles, ndsInstance.Документ.НДС.КнигаПокуп.НаимКнПок));
                                sourceFiles.Add(file1);
                            }

                            if (ndsInstance.Документ.НДС.КнигаПокупДЛ != null && !string.IsNullOrEmpty(ndsInstance.Документ.НДС.КнигаПокупДЛ.НаимКнПокДЛ))
                            {
                                var file2 = new SourceFile(GetReferencedFilePath(dirNDSFiles, ndsInstance.Документ.НДС.КнигаПокупДЛ.НаимКнПокДЛ));
                                sourceFiles.Add(file2);
                            }

                            if (ndsInstance.Документ.НДС.КнигаПрод != null && !string.IsNullOrEmpty(ndsInstance.Документ.НДС.КнигаПрод.НаимКнПрод))
                            {
                                var file3 = new SourceFile(GetReferencedFilePath(dirNDSFiles, ndsInstance.Документ.НДС.КнигаПрод.НаимКнПрод));
                                sourceFiles.Add(file3);
                            }

                            if (ndsInstance.Документ.НДС.КнигаПродДЛ != null && !string.IsNullOrEmpty(ndsInstance.Документ.НДС.КнигаПродДЛ.НаимКнПродДЛ))
                            {
                                var file4 = new SourceFile(GetReferencedFilePath(dirNDSFiles, ndsInstance.Документ.НДС.КнигаПродДЛ.НаимКнПродДЛ));
                                sourceFiles.Add(file4);
                            }

                            if (ndsInstance.Документ.НДС.ЖУчВыстСчФ != null && !string.IsNullOrEmpty(ndsInstance.Документ.НДС.ЖУчВыстСчФ.НаимЖУчВыстСчФ))
                            {
                                var file5 = new SourceFile(GetReferencedFilePath(dirNDSFiles, ndsInstance.Документ.НДС.ЖУчВыстСчФ.НаимЖУчВыстСчФ));
                                sourceFiles.Add(file5);
                            }

                            if (ndsInstance.Документ.НДС.ЖУчПолучСчФ != null && !string.IsNullOrEmpty(ndsInstance.Документ.НДС.ЖУчПолучСчФ.НаимЖУчПолучСчФ))
                            {
                                var file6 = new SourceFile(GetReferencedFilePath(dirNDSFiles, ndsInstance.Документ.НДС.ЖУчПолучСчФ.НаимЖУчПолучСчФ));
                                sourceFiles.Add(file6);
                            }

                            if (ndsInstance.Документ.НДС.ВыстСчФ_1735 != null && !string.IsNullOrEmpty(ndsInstance.Документ.НДС.ВыстСчФ_1735.НаимВыстСчФ_1735))
                            {
                                var file7 = new SourceFile(GetReferencedFilePath(dirNDSFiles, ndsInstance.Документ.НДС.ВыстСчФ_1735.НаимВыстСчФ_1735));
                                sourceFiles.Add(file7);
                            }
                        }

                        // More than one entry means at least one referenced file was added, so
                        // later structure errors will name the main file.
                        if (sourceFiles.Count > 1) filesError = true;
                        ResPdfReport = Convert(new ConvertParams
                                               {
                                                   SourceFiles = sourceFiles,
                                                   Progress = progress,
                                                   NextOutputStream = getNextOutputStream,
                                                   PagesPerPdf = pagesPerPdf,
                                                   ProgressFiles = progressFiles,
                                                   ReportError = reportError,
                                                   Options = new Dictionary<string, string>
                                                             {
                                                                 {
                                                                     "blankPages",
                                                                     blankPages.ToString()
                                                                 },
                                                                 {
                                                                     "onlyFirstSection",
                                                                     onlyFirstSection.ToString()
                                                                 },
                                                                 {
                                                                     "fc_new_vis_nds",
                                                                     fc_new_vis_nds.ToString()
                                                                 },
                                                                 {
                                                                     "fc_format_version",
                                                                     versForm
                                                                 }
                                                             },
                                                   SignParams = new Dictionary<string, string>()
                                               });
                    }
                }
            }
            catch (InvalidOperationException e)
            {
                // XmlSerializer wraps malformed input in InvalidOperationException, and
                // GetReferencedFilePath throws the same type, so both surface here. The format
                // without {0} simply ignores the file-name argument. The plain Exception thrown
                // from either catch is not caught again in this method and reaches the caller.
                throw new Exception(string.Format(filesError ? "нарушена структура файла {0}. Техническая информация: {1}." : "нарушена структура файла. Техническая информация: {1}.", Path.GetFileName(inputFile), e.Message));
            }
            catch (XmlException e)
            {
                throw new Exception(string.Format(filesError ? "нарушена структура файла {0}. Техническая информация: {1}." : "нарушена структура файла. Техническая информация: {1}.", Path.GetFileName(inputFile), e.Message));
            }
            return ResPdfReport;
        }

        /// <summary>
        /// Resolves a referenced name against the main file's directory and refuses any result
        /// outside it. For example, directory "C:\data" and name "..\x.xml" resolve to "C:\x.xml".
        /// That path does not start with "C:\data\", so InvalidOperationException is thrown and the
        /// public Convert reports it as a structure error.
        /// </summary>
        private static string GetReferencedFilePath(string directory, string fileName)
        {
            var fullPath = Path.GetFullPath(directory + @"\" + fileName);
            // The trailing backslash is trimmed first so that a directory already ending in "\"
            // does not get a doubled separator. It is then added back so that a sibling such as
            // "C:\data2\x.xml" does not pass a prefix test against "C:\data".
            var prefix = Path.GetFullPath(directory.TrimEnd('\\') + @"\");
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                throw new InvalidOperationException(string.Format("файл {0} находится вне каталога {1}", fileName, directory));
            return fullPath;
        }

        public bool Convert(ConvertParams convertParams)
        {
            try
            {
                // An empty list is thrown as a plain Exception, so the final catch passes it to
                // ReportError and the method returns false.
                if (!convertParams.SourceFiles.Any()) throw new Exception("Получен пустой список документов");

                // Slot 0 takes the main file, and slots 1 to 7 take the files matching Regex8,
                // Regex81, Regex9, Regex91, Regex10, Regex11 and Regex12 in that order. Slots with
                // no match stay null, and the report receives all eight positions.
                var sourceFiles = new List<ISourceFile> {null, null, null, null, null, null, null, null};

                #region Обработка конвертеров
                var regexMainInstance = new Regex(RegexMain, RegexOptions.IgnoreCase);
                var regex8Instance = new Regex(Regex8, RegexOptions.IgnoreCase);
                var regex81Instance = new Regex(Regex81, RegexOptions.IgnoreCase);
                var regex9Instance = new Regex(Regex9, RegexOptions.IgnoreCase);
                var regex91Instance = new Regex(Regex91, RegexOptions.IgnoreCase);
                var regex10Instance = new Regex(Regex10, RegexOptions.IgnoreCase);
                var regex11Instance = new Regex(Regex11, RegexOptions.IgnoreCase);
                var regex12Instance = new Regex(Regex12, RegexOptions.IgnoreCase);

                // All four keys are read with the indexer, so a dictionary without one of them
                // throws KeyNotFoundException, which the final catch reports.
                bool onlyFirstSection = Helper.GetBool(convertParams.Options["onlyFirstSection"]);
                bool blankPages = Helper.GetBool(convertParams.Options["blankPages"]);
                bool fc_new_vis_nds = Helper.GetBool(convertParams.Options["fc_new_vis_nds"]);
                string versForm = convertParams.Options["fc_format_version"];
                bool portret = true;

                // A file matching no pattern is dropped silently. When two files match the same
                // pattern, the later one in the input order wins its slot. With onlyFirstSection
                // only slot 0 can be filled.
                foreach (var sourceFile in convertParams.SourceFiles)
                {
                    if (regexMainInstance.Match(sourceFile.Filename).Success) sourceFiles[0] = sourceFile;
                    if (!onlyFirstSection && regex8Instance.Match(sourceFile.Filename).Success) sourceFiles[1] = sourceFile;
                    if (!onlyFirstSection && regex81Instance.Match(sourceFile.Filename).Success) sourceFiles[2] = sourceFile;
                    if (!onlyFirstSection && regex9Instance.Match(sourceFile.Filename).Success) sourceFiles[3] = sourceFile;
                    if (!onlyFirstSection && regex91Instance.Match(sourceFile.Filename).Success) sourceFiles[4] = sourceFile;
                    if (!onlyFirstSection && regex10Instance.Match(sourceFile.Filename).Success) sourceFiles[5] = sourceFile;
                    if (!onlyFirstSection && regex11Instance.Match(sourceFile.Filename).Success) sourceFiles[6] = sourceFile;
                    if (!onlyFirstSection && regex12Instance.Match(sourceFile.Filename).Success) sourceFiles[7] = sourceFile;
                }
                #endregion

                #region Настройка библиотеки
                // The list always holds eight entries, so this test depends only on whether slot 0
                // is empty or fc_new_vis_nds is set. In either case the section restriction is
                // lifted and portret is cleared before the report is created.
                if ((sourceFiles.Any() && sourceFiles[0] == null) || fc_new_vis_nds)
                {
                    onlyFirstSection = false;
                    portret = false;
                }

                var report = new Nds2015Report(convertParams.PagesPerPdf,
                                               blankPages,
                                               convertParams.NextOutputStream,
                                               convertParams.ProgressFiles,
                                               convertParams.Progress,
                                               fc_new_vis_nds, 
                                               versForm, 
                                               convertParams.SignParams);
                #endregion

                // _terminate is passed by reference so the report sees a change made to it while
                // it runs. If CreateReport returns false, Finish is skipped and the method returns
                // false.
                if (!report.CreateReport(ref _terminate, sourceFiles, onlyFirstSection, portret)) return false;

                return report.Finish();
            }
            #region Обработка исключений
            catch (NdsException e)
            {
                // The original option is read again instead of the local variable, because the
                // local one may have been reset above. Only when that option was false and
                // e.XmlFileNumber is a valid index into the incoming list, not into the slot list,
                // does the message carry that file's name.
                if (!Helper.GetBool(convertParams.Options["onlyFirstSection"]))
                {
                    if (convertParams.SourceFiles != null && convertParams.SourceFiles.Count() >= e.XmlFileNumber + 1 && convertParams.SourceFiles[e.XmlFileNumber] != null)
                    {
                        throw new Exception(string.Format("нарушена структура файла {0}. Техническая информация: {1}.", Path.GetFileName(convertParams.SourceFiles[e.XmlFileNumber].Filename), e.Message));
                    }
                }
                throw new Exception(string.Format("нарушена структура файла. Техническая информация: {0}.", e.Message));
            }
            catch (InvalidOperationException e)
            {
                // Here the name shown is always the first incoming file's, whichever file caused
                // the exception.
                if (!Helper.GetBool(convertParams.Options["onlyFirstSection"]))
                {
                    if (convertParams.SourceFiles != null && convertParams.SourceFiles.Any() && convertParams.SourceFiles[0] != null)
                    {
                        throw new Exception(string.Format("нарушена структура файла {0}. Техническая информация: {1}.", Path.GetFileName(convertParams.SourceFiles[0].Filename), e.Message));
                    }
                }
                throw new Exception(string.Format("нарушена структура файла. Техническая информация: {0}.", e.Message));
            }
            catch (XmlException e)
            {
                // The choice is made by picking between the two format strings, and the one
                // without {0} ignores the name. SourceFiles[0] is read before the choice, so the
                // file-name argument is evaluated either way.
                throw new Exception(string.Format(Helper.GetBool(convertParams.Options["onlyFirstSection"]) ? "нарушена структура файла. Техническая информация: {1}." : "нарушена структура файла {0}. Техническая информация: {1}.", Path.GetFileName(Path.GetFileName((convertParams.SourceFiles[0].Filename))), e.Message));
            }
            catch (Exception e)
            {
                // Any other exception, including the empty-list one, is not rethrown. Its message
                // goes to the caller's ReportError callback, and the method falls through to
                // return false.
                convertParams.ReportError(e.Message);
            }
            #endregion
            return false;
        }
    }
}
