/*
 * Draws the PDF pages of Appendix 1 to section 8 of the declaration, one record of additional
 * purchase-book sheets at a time. ProcSection draws the first sheet (line codes 001–120) and
 * ProcSection2 draws the continuation sheet (line codes 130–190). Each method repeats its sheet as
 * many times as the record's repeating lists need. Both methods take page size, pens, styles,
 * images and the page number from the shared Params of SectionBase, store the caller's section in
 * PdfSection, and pass PdfSection through the Progress callback after every page they add.
 * CountPages only adjusts Params.TotalPages and draws nothing.
 */
using System;
using System.Linq;
using System.Globalization;

using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// All drawing goes through the SectionBase helpers AddText, AddFormTable and AddImage with
    /// fixed x/y positions. Moving one form line means changing its label, its line code and its
    /// cell tables together so they stay aligned.
    /// </summary>
    public class Section81 : SectionBase
    {
        /// <summary>
        /// Passes the shared parameters and the progress callback to SectionBase. The callback gets
        /// the current section after each page and returns the section that later pages are added
        /// to.
        /// </summary>
        public Section81(GlobalParams globalParams, Func<Infragistics.Documents.Reports.Report.Section.ISection, Infragistics.Documents.Reports.Report.Section.ISection> progress)
            : base(globalParams, progress)
        {
        }

        /// <summary>
        /// Adds one to Params.TotalPages only when BlankPages is set and IsBlankSection returns
        /// false; in every other case the total is left unchanged.
        /// </summary>
        public void CountPages(NDS_1.Файл nds)
        {
            if (Params.BlankPages && !IsBlankSection())
                Params.TotalPages += 1;
        }

        public bool ProcSection(NDS_1.Файл nds, Infragistics.Documents.Reports.Report.Section.ISection section,
            NDS_81.ФайлДокументКнигаПокупДЛКнПокДЛСтр page, string признСвед8, string номКорр, string сумНдсвсКПк, 
            string сумНдситП1Р8, bool firstPage)
        {
            try
            {
                // With BlankPages off, a blank section produces no sheet at all. With BlankPages
                // on, a blank section is still drawn, with its fields empty or dashed.
                if (!Params.BlankPages && IsBlankSection())
                    return false;

                PdfSection = section;

                // придумываем кчесттво страниц
                var pagesCount = 1;
                if (page != null)
                {
                    var ч = 0;
                    if (page.ДокПдтвУпл != null)
                        ч = page.ДокПдтвУпл.Count();
                    var б = 0;
                    if (page.ДатаУчТов != null)
                        б = page.ДатаУчТов.Count();
                    pagesCount = ч >= б ? ч : б;
                    if (pagesCount == 0) pagesCount = 1;
                }

                // создаём PDF страницы
                for (var k = 0; k < pagesCount; k++)
                {
                    // Every sheet gets its size from Params and a canvas with Params.LinePen
                    // before any labels or cell tables are placed on it.
                    var pdfSectionPage = PdfSection.AddPage();
                    pdfSectionPage.Height = Params.PageHeight;
                    pdfSectionPage.Width = Params.PageWidth;
                    var pdfSectionCanvas = pdfSectionPage.AddCanvas();
                    pdfSectionCanvas.Pen = Params.LinePen;

                    // Image at index 12 of Params.Images, marked as the barcode of this sheet;
                    // ProcSection2 uses index 13 for its sheet.
                    AddImage(pdfSectionPage, Params.Images[12], 60, 18, 88);  // штрихкод

                    AddText(pdfSectionPage, 209, 23, "ИНН", Params.NormalTextStyle);
                    string инн = String.Empty, кпп = String.Empty;
                    // A taxpayer of type ФайлДокументСвНПНПФЛ supplies only ИННФЛ, so the КПП
                    // cells stay empty. ФайлДокументСвНПНПЮЛ supplies both ИННЮЛ and КПП. With any
                    // other Item, or a null СвНП, both cells stay empty.
                    if (nds.Документ.СвНП != null)
                    {
                        if (nds.Документ.СвНП.Item is NDS_1.ФайлДокументСвНПНПФЛ)
                            инн = ((NDS_1.ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item).ИННФЛ;
                        else if (nds.Документ.СвНП.Item is NDS_1.ФайлДокументСвНПНПЮЛ)
                        {
                            инн = ((NDS_1.ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).ИННЮЛ;
                            кпп = ((NDS_1.ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).КПП;
                        }
                    }
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 18, 12, инн, tDash: false);

                    AddText(pdfSectionPage, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 48, 9, кпп, tDash: false);

                    AddText(pdfSectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
                    // Prints the shared Params.PageNumber in invariant culture into three cells.
                    // This method never changes the number itself.
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), tDash: false);

                    AddText(pdfSectionPage, 671, 101, "Индекс 0000081", Params.BoldTextStyle);
                    AddText(pdfSectionPage, 534, 118, "Приложение 1 к разделу 8 декларации", Params.NormalTextStyle10);

                    AddText(pdfSectionPage, 0, 137, new[] { "Сведения из дополнительных листов книги покупок" }, Params.LessTitleTextStyle,
                        Infragistics.Documents.Reports.Report.TextAlignment.Center);
                    AddText(pdfSectionPage, 577, 137, "1", Params.BoldTextStyle6);

                    AddText(pdfSectionPage, 129, 159, "Показатели", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 159, 175, "1", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 302, 159, "Код строки", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 328, 175, "2", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 509, 159, "Значения показателей", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 564, 175, "3", Params.ItalicTextStyle);

                    AddText(pdfSectionPage, 19, 192, new[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 198, "001", Params.NormalTextStyle);
                    AddText(pdfSectionPage, 73, 205, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 190, 1, признСвед8, tDash: !firstPage);

                    AddText(pdfSectionPage, 19, 224, new[] { "Итоговая сумма налога по книге покупок в рублях", "и копейках" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 235, "005", Params.NormalTextStyle);
                    AddText(pdfSectionPage, 80, 238, "2", Params.LessTextStyle6);
                    // The total is split at the dot into roubles and kopecks. For "1234.56",
                    // "1234" goes into the 17-cell table and "56" into the 2-cell table. For
                    // "1234", the kopeck cells stay empty. A null total becomes "", which splits
                    // into one empty part, so both tables stay empty.
                    var рубКоп = (сумНдсвсКПк ?? String.Empty).Split('.');
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 229, 17, рубКоп.Any() ? рубКоп[0] : String.Empty, tDash: !firstPage);
                    AddText(pdfSectionPage, 687, 233, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 229, 2, рубКоп.Count() > 1 ? рубКоп[1] : String.Empty, tDash: !firstPage);
                    firstPage = false;

                    AddText(pdfSectionPage, 19, 266, new[] { "Порядковый номер" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 269, "008", Params.NormalTextStyle);
                    // The sequence number always uses tDash false, so it appears on every sheet of
                    // the record rather than only the first.
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 263, 12, Helper.GetPropValue<string>(page, "НомерПор"), tDash: false);

                    AddText(pdfSectionPage, 19, 304, new[] { "Код вида операции" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 303, "010", Params.NormalTextStyle);
                    var кодВидОпер = String.Empty;
                    // Several operation codes are joined into one string, each followed by a
                    // space. Two codes give "c1 c2 ", trailing space included, in the 20-cell
                    // table.
                    if (page != null && page.КодВидОпер != null)
                        for (var i = 0; i < page.КодВидОпер.Length; i++)
                        {
                            кодВидОпер = кодВидОпер + Helper.GetXmlEnumAttributeValueFromEnum(page.КодВидОпер[i]) + " ";
                        }
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 297, 20, кодВидОпер, tDash: k > 0);

                    AddText(pdfSectionPage, 19, 337, new[] { "Номер счета-фактуры продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 337, "020", Params.NormalTextStyle);
                    // The seller's invoice number is cut after 44 characters. The first part goes
                    // into the 22-cell table beside the code and the rest into the 40-cell row
                    // below it. A 50-character number puts 44 characters on top and 6 below.
                    var номерФНачало = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? String.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 331, 22, номерФНачало.Length > 44 ? номерФНачало.Substring(0, 44) : номерФНачало, tDash: k > 0, fontSize:8);
                    var номерФКонец = номерФНачало.Length > 44 ? номерФНачало.Substring(44) : String.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 16, 365, 40, номерФКонец, tDash: k > 0, tWidth:6, fontSize: 8);

                    // Dates are split on dots into day, month and year for the 2, 2 and 4 cell
                    // tables. A missing date gives an empty array, so all three tables get empty
                    // strings.
                    string[] датаФ = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null
                        ? new string[0]
                        : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');
                    AddText(pdfSectionPage, 19, 576, "Дата счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 576, "030", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 569, 2, датаФ.Any() ? датаФ[0] ?? String.Empty : String.Empty, tDash: k > 0);
                    AddText(pdfSectionPage, 404, 573, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 569, 2, датаФ.Count() > 1 ? датаФ[1] ?? String.Empty : String.Empty, tDash: k > 0);
                    AddText(pdfSectionPage, 461, 573, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 569, 4, датаФ.Count() > 2 ? датаФ[2] ?? String.Empty : String.Empty, tDash: k > 0);

                    AddText(pdfSectionPage, 19, 610, new[] { "Номер исправления счета-фактуры продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 610, "040", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 603, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), tDash: k > 0);

                    string[] датаИсФ = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null
                        ? new string[0]
                        : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');
                    AddText(pdfSectionPage, 19, 644, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 644, "050", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 637, 2, датаИсФ.Any() ? датаИсФ[0] ?? String.Empty : String.Empty, tDash: k > 0);
                    AddText(pdfSectionPage, 404, 641, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 637, 2, датаИсФ.Count() > 1 ? датаИсФ[1] ?? String.Empty : String.Empty, tDash: k > 0);
                    AddText(pdfSectionPage, 461, 641, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 637, 4, датаИсФ.Count() > 2 ? датаИсФ[2] ?? String.Empty : String.Empty, tDash: k > 0);

                    AddText(pdfSectionPage, 19, 673, new[] { "Номер корректировочного счета-фактуры", "продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 680, "060", Params.NormalTextStyle);
                    // The corrective invoice number uses a 172-character cut with font size 6. A
                    // 200-character value puts 172 characters in the upper table and the remaining
                    // 28 in the narrow-celled row below. The variable is reused to hold that tail.
                    var номерКНачало = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? String.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 671, 22, номерКНачало.Length > 172 ? номерКНачало.Substring(0, 172) : номерКНачало, tDash: k > 0, fontSize: 6);
                    номерКНачало = номерКНачало.Length > 172 ? номерКНачало.Substring(172) : String.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 16, 710, 40, номерКНачало, tDash: k > 0, tWidth: 2.5f, fontSize: 6);

                    var датаК = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null
                        ? new string[0]
                        : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');
                    AddText(pdfSectionPage, 19, 784, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 784, "070", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 778, 2, датаК.Any() ? датаК[0] ?? String.Empty : String.Empty, tDash: k > 0);
                    AddText(pdfSectionPage, 404, 782, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 778, 2, датаК.Count() > 1 ? датаК[1] ?? String.Empty : String.Empty, tDash: k > 0);
                    AddText(pdfSectionPage, 461, 782, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 778, 4, датаК.Count() > 2 ? датаК[2] ?? String.Empty : String.Empty, tDash: k > 0);

                    AddText(pdfSectionPage, 19, 813, new[] { "Номер исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 820, "080", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 812, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), tDash: k > 0);

                    // Same three-part date split, for the date of the correction to the corrective
                    // invoice.
                    string[] датаИсК = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null
                        ? new string[0]
                        : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');
                    AddText(pdfSectionPage, 19, 852, new[] { "Дата исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 860, "090", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 850, 2, датаИсК.Any() ? датаИсК[0] ?? String.Empty : String.Empty, tDash: k > 0);
                    AddText(pdfSectionPage, 404, 854, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 850, 2, датаИсК.Count() > 1 ? датаИсК[1] ?? String.Empty : String.Empty, tDash: k > 0);
                    AddText(pdfSectionPage, 461, 854, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 850, 4, датаИсК.Count() > 2 ? датаИсК[2] ?? String.Empty : String.Empty, tDash: k > 0);

                    AddText(pdfSectionPage, 19, 890, new[] { "Номер документа, подтверждающего уплату", "налога" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 58, 904, "3", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 321, 898, "100", Params.NormalTextStyle);

                    // Sheet k shows the k-th payment document. When the record has fewer documents
                    // than sheets, for instance one document and three receipt dates, sheets 2 and
                    // 3 get empty values here.
                    var номерД = page == null
                        ? String.Empty
                        : page.ДокПдтвУпл == null
                            ? String.Empty
                            : page.ДокПдтвУпл.Count() > k
                                ? Helper.GetPropValue<string>(page.ДокПдтвУпл[k], "НомДокПдтвУпл")
                                : String.Empty;
                    var датаД = page == null
                        ? String.Empty
                        : page.ДокПдтвУпл == null
                            ? String.Empty
                            : page.ДокПдтвУпл.Count() > k
                                ? Helper.GetPropValue<string>(page.ДокПдтвУпл[k], "ДатаДокПдтвУпл")
                                : String.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 888, 22, номерД.Length > 44 ? номерД.Substring(0, 44) : номерД, tDash: String.IsNullOrEmpty(номерД), fontSize: 6);
                    // The part beyond 44 characters goes into the second row; its tDash also
                    // depends on whether the whole number is empty, not on the tail.
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 16, 928, 40, номерД.Length > 44 ? номерД.Substring(44) : String.Empty, tDash: String.IsNullOrEmpty(номерД), tWidth: 2.5f, fontSize: 6);

                    // The payment document date is split into day, month and year like the invoice
                    // dates. An empty date splits into one empty part, so all three tables are
                    // dashed and empty.
                    var датаД2 = датаД.Split('.');
                    AddText(pdfSectionPage, 19, 1003, new[] { "Дата документа, подтверждающего уплату налога" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 302, 1002, "3", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 321, 1003, "110", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 996, 2, датаД2.Any() ? датаД2[0] ?? String.Empty : String.Empty, tDash: String.IsNullOrEmpty(датаД));
                    AddText(pdfSectionPage, 404, 1000, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 996, 2, датаД2.Count() > 1 ? датаД2[1] ?? String.Empty : String.Empty, tDash: String.IsNullOrEmpty(датаД));
                    AddText(pdfSectionPage, 461, 1000, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 996, 4, датаД2.Count() > 2 ? датаД2[2] ?? String.Empty : String.Empty, tDash: String.IsNullOrEmpty(датаД));

                    // Sheet k shows the k-th receipt date, or an empty string when the ДатаУчТов
                    // list is shorter than the sheet count.
                    var датаУчТ = page == null
                        ? String.Empty
                        : page.ДатаУчТов == null
                            ? String.Empty
                            : page.ДатаУчТов.Count() > k ? page.ДатаУчТов[k] : String.Empty;
                    var датаУчТ2 = датаУчТ.Split('.');
                    AddText(pdfSectionPage, 19, 1032, new[] { "Дата принятия на учет товаров (работ, услуг),", "имущественных прав" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 140, 1046, "3", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 321, 1040, "120", Params.NormalTextStyle);
                    // Each receipt date table is dashed only when this sheet has no receipt date.
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 1030, 2, датаУчТ2.Any() ? датаУчТ2[0] ?? String.Empty : String.Empty, tDash: String.IsNullOrEmpty(датаУчТ));
                    AddText(pdfSectionPage, 404, 1034, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 1030, 2, датаУчТ2.Count() > 1 ? датаУчТ2[1] ?? String.Empty : String.Empty, tDash: String.IsNullOrEmpty(датаУчТ));
                    AddText(pdfSectionPage, 461, 1034, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 1030, 4, датаУчТ2.Count() > 2 ? датаУчТ2[2] ?? String.Empty : String.Empty, tDash: String.IsNullOrEmpty(датаУчТ));

                    // сноски
                    AddText(pdfSectionPage, 58, 1063, "1", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 65, 1065, "Заполняется необходимое количество листов данного приложения.", Params.LessTextStyle8);
                    AddText(pdfSectionPage, 58, 1077, "2", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 65, 1079, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
                    AddText(pdfSectionPage, 58, 1091, "3", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 65, 1093, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);

                    // The callback runs after each finished sheet. The returned section replaces
                    // PdfSection, so later sheets of this record are added to whatever section it
                    // hands back.
                    PdfSection = Progress(PdfSection);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception while drawing is rethrown as a plain Exception. Its message is
                // built by Helper.ProcException from a section 8.1 page 1 prefix and the caught
                // exception.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8.1 страницы 1: ", ex));
            }
        }

        public bool ProcSection2(NDS_1.Файл nds, Infragistics.Documents.Reports.Report.Section.ISection section,
            NDS_81.ФайлДокументКнигаПокупДЛКнПокДЛСтр page, string признСвед8, string номКорр, string сумНдсвсКПк,
            string сумНдситП1Р8, bool lastPage)
        {
            try
            {
                if (!Params.BlankPages && IsBlankSection())
                    return false;

                PdfSection = section;

                // придумываем кчесттво страниц
                var pagesCount = 1;
                // One sheet per seller in СвПрод; a null page or null СвПрод gives one sheet. If
                // СвПрод is present but empty, the count is zero, the loop adds no pages, and the
                // method still returns true.
                if (page != null && page.СвПрод != null)
                    pagesCount = page.СвПрод.Count();

                // создаём PDF страницы
                for (var k = 0; k < pagesCount; k++)
                {
                    var pdfSectionPage = PdfSection.AddPage();
                    pdfSectionPage.Height = Params.PageHeight;
                    pdfSectionPage.Width = Params.PageWidth;
                    var pdfSectionCanvas = pdfSectionPage.AddCanvas();
                    pdfSectionCanvas.Pen = Params.LinePen;

                    AddImage(pdfSectionPage, Params.Images[13], 60, 18, 88);  // штрихкод

                    AddText(pdfSectionPage, 209, 23, "ИНН", Params.NormalTextStyle);
                    string инн = String.Empty, кпп = String.Empty;
                    if (nds.Документ.СвНП != null)
                    {
                        if (nds.Документ.СвНП.Item is NDS_1.ФайлДокументСвНПНПФЛ)
                            инн = ((NDS_1.ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item).ИННФЛ;
                        else if (nds.Документ.СвНП.Item is NDS_1.ФайлДокументСвНПНПЮЛ)
                        {
                            инн = ((NDS_1.ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).ИННЮЛ;
                            кпп = ((NDS_1.ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).КПП;
                        }
                    }
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 18, 12, инн, tDash: false);

                    AddText(pdfSectionPage, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 48, 9, кпп, tDash: false);

                    AddText(pdfSectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), tDash: false);

                    AddText(pdfSectionPage, 438, 95, "Приложение 1 к разделу 8 декларации (продолжение)", Params.NormalTextStyle10);

                    AddText(pdfSectionPage, 129, 141, "Показатели", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 159, 164, "1", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 302, 141, "Код строки", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 328, 164, "2", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 509, 141, "Значения показателей", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 564, 164, "3", Params.ItalicTextStyle);

                    AddText(pdfSectionPage, 19, 238, new[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 322, 237, "130", Params.NormalTextStyle);
                    AddText(pdfSectionPage, 137, 237, "1", Params.LessTextStyle6);
                    string инн1 = String.Empty, кпп1 = String.Empty;
                    // Sheet k shows the k-th seller. СвУчСдТипСведИП gives only an ИНН, while
                    // СвУчСдТипСведЮЛ gives ИНН and КПП. Each of the two tables is dashed on its
                    // own when its value is empty, so an individual seller shows an ИНН with a
                    // dashed КПП.
                    if (page != null && page.СвПрод != null && page.СвПрод.Count() > k)
                    {
                        if (page.СвПрод[k].Item is NDS_81.СвУчСдТипСведИП)
                            инн1 = ((NDS_81.СвУчСдТипСведИП)page.СвПрод[k].Item).ИННФЛ;
                        else if (page.СвПрод[k].Item is NDS_81.СвУчСдТипСведЮЛ)
                        {
                            инн1 = ((NDS_81.СвУчСдТипСведЮЛ)page.СвПрод[k].Item).ИННЮЛ;
                            кпп1 = ((NDS_81.СвУчСдТипСведЮЛ)page.СвПрод[k].Item).КПП;
                        }
                    }
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 231, 12, инн1, tDash: String.IsNullOrEmpty(инн1));
                    AddText(pdfSectionPage, 591, 232, "/", Params.BigTextStyle16);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 604, 231, 9, кпп1, tDash: String.IsNullOrEmpty(кпп1));

                    AddText(pdfSectionPage, 19, 312, new[] { "ИНН / КПП посредника (комиссионера, агента,", "экспедитора, застройщика)" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 322, 316, "140", Params.NormalTextStyle);
                    string инн2 = String.Empty, кпп2 = String.Empty;
                    // The intermediary is filled only on the first sheet (k == 0). Later sheets
                    // get empty strings, and therefore dashes.
                    if (page != null && page.СвПос != null && k == 0)
                    {
                        if (page.СвПос.Item is NDS_81.СвУчСдТипСведИП)
                            инн2 = ((NDS_81.СвУчСдТипСведИП)page.СвПос.Item).ИННФЛ;
                        else if (page.СвПос.Item is NDS_81.СвУчСдТипСведЮЛ)
                        {
                            инн2 = ((NDS_81.СвУчСдТипСведЮЛ)page.СвПос.Item).ИННЮЛ;
                            кпп2 = ((NDS_81.СвУчСдТипСведЮЛ)page.СвПос.Item).КПП;
                        }
                    }
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 310, 12, инн2, tDash: String.IsNullOrEmpty(инн2));
                    AddText(pdfSectionPage, 591, 311, "/", Params.BigTextStyle16);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 604, 310, 9, кпп2, tDash: String.IsNullOrEmpty(кпп2));

                    AddText(pdfSectionPage, 19, 400, new[] { "Номер таможенной декларации" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 322, 400, "150", Params.NormalTextStyle);
                    var номТД = Helper.GetPropValue<string>(page, "НомТД") ?? String.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 394, 22, номТД.Length > 44 ? номТД.Substring(0, 44) : номТД, tDash: k > 0, fontSize: 8);
                    var номТД2 = номТД.Length > 44 ? номТД.Substring(44) : String.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 16, 428, 40, номТД2, tDash: k > 0, tWidth: 6, fontSize: 8);

                    AddText(pdfSectionPage, 19, 684, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 322, 684, "160", Params.NormalTextStyle);
                    // The currency code is printed only on the first sheet; later sheets are
                    // dashed.
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 677, 3, Helper.GetPropValue<string>(page, "ОКВ"), tDash: k > 0);

                    AddText(pdfSectionPage, 19, 759, new[] { "Стоимость покупок по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре",
                        "(включая налог), в валюте счета-фактуры" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 322, 762, "170", Params.NormalTextStyle);
                    // The decimal is formatted in invariant culture, so the separator is always a
                    // dot and the split is reliable. The decimal's scale is kept: 1500.00 gives
                    // "1500" and "00", while 1500 gives "1500" and empty kopecks. A null page
                    // gives "", and both tables stay empty.
                    var сумСчФВал = (page == null ? string.Empty : Helper.GetPropValue<decimal>(page, "СтоимПокупВ").ToString(CultureInfo.InvariantCulture) ?? String.Empty).Split('.');
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 757, 17, сумСчФВал.Any() ? сумСчФВал[0] : String.Empty, tDash: k > 0);
                    AddText(pdfSectionPage, 687, 761, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 757, 2, сумСчФВал.Count() > 1 ? сумСчФВал[1] : String.Empty, tDash: k > 0);

                    AddText(pdfSectionPage, 19, 856, new[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре,",
                        "принимаемая к вычету, в рублях и копейках" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 322, 860, "180", Params.NormalTextStyle);
                    var сумНДС = (page == null ? string.Empty : Helper.GetPropValue<decimal>(page, "СумНДС").ToString(CultureInfo.InvariantCulture) ?? String.Empty).Split('.');
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 854, 17, сумНДС.Any() ? сумНДС[0] : String.Empty, tDash: k > 0);
                    AddText(pdfSectionPage, 687, 858, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 854, 2, сумНДС.Count() > 1 ? сумНДС[1] : String.Empty, tDash: k > 0);

                    AddText(pdfSectionPage, 19, 953, new[] { "Сумма налога всего по Приложению 1 к разделу 8", "в рублях и копейках" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 132, 967, "2", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 322, 957, "190", Params.NormalTextStyle);
                    // The appendix total comes in as a string and is split on its dot. A null
                    // total leaves both tables empty.
                    var рубКоп = (сумНдситП1Р8 ?? String.Empty).Split('.');
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 951, 17, рубКоп.Any() ? рубКоп[0] : String.Empty, tDash: (k != pagesCount - 1) || !lastPage);
                    AddText(pdfSectionPage, 687, 955, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 951, 2, рубКоп.Count() > 1 ? рубКоп[1] : String.Empty, tDash: (k != pagesCount - 1) || !lastPage);

                    // сноски
                    AddText(pdfSectionPage, 58, 1070, "1", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 65, 1072, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);
                    AddText(pdfSectionPage, 58, 1084, "2", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 65, 1086, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    // As in ProcSection, the section returned by the callback after each sheet
                    // becomes PdfSection for the next sheet.
                    PdfSection = Progress(PdfSection);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Wraps any drawing failure into a new Exception whose message
                // Helper.ProcException builds from a section 8.1 page 2 prefix and the caught
                // exception.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8.1 страницы 2: ", ex));
            }
        }
    }
}
