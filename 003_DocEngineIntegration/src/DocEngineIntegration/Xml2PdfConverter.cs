/*
 * Converts an XML document to PDF through the document engine's recognize, import and export
 * stages. All public entry points read the source file and pass its bytes to
 * ConvertContentXmlToPdf. That method takes the first importer offered by the template recognizer,
 * imports the content into an XmlRepresentation and exports it with PdfExporter into the result
 * file. Progress is split across the stages by fixed shares, and error protocols returned after
 * import and export are turned into exceptions. The static constructor clears the profiling log
 * that Profiler appends to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Jalmevo.WELTERIX.DocEngine.Interaction;
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;
using RalleTro.WELTERIX.DocEngine;
using RalleTro.WELTERIX.DocEngine.Transformation;
using RalleTro.WELTERIX.DocEngine.Transformation.PDF;
using RalleTro.WELTERIX.DocEngine.Transformation.TemplateRecognition;
using Jalmevo.WELTERIX.KndVersionIdentification;

namespace DocEngineIntegration
{
    public class Xml2PdfConverter : Jalmevo.WELTERIX.DocEngine.Interaction.IDocumentConverter
    {

        /// <summary>
        /// Доля прогресс-бара для процесса распознавания
        /// </summary>
        private const double ProgressPartRecognize = 0.03;

        /// <summary>
        /// Доля прогресс-бара для процесса импорта
        /// </summary>
        private const double ProgressPartImport = 0.05;

        /// <summary>
        /// Доля прогресс-бара для процесса экспорта
        /// </summary>
        private const double ProgressPartExport = 0.92;

        /// <summary>
        /// Extension given to the random result names built in ConvertToDirectory.
        /// </summary>
        const string FileExtension = "pdf";

        /// <summary>
        /// Конвертирует содержимое превьюшки в файл .pdf
        /// </summary>
        /// <param name="content">Содержимое файла</param>
        /// <param name="fileName">Имя файла для конвертации</param>
        /// <param name="resultFileName">Имя файла с результатом конвертации</param>
        /// <param name="processProgress">Объект для отслеживания прогресса процесса конвертации</param>
        /// <param name="performanceCounter">Объект для отслеживания производительности счетчиков</param>
        /// <returns>true - конвертация произведена успешно, false - конвертация завершилась ошибкой</returns>
        private bool ConvertContentXmlToPdf(byte[] content, string fileName, string resultFileName, IProcessProgress processProgress = null, IPerformanceCounter performanceCounter = null)
        {
            // BlankPerformanceCounter ignores every call, so callers that pass no counter pay
            // nothing for the updates below.
            if (performanceCounter == null)
            {
                performanceCounter = new BlankPerformanceCounter();
            }

            if (processProgress == null)
            {
                processProgress = new NullProcessProgress();
            }

            // Each stage gets its own part of the bar sized by its share: 0.03 for recognition,
            // 0.05 for import and 0.92 for export, which add up to 1.0.
            var progressAggregator = new ProcessProgressAggregator(processProgress);

            // Ticks 1, 2 and 3 of 100 mark the end of recognition, import and export.
            performanceCounter.Init(100);

            ITemplateRecognizer recognizer = TemplateRecognizerFactory.Instance.GetProvider();

            FileImporterBase importer;
            IEnumerable<FileImporterBase> metaSuccessImporters;
            try
            {
                // The recognizer receives formatFileName from the callers as its file name,
                // together with the bytes; only the first importer it returns is used.
                metaSuccessImporters = recognizer.RecognizeMulti(fileName, content, progressAggregator.CreateProgressPart(ProgressPartRecognize));
                importer = metaSuccessImporters.FirstOrDefault();
                if (importer == null)
                {
                    // This plain Exception is not caught by the catch clauses below and reaches
                    // the caller.
                    throw new Exception("Не удалось распознать формат файла");
                }
            }
            catch (RalleTro.WELTERIX.DocEngine.TemplateException ex)
            {
                // Engine-specific exceptions are re-thrown as plain Exception with the same
                // message, so callers see one exception type but lose the original type and stack
                // trace.
                throw new Exception(ex.Message);
            }
            catch (IncorrectMetaInfoException ex)
            {
                throw new Exception(ex.Message);
            }


            performanceCounter.Update(1, "recognize");

            if (importer == null)
            {
                throw new NotSupportedException("Формат файла не распознан");
            }

            TransformationProtocol transformationProtocol;
            // The out protocol reports problems found during import and is checked only after the
            // counter tick.
            XmlRepresentation xmlRepresentation = importer.Import(out transformationProtocol, progressAggregator.CreateProgressPart(ProgressPartImport));

            performanceCounter.Update(2, "import");
            // Throws if import reported errors, before any output file is created.
            ThrowProtocolException(transformationProtocol);

            // File.Create creates or truncates the result file; an export error thrown inside this
            // block leaves that file behind, possibly partly written.
            using (FileStream fs = File.Create(resultFileName))
            {
                // The exporter takes a list of representations, here holding just one.
                List<XmlRepresentation> xmlRepresentations = new List<XmlRepresentation>();
                xmlRepresentations.Add(xmlRepresentation);

                IExporter exporter = new PdfExporter();
                exporter.Export(xmlRepresentations, fs, out transformationProtocol, progressAggregator.CreateProgressPart(ProgressPartExport));
                
                performanceCounter.Update(3, "export");
                ThrowProtocolException(transformationProtocol);
            }

            var fileInfo = new FileInfo(resultFileName);

            // Success means the file exists and is not empty, so an export that writes nothing
            // without reporting errors gives false.
            return fileInfo.Exists && fileInfo.Length > 0;
        }

        /// <summary>
        /// Runs once per application domain, on first use of the class. It removes profile.txt from
        /// the current directory so Profiler snapshots start a new log; File.Delete does nothing if
        /// the file is absent.
        /// </summary>
        static Xml2PdfConverter()
        {
            File.Delete("profile.txt");
        }

        private void ThrowProtocolException(TransformationProtocol protocol)
        {
            // Only the Errors status throws; any other status returns silently.
            if (protocol.Status != TransformationStatus.Errors)
            {
                return;
            }

            // Every error message goes on its own line of the exception text, so two errors give
            // two lines.
            var bldr = new System.Text.StringBuilder();
            foreach (var err in protocol.Errors)
            {
                bldr.AppendLine(err.MessageText);
            }
            throw new Exception(bldr.ToString());
        }

        #region IDocumentConverter Members

        /// <summary>
        /// Returns false only for a missing source; conversion failures surface as exceptions
        /// instead. This overload adds a UTF-8 BOM where needed and uses no performance counter.
        /// </summary>
        public bool Convert(string sourceFilePath, string resultFilePath, string formatFileName, IProcessProgress processProgress)
        {
            var sourceFileInfo = new System.IO.FileInfo(sourceFilePath);
            if (!sourceFileInfo.Exists)
            {
                return false;
            }

            byte[] sourceContent0 = System.IO.File.ReadAllBytes(sourceFilePath);
            byte[] sourceContent = AddBomForUtf8ContentWithoutBom(sourceContent0);

            return ConvertContentXmlToPdf(sourceContent, formatFileName, resultFilePath, processProgress);
        }

        /// <summary>
        /// Leaves the bytes unchanged unless IdentificationUtils.CanBeUtf8 accepts them and they
        /// lack the EF BB BF prefix. In that case the three preamble bytes are prepended, so 100
        /// bytes become 103.
        /// </summary>
        private byte[] AddBomForUtf8ContentWithoutBom(byte[] sourceContent)
        {
            bool isUtf8 = IdentificationUtils.CanBeUtf8(sourceContent);
            if (!isUtf8)
            {
                return sourceContent;
            }

            // The length check keeps inputs shorter than three bytes from being indexed past their
            // end.
            bool hasBom = sourceContent.Length >= 3 && (sourceContent[0] == 239 /*0xEF*/ && sourceContent[1] == 187 /*0xBB*/ && sourceContent[2] == 191 /*0xBF*/);
            if (hasBom)
            {
                return sourceContent;
            }

            byte[] bom = Encoding.UTF8.GetPreamble();
            return bom.Concat(sourceContent).ToArray();
        }

        /// <summary>
        /// The target gets a random .pdf name, while the source check and any exceptions come from
        /// Convert; FilePath is returned even when Result is false.
        /// </summary>
        public IDocumentConverterResult ConvertToDirectory(string sourceFilePath, string resultDirectoryPath, string formatFileName, IProcessProgress processProgress)
        {
            string fileName = Path.ChangeExtension(Path.Combine(resultDirectoryPath, Path.GetRandomFileName()), FileExtension);

            return new DocumentConverterResult
            {
                FilePath = fileName,
                Result = Convert(sourceFilePath, fileName, formatFileName, processProgress),
            };
        }
        
        /// <summary>
        /// Конвертирует, считая изображение превьюшки уже сформированным.
        /// </summary>
        /// <param name="sourceFilePath">Путь к файлу-источнику превьюшки</param>
        /// <param name="resultFilePath">Путь к файлу с результатами конвертации в формат PDF</param>
        /// <param name="processProgress">Объект для отслеживания прогресса процесса конвертации</param>
        /// <param name="performanceCounter">Объект для мониторинга производительности усройтсв</param>
        /// <returns>true - конвертация произведена успешно, false - конвертация завершилась ошибкой</returns>
        public bool Convert(string sourceFilePath, string resultFilePath, string formatFileName, IProcessProgress processProgress, IPerformanceCounter performanceCounter)
        {
            FileInfo sourceFileInfo = new FileInfo(sourceFilePath);
            if (!sourceFileInfo.Exists)
            {
                return false;
            }

            // Unlike the four-argument overload, this one passes the bytes on without adding a BOM
            // and forwards the caller's performance counter.
            byte[] sourceContent = System.IO.File.ReadAllBytes(sourceFilePath);

            return ConvertContentXmlToPdf(sourceContent, formatFileName, resultFilePath, processProgress, performanceCounter);
        }

        #endregion
    }
}
