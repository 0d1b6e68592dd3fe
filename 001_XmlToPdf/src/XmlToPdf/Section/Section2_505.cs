/*
 * Draws section 2 pages of format 505 declarations, one page per tax-agent entry in СумУплНА. Each
 * page shows the taxpayer's numbers, the foreign organisation's КПП, the seller's name and INN,
 * budget and territory codes and the computed tax amounts in rows 010–100. CountPages adds the
 * expected page count to the shared Params.TotalPages. MakePdf then walks the same entries and
 * calls ProcSection for each, or calls it once with null when there are none, so an empty form is
 * still printed. ProcSection appends a page to PdfSection, reports progress and reads every entry
 * field through a null guard.
 */
namespace XmlToPdf.Section
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Serialization;
    using Infragistics.Documents.Reports.Graphics;
    using Infragistics.Documents.Reports.Report;
    using Infragistics.Documents.Reports.Report.Section;
    using Infragistics.Win.UltraWinGrid.DocumentExport;
    using NDS_1_505;
    using XmlToPdf.Helpers;

    /// <summary>
    /// Вывод раздела 2.
    /// </summary>
    public class Section2_505 : SectionBase
    {
        /// <summary>
        /// Инициализация.
        /// </summary>
        /// <param name="inputStream">Входной поток xml.</param>
        /// <param name="globalParams">Входные параметры.</param>
        /// <param name="progress">Ход выполнения.</param>
        /// <param name="section">Секция.</param>
        public Section2_505(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Подстчет количества страниц документа.
        /// </summary>
        /// <param name="nds">Файл.</param>
        /// <param name="terminate">Флаг отмены построения отчета.</param>
        /// <returns>true/false.</returns>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // Pages are counted when Params.BlankPages is set or the section is not
                // blank, the same condition section 1 uses.
                if (Params.BlankPages || !IsBlankSection())
                {
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУплНА != null && nds.Документ.НДС.СумУплНА.Any())
                    {
                        // One page is counted per СумУплНА entry, e.g. three entries add 3 to
                        // TotalPages. When the list is absent or empty, a single page is counted for the
                        // empty form.
                        Params.TotalPages += nds.Документ.НДС.СумУплНА.Count();
                    }
                    else
                    {
                        // The empty-form page matches the single ProcSection(nds, null) call in
                        // MakePdf.
                        Params.TotalPages++;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 2: ", e));
            }
        }

        /// <summary>
        /// Формирование секции PDF.
        /// </summary>
        /// <param name="nds">Файл.</param>
        /// <param name="terminate">Флаг отмены построения отчета.</param>
        /// <returns>true/false.</returns>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            // Cancellation is checked once, before any page is added; returning false leaves
            // PdfSection untouched. The flag is not checked again inside the loop.
            if (terminate)
            {
                return false;
            }

            // есть ли документы раздела 2
            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУплНА != null && nds.Документ.НДС.СумУплНА.Any())
            {
                // Entries are drawn in document order, each on its own page, so the page order
                // follows the XML.
                foreach (var section2 in nds.Документ.НДС.СумУплНА)
                {
                    this.ProcSection(nds, section2);
                }
            }
            else
            {
                // With no entries, ProcSection receives null and every field below falls back to
                // empty cells.
                this.ProcSection(nds, null);
            }

            return true;
        }

        /// <summary>
        /// Обработка секции.
        /// </summary>
        /// <param name="nds">Файл.</param>
        /// <param name="node">Узел.</param>
        /// <returns>true/false.</returns>
        private bool ProcSection(Файл nds, ФайлДокументНДССумУплНА node)
        {
            try
            {
                // As in section 1, each call appends a page sized from Params, with a full-page
                // canvas carrying Params.LinePen.
                var pdfPage = this.PdfSection.AddPage();
                pdfPage.Height = Params.PageHeight;
                pdfPage.Width = Params.PageWidth;
                var pageCanvas = pdfPage.AddCanvas(0, 0);
                pageCanvas.Pen = Params.LinePen;

                // баркод
                this.AddImage(pdfPage, this.Params.Images["s2p0_505"], 60, 18, 88);

                // инн
                this.AddText(pdfPage, 209, 23, "ИНН", Params.NormalTextStyle);
                // The taxpayer's INN and КПП are read the same way as in section 1: an individual
                // supplies only the INN, an organisation supplies both, and anything else leaves
                // them empty.
                string inn = string.Empty, kpp = string.Empty;
                if (nds.Документ != null && nds.Документ.СвНП != null && nds.Документ.СвНП.Item is ФайлДокументСвНПНПФЛ)
                {
                    inn = ((ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item).ИННФЛ;
                }
                else if (nds.Документ != null && nds.Документ.СвНП != null && nds.Документ.СвНП.Item is ФайлДокументСвНПНПЮЛ)
                {
                    inn = ((ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).ИННЮЛ;
                    kpp = ((ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).КПП;
                }

                this.AddFormTable(ref pdfPage, Params.TableParams, 245, 18, 12, inn);

                // кпп
                this.AddText(pdfPage, 209, 53, "КПП", Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, Params.TableParams, 245, 48, 9, kpp);

                // стр
                this.AddText(pdfPage, 420, 53, "Стр.", Params.NormalTextStyle);
                // Unlike section 1, the page number is not zero-padded, so page 2 prints as "2" in
                // the three-cell table.
                this.AddFormTable(ref pdfPage, Params.TableParams, 453, 48, 3, this.Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                // Раздел 2
                this.AddText(pdfPage, 0, 99, new[] { "Раздел 2. Сумма налога, подлежащая уплате в бюджет,", "по данным налогового агента" }, this.Params.TitleTextStyle, TextAlignment.Center);

                // показатели
                this.AddText(pdfPage, 152, 158, "Показатели", this.Params.ItalicTextStyle);
                this.AddText(pdfPage, 181, 176, "1", this.Params.ItalicTextStyle);

                // код строки
                this.AddText(pdfPage, 354, 152, "Код", this.Params.ItalicTextStyle);
                this.AddText(pdfPage, 344, 164, "строки", this.Params.ItalicTextStyle);
                this.AddText(pdfPage, 360, 176, "2", this.Params.ItalicTextStyle);

                // значения показателей
                this.AddText(pdfPage, 531, 158, "Значения показателей", this.Params.ItalicTextStyle);
                this.AddText(pdfPage, 587, 176, "3", this.Params.ItalicTextStyle);

                // КПП подразделения
                this.AddText(pdfPage, 30, 221, new[] { "КПП подразделения иностранной организации,", "состоящей на учете в налоговых органах" }, this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 222, "010", this.Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, Params.TableParams, 388, 220, 9, node == null ? string.Empty : node.КППИно);

                // наименование налогоплательщика
                this.AddText(pdfPage, 30, 276, "Наименование налогоплательщика - продавца", this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 276, "020", this.Params.NormalTextStyle);
                string nimenovanie = string.Empty, innyl = string.Empty;
                // The seller is either an individual or an organisation. For an individual, the
                // surname, given name and patronymic are joined with CRLF, and string
                // concatenation turns a null part into an empty string. For an organisation, its
                // name is used as is. With a null node or item, both values stay empty.
                if (node != null && node.Item != null && node.Item is ФайлДокументНДССумУплНАСведПродФЛ)
                {
                    var item = node.Item as ФайлДокументНДССумУплНАСведПродФЛ;
                    innyl = item.ИННФЛПрод;
                    nimenovanie = item.ФИОПрод.Фамилия;
                    nimenovanie = nimenovanie + "\r\n" + item.ФИОПрод.Имя;
                    nimenovanie = nimenovanie + "\r\n" + item.ФИОПрод.Отчество;
                }
                else if (node != null && node.Item != null && node.Item is ФайлДокументНДССумУплНАСведПродЮЛ)
                {
                    var item = node.Item as ФайлДокументНДССумУплНАСведПродЮЛ;
                    innyl = item.ИННЮЛПрод;
                    nimenovanie = item.НаимПрод;
                }

                // The seller name uses a 20-cell table called with the extra arguments false and
                // 8, unlike the single-line fields. The CRLF breaks from an individual's name are
                // passed through to it.
                this.AddFormTable(ref pdfPage, Params.TableParams, 388, 269, 20, nimenovanie, false, 8);

                // инн налогоплательщика
                this.AddText(pdfPage, 30, 533, "ИНН налогоплательщика - продавца", this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 533, "030", this.Params.NormalTextStyle);
                // Row 030 gets the seller INN found above and stays empty when no seller data is
                // present.
                this.AddFormTable(ref pdfPage, Params.TableParams, 388, 526, 12, innyl);

                // кбк
                this.AddText(pdfPage, 30, 578, "Код бюджетной классификации", this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 578, "040", this.Params.NormalTextStyle);
                // Rows 040 to 100 print the entry's own strings exactly as read from the XML,
                // without parsing, so amounts keep their original formatting.
                this.AddFormTable(ref pdfPage, Params.TableParams, 388, 572, 20, node == null ? string.Empty : node.КБК);

                // ОКТМО
                this.AddText(pdfPage, 30, 623, "Код по ОКТМО", this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 623, "050", this.Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, Params.TableParams, 388, 617, 11, node == null ? string.Empty : node.ОКТМО);

                // СумИсчисл
                this.AddText(pdfPage, 30, 664, "Сумма налога, подлежащая уплате в бюджет", this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 664, "060", this.Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, Params.TableParams, 388, 658, 14, node == null ? string.Empty : node.СумИсчисл);

                // Код операции
                this.AddText(pdfPage, 30, 714, "Код операции", this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 714, "070", this.Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, Params.TableParams, 388, 708, 7, node == null ? string.Empty : node.КодОпер);

                // СумИсчислОтгр
                this.AddText(pdfPage, 30, 755, new[] { "Сумма налога, исчисленная при отгрузке товаров", "(выполнении работ, оказании услуг, передаче", "имущественных прав)" }, this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 753, "080", this.Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, Params.TableParams, 388, 749, 14, node == null ? string.Empty : node.СумИсчислОтгр);

                // СумИсчислОпл
                this.AddText(pdfPage, 30, 818, new[] { "Сумма налога, исчисленная при получении оплаты,", "частичной оплаты в счет предстоящей отгрузки", "товаров (выполнения работ, оказания услуг,", "передачи имущественных прав)" }, this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 820, "090", this.Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, Params.TableParams, 388, 816, 14, node == null ? string.Empty : node.СумИсчислОпл);

                // СумИсчислНА
                this.AddText(pdfPage, 30, 895, new[] { "Сумма налога, исчисленная налоговым агентом с", "оплаты, частичной оплаты при отгрузке товаров", "(выполнении работ, оказании услуг, передаче", "имущественных прав) в счет этой оплаты,", "частичной оплаты" }, this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 897, "100", this.Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, Params.TableParams, 388, 893, 14, node == null ? string.Empty : node.СумИсчислНА);

                // выводим статусы
                this.PdfSection = this.Progress(this.PdfSection, 0);

                // Progress has already been told about this page and may have replaced PdfSection,
                // which the next ProcSection call then uses.
                return true;
            }
            catch (Exception e)
            {
                // The first failing entry aborts the whole section: the exception leaves MakePdf's
                // loop, so later entries get no page.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 2: ", e));
            }
        }
    }
}
