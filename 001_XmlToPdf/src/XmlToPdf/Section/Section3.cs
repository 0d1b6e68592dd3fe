/*
 * Lays out section 3 of a VAT declaration, read from the Файл document model, as pages of an
 * Infragistics report section, and estimates how many pages it needs. CountPages only adds to the
 * shared counter Params.TotalPages. The three Proc methods each draw one kind of page: the main
 * calculation page, one Приложение 1 page for a single СумВосУпл entry, and the Приложение 2 pages
 * that hold 23 rows each. Each Proc method first applies the blank-page rule and returns false
 * without adding a page when that rule holds. Otherwise it adds pages to the given section, fills
 * fixed-position labels and cell tables from the document, and hands the section to the Progress
 * callback, keeping the section the callback returns as PdfSection. Any failure is rethrown as a
 * new Exception whose message Helper.ProcException builds from a Russian prefix naming the page.
 */
using System;
using System.Globalization;
using System.Linq;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using NDS_1;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Класс создания отчета раздела 3 декларации НДС
    /// </summary>
    public class Section3 : SectionBase
    {
        #region Конструкторы
        /// <summary>
        /// Passes the shared parameters and the progress callback to SectionBase unchanged; this
        /// class keeps no state of its own beyond what it reaches through Params, Progress and
        /// PdfSection.
        /// </summary>
        public Section3(GlobalParams globalParams, Func<ISection, ISection> progress) : base(globalParams, progress) { }
        #endregion

        /// <summary>
        /// Подсчет числа страниц
        /// </summary>
        /// <param name="nds">Документ</param>
        public void CountPages(Файл nds)
        {
            // Adds to the running Params.TotalPages instead of returning a count, so every call
            // raises the total. Nothing is added when blank pages are off and IsBlankSection()
            // reports the section blank. The sum is one main page, one page per СумВосУпл entry
            // (one if that list is null) and one page per 23 СумВычИн entries, rounded up (one if
            // that list is null). Example: 2 entries and 30 entries give 1 + 2 + ceil(30/23) = 1 +
            // 2 + 2 = 5 pages. An empty but non-null list adds 0 for its part, unlike a null one.
            try
            {
                // Для пустых страниц
                if (Params.BlankPages || !IsBlankSection())
                {
                    // 1 страница
                    Params.TotalPages += 1;

                    // Число сумм восстановленных
                    if (nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВосУпл != null)
                        Params.TotalPages += nds.Документ.НДС.СумУпл164.СумВосУпл.Count();
                    else
                        Params.TotalPages += 1;

                    // Число страниц восстановленных налогов
                    if (nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВычИн != null)
                        Params.TotalPages += (int)Math.Ceiling(nds.Документ.НДС.СумУпл164.СумВычИн.Count() / 23.0);
                    else
                        Params.TotalPages += 1;

                }
            }
            catch (Exception exception)
            {
                // Any failure, including a null nds or Документ, becomes a new Exception that
                // carries only the message ProcException builds; the original exception is not
                // attached as the inner exception.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 3: ", exception));
            }
        }

        /// <summary>
        /// Обработка раздела 3 для страницы 1
        /// </summary>
        /// <param name="section">Раздел страницы</param>
        /// <param name="nds">Документ</param>
        public bool ProcSection(ISection section, Файл nds)
        {
            // Draws the single main page of section 3. The page holds the taxable-objects table
            // (row codes 010 to 110), the deductions table (120 to 190) and the payable and refund
            // totals (200 and 210). It returns false when blank pages are off and
            // IsBlankSection1() holds; otherwise it adds exactly one page and returns true.
            try
            {
                // Для пустых страниц
                if (!Params.BlankPages && IsBlankSection1())
                {
                    // Returning here, before PdfSection is assigned, leaves both the stored
                    // section and the total untouched, and no page is added.
                    return false;
                }
                // The section is stored so that it can be given to Progress at the end and
                // replaced by whatever the callback returns.
                PdfSection = section;

                // Every page built in this class takes its height and width from the same Params
                // values.
                var page = PdfSection.AddPage();
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;

                // A canvas at the origin is created and given the shared line pen from Params.
                var canvas = page.AddCanvas(0, 0);

                canvas.Pen = Params.LinePen;

                // Уголки
                AddImage(page, Params.Images[3], 60, 18, 88, true);

                // ИНН
                AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                // Both values default to empty, so the INN and KPP cell tables are still drawn
                // when СвНП is null or holds an item of another type.
                var inn = string.Empty;
                var kpp = string.Empty;
                if (nds.Документ.СвНП != null)
                {
                    // A natural-person taxpayer (НПФЛ) supplies only an INN, so the KPP stays
                    // empty for that case.
                    var item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (item != null)
                    {
                        inn = item.ИННФЛ;
                    }
                    else
                    {
                        // This cast is tried only when the item is not a natural person; a legal
                        // entity (НПЮЛ) supplies both INN and KPP.
                        var item2 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (item2 != null)
                        {
                            inn = item2.ИННЮЛ;
                            kpp = item2.КПП;
                        }
                    }
                }

                // The number after the coordinates is 12 here, 9 for KPP and 3 for the page
                // number. The same three header tables are repeated, with the same values, on
                // every page of this class.
                AddFormTable(ref page, Params.TableParams, 245, 18, 12, inn);

                // КПП
                AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 245, 48, 9, kpp);

                // Страница
                AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                // Params.PageNumber is only read here; this method does not advance it.
                AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString());

                // Раздел
                AddText(page, 0, 99, new[] {
                        "Раздел 3. Расчет суммы налога, подлежащей уплате в бюджет по операциям, облагаемым по налоговым",
                        "ставкам, предусмотренным пунктами 2 - 4 статьи 164 Налогового кодекса Российской Федерации"
                }, Params.LessTitleTextStyle, TextAlignment.Center);

                // Налогооблагаемые объекты
                AddText(page, 67, 133, "Налогооблагаемые объекты", Params.ItalicTextStyle7);
                // The small italic digits under each heading print the column numbers 1 to 5 of
                // the form.
                AddText(page, 131, 145, "1", Params.ItalicTextStyle7);
                AddText(page, 220, 133, "Код строки", Params.ItalicTextStyle7);
                AddText(page, 243, 145, "2", Params.ItalicTextStyle7);
                AddText(page, 342, 133, "Налоговая база в рублях", Params.ItalicTextStyle7);
                AddText(page, 394, 145, "3", Params.ItalicTextStyle7);
                AddText(page, 495, 133, "Ставка налога", Params.ItalicTextStyle7);
                AddText(page, 527, 145, "4", Params.ItalicTextStyle7);
                AddText(page, 610, 133, "Сумма налога в рублях", Params.ItalicTextStyle7);
                AddText(page, 659, 145, "5", Params.ItalicTextStyle7);

                // Row captions are passed as arrays of lines, and AddText receives them starting
                // at the given point.
                AddText(page, 19, 170, new[]{
                    "1. Реализация (передача на территории",
                    "Российской Федерации для собственных нужд)",
                    "товаров (работ, услуг), передача",
                    "имущественных прав по соответствующим",
                    "ставкам налога, а также суммы, связанные с",
                    "расчетами по оплате налогооблагаемых",
                    "товаров (работ, услуг), всего"
                }, Params.LessTextStyle);
                AddText(page, 238, 164, "010", Params.LessTextStyle);
                // Helper.GetPropValue<string> is given a dotted path from the document root. Each
                // rate row reads НалБаза into the base column at x=264 and СумНал into the tax
                // column at x=547.
                AddFormTable(ref page, Params.TableParams, 264, 158, 12, Helper.GetPropValue<string>(nds,"Документ.НДС.СумУпл164.СумНалОб.РеалТов18.НалБаза"));
                // Rate labels such as 18% or 18/118 are fixed text; no rate is read from the
                // document or applied to the base.
                AddText(page, 519, 164, "18%", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 158, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов18.СумНал"));

                AddText(page, 238, 195, "020", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 188, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов10.НалБаза"));
                AddText(page, 519, 195, "10%", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 188, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов10.СумНал"));

                AddText(page, 238, 225, "030", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 218, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов118.НалБаза"));
                AddText(page, 508, 225, "18/118", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 218, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов118.СумНал"));

                AddText(page, 238, 255, "040", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 248, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов110.НалБаза"));
                AddText(page, 508, 255, "10/110", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 248, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов110.СумНал"));

                AddText(page, 19, 280, new[]{
                    "2. Реализация предприятия в целом как",
                    "имущественного комплекса"
                }, Params.LessTextStyle);
                AddText(page, 238, 285, "050", Params.LessTextStyle);
                // Rows 050 and 070 print no rate label, only the base and the tax.
                AddFormTable(ref page, Params.TableParams, 264, 279, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалПредИК.НалБаза"));
                AddFormTable(ref page, Params.TableParams, 547, 279, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалПредИК.СумНал"));

                AddText(page, 19, 310, new[]{
                    "3. Выполнение строительно-монтажных работ",
                    "для собственного потребления"
                }, Params.LessTextStyle);
                AddText(page, 238, 315, "060", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 309, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ВыпСМРСоб.НалБаза"));
                AddText(page, 519, 315, "18%", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 309, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ВыпСМРСоб.СумНал"));

                AddText(page, 19, 341, new[]{
                    "4. Суммы полученной оплаты, частичной",
                    "оплаты в счет предстоящих поставок товаров",
                    "(выполнения работ, оказания услуг), передачи",
                    "имущественных прав"
                }, Params.LessTextStyle);
                AddText(page, 238, 343, "070", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 339, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ОплПредПост.НалБаза"));
                AddFormTable(ref page, Params.TableParams, 547, 339, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ОплПредПост.СумНал"));

                AddText(page, 19, 387, new[]{
                    "5. Суммы налога, подлежащие",
                    "восстановлению, всего"
                }, Params.LessTextStyle);
                AddText(page, 238, 389, "080", Params.LessTextStyle);
                // The recovery rows 080, 090 and 100 fill only the tax column; no base cell is
                // drawn for them.
                AddFormTable(ref page, Params.TableParams, 547, 385, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНалВс"));

                AddText(page, 19, 414, "в том числе:", Params.LessTextStyle);
                AddText(page, 26, 427, new[]{
                    "5.1. суммы налога, подлежащие",
                    "восстановлению в соответствии с",
                    "подпунктом 3 пункта 3 статьи 170 Налогового",
                    "кодекса Российской Федерации"
                }, Params.LessTextStyle);
                AddText(page, 238, 430, "090", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 426, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНал17033"));

                AddText(page, 26, 473, new[]{
                    "5.2. суммы налога, подлежащие",
                    "восстановлению при совершении операций,",
                    "облагаемых по налоговой ставке 0 процентов"
                }, Params.LessTextStyle);
                AddText(page, 238, 476, "100", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 471, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНалОперСт0"));

                AddText(page, 19, 519, new[]{
                    "6. Корректировка реализации товаров (работ,",
                    "услуг), передачи имущественных прав по",
                    "соответствующим ставкам налога, на",
                    "основании пункта 6 статьи 105.3 Налогового",
                    "кодекса Российской Федерации"
                }, Params.LessTextStyle);
                AddText(page, 238, 524, "105", Params.LessTextStyle);
                // Correction rows 105 to 108 use the same four rate labels as rows 010 to 040,
                // with their values read from the КорРеалТов nodes.
                AddFormTable(ref page, Params.TableParams, 264, 517, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов18.НалБаза"));
                AddText(page, 519, 524, "18%", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 517, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов18.СумНал"));

                AddText(page, 238, 554, "106", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 547, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов10.НалБаза"));
                AddText(page, 519, 554, "10%", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 547, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов10.СумНал"));

                AddText(page, 238, 584, "107", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 577, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов118.НалБаза"));
                AddText(page, 508, 584, "18/118", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 577, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов118.СумНал"));

                AddText(page, 238, 614, "108", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 607, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов110.НалБаза"));
                AddText(page, 508, 614, "10/110", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 607, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов110.СумНал"));


                AddText(page, 19, 625, new[]{
                        "7. Корректировка реализации предприятия в",
                        "целом как имущественного комплекса, на",
                        "основании пункта 6 статьи 105.3 Налогового",
                        "кодекса Российской Федерации"
                }, Params.LessTextStyle);
                AddText(page, 238, 647, "109", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 638, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалПредИК.НалБаза"));
                AddFormTable(ref page, Params.TableParams, 547, 638, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалПредИК.СумНал"));

                AddText(page, 19, 669, new[]{
                        "8. Общая сумма налога, исчисленная с учетом",
                        "восстановленных сумм налога (сумма величин",
                        "графы 5 строк 010 - 080, 105 - 109)"
                }, Params.LessTextStyle);
                AddText(page, 238, 677, "110", Params.LessTextStyle);
                // Row 110 is printed as stored in the document; this code does not add up rows 010
                // to 109 or check the figure.
                AddFormTable(ref page, Params.TableParams, 547, 673, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.НалВосстОбщ"));

                // Налоговые вычеты
                AddText(page, 211, 704, "Налоговые вычеты", Params.ItalicTextStyle7);
                AddText(page, 254, 716, "1", Params.ItalicTextStyle7);
                AddText(page, 494, 704, "Код строки", Params.ItalicTextStyle7);
                AddText(page, 517, 716, "2", Params.ItalicTextStyle7);
                AddText(page, 610, 704, "Сумма налога в рублях", Params.ItalicTextStyle7);
                AddText(page, 659, 716, "3", Params.ItalicTextStyle7);

                AddText(page, 19, 727, new[]{
                    "9. Сумма налога, предъявленная налогоплательщику при приобретении товаров (работ, услуг),",
                    "имущественных прав на территории Российской Федерации, подлежащая вычету в соответствии с",
                    "пунктами 2, 4, 13 статьи 171 Налогового кодекса Российской Федерации, а также сумма налога,",
                    "подлежащая вычету в соответствии с пунктом 5 статьи 171 Налогового кодекса Российской Федерации"
                }, Params.LessTextStyle);
                AddText(page, 513, 747, "120", Params.LessTextStyle);
                // In the deductions table only the tax column exists, at the same x=547 as above,
                // and the row codes move to x=513.
                AddFormTable(ref page, Params.TableParams, 547, 736, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалПредНППриоб"));

                AddText(page, 19, 772, new[]{
                    "10. Сумма налога, предъявленная налогоплательщику - покупателю при перечислении суммы оплаты,",
                    "частичной оплаты в счет предстоящих поставок товаров (выполнения работ, оказания услуг), передачи",
                    "имущественных прав, подлежащая вычету у покупателя"
                }, Params.LessTextStyle);
                AddText(page, 513, 784, "130", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 775, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалПредНППок"));

                AddText(page, 19, 812, new[]{
                    "11. Сумма налога, исчисленная при выполнении строительно-монтажных работ для собственного",
                    "потребления, подлежащая вычету"
                }, Params.LessTextStyle);
                AddText(page, 513, 817, "140", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 810, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалИсчСМР"));

                AddText(page, 19, 838, new[]{
                    "12. Сумма налога, уплаченная налогоплательщиком таможенным органам при ввозе товаров на",
                    "территорию Российской Федерации и иные территории, находящиеся под её юрисдикцией, в таможенных",
                    "процедурах выпуска для внутреннего потребления, переработки для внутреннего потребления,",
                    "временного ввоза и переработки вне таможенной территории"
                }, Params.LessTextStyle);
                AddText(page, 513, 845, "150", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 840, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалУплТамож"));

                AddText(page, 19, 884, new[]{
                    "13. Cумма налога, уплаченная налогоплательщиком налоговым органам при ввозе товаров на территорию",
                    "Российской Федерации и иные территории, находящиеся под её юрисдикцией, с территории государств -",
                    "членов Таможенного союза"
                }, Params.LessTextStyle);
                AddText(page, 513, 895, "160", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 886, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалУплНОТовТС"));

                AddText(page, 19, 923, new[]{
                    "14. Сумма налога, исчисленная продавцом с сумм оплаты, частичной оплаты, подлежащая вычету у",
                    "продавца с даты отгрузки соответствующих товаров (выполнения работ, оказания услуг)"
                }, Params.LessTextStyle);
                AddText(page, 513, 928, "170", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 921, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалИсчПрод"));

                AddText(page, 19, 953, new[]{
                    "15. Сумма налога, уплаченная в бюджет налогоплательщиком в качестве покупателя – налогового агента,",
                    "подлежащая вычету"
                }, Params.LessTextStyle);
                AddText(page, 513, 959, "180", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 952, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалУплПокНА"));

                AddText(page, 19, 989, new[]{
                    "16. Общая сумма налога, подлежащая вычету (сумма величин, указанных в строках 120 - 180)"
                }, Params.LessTextStyle);
                AddText(page, 513, 989, "190", Params.LessTextStyle);
                // Row 190 is printed as stored, not summed from rows 120 to 180 here.
                AddFormTable(ref page, Params.TableParams, 547, 982, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалВычОбщ"));

                // НалПУ164 is one signed value that feeds two rows: an amount without a leading
                // minus goes to row 200, payable, and a negative one goes to row 210, refund,
                // without its minus sign.
                var item170 = Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.НалПУ164");
                // A null becomes empty so that StartsWith below cannot be called on null; an empty
                // value ends up blank in both rows.
                item170 = item170 ?? string.Empty;

                AddText(page, 19, 1020, new[]{
                    "17. Итого сумма налога, подлежащая уплате в бюджет по разделу 3 (разность величин строк 110, 190 >= 0)"
                }, Params.LessTextStyle);
                AddText(page, 513, 1020, "200", Params.LessTextStyle);
                // Example: "2300" does not start with "-", so it is printed in row 200 and row 210
                // stays empty.
                AddFormTable(ref page, Params.TableParams, 547, 1012, 12, item170.StartsWith("-") ? string.Empty : item170);

                AddText(page, 19, 1050, new[]{
                    "18. Итого сумма налога, исчисленная к возмещению по разделу 3 (разность величин строк 110, 190 < 0)"
                }, Params.LessTextStyle);
                AddText(page, 513, 1050, "210", Params.LessTextStyle);
                // Example: "-1500" leaves row 200 empty, and Substring(1) drops only the first
                // character, so row 210 shows "1500".
                AddFormTable(ref page, Params.TableParams, 547, 1042, 12, item170.StartsWith("-") ? item170.Substring(1) : string.Empty);

                // The callback receives the finished section, and its result becomes PdfSection,
                // so any section it returns is the one used from then on.
                PdfSection = Progress.Invoke(PdfSection);

                // True tells the caller that a page was drawn, as opposed to the false of the
                // blank-page branch.
                return true;
            }
            catch (Exception exception)
            {
                // Same wrapping as in CountPages, with a prefix naming page 1 of section 3.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 1: ", exception));
            }
        }

        /// <summary>
        /// Обработка раздела 3 для страницы 2
        /// </summary>
        /// <param name="section">Раздел страницы</param>
        /// <param name="nds">Документ</param>
        /// <param name="node">Данные для вывода</param>
        public bool ProcSection1(ISection section, Файл nds, ФайлДокументНДССумУпл164СумВосУпл node)
        {
            // Draws one Приложение 1 page for a single СумВосУпл entry passed as node. The page
            // shows the real-estate object's name, address, operation code, two dates, cost and
            // deducted tax, followed by a table of up to ten yearly rows. The blank-page test here
            // is IsBlankSection(), the same one CountPages uses.
            try
            {
                // Для пустых страниц
                if (!Params.BlankPages && IsBlankSection())
                {
                    // No page is added in this case, and PdfSection keeps its earlier value.
                    return false;
                }
                PdfSection = section;

                // Exactly one page is added per call, whatever the number of yearly entries in
                // node.
                var page = PdfSection.AddPage();
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;

                var canvas = page.AddCanvas(0, 0);

                canvas.Pen = Params.LinePen;

                // Уголки
                AddImage(page, Params.Images[4], 60, 18, 88, true);

                // ИНН
                AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                // Same INN and KPP selection as on the main page, read again from nds rather than
                // from node.
                var inn = string.Empty;
                var kpp = string.Empty;
                if (nds.Документ.СвНП != null)
                {
                    var item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (item != null)
                    {
                        inn = item.ИННФЛ;
                    }
                    else
                    {
                        var item2 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (item2 != null)
                        {
                            inn = item2.ИННЮЛ;
                            kpp = item2.КПП;
                        }
                    }
                }
                AddFormTable(ref page, Params.TableParams, 245, 18, 12, inn);

                // КПП
                AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 245, 48, 9, kpp);

                // Страница
                AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString());

                // Приложение 1
                AddText(page, 534, 92, "Приложение 1 к разделу 3 декларации", Params.NormalTextStyle);

                // Раздел
                AddText(page, 0, 118, new[] {
                        "Сумма налога, подлежащая восстановлению и уплате в бюджет за истекший календарный год и предыдущие", 
                        "календарные годы"
                }, Params.LessTitleTextStyle, TextAlignment.Center);

                // Наименование объекта недвижимости (код строки 010)
                AddText(page, 19, 171, new[]{
                        "Наименование объекта",
                        "недвижимости",
                        "(код строки 010)"
                }, Params.LessTextStyle8);
                // GetPropValue is applied to node here, not nds, so all paths on this page are
                // relative to the СумВосУпл entry. The name gets a 33-cell table with two further
                // arguments, false and 3, passed for this field only.
                var nameInmovable = Helper.GetPropValue<string>(node, "НаимНедв");
                AddFormTable(ref page, Params.TableParams, 150, 169, 33, nameInmovable, false, 3);

                // Местонахождение объекта недвижимости (код строки 020)
                AddText(page, 19, 261, "Местонахождение объекта недвижимости", Params.BoldTextStyle8);
                AddText(page, 249, 261, "(код строки 020)", Params.LessTextStyle8);
                
                // Почтовый индекс
                AddText(page, 19, 289, "Почтовый индекс", Params.NormalTextStyle);
                // Every address part is read from the nested АдрМННед object of the entry, each
                // into its own table: 6 cells for the postcode and 2 for the region code.
                AddFormTable(ref page, Params.TableParams, 150, 282, 6, Helper.GetPropValue<string>(node, "АдрМННед.Индекс"));

                // Код субъекта РФ
                AddText(page, 515, 289, "Субъект Российской Федерации (код)", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 736, 282, 2, Helper.GetPropValue<string>(node, "АдрМННед.КодРегион"));

                // Район
                AddText(page, 19, 320, "Район", Params.NormalTextStyle);
                // Район, Город, НаселПункт and Улица each get a 33-cell row at x=150, stacked
                // about 30 points apart.
                AddFormTable(ref page, Params.TableParams, 150, 313, 33, Helper.GetPropValue<string>(node, "АдрМННед.Район"));

                // Город
                AddText(page, 19, 350, "Город", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 150, 343, 33, Helper.GetPropValue<string>(node, "АдрМННед.Город"));

                // Населенный пункт
                AddText(page, 19, 375, new[]{
                    "Населенный пункт (село,",
                    "поселок и т.п.)"
                }, Params.LessTextStyle8);
                AddFormTable(ref page, Params.TableParams, 150, 373, 33, Helper.GetPropValue<string>(node, "АдрМННед.НаселПункт"));

                // Улица
                AddText(page, 19, 406, new[]{
                    "Улица (проспект,",
                    "переулок и т.п.)"
                }, Params.LessTextStyle8);
                AddFormTable(ref page, Params.TableParams, 150, 405, 33, Helper.GetPropValue<string>(node, "АдрМННед.Улица"));

                // Дом
                AddText(page, 19, 438, new[]{
                    "Номер дома",
                    "(владения)"
                }, Params.LessTextStyle8);
                // House, building and apartment numbers share one row, each in 8 cells, at x=113,
                // 358 and 623.
                AddFormTable(ref page, Params.TableParams, 113, 436, 8, Helper.GetPropValue<string>(node, "АдрМННед.Дом"));

                // Корпус
                AddText(page, 280, 438, new[]{
                    "Номер корпуса",
                    "(строения)"
                }, Params.LessTextStyle8);
                AddFormTable(ref page, Params.TableParams, 358, 436, 8, Helper.GetPropValue<string>(node, "АдрМННед.Корпус"));

                // Квартира
                AddText(page, 529, 438, new[]{
                    "Номер квартиры",
                    "(офиса)"
                }, Params.LessTextStyle8);
                AddFormTable(ref page, Params.TableParams, 623, 436, 8, Helper.GetPropValue<string>(node, "АдрМННед.Кварт"));

                // Код операции по объекту недвижимости (код строки 030)
                AddText(page, 19, 482, "Код операции по объекту недвижимости (код строки 030)", Params.NormalTextStyle);
                // The operation code goes into a 7-cell table at the right-hand side of its
                // caption row.
                AddFormTable(ref page, Params.TableParams, 642, 475, 7, Helper.GetPropValue<string>(node, "КодОпНедв"));

                // Дата ввода объекта недвижимости в эксплуатацию для исчисления амортизации (код строки 040)
                var dataOn = Helper.GetPropValue<string>(node, "ДатаВводОН") == null ? new string[] { } : Helper.GetPropValue<string>(node, "ДатаВводОН").Split('.');
                // ДатаВводОН is split on dots into day, month and year, and a null date gives an
                // empty array. Each part is guarded by a length check, so "01.02.2015" fills 2, 2
                // and 4 cells with "01", "02" and "2015", while a string with fewer parts leaves
                // the missing cells empty.
                AddText(page, 19, 513, "Дата ввода объекта недвижимости в эксплуатацию для исчисления амортизации (код строки 040)", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 585, 506, 2, dataOn.Any() ? dataOn[0] ?? string.Empty : string.Empty);
                // The dots between the date tables are separate text; the split values themselves
                // carry no separators.
                AddText(page, 631, 512, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 642, 506, 2, dataOn.Count() > 1 ? dataOn[1] ?? string.Empty : string.Empty);
                AddText(page, 687, 512, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 698, 506, 4, dataOn.Count() > 2 ? dataOn[2] ?? string.Empty : string.Empty);

                // Дата начала начисления амортизационных отчислений по объекту недвижимости (код строки 050)
                var dataAom = Helper.GetPropValue<string>(node, "ДатаНачАмОтч") == null ? new string[] { } : Helper.GetPropValue<string>(node, "ДатаНачАмОтч").Split('.');
                // ДатаНачАмОтч is split and guarded the same way and laid out in the same three
                // tables, 30 points lower.
                AddText(page, 19, 543, "Дата начала начисления амортизационных отчислений по объекту недвижимости (код строки 050)", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 585, 536, 2, dataAom.Any() ? dataAom[0] ?? string.Empty : string.Empty);
                AddText(page, 631, 543, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 642, 536, 2, dataAom.Count() > 1 ? dataAom[1] ?? string.Empty : string.Empty);
                AddText(page, 687, 543, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 698, 536, 4, dataAom.Count() > 2 ? dataAom[2] ?? string.Empty : string.Empty);

                // Стоимость объекта недвижимости на дату ввода объекта в эксплуатацию без учета налога (код строки 060)
                AddText(page, 19, 568, new[]{
                    "Стоимость объекта недвижимости на дату ввода объекта в эксплуатацию без учета налога",
                    "(код строки 060)"
                }, Params.NormalTextStyle);
                // Cost and deducted tax (rows 060 and 070) each take 10 cells at x=585, aligned
                // under the date tables.
                AddFormTable(ref page, Params.TableParams, 585, 566, 10, Helper.GetPropValue<string>(node, "СтВводОН"));

                // Сумма налога, принятая к вычету по объекту недвижимости (код строки 070)
                AddText(page, 19, 605, "Сумма налога, принятая к вычету по объекту недвижимости (код строки 070)", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 585, 598, 10, Helper.GetPropValue<string>(node, "НалВычОН"));

                // (код строки 080)
                AddText(page, 39, 630, "(код строки 080)", Params.NormalTextStyle);

                // За истекший календарный год
                AddText(page, 42, 652, "За истекший", Params.ItalicTextStyle);
                // Column headings are placed line by line at fixed coordinates, and the digits at
                // y=712 number the columns 1 to 4.
                AddText(page, 32, 665, "календарный год", Params.ItalicTextStyle);
                AddText(page, 42, 676, "(предыдущие", Params.ItalicTextStyle);
                AddText(page, 27, 688, "календарные годы)", Params.ItalicTextStyle);
                AddText(page, 74, 712, "1", Params.ItalicTextStyle7);

                // Дата начала использования объекта недвижимости для операций, указанных в пункте 2 статьи 170 Налогового кодекса Российской Федерации
                AddText(page, 149, 652, "Дата начала использования объекта", Params.ItalicTextStyle);
                AddText(page, 171, 665, "недвижимости для операций,", Params.ItalicTextStyle);
                AddText(page, 159, 676, "указанных в пункте 2 статьи 170", Params.ItalicTextStyle);
                AddText(page, 165, 688, "Налогового кодекса Российской", Params.ItalicTextStyle);
                AddText(page, 218, 700, "Федерации", Params.ItalicTextStyle);
                AddText(page, 243, 712, "2", Params.ItalicTextStyle);

                // Доля отгруженных товаров (работ,услуг),имущественных прав,не облагаемых налогом,в общей стоимости отгрузки (%)
                AddText(page, 359, 652, "Доля отгруженных товаров (работ,", Params.ItalicTextStyle);
                AddText(page, 371, 665, "услуг), имущественных прав, не", Params.ItalicTextStyle);
                AddText(page, 377, 676, "облагаемых налогом, в общей", Params.ItalicTextStyle);
                AddText(page, 389, 688, "стоимости отгрузки (%)", Params.ItalicTextStyle);
                AddText(page, 451, 712, "3", Params.ItalicTextStyle);

                // Сумма налога, подлежащая восстановлению и уплате в бюджет за календарный год (истекшие календарные годы) (руб.)
                AddText(page, 592, 652, "Сумма налога, подлежащая", Params.ItalicTextStyle);
                AddText(page, 560, 665, "восстановлению и уплате в бюджет за", Params.ItalicTextStyle);
                AddText(page, 555, 676, "календарный год (истекшие календарные", Params.ItalicTextStyle);
                AddText(page, 624, 688, "годы) в рублях", Params.ItalicTextStyle);
                AddText(page, 658, 712, "4", Params.ItalicTextStyle);

                // The yearly table always draws ten rows spaced 30 points apart from y=741. Rows
                // past the end of СведНалГод are drawn empty, and entries after the tenth are not
                // printed. Example: 3 entries fill rows 0 to 2 and leave rows 3 to 9 blank. When
                // node is not null, its СведНалГод is counted on every row, so the array has to be
                // non-null.
                for (int i = 0; i < 10; i++)
                {
                    // Год
                    AddFormTable(ref page, Params.TableParams, 37, 741 + i * 30, 4, node == null ? string.Empty : (node.СведНалГод.Count() > i ? node.СведНалГод[i].ГодОтч : string.Empty));

                    // Дата начала
                    string[] date170 = null;
                    // For a filled row, ДатаИсп170 is split on dots. Indexes 1 and 2 are read
                    // below without a length check, so the value needs at least two dots;
                    // otherwise the exception is wrapped by the catch at the end.
                    if (node != null && node.СведНалГод.Count() > i)
                    {
                        date170 = node.СведНалГод[i].ДатаИсп170.Split('.');
                    }
                    // date170 stays null for rows without an entry, which draws the day, month and
                    // year cells empty.
                    AddFormTable(ref page, Params.TableParams, 150, 741 + i * 30, 2, date170 != null ? date170[0] ?? string.Empty : string.Empty);
                    AddText(page, 196, 745 + i * 30, ".", Params.TitleTextStyle);
                    AddFormTable(ref page, Params.TableParams, 207, 741 + i * 30, 2, date170 != null ? date170[1] ?? string.Empty : string.Empty);
                    AddText(page, 253, 745 + i * 30, ".", Params.TitleTextStyle);
                    AddFormTable(ref page, Params.TableParams, 264, 741 + i * 30, 4, date170 != null ? date170[2] ?? string.Empty : string.Empty);
 
                    //Доли
                    string[] dole = null;
                    // The share of non-taxed shipments is split into a whole part and a fractional
                    // part for separate cell groups.
                    if (node != null && node.СведНалГод.Count() > i)
                    {
                        // Formatting with the invariant culture keeps the decimal separator a dot
                        // regardless of the thread culture, which Split('.') relies on. Example:
                        // 12.5 becomes "12" and "5".
                        dole = node.СведНалГод[i].ДоляНеОбл.ToString(CultureInfo.InvariantCulture).Split('.');
                    }
                    // The whole part goes into 3 cells at x=404, followed by a dot drawn at x=468.
                    AddFormTable(ref page, Params.TableParams, 404, 741 + i * 30, 3, dole != null ? dole[0] ?? string.Empty : string.Empty);
                    AddText(page, 468, 745 + i * 30, ".", Params.TitleTextStyle);
                    // A whole value such as 40 yields no fractional part, so the Length check
                    // leaves the one-cell fraction table empty instead of reading past the array.
                    AddFormTable(ref page, Params.TableParams, 479, 741 + i * 30, 1, dole != null && dole.Length > 1 ? dole[1] ?? string.Empty : string.Empty);

                    // The yearly tax НалГод takes 10 cells and follows the same empty-row rule as
                    // the year column.
                    AddFormTable(ref page, Params.TableParams, 566, 741 + i * 30, 10, node == null ? string.Empty : (node.СведНалГод.Count() > i ? node.СведНалГод[i].НалГод : string.Empty));
                }

                // Progress is called once for this page, and its result replaces PdfSection as on
                // the main page.
                PdfSection = Progress.Invoke(PdfSection);

                return true;
            }
            catch (Exception exception)
            {
                // Same wrapping, with a prefix naming page 2 of section 3.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 2: ", exception));
            }
        }

        /// <summary>
        /// Обработка раздела 3 для страницы 3
        /// </summary>
        /// <param name="section">Раздел страницы</param>
        /// <param name="nds">Документ</param>
        /// <param name="node">Данные для вывода</param>
        public bool ProcSection2(ISection section, Файл nds, ФайлДокументНДССумУпл164СведНалГодИ[] node)
        {
            // Draws the Приложение 2 pages from the array node, 23 items per page. Each row shows
            // one item's КППИнУч, СумНалИсч and СумНалВыч. The blank-page test here is
            // IsBlankSection2().
            try
            {
                // Для пустых страниц
                if (!Params.BlankPages && IsBlankSection2())
                {
                    // Returns before PdfSection is assigned, so no page is added and no callback
                    // runs.
                    return false;
                }
                PdfSection = section;
                // A null array is replaced by one empty item, so one page with an empty table is
                // still drawn. An empty but non-null array draws no page and still returns true.
                if (node == null)
                {
                    node = new[] { new ФайлДокументНДССумУпл164СведНалГодИ() };
                }

                // i counts items, not pages, because the inner loop advances it once per row.
                // Example with 30 items: page one prints items 0 to 22 and leaves i at 23; the i--
                // and the loop's own i++ bring it back to 23. Page two prints items 23 to 29 and
                // sixteen blank rows, and i ends at 46, which stops the loop after ceil(30/23) = 2
                // pages.
                for (var i = 0; i < node.Count(); i++)
                {
                    // Each outer iteration adds a new page and repeats the whole header, including
                    // the INN, KPP and page-number tables.
                    var page = PdfSection.AddPage();
                    page.Height = Params.PageHeight;
                    page.Width = Params.PageWidth;

                    var canvas = page.AddCanvas(0, 0);

                    canvas.Pen = Params.LinePen;

                    // Уголки
                    AddImage(page, Params.Images[5], 60, 18, 88, true);

                    // ИНН
                    AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                    // Same INN and KPP selection as on the other pages, repeated for every page.
                    var inn = string.Empty;
                    var kpp = string.Empty;
                    if (nds.Документ.СвНП != null)
                    {
                        var item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (item != null)
                        {
                            inn = item.ИННФЛ;
                        }
                        else
                        {
                            var item2 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (item2 != null)
                            {
                                inn = item2.ИННЮЛ;
                                kpp = item2.КПП;
                            }
                        }
                    }
                    AddFormTable(ref page, Params.TableParams, 245, 18, 12, inn);

                    // КПП
                    AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 245, 48, 9, kpp);

                    // Страница
                    AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString());

                    // Приложение 2
                    AddText(page, 534, 103, "Приложение 2 к разделу 3 декларации", Params.NormalTextStyle);

                    // Раздел
                    AddText(page, 0, 129, new[] {
                            "Расчет суммы налога, подлежащей уплате по операциям по реализации товаров (работ, услуг), передаче",
                            "имущественных прав, и суммы налога, подлежащей вычету, иностранной организацией, осуществляющей",
                            "предпринимательскую деятельность на территории Российской Федерации через свои подразделения",
                            "(представительства, отделения)"
                    }, Params.LessTitleTextStyle, TextAlignment.Center);

                    // КПП подразделений иностранной организации, состоящей на учете в налоговых органах Российской Федерации
                    AddText(page, 47, 212, "КПП подразделений иностранной", Params.ItalicTextStyle);
                    AddText(page, 40, 226, "организации, состоящей на учете в", Params.ItalicTextStyle);
                    AddText(page, 24, 238, "налоговых органах Российской Федерации", Params.ItalicTextStyle);
                    // The column headings use ItalicTextStyle, and the column-number digits 1 to 3
                    // sit at y=248 above the first row.
                    AddText(page, 130, 248, "1", Params.ItalicTextStyle7);

                    // Сумма налога, исчисленная по операциям, подлежащим налогообложению (руб.)
                    AddText(page, 271, 212, "Сумма налога, исчисленная по операциям,", Params.ItalicTextStyle);
                    AddText(page, 283, 226, "подлежащим налогообложению (руб.)", Params.ItalicTextStyle);
                    AddText(page, 375, 248, "2", Params.ItalicTextStyle);

                    // Сумма налоговых вычетов (руб.)
                    AddText(page, 559, 212, "Сумма налоговых вычетов (руб.)", Params.ItalicTextStyle);
                    AddText(page, 640, 248, "3", Params.ItalicTextStyle);

                    // Each page has 23 rows spaced 33 points apart from y=269; CountPages divides
                    // by the same 23 when it estimates the pages.
                    for (var j = 0; j < 23; j++)
                    {
                        // КПП
                        AddFormTable(ref page, Params.TableParams, 37, 269 + j * 33, 9, node.Count() > i ? node[i].КППИнУч : string.Empty);

                        // Сумма
                        AddFormTable(ref page, Params.TableParams, 264, 269 + j * 33, 12, node.Count() > i ? node[i].СумНалИсч : string.Empty);

                        // Сумма
                        AddFormTable(ref page, Params.TableParams, 528, 269 + j * 33, 12, node.Count() > i ? node[i].СумНалВыч : string.Empty);

                        // Moves to the next item for the next row; once i passes the end, the
                        // Count() checks above give empty cells.
                        i++;
                    }
                    // Undoes the last increment so that the outer loop's own i++ lands on the
                    // first item of the next page instead of skipping one.
                    i--;

                    // The callback runs once per page, and later pages are added to whatever
                    // section it returns.
                    PdfSection = Progress.Invoke(PdfSection);
                }

                // True is returned once all pages are drawn, including the case of an empty array
                // that drew none.
                return true;
            }
            catch (Exception exception)
            {
                // Same wrapping, with a prefix naming page 3 of section 3.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 3: ", exception));
            }
        }
    }
}
