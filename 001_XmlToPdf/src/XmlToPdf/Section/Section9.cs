/*
 * Renders the Section 9 sales-book pages of a declaration onto an Infragistics report section.
 * Each page is drawn at fixed coordinates: a header with the taxpayer's INN, KPP and page number,
 * labels with row codes, and cell-grid tables filled from the parsed XML. ProcSection draws one
 * first-sheet page per buyer entry, ProcSection2 draws one continuation page per payment document,
 * and ProcSection3 draws a single totals page from strings passed in by the caller. Each drawing
 * method applies the same blank-section rule as CountPages and stores the target section in
 * PdfSection. After every page it hands that section to the Progress callback and continues with
 * whatever section the callback returns.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using XmlToPdf.Helpers;
using XmlToPdf.Properties;

namespace XmlToPdf.Section
{
    /// <summary>
    /// AddText, AddImage, AddFormTable, IsBlankSection, Params, PdfSection and Progress are not
    /// declared here, so they come from the base class chain; the static AddFormTable is reached
    /// through the derived name Section9.
    /// </summary>
    public class Section9 : SectionBase
    {
        /// <summary>
        /// Passes the shared parameters and the progress callback straight to the base. The drawing
        /// methods below later call that callback with PdfSection after every page they draw.
        /// </summary>
        public Section9(GlobalParams globalParams, Func<ISection, ISection> progress)
            : base(globalParams, progress)
        {
        }

        #region CountPages

        /// <summary>
        /// Counts this section as exactly one page in Params.TotalPages whenever it will be drawn.
        /// That is the case when blank pages are wanted (Params.BlankPages) or when IsBlankSection
        /// reports the section as non-blank.
        /// </summary>
        public void CountPages(NDS_1.Файл nds)
        {
            // The same condition appears as the early return in ProcSection, ProcSection2 and
            // ProcSection3, so counting and drawing agree on whether the section is present.
            if (Params.BlankPages || !IsBlankSection())
            {
                Params.TotalPages++;
            }
        }
        #endregion

        #region ProcSection

        /// <summary>
        /// Draws the first sheet of section 9 (row codes 001 to 100) once per buyer entry in
        /// page.СвПокуп and returns true. It returns false without touching PdfSection when the
        /// blank-section check fails. A null page or buyer list still yields one page, with the
        /// invoice and buyer fields empty. firstPage controls the flag given to the row 001 grid on
        /// the first iteration only.
        /// </summary>
        public bool ProcSection(NDS_1.Файл nds, ISection section, NDS_9.ФайлДокументКнигаПродКнПродСтр page, string признСвед9, string номКорр, string стПродБезНдс0, string стПродОсвВсКПр, string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18, bool firstPage)
        {
            try
            {
                // Skips drawing only when blank pages are not wanted and IsBlankSection is true;
                // otherwise the method goes on even for a section with no data.
                if (!(Params.BlankPages || !IsBlankSection())) return false;

                // Stored in the field rather than used directly because Progress replaces
                // PdfSection after each page. Later iterations must add their page to the section
                // the callback returned.
                PdfSection = section;

                // At least one page is always drawn. With three buyers, countSvPokup is 3 and the
                // loop draws three pages that repeat the same invoice fields but each show a
                // different buyer INN/KPP.
                var countSvPokup = 1;
                if (page != null && page.СвПокуп != null) countSvPokup = page.СвПокуп.Count();

                // Each iteration builds a complete page from scratch. Only firstPage and
                // PdfSection carry state from one iteration to the next.
                for (var multi = 0; multi < countSvPokup; multi++)
                {
                    // создание страницы
                    var pdfSectionPage = PdfSection.AddPage();
                    // Page size comes from Params, so every page drawn here shares the format used
                    // by the other sections.
                    pdfSectionPage.Height = Params.PageHeight;
                    pdfSectionPage.Width = Params.PageWidth;

                    // добавление рисунка внутри страницы 
                    var graphic = pdfSectionPage.AddCanvas(0, 0);
                    graphic.Pen = Params.LinePen;

                    // Draws the image at index 14 of Params.Images at (60, 18). ProcSection2 and
                    // ProcSection3 draw indexes 15 and 16 at the same position with the same
                    // scaling arguments.
                    AddImage(
                        pdfSectionPage, // страница в которой добавляется рисунок
                        Params.Images[14],
                        60, // координата X
                        18, // координата Y
                        88, // масштабирование изображения под размеры текста
                        true // обтравка по размеру надписи
                        );

                    // добавление содержимого внутри страницы
                    base.AddText(pdfSectionPage, 209, 23, "ИНН", Params.NormalTextStyle, null);

                    // Инн НП
                    var strUnp = string.Empty;
                    // The taxpayer header is resolved from the object in СвНП.Item by trying two
                    // types in turn. An НПФЛ item supplies only ИННФЛ, so the KPP stays empty. An
                    // НПЮЛ item supplies both ИННЮЛ and КПП. If СвНП is null or Item is neither
                    // type, both grids are drawn empty. ProcSection2 and ProcSection3 repeat this
                    // block unchanged.
                    var strKpp = string.Empty;
                    if (nds.Документ.СвНП != null)
                    {
                        var инфЛ = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                        if (инфЛ != null)
                        {
                            strUnp = инфЛ.ИННФЛ;
                        }
                        else
                        {
                            var инфЮл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                            if (инфЮл != null)
                            {
                                strUnp = инфЮл.ИННЮЛ;
                                strKpp = инфЮл.КПП;
                            }
                        }
                    }
                    // The taxpayer INN goes into 12 cells at (245, 18) and the KPP into 9 cells at
                    // (245, 48). Both are always passed a false flag, whatever page of the loop is
                    // being drawn.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 18, 12, strUnp, false, 1f);

                    base.AddText(pdfSectionPage, 209, 53, "КПП", Params.NormalTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 48, 9, strKpp, false, 1f);

                    base.AddText(pdfSectionPage, 420, 53, "Стр.", Params.NormalTextStyle, null);
                    // The page number is taken from Params.PageNumber as it stands and formatted
                    // with the invariant culture into 3 cells. Nothing in this method changes it
                    // between the pages of the loop.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false, 1f);

                    base.AddText(pdfSectionPage, 671, 107, "Индекс 0000090", Params.BoldTextStyle, null);

                    // Сведения из книги продаж
                    Section9.AddText(
                        pdfSectionPage,
                        0,
                        136, // начальная координата текста по вертикали от верхней части страницы до верхней границы области с текстом
                        new[] // текст. Каждая строка в массиве - это отдельная строка в тексте
							{
								"Раздел 9. Сведения из книги продаж об операциях, отражаемых за истекший налоговый период"
							},
                        Params.LessTitleTextStyle, // стиль текста
                        TextAlignment.Center); // выравнивание текста по центру области, занимаемой текстом

                    // The small "1" beside the section title ties it to footnote 1, which is drawn
                    // at the foot of the page.
                    base.AddText(pdfSectionPage, 723, 135, "1", Params.BoldTextStyle6, null);

                    // Column headings and their column numbers 1, 2 and 3 are placed at fixed x
                    // positions. Row labels start at x=19, row codes sit at x=321, and value grids
                    // start at x=358.
                    base.AddText(pdfSectionPage, 129, 165, "Показатели", Params.ItalicTextStyle, null);
                    base.AddText(pdfSectionPage, 159, 189, "1", Params.ItalicTextStyle, null);

                    base.AddText(pdfSectionPage, 302, 165, "Код строки", Params.ItalicTextStyle, null);
                    base.AddText(pdfSectionPage, 328, 189, "2", Params.ItalicTextStyle, null);

                    base.AddText(pdfSectionPage, 509, 165, "Значения показателей", Params.ItalicTextStyle, null);
                    base.AddText(pdfSectionPage, 564, 189, "3", Params.ItalicTextStyle, null);

                    Section9.AddText(pdfSectionPage, 19, 212,
                                     new[] {
                                               "Признак актуальности ранее представленных",
                                               "сведений"
                                           }, Params.NormalTextStyle, null);

                    // Row code 001 is drawn slightly lower than the two-line label, so it lines up
                    // with the middle of that label.
                    base.AddText(pdfSectionPage, 321, 220, "001", Params.NormalTextStyle, null);

                    // The "2" after the row 001 label ties this row to footnote 2 at the bottom of
                    // the page.
                    base.AddText(pdfSectionPage, 73, 226, "2", Params.LessTextStyle6, null);

                    // Row 001 gets the flag !firstPage. When the caller passes firstPage true, the
                    // flag is false on the first page of this call and true on every later buyer
                    // page. When the caller passes false, the flag is true on every page.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 210, 1, признСвед9,
                        !firstPage);
                    // firstPage is a by-value parameter, so clearing it affects only the remaining
                    // iterations of this loop and leaves the caller's variable unchanged.
                    firstPage = false;
                    Section9.AddText(pdfSectionPage, 19, 264,
                                     new[] {
                                               "Порядковый номер"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 321, 264, "005", Params.NormalTextStyle, null);

                    // Row 005 reads НомерПор through Helper.GetPropValue on the possibly null page
                    // and fills 12 cells. Its flag is always false, so it is drawn the same way on
                    // every buyer page.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 258, 12, Helper.GetPropValue<string>(page, "НомерПор"), false, 1f);

                    Section9.AddText(pdfSectionPage, 19, 306,
                                     new[] {
                                               "Код вида операции"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 321, 306, "010", Params.NormalTextStyle, null);

                    // Row 010 joins every code in КодВидОпер into one string, each code followed
                    // by a space, using the text Helper.GetXmlEnumAttributeValueFromEnum returns.
                    // Two codes X and Y become "X Y ", trailing space included, and that string is
                    // laid across 20 cells. A null page or code array leaves the string empty.
                    var strКодВидОпер = string.Empty;

                    if (page != null && page.КодВидОпер != null)
                    {
                        for (var i = 0; i < page.КодВидОпер.Length; i++)
                        {
                            strКодВидОпер += Helper.GetXmlEnumAttributeValueFromEnum(page.КодВидОпер[i]) + " ";
                        }
                    }

                    // The flag multi > 0 is false for the first buyer page and true for every
                    // later one. The same flag is used by all invoice rows from 010 to 090.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 299, 20, // margin левый, margin верхний, кол-во рамок
                                          strКодВидОпер, // значение таблицы
                                          multi > 0);

                    Section9.AddText(pdfSectionPage, 19, 347,
                                     new[] {
                                               "Номер счета-фактуры продавца"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 321, 347, "020", Params.NormalTextStyle, null);

                    // Row 020 splits the seller's invoice number at 44 characters. The first part
                    // goes to the 22-cell grid beside the label and the rest to a 40-cell grid at
                    // (16, 375). A 50-character number gives 44 and 6 characters, while 44 or
                    // fewer leaves the second grid empty. A null value becomes empty before Length
                    // is read.
                    var strНомСчФПрод = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;

                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 341, 22, strНомСчФПрод.Length > 44 ? strНомСчФПрод.Substring(0, 44) : strНомСчФПрод, multi > 0, 1f, 8);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 16, 375, 40, strНомСчФПрод.Length > 44 ? strНомСчФПрод.Substring(44) : string.Empty, multi > 0, 6f, 8);

                    // Dates are split on '.' into day, month and year parts, drawn in 2, 2 and 4
                    // cells with dots printed between the grids, so a DD.MM.YYYY value gives three
                    // parts. A null value becomes an empty array. GetPropValue is called twice,
                    // once for the null test and once for the split.
                    var strДатаСчФПрод = Helper.GetPropValue<string>(page, "ДатаСчФПрод") != null
                        ? Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.')
                        : new string[0];

                    base.AddText(pdfSectionPage, 19, 593, "Дата счета-фактуры продавца", Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 321, 593, "030", Params.NormalTextStyle, null);

                    // The Any and Count guards turn every missing part into an empty string
                    // instead of indexing past the end of the array. A value with no dots lands
                    // whole in this day grid, and the month and year grids stay empty.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 587, 2, !strДатаСчФПрод.Any() ? string.Empty : strДатаСчФПрод[0] ?? string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 404, 591, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 587, 2, strДатаСчФПрод.Count() <= 1 ? string.Empty : strДатаСчФПрод[1] ?? string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 461, 591, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 587, 4,
                        strДатаСчФПрод.Count() <= 2 ? string.Empty : strДатаСчФПрод[2] ?? string.Empty, multi > 0);

                    Section9.AddText(pdfSectionPage, 19, 635,
                                     new[] {
                                               "Номер исправления счета-фактуры продавца"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 321, 635, "040", Params.NormalTextStyle, null);

                    // Row 040 puts the correction number of the seller's invoice into 3 cells,
                    // with the same multi > 0 flag as the other invoice rows.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 628, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), multi > 0);

                    // Row 050 repeats the three-grid date layout of row 030 at y=670, with the
                    // same null and short-value handling.
                    var strДатаИспрСчФ = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") != null
                        ? Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.')
                        : new string[0];

                    base.AddText(pdfSectionPage, 19, 676, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 321, 676, "050", Params.NormalTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 670, 2,
                        !strДатаИспрСчФ.Any() ? string.Empty : strДатаИспрСчФ[0] ?? string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 404, 674, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 670, 2,
                        strДатаИспрСчФ.Count() <= 1 ? string.Empty : strДатаИспрСчФ[1] ?? string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 461, 674, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 670, 4,
                        strДатаИспрСчФ.Count() <= 2 ? string.Empty : strДатаИспрСчФ[2] ?? string.Empty, multi > 0);

                    Section9.AddText(pdfSectionPage, 19, 713,
                                     new[] {
                                               "Номер корректировочного счета-фактуры",
                                               "продавца"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 321, 720, "060", Params.NormalTextStyle, null);

                    // Row 060 splits the corrective invoice number at 172 characters rather than
                    // 44. The first part goes to the 22-cell grid and the remainder to a 40-cell
                    // grid at (16, 746). A 180-character number gives 172 and 8 characters.
                    var strНомКСчФПрод = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 711, 22, strНомКСчФПрод.Length > 172 ? strНомКСчФПрод.Substring(0, 172) : strНомКСчФПрод, multi > 0, 1f, 6);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 16, 746, 40, strНомКСчФПрод.Length > 172 ? strНомКСчФПрод.Substring(172) : string.Empty, multi > 0, 2.5f, 6);

                    // Row 070 uses the same day, month and year split as row 030, placed at y=822.
                    var strДатаКСчФПрод = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") != null
                        ? Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.')
                        : new string[0];

                    base.AddText(pdfSectionPage, 19, 828, "Дата корректировочного счета-фактуры продавца",
                                 Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 321, 828, "070",
                                  Params.NormalTextStyle, null);


                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 822, 2,
                        !strДатаКСчФПрод.Any() ? string.Empty : strДатаКСчФПрод[0] ?? string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 404, 826, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 822, 2,
                        strДатаКСчФПрод.Count() <= 1 ? string.Empty : strДатаКСчФПрод[1] ?? string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 461, 826, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 822, 4,
                        strДатаКСчФПрод.Count() <= 2 ? string.Empty : strДатаКСчФПрод[2] ?? string.Empty, multi > 0);

                    Section9.AddText(pdfSectionPage, 19, 865,
                                     new[] {
                                               "Номер исправления корректировочного счета-",
                                               "фактуры продавца"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 321, 872, "080", Params.NormalTextStyle, null);

                    // Row 080 puts the correction number of the corrective invoice into 3 cells,
                    // like row 040.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 863, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), multi > 0);

                    // Row 090 uses the same three-part date layout once more, at y=909.
                    var strДатаИспрКСчФ = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") != null
                        ? Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.')
                        : new string[0];

                    Section9.AddText(pdfSectionPage, 19, 911,
                                     new[] {
                                               "Дата исправления корректировочного счета-",
                                               "фактуры продавца"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 321, 918, "090", Params.NormalTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 909, 2,
                        !strДатаИспрКСчФ.Any() ? string.Empty : strДатаИспрКСчФ[0] ?? string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 404, 913, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 909, 2,
                        strДатаИспрКСчФ.Count() <= 1 ? string.Empty : strДатаИспрКСчФ[1] ?? string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 461, 913, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 909, 4,
                        strДатаИспрКСчФ.Count() <= 2 ? string.Empty : strДатаИспрКСчФ[2] ?? string.Empty, multi > 0);

                    Section9.AddText(pdfSectionPage, 19, 962,
                                     new[] {
                                               "ИНН / КПП покупателя"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 321, 961, "100", Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 147, 961, "3", Params.LessTextStyle6, null);
                    // ИНН покупателя
                    var strИННПокуп = string.Empty;
                    // The buyer for row 100 is taken from the buyer entry at index multi, so each
                    // iteration shows a different buyer. An СвУчСдТипСведИП item gives only ИННФЛ,
                    // and an СвУчСдТипСведЮЛ item gives ИННЮЛ and КПП. The Count() > multi check
                    // keeps the index in range when the list is null and the loop runs its single
                    // default pass.
                    var strКПППокуп = string.Empty;
                    if (page != null && page.СвПокуп != null && page.СвПокуп.Count() > multi)
                    {
                        var инфЛ = page.СвПокуп[multi].Item as NDS_9.СвУчСдТипСведИП;
                        if (инфЛ != null)
                        {
                            strИННПокуп = инфЛ.ИННФЛ;
                        }
                        else
                        {
                            var инфЮл = page.СвПокуп[multi].Item as NDS_9.СвУчСдТипСведЮЛ;
                            if (инфЮл != null)
                            {
                                strИННПокуп = инфЮл.ИННЮЛ;
                                strКПППокуп = инфЮл.КПП;
                            }
                        }
                    }
                    // Here the flag is whether the value is empty rather than the page index. For
                    // an СвУчСдТипСведИП buyer, the INN grid gets false and the KPP grid gets
                    // true.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 955, 12, strИННПокуп,
                                          string.IsNullOrEmpty(strИННПокуп));

                    // A large slash is printed between the 12-cell INN grid and the 9-cell KPP
                    // grid, which starts at x=604.
                    base.AddText(pdfSectionPage, 591, 956, "/", Params.BigTextStyle16, null);

                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 604, 955, 9, strКПППокуп,
                                          string.IsNullOrEmpty(strКПППокуп));

                    // примечания
                    base.AddText(pdfSectionPage, 58, 1063, "1", Params.LessTextStyle6, null);
                    // Footnotes 1, 2 and 3 are printed at the page foot. They match the small
                    // markers beside the title, row 001 and row 100.
                    base.AddText(pdfSectionPage, 65, 1065, "Заполняется необходимое количество листов данного приложения.",
                                 Params.LessTextStyle8, null);

                    base.AddText(pdfSectionPage, 58, 1077, "2", Params.LessTextStyle6, null);
                    base.AddText(pdfSectionPage, 65, 1079, "Указывается на первой странице, на остальных - ставится прочерк.",
                                 Params.LessTextStyle8, null);

                    base.AddText(pdfSectionPage, 58, 1091, "3", Params.LessTextStyle6, null);
                    base.AddText(pdfSectionPage, 65, 1093, "Заполняется необходимое количество листов с указанным показателем.",
                                 Params.LessTextStyle8, null);

                    // The progress callback runs once per drawn page. Its return value becomes the
                    // section that the next iteration, or a later method, adds pages to.
                    PdfSection = Progress(PdfSection);
                }
                // Reached only after every buyer page is drawn, so true means at least one page
                // was added.
                return true;
            }

            // обработка незапланированных исключений
            catch (Exception ex)
            {
                // Any failure while drawing is rethrown as a plain Exception whose message
                // Helper.ProcException builds from a prefix naming section 9, page 1. The original
                // exception is not attached as InnerException.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Draws the continuation sheet of section 9 (row codes 110 to 220) once per payment
        /// document in page.ДокПдтвОпл and returns true. It returns false when the blank-section
        /// check fails. The entry's currency code and amounts are repeated on every page, while the
        /// payment document number and date change with each iteration.
        /// </summary>
        public bool ProcSection2(NDS_1.Файл nds, ISection section, NDS_9.ФайлДокументКнигаПродКнПродСтр page, string признСвед9, string номКорр, string стПродБезНдс0, string стПродОсвВсКПр, string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18)
        {
            try
            {
                if (!(Params.BlankPages || !IsBlankSection())) return false;

                PdfSection = section;

                // At least one page is always drawn. With two payment documents, the loop runs
                // with multi 0 and then 1, and a null list still gives a single page with empty
                // payment fields.
                var countDocPodtvOpl = 1;

                if (page != null && page.ДокПдтвОпл != null) countDocPodtvOpl = page.ДокПдтвОпл.Count();

                for (var multi = 0; multi < countDocPodtvOpl; multi++)
                {
                    // создание страницы
                    var pdfSectionPage = PdfSection.AddPage();
                    pdfSectionPage.Height = Params.PageHeight;
                    pdfSectionPage.Width = Params.PageWidth;

                    // добавление рисунка внутри страницы 
                    var graphic = pdfSectionPage.AddCanvas(0, 0);
                    graphic.Pen = Params.LinePen;

                    AddImage(
                        pdfSectionPage, // страница в которой добавляется рисунок
                        Params.Images[15],
                        60, // координата X
                        18, // координата Y
                        88, // масштабирование изображения под размеры текста
                        true // обтравка по размеру надписи
                        );

                    // добавление содержимого внутри страницы
                    base.AddText(pdfSectionPage, 209, 23, "ИНН", Params.NormalTextStyle, null);

                    // Инн НП
                    var strUnp = string.Empty;
                    var strKpp = string.Empty;
                    if (nds.Документ.СвНП != null)
                    {
                        var инфЛ = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                        if (инфЛ != null)
                        {
                            strUnp = инфЛ.ИННФЛ;
                        }
                        else
                        {
                            var инфЮл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                            if (инфЮл != null)
                            {
                                strUnp = инфЮл.ИННЮЛ;
                                strKpp = инфЮл.КПП;
                            }
                        }
                    }
                    // The header grids are the same as in ProcSection but are called without the
                    // trailing 1f argument.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 18, 12, strUnp, false);

                    base.AddText(pdfSectionPage, 209, 53, "КПП", Params.NormalTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 48, 9, strKpp, false);

                    base.AddText(pdfSectionPage, 420, 53, "Стр.", Params.NormalTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);


                    // Сведения из книги продаж
                    base.AddText(pdfSectionPage, 546, 95, "Продолжение раздела 9 декларации", Params.NormalTextStyle10, null);

                    // The column headings sit higher here (y=122) than on the first sheet (y=165),
                    // because this sheet has no title block.
                    base.AddText(pdfSectionPage, 129, 122, "Показатели", Params.ItalicTextStyle, null);
                    base.AddText(pdfSectionPage, 159, 141, "1", Params.ItalicTextStyle, null);

                    base.AddText(pdfSectionPage, 302, 122, "Код строки", Params.ItalicTextStyle, null);
                    base.AddText(pdfSectionPage, 328, 141, "2", Params.ItalicTextStyle, null);

                    base.AddText(pdfSectionPage, 509, 122, "Значения показателей", Params.ItalicTextStyle, null);
                    base.AddText(pdfSectionPage, 564, 141, "3", Params.ItalicTextStyle, null);

                    Section9.AddText(pdfSectionPage, 19, 169,
                                     new[] {
                                               "ИНН / КПП посредника (комиссионера, агента)"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 322, 168, "110", Params.NormalTextStyle, null);
                    // ИНН посредника
                    var strИННПосред = string.Empty;
                    // Row 110 resolves the intermediary from СвПос the same way ProcSection
                    // resolves the buyer, but only on the first page (multi == 0). Later pages get
                    // empty values, so their IsNullOrEmpty flag is true.
                    var strКПППосред = string.Empty;
                    if (page != null && page.СвПос != null && multi == 0)
                    {
                        var инфЛ = page.СвПос.Item as NDS_9.СвУчСдТипСведИП;
                        if (инфЛ != null)
                        {
                            strИННПосред = инфЛ.ИННФЛ;
                        }
                        else
                        {
                            var инфЮл = page.СвПос.Item as NDS_9.СвУчСдТипСведЮЛ;
                            if (инфЮл != null)
                            {
                                strИННПосред = инфЮл.ИННЮЛ;
                                strКПППосред = инфЮл.КПП;
                            }
                        }
                    }
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 163, 12, strИННПосред,
                                          string.IsNullOrEmpty(strИННПосред));

                    base.AddText(pdfSectionPage, 591, 164, "/", Params.BigTextStyle16, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 604, 163, 9, strКПППосред, string.IsNullOrEmpty(strКПППосред));


                    Section9.AddText(pdfSectionPage, 19, 223,
                                     new[] {
                                               "Номер документа, подтверждающего оплату"
                                           }, Params.NormalTextStyle, null);

                    // The "1" after the row 120 label, and again after row 130, ties these rows to
                    // the single footnote on this page.
                    base.AddText(pdfSectionPage, 271, 222, "1", Params.LessTextStyle6, null);
                    base.AddText(pdfSectionPage, 322, 222, "120", Params.NormalTextStyle, null);

                    // The payment document number and date come from the entry at index multi. A
                    // null page, a null ДокПдтвОпл, or an index past the end yields an empty
                    // string.
                    var strНомДокПдтвОпл = page == null
                                               ? string.Empty
                                               : page.ДокПдтвОпл == null
                                                    ? string.Empty
                                                    : page.ДокПдтвОпл.Count() > multi
                                                          ? Helper.GetPropValue<string>(page.ДокПдтвОпл[multi], "НомДокПдтвОпл")
                                                          : string.Empty;

                    var strДатаДокПдтвОпл = page == null
                                                ? string.Empty
                                                : page.ДокПдтвОпл == null
                                                     ? string.Empty
                                                     : page.ДокПдтвОпл.Count() > multi
                                                           ? Helper.GetPropValue<string>(page.ДокПдтвОпл[multi], "ДатаДокПдтвОпл")
                                                           : string.Empty;
                    // Row 120 uses the same 172-character split as row 060, with grids at (358,
                    // 216) and (16, 250). Its flag is whether the number is empty, not the page
                    // index.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 216, 22, strНомДокПдтвОпл.Length > 172 ? strНомДокПдтвОпл.Substring(0, 172) : strНомДокПдтвОпл, string.IsNullOrEmpty(strНомДокПдтвОпл), 1f, 6);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 16, 250, 40, strНомДокПдтвОпл.Length > 172 ? strНомДокПдтвОпл.Substring(172) : string.Empty, string.IsNullOrEmpty(strНомДокПдтвОпл), 2.5f, 6);


                    // The payment date is split into day, month and year for row 130, despite the
                    // variable name. An empty date splits into one empty part, so all three grids
                    // get empty text and the flag is true.
                    var strКодВидОпер = strДатаДокПдтвОпл.Split('.');

                    Section9.AddText(pdfSectionPage, 19, 344,
                                 new[] {
                                               "Дата документа, подтверждающего оплату"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 261, 342, "1", Params.LessTextStyle6, null);

                    base.AddText(pdfSectionPage, 322, 343, "130", Params.NormalTextStyle, null);

                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 337, 2,
                        !strКодВидОпер.Any() ? string.Empty : strКодВидОпер[0] ?? string.Empty, string.IsNullOrEmpty(strДатаДокПдтвОпл));

                    base.AddText(pdfSectionPage, 404, 341, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 415, 337, 2,
                        strКодВидОпер.Count() <= 1 ? string.Empty : strКодВидОпер[1] ?? string.Empty, string.IsNullOrEmpty(strДатаДокПдтвОпл));

                    base.AddText(pdfSectionPage, 461, 341, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 472, 337, 4,
                        strКодВидОпер.Count() <= 2 ? string.Empty : strКодВидОпер[2] ?? string.Empty, string.IsNullOrEmpty(strДатаДокПдтвОпл));

                    Section9.AddText(pdfSectionPage, 19, 396,
                                     new[] {
                                               "Код валюты по ОКВ"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 322, 396, "140", Params.NormalTextStyle, null);

                    // Row 140 puts the currency code into 3 cells, with the flag true on every
                    // page after the first.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 398, 3, Helper.GetPropValue<string>(page, "ОКВ"), multi > 0);

                    Section9.AddText(pdfSectionPage, 19, 444,
                                     new[] {
                                               "Стоимость продаж по счету-фактуре, разница",
                                               "стоимости по корректировочному счету-фактуре",
                                               "(включая налог):"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 26, 495, "в валюте счета-фактуры", Params.NormalTextStyle, null);
                    base.AddText(pdfSectionPage, 26, 548, "в рублях и копейках", Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 322, 492, "150", Params.NormalTextStyle, null);
                    base.AddText(pdfSectionPage, 322, 545, "160", Params.NormalTextStyle, null);

                    // Rows 150 to 220 format each decimal with the invariant culture, whose
                    // separator is always '.', and then split on it. For example, 1234.50m becomes
                    // "1234.50" and is drawn as 1234 in the 17-cell grid and 50 in the 2-cell
                    // grid. A whole value such as 100m gives a single part and leaves the kopeck
                    // grid empty. Decimal keeps its scale, so 100.0m puts 0 in the kopeck grid.
                    var strСтоимПродСФВ = (page != null
                                           ? Helper.GetPropValue<decimal>(page, "СтоимПродСФВ").ToString(CultureInfo.InvariantCulture)
                                           : string.Empty) ?? string.Empty;

                    var strCount1 = strСтоимПродСФВ.Split('.');
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 487, 17, strCount1.Any() ? strCount1[0] : string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 687, 491, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 487, 2, strCount1.Count() > 1 ? strCount1[1] : string.Empty, multi > 0);

                    var strСтоимПродСФ = (page != null
                                          ? Helper.GetPropValue<decimal>(page, "СтоимПродСФ").ToString(CultureInfo.InvariantCulture)
                                          : string.Empty) ?? string.Empty;

                    // Row 160 applies the same split to СтоимПродСФ, with the dot drawn at x=687
                    // between the two grids.
                    var strCount = strСтоимПродСФ.Split('.');
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 540, 17, strCount.Any() ? strCount[0] : string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 687, 544, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 540, 2, strCount.Count() > 1 ? strCount[1] : string.Empty, multi > 0);

                    Section9.AddText(pdfSectionPage, 19, 594,
                                     new[] {
                                               "Стоимость продаж, облагаемых налогом, по",
                                               "счету-фактуре, разница стоимости по",
                                               "корректировочному счету-фактуре (без налога) в",
                                               "рублях и копейках, по ставке:"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 26, 657, "18%", Params.NormalTextStyle, null);
                    base.AddText(pdfSectionPage, 26, 710, "10%", Params.NormalTextStyle, null);
                    base.AddText(pdfSectionPage, 26, 763, "0%", Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 322, 656, "170", Params.NormalTextStyle, null);
                    base.AddText(pdfSectionPage, 322, 709, "180", Params.NormalTextStyle, null);
                    base.AddText(pdfSectionPage, 322, 762, "190", Params.NormalTextStyle, null);

                    // Rows 170, 180 and 190 hold the three per-rate values, each formatted and
                    // split exactly like row 150, at y=651, 704 and 756.
                    var strСтоимПродСФ18 = (page != null
                                            ? Helper.GetPropValue<decimal>(page, "СтоимПродСФ18").ToString(CultureInfo.InvariantCulture)
                                            : string.Empty) ?? string.Empty;

                    var strCount2 = strСтоимПродСФ18.Split('.');
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 651, 17, strCount2.Any() ? strCount2[0] : string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 687, 655, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 651, 2, strCount2.Count() > 1 ? strCount2[1] : string.Empty, multi > 0);

                    var strСтоимПродСФ10 = (page != null
                                            ? Helper.GetPropValue<decimal>(page, "СтоимПродСФ10").ToString(CultureInfo.InvariantCulture)
                                            : string.Empty) ?? string.Empty;

                    var strCount3 = strСтоимПродСФ10.Split('.');
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 704, 17, strCount3.Any() ? strCount3[0] : string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 687, 708, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 704, 2, strCount3.Count() > 1 ? strCount3[1] : string.Empty, multi > 0);

                    var strСтоимПродСФ0 = (page != null
                                           ? Helper.GetPropValue<decimal>(page, "СтоимПродСФ0").ToString(CultureInfo.InvariantCulture)
                                           : string.Empty) ?? string.Empty;

                    var strCount4 = strСтоимПродСФ0.Split('.');
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 756, 17, strCount4.Any() ? strCount4[0] : string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 687, 760, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 756, 2, strCount4.Count() > 1 ? strCount4[1] : string.Empty, multi > 0);

                    Section9.AddText(pdfSectionPage, 19, 811,
                                     new[] {
                                               "Сумма налога по счету-фактуре, разница суммы",
                                               "налога по корректировочному счету-фактуре",
                                               "в рублях и копейках, по ставке:"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 26, 860, "18%", Params.NormalTextStyle, null);
                    base.AddText(pdfSectionPage, 26, 913, "10%", Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 322, 859, "200", Params.NormalTextStyle, null);
                    base.AddText(pdfSectionPage, 322, 912, "210", Params.NormalTextStyle, null);

                    // Rows 200 and 210 hold the 18% and 10% tax amounts, using the same decimal
                    // split and the same multi > 0 flag.
                    var strСумНДССФ18 = (page != null
                                         ? Helper.GetPropValue<decimal>(page, "СумНДССФ18").ToString(CultureInfo.InvariantCulture)
                                         : string.Empty) ?? string.Empty;

                    var strCount5 = strСумНДССФ18.Split('.');
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 854, 17, strCount5.Any() ? strCount5[0] : string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 687, 858, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 854, 2, strCount5.Count() > 1 ? strCount5[1] : string.Empty, multi > 0);

                    var strСумНДССФ10 = (page != null
                                         ? Helper.GetPropValue<decimal>(page, "СумНДССФ10").ToString(CultureInfo.InvariantCulture)
                                         : string.Empty) ?? string.Empty;

                    var strCount6 = strСумНДССФ10.Split('.');
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 907, 17, strCount6.Any() ? strCount6[0] : string.Empty, multi > 0);

                    base.AddText(pdfSectionPage, 687, 911, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 907, 2, strCount6.Count() > 1 ? strCount6[1] : string.Empty, multi > 0);

                    Section9.AddText(pdfSectionPage, 19, 961,
                                     new[] {
                                               "Стоимость продаж, освобождаемых от налога, по",
                                               "счету-фактуре, разница стоимости по",
                                               "корректировочному счету-фактуре в рублях и",
                                               "копейках"
                                           }, Params.NormalTextStyle, null);

                    base.AddText(pdfSectionPage, 322, 965, "220", Params.NormalTextStyle, null);

                    var strСтоимПродОсв = (page != null
                                           ? Helper.GetPropValue<decimal>(page, "СтоимПродОсв").ToString(CultureInfo.InvariantCulture)
                                           : string.Empty) ?? string.Empty;

                    var strCount7 = strСтоимПродОсв.Split('.');
                    // Row 220 is the only row whose flag depends on the last page. multi !=
                    // countDocPodtvOpl - 1 is true on every page except the final one, so three
                    // documents give true, true, false, and a single document gives false.
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 959, 17, strCount7.Any() ? strCount7[0] : string.Empty, multi != countDocPodtvOpl - 1);

                    base.AddText(pdfSectionPage, 687, 963, ".", Params.TitleTextStyle, null);
                    Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 959, 2, strCount7.Count() > 1 ? strCount7[1] : string.Empty, multi != countDocPodtvOpl - 1);

                    base.AddText(pdfSectionPage, 58, 1090, "1", Params.LessTextStyle6, null);
                    base.AddText(pdfSectionPage, 65, 1092, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8, null);

                    // The progress callback runs once per payment-document page, and the next
                    // iteration continues with the section it returns.
                    PdfSection = Progress(PdfSection);
                }
                return true;
            }
            // обработка незапланированных исключений
            catch (Exception ex)
            {
                // The failure is wrapped the same way as in ProcSection, with a prefix naming
                // section 9, page 2.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 2: ", ex));
            }
        }
        
        #endregion

        #region ProcSection3

        /// <summary>
        /// Draws the single closing page of section 9 with the sales-book totals (rows 230 to 280)
        /// and returns true. It returns false when the blank-section check fails. Unlike the other
        /// two methods it draws no loop of pages, and it takes its values from the string
        /// parameters after reading nds for the header.
        /// </summary>
        public bool ProcSection3(NDS_1.Файл nds, ISection section, NDS_9.ФайлДокументКнигаПродКнПродСтр page, string признСвед9, string номКорр, string стПродБезНдс0, string стПродОсвВсКПр, string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18)
        {
            try
            {
                if (!(Params.BlankPages || !IsBlankSection())) return false;

                PdfSection = section;

                // создание страницы
                var pdfSectionPage = PdfSection.AddPage();
                pdfSectionPage.Height = Params.PageHeight;
                pdfSectionPage.Width = Params.PageWidth;

                // добавление рисунка внутри страницы 
                var graphic = pdfSectionPage.AddCanvas(0, 0);
                graphic.Pen = Params.LinePen;

                AddImage(
                    pdfSectionPage, // страница в которой добавляется рисунок
                    Params.Images[16],
                    60, // координата X
                    18, // координата Y
                    88, // масштабирование изображения под размеры текста
                    true // обтравка по размеру надписи
                    );

                // добавление содержимого внутри страницы
                base.AddText(pdfSectionPage, 209, 23, "ИНН", Params.NormalTextStyle, null);

                // Инн НП
                var strUnp = string.Empty;
                var strKpp = string.Empty;
                if (nds.Документ.СвНП != null)
                {
                    var инфЛ = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                    if (инфЛ != null)
                    {
                        strUnp = инфЛ.ИННФЛ;
                    }
                    else
                    {
                        var инфЮл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                        if (инфЮл != null)
                        {
                            strUnp = инфЮл.ИННЮЛ;
                            strKpp = инфЮл.КПП;
                        }
                    }
                }
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 18, 12, strUnp, false);

                base.AddText(pdfSectionPage, 209, 53, "КПП", Params.NormalTextStyle, null);
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 245, 48, 9, strKpp, false);

                base.AddText(pdfSectionPage, 420, 53, "Стр.", Params.NormalTextStyle, null);
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);


                // Сведения из книги продаж
                base.AddText(pdfSectionPage, 546, 95, "Продолжение раздела 9 декларации", Params.NormalTextStyle10, null);

                base.AddText(pdfSectionPage, 129, 122, "Показатели", Params.ItalicTextStyle, null);
                base.AddText(pdfSectionPage, 159, 141, "1", Params.ItalicTextStyle, null);

                base.AddText(pdfSectionPage, 302, 122, "Код строки", Params.ItalicTextStyle, null);
                base.AddText(pdfSectionPage, 328, 141, "2", Params.ItalicTextStyle, null);

                base.AddText(pdfSectionPage, 509, 122, "Значения показателей", Params.ItalicTextStyle, null);
                base.AddText(pdfSectionPage, 564, 141, "3", Params.ItalicTextStyle, null);

                Section9.AddText(pdfSectionPage, 19, 161,
                                 new[] {
                                           "Всего стоимость продаж по книге продаж (без",
                                           "налога) в рублях и копейках, по ставке:"
                                       }, Params.NormalTextStyle, null);

                // The small "1" markers beside the total labels refer to the footnote at the
                // bottom, which places these totals on the last page.
                base.AddText(pdfSectionPage, 240, 174, "1", Params.LessTextStyle6, null);

                base.AddText(pdfSectionPage, 26, 205, "18%", Params.NormalTextStyle, null);
                base.AddText(pdfSectionPage, 26, 266, "10%", Params.NormalTextStyle, null);
                base.AddText(pdfSectionPage, 26, 326, "0%", Params.NormalTextStyle, null);

                base.AddText(pdfSectionPage, 322, 204, "230", Params.NormalTextStyle, null);
                base.AddText(pdfSectionPage, 322, 265, "240", Params.NormalTextStyle, null);
                base.AddText(pdfSectionPage, 322, 325, "250", Params.NormalTextStyle, null);

                // Each total arrives as a string and is split at '.'. A null becomes empty, and
                // "".Split gives one empty part, so both grids stay blank. "5000.75" puts 5000 in
                // the 17-cell grid and 75 in the 2-cell grid, while a string without a dot fills
                // only the first grid. Every flag on this page is false.
                var count1 = (стПродБезНдс18 ?? string.Empty).Split('.');
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 199, 17, count1.Any() ? count1[0] : string.Empty, false);
                base.AddText(pdfSectionPage, 687, 203, ".", Params.TitleTextStyle, null);
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 199, 2, count1.Count() > 1 ? count1[1] : string.Empty, false);

                // Row 240 takes the 10% total from стПродБезНдс10 and splits it the same way.
                var count2 = (стПродБезНдс10 ?? string.Empty).Split('.');
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 259, 17, count2.Any() ? count2[0] : string.Empty, false);
                base.AddText(pdfSectionPage, 687, 263, ".", Params.TitleTextStyle, null);
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 259, 2, count2.Count() > 1 ? count2[1] : string.Empty, false);

                // Row 250 takes the 0% total from стПродБезНдс0.
                var count3 = (стПродБезНдс0 ?? string.Empty).Split('.');
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 321, 17, count3.Any() ? count3[0] : string.Empty, false);
                base.AddText(pdfSectionPage, 687, 325, ".", Params.TitleTextStyle, null);
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 321, 2, count3.Count() > 1 ? count3[1] : string.Empty, false);

                Section9.AddText(pdfSectionPage, 19, 382,
                                 new[] {
                                           "Всего сумма налога по книге продаж в рублях и",
                                           "копейках, по ставке:"
                                       }, Params.NormalTextStyle, null);

                base.AddText(pdfSectionPage, 136, 396, "1", Params.LessTextStyle6, null);

                base.AddText(pdfSectionPage, 26, 427, "18%", Params.NormalTextStyle, null);
                base.AddText(pdfSectionPage, 26, 487, "10%", Params.NormalTextStyle, null);
                base.AddText(pdfSectionPage, 322, 426, "260", Params.NormalTextStyle, null);
                base.AddText(pdfSectionPage, 322, 486, "270", Params.NormalTextStyle, null);

                // Rows 260 and 270 take the 18% and 10% tax totals from сумНдсвсКПр18 and
                // сумНдсвсКПр10.
                var count4 = (сумНдсвсКПр18 ?? string.Empty).Split('.');
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 421, 17, count4.Any() ? count4[0] : string.Empty, false);
                base.AddText(pdfSectionPage, 687, 425, ".", Params.TitleTextStyle, null);
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 421, 2, count4.Count() > 1 ? count4[1] : string.Empty, false);

                var count5 = (сумНдсвсКПр10 ?? string.Empty).Split('.');
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 481, 17, count5.Any() ? count5[0] : string.Empty, false);
                base.AddText(pdfSectionPage, 687, 485, ".", Params.TitleTextStyle, null);
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 481, 2, count5.Count() > 1 ? count5[1] : string.Empty, false);

                Section9.AddText(pdfSectionPage, 19, 543,
                                 new[] {
                                           "Всего стоимость продаж, освобождаемых от",
                                           "налога, по книге продаж в рублях и копейках"
                                       }, Params.NormalTextStyle, null);
                base.AddText(pdfSectionPage, 271, 556, "1", Params.LessTextStyle6, null);
                base.AddText(pdfSectionPage, 322, 547, "280", Params.NormalTextStyle, null);

                // Row 280 takes the exempt-sales total from стПродОсвВсКПр.
                var count6 = (стПродОсвВсКПр ?? string.Empty).Split('.');
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 358, 541, 17, count6.Any() ? count6[0] : string.Empty, false);
                base.AddText(pdfSectionPage, 687, 545, ".", Params.TitleTextStyle, null);
                Section9.AddFormTable(ref pdfSectionPage, Params.TableParams, 698, 541, 2, count6.Count() > 1 ? count6[1] : string.Empty, false);

                // примечания
                base.AddText(pdfSectionPage, 58, 1070, "1", Params.LessTextStyle6, null);
                base.AddText(pdfSectionPage, 65, 1072, "Указывается на последней странице.",
                             Params.LessTextStyle8, null);

                // The progress callback runs exactly once here, because this method adds only one
                // page.
                PdfSection = Progress(PdfSection);

                return true;
            }

            // обработка незапланированных исключений
            catch (Exception ex)
            {
                // The failure is wrapped the same way as in the other methods, with a prefix
                // naming section 9, page 3.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 3: ", ex));
            }
        }
        #endregion
    }
}
