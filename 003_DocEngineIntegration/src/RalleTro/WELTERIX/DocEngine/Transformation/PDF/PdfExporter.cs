/*
 * Renders each representation to PDF with the XmlToPdf visualizers and writes the result to the
 * caller's stream. Every output stream a visualizer requests is created as a MemoryStream and kept
 * in parts through the nextOutputStream callback. A single part is copied as is, while several
 * parts are merged page by page with PdfSharp into one document. Errors reported by the VAT
 * visualizer are gathered in the returned protocol, and progress is reported as one step covering
 * the whole export.
 */
using System.Collections.Generic;
using System.IO;
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using RalleTro.WELTERIX.DocEngine.Transformation.TemplateRecognition;
using XmlToPdf;

namespace RalleTro.WELTERIX.DocEngine.Transformation.PDF
{
    /// <summary>
    /// Экспорт распознанных документов в PDF визуализатором XmlToPdf: декларация по НДС через Nds2015,
    /// уведомление о контролируемых сделках через ControlledDeals
    /// </summary>
    public class PdfExporter : IExporter
    {
        /// <summary>
        /// Страниц в одной части визуализатора: документ выводится одной частью
        /// </summary>
        private const int PagesPerPdf = 100000;

        public void Export(IEnumerable<XmlRepresentation> representations, Stream stream, out TransformationProtocol protocol, IProcessProgress progress)
        {
            var result = new TransformationProtocol();
            var parts = new List<MemoryStream>();
            // Each request from a visualizer adds a new part, and parts stay in request order, so
            // the merged PDF follows rendering order. The page and file arguments are ignored.
            GetNextOutputStream nextOutputStream = (page, pageLimit, fileNumber, totalFiles) =>
            {
                var part = new MemoryStream();
                parts.Add(part);
                return part;
            };
            // The visualizer progress callbacks do nothing; only the outer one-step progress is
            // reported.
            UpdateProgress updateProgress = (processedStep, totalSteps) => { };
            UpdateProgressFiles updateProgressFiles = (processedStep, totalSteps) => { };

            progress.StepCount = 1;
            foreach (var representation in representations)
            {
                var sourceFile = new ContentSourceFile(representation);
                // Any representation whose KND is not the VAT one is rendered as a
                // controlled-deals notification.
                if (representation.Knd == XmlTemplateRecognizer.KndNds)
                {
                    new Nds2015().Convert(new ConvertParams
                    {
                        SourceFiles = new List<ISourceFile> { sourceFile },
                        Progress = updateProgress,
                        NextOutputStream = nextOutputStream,
                        PagesPerPdf = PagesPerPdf,
                        ProgressFiles = updateProgressFiles,
                        ReportError = errorMsg => result.Errors.Add(new TransformationMessage { MessageText = errorMsg }),
                        Options = new Dictionary<string, string>
                        {
                            { "blankPages", false.ToString() },
                            { "onlyFirstSection", false.ToString() },
                            { "fc_new_vis_nds", false.ToString() },
                            { "fc_format_version", representation.FormatVersion },
                        },
                        SignParams = new Dictionary<string, string>(),
                    });
                }
                else
                {
                    new ControlledDeals().visualizeControlledDeals(sourceFile, updateProgress, nextOutputStream, PagesPerPdf, updateProgressFiles, false, representation.FormatVersion);
                }
            }

            // With zero parts, for example when representations is empty, nothing is written to
            // stream.
            if (parts.Count == 1)
            {
                byte[] pdf = parts[0].ToArray();
                stream.Write(pdf, 0, pdf.Length);
            }
            else if (parts.Count > 1)
            {
                // Несколько документов сводятся в один PDF
                using (var document = new PdfDocument())
                {
                    foreach (var part in parts)
                    {
                        // ToArray gives the reader its own stream positioned at zero, and Import
                        // mode allows pages to be copied into another document.
                        using (var input = PdfReader.Open(new MemoryStream(part.ToArray()), PdfDocumentOpenMode.Import))
                        {
                            for (int i = 0; i < input.PageCount; i++)
                            {
                                document.AddPage(input.Pages[i]);
                            }
                        }
                    }
                    // Passing false leaves the target stream open for the caller.
                    document.Save(stream, false);
                }
            }

            // These lines run only when the export completes normally, so an exception from a
            // visualizer leaves protocol unassigned.
            progress.CompletedSteps = 1;
            protocol = result;
        }
    }
}
