namespace XmlToPdf.Section
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Infragistics.Documents.Reports.Report;
    using Infragistics.Documents.Reports.Report.Section;
    using NDS_1_506;
    using XmlToPdf.Helpers;

    /// <summary>
    /// Keeps no state of its own; all layout values come from Params, and pages go into PdfSection,
    /// both reached through SectionBase.
    /// </summary>
    public class Section7_506 : SectionBase
    {
        public Section7_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Changes Params.TotalPages when Params.BlankPages is true or IsBlankSection is
        /// false. With rows it adds the row count divided by 21 and rounded up, so 43 rows add
        /// Ceiling(43 / 21.0) = 3. Without them it adds one page. The terminate flag is ignored.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // проверяем предназначен ли раздел для печати
                if (this.Params.BlankPages || !this.IsBlankSection())
                {
                    // Checks the whole path down to СумОпер7 before calling Count on it, so
                    // missing XML elements do not throw.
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
                        // One page for the empty form that ProcSection prints when no rows are
                        // present.
                        this.Params.TotalPages++;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Rethrows any error as a plain Exception carrying the message
                // Helper.ProcException builds for section 7.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 7: ", ex));
            }
        }

        /// <summary>
        /// Stops with false when terminate was set earlier; otherwise always draws at least one
        /// page and returns true.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            if (terminate)
            {
                return false;
            }

            // Rows and parent node travel as a pair, and a missing path sends two nulls, which
            // ProcSection prints as an empty form.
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
                // Rows to cover, never below 1, so one form is printed for a null or empty array.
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

                // kf also moves inside the row loop. With 21 rows, page one prints rows 0 to 20,
                // and kf goes to 21, back to 20, then up to 21 again here. 21 is not below 21, so
                // only one page is made. A 22nd row would start a second page.
                for (int kf = 0; kf < counter; kf++)
                {
                    // The new page goes into whatever PdfSection the previous Progress call
                    // returned.
                    ISectionPage page = this.PdfSection.AddPage();
                    page.Height = this.Params.PageHeight;
                    page.Width = this.Params.PageWidth;
                    // Gives a canvas at the page origin the pen from Params.LinePen.
                    page.AddCanvas(0, 0).Pen = this.Params.LinePen;

                    // страница 0
                    // barcode
                    this.AddBarcodeWithBlackSquares(page, this.Params.Images["s7p0_506"], 20, 18);

                    // The ИНН and КПП are resolved on every page from the same СвНП data.
                    this.AddText(page, 229, 23, "ИНН", this.Params.NormalTextStyle);
                    var inn = string.Empty;
                    var kpp = string.Empty;
                    // An Item of type ФайлДокументСвНПНПФЛ gives only the ИНН, with КПП left
                    // empty. A ФайлДокументСвНПНПЮЛ gives both. Any other Item, or no СвНП, leaves
                    // both blank.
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

                    this.AddFormTable(ref page, this.Params.TableParams, 265, 18, 12, inn, false, 1f, 0);

                    this.AddText(page, 229, 53, "КПП", this.Params.NormalTextStyle);

                    this.AddFormTable(ref page, this.Params.TableParams, 265, 48, 9, kpp, false, 1f, 0);

                    this.AddText(page, 440, 53, "Стр.", this.Params.NormalTextStyle);

                    // Format "D3" pads the page number to three digits with leading zeros, so 7
                    // prints as 007. Params.PageNumber is not changed here.
                    this.AddFormTable(ref page, this.Params.TableParams, 470, 48, 3, this.Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture), false, 1f, 0);

                    // Centred five-line heading starting at y 90.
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

                    // Captions for columns 1 to 4, sitting above the cells drawn at x 12, 169, 377
                    // and 585.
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

                    // 21 rows spaced 36 units apart, y 230 through 950. A cell prints row kf while
                    // node has that row and stays blank after it, so short pages and a null node
                    // still show the full grid.
                    for (int i = 0; i < 21; i++)
                    {
                        // Operation code cell. Helper.GetPropValue gets the property name as a
                        // string, so the compiler cannot catch a renamed property.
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
                        // Advances to the row that the next line of this page prints.
                        kf++;
                    }

                    // Steps back one row so that the outer loop's kf++ lands on the first row of
                    // the next page.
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

                    // Adds the bottom black squares before Progress is called for the page.
                    this.AddBlackSquaresAtBottom(page);

                    // количество выведенных страниц в pdf
                    this.PdfSection = this.Progress(this.PdfSection, 0);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Wraps any failure with the section 7 message from Helper.ProcException.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 7: ", ex));
            }
        }
    }
}
