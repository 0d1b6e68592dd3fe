using System;
using System.Globalization;
using System.Linq;
using Infragistics.Documents.Reports.Report.Text;
using XmlToPdf.Helpers;
using NDS_1;
using NDS_8;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Renders the two sheet kinds of section 8. The only state it uses is inherited: Params for
    /// page size, styles, images and counters, and PdfSection as the current output section.
    /// </summary>
    public class Section8 : SectionBase
    {
        /// <summary>
        /// Hands the shared parameters and the progress callback to SectionBase. Each render method
        /// later calls the callback after every sheet it adds.
        /// </summary>
        public Section8(GlobalParams globalParams, Func<Infragistics.Documents.Reports.Report.Section.ISection, Infragistics.Documents.Reports.Report.Section.ISection> progress) : base(globalParams, progress)
        {

        }
        
        /// <summary>
        /// Adds one to the shared page total, but only when Params.BlankPages is on and
        /// IsBlankSection() reports the section as not blank. In every other case the total is left
        /// as it is. The nds argument is not read.
        /// </summary>
        public void CountPages(NDS_1.Файл nds)
        {
            if (Params.BlankPages && !IsBlankSection())
                Params.TotalPages++;
        }
        
        /// <summary>
        /// Adds one or more first-kind sheets for a single purchase-book record and returns true,
        /// or returns false with nothing added. A null page is allowed for the record-dependent
        /// fields: it yields one sheet whose record fields are blank. Any exception is rethrown as
        /// a new Exception whose only content is the message string built by Helper.ProcException.
        /// </summary>
        public bool ProcSection(NDS_1.Файл nds, Infragistics.Documents.Reports.Report.Section.ISection section, NDS_8.ФайлДокументКнигаПокупКнПокСтр page,
            string признСвед8, string номКорр, string сумНдсвсКПк, bool firstPage)
        {
            try
            {
                // When blank pages are off and the section is blank, the method returns before
                // PdfSection is replaced, so the caller's section is left untouched.
                if (!Params.BlankPages && IsBlankSection()) return false;

                PdfSection = section;
                // The number of sheets is the larger of the two list counts, with a minimum of
                // one. For example, 3 payment documents and 1 receipt date give 3 sheets. On sheet
                // index 2 the payment document at index 2 is shown and the receipt date field is
                // empty.
                var pageCount = 1;
                if (page != null)
                {
                    var c1 = 0;
                    if (page.ДокПдтвУпл != null)
                        c1 = page.ДокПдтвУпл.Count();
                    var c2 = 0;
                    if(page.ДатаУчТов != null)
                        c2 = page.ДатаУчТов.Count();
                    pageCount = c1 >= c2 ? c1 : c2;
                    // Both lists may be null or empty. Forcing the count to 1 makes sure the fixed
                    // form fields are still drawn once.
                    if (pageCount == 0) pageCount = 1;
                }

                for (var i = 0; i < pageCount; i++)
                {
                    // Every sheet gets its own page with the size from Params. The canvas pen is
                    // set before any table is drawn on it.
                    var pdfSectionPage = PdfSection.AddPage();
                    pdfSectionPage.Height = Params.PageHeight;
                    pdfSectionPage.Width = Params.PageWidth;

                    var canvas = pdfSectionPage.AddCanvas();
                    canvas.Pen = Params.LinePen;

                    //картинка QR
                    AddImage(pdfSectionPage, Params.Images[10], 60, 18, 88);
                    AddText(pdfSectionPage, 209, 23, "ИНН", Params.NormalTextStyle);
                    var strInnFl = string.Empty;
                    var strKpp = string.Empty;
                    // The taxpayer INN/KPP comes from nds.Документ.СвНП.Item. For
                    // ФайлДокументСвНПНПФЛ only the INN is filled and KPP stays empty. For
                    // ФайлДокументСвНПНПЮЛ both are filled. Any other Item type, or a null СвНП,
                    // leaves both empty.
                    if (nds.Документ.СвНП != null)
                    {
                        var СвНПФл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                        if (СвНПФл != null)
                            strInnFl = СвНПФл.ИННФЛ;
                        else
                        {
                            var СвНПЮл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                            if (СвНПЮл != null)
                            {
                                strInnFl = СвНПЮл.ИННЮЛ;
                                strKpp = СвНПЮл.КПП;
                            }
                        }
                    }
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 18, 12, strInnFl);
                    //КПП
                    AddText(pdfSectionPage, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 48, 9, strKpp);
                    //номер страницы
                    AddText(pdfSectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
                    // Params.PageNumber is read here but not changed by this method. All sheets
                    // drawn in this loop therefore show whatever value it holds at the time each
                    // one is drawn.
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                    AddText(pdfSectionPage, 671, 107, "Индекс 0000080", Params.BoldTextStyle);

                    AddText(pdfSectionPage, 0, 136, new[] { "Раздел 8. Сведения из книги покупок об операциях, отражаемых за истекший налоговый период" }, Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);
                    AddText(pdfSectionPage, 725, 135, "1", Params.BoldTextStyle6);

                    //шапка таблицы
                    AddText(pdfSectionPage, 129, 165, "Показатели", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 159, 185, "1", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 302, 165, "Код строки", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 328, 185, "2", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 509, 165, "Значения показателей", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 564, 185, "3", Params.ItalicTextStyle);

                    //Признак актуальности ранее представленных сведений
                    AddText(pdfSectionPage, 19, 208, new[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 216, "001", Params.NormalTextStyle);
                    AddText(pdfSectionPage, 73, 222, "2", Params.LessTextStyle6);
                    // firstPage is a by-value parameter, so clearing it affects only this call.
                    // The first sheet passes false as the trailing flag and every later sheet
                    // passes true. The caller's variable keeps its value.
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 207, 1, признСвед8, !firstPage);
                    firstPage = false;

                    //Порядковый номер
                    AddText(pdfSectionPage, 19, 253, new[] { "Порядковый номер" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 253, "005", Params.NormalTextStyle);
                    // The record fields are read by property name through Helper.GetPropValue, so
                    // a renamed property in the NDS_8 type is not caught at compile time.
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 246, 12, Helper.GetPropValue<string>(page, "НомерПор"));

                    //Код вида операции
                    AddText(pdfSectionPage, 19, 287, new[] { "Код вида операции" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 287, "010", Params.NormalTextStyle);
                    // Each operation code is turned into its XmlEnum attribute text and followed
                    // by a space. Two codes A and B give "A B " with a trailing space, and no
                    // codes give an empty string.
                    var opers = string.Empty;
                    if (page != null && page.КодВидОпер != null)
                        for (var j = 0; j < page.КодВидОпер.Length;j++)
                            opers += Helper.GetXmlEnumAttributeValueFromEnum(page.КодВидОпер[j]) + " ";
                    // From here on, most record fields pass i > 0 as the trailing flag. Only the
                    // first sheet of a record gets false; the repeated sheets get true.
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 280, 20, opers, i > 0);

                    //Номер счета-фактуры продавца
                    AddText(pdfSectionPage, 19, 321, new[] { "Номер счета-фактуры продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 321, "020", Params.NormalTextStyle);
                    var номСчФПрод = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 314, 22, номСчФПрод.Length > 44 ? номСчФПрод.Substring(0, 44) : номСчФПрод, i > 0, 1,8);
                    var nsfp = номСчФПрод.Length > 44 ? номСчФПрод.Substring(44) : string.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 16, 349, 40, nsfp, i > 0, 6,8);

                    //Дата счета-фактуры продавца
                    var dates1 = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null ? new string[] {} : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');
                    AddText(pdfSectionPage, 19, 559, "Дата счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 559, "030", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 553, 2, !dates1.Any() ? string.Empty : dates1[0] ?? string.Empty, i > 0);
                    AddText(pdfSectionPage, 404, 557, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 553, 2, dates1.Count() <= 1 ? string.Empty : dates1[1] ?? string.Empty, i > 0);
                    AddText(pdfSectionPage, 461, 557, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 553, 4, dates1.Count() <= 2 ? string.Empty : dates1[2] ?? string.Empty, i > 0);

                    //Номер исправления счета-фактуры продавца
                    AddText(pdfSectionPage, 19, 593, new[] { "Номер исправления счета-фактуры продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 593, "040", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 587, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), i > 0);

                    //Дата исправления счета-фактуры продавца
                    var dates2 = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');
                    AddText(pdfSectionPage, 19, 627, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 627, "050", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 621, 2, !dates2.Any() ? string.Empty : dates2[0] ?? string.Empty, i > 0);
                    AddText(pdfSectionPage, 404, 625, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 621, 2, dates2.Count() <= 1 ? string.Empty : dates2[1] ?? string.Empty, i > 0);
                    AddText(pdfSectionPage, 461, 625, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 621, 4, dates2.Count() <= 2 ? string.Empty : dates2[2] ?? string.Empty, i > 0);

                    //Номер корректировочного счета-фактуры продавца
                    AddText(pdfSectionPage, 19, 656, new[] { "Номер корректировочного счета-фактуры", "продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 663, "060", Params.NormalTextStyle);
                    // The corrective invoice number uses a 172-character threshold instead of 44.
                    // A 180-character value puts 172 characters in the first block and 8 in the
                    // second row.
                    var item = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 655, 22, item.Length > 172 ? item.Substring(0, 172) : item, i > 0, 1, 6);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 16, 689, 40, item.Length > 172 ? item.Substring(172) : string.Empty, i > 0, 2.5f, 6);

                    //Дата корректировочного счета-фактуры продавца
                    var dates3 = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');
                    AddText(pdfSectionPage, 19, 764, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 764, "070", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 757, 2, !dates3.Any() ? string.Empty : dates3[0] ?? string.Empty, i > 0);
                    AddText(pdfSectionPage, 404, 761, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 757, 2, dates3.Count() <= 1 ? string.Empty : dates3[1] ?? string.Empty, i > 0);
                    AddText(pdfSectionPage, 461, 761, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 757, 4, dates3.Count() <= 2 ? string.Empty : dates3[2] ?? string.Empty, i > 0);

                    //Номер исправления корректировочного счета-фактуры продавца
                    AddText(pdfSectionPage, 19, 793, new[] { "Номер исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 800, "080", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 791, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), i > 0);

                    //Дата исправления корректировочного счета-фактуры продавца
                    var dates4 = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');
                    AddText(pdfSectionPage, 19, 831, new[] { "Дата исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 321, 838, "090", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 830, 2, !dates4.Any() ? string.Empty : dates4[0] ?? string.Empty, i > 0);
                    AddText(pdfSectionPage, 404, 834, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 830, 2, dates4.Count() <= 1 ? string.Empty : dates4[1] ?? string.Empty, i > 0);
                    AddText(pdfSectionPage, 461, 834, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 830, 4, dates4.Count() <= 2 ? string.Empty : dates4[2] ?? string.Empty, i > 0);

                    //Номер и дата документа, подтверждающего уплату налога
                    AddText(pdfSectionPage, 19, 870, new[] { "Номер документа, подтверждающего уплату", "налога" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 58, 883, "3", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 321, 877, "100", Params.NormalTextStyle);
                    // The payment document is taken by sheet index, not from the first entry.
                    // Sheet i shows ДокПдтвУпл[i], or empty strings when the list is shorter than
                    // the sheet count.
                    var docpdtud = page == null ? string.Empty : page.ДокПдтвУпл == null ? string.Empty : page.ДокПдтвУпл.Count() > i ? Helper.GetPropValue<string>(page.ДокПдтвУпл[i], "НомДокПдтвУпл") : string.Empty;
                    var docdatpdrud = page == null ? string.Empty : page.ДокПдтвУпл == null ? string.Empty : page.ДокПдтвУпл.Count() > i ? Helper.GetPropValue<string>(page.ДокПдтвУпл[i], "ДатаДокПдтвУпл") : string.Empty;
                    // These fields pass an empty-value flag instead of i > 0. The reason is that
                    // each sheet carries its own payment document, so a later sheet with a
                    // document is flagged the same way as the first.
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 868, 22, docpdtud.Length > 172 ? docpdtud.Substring(0, 172) : docpdtud, string.IsNullOrEmpty(docpdtud), 1, 6);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 16, 904, 40, docpdtud.Length > 172 ? docpdtud.Substring(172) : string.Empty, string.IsNullOrEmpty(docpdtud), 2.5f, 6);
                    // An empty date string splits into a single empty part. The first box gets an
                    // empty string, and the Count checks leave the other two boxes empty as well.
                    var dates5 = docdatpdrud.Split('.');
                    AddText(pdfSectionPage, 19, 979, new[] { "Дата документа, подтверждающего уплату налога" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 302, 978, "3", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 321, 979, "110", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 972, 2, !dates5.Any() ? string.Empty : dates5[0] ?? string.Empty, string.IsNullOrEmpty(docdatpdrud));
                    AddText(pdfSectionPage, 404, 976, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 972, 2, dates5.Count() <= 1 ? string.Empty : dates5[1] ?? string.Empty, string.IsNullOrEmpty(docdatpdrud));
                    AddText(pdfSectionPage, 461, 976, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 972, 4, dates5.Count() <= 2 ? string.Empty : dates5[2] ?? string.Empty, string.IsNullOrEmpty(docdatpdrud));

                    //дата принятия на учет тов
                    var datauchtov = page == null ? string.Empty : page.ДатаУчТов == null ? string.Empty : page.ДатаУчТов.Count() > i ? page.ДатаУчТов[i] : string.Empty;
                    var dates = datauchtov.Split('.');
                    AddText(pdfSectionPage, 19, 1008, new[] { "Дата принятия на учет товаров (работ, услуг),", "имущественных прав" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 140, 1021, "3", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 321, 1015, "120", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 1006, 2, !dates.Any() ? string.Empty : dates[0] ?? string.Empty, string.IsNullOrEmpty(datauchtov));
                    AddText(pdfSectionPage, 404, 1010, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 1006, 2, dates.Count() <= 1 ? string.Empty : dates[1] ?? string.Empty, string.IsNullOrEmpty(datauchtov));
                    AddText(pdfSectionPage, 461, 1010, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 1006, 4, dates.Count() <= 2 ? string.Empty : dates[2] ?? string.Empty, string.IsNullOrEmpty(datauchtov));



                    //сноска
                    AddText(pdfSectionPage, 58, 1063, "1", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 65, 1065, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);

                    AddText(pdfSectionPage, 58, 1077, "2", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 65, 1079, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    AddText(pdfSectionPage, 58, 1091, "3", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 65, 1093, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);

                    // The callback may return a different section object. Reassigning PdfSection
                    // here means the next sheet is added to whatever section the callback
                    // returned.
                    PdfSection = Progress(PdfSection);
                }

                return true;
            }
            catch (Exception ex)
            {
                // The method name and section are added as a message prefix so that a failure can
                // be traced to this sheet kind. Only the text from ProcException travels on; ex is
                // not attached as InnerException.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8 страницы 1: ", ex));
            }
        }

        public bool ProcSection2(NDS_1.Файл nds, Infragistics.Documents.Reports.Report.Section.ISection section, NDS_8.ФайлДокументКнигаПокупКнПокСтр page, 
            string признСвед8, string номКорр, string сумНдсвсКПк, bool lastPage)
        {
            try
            {
                if (!Params.BlankPages && IsBlankSection()) return false;

                PdfSection = section;
                var pageCount = 1;
                // There is no minimum of one sheet here. A non-null but empty СвПрод gives a count
                // of 0, so no sheet is added and the method still returns true. A null page or a
                // null СвПрод gives one sheet.
                if (page != null && page.СвПрод != null)
                    pageCount = page.СвПрод.Count();

                for (var i = 0; i < pageCount; i++)
                {
                    var pdfSectionPage = PdfSection.AddPage();
                    pdfSectionPage.Height = Params.PageHeight;
                    pdfSectionPage.Width = Params.PageWidth;

                    var canvas = pdfSectionPage.AddCanvas();
                    canvas.Pen = Params.LinePen;

                    //картинка QR
                    AddImage(pdfSectionPage, Params.Images[11], 60, 18, 88);
                    AddText(pdfSectionPage, 209, 23, "ИНН", Params.NormalTextStyle);
                    var strInnFl = string.Empty;
                    var strKpp = string.Empty;
                    if (nds.Документ.СвНП != null)
                    {
                        var СвНПФл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                        if (СвНПФл != null)
                            strInnFl = СвНПФл.ИННФЛ;
                        else
                        {
                            var СвНПЮл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                            if (СвНПЮл != null)
                            {
                                strInnFl = СвНПЮл.ИННЮЛ;
                                strKpp = СвНПЮл.КПП;
                            }
                        }
                    }
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 18, 12, strInnFl);
                    //КПП
                    AddText(pdfSectionPage, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 48, 9, strKpp);
                    //номер страницы
                    AddText(pdfSectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                    AddText(pdfSectionPage, 546, 95, "Продолжение раздела 8 декларации", Params.NormalTextStyle10);

                    //шапка таблицы
                    AddText(pdfSectionPage, 129, 141, "Показатели", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 159, 164, "1", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 302, 141, "Код строки", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 328, 164, "2", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 509, 141, "Значения показателей", Params.ItalicTextStyle);
                    AddText(pdfSectionPage, 564, 164, "3", Params.ItalicTextStyle);

                    //ИНН / КПП продавца
                    AddText(pdfSectionPage, 19, 238, new[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 322, 237, "130", Params.NormalTextStyle);
                    AddText(pdfSectionPage, 137, 237, "1", Params.LessTextStyle6);
                    strInnFl = string.Empty;
                    strKpp = string.Empty;
                    // Seller i supplies the INN/KPP for sheet i. A СвУчСдТипСведИП seller has no
                    // KPP, so that box is left empty and flagged as empty.
                    if (page != null && page.СвПрод != null && page.СвПрод.Count() > i)
                    {
                        var СвПродФл = page.СвПрод[i].Item as СвУчСдТипСведИП;
                        if (СвПродФл != null)
                            strInnFl = СвПродФл.ИННФЛ;
                        else
                        {
                            var СвПродЮл = page.СвПрод[i].Item as СвУчСдТипСведЮЛ;
                            if (СвПродЮл != null)
                            {
                                strInnFl = СвПродЮл.ИННЮЛ;
                                strKpp = СвПродЮл.КПП;
                            }
                        }
                    }
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 231, 12, strInnFl, string.IsNullOrEmpty(strInnFl));
                    AddText(pdfSectionPage, 591, 232, "/", Params.BigTextStyle16);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 604, 231, 9, strKpp, string.IsNullOrEmpty(strKpp));

                    //	ИНН / КПП посредника 
                    AddText(pdfSectionPage, 19, 312, new[] { "ИНН / КПП посредника (комиссионера, агента,", "экспедитора, застройщика)" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 322, 316, "140", Params.NormalTextStyle);
                    var posinnfl = string.Empty;
                    var poskpp = string.Empty;
                    // The intermediary is filled only on the first sheet (i == 0). Later sheets
                    // leave it empty, and the flag for an empty value is set.
                    if (page != null && page.СвПос != null && i == 0)
                    {
                        var СвПосФл = page.СвПос.Item as СвУчСдТипСведИП;
                        if (СвПосФл != null)
                            posinnfl = СвПосФл.ИННФЛ;
                        else
                        {
                            var СвПосЮл = page.СвПос.Item as СвУчСдТипСведЮЛ;
                            if (СвПосЮл != null)
                            {
                                posinnfl = СвПосЮл.ИННЮЛ;
                                poskpp = СвПосЮл.КПП;
                            }
                        }
                    }
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 310, 12, posinnfl, string.IsNullOrEmpty(posinnfl));
                    AddText(pdfSectionPage, 591, 311, "/", Params.BigTextStyle16);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 604, 310, 9, poskpp, string.IsNullOrEmpty(poskpp));

                    //Номер таможенной декларации 
                    AddText(pdfSectionPage, 19, 400, new[] { "Номер таможенной декларации" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 322, 400, "150", Params.NormalTextStyle);
                    // The customs declaration number uses the same 44-character split as the
                    // invoice number on the first sheet kind, with the remainder going into the
                    // 40-cell row.
                    var item = Helper.GetPropValue<string>(page, "НомТД") ?? string.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 394, 22, item.Length > 44 ? item.Substring(0, 44) : item, i > 0, 1, 8);
                    var nsfp = item.Length > 44 ? item.Substring(44): string.Empty;
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 16, 428, 40, nsfp, i > 0, 6, 8);

                    //Код валюты по ОКВ
                    AddText(pdfSectionPage, 19, 684, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 322, 684, "160", Params.NormalTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 677, 3, Helper.GetPropValue<string>(page, "ОКВ"), i > 0);

                    //Стоимость покупок по счету-фактуре
                    AddText(pdfSectionPage, 19, 759, new[] { "Стоимость покупок по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре",
                    "(включая налог), в валюте счета-фактуры" }, Params.NormalTextStyle);

                    AddText(pdfSectionPage, 322, 762, "170", Params.NormalTextStyle);
                    // The decimal is formatted with the invariant culture so that '.' is always
                    // the separator split on below. For example, 1234.5 gives "1234" and "5", and
                    // 1000 gives "1000" with an empty kopeck box. A null page gives "", which
                    // splits into one empty part, so the integer box receives an empty string.
                    var d = page == null ? string.Empty : Helper.GetPropValue<decimal>(page, "СтоимПокупВ").ToString(CultureInfo.InvariantCulture);
                    var ss = d.Split('.');
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 757, 17, ss.Any() ? ss[0] : string.Empty, i > 0);
                    AddText(pdfSectionPage, 687, 761, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 757, 2, ss.Count() > 1 ? ss[1] : string.Empty, i > 0);

                    //Сумма налога 
                    AddText(pdfSectionPage, 19, 856, new[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре,",
                    "принимаемая к вычету, в рублях и копейках" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 322, 860, "180", Params.NormalTextStyle);
                    var sumnd = page == null ? string.Empty : Helper.GetPropValue<decimal>(page, "СумНДСВыч").ToString(CultureInfo.InvariantCulture);
                    var ss1 = sumnd.Split('.');
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 854, 17, ss1.Any() ? ss1[0] : string.Empty, i > 0);
                    AddText(pdfSectionPage, 687, 858, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 854, 2, ss1.Count() > 1 ? ss1[1] : string.Empty, i > 0);

                    //Сумма налога всего
                    AddText(pdfSectionPage, 19, 953, new[] { "Сумма налога всего по книге покупок в рублях и", "копейках" }, Params.NormalTextStyle);
                    AddText(pdfSectionPage, 69, 967, "2", Params.LessTextStyle6);

                    AddText(pdfSectionPage, 322, 957, "190", Params.NormalTextStyle);
                    // The book-wide tax total is passed in as text rather than read from the
                    // record. A null value is treated as empty, which leaves both boxes empty.
                    var nd = (сумНдсвсКПк ?? string.Empty);
                    var ss2 = nd.Split('.');
                    // The flag is false only on the last sheet of a call whose lastPage is true.
                    // With 3 sellers and lastPage set, only sheet index 2 gets false. When
                    // lastPage is false, every sheet gets true.
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 951, 17, ss2.Any() ? ss2[0] : string.Empty, (i != pageCount-1 || !lastPage));
                    AddText(pdfSectionPage, 687, 955, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 951, 2, ss2.Count() > 1 ? ss2[1] : string.Empty, (i != pageCount - 1 || !lastPage));

                    //сноски
                    AddText(pdfSectionPage, 58, 1070, "1", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 65, 1072, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);

                    AddText(pdfSectionPage, 58, 1084, "2", Params.LessTextStyle6);
                    AddText(pdfSectionPage, 65, 1086, "Указывается на последней странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    // As in ProcSection, the section returned by the callback becomes the target
                    // for the next sheet.
                    PdfSection = Progress(PdfSection);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Uses a different prefix from ProcSection so that the message shows which of the
                // two sheet kinds failed.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8 страницы 2: ", ex));
            }
        }
    }
}
