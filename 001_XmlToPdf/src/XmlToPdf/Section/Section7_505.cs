namespace XmlToPdf.Section
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Infragistics.Documents.Reports.Report;
    using Infragistics.Documents.Reports.Report.Section;
    using NDS_1_505;
    using XmlToPdf.Helpers;

    /// <summary>
    /// Has no fields of its own; it reads Params and draws into PdfSection, both reached through
    /// SectionBase.
    /// </summary>
    public class Section7_505 : SectionBase
    {
        public Section7_505(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Adds pages to Params.TotalPages when Params.BlankPages is set or IsBlankSection
        /// returns false; otherwise the total is left unchanged. With rows present the count is the
        /// row count over 21 rows per page, rounded up: 22 rows give Ceiling(22 / 21.0) = 2 pages.
        /// The terminate flag is not read here.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // проверяем предназначен ли раздел для печати
                if (this.Params.BlankPages || !this.IsBlankSection())
                {
                    // Every link of the path is tested before СумОпер7 is read, so a return
                    // without this section is counted without throwing.
                    if (nds.Документ != null &&
                    nds.Документ.НДС != null &&
                    nds.Документ.НДС.ОперНеНал != null &&
                    nds.Документ.НДС.ОперНеНал.СумОпер7 != null)
                    {
                        // проход по таблице
                        this.Params.TotalPages += Math.Max(1, (int)Math.Ceiling(nds.Документ.НДС.ОперНеНал.СумОпер7.Count() / Convert.ToDouble(21)));
                    }
                    else
                    {
                        // Reserves one page for the form that ProcSection prints when there are no
                        // rows.
                        this.Params.TotalPages++;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message Helper.ProcException
                // builds from the section 7 prefix and the original exception.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 7: ", ex));
            }
        }

        /// <summary>
        /// Returns false without drawing if terminate is already set; otherwise it prints at least
        /// one page and returns true.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            if (terminate)
            {
                return false;
            }

            // The rows and their parent node are passed together or not at all, and ProcSection
            // treats the null pair as an empty form.
            if (nds.Документ != null &&
                 nds.Документ.НДС != null &&
                 nds.Документ.НДС.ОперНеНал != null &&
                 nds.Документ.НДС.ОперНеНал.СумОпер7 != null)
            {
                this.ProcSection(nds, nds.Документ.НДС.ОперНеНал.СумОпер7, nds.Документ.НДС.ОперНеНал);
            }
            else
            {
                this.ProcSection(nds, null, null);
            }

            return true;
        }

        private bool ProcSection(
            Файл nds,
            ФайлДокументНДСОперНеНалСумОпер7[] node,
            ФайлДокументНДСОперНеНал rootNode)
        {
            try
            {
                // counter is the number of rows to cover, kept at least 1 so the form is still
                // printed with a null or empty array.
                int counter = 1;
                if (rootNode != null && node != null)
                {
                    // проход по форме
                    counter = node.Count();
                    if (counter == 0)
                    {
                        counter = 1;
                    }
                }

                // kf is advanced both here and in the row loop. For 30 rows, page one prints rows
                // 0 to 20 and leaves kf at 21. The decrement below makes it 20 and this increment
                // makes it 21. Page two prints rows 21 to 29 and blanks after them, kf ends at 42,
                // and the loop stops after two pages.
                for (int kf = 0; kf < counter; kf++)
                {
                    // Each page is appended to the current PdfSection, which the Progress call at
                    // the end of the iteration may replace.
                    ISectionPage page = this.PdfSection.AddPage();
                    page.Height = this.Params.PageHeight;
                    page.Width = this.Params.PageWidth;
                    // Sets Params.LinePen on a canvas anchored at the page origin.
                    page.AddCanvas(0, 0).Pen = this.Params.LinePen;

                    // страница 0
                    // barcode
                    this.AddImage(page, this.Params.Images["s7p0_505"], 60, 18, 88, true);

                    // ИНН and КПП are worked out again on every page from the same СвНП data.
                    this.AddText(page, 209, 23, "ИНН", this.Params.NormalTextStyle);
                    var inn = string.Empty;
                    var kpp = string.Empty;
                    // A ФайлДокументСвНПНПФЛ Item fills only the ИНН and leaves КПП empty. A
                    // ФайлДокументСвНПНПЮЛ fills both. Any other Item, or a missing СвНП, leaves
                    // both cells blank.
                    if (nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var npfl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (npfl != null)
                        {
                            inn = npfl.ИННФЛ;
                        }
                        else
                        {
                            var npul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (npul != null)
                            {
                                inn = npul.ИННЮЛ;
                                kpp = npul.КПП;
                            }
                        }
                    }

                    this.AddFormTable(ref page, this.Params.TableParams, 245, 18, 12, inn, false, 1f, 0);

                    this.AddText(page, 209, 53, "КПП", this.Params.NormalTextStyle);

                    this.AddFormTable(ref page, this.Params.TableParams, 245, 48, 9, kpp, false, 1f, 0);

                    this.AddText(page, 420, 53, "Стр.", this.Params.NormalTextStyle);

                    // Prints Params.PageNumber as it stands; this method never changes it.
                    this.AddFormTable(ref page, this.Params.TableParams, 453, 48, 3, this.Params.PageNumber.ToString(CultureInfo.InvariantCulture), false, 1f, 0);

                    // Five-line section heading, centred, starting at y 90.
                    this.AddText(
                        page,
                        0,
                        90,
                        new string[]
                        {
                            "Раздел 7. Операции, не подлежащие налогообложению (освобождаемые от налогообложения); операции, не",
                            "признаваемые объектом налогообложения; операции по реализации товаров (работ, услуг), местом реализации",
                            "которых не признается территория Российской Федерации; а также суммы оплаты, частичной оплаты в счет",
                            "предстоящих поставок товаров (выполнения работ, оказания услуг), длительность производственного цикла",
                            "изготовления которых составляет свыше шести месяцев"
                        },
                        this.Params.LessTitleTextStyle,
                        TextAlignment.Center);

                    // Column captions numbered 1 to 4, placed above the row cells drawn at x 12,
                    // 169, 377 and 585.
                    this.AddText(page, 51, 176, "Код операции", this.Params.LessTextStyle8);
                    this.AddText(page, 83, 212, "1", this.Params.LessTextStyle8);
                    this.AddText(page, 198, 176, "Стоимость реализованных", this.Params.LessTextStyle8);
                    this.AddText(page, 172, 188, "(переданных) товаров (работ, услуг),", this.Params.LessTextStyle8);
                    this.AddText(page, 215, 200, "без налога в рублях", this.Params.LessTextStyle8);
                    this.AddText(page, 262, 212, "2", this.Params.LessTextStyle8);
                    this.AddText(page, 384, 176, "Стоимость приобретенных товаров", this.Params.LessTextStyle8);
                    this.AddText(page, 398, 188, "(работ, услуг), не облагаемых", this.Params.LessTextStyle8);
                    this.AddText(page, 427, 200, "налогом, в рублях", this.Params.LessTextStyle8);
                    this.AddText(page, 469, 212, "3", this.Params.LessTextStyle8);
                    this.AddText(page, 597, 176, "Сумма налога по приобретенным", this.Params.LessTextStyle8);
                    this.AddText(page, 602, 188, "товарам (работам, услугам), не", this.Params.LessTextStyle8);
                    this.AddText(page, 605, 200, "подлежащая вычету, в рублях", this.Params.LessTextStyle8);
                    this.AddText(page, 677, 212, "4", this.Params.LessTextStyle8);

                    // Draws 21 rows 36 units apart, from y 230 for row 0 to y 950 for row 20. A
                    // cell shows row kf when node has that many rows and is blank otherwise. This
                    // pads the last page with empty rows and gives an all-blank table for a null
                    // node.
                    for (int i = 0; i < 21; i++)
                    {
                        // Operation code column. The field is named by the string passed to
                        // Helper.GetPropValue, so a renamed property is not caught at compile
                        // time.
                        this.AddFormTable(
                            ref page,
                            this.Params.TableParams,
                            12,
                            230 + (i * 36),
                            7,
                            node == null ? string.Empty : node.Count() > kf ? Helper.GetPropValue<string>(node[kf], "КодОпер") : string.Empty,
                            false,
                            1f,
                            0);

                        this.AddFormTable(
                            ref page,
                            this.Params.TableParams,
                            169,
                            230 + (i * 36),
                            10,
                            node == null ? string.Empty : node.Count() > kf ? Helper.GetPropValue<string>(node[kf], "СтРеалТов") : string.Empty,
                            false,
                            1f,
                            0);

                        this.AddFormTable(
                            ref page,
                            this.Params.TableParams,
                            377,
                            230 + (i * 36),
                            10,
                            node == null ? string.Empty : node.Count() > kf ? Helper.GetPropValue<string>(node[kf], "СтПриобТов") : string.Empty,
                            false,
                            1f,
                            0);

                        this.AddFormTable(
                            ref page,
                            this.Params.TableParams,
                            585,
                            230 + (i * 36),
                            10,
                            node == null ? string.Empty : node.Count() > kf ? Helper.GetPropValue<string>(node[kf], "НалНеВыч") : string.Empty,
                            false,
                            1f,
                            0);
                        // Moves to the next row of node for the next line of this page.
                        kf++;
                    }

                    // Cancels the last increment, because the page loop's own kf++ then lands on
                    // the first row of the next page.
                    kf--;

                    this.AddText(
                        page,
                        19,
                        999,
                        new string[]
                        {
                            "Сумма полученной оплаты, частичной оплаты в счет предстоящих поставок товаров (выполнения работ,",
                            "оказания услуг), длительность производственного цикла изготовления которых составляет свыше шести",
                            "месяцев, по перечню, определенному Правительством Российской Федерации, в рублях (код строки 010)"
                        },
                        this.Params.LessTextStyle8);

                    this.AddFormTable(
                        ref page,
                        this.Params.TableParams,
                        585,
                        997,
                        10,
                        rootNode == null ? string.Empty : Helper.GetPropValue<string>(rootNode, "ОплПостСв6Мес"),
                        false,
                        1f,
                        0);

                    // количество выведенных страниц в pdf
                    this.PdfSection = this.Progress(this.PdfSection, 0);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Wraps the failure with the section 7 message from Helper.ProcException.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 7: ", ex));
            }
        }
    }
}
