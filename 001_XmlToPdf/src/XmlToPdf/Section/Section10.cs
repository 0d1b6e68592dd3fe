/*
 * Renders section 10 of the declaration form onto PDF pages, placing fixed-coordinate labels and
 * character-cell form tables filled from the parsed XML. CountPages reserves one page in
 * Params.TotalPages. ProcSection draws the first sheet for one journal record (line codes
 * 001–110). ProcSection2 draws one continuation sheet per intermediary-activity entry of that
 * record (line codes 120–210). Both methods return false without drawing when blank pages are
 * disabled and IsBlankSection reports the section as blank. After every sheet they pass PdfSection
 * through Progress and keep what it returns, so page size, styles, images and page numbers all
 * come from the shared Params.
 */
namespace XmlToPdf.Section
{
    using System;
    using System.Globalization;
    using System.Linq;
    using Infragistics.Documents.Reports.Report;
    using Infragistics.Documents.Reports.Report.Section;
    using NDS_1;
    using NDS_10;
    using XmlToPdf.Helpers;

    /// <summary>
    /// Keeps no fields of its own; it works through Params, PdfSection and Progress inherited from
    /// SectionBase, and every coordinate below assumes the page size taken from Params.
    /// </summary>
    public class Section10 : SectionBase
    {
        /// <summary>
        /// The progress callback is stored by the base class; it is invoked after each drawn sheet
        /// and its return value replaces PdfSection.
        /// </summary>
        public Section10(GlobalParams globalParams, Func<ISection, ISection> progress) : base(globalParams, progress) { }

        /// <summary>
        /// Counts a single page under the same condition that makes ProcSection return false, so
        /// the total grows only when the first sheet will actually be drawn; the nds argument plays
        /// no part in the decision.
        /// </summary>
        public void CountPages(Файл nds)
        {
            if (Params.BlankPages || !IsBlankSection())
                Params.TotalPages += 1;
        }

        /// <summary>
        /// Returns false and draws nothing when the section is skipped, otherwise true after one
        /// page has been added to the given section. Any failure is rethrown as a new Exception
        /// whose text comes from Helper.ProcException.
        /// </summary>
        public bool ProcSection(Файл nds, ISection section, ФайлДокументЖУчВыстСчФСтр page, string признСвед10, string номКорр, bool firstPage)
        {
            try
            {
                // Mirrors the test in CountPages; the two must stay in step or the total page
                // count drifts from the pages drawn.
                if (!Params.BlankPages && IsBlankSection())
                    return false;

                // PdfSection is assigned before AddPage because the page is created on it and the
                // same section is handed to Progress at the end.
                PdfSection = section;
                // Height and width are set right after creation, since every later coordinate is
                // absolute on a page of this size.
                var sectionPage = PdfSection.AddPage();
                sectionPage.Height = Params.PageHeight;
                sectionPage.Width = Params.PageWidth;
                //определим полотно
                var canvas = sectionPage.AddCanvas();
                canvas.Pen = Params.LinePen; //рамки для таблиц

                //ИНН/КПП
                AddImage(sectionPage, Params.Images[21], 60, 18, 88, true);
                AddText(sectionPage, 209, 23, "ИНН", Params.NormalTextStyle);
                // Both default to empty so the INN and KPP cells are still drawn, just blank, when
                // no taxpayer data is present.
                var inn = string.Empty;
                var kpp = string.Empty;
                // СвНП.Item holds either an individual or a legal entity: an individual supplies
                // only the INN and leaves KPP empty, a legal entity supplies both, and any other
                // type leaves both empty. nds.Документ itself is dereferenced without a check.
                if (nds.Документ.СвНП != null)
                {
                    var innfl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (innfl != null)
                        inn = innfl.ИННФЛ;
                    else
                    {
                        var innyl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (innyl != null)
                        {
                            inn = innyl.ИННЮЛ;
                            kpp = innyl.КПП;
                        }
                    }
                }
                // The number after the coordinates matches the field width: 12 cells for INN, 9
                // for KPP and 3 for the page number.
                AddFormTable(ref sectionPage, Params.TableParams, 245, 18, 12, inn);
                AddText(sectionPage, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 245, 48, 9, kpp);
                AddText(sectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
                // Invariant culture keeps the page number as plain digits regardless of the
                // machine's regional settings.
                AddFormTable(ref sectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                AddText(sectionPage, 671, 101, "Индекс 0000100", Params.BoldTextStyle);
                // An x of 0 together with TextAlignment.Center centres each of the three title
                // lines across the page.
                AddText(sectionPage, 0, 118, new[] { "Раздел 10. Сведения из журнала учета выставленных счетов-фактур в отношении операций, осуществляемых в", "интересах другого лица на основе договоров комиссии, агентских договоров или на основе договоров", "транспортной экспедиции, отражаемых за истекший налоговый период" }, Params.LessTitleTextStyle, TextAlignment.Center);
                AddText(sectionPage, 639, 149, "1", Params.BoldTextStyle6);
                AddText(sectionPage, 129, 165, "Показатели", Params.ItalicTextStyle);
                AddText(sectionPage, 159, 189, "1", Params.ItalicTextStyle);
                AddText(sectionPage, 302, 165, "Код строки", Params.ItalicTextStyle);
                AddText(sectionPage, 328, 189, "2", Params.ItalicTextStyle);
                AddText(sectionPage, 509, 165, "Значения показателей", Params.ItalicTextStyle);
                AddText(sectionPage, 564, 189, "3", Params.ItalicTextStyle);

                AddText(sectionPage, 19, 203, new[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
                AddText(sectionPage, 321, 211, "001", Params.NormalTextStyle);
                AddText(sectionPage, 73, 217, "2", Params.LessTextStyle6);
                // The trailing flag is true on every page except the first, matching footnote 2
                // printed at the bottom, under which the value appears only on the first page.
                AddFormTable(ref sectionPage, Params.TableParams, 358, 201, 1, признСвед10, !firstPage);

                AddText(sectionPage, 19, 259, new[] { "Порядковый номер" }, Params.NormalTextStyle);
                AddText(sectionPage, 321, 259, "005", Params.NormalTextStyle);
                // Fields are read by property name through Helper.GetPropValue rather than
                // directly, so a renamed XML property silently changes what is printed here.
                AddFormTable(ref sectionPage, Params.TableParams, 358, 253, 12, Helper.GetPropValue<string>(page, "НомерПор"));

                // A date of the form dd.mm.yyyy splits on '.' into three parts that go into 2, 2
                // and 4 cells; a null value becomes an empty array so all three cells stay blank.
                var dataVist = Helper.GetPropValue<string>(page, "ДатаВыст") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаВыст").Split(new[] { '.' });
                AddText(sectionPage, 19, 304, "Дата выставления", Params.NormalTextStyle);
                AddText(sectionPage, 321, 304, "010", Params.NormalTextStyle);
                // The Any and Count guards avoid an index error on short input: a value without
                // dots lands entirely in the day cells, and any parts after the third are dropped.
                AddFormTable(ref sectionPage, Params.TableParams, 358, 298, 2, !dataVist.Any() ? string.Empty : (dataVist[0] ?? string.Empty));
                AddText(sectionPage, 404, 302, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 415, 298, 2, dataVist.Count() <= 1 ? string.Empty : (dataVist[1] ?? string.Empty));
                AddText(sectionPage, 461, 302, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 472, 298, 4, dataVist.Count() <= 2 ? string.Empty : (dataVist[2] ?? string.Empty));

                AddText(sectionPage, 19, 350, new[] { "Код вида операции" }, Params.NormalTextStyle);
                AddText(sectionPage, 321, 350, "020", Params.NormalTextStyle);
                var ops = string.Empty;
                // Each operation code is turned into its XML enum attribute text and followed by a
                // space, so two codes become "A B " with a trailing space, all drawn into 20
                // cells.
                if (page != null && page.КодВидОпер != null)
                    for (var i = 0; i < page.КодВидОпер.Length; i++)
                        ops = ops + Helper.GetXmlEnumAttributeValueFromEnum(page.КодВидОпер[i]) + " ";
                AddFormTable(ref sectionPage, Params.TableParams, 358, 343, 20, ops);

                AddText(sectionPage, 19, 395, new[] { "Номер счета-фактуры" }, Params.NormalTextStyle);
                AddText(sectionPage, 321, 395, "030", Params.NormalTextStyle);
                var sf = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                // Up to 44 characters go into the 22-cell field on this row; the extra arguments
                // differ from other tables and control how those cells are laid out.
                AddFormTable(ref sectionPage, Params.TableParams, 358, 389, 22, sf.Length > 44 ? sf.Substring(0, 44) : sf, false, 1, 8);
                // Whatever is left after the first 44 characters continues in a 40-cell table
                // spanning the lower row; a 50-character number therefore prints 44 characters
                // here and 6 below, and a shorter number leaves this table empty.
                var sfx = sf.Length > 44 ? sf.Substring(44) : string.Empty;
                AddFormTable(ref sectionPage, Params.TableParams, 16, 423, 40, sfx, false, 6, 8);

                // Same split-by-dot handling as the issue date, applied to the invoice date.
                var dataSf = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split(new[] { '.' });
                AddText(sectionPage, 19, 644, "Дата счета-фактуры", Params.NormalTextStyle);
                AddText(sectionPage, 321, 644, "040", Params.NormalTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 358, 638, 2, !dataSf.Any() ? string.Empty : (dataSf[0] ?? string.Empty));
                AddText(sectionPage, 404, 642, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 415, 638, 2, dataSf.Count() <= 1 ? string.Empty : (dataSf[1] ?? string.Empty));
                AddText(sectionPage, 461, 642, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 472, 638, 4, dataSf.Count() <= 2 ? string.Empty : (dataSf[2] ?? string.Empty));
                

                AddText(sectionPage, 19, 690, new[] { "Номер исправления счета-фактуры" }, Params.NormalTextStyle);
                AddText(sectionPage, 321, 690, "050", Params.NormalTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 358, 683, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"));

                // Same split-by-dot handling, applied to the date of the invoice correction.
                var dataSfIsp = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split(new[] { '.' });
                AddText(sectionPage, 19, 735, "Дата исправления счета-фактуры", Params.NormalTextStyle);
                AddText(sectionPage, 321, 735, "060", Params.NormalTextStyle);

                AddFormTable(ref sectionPage, Params.TableParams, 358, 729, 2, !dataSfIsp.Any() ? string.Empty : (dataSfIsp[0] ?? string.Empty));
                AddText(sectionPage, 404, 733, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 415, 729, 2, dataSfIsp.Count() <= 1 ? string.Empty : (dataSfIsp[1] ?? string.Empty));
                AddText(sectionPage, 461, 733, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 472, 729, 4, dataSfIsp.Count() <= 2 ? string.Empty : (dataSfIsp[2] ?? string.Empty));

                AddText(sectionPage, 19, 780, new[] { "Номер корректировочного счета-фактуры" }, Params.NormalTextStyle);
                AddText(sectionPage, 321, 780, "070", Params.NormalTextStyle);
                // The corrective invoice number splits at 172 characters instead of 44: a
                // 200-character value prints 172 in the first table and 28 in the one below.
                var ksf = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                AddFormTable(ref sectionPage, Params.TableParams, 358, 774, 22, ksf.Length > 172 ? ksf.Substring(0, 172) : ksf, false, 1, 6);
                // The second table uses different trailing arguments (2.5f, 6) from the
                // invoice-number continuation, so the two layouts cannot be changed as one.
                AddFormTable(ref sectionPage, Params.TableParams, 16, 808, 40, ksf.Length > 172 ? ksf.Substring(172) : string.Empty, false, 2.5f, 6);

                // Same split-by-dot date handling, applied to the corrective invoice date.
                var dataKsf = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split(new[] { '.' });
                AddText(sectionPage, 19, 894, "Дата корректировочного счета-фактуры", Params.NormalTextStyle);
                AddText(sectionPage, 321, 894, "080", Params.NormalTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 358, 887, 2, !dataKsf.Any() ? string.Empty : (dataKsf[0] ?? string.Empty));
                AddText(sectionPage, 404, 891, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 415, 887, 2, dataKsf.Count() <= 1 ? string.Empty : (dataKsf[1] ?? string.Empty));
                AddText(sectionPage, 461, 891, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 472, 887, 4, dataKsf.Count() <= 2 ? string.Empty : (dataKsf[2] ?? string.Empty));

                AddText(sectionPage, 19, 935, new[] { "Номер исправления корректировочного счета-", "фактуры" }, Params.NormalTextStyle);
                AddText(sectionPage, 321, 941, "090", Params.NormalTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 358, 933, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"));

                // Same split-by-dot date handling, applied to the date of the corrective invoice
                // correction.
                var dataIzmKsf = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split(new[] { '.' });
                AddText(sectionPage, 19, 984, new[] { "Дата исправления корректировочного счета-", "фактуры" }, Params.NormalTextStyle);
                AddText(sectionPage, 321, 991, "100", Params.NormalTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 358, 983, 2, !dataIzmKsf.Any() ? string.Empty : (dataIzmKsf[0] ?? string.Empty));
                AddText(sectionPage, 404, 987, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 415, 983, 2, dataIzmKsf.Count() <= 1 ? string.Empty : (dataIzmKsf[1] ?? string.Empty));
                AddText(sectionPage, 461, 987, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 472, 983, 4, dataIzmKsf.Count() <= 2 ? string.Empty : (dataIzmKsf[2] ?? string.Empty));

                AddText(sectionPage, 19, 1040, new[] { "ИНН / КПП покупателя" }, Params.NormalTextStyle);
                AddText(sectionPage, 321, 1039, "110", Params.NormalTextStyle);
                var innPok = string.Empty;
                var innul = string.Empty;
                // The buyer follows the same pattern as the taxpayer: an entrepreneur record gives
                // only an INN, a legal-entity record gives INN and KPP, and a null page or buyer
                // leaves both empty.
                if (page != null && page.СвПокуп != null)
                {
                    var innf = page.СвПокуп.Item as СвУчСдТипСведИП;
                    if (innf != null)
                        innPok = innf.ИННФЛ;
                    else
                    {
                        var innu = page.СвПокуп.Item as СвУчСдТипСведЮЛ;
                        if (innu != null)
                        {
                            innPok = innu.ИННЮЛ;
                            innul = innu.КПП;
                        }
                    }
                }
                AddFormTable(ref sectionPage, Params.TableParams, 358, 1032, 12, innPok, string.IsNullOrEmpty(innPok));
                AddText(sectionPage, 591, 1033, "/", Params.BigTextStyle16);
                AddFormTable(ref sectionPage, Params.TableParams, 604, 1032, 9, innul, string.IsNullOrEmpty(innul));

                AddText(sectionPage, 58, 1078, "1", Params.LessTextStyle6);
                AddText(sectionPage, 65, 1080, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
                AddText(sectionPage, 58, 1092, "2", Params.LessTextStyle6);
                AddText(sectionPage, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                // The callback's result is kept, so later pages are added to whatever section it
                // returns.
                PdfSection = Progress.Invoke(PdfSection);
                return true;
            }
            catch (Exception ex)
            {
                // Only the text built by ProcException is kept; ex is not attached as
                // InnerException, so the original stack trace is lost here.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Draws one continuation sheet for each СвПосрДеят entry of the record and returns true
        /// after the last one. With a null page or list it draws a single sheet with empty values;
        /// it returns false without drawing under the same blank-section test as ProcSection.
        /// </summary>
        public bool ProcSection2(Файл nds, ISection section, ФайлДокументЖУчВыстСчФСтр page)
        {
            try
            {
                if (!Params.BlankPages && IsBlankSection())
                    return false;

                PdfSection = section;

                // Defaults to 1 so a record without intermediary data still yields one sheet.
                var c = 1;
                if (page != null && page.СвПосрДеят != null)
                    c = page.СвПосрДеят.Count();
                for (var j = 0; j < c; j++)
                {
                    // The null and bounds checks leave посрДеят null when the list is absent,
                    // which is the single-sheet case above; each field read below then sees a null
                    // source.
                    var посрДеят = (page == null || page.СвПосрДеят == null || page.СвПосрДеят.Count() <= j) ? null : page.СвПосрДеят[j];

                // Each loop pass adds its own page, so a record with three entries produces three
                // pages in a row.
                var sectionPage = PdfSection.AddPage();
                sectionPage.Height = Params.PageHeight;
                sectionPage.Width = Params.PageWidth;
                //определим полотно
                var canvas = sectionPage.AddCanvas();
                canvas.Pen = Params.LinePen; //рамки для таблиц

                //ИНН/КПП
                AddImage(sectionPage, Params.Images[22], 60, 18, 88, true);
                AddText(sectionPage, 209, 23, "ИНН", Params.NormalTextStyle);
                // The taxpayer INN and KPP are looked up again on every pass and are identical on
                // each sheet.
                var inn = string.Empty;
                var kpp = string.Empty;
                if (nds.Документ.СвНП != null)
                {
                    var innfl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (innfl != null)
                        inn = innfl.ИННФЛ;
                    else
                    {
                        var innyl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (innyl != null)
                        {
                            inn = innyl.ИННЮЛ;
                            kpp = innyl.КПП;
                        }
                    }
                }
                AddFormTable(ref sectionPage, Params.TableParams, 245, 18, 12, inn);
                AddText(sectionPage, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 245, 48, 9, kpp);
                AddText(sectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
                // Every sheet drawn by this loop prints the same Params.PageNumber value.
                AddFormTable(ref sectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));
                
                AddText(sectionPage, 539, 111, "Продолжение раздела 10 декларации", Params.NormalTextStyle10);
                AddText(sectionPage, 0, 137, new[] { "Сведения о посреднической деятельности, указываемые комиссионером (агентом),", "экспедитором, застройщиком" }, Params.NormalTextStyle10, TextAlignment.Center);
                AddText(sectionPage, 491, 153, "1", Params.BoldTextStyle6);
                AddText(sectionPage, 129, 179, "Показатели", Params.ItalicTextStyle);
                AddText(sectionPage, 159, 199, "1", Params.ItalicTextStyle);
                AddText(sectionPage, 302, 179, "Код строки", Params.ItalicTextStyle);
                AddText(sectionPage, 328, 199, "2", Params.ItalicTextStyle);
                AddText(sectionPage, 509, 179, "Значения показателей", Params.ItalicTextStyle);
                AddText(sectionPage, 564, 199, "3", Params.ItalicTextStyle);

                AddText(sectionPage, 19, 227, new[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);
                AddText(sectionPage, 322, 226, "120", Params.NormalTextStyle);
                var innProd = string.Empty;
                    var innul = string.Empty;
                    // The seller is taken from the current intermediary entry with the same
                    // entrepreneur and legal-entity split used for the buyer on the first sheet.
                    if (посрДеят != null && посрДеят.СвПрод != null)
                {
                        var innf = посрДеят.СвПрод.Item as СвУчСдТипСведИП;
                        if (innf != null)
                            innProd = innf.ИННФЛ;
                        else
                        {
                            var innu = посрДеят.СвПрод.Item as СвУчСдТипСведЮЛ;
                            if (innu != null)
                            {
                                innProd = innu.ИННЮЛ;
                                innul = innu.КПП;
                            }
                        }
                    }
                // As on the first sheet, the flag is true when the value is empty.
                AddFormTable(ref sectionPage, Params.TableParams, 358, 220, 12, innProd, string.IsNullOrEmpty(innProd));
                AddText(sectionPage, 591, 221, "/", Params.BigTextStyle16);
                AddFormTable(ref sectionPage, Params.TableParams, 604, 220, 9, innul, string.IsNullOrEmpty(innul));

                    AddText(sectionPage, 19, 287, new[] { "Номер счета-фактуры, полученного от продавца" }, Params.NormalTextStyle);
                AddText(sectionPage, 321, 287, "130", Params.NormalTextStyle);
                    // Same 44-character split as the invoice number on the first sheet: the first
                    // 44 characters go into the 22-cell field and the rest into the 40-cell row
                    // below.
                    var sf = Helper.GetPropValue<string>(посрДеят, "НомСчФОтПрод") ?? string.Empty;
                AddFormTable(ref sectionPage, Params.TableParams, 358, 281, 22, sf.Length > 44 ? sf.Substring(0, 44) : sf, false, 1, 8);
                    var sfx = sf.Length > 44 ? sf.Substring(44) : string.Empty;
                AddFormTable(ref sectionPage, Params.TableParams, 16, 315, 40, sfx, false, 6, 8);

                    // Same split-by-dot handling as the first-sheet dates, taken from the current
                    // intermediary entry.
                    var dataSf = Helper.GetPropValue<string>(посрДеят, "ДатаСчФОтПрод") == null ? new string[0] : Helper.GetPropValue<string>(посрДеят, "ДатаСчФОтПрод").Split(new[] { '.' });
                    AddText(sectionPage, 19, 552, "Дата счета-фактуры, полученного от продавца", Params.NormalTextStyle);
                AddText(sectionPage, 321, 552, "140", Params.NormalTextStyle);
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 545, 2, !dataSf.Any() ? string.Empty : (dataSf[0] ?? string.Empty));
                    AddText(sectionPage, 404, 549, ".", Params.TitleTextStyle);
                    AddFormTable(ref sectionPage, Params.TableParams, 415, 545, 2, dataSf.Count() <= 1 ? string.Empty : (dataSf[1] ?? string.Empty));
                    AddText(sectionPage, 461, 549, ".", Params.TitleTextStyle);
                    AddFormTable(ref sectionPage, Params.TableParams, 472, 545, 4, dataSf.Count() <= 2 ? string.Empty : (dataSf[2] ?? string.Empty));

                AddText(sectionPage, 19, 612, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                AddText(sectionPage, 322, 612, "150", Params.NormalTextStyle);
                    // Currency code drawn into 3 cells, read by name from the current entry.
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 606, 3, Helper.GetPropValue<string>(посрДеят, "ОКВ"));

                AddText(sectionPage, 19, 668, new[] { "Стоимость товаров (работ, услуг),", "имущественных прав по счету-фактуре - всего" }, Params.NormalTextStyle);
                AddText(sectionPage, 322, 672, "160", Params.NormalTextStyle);
                    // The decimal is formatted with invariant culture so '.' is the separator; the
                    // integer part fills 17 cells and the fraction 2. 1234.50m gives "1234" and
                    // "50", 1234.5m gives "1234" and "5" because the decimal's own scale is kept,
                    // and 1234m leaves the fraction cells empty. A null entry splits an empty
                    // string into one empty part.
                    var sT = (посрДеят != null ? Helper.GetPropValue<decimal>(посрДеят, "СтоимТовСчФВс").ToString(CultureInfo.InvariantCulture) ?? string.Empty : string.Empty).Split(new[] { '.' });
                AddFormTable(ref sectionPage, Params.TableParams, 358, 666, 17, sT.Any() ? sT[0] : string.Empty);
                AddText(sectionPage, 687, 670, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 698, 666, 2, sT.Count() > 1 ? sT[1] : string.Empty);

                AddText(sectionPage, 19, 738, new[] { "В том числе сумма налога по счету-фактуре" }, Params.NormalTextStyle);
                AddText(sectionPage, 322, 737, "170", Params.NormalTextStyle);
                    var n = (посрДеят != null ? Helper.GetPropValue<decimal>(посрДеят, "СумНДССчФ").ToString(CultureInfo.InvariantCulture) ?? string.Empty : string.Empty).Split(new[] { '.' });
                AddFormTable(ref sectionPage, Params.TableParams, 358, 731, 17, n.Any() ? n[0] : string.Empty);
                AddText(sectionPage, 687, 735, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 698, 731, 2, n.Count() > 1 ? n[1] : string.Empty);

                AddText(sectionPage, 19, 774, new[] { "Разница стоимости с учетом налога", "по корректировочному счету-фактуре:" }, Params.NormalTextStyle);
                AddText(sectionPage, 26, 812, "уменьшение", Params.NormalTextStyle);
                AddText(sectionPage, 26, 872, "увеличение", Params.NormalTextStyle);
                AddText(sectionPage, 322, 809, "180", Params.NormalTextStyle);
                AddText(sectionPage, 322, 870, "190", Params.NormalTextStyle);
                    // Decrease (180) and increase (190) are read and drawn separately, each split
                    // into integer and fraction parts; a negative value keeps its minus sign in
                    // the integer cells.
                    var разСтКСчФУм = (посрДеят != null ? Helper.GetPropValue<decimal>(посрДеят, "РазСтКСчФУм").ToString(CultureInfo.InvariantCulture) ?? string.Empty : string.Empty).Split(new[] { '.' });
                AddFormTable(ref sectionPage, Params.TableParams, 358, 804, 17, разСтКСчФУм.Any() ? разСтКСчФУм[0] : string.Empty);
                AddText(sectionPage, 687, 809, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 698, 804, 2, разСтКСчФУм.Count() > 1 ? разСтКСчФУм[1] : string.Empty);
                    // Increase (190), split like the decrease above it.
                    var разСтКСчФУв = (посрДеят != null ? Helper.GetPropValue<decimal>(посрДеят, "РазСтКСчФУв").ToString(CultureInfo.InvariantCulture) ?? string.Empty : string.Empty).Split(new[] { '.' });
                AddFormTable(ref sectionPage, Params.TableParams, 358, 864, 17, разСтКСчФУв.Any() ? разСтКСчФУв[0] : string.Empty);
                AddText(sectionPage, 687, 869, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 698, 864, 2, разСтКСчФУв.Count() > 1 ? разСтКСчФУв[1] : string.Empty);

                AddText(sectionPage, 19, 907, new[] { "Разница налога по корректировочному", "счету-фактуре:" }, Params.NormalTextStyle);
                AddText(sectionPage, 26, 949, "уменьшение", Params.NormalTextStyle);
                AddText(sectionPage, 26, 1009, "увеличение", Params.NormalTextStyle);
                AddText(sectionPage, 322, 946, "200", Params.NormalTextStyle);
                AddText(sectionPage, 322, 1006, "210", Params.NormalTextStyle);
                    var разНДСКСчФУм = (посрДеят != null ? Helper.GetPropValue<decimal>(посрДеят, "РазНДСКСчФУм").ToString(CultureInfo.InvariantCulture) ?? string.Empty : string.Empty).Split(new[] { '.' });
                AddFormTable(ref sectionPage, Params.TableParams, 358, 940, 17, разНДСКСчФУм.Any() ? разНДСКСчФУм[0] : string.Empty);
                AddText(sectionPage, 687, 944, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 698, 940, 2, разНДСКСчФУм.Count() > 1 ? разНДСКСчФУм[1] : string.Empty);
                    // Tax increase (210), split into integer and fraction cells like the decrease.
                    var разНДСКСчФУв = (посрДеят != null ? Helper.GetPropValue<decimal>(посрДеят, "РазНДСКСчФУв").ToString(CultureInfo.InvariantCulture) ?? string.Empty : string.Empty).Split(new[] { '.' });
                AddFormTable(ref sectionPage, Params.TableParams, 358, 1001, 17, разНДСКСчФУв.Any() ? разНДСКСчФУв[0] : string.Empty);
                AddText(sectionPage, 687, 1005, ".", Params.TitleTextStyle);
                AddFormTable(ref sectionPage, Params.TableParams, 698, 1001, 2, разНДСКСчФУв.Count() > 1 ? разНДСКСчФУв[1] : string.Empty);
                    
                AddText(sectionPage, 58, 1089, "1", Params.LessTextStyle6);
                AddText(sectionPage, 65, 1091, "Заполняется необходимое количество листов для одной записи порядкового номера.", Params.LessTextStyle8);

                // Called once per sheet inside the loop, so progress is reported and PdfSection
                // replaced after each continuation page.
                PdfSection = Progress.Invoke(PdfSection);
                }
                // Reached only after every entry has been drawn; a failure on any sheet skips it
                // and goes to the catch block.
                return true;
            }
            catch (Exception ex)
            {
                // Wrapped the same way as in ProcSection, with a message naming page 2 of section
                // 10.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10 страницы 2: ", ex));
            }
        }
    }
}
