/*
 * Draws the section on tax at reduced rates and its two appendices onto pages of the inherited
 * PdfSection, reading every value from the deserialized Файл tree. CountPages adds to
 * Params.TotalPages the pages this section takes: two for the section itself, one per СумВосУпл
 * entry for appendix 1, and one per 23 СумВычИн entries for appendix 2, with one page for an
 * appendix whose collection is null. MakePdf always draws in the same order, ProcSection01, then
 * ProcSection2, then ProcSection3, checking terminate before each stage. Every page follows one
 * pattern: add a page sized from Params, stamp a header image, fill the INN, KPP and page-number
 * boxes, place labels and cell tables at fixed coordinates, then pass the section to Progress,
 * whose result replaces PdfSection.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using NDS_1_505;
using System;
using System.Globalization;
using System.Linq;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Uses only members inherited from SectionBase (PdfSection, Params, Progress, AddPage helpers,
    /// AddText, AddFormTable, AddImage, IsBlankSection) and holds no state of its own, so all
    /// layout and page numbering come from the shared Params object.
    /// </summary>
    public class Section3_505 : SectionBase
    {
        /// <summary>
        /// Passes the input stream, shared parameters, progress callback and optional existing
        /// section straight to SectionBase; nothing is set up here.
        /// </summary>
        public Section3_505(System.IO.Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        { }
        /// <summary>
        /// Adds this section's page total to Params.TotalPages without drawing anything. It changes
        /// the total when Params.BlankPages is set or IsBlankSection returns false; otherwise
        /// the total is left as it was. The terminate flag is neither read nor changed here.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                if (Params.BlankPages || !IsBlankSection())
                {
                    // The two fixed pages drawn by ProcSection01: the tax computation page and the
                    // deductions page.
                    Params.TotalPages++;
                    Params.TotalPages++;
                    // Appendix 1 takes one page per СумВосУпл entry, because ProcSection2 is
                    // called once per entry; a null or empty collection still gets one page,
                    // matching the call with a null node in MakePdf.
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВосУпл != null && nds.Документ.НДС.СумУпл164.СумВосУпл.Any())
                        Params.TotalPages += nds.Документ.НДС.СумУпл164.СумВосУпл.Count();
                    else
                        Params.TotalPages++;
                    // Appendix 2 holds 23 rows per page, so the page count is the entry count
                    // divided by 23, rounded up. Example: 24 entries give 24.0 / 23 ≈ 1.04, and
                    // Ceiling gives 2 pages. The cast to double matters: integer division would
                    // yield 1 and lose the second page. A null or empty collection counts as one
                    // page.
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВычИн != null && nds.Документ.НДС.СумУпл164.СумВычИн.Any())
                        Params.TotalPages += (int)Math.Ceiling((double)nds.Документ.НДС.СумУпл164.СумВычИн.Count() / 23);
                    else
                        Params.TotalPages++;
                }
                // Returns true whenever counting finishes, whether or not any pages were added.
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message Helper.ProcException
                // builds from the section-specific prefix and the caught exception, so callers see
                // which section failed.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 3: ", ex));
            }
        }
        /// <summary>
        /// Draws all pages of this section in a fixed order: the two section pages, then appendix
        /// 1, then appendix 2. It returns false as soon as terminate is found set before a stage,
        /// leaving any pages already added in place, and returns true after all three stages.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            // Checked before each stage so that no stage starts once terminate is set.
            if (terminate)
                return false;
            //Это раздел 3
            ProcSection01(nds);
            // Appendix 1 draws one page per СумВосУпл entry; when the chain up to СумВосУпл is
            // null or the collection is empty, one page with a null node is drawn so that the
            // blank form still appears.
            if (terminate)
                return false;
            //Это приложение 1 к разделу 3
            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВосУпл != null && nds.Документ.НДС.СумУпл164.СумВосУпл.Any())
                foreach (var nod in nds.Документ.НДС.СумУпл164.СумВосУпл)
                    ProcSection2(nds, nod);
            else
                ProcSection2(nds, null);
            // Appendix 2 receives the whole СумВычИн array because ProcSection3 does its own
            // paging in blocks of 23; a missing or empty array is passed as null and becomes one
            // empty page.
            if (terminate)
                return false;
            //Это приложение 2 к разделу 3
            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВычИн != null && nds.Документ.НДС.СумУпл164.СумВычИн.Any())
                ProcSection3(nds, nds.Документ.НДС.СумУпл164.СумВычИн);
            else
                ProcSection3(nds, null);
            // Reached only when terminate was clear at all three checks.
            return true;
        }
        /// <summary>
        /// Draws the two pages of section 3. The first holds the taxable operations (codes 010 to
        /// 118) with tax base, rate and tax amount. The second holds the deductions (codes 120 to
        /// 190) and the final result (codes 200 and 210). INN and KPP are resolved once and reused
        /// on both pages. Each page is handed to Progress when finished.
        /// </summary>
        private bool ProcSection01(Файл nds)
        {
            try
            {
                //Section3
                var page = PdfSection.AddPage();
                // Page size comes from Params, so every page of the form shares one size and all
                // fixed coordinates below assume it.
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;
                var canvas = page.AddCanvas();
                // The page canvas gets the shared line pen; the drawing itself goes through the
                // AddText, AddImage and AddFormTable helpers.
                canvas.Pen = Params.LinePen;
                //-------------Static text CONST----------------
                AddImage(page, Params.Images["s3p0_505"], 60, 18, 88, true);
                AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                // Both identifiers start empty, so their boxes are drawn blank when the taxpayer
                // data is missing or of an unexpected type.
                string INN = string.Empty, KPP = string.Empty;
                if (nds.Документ != null && nds.Документ.СвНП != null)
                {
                    // СвНП.Item holds one of two types: ФайлДокументСвНПНПФЛ supplies only ИННФЛ,
                    // leaving KPP empty, while ФайлДокументСвНПНПЮЛ supplies both ИННЮЛ and КПП.
                    var item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (item != null)
                        INN = item.ИННФЛ;
                    else
                    {
                        var item1 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (item1 != null)
                        { INN = item1.ИННЮЛ; KPP = item1.КПП; }
                    }
                }
                // The INN table has 12 cells and the KPP table below has 9; the number passed is
                // the cell count of each boxed field.
                AddFormTable(ref page, Params.TableParams, 245, 18, 12, INN);
                AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 245, 48, 9, KPP);
                AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                // The page number is written with the invariant culture into a 3-cell table; this
                // method only prints Params.PageNumber and never changes it.
                AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));
                // Starting at x = 0 with centre alignment places the two-line title in the middle
                // of the page.
                AddText(page, 0, 99, new string[] { "Раздел 3. Расчет суммы налога, подлежащей уплате в бюджет по операциям, облагаемым по налоговым", "ставкам, предусмотренным пунктами 2 - 4 статьи 164 Налогового кодекса Российской Федерации" }, Params.LessTitleTextStyle, TextAlignment.Center);
                // Column headings sit at y = 133, and their column numbers 1 to 5 sit 12 points
                // lower at y = 145.
                AddText(page, 67, 133, "Налогооблагаемые объекты", Params.ItalicTextStyle7);
                AddText(page, 131, 145, "1", Params.ItalicTextStyle7);
                AddText(page, 220, 133, "Код строки", Params.ItalicTextStyle7);
                AddText(page, 243, 145, "2", Params.ItalicTextStyle7);
                AddText(page, 342, 133, "Налоговая база в рублях", Params.ItalicTextStyle7);
                AddText(page, 394, 145, "3", Params.ItalicTextStyle7);
                AddText(page, 495, 133, "Ставка налога", Params.ItalicTextStyle7);
                AddText(page, 527, 145, "4", Params.ItalicTextStyle7);
                AddText(page, 610, 133, "Сумма налога в рублях", Params.ItalicTextStyle7);
                AddText(page, 659, 145, "5", Params.ItalicTextStyle7);
                // The rows for codes 010 to 040 below use literal coordinates; y drives the layout
                // only from row 041 onwards.
                var y = 170;
                //Text
                var x1 = 19;
                var x2 = 238;
                var x3 = 519;
                var x4 = 508;
                var x5 = 264;
                var x6 = 547;
                // Multi-line descriptions are passed as a string array, one element per printed
                // line, starting at the row's y.
                AddText(page, 19, 170, new string[] {"1. Реализация (передача на территории", 
"Российской Федерации для собственных нужд)", 
"товаров (работ, услуг), передача",
"имущественных прав по соответствующим",
"ставкам налога, а также суммы, связанные с",
"расчетами по оплате налогооблагаемых",
"товаров (работ, услуг), всего"} , Params.LessTextStyle);
                // Each row prints its code, tax base, rate and tax amount; the cell tables sit 6
                // points above the text (158 against 164) so the text lines up inside the boxes.
                AddText(page, x2, 164, "010", Params.LessTextStyle);
                // Values are read by a dotted property path into the Файл tree and passed as
                // strings into 12-cell tables.
                AddFormTable(ref page, Params.TableParams, 264, 158, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалТов18.НалБаза"));
                AddText(page, x3, 164, "18%", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 158, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалТов18.СумНал"));

                AddText(page, 238, 195, "020", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 188, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалТов10.НалБаза"));
                AddText(page, 519, 195, "10%", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 188, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалТов10.СумНал"));

                AddText(page, 238, 225, "030", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 218, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалТов118.НалБаза"));
                AddText(page, 508, 225, "18/118", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 218, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалТов118.СумНал"));

                AddText(page, 238, 255, "040", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, 248, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалТов110.НалБаза"));
                AddText(page, 508, 255, "10/110", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, 248, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалТов110.СумНал"));

                // Row 2 starts 30 points below the last rate row: 255 + 30 = 285.
                y = 255 + 30;
                AddText(page, x1, y, new string[] {"2. Реализация по истечении срока, указанного",
"в абзаце 3 подпункта 1.1 пункта 1 статьи 151",
"Налогового кодекса Российской Федерации,",
"товаров, в отношении которых при",
"таможенном декларировании был исчислен",
 "налог в соответствии с абзацем 1 подпункта",
"1.1 пункта 1 статьи 151 Налогового кодекса",
"Российской Федерации"} , Params.LessTextStyle);
                // The code 041 line sits 10 points lower than its description, at 295, so its
                // boxes are drawn at 295 − 6 = 289.
                y = y + 10;
                AddText(page, x2, y, "041", Params.LessTextStyle);
                // From here on, every table is drawn at y − 6 to keep the same 6-point offset as
                // the literal rows above.
                AddFormTable(ref page, Params.TableParams, x5, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалСрок1511_118.НалБаза"));
                AddText(page, x4, y, "18/118", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, x6, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалСрок1511_118.СумНал"));

                y = y + 30;
                AddText(page, x2, y, "042", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, x5, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалСрок1511_110.НалБаза"));
                AddText(page, x4, y, "10/110", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, x6, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалСрок1511_110.СумНал"));

                // Codes 050 and 070 print no rate text; only the base and amount boxes are filled.
                y = y + 60;
                AddText(page, x1, y, new string[] {"3. Реализация предприятия в целом как",
"имущественного комплекса"}, Params.LessTextStyle);
                AddText(page, x2, y, "050", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, x5, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалПредИК.НалБаза"));
                AddFormTable(ref page, Params.TableParams, x6, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.РеалПредИК.СумНал"));

                y = y + 40;
                AddText(page, x1, y, new string[] {"4. Выполнение строительно-монтажных работ",
"для собственного потребления"}, Params.LessTextStyle);
                AddText(page, x2, y, "060", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.ВыпСМРСоб.НалБаза"));
                AddText(page, 519, y, "18%", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.ВыпСМРСоб.СумНал"));

                y = y + 40;
                AddText(page, x1, y, new string[] {"5. Суммы полученной оплаты, частичной", 
"оплаты в счет предстоящих поставок товаров", 
"(выполнения работ, оказания услуг), передачи",
"имущественных прав"}, Params.LessTextStyle);
                AddText(page, x2, y, "070", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.ОплПредПост.НалБаза"));
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.ОплПредПост.СумНал"));

                y = y + 60;
                AddText(page, x1, y, new string[] {"6. Суммы налога, подлежащие", "восстановлению, всего"}, Params.LessTextStyle);
                AddText(page, x2, y, "080", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНалВс"));

                y = y + 30;
                AddText(page, x1, y, "в том числе:", Params.LessTextStyle);

                y = y + 20;
                // Sub-items are indented 7 points to the right of the main descriptions.
                AddText(page, x1 + 7, y, new string[] {"6.1. суммы налога, подлежащие",
"восстановлению в соответствии с",
"подпунктом 3 пункта 3 статьи 170 Налогового",
"кодекса Российской Федерации"}, Params.LessTextStyle);
                AddText(page, x2, y, "090", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНал17033"));

                y = y + 60;
                AddText(page, x1 + 7, y, new string[] {"6.2. суммы налога, подлежащие",
"восстановлению при совершении операций,",
"облагаемых по налоговой ставке 0 процентов"}, Params.LessTextStyle);

                AddText(page, x2, y, "100", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНалОперСт0"));

                y = y + 60;
                AddText(page, x1, y, new string[] {"7. Корректировка реализации товаров (работ,", 
"услуг), передачи имущественных прав по",
"соответствующим ставкам налога, на",
"основании пункта 6 статьи 105.3 Налогового",
"кодекса Российской Федерации"}, Params.LessTextStyle);
                AddText(page, x2, y, "105", Params.LessTextStyle);

                // Codes 105 to 108 repeat the four rate variants of codes 010 to 040, each 30
                // points apart, reading the КорРеалТов* nodes instead of РеалТов*.
                AddFormTable(ref page, Params.TableParams, 264, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.КорРеалТов18.НалБаза"));
                AddText(page, 519, y, "18%", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.КорРеалТов18.СумНал"));

                y = y + 30;
                AddText(page, x2, y, "106", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.КорРеалТов10.НалБаза"));
                AddText(page, 519, y, "10%", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.КорРеалТов10.СумНал"));

                y = y + 30;
                AddText(page, x2, y, "107", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.КорРеалТов118.НалБаза"));
                AddText(page, 508, y, "18/118", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.КорРеалТов118.СумНал"));

                y = y + 30;
                AddText(page, x2, y, "108", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.КорРеалТов110.НалБаза"));
                AddText(page, 508, y, "10/110", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.КорРеалТов110.СумНал"));

                y = y + 45;
                AddText(page, x1, y, new string[] {"8. Корректировка реализации предприятия в",
"целом как имущественного комплекса, на",
"основании пункта 6 статьи 105.3 Налогового",
"кодекса Российской Федерации"}, Params.LessTextStyle);
                AddText(page, x2, y, "109", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.КорРеалПредИК.НалБаза"));
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.КорРеалПредИК.СумНал"));

                y = y + 60;
                AddText(page, x1, y, new string[] {"9. Уплата сумм налога, исчисленных при", 
"таможенном декларировании товаров в",
"случаях, предусмотренных абзацем 3",
"подпункта 1.1 пункта 1 статьи 151 Налогового",
"кодекса Российской Федерации"}, Params.LessTextStyle);
                AddText(page, x2, y, "110", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.УплДеклар1511.НалБаза"));
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.УплДеклар1511.СумНал"));

                y = y + 70;
                AddText(page, x1, y, new string[] {"10. Уплата сумм налога, исчисленных при", 
"таможенном декларировании товаров в случаях,",
"предусмотренных пунктом 6 статьи 173",
"Налогового кодекса Российской Федерации"}, Params.LessTextStyle);
                AddText(page, x2, y, "115", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 264, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.УплДеклар1736.НалБаза"));
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.УплДеклар1736.СумНал"));

                // The code 118 total is printed as read from НалВосстОбщ; no sum over the rows
                // above is computed here.
                y = y + 60;
                AddText(page, x1, y, new string[] {"11. Общая сумма налога, исчисленная с учетом",
"восстановленных сумм налога (сумма величин",
"графы 5 строк 010 - 080, 105 - 109)"}, Params.LessTextStyle);
                AddText(page, x2, y, "118", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалОб.НалВосстОбщ"));
                // The finished page is reported through Progress, and the section it returns
                // replaces PdfSection, so the next AddPage goes to whatever section Progress hands
                // back.
                PdfSection = Progress(PdfSection, 0);
                //Section3_1
                page = PdfSection.AddPage();
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;
                canvas = page.AddCanvas();
                canvas.Pen = Params.LinePen;
                //-------------Static text CONST----------------
                AddImage(page, Params.Images["s3p1_505"], 60, 18, 88, true);
                AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                // Reuses the INN and KPP resolved for the first page instead of reading the
                // taxpayer data again.
                AddFormTable(ref page, Params.TableParams, 245, 18, 12, INN);
                AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 245, 48, 9, KPP);
                AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                // This page has three columns (description, code, amount), with headings at y =
                // 110 and column numbers 12 points below them.
                y = 110;
                AddText(page, 211, y, "Налоговые вычеты", Params.ItalicTextStyle7);
                AddText(page, 254, y + 12, "1", Params.ItalicTextStyle7);
                AddText(page, 494, y, "Код строки", Params.ItalicTextStyle7);
                AddText(page, 517, y + 12, "2", Params.ItalicTextStyle7);
                AddText(page, 610, y, "Сумма налога в рублях", Params.ItalicTextStyle7);
                AddText(page, 659, y + 12, "3", Params.ItalicTextStyle7);

                y = y + 45;
                AddText(page, x1, y, new string[] {"12. Сумма налога, предъявленная налогоплательщику при приобретении товаров (работ, услуг),",
"имущественных прав на территории Российской Федерации, подлежащая вычету в соответствии с",
"пунктами 2, 4, 13 статьи 171 Налогового кодекса Российской Федерации, а также сумма налога,",
"подлежащая вычету в соответствии с пунктом 5 статьи 171 Налогового кодекса Российской Федерации"}, Params.LessTextStyle);
                // On this page the code column is at x = 513 rather than x2, because the
                // descriptions run across the whole width.
                AddText(page, 513, y, "120", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалВыч.НалПредНППриоб"));

                y = y + 50;
                AddText(page, x1, y, "в том числе:", Params.LessTextStyle);

                y = y + 20;
                AddText(page, x1 + 7, y, new string[] {"предъявленная подрядными организациями (застройщиками, техническими заказчиками) по",
"выполненным работам при проведении капитального строительства"}, Params.LessTextStyle);
                AddText(page, 513, y, "125", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалВыч.НалПредНПКапСтр"));

                y = y + 50;
                AddText(page, x1, y, new string[] {"13. Сумма налога, предъявленная налогоплательщику - покупателю при перечислении суммы оплаты,",
"частичной оплаты в счет предстоящих поставок товаров (выполнения работ, оказания услуг), передачи",
"имущественных прав, подлежащая вычету у покупателя"}, Params.LessTextStyle);
                AddText(page, 513, y, "130", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалВыч.НалПредНППок"));

                y = y + 50;
                AddText(page, x1, y, new string[] {"14. Сумма налога, исчисленная при выполнении строительно-монтажных работ для собственного",
"потребления, подлежащая вычету"}, Params.LessTextStyle);
                AddText(page, 513, y, "140", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалВыч.НалИсчСМР"));

                y = y + 40;
                AddText(page, x1, y, new string[] {"15. Сумма налога, уплаченная налогоплательщиком таможенным органам при ввозе товаров на",
"территорию Российской Федерации и иные территории, находящиеся под её юрисдикцией, в таможенных",
"процедурах выпуска для внутреннего потребления, переработки для внутреннего потребления,",
"временного ввоза и переработки вне таможенной территории"}, Params.LessTextStyle);
                AddText(page, 513, y, "150", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалВыч.НалУплТамож"));

                y = y + 70;
                AddText(page, x1, y, new string[] {"16. Cумма налога, уплаченная налогоплательщиком налоговым органам при ввозе товаров на территорию",
"Российской Федерации и иные территории, находящиеся под её юрисдикцией, с территории государств -",
"членов Евразийского экономического союза"}, Params.LessTextStyle);
                AddText(page, 513, y, "160", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалВыч.НалУплНОТовТС"));

                y = y + 60;
                AddText(page, x1, y, new string[] {"17. Сумма налога, исчисленная продавцом с сумм оплаты, частичной оплаты, подлежащая вычету у",
"продавца с даты отгрузки соответствующих товаров (выполнения работ, оказания услуг)"}, Params.LessTextStyle);
                AddText(page, 513, y, "170", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалВыч.НалИсчПрод"));

                y = y + 50;
                AddText(page, x1, y, new string[] {"18. Сумма налога, уплаченная в бюджет налогоплательщиком в качестве покупателя – налогового агента,",
"подлежащая вычету"}, Params.LessTextStyle);
                AddText(page, 513, y, "180", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалВыч.НалУплПокНА"));

                y = y + 50;
                AddText(page, x1, y, new string[] {"19. Сумма налога, подлежащая вычету в соответствии с пунктом 14 статьи 171 Налогового кодекса",
"Российской Федерации"}, Params.LessTextStyle);
                AddText(page, 513, y, "185", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалВыч.НалВыч17114"));

                y = y + 50;
                // The code 190 total is printed from НалВычОбщ as stored; it is not summed from
                // codes 120 to 185 here.
                AddText(page, x1, y, new string[] {"20. Общая сумма налога, подлежащая вычету (сумма величин, указанных в строках 120 - 185)"}, Params.LessTextStyle);
                AddText(page, 513, y, "190", Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.СумНалВыч.НалВычОбщ"));

                y = y + 50;
                // НалПУ164 is one signed value that is split across codes 200 and 210. A null
                // value becomes an empty string so the StartsWith and Substring calls below do not
                // throw.
                string nalPU164 = Helper.GetPropValue<string>(nds, @"Документ.НДС.СумУпл164.НалПУ164");
                nalPU164 = nalPU164 ?? string.Empty;
                AddText(page, x1, y, new string[] {"21. Итого сумма налога, подлежащая уплате в бюджет по разделу 3 (разность величин строк 118, 190 >= 0)"}, Params.LessTextStyle);
                AddText(page, 513, y, "200", Params.LessTextStyle);
                // Code 200 shows the value only when it does not start with "-". Example: "2300"
                // is printed here and code 210 stays empty.
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, nalPU164.StartsWith("-") ? string.Empty : nalPU164);

                y = y + 50;
                AddText(page, x1, y, new string[] {"22. Итого сумма налога, исчисленная к возмещению по разделу 3 (разность величин строк 118, 190 < 0)"}, Params.LessTextStyle);
                AddText(page, 513, y, "210", Params.LessTextStyle);
                // Code 210 shows a negative value without its sign. Example: "-1500" leaves code
                // 200 empty and prints "1500" here.
                AddFormTable(ref page, Params.TableParams, 547, y - 6, 12, nalPU164.StartsWith("-") ? nalPU164.Substring(1) : string.Empty);

                // Reports the second page through Progress, as done for the first.
                PdfSection = Progress(PdfSection, 0);
                return true;
            }
            catch (Exception ex)
            { throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 1: ", ex)); }
        }
        /// <summary>
        /// Draws one appendix 1 page for a single fixed-asset entry. A null node gives a page with
        /// the labels and empty boxes for the yearly rows; the fields read through
        /// Helper.GetPropValue receive whatever it returns for a null source. The yearly table has
        /// exactly ten rows, so entries in СведНалГод past the tenth are not printed.
        /// </summary>
        private bool ProcSection2(Файл nds, ФайлДокументНДССумУпл164СумВосУпл node)
        {
            try
            {
                // Each call adds exactly one page, which is why CountPages adds one page per
                // СумВосУпл entry.
                var page = PdfSection.AddPage();
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;
                var canvas = page.AddCanvas();
                canvas.Pen = Params.LinePen;
                AddImage(page, Params.Images["s3p2_505"], 60, 18, 88, true);
                AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                // Same INN and KPP lookup as in ProcSection01, repeated here because each appendix
                // page reads the taxpayer data itself.
                string INN = string.Empty, KPP = string.Empty;
                if (nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (item != null)
                        INN = item.ИННФЛ;
                    else
                    {
                        var item1 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (item1 != null)
                        { INN = item1.ИННЮЛ; KPP = item1.КПП; }
                    }
                }
                AddFormTable(ref page, Params.TableParams, 245, 18, 12, INN);
                AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 245, 48, 9, KPP);
                AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                // Marks the page as appendix 1, right-aligned by position above the centred title.
                AddText(page, 534, 92, "Приложение 1 к разделу 3 декларации", Params.NormalTextStyle);
                AddText(page, 0, 118, new string[] { "Сумма налога, подлежащая восстановлению и уплате в бюджет за истекший календарный год и предыдущие", "календарные годы" }, Params.LessTitleTextStyle, TextAlignment.Center);
                AddText(page, 19, 171, new string[] { "Наименование объекта", "основного средства", "(код строки 010)" }, Params.LessTextStyle8);
                // The asset name goes into a 33-cell table at (150, 169), to the right of the
                // three-line label for code 010.
                var temp = Helper.GetPropValue<string>(node, "НаимООС");
                AddFormTable(ref page, Params.TableParams, 150, 169, 33, temp, false, 3);
                // Vertical trace of this page: code 020 at 275, 030 at 325, 040 at 375, 050 at
                // 425, 060 at 475, the code 070 label at 525, table headings at 555 and the first
                // yearly row at 655.
                var y = 275;
                AddText(page, 19, y, "Код операции по объекту основного средства (код строки 020)", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 642, y - 6, 7, Helper.GetPropValue<string>(node, "КодОпООС"));
                y = y + 50;
                // The date string is split on '.' into day, month and year parts for 2-, 2- and
                // 4-cell boxes; a null value becomes an empty array so that all three boxes stay
                // blank.
                var dataVvod = Helper.GetPropValue<string>(node, "ДатаВводООС") == null ? new string[0] : Helper.GetPropValue<string>(node, "ДатаВводООС").Split(new[] { '.' });
                AddText(page, 19, y, new string[] { "Дата ввода объекта основного средства в эксплуатацию для исчисления амортизации",
"(код строки 030)" }, Params.NormalTextStyle);
                // Each part is indexed only after checking the array length. Example: a value with
                // no dot yields one part, so only the first box is filled and the other two stay
                // empty.
                AddFormTable(ref page, Params.TableParams, 585, y - 6, 2, !dataVvod.Any() ? string.Empty : dataVvod[0] ?? string.Empty);
                // The dots between the date boxes are static text placed in the gaps between the
                // tables.
                AddText(page, 631, y, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 642, y - 6, 2, dataVvod.Count() <= 1 ? string.Empty : dataVvod[1] ?? string.Empty);
                AddText(page, 687, y, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 698, y - 6, 4, dataVvod.Count() <= 2 ? string.Empty : dataVvod[2] ?? string.Empty);

                // The depreciation start date for code 040 is split and laid out exactly like the
                // code 030 date above.
                var dataAmOtch = Helper.GetPropValue<string>(node, "ДатаНачАмОтч") == null ? new string[0] : Helper.GetPropValue<string>(node, "ДатаНачАмОтч").Split(new[] { '.' });
                y = y + 50;
                AddText(page, 19, y, new string[] {"Дата начала начисления амортизационных отчислений по объекту основного средства",
"(код строки 040)"}, Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 585, y - 6, 2, !dataAmOtch.Any() ? string.Empty : dataAmOtch[0] ?? string.Empty);
                AddText(page, 631, y, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 642, y - 6, 2, dataAmOtch.Count() <= 1 ? string.Empty : dataAmOtch[1] ?? string.Empty);
                AddText(page, 687, y, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 698, y - 6, 4, dataAmOtch.Count() <= 2 ? string.Empty : dataAmOtch[2] ?? string.Empty);

                // Codes 050 and 060 are plain amounts in 10-cell tables, read from the node by
                // property name.
                y = y + 50;
                AddText(page, 19, y, new string[] {"Стоимость объекта основного средства на дату ввода объекта в эксплуатацию без учета налога",
"(код строки 050)"}, Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 585, y - 6, 10, Helper.GetPropValue<string>(node, "СтВводООС"));

                y = y + 50;
                AddText(page, 19, y, "Сумма налога, принятая к вычету по объекту основного средства (код строки 060)", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 585, y - 6, 10, Helper.GetPropValue<string>(node, "НалВычООС"));

                y = y + 50;
                AddText(page, 39, y, "(код строки 070)", Params.NormalTextStyle);

                // The column headings of the code 070 table are placed line by line with hand-set
                // x offsets to centre each line over its column; the column numbers sit at y + 61.
                y = y + 30;
                AddText(page, 42, y, "За истекший", Params.ItalicTextStyle);
                AddText(page, 32, y + 13, "календарный год", Params.ItalicTextStyle);
                AddText(page, 42, y + 25, "(предыдущие", Params.ItalicTextStyle);
                AddText(page, 27, y + 37, "календарные годы)", Params.ItalicTextStyle);
                AddText(page, 74, y + 61, "1", Params.ItalicTextStyle7);
                AddText(page, 149, y, "Дата начала использования объекта", Params.ItalicTextStyle);
                AddText(page, 171, y + 13, "основного средства для операций,", Params.ItalicTextStyle);
                AddText(page, 159, y + 25, "указанных в пункте 2 статьи 170", Params.ItalicTextStyle);
                AddText(page, 165, y + 37, "Налогового кодекса Российской", Params.ItalicTextStyle);
                AddText(page, 218, y + 49, "Федерации", Params.ItalicTextStyle);
                AddText(page, 243, y + 61, "2", Params.ItalicTextStyle);

                AddText(page, 359, y, "Доля отгруженных товаров (работ,", Params.ItalicTextStyle);
                AddText(page, 371, y + 13, "услуг), имущественных прав, не", Params.ItalicTextStyle);
                AddText(page, 377, y + 25, "облагаемых налогом, в общей", Params.ItalicTextStyle);
                AddText(page, 389, y + 37, "стоимости отгрузки (%)", Params.ItalicTextStyle);
                AddText(page, 451, y + 61, "3", Params.ItalicTextStyle);

                AddText(page, 592, y, "Сумма налога, подлежащая", Params.ItalicTextStyle);
                AddText(page, 560, y + 13, "восстановлению и уплате в бюджет за", Params.ItalicTextStyle);
                AddText(page, 555, y + 25, "календарный год (истекшие календарные", Params.ItalicTextStyle);
                AddText(page, 624, y + 37, "годы) в рублях", Params.ItalicTextStyle);
                AddText(page, 658, y + 61, "4", Params.ItalicTextStyle);

                // The first yearly row is drawn 100 points below the headings, at 655.
                y = y + 100;
                // Always ten rows, 35 points apart, from 655 to 970; rows without an entry are
                // drawn as empty boxes.
                for (int i = 0; i < 10; i++)
                {
                    // Reporting year in 4 cells; empty when the node, its СведНалГод array or the
                    // i-th entry is missing.
                    AddFormTable(ref page, Params.TableParams, 37, y + i * 35, 4, node == null ? string.Empty : node.СведНалГод == null ? string.Empty : node.СведНалГод.Count() > i ? node.СведНалГод[i].ГодОтч : string.Empty);
                    string[] SvNaIsp = null;
                    // SvNaIsp stays null unless the i-th entry exists and has a ДатаИсп170; the
                    // split then feeds day, month and year boxes guarded the same way as the dates
                    // above.
                    if (node != null && node.СведНалГод != null && node.СведНалГод.Count() > i && node.СведНалГод[i].ДатаИсп170 != null)
                        SvNaIsp = node.СведНалГод[i].ДатаИсп170.Split(new[] { '.' });
                    AddFormTable(ref page, Params.TableParams, 150, y + i * 35, 2, SvNaIsp == null ? string.Empty : !SvNaIsp.Any() ? string.Empty : SvNaIsp[0] ?? string.Empty);
                    AddText(page, 196, y + 4 + i * 35, ".", Params.TitleTextStyle);
                    AddFormTable(ref page, Params.TableParams, 207, y + i * 35, 2, SvNaIsp == null ? string.Empty : SvNaIsp.Count() <= 1 ? string.Empty : SvNaIsp[1] ?? string.Empty);
                    AddText(page, 253, y + 4 + i * 35, ".", Params.TitleTextStyle);
                    AddFormTable(ref page, Params.TableParams, 264, y + i * 35, 4, SvNaIsp == null ? string.Empty : SvNaIsp.Count() <= 2 ? string.Empty : SvNaIsp[2] ?? string.Empty);

                    // The share ДоляНеОбл is split on '.' into a whole part for a 3-cell table and
                    // a fractional part for a 1-cell table. Example: "45.5" gives "45" and "5",
                    // while "100" gives "100" and an empty fraction box.
                    string[] DoliaNeOb = null;
                    if (node != null && node.СведНалГод != null && node.СведНалГод.Count() > i && node.СведНалГод[i].ДоляНеОбл != null)
                        DoliaNeOb = node.СведНалГод[i].ДоляНеОбл.Split(new[] { '.' });
                    AddFormTable(ref page, Params.TableParams, 404, y + i * 35, 3, DoliaNeOb == null ? string.Empty : !DoliaNeOb.Any() ? string.Empty : DoliaNeOb[0] ?? string.Empty);
                    AddText(page, 468, y + 4 + i * 35, ".", Params.TitleTextStyle);
                    AddFormTable(ref page, Params.TableParams, 479, y + i * 35, 1, DoliaNeOb == null ? string.Empty : DoliaNeOb.Count() <= 1 ? string.Empty : DoliaNeOb[1] ?? string.Empty);
                    // Tax to restore for that year, in a 10-cell table.
                    AddFormTable(ref page, Params.TableParams, 566, y + i * 35, 10, node == null ? string.Empty : node.СведНалГод == null ? string.Empty : node.СведНалГод.Count() > i ? node.СведНалГод[i].НалГод : string.Empty);
                }

                // Reports this appendix page through Progress, as each section page does.
                PdfSection = Progress(PdfSection, 0);
                return true;
            }
            catch (Exception ex)
            { throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 2: ", ex)); }
        }
        /// <summary>
        /// Draws appendix 2 pages with 23 rows per page, one row per element of the array (KPP of
        /// the subdivision, tax computed, tax deducted). A null array is replaced by one newly
        /// constructed element, so a single page is still drawn. The page count equals the element
        /// count divided by 23, rounded up, matching CountPages.
        /// </summary>
        private bool ProcSection3(Файл nds, ФайлДокументНДССумУпл164СведНалГодИ[] node)
        {
            try
            {
                // The single constructed element makes the loop below run once, producing one page
                // whose first row comes from that element.
                if (node == null)
                    node = new[] { new ФайлДокументНДССумУпл164СведНалГодИ() };
                // j is both the page loop counter and the row index: the inner loop advances it
                // once per row, so each page starts at the first element not yet printed.
                for (int j = 0; j < node.Count(); j++)
                {
                    // A new page is added at the start of each block of 23 elements.
                    var page = PdfSection.AddPage();
                    page.Height = Params.PageHeight;
                    page.Width = Params.PageWidth;
                    var canvas = page.AddCanvas();
                    canvas.Pen = Params.LinePen;
                    AddImage(page, Params.Images["s3p3_505"], 60, 18, 88, true);
                    AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                    // The INN and KPP are looked up again on every page, the same way as in the
                    // other methods.
                    string INN = string.Empty, KPP = string.Empty;
                    if (nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (item != null)
                            INN = item.ИННФЛ;
                        else
                        {
                            var item1 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (item1 != null)
                            { INN = item1.ИННЮЛ; KPP = item1.КПП; }
                        }
                    }
                    AddFormTable(ref page, Params.TableParams, 245, 18, 12, INN);
                    AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 245, 48, 9, KPP);
                    AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                    // Marks the page as appendix 2; its four-line centred title follows.
                    AddText(page, 534, 103, "Приложение 2 к разделу 3 декларации", Params.NormalTextStyle);
                    AddText(page, 0, 129, new string[] { "Расчет суммы налога, подлежащей уплате по операциям по реализации товаров (работ, услуг), передаче", "имущественных прав, и суммы налога, подлежащей вычету, иностранной организацией, осуществляющей", "предпринимательскую деятельность на территории Российской Федерации через свои подразделения", "(представительства, отделения)" }, Params.LessTitleTextStyle, TextAlignment.Center);

                    AddText(page, 47, 212, "КПП подразделений иностранной", Params.ItalicTextStyle);
                    AddText(page, 40, 226, "организации, состоящей на учете в", Params.ItalicTextStyle);
                    AddText(page, 24, 238, "налоговых органах Российской Федерации", Params.ItalicTextStyle);
                    AddText(page, 130, 248, "1", Params.ItalicTextStyle7);

                    AddText(page, 271, 212, "Сумма налога, исчисленная по операциям,", Params.ItalicTextStyle);
                    AddText(page, 283, 226, "подлежащим налогообложению (руб.)", Params.ItalicTextStyle);
                    AddText(page, 375, 248, "2", Params.ItalicTextStyle);

                    AddText(page, 559, 212, "Сумма налоговых вычетов (руб.)", Params.ItalicTextStyle);
                    AddText(page, 640, 248, "3", Params.ItalicTextStyle);

                    // 23 rows per page, 33 points apart, starting at y = 269, so the last row sits
                    // at 269 + 22 × 33 = 995.
                    for (int i = 0; i < 23; i++)
                    {
                        // Rows past the end of the array are drawn with empty boxes, because
                        // node.Count() > j is false once j has passed the last element.
                        AddFormTable(ref page, Params.TableParams, 37, 269 + (i * 33), 9, node.Count() > j ? node[j].КППИнУч : string.Empty);
                        AddFormTable(ref page, Params.TableParams, 264, 269 + (i * 33), 12, node.Count() > j ? node[j].СумНалИсч : string.Empty);
                        AddFormTable(ref page, Params.TableParams, 528, 269 + (i * 33), 12, node.Count() > j ? node[j].СумНалВыч : string.Empty);
                        // Moves to the next element for the next row. Example with 30 elements:
                        // the first page prints 0 to 22 and leaves j at 23.
                        j++;
                    }
                    // Undoes the last step because the outer loop adds 1 again. With 30 elements:
                    // 23 − 1 = 22, the outer j++ gives 23, and the second page prints 23 to 29
                    // with 16 empty rows; j then ends at 46, which stops the loop after 2 pages.
                    j--;
                    // Each appendix page is reported through Progress before the next block
                    // starts.
                    PdfSection = Progress(PdfSection, 0);
                }
                // Reached after all blocks are drawn; any exception is rethrown with the appendix
                // 2 message prefix.
                return true;
            }
            catch (Exception ex)
            { throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 3: ", ex)); }
        }
    }
}
