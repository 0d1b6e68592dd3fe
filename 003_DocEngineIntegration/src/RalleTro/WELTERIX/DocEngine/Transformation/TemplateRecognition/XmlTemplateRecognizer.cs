/*
 * Recognizes XML that the XmlToPdf visualizers can draw by reading the whole document once with a
 * forward-only XmlReader. It takes ИдФайл and ВерсФорм from a root Файл element and КНД from a
 * Документ element directly under it. Malformed XML raises a TemplateException, and an unsupported
 * VAT format version raises an IncorrectMetaInfoException. A recognized document yields one
 * XmlFileImporter that carries the raw bytes, and any other document yields an empty list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;

namespace RalleTro.WELTERIX.DocEngine.Transformation.TemplateRecognition
{
    /// <summary>
    /// Распознает форматы, которые рисует визуализатор XmlToPdf, по корню Файл (ВерсФорм)
    /// и элементу Документ (КНД)
    /// </summary>
    internal class XmlTemplateRecognizer : ITemplateRecognizer
    {
        /// <summary>
        /// Налоговая декларация по НДС
        /// </summary>
        public const string KndNds = "1151001";

        /// <summary>
        /// Уведомление о контролируемых сделках
        /// </summary>
        public const string KndControlledDeals = "1110025";

        /// <summary>
        /// Only the VAT declaration is checked against this list; a controlled-deals file passes
        /// with any version, including a missing one.
        /// </summary>
        private static readonly string[] NdsVersions = { "5.04", "5.05", "5.06" };

        public IEnumerable<FileImporterBase> RecognizeMulti(string fileName, byte[] content, IProcessProgress progress)
        {
            progress.StepCount = 1;

            string fileId = null;
            string version = null;
            string knd = null;
            bool isFile = false;
            try
            {
                // Файл читается до конца, чтобы нарушенная структура обнаружилась здесь
                using (var reader = XmlReader.Create(new MemoryStream(content)))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType != XmlNodeType.Element)
                        {
                            continue;
                        }
                        // The depth-0 check limits this to the root. A root with another name
                        // leaves isFile false and knd null, so the result is empty.
                        if (reader.Depth == 0 && reader.Name == "Файл")
                        {
                            isFile = true;
                            fileId = reader.GetAttribute("ИдФайл");
                            version = reader.GetAttribute("ВерсФорм");
                        }
                        else if (isFile && reader.Depth == 1 && reader.Name == "Документ")
                        {
                            // When there are several Документ children, the KND of the last one is
                            // kept.
                            knd = reader.GetAttribute("КНД");
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                throw new TemplateException(string.Format("нарушена структура файла. Техническая информация: {0}.", ex.Message), ex);
            }

            var importers = new List<FileImporterBase>();
            if (knd == KndNds || knd == KndControlledDeals)
            {
                // For example, KND 1151001 with version 5.03, or with no ВерсФорм at all, throws,
                // while version 5.05 passes.
                if (knd == KndNds && !NdsVersions.Contains(version))
                {
                    throw new IncorrectMetaInfoException(string.Format("Версия формата {0} формы по КНД {1} не поддерживается", version, knd));
                }

                // Имя файла нужно визуализатору декларации (он раскладывает файлы по именам);
                // по формату оно совпадает с ИдФайл
                importers.Add(new XmlFileImporter(new XmlRepresentation
                {
                    Knd = knd,
                    FormatVersion = version,
                    FileName = string.IsNullOrEmpty(fileName) ? fileId + ".xml" : Path.GetFileName(fileName),
                    Content = content,
                }));
            }

            // Progress is marked complete only on success; both exception paths leave it
            // unfinished.
            progress.CompletedSteps = 1;
            return importers;
        }
    }
}
