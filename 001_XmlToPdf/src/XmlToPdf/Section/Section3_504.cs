/*
 * Draws the Section 3 sheets of the return onto PdfSection. MakePdf renders the main sheet first,
 * then one Appendix 1 sheet per restored-tax real estate entry, then Appendix 2 sheets holding 23
 * foreign-subdivision rows each. CountPages adds pages to Params.TotalPages using the same
 * per-entry and 23-rows-per-sheet rules. Every sheet repeats a header of INN, KPP and page number
 * from the taxpayer block, places fixed label text at fixed coordinates, and fills boxed character
 * fields with values read from the parsed Файл object. After each sheet the Progress callback
 * runs, and the section it returns replaces PdfSection.
 */
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using NDS_1;
using TextAlignment = Infragistics.Documents.Reports.Report.TextAlignment;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Реализация класса "Раздел 3 (лист 04)".
    /// </summary>
    public class Section3_504 : SectionBase
    {
        /// <summary>
        /// Passes the input stream, shared parameters, the progress callback and an optional
        /// existing section straight to SectionBase; no state of its own is kept.
        /// </summary>
        public Section3_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress,
                            ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Runs before rendering to grow the shared Params.TotalPages counter; the terminate flag
        /// is accepted but not consulted here.
        /// </summary>
        public override bool CountPages(global::NDS_1.Файл nds, ref bool terminate)
        {
            // Pages are added when Params.BlankPages is true or IsBlankSection returns
            // false; otherwise the counter is left untouched and true is still returned.
            try
            {
                // ReSharper disable once InvertIf
                if (Params.BlankPages || !IsBlankSection())
                {
                    // One page for the main sheet rendered by ProcSection.
                    Params.TotalPages++;

                    // Appendix 1 gets one page per СумВосУпл entry, as MakePdf calls ProcSection1
                    // once per entry; when any link of the chain is null or the array is empty, a
                    // single blank appendix page is counted instead.
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВосУпл != null && nds.Документ.НДС.СумУпл164.СумВосУпл.Any())
                        Params.TotalPages += nds.Документ.НДС.СумУпл164.СумВосУпл.Count();
                    else
                        Params.TotalPages++;

                    // Appendix 2 holds 23 rows per page, so the entry count is divided by 23 and
                    // rounded up: 23 entries give 1 page, 24 give 2, 47 give 3. The double cast is
                    // needed because integer division would truncate before Math.Ceiling. When the
                    // chain is null or the array is empty, one blank page is counted.
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВычИн != null && nds.Документ.НДС.СумУпл164.СумВычИн.Any())
                        Params.TotalPages += (int)Math.Ceiling((double)nds.Документ.НДС.СумУпл164.СумВычИн.Count() / 23);
                    else
                        Params.TotalPages++;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message Helper.ProcException
                // builds from the section-specific prefix and the caught exception.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 3: ", ex));
            }
        }

        /// <summary>
        /// Renders the three parts in a fixed order, so pages appear as main sheet, Appendix 1
        /// sheets, then Appendix 2 sheets. Returns false when terminate is set before a stage,
        /// leaving pages already added in PdfSection.
        /// </summary>
        public override bool MakePdf(global::NDS_1.Файл nds, ref bool terminate)
        {
            // Checked before each stage, so a stop request takes effect between parts rather than
            // in the middle of a sheet.
            if (terminate)
                return false;

            // The return value is ignored; failures come back as exceptions.
            ProcSection(nds);

            if (terminate)
                return false;

            // The null chain is tested link by link because any level of the document may be
            // absent from the XML; Any() also sends an empty array to the blank-page branch.
            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВосУпл != null && nds.Документ.НДС.СумУпл164.СумВосУпл.Any())
            {
                // Each restored-tax entry gets its own Appendix 1 sheet, so 3 entries produce 3
                // sheets.
                foreach (var node in nds.Документ.НДС.СумУпл164.СумВосУпл)
                {
                    ProcSection1(nds, node);
                }
            }
            else
            {
                // With no entries, a null node still yields one sheet showing the appendix with
                // all fields empty.
                ProcSection1(nds, null);
            }

            if (terminate)
                return false;

            // Unlike Appendix 1, the whole array goes to ProcSection2 at once, because one
            // Appendix 2 sheet carries up to 23 entries.
            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВычИн != null && nds.Документ.НДС.СумУпл164.СумВычИн.Any())
            {
                ProcSection2(nds, nds.Документ.НДС.СумУпл164.СумВычИн);
            }
            else
            {
                // Null makes ProcSection2 substitute a single default entry, so one empty Appendix
                // 2 sheet is still printed.
                ProcSection2(nds, null);
            }

            // True signals that every stage ran without a terminate request.
            return true;
        }

        /// <summary>
        /// Builds the main Section 3 sheet: the header, the taxable base and tax amount rows
        /// 010–110, the deduction rows 120–190, and the payable/refundable split 200/210. Every
        /// value is printed as read from the document; no total is recomputed here.
        /// </summary>
        private bool ProcSection(global::NDS_1.Файл nds)
        {
            try
            {
                // Each sheet is a fresh page sized from the shared parameters; the pen set on the
                // full-page canvas is what later drawing calls use for lines.
                var firstPage = PdfSection.AddPage();
                firstPage.Height = Params.PageHeight;
                firstPage.Width = Params.PageWidth;
                firstPage.AddCanvas(0, 0).Pen = Params.LinePen;
                // The static form drawing for this sheet is taken from Params.Images by the key
                // "page_3" and placed at 60,18 under the text drawn afterwards.
                AddImage(firstPage, Params.Images["page_3"], 60, 18);
                AddText(firstPage, 209, 23, "ИНН", Params.NormalTextStyle);
                // Both start empty so the boxes are still drawn when no taxpayer block or unknown
                // taxpayer type is present.
                var NPInn = string.Empty;
                var NPORGKPP = string.Empty;
                if (nds.Документ != null && nds.Документ.СвНП != null)
                {
                    // The taxpayer block holds either a person or an organisation. A person
                    // supplies only an INN, so the KPP field stays empty; an organisation supplies
                    // both INN and КПП.
                    ФайлДокументСвНПНПФЛ item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (item != null)
                    {
                        NPInn = item.ИННФЛ;
                    }
                    else
                    {
                        ФайлДокументСвНПНПЮЛ itemUl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (itemUl != null)
                        {
                            NPInn = itemUl.ИННЮЛ;
                            NPORGKPP = itemUl.КПП;
                        }
                    }
                }
                // The INN field has 12 cells at 245,18, and the KPP field below it has 9.
                AddFormTable(ref firstPage, Params.TableParams, 245, 18, 12, NPInn, false, 1, 0);

                AddText(firstPage, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 245, 48, 9, NPORGKPP, false, 1, 0);

                AddText(firstPage, 420, 53, "Стр.", Params.NormalTextStyle);
                // The page number is written with invariant-culture digits into a three-cell box.
                AddFormTable(ref firstPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false, 1, 0);

                // The title is centred across the page from x 0, one array element per printed
                // line.
                AddText(firstPage, 0, 99, new[] { "Раздел 3. Расчет суммы налога, подлежащей уплате в бюджет по операциям, облагаемым по налоговым", "ставкам, предусмотренным пунктами 2 - 4 статьи 164 Налогового кодекса Российской Федерации" }, style: Params.LessTitleTextStyle, alignment: TextAlignment.Center);
                AddText(firstPage, 67, 133, "Налогооблагаемые объекты", Params.ItalicTextStyle7);
                AddText(firstPage, 131, 145, "1", Params.ItalicTextStyle7);
                AddText(firstPage, 220, 133, "Код строки", Params.ItalicTextStyle7);
                AddText(firstPage, 243, 145, "2", Params.ItalicTextStyle7);
                AddText(firstPage, 342, 133, "Налоговая база в рублях", Params.ItalicTextStyle7);
                AddText(firstPage, 394, 145, "3", Params.ItalicTextStyle7);
                AddText(firstPage, 495, 133, "Ставка налога", Params.ItalicTextStyle7);
                AddText(firstPage, 527, 145, "4", Params.ItalicTextStyle7);
                AddText(firstPage, 610, 133, "Сумма налога в рублях", Params.ItalicTextStyle7);
                AddText(firstPage, 659, 145, "5", Params.ItalicTextStyle7);

                // Multi-line labels are passed as string arrays, one element per line, so wrapping
                // is fixed here rather than computed.
                AddText(firstPage, 19, 170, new[] { "1. Реализация (передача на территории", "Российской Федерации для собственных нужд)", "товаров (работ, услуг), передача", "имущественных прав по соответствующим", "ставкам налога, а также суммы, связанные с", "расчетами по оплате налогооблагаемых", "товаров (работ, услуг), всего" }, Params.LessTextStyle);
                AddText(firstPage, 238, 164, "010", Params.LessTextStyle);
                // Each taxable row pairs a 12-cell tax-base field at x 264 with a 12-cell
                // tax-amount field at x 547; the rate label between them is plain text, not data.
                AddFormTable(ref firstPage, Params.TableParams, 264, 158, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов18.НалБаза"), false, 1, 0);
                AddText(firstPage, 519, 164, "18%", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 158, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов18.СумНал"), false, 1, 0);
                AddText(firstPage, 238, 195, "020", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 264, 188, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов10.НалБаза"), false, 1, 0);
                AddText(firstPage, 519, 195, "10%", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 188, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов10.СумНал"), false, 1, 0);
                AddText(firstPage, 238, 225, "030", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 264, 218, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов118.НалБаза"), false, 1, 0);
                AddText(firstPage, 508, 225, "18/118", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 218, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов118.СумНал"), false, 1, 0);
                AddText(firstPage, 238, 255, "040", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 264, 248, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов110.НалБаза"), false, 1, 0);
                AddText(firstPage, 508, 255, "10/110", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 248, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов110.СумНал"), false, 1, 0);
                // Rows 050 and 070 print no rate label between the two fields, unlike 010–040 and
                // 060.
                AddText(firstPage, 19, 280, new[] { "2. Реализация предприятия в целом как", "имущественного комплекса" }, Params.LessTextStyle);
                AddText(firstPage, 238, 285, "050", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 264, 279, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалПредИК.НалБаза"), false, 1, 0);
                AddFormTable(ref firstPage, Params.TableParams, 547, 279, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалПредИК.СумНал"), false, 1, 0);
                AddText(firstPage, 19, 310, new[] { "3. Выполнение строительно-монтажных работ", "для собственного потребления" }, Params.LessTextStyle);
                AddText(firstPage, 238, 315, "060", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 264, 309, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ВыпСМРСоб.НалБаза"), false, 1, 0);
                AddText(firstPage, 519, 315, "18%", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 309, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ВыпСМРСоб.СумНал"), false, 1, 0);
                AddText(firstPage, 19, 341, new[] { "4. Суммы полученной оплаты, частичной", "оплаты в счет предстоящих поставок товаров", "(выполнения работ, оказания услуг), передачи", "имущественных прав" }, Params.LessTextStyle);
                AddText(firstPage, 238, 343, "070", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 264, 339, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ОплПредПост.НалБаза"), false, 1, 0);
                AddFormTable(ref firstPage, Params.TableParams, 547, 339, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ОплПредПост.СумНал"), false, 1, 0);
                // Rows 080–100 have only a tax-amount field; no tax base is printed for restored
                // amounts.
                AddText(firstPage, 19, 387, new[] { "5. Суммы налога, подлежащие", "восстановлению, всего" }, Params.LessTextStyle);
                AddText(firstPage, 238, 389, "080", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 385, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНалВс"), false, 1, 0);
                AddText(firstPage, 19, 414, "в том числе:", Params.LessTextStyle);
                AddText(firstPage, 26, 427, new[] { "5.1. суммы налога, подлежащие", "восстановлению в соответствии с", "подпунктом 3 пункта 3 статьи 170 Налогового", "кодекса Российской Федерации" }, Params.LessTextStyle);
                AddText(firstPage, 238, 430, "090", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 426, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНал17033"), false, 1, 0);
                AddText(firstPage, 26, 473, new[] { "5.2. суммы налога, подлежащие", "восстановлению при совершении операций,", "облагаемых по налоговой ставке 0 процентов" }, Params.LessTextStyle);
                AddText(firstPage, 238, 476, "100", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 471, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНалОперСт0"), false, 1, 0);
                AddText(firstPage, 19, 519, new[] { "6. Корректировка реализации товаров (работ,", "услуг), передачи имущественных прав по", "соответствующим ставкам налога, на", "основании пункта 6 статьи 105.3 Налогового", "кодекса Российской Федерации" }, Params.LessTextStyle);
                AddText(firstPage, 238, 524, "105", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 264, 517, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов18.НалБаза"), false, 1, 0);
                AddText(firstPage, 519, 524, "18%", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 517, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов18.СумНал"), false, 1, 0);
                AddText(firstPage, 238, 554, "106", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 264, 547, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов10.НалБаза"), false, 1, 0);
                AddText(firstPage, 519, 554, "10%", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 547, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов10.СумНал"), false, 1, 0);
                AddText(firstPage, 238, 584, "107", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 264, 577, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов118.НалБаза"), false, 1, 0);
                AddText(firstPage, 508, 584, "18/118", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 577, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов118.СумНал"), false, 1, 0);
                AddText(firstPage, 238, 614, "108", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 264, 607, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов110.НалБаза"), false, 1, 0);
                AddText(firstPage, 508, 614, "10/110", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 607, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов110.СумНал"), false, 1, 0);
                AddText(firstPage, 19, 625, new[] { "7. Корректировка реализации предприятия в", "целом как имущественного комплекса, на", "основании пункта 6 статьи 105.3 Налогового", "кодекса Российской Федерации" }, Params.LessTextStyle);
                AddText(firstPage, 238, 647, "109", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 264, 638, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалПредИК.НалБаза"), false, 1, 0);
                AddFormTable(ref firstPage, Params.TableParams, 547, 638, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалПредИК.СумНал"), false, 1, 0);
                // Row 110 is printed from НалВосстОбщ as stored, not summed from the rows above.
                AddText(firstPage, 19, 669, new[] { "8. Общая сумма налога, исчисленная с учетом", "восстановленных сумм налога (сумма величин", "графы 5 строк 010 - 080, 105 - 109)" }, Params.LessTextStyle);
                AddText(firstPage, 238, 677, "110", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 673, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.НалВосстОбщ"), false, 1, 0);
                // Second column header block: the deduction part has three columns, so the code
                // column moves to x 513.
                AddText(firstPage, 211, 704, "Налоговые вычеты", Params.ItalicTextStyle7);
                AddText(firstPage, 254, 716, "1", Params.ItalicTextStyle7);
                AddText(firstPage, 494, 704, "Код строки", Params.ItalicTextStyle7);
                AddText(firstPage, 517, 716, "2", Params.ItalicTextStyle7);
                AddText(firstPage, 610, 704, "Сумма налога в рублях", Params.ItalicTextStyle7);
                AddText(firstPage, 659, 716, "3", Params.ItalicTextStyle7);
                // Deduction rows 120–180 each fill one 12-cell amount field at x 547 from a
                // СумНалВыч property.
                AddText(firstPage, 19, 727, new[] { "9. Сумма налога, предъявленная налогоплательщику при приобретении товаров (работ, услуг),", "имущественных прав на территории Российской Федерации, подлежащая вычету в соответствии с", "пунктами 2, 4, 13 статьи 171 Налогового кодекса Российской Федерации, а также сумма налога,", "подлежащая вычету в соответствии с пунктом 5 статьи 171 Налогового кодекса Российской Федерации" }, Params.LessTextStyle);
                AddText(firstPage, 513, 747, "120", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 736, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалПредНППриоб"), false, 1, 0);
                AddText(firstPage, 19, 772, new[] { "10. Сумма налога, предъявленная налогоплательщику - покупателю при перечислении суммы оплаты,", "частичной оплаты в счет предстоящих поставок товаров (выполнения работ, оказания услуг), передачи", "имущественных прав, подлежащая вычету у покупателя" }, Params.LessTextStyle);
                AddText(firstPage, 513, 784, "130", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 775, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалПредНППок"), false, 1, 0);
                AddText(firstPage, 19, 812, new[] { "11. Сумма налога, исчисленная при выполнении строительно-монтажных работ для собственного", "потребления, подлежащая вычету" }, Params.LessTextStyle);
                AddText(firstPage, 513, 817, "140", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 810, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалИсчСМР"), false, 1, 0);
                AddText(firstPage, 19, 838, new[] { "12. Сумма налога, уплаченная налогоплательщиком таможенным органам при ввозе товаров на", "территорию Российской Федерации и иные территории, находящиеся под её юрисдикцией, в таможенных", "процедурах выпуска для внутреннего потребления, переработки для внутреннего потребления,", "временного ввоза и переработки вне таможенной территории" }, Params.LessTextStyle);
                AddText(firstPage, 513, 845, "150", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 840, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалУплТамож"), false, 1, 0);
                AddText(firstPage, 19, 884, new[] { "13. Cумма налога, уплаченная налогоплательщиком налоговым органам при ввозе товаров на территорию", "Российской Федерации и иные территории, находящиеся под её юрисдикцией, с территории государств -", "членов Таможенного союза" }, Params.LessTextStyle);
                AddText(firstPage, 513, 895, "160", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 886, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалУплНОТовТС"), false, 1, 0);
                AddText(firstPage, 19, 923, new[] { "14. Сумма налога, исчисленная продавцом с сумм оплаты, частичной оплаты, подлежащая вычету у", "продавца с даты отгрузки соответствующих товаров (выполнения работ, оказания услуг)" }, Params.LessTextStyle);
                AddText(firstPage, 513, 928, "170", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 921, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалИсчПрод"), false, 1, 0);
                AddText(firstPage, 19, 953, new[] { "15. Сумма налога, уплаченная в бюджет налогоплательщиком в качестве покупателя – налогового агента,", "подлежащая вычету" }, Params.LessTextStyle);
                AddText(firstPage, 513, 959, "180", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 952, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалУплПокНА"), false, 1, 0);
                // Row 190 shows НалВычОбщ as stored; it is not computed from rows 120–180 here.
                AddText(firstPage, 19, 989, new[] { "16. Общая сумма налога, подлежащая вычету (сумма величин, указанных в строках 120 - 180)" }, Params.LessTextStyle);
                AddText(firstPage, 513, 989, "190", Params.LessTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 547, 982, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалВычОбщ"), false, 1, 0);
                // One signed value, НалПУ164, feeds both rows 200 and 210.
                var nalPU = Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.НалПУ164");
                // Replacing null with an empty string keeps the StartsWith calls below from
                // throwing and leaves both rows empty.
                nalPU = nalPU ?? string.Empty;
                AddText(firstPage, 19, 1020, new[] { "17. Итого сумма налога, подлежащая уплате в бюджет по разделу 3 (разность величин строк 110, 190 >= 0)" }, Params.LessTextStyle);
                AddText(firstPage, 513, 1020, "200", Params.LessTextStyle);
                // A value without a leading minus goes to row 200: "2300" prints 2300 here and
                // leaves row 210 empty.
                AddFormTable(ref firstPage, Params.TableParams, 547, 1012, 12, nalPU.StartsWith("-") ? string.Empty : nalPU, false, 1, 0);
                AddText(firstPage, 19, 1050, new[] { "18. Итого сумма налога, исчисленная к возмещению по разделу 3 (разность величин строк 110, 190 < 0)" }, Params.LessTextStyle);
                AddText(firstPage, 513, 1050, "210", Params.LessTextStyle);
                // A leading minus sends the value to row 210 with the sign stripped: "-1500"
                // prints 1500 here and leaves row 200 empty.
                AddFormTable(ref firstPage, Params.TableParams, 547, 1042, 12, nalPU.StartsWith("-") ? nalPU.Substring(1) : string.Empty, false, 1, 0);

                // The callback receives the finished section and its result replaces PdfSection,
                // so the following sheets are added to whatever section it returns.
                PdfSection = Progress(PdfSection, 0);

                return true;
            }
            catch (Exception ex)
            {
                // The message prefix names this sheet, so a wrapped exception shows which part of
                // Section 3 failed.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Builds one Appendix 1 sheet for a single restored-tax real estate entry. When node is
        /// null, every field is printed empty; GetPropValue is called on node directly, and the
        /// table loop checks node for null explicitly.
        /// </summary>
        private bool ProcSection1(global::NDS_1.Файл nds, ФайлДокументНДССумУпл164СумВосУпл node)
        {
            try
            {
                // Same header layout as the main sheet, repeated because each appendix page stands
                // alone when printed.
                var firstPage = PdfSection.AddPage();
                firstPage.Height = Params.PageHeight;
                firstPage.Width = Params.PageWidth;
                firstPage.AddCanvas(0, 0).Pen = Params.LinePen;
                // The form drawing comes from the key "page_4".
                AddImage(firstPage, Params.Images["page_4"], 60, 18);
                AddText(firstPage, 209, 23, "ИНН", Params.NormalTextStyle);
                var NPInn = string.Empty;
                var NPORGKPP = string.Empty;
                if (nds.Документ != null && nds.Документ.СвНП != null)
                {
                    ФайлДокументСвНПНПФЛ item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (item != null)
                    {
                        NPInn = item.ИННФЛ;
                    }
                    else
                    {
                        ФайлДокументСвНПНПЮЛ itemUl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (itemUl != null)
                        {
                            NPInn = itemUl.ИННЮЛ;
                            NPORGKPP = itemUl.КПП;
                        }
                    }
                }
                AddFormTable(ref firstPage, Params.TableParams, 245, 18, 12, NPInn, false, 1, 0);

                AddText(firstPage, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 245, 48, 9, NPORGKPP, false, 1, 0);

                AddText(firstPage, 420, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false, 1, 0);

                AddText(firstPage, 534, 92, "Приложение 1 к разделу 3 декларации", Params.NormalTextStyle);

                AddText(firstPage, 0, 118, new[] { "Сумма налога, подлежащая восстановлению и уплате в бюджет за истекший календарный год и предыдущие", "календарные годы" }, style: Params.LessTitleTextStyle, alignment: TextAlignment.Center);
                AddText(firstPage, 19, 171, new[] { "Наименование объекта", "недвижимости", "(код строки 010)" }, style: Params.LessTextStyle8);
                // SaleGoodDate holds the object's name from НаимНедв.
                var SaleGoodDate = Helper.GetPropValue<string>(node, "НаимНедв");
                // This call passes 3 where single-line fields pass 1, and the name occupies the
                // taller box between y 169 and the address heading at 261.
                AddFormTable(ref firstPage, Params.TableParams, 150, 169, 33, SaleGoodDate, false, 3, 0);

                AddText(firstPage, 19, 261, "Местонахождение объекта недвижимости", style: Params.BoldTextStyle8);
                AddText(firstPage, 249, 261, "(код строки 020)", style: Params.LessTextStyle8);
                AddText(firstPage, 19, 289, "Почтовый индекс", Params.NormalTextStyle);
                // Address parts come from the АдрМННед sub-object of the entry, each in its own
                // fixed-width boxed field; the region code uses two cells.
                AddFormTable(ref firstPage, Params.TableParams, 150, 282, 6, Helper.GetPropValue<string>(node, "АдрМННед.Индекс"), false, 1, 0);
                AddText(firstPage, 515, 289, "Субъект Российской Федерации (код)", Params.NormalTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 736, 282, 2, Helper.GetPropValue<string>(node, "АдрМННед.КодРегион"), false, 1, 0);
                AddText(firstPage, 19, 320, "Район", Params.NormalTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 150, 313, 33, Helper.GetPropValue<string>(node, "АдрМННед.Район"), false, 1, 0);
                AddText(firstPage, 19, 350, "Город", Params.NormalTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 150, 343, 33, Helper.GetPropValue<string>(node, "АдрМННед.Город"), false, 1, 0);
                AddText(firstPage, 19, 375, new[] { "Населенный пункт (село,", "поселок и т.п.)" }, style: Params.LessTextStyle8);
                AddFormTable(ref firstPage, Params.TableParams, 150, 373, 33, Helper.GetPropValue<string>(node, "АдрМННед.НаселПункт"), false, 1, 0);
                AddText(firstPage, 19, 406, new[] { "Улица (проспект,", "переулок и т.п.)" }, style: Params.LessTextStyle8);
                AddFormTable(ref firstPage, Params.TableParams, 150, 405, 33, Helper.GetPropValue<string>(node, "АдрМННед.Улица"), false, 1, 0);
                AddText(firstPage, 19, 438, new[] { "Номер дома", "(владения)" }, style: Params.LessTextStyle8);
                // House, building and flat numbers share one line at y 436, each in an 8-cell
                // field.
                AddFormTable(ref firstPage, Params.TableParams, 113, 436, 8, Helper.GetPropValue<string>(node, "АдрМННед.Дом"), false, 1, 0);
                AddText(firstPage, 280, 438, new[] { "Номер корпуса", "(строения)" }, style: Params.LessTextStyle8);
                AddFormTable(ref firstPage, Params.TableParams, 358, 436, 8, Helper.GetPropValue<string>(node, "АдрМННед.Корпус"), false, 1, 0);
                AddText(firstPage, 529, 438, new[] { "Номер квартиры", "(офиса)" }, style: Params.LessTextStyle8);
                AddFormTable(ref firstPage, Params.TableParams, 623, 436, 8, Helper.GetPropValue<string>(node, "АдрМННед.Кварт"), false, 1, 0);
                AddText(firstPage, 19, 482, "Код операции по объекту недвижимости (код строки 030)", Params.NormalTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 642, 475, 7, Helper.GetPropValue<string>(node, "КодОпНедв"), false, 1, 0);
                // The date is split on '.' into day, month and year parts; a missing value gives
                // an empty array, so all three boxes print empty. For "15.03.2014" the boxes
                // receive "15", "03" and "2014".
                var commitmentDate = Helper.GetPropValue<string>(node, "ДатаВводОН") == null ? new string[0] : Helper.GetPropValue<string>(node, "ДатаВводОН").Split('.');
                AddText(firstPage, 19, 513, "Дата ввода объекта недвижимости в эксплуатацию для исчисления амортизации (код строки 040)", Params.NormalTextStyle);
                // Each part is taken only if the split produced enough elements, so a value
                // without dots fills only the day box and leaves month and year empty.
                AddFormTable(ref firstPage, Params.TableParams, 585, 506, 2, !commitmentDate.Any() ? string.Empty : commitmentDate[0] ?? string.Empty, false, 1, 0);
                AddText(firstPage, 631, 512, ".", Params.TitleTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 642, 506, 2, commitmentDate.Count() <= 1 ? string.Empty : commitmentDate[1] ?? string.Empty, false, 1, 0);
                AddText(firstPage, 687, 512, ".", Params.TitleTextStyle);
                // The year box has 4 cells, while the day and month boxes have 2.
                AddFormTable(ref firstPage, Params.TableParams, 698, 506, 4, commitmentDate.Count() <= 2 ? string.Empty : commitmentDate[2] ?? string.Empty, false, 1, 0);
                // Same three-box split as the commissioning date, applied to ДатаНачАмОтч for row
                // 050.
                var recvrDate = Helper.GetPropValue<string>(node, "ДатаНачАмОтч") == null ? new string[0] : Helper.GetPropValue<string>(node, "ДатаНачАмОтч").Split('.');
                AddText(firstPage, 19, 543, "Дата начала начисления амортизационных отчислений по объекту недвижимости (код строки 050)", Params.NormalTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 585, 536, 2, !recvrDate.Any() ? string.Empty : recvrDate[0] ?? string.Empty, false, 1, 0);
                AddText(firstPage, 631, 543, ".", Params.TitleTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 642, 536, 2, recvrDate.Count() <= 1 ? string.Empty : recvrDate[1] ?? string.Empty, false, 1, 0);
                AddText(firstPage, 687, 543, ".", Params.TitleTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 698, 536, 4, recvrDate.Count() <= 2 ? string.Empty : recvrDate[2] ?? string.Empty, false, 1, 0);
                AddText(firstPage, 19, 568, new[] { "Стоимость объекта недвижимости на дату ввода объекта в эксплуатацию без учета налога", "(код строки 060)" }, style: Params.NormalTextStyle);
                // Rows 060 and 070 use 10-cell fields at x 585.
                AddFormTable(ref firstPage, Params.TableParams, 585, 566, 10, Helper.GetPropValue<string>(node, "СтВводОН"), false, 1, 0);
                AddText(firstPage, 19, 605, "Сумма налога, принятая к вычету по объекту недвижимости (код строки 070)", Params.NormalTextStyle);
                AddFormTable(ref firstPage, Params.TableParams, 585, 598, 10, Helper.GetPropValue<string>(node, "НалВычОН"), false, 1, 0);
                // Row 080 is a four-column table; the labels below draw its column headers line by
                // line at hand-set positions.
                AddText(firstPage, 39, 630, "(код строки 080)", Params.NormalTextStyle);
                AddText(firstPage, 42, 652, "За истекший", style: Params.ItalicTextStyle);
                AddText(firstPage, 32, 665, "календарный год", style: Params.ItalicTextStyle);
                AddText(firstPage, 42, 676, "(предыдущие", style: Params.ItalicTextStyle);
                AddText(firstPage, 27, 688, "календарные годы)", style: Params.ItalicTextStyle);
                AddText(firstPage, 74, 712, "1", style: Params.ItalicTextStyle7);
                AddText(firstPage, 149, 652, "Дата начала использования объекта", Params.ItalicTextStyle);
                AddText(firstPage, 171, 665, "недвижимости для операций,", Params.ItalicTextStyle);
                AddText(firstPage, 159, 676, "указанных в пункте 2 статьи 170", Params.ItalicTextStyle);
                AddText(firstPage, 165, 688, "Налогового кодекса Российской", Params.ItalicTextStyle);
                AddText(firstPage, 218, 700, "Федерации", Params.ItalicTextStyle);
                AddText(firstPage, 243, 712, "2", Params.ItalicTextStyle);
                AddText(firstPage, 359, 652, "Доля отгруженных товаров (работ,", Params.ItalicTextStyle);
                AddText(firstPage, 371, 665, "услуг), имущественных прав, не", Params.ItalicTextStyle);
                AddText(firstPage, 377, 676, "облагаемых налогом, в общей", Params.ItalicTextStyle);
                AddText(firstPage, 389, 688, "стоимости отгрузки (%)", Params.ItalicTextStyle);
                AddText(firstPage, 451, 712, "3", Params.ItalicTextStyle);
                AddText(firstPage, 592, 652, "Сумма налога, подлежащая", Params.ItalicTextStyle);
                AddText(firstPage, 560, 665, "восстановлению и уплате в бюджет за", Params.ItalicTextStyle);
                AddText(firstPage, 555, 676, "календарный год (истекшие календарные", Params.ItalicTextStyle);
                AddText(firstPage, 624, 688, "годы) в рублях", Params.ItalicTextStyle);
                AddText(firstPage, 658, 712, "4", Params.ItalicTextStyle);

                // The table always draws ten rows, 30 units apart from y 741, so the last row sits
                // at y 1011. Only the first ten СведНалГод entries can appear; rows beyond the
                // entry count print empty.
                for (var i = 0; i < 10; i++)
                {
                    // The reporting year fills a 4-cell box. The nested conditionals return an
                    // empty string when the node, the array or the i-th entry is missing.
                    AddFormTable(ref firstPage, Params.TableParams, 37, 741 + i * 30, 4, node == null ? string.Empty : (node.СведНалГод == null ? string.Empty : (node.СведНалГод.Count() > i ? node.СведНалГод[i].ГодОтч : string.Empty)), false, 1, 0);

                    // Starts as null so a missing node, entry or date leaves all three date boxes
                    // empty in this row.
                    string[] dataInitDate = null;
                    if (node != null && node.СведНалГод != null && node.СведНалГод.Count() > i && node.СведНалГод[i].ДатаИсп170 != null)
                    {
                        // ДатаИсп170 is split on '.' into day, month and year, the same way as the
                        // header dates.
                        dataInitDate = node.СведНалГод[i].ДатаИсп170.Split('.');
                    }
                    // The day, month and year boxes sit at x 150, 207 and 264, with dots drawn
                    // between them 4 units lower than the boxes.
                    AddFormTable(ref firstPage, Params.TableParams, 150, 741 + i * 30, 2, dataInitDate == null ? string.Empty : (!dataInitDate.Any() ? string.Empty : dataInitDate[0] ?? string.Empty), false, 1, 0);
                    AddText(firstPage, 196, 745 + i * 30, ".", Params.TitleTextStyle);
                    AddFormTable(ref firstPage, Params.TableParams, 207, 741 + i * 30, 2, dataInitDate == null ? string.Empty : (dataInitDate.Count() <= 1 ? string.Empty : dataInitDate[1] ?? string.Empty), false, 1, 0);
                    AddText(firstPage, 253, 745 + i * 30, ".", Params.TitleTextStyle);
                    AddFormTable(ref firstPage, Params.TableParams, 264, 741 + i * 30, 4, dataInitDate == null ? string.Empty : (dataInitDate.Count() <= 2 ? string.Empty : dataInitDate[2] ?? string.Empty), false, 1, 0);
                    // The non-taxed share is split on '.' into a whole part and a fractional part,
                    // printed in separate boxes with a dot drawn between.
                    string[] share170Value = null;
                    if (node != null && node.СведНалГод != null && node.СведНалГод.Count() > i && node.СведНалГод[i].ДоляНеОбл != null)
                    {
                        share170Value = node.СведНалГод[i].ДоляНеОбл.Split('.');
                    }
                    // The whole part fills 3 cells, so "12.5" prints "12" here and "5" in the
                    // single-cell box at x 479.
                    AddFormTable(ref firstPage, Params.TableParams, 404, 741 + i * 30, 3, share170Value == null ? string.Empty : (!share170Value.Any() ? string.Empty : share170Value[0] ?? string.Empty), false, 1, 0);
                    AddText(firstPage, 468, 745 + i * 30, ".", Params.TitleTextStyle);
                    // A value without a fractional part leaves this one-cell box empty.
                    AddFormTable(ref firstPage, Params.TableParams, 479, 741 + i * 30, 1, share170Value == null ? string.Empty : (share170Value.Count() <= 1 ? string.Empty : share170Value[1] ?? string.Empty), false, 1, 0);
                    // Column 4, the tax amount for the year from НалГод, fills a 10-cell box at x
                    // 566.
                    AddFormTable(ref firstPage, Params.TableParams, 566, 741 + i * 30, 10, node == null || node.СведНалГод == null ? string.Empty : (node.СведНалГод.Count() > i ? node.СведНалГод[i].НалГод : string.Empty), false, 1, 0);
                }

                // Progress runs once per Appendix 1 sheet.
                PdfSection = Progress(PdfSection, 0);

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 2: ", ex));
            }
        }

        /// <summary>
        /// Builds the Appendix 2 sheets, with 23 foreign-subdivision rows per page; each row shows
        /// the subdivision's KPP, the tax calculated and the deductions. The array is walked with
        /// one index shared by the page loop and the row loop.
        /// </summary>
        private bool ProcSection2(global::NDS_1.Файл nds, ФайлДокументНДССумУпл164СведНалГодИ[] node)
        {
            try
            {
                // A null array is replaced by one default entry, so exactly one sheet with empty
                // rows is drawn, matching the single page CountPages adds for this case.
                if (node == null)
                {
                    node = new ФайлДокументНДССумУпл164СведНалГодИ[] { new ФайлДокументНДССумУпл164СведНалГодИ() };
                }

                // k is advanced inside the row loop as well as by this loop, so each pass starts
                // at the first entry not yet printed.
                for (var k = 0; k < node.Count(); k++)
                {
                    var firstPage = PdfSection.AddPage();
                    firstPage.Height = Params.PageHeight;
                    firstPage.Width = Params.PageWidth;
                    firstPage.AddCanvas(0, 0).Pen = Params.LinePen;
                    // The form drawing comes from the key "page_5".
                    AddImage(firstPage, Params.Images["page_5"], 60, 18);

                    AddText(firstPage, 209, 23, "ИНН", Params.NormalTextStyle);
                    var NPInn = string.Empty;
                    var NPORGKPP = string.Empty;
                    if (nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        ФайлДокументСвНПНПФЛ item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (item != null)
                        {
                            NPInn = item.ИННФЛ;
                        }
                        else
                        {
                            ФайлДокументСвНПНПЮЛ itemUl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (itemUl != null)
                            {
                                NPInn = itemUl.ИННЮЛ;
                                NPORGKPP = itemUl.КПП;
                            }
                        }
                    }
                    AddFormTable(ref firstPage, Params.TableParams, 245, 18, 12, NPInn, false, 1, 0);

                    AddText(firstPage, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref firstPage, Params.TableParams, 245, 48, 9, NPORGKPP, false, 1, 0);

                    AddText(firstPage, 420, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref firstPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false, 1, 0);

                    // The page header repeats the taxpayer INN/KPP block on every Appendix 2
                    // sheet.
                    AddText(firstPage, 534, 103, "Приложение 2 к разделу 3 декларации", Params.NormalTextStyle);

                    AddText(firstPage, 0, 129, new[] { "Расчет суммы налога, подлежащей уплате по операциям по реализации товаров (работ, услуг), передаче", "имущественных прав, и суммы налога, подлежащей вычету, иностранной организацией, осуществляющей", "предпринимательскую деятельность на территории Российской Федерации через свои подразделения", "(представительства, отделения)" }, style: Params.LessTitleTextStyle, alignment: TextAlignment.Center);
                    AddText(firstPage, 47, 212, "КПП подразделений иностранной", Params.ItalicTextStyle);
                    AddText(firstPage, 40, 226, "организации, состоящей на учете в",  Params.ItalicTextStyle);
                    AddText(firstPage, 24, 238, "налоговых органах Российской Федерации",  Params.ItalicTextStyle);
                    AddText(firstPage, 130, 248, "1", style: Params.ItalicTextStyle7);

                    AddText(firstPage, 271, 212, "Сумма налога, исчисленная по операциям,", Params.ItalicTextStyle);
                    AddText(firstPage, 283, 226, "подлежащим налогообложению (руб.)", Params.ItalicTextStyle);
                    AddText(firstPage, 375, 248, "2", Params.ItalicTextStyle);

                    AddText(firstPage, 559, 212, "Сумма налоговых вычетов (руб.)", Params.ItalicTextStyle);
                    AddText(firstPage, 640, 248, "3", Params.ItalicTextStyle);

                    // Always draws 23 rows, 33 units apart from y 269, whether or not entries
                    // remain.
                    for (var i = 0; i < 23; i++)
                    {
                        // Rows past the last entry print empty strings because of the Count() > k
                        // check; the KPP gets 9 cells and both amounts 12.
                        AddFormTable(ref firstPage, Params.TableParams, 37, 269 + i * 33, 9, node != null && node.Count() > k ? node[k].КППИнУч : string.Empty, false, 1, 0);//1
                        AddFormTable(ref firstPage, Params.TableParams, 264, 269 + i * 33, 12, node != null && node.Count() > k ? node[k].СумНалИсч : string.Empty, false, 1, 0);//2
                        AddFormTable(ref firstPage, Params.TableParams, 528, 269 + i * 33, 12, node != null && node.Count() > k ? node[k].СумНалВыч : string.Empty, false, 1, 0);//3
                        // Moving to the next entry per row is what makes one sheet hold 23
                        // consecutive entries.
                        k += 1;
                    }

                    // After 23 rows k is one past the last row's entry; stepping back cancels the
                    // outer loop's k++ so no entry is skipped. With 30 entries, sheet one shows
                    // entries 0–22 and ends with k at 23, back to 22, then 23 again; sheet two
                    // shows 23–29 and 16 empty rows, and ends with k at 46, so the loop stops.
                    k -= 1;
                    // Progress runs once per Appendix 2 sheet, after all 23 rows are drawn.
                    PdfSection = Progress(PdfSection, 0);
                }

                return true;
            }
            catch (Exception ex)
            {
                // The prefix names this sheet, so the wrapped exception shows which part of
                // Section 3 failed.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 3: ", ex));
            }
        }
    }
}
