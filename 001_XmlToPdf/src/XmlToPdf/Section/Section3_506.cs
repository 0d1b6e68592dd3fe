/*
 * Draws section 3 of the VAT return as PDF pages and counts how many pages the section will need.
 * MakePdf runs three steps in a fixed order. First come the two main pages with taxable operations
 * and deductions. Then annex 1 prints one page for each fixed-asset entry in СумВосУпл, and annex
 * 2 prints one page for every 23 branch rows in СумВычИн. Every page is added to the shared
 * PdfSection, gets the same header of barcode, ИНН, КПП and page number, and is then passed to
 * Progress, whose returned section replaces PdfSection. CountPages uses the same per-entry and
 * per-23-rows arithmetic to add this section's pages to Params.TotalPages.
 */
using Infragistics.Documents.Reports.Report;
using System.Linq;
using System.IO;
using System.Globalization;
using System;
using XmlToPdf.Helpers;
using System.Xml.Serialization;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Graphics.Filled;
using NDS_1_506;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Renderer for form section 3. The drawing helpers it calls (AddText, AddFormTable and the
    /// barcode and corner-square helpers) are not defined here. The same goes for PdfSection,
    /// Params, Progress and IsBlankSection: they come from SectionBase.
    /// </summary>
    public class Section3_506 : SectionBase
    {
        /// <summary>
        /// Passes every argument unchanged to SectionBase and adds no fields of its own, so all
        /// state this class uses lives in the base.
        /// </summary>
        public Section3_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null) : base(inputStream, globalParams, progress, section){}

        /// <summary>
        /// Adds this section's page count to Params.TotalPages. Example: 2 fixed-asset entries and
        /// 30 branch rows add 2 + 2 + ceil(30 / 23) = 6 pages. The terminate flag is not read here.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // When BlankPages is off and IsBlankSection reports true, the total is left
                // unchanged.
                if (Params.BlankPages || !IsBlankSection())
                {
                    // The two main pages drawn by ProcSection01 are always counted once the
                    // condition above holds.
                    Params.TotalPages++; //p1
                    Params.TotalPages++; //p2

                    // Annex 1 takes one page per fixed-asset entry. When the list is null, MakePdf
                    // still draws one blank annex 1 page, so one page is counted for it.
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВосУпл != null && nds.Документ.НДС.СумУпл164.СумВосУпл.Any())
                        Params.TotalPages += nds.Документ.НДС.СумУпл164.СумВосУпл.Count(); 
                    else Params.TotalPages++;

                    // Annex 2 holds 23 branch rows per page, so the count is divided by 23.0 in
                    // floating point and rounded up. 23 rows give 1 page, 24 give ceil(1.04) = 2,
                    // 46 give 2 and 47 give 3. The 23 must match the row loop in ProcSection3; a
                    // null list again counts the one blank page.
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВычИн != null && nds.Документ.НДС.СумУпл164.СумВычИн.Any())
                        Params.TotalPages += (int) Math.Ceiling(nds.Документ.НДС.СумУпл164.СумВычИн.Count()/23.0);
                    else Params.TotalPages++;
                    //--------------------------
                }
                // Returns true whether or not any pages were added; failures surface only as
                // exceptions.
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new Exception. Its message is built by
                // Helper.ProcException from the Russian section prefix and the caught exception,
                // so the caller can tell which section failed.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 3: ", ex));
            }
        }
        /// <summary>
        /// Draws the main pages, then annex 1, then annex 2, in the same order CountPages counts
        /// them. The long null chains guard each level of the deserialized tree, since Документ,
        /// НДС or СумУпл164 can each be null here.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            // terminate is only read in this class, never set. The checks stop drawing between the
            // three steps, not inside them. Pages already added stay in PdfSection when false is
            // returned.
            if (terminate) return false;
            ProcSection01(nds);

            if (terminate) return false;
            // Each fixed-asset entry gets its own annex 1 page. A null or empty list calls
            // ProcSection2 once with a null node, so the annex is printed at least once with empty
            // fields.
            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВосУпл != null && nds.Документ.НДС.СумУпл164.СумВосУпл.Any())
                foreach (ФайлДокументНДССумУпл164СумВосУпл d in nds.Документ.НДС.СумУпл164.СумВосУпл) ProcSection2(nds, d);
            else ProcSection2(nds, null);

            if (terminate) return false;
            // The whole branch array goes to ProcSection3, which splits it into pages of 23 rows.
            // Null makes it draw a single empty annex 2 page.
            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУпл164 != null && nds.Документ.НДС.СумУпл164.СумВычИн != null && nds.Документ.НДС.СумУпл164.СумВычИн.Any())
                ProcSection3(nds, nds.Документ.НДС.СумУпл164.СумВычИн);
            else ProcSection3(nds, null);

            return true;
        }

        #region Процедуры
        /// <summary>
        /// Draws the two fixed pages of section 3. Page one lists taxable operations with tax base,
        /// rate and tax sum in rows 010 to 118. Page two lists deductions in rows 120 to 190 and
        /// the result rows 200 and 210. Each value is read from the root Файл by a dotted property
        /// path given as a string. A renamed property in the serialized classes is therefore not
        /// caught when compiling. ИНН and КПП are worked out once and reused on both pages.
        /// </summary>
        private bool ProcSection01(Файл nds)
        {
            try
            {
                // The new page is appended to PdfSection and sized from Params before drawing. All
                // later coordinates are absolute offsets on that page size.
                ISectionPage page = PdfSection.AddPage();
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;

                // A canvas at the page origin is created with the shared line pen, the same setup
                // every page in this class uses.
                var g = page.AddCanvas(0.0f, 0.0f);
                g.Pen = Params.LinePen;

                //Штрих-код
                AddBarcodeWithBlackSquares(page, Params.Images["s3p0_506"]);

                //ИНН
                AddText(page, 229, 23, "ИНН", Params.NormalTextStyle);
                // ИНН and КПП start empty, so a missing taxpayer block prints empty boxes instead
                // of failing.
                string inn = string.Empty;
                string kpp = string.Empty;
                if (nds.Документ != null && nds.Документ.СвНП != null)
                {
                    // СвНП.Item holds either an individual (ФЛ), which carries only ИНН, or an
                    // organisation (ЮЛ), which carries ИНН and КПП. The type is tested with
                    // as-casts, and any other type leaves both values empty.
                    ФайлДокументСвНПНПФЛ self1 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (self1 != null)
                    {
                        inn = self1.ИННФЛ;
                    }
                    else
                    {
                        ФайлДокументСвНПНПЮЛ self2 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (self2 != null)
                        {
                            inn = self2.ИННЮЛ;
                            kpp = self2.КПП;
                        }
                    }
                }
                // ИНН gets 12 boxes and КПП 9. These header coordinates are repeated on every page
                // of the section, annexes included.
                AddFormTable(ref page, Params.TableParams, 265, 18, 12, inn);

                //КПП
                AddText(page, 229, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 265, 48, 9, kpp);

                //Страница №   
                AddText(page, 440, 53, "Стр.", Params.NormalTextStyle);          
                // The page number is Params.PageNumber written as three zero-padded digits in the
                // invariant culture, so 7 becomes "007" and 42 becomes "042". Every page reads it
                // again here, so numbering from page to page depends only on how Params.PageNumber
                // changes between pages.
                AddFormTable(ref page, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));
                //---------------------------

                AddText(page, 0, 99, new string[] { "Раздел 3. Расчет суммы налога, подлежащей уплате в бюджет по операциям, облагаемым по налоговым", "ставкам, предусмотренным пунктами 1 - 4 статьи 164 Налогового кодекса Российской Федерации" }, Params.LessTitleTextStyle, TextAlignment.Center);
                // Column captions and their column numbers 1 to 5 sit at fixed positions above the
                // boxes drawn below.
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

                // координаты      
                int xt = 170; //начало первой строки
                // Despite its x prefix, xt is the running vertical position of the current row,
                // while x0 to x5 are horizontal columns. Each row's text is drawn at its y, and
                // its boxes at y - 6 so the box tops sit a little above the text.
                int x0 = 19; //левая колонка начала строки
                int x1 = 238; //середина столбца для левой колонки
                int x3_r = 519; //правая колонка для ставки раскр.
                int x3 = 508; //центр столбца для ставки
                int x4 = 264; //обе входные колонки суммы
                int x5 = 547; //обе входные колонки суммы выходные
                
                AddText(page, x0, 160, new string[] { "1. Реализация (передача на территории", "Российской Федерации для собственных нужд)", "товаров (работ, услуг), передача", "имущественных прав по соответствующим", "ставкам налога, а также суммы, связанные с", "расчетами по оплате налогооблагаемых", "товаров (работ, услуг), всего" }, Params.LessTextStyle);

                // Rows 010 to 040 use literal y values. Each row draws its code at x1, the tax
                // base at x4 and the tax sum at x5, 12 boxes each. Percentage rates start at x3_r,
                // and the longer fraction rates such as 20/120 start 11 further left at x3.
                AddText(page, x1, 164, "010", Params.LessTextStyle); //010
                AddFormTable(ref page, Params.TableParams, x4, 158, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов20.НалБаза"));
                AddText(page, x3_r, 164, "20%", Params.LessTextStyle); //20%
                AddFormTable(ref page, Params.TableParams, x5, 158, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов20.СумНал"));

                AddText(page, x1, 195, "020", Params.LessTextStyle); //020
                AddFormTable(ref page, Params.TableParams, x4, 188, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов10.НалБаза"));
                AddText(page, x3_r, 195, "10%", Params.LessTextStyle); //10%
                AddFormTable(ref page, Params.TableParams, x5, 188, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов10.СумНал"));

                AddText(page, x1, 225, "030", Params.LessTextStyle); //030

                AddFormTable(ref page, Params.TableParams, x4, 218, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов120.НалБаза"));
                AddText(page, x3, 225, "20/120", Params.LessTextStyle); //20/120
                AddFormTable(ref page, Params.TableParams, x5, 218, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов120.СумНал"));
                
                AddText(page, x1, 255, "040", Params.LessTextStyle); //040
                AddFormTable(ref page, Params.TableParams, x4, 248, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов110.НалБаза"));
                AddText(page, x3, 255, "10/110", Params.LessTextStyle); //10/110
                AddFormTable(ref page, Params.TableParams, x5, 248, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов110.СумНал"));
                
                // xt is set back to row 040's y before stepping down 30, so row 041 lands at 285
                // with its boxes at 279. Every later row is placed relative to the row before it,
                // so moving one row shifts all rows below.
                xt = 255;
                xt += 30;
                AddText(page, x1, xt, "041", Params.LessTextStyle); //041
                AddFormTable(ref page, Params.TableParams, x4, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов18.НалБаза"));
                AddText(page, x3_r, xt, "18%", Params.LessTextStyle); //18%
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов18.СумНал"));
                
                xt += 30;
                AddText(page, x1, xt, "042", Params.LessTextStyle); //042
                AddFormTable(ref page, Params.TableParams, x4, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов118.НалБаза"));
                AddText(page, x3, xt, "18/118", Params.LessTextStyle); //18/118
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов118.СумНал"));
              
                // The multi-line "в том числе" block starts only 10 below row 042. Rows 043 and
                // 044 are then placed 20 and a further 45 below it, beside the 1.1 and 1.2
                // captions inside that block.
                xt += 10;
                AddText(page, x0, xt, new string[] { "в том числе:", "1.1. реализация товаров (работ, услуг) в", "соответствии с пунктом 7 статьи 164", "Налогового кодекса Российской Федерации", "", "1.2. реализация организаций розничной", "торговли товаров с оформлением документа", "(чека) для компенсации суммы налога" }, Params.LessTextStyle);

                xt += 20;
                AddText(page, x1, xt, "043", Params.LessTextStyle); //043
                // Rows 043 and 044 print no rate text, only tax base and tax sum.
                AddFormTable(ref page, Params.TableParams, x4, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов7164.НалБаза"));
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТов7164.СумНал"));

                xt += 45;
                AddText(page, x1, xt, "044", Params.LessTextStyle); //044
                AddFormTable(ref page, Params.TableParams, x4, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТовРознЧек.НалБаза"));
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалТовРознЧек.СумНал"));

                xt += 30;
                AddText(page, x0, xt, new string[] { "2. Реализация по истечении срока, указанного", "в абзаце 3 подпункта 1.1 пункта 1 статьи 151", "Налогового кодекса Российской Федерации,", "товаров, в отношении которых при", "таможенном декларировании был исчислен", "налог в соответствии с абзацем 1 подпункта", "1.1 пункта 1 статьи 151 Налогового кодекса", "Российской Федерации" }, Params.LessTextStyle);
                // For this long caption, the code and boxes sit 15 below where the caption starts,
                // so they line up with a later line of the text rather than the first.
                xt += 15;
                AddText(page, x1, xt, "045", Params.LessTextStyle); //045
                AddFormTable(ref page, Params.TableParams, x4, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалСрок1511_20.НалБаза"));
                AddText(page, x3_r, xt, "20%", Params.LessTextStyle); //20%
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалСрок1511_20.СумНал"));

                xt += 40;
                AddText(page, x1, xt, "046", Params.LessTextStyle); //046
                AddFormTable(ref page, Params.TableParams, x4, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалСрок1511_10.НалБаза"));
                AddText(page, x3_r, xt, "10%", Params.LessTextStyle); //10%
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалСрок1511_10.СумНал"));

                xt += 40;
                // From row 050 on, the caption and its code share the same y.
                AddText(page, x0, xt, new string[] { "3. Реализация предприятия в целом как", "имущественного комплекса" }, Params.LessTextStyle);
                AddText(page, x1, xt, "050", Params.LessTextStyle); //050
                AddFormTable(ref page, Params.TableParams, x4, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалПредИК.НалБаза"));
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.РеалПредИК.СумНал"));

                xt += 40;
                AddText(page, x0, xt, new string[] { "4. Выполнение строительно-монтажных работ", "для собственного потребления" }, Params.LessTextStyle);
                AddText(page, x1, xt, "060", Params.LessTextStyle); //060
                AddFormTable(ref page, Params.TableParams, x4, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ВыпСМРСоб.НалБаза"));
                AddText(page, x3_r, xt, "20%", Params.LessTextStyle); //20%
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ВыпСМРСоб.СумНал"));

                xt += 40;
                AddText(page, x0, xt, new string[] { "5. Суммы полученной оплаты, частичной", "оплаты в счет предстоящих поставок товаров", "(выполнения работ, оказания услуг), передачи", "имущественных прав" }, Params.LessTextStyle);
                AddText(page, x1, xt, "070", Params.LessTextStyle); //070
                AddFormTable(ref page, Params.TableParams, x4, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ОплПредПост.НалБаза"));
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.ОплПредПост.СумНал"));

                xt += 50;
                AddText(page, x0, xt, new string[] { "6. Суммы налога, подлежащие", "восстановлению, всего" }, Params.LessTextStyle);
                AddText(page, x1, xt, "080", Params.LessTextStyle); //080
                // Rows 080, 090, 100, 110, 115 and 118 fill only the tax sum column at x5, leaving
                // the tax base column empty.
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНалВс"));

                xt += 30;
                AddText(page, x0, xt, "в том числе:", Params.LessTextStyle);

                xt += 20;
                // Sub-items 6.1 and 6.2 are indented 7 to the right of the other captions.
                AddText(page, x0+7, xt, new string[] { "6.1. суммы налога, подлежащие", "восстановлению в соответствии с", "подпунктом 3 пункта 3 статьи 170 Налогового", "кодекса Российской Федерации" }, Params.LessTextStyle);
                xt += 10;
                AddText(page, x1, xt, "090", Params.LessTextStyle); //090
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНал17033"));

                xt += 40;
                AddText(page, x0+7, xt, new string[] { "6.2. суммы налога, подлежащие", "восстановлению при совершении операций,", "облагаемых по налоговой ставке 0 процентов" }, Params.LessTextStyle);
                xt += 10;
                AddText(page, x1, xt, "100", Params.LessTextStyle); //100
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.СумНалВосст.СумНалОперСт0"));
                
                xt += 30;
                AddText(page, x0, xt, new string[] { "7. Корректировка реализации товаров (работ,", "услуг), передачи имущественных прав на", "основании пункта 6 статьи 105.3 Налогового", "кодекса Российской Федерации" }, Params.LessTextStyle);
                xt += 15;
                AddText(page, x1, xt, "105", Params.LessTextStyle); //105
                AddFormTable(ref page, Params.TableParams, x4, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов.НалБаза"));
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалТов.СумНал"));

                xt += 45;
                AddText(page, x0, xt, new string[] { "8. Корректировка реализации предприятия в", "целом как имущественного комплекса, на", "основании пункта 6 статьи 105.3 Налогового", "кодекса Российской Федерации" }, Params.LessTextStyle);
                xt += 10;
                AddText(page, x1, xt, "109", Params.LessTextStyle); //109
                AddFormTable(ref page, Params.TableParams, x4, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалПредИК.НалБаза"));
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.КорРеалПредИК.СумНал"));

                xt += 50;
                AddText(page, x0, xt, new string[] { "9. Уплата сумм налога, исчисленных при", "таможенном декларировании товаров в", "случаях, предусмотренных абзацем 3", "подпункта 1.1 пункта 1 статьи 151 Налогового", "кодекса Российской Федерации" }, Params.LessTextStyle);
                xt += 15;
                AddText(page, x1, xt, "110", Params.LessTextStyle); //110
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.УплДеклар1511"));

                xt += 55;
                AddText(page, x0, xt, new string[] { "10. Уплата сумм налога, исчисленных при", "таможенном декларировании товаров в случаях,", "предусмотренных пунктом 6 статьи 173", "Налогового кодекса Российской Федерации" }, Params.LessTextStyle);
                xt += 15;
                AddText(page, x1, xt, "115", Params.LessTextStyle); //115
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.УплДеклар1736"));

                xt += 45;
                AddText(page, x0, xt, new string[] { "11. Общая сумма налога, исчисленная с учетом", "восстановленных сумм налога (сумма величин", "графы 5 строк 010 - 080, 105 - 115)" }, Params.LessTextStyle);
                AddText(page, x1, xt, "118", Params.LessTextStyle); //118
                // Row 118 prints НалВосстОбщ as given in the XML. Nothing here adds up the rows
                // named in its caption.
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалОб.НалВосстОбщ"));
                //---------------------------

                AddBlackSquaresAtBottom(page);
                // Page one is finished with the corner squares and handed to Progress. The section
                // Progress returns replaces PdfSection, so the next AddPage goes to that section.
                PdfSection = Progress(PdfSection, 0);

                //Вторая страница раздела
                page = PdfSection.AddPage();
                // Page two reuses the page and canvas variables. It repeats the header with the
                // ИНН and КПП found for page one, under its own barcode image.
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;

                g = page.AddCanvas(0.0f, 0.0f);
                g.Pen = Params.LinePen;

                //Штрих-код
                AddBarcodeWithBlackSquares(page, Params.Images["s3p1_506"]);

                //ИНН
                AddText(page, 229, 23, "ИНН", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 265, 18, 12, inn);

                //КПП
                AddText(page, 229, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 265, 48, 9, kpp);

                //Страница №
                AddText(page, 440, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));
                //---------------------------

                xt = 110;
                // xt restarts at 110 for page two's captions. The x0 and x5 columns from page one
                // are reused, while row codes move to x = 513.
                AddText(page, 211, xt, "Налоговые вычеты", Params.ItalicTextStyle7);
                AddText(page, 254, xt + 12, "1", Params.ItalicTextStyle7);

                AddText(page, 494, xt, "Код строки", Params.ItalicTextStyle7);
                AddText(page, 517, xt + 12, "2", Params.ItalicTextStyle7);

                AddText(page, 610, xt, "Сумма налога в рублях", Params.ItalicTextStyle7);
                AddText(page, 659, xt + 12, "3", Params.ItalicTextStyle7);

                xt += 45;
                AddText(page, x0, xt, new string[] { "12. Сумма налога, предъявленная налогоплательщику при приобретении товаров (работ, услуг),", "имущественных прав на территории Российской Федерации, подлежащая вычету в соответствии с", "пунктами 2, 2.1, 4, 13 статьи 171 Налогового кодекса Российской Федерации, а также сумма налога,", "подлежащая вычету в соответствии с пунктом 5 статьи 171 Налогового кодекса Российской Федерации" }, Params.LessTextStyle);
                xt += 15;
                AddText(page, 513, xt, "120", Params.LessTextStyle); //120
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалПредНППриоб"));

                xt += 35;
                AddText(page, x0, xt, "в том числе:", Params.LessTextStyle);

                xt += 20;
                AddText(page, x0 + 7, xt, new string[] { "предъявленная подрядными организациями (застройщиками, техническими заказчиками) по", "выполненным работам при проведении капитального строительства" }, Params.LessTextStyle);
                AddText(page, 513, xt, "125", Params.LessTextStyle); //125
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалПредНПКапСтр"));

                xt += 50;
                AddText(page, x0, xt, new string[] { "13. Сумма налога, предъявленная налогоплательщику - покупателю при перечислении суммы оплаты,", "частичной оплаты в счет предстоящих поставок товаров (выполнения работ, оказания услуг), передачи", "имущественных прав, подлежащая вычету у покупателя" }, Params.LessTextStyle);
                AddText(page, 513, xt, "130", Params.LessTextStyle); //130
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалПредНППок"));

                xt += 50;
                AddText(page, x0, xt, new string[] { "14. Сумма налога, исчисленная налогоплательщиком - организацией розничной торговли по товарам,", "реализованным с оформлением документа (чека) для компенсации налога, подлежащая вычету" }, Params.LessTextStyle);
                AddText(page, 513, xt, "135", Params.LessTextStyle); //135
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалИсчРозн"));

                xt += 40;
                AddText(page, x0, xt, new string[] { "15. Сумма налога, исчисленная при выполнении строительно-монтажных работ для собственного", "потребления, подлежащая вычету" }, Params.LessTextStyle);
                AddText(page, 513, xt, "140", Params.LessTextStyle); //140
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалИсчСМР"));

                xt += 40;
                AddText(page, x0, xt, new string[] { "16. Сумма налога, уплаченная налогоплательщиком таможенным органам при ввозе товаров на", "территорию Российской Федерации и иные территории, находящиеся под её юрисдикцией, в таможенных", "процедурах выпуска для внутреннего потребления, переработки для внутреннего потребления,", "временного ввоза и переработки вне таможенной территории" }, Params.LessTextStyle);
                AddText(page, 513, xt, "150", Params.LessTextStyle); //150
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалУплТамож"));

                xt += 70;
                AddText(page, x0, xt, new string[] { "17. Cумма налога, уплаченная налогоплательщиком налоговым органам при ввозе товаров на территорию", "Российской Федерации и иные территории, находящиеся под её юрисдикцией, с территории государств -", "членов Евразийского экономического союза" }, Params.LessTextStyle);
                AddText(page, 513, xt, "160", Params.LessTextStyle); //160
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалУплНОТовТС"));

                xt += 60;
                AddText(page, x0, xt, new string[] { "18. Сумма налога, исчисленная продавцом с сумм оплаты, частичной оплаты, подлежащая вычету у", "продавца с даты отгрузки соответствующих товаров (выполнения работ, оказания услуг)" }, Params.LessTextStyle);
                AddText(page, 513, xt, "170", Params.LessTextStyle); //170
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалИсчПрод"));

                xt += 50;
                AddText(page, x0, xt, new string[] { "19. Сумма налога, уплаченная в бюджет налогоплательщиком в качестве покупателя – налогового агента,", "подлежащая вычету" }, Params.LessTextStyle);
                AddText(page, 513, xt, "180", Params.LessTextStyle); //180
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалУплПокНА"));

                xt += 50;
                AddText(page, x0, xt, new string[] { "20. Сумма налога, подлежащая вычету в соответствии с пунктом 14 статьи 171 Налогового кодекса", "Российской Федерации" }, Params.LessTextStyle);
                AddText(page, 513, xt, "185", Params.LessTextStyle); //185
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалВыч17114"));

                xt += 50;
                AddText(page, x0, xt, new string[] { "21. Общая сумма налога, подлежащая вычету (сумма величин, указанных в строках 120 - 185)" }, Params.LessTextStyle);
                AddText(page, 513, xt, "190", Params.LessTextStyle); //190
                // Row 190 prints НалВычОбщ from the XML; it is not summed from rows 120 to 185.
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.СумНалВыч.НалВычОбщ"));

                xt += 50;
                // НалПУ164 is one signed value for the difference of rows 118 and 190. A null
                // value becomes an empty string, so the StartsWith checks below never run on null.
                string total = Helper.GetPropValue<string>(nds, "Документ.НДС.СумУпл164.НалПУ164");
                total = total ?? string.Empty;
                AddText(page, x0, xt, new string[] { "22. Итого сумма налога, подлежащая уплате в бюджет по разделу 3 (разность величин строк 118, 190 >= 0)" }, Params.LessTextStyle);
                AddText(page, 513, xt, "200", Params.LessTextStyle); //200
                // Row 200 gets the value only when it does not start with a minus sign: "1500"
                // prints 1500 here, and an empty value prints nothing.
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, total.StartsWith("-") ? string.Empty : total);

                xt += 50;
                AddText(page, x0, xt, new string[] { "23. Итого сумма налога, исчисленная к возмещению по разделу 3 (разность величин строк 118, 190 < 0)" }, Params.LessTextStyle);
                AddText(page, 513, xt, "210", Params.LessTextStyle); //210
                // Row 210 gets the value without its leading minus, so "-1500" prints 1500 here
                // and leaves row 200 empty. At most one of the two rows is ever filled.
                AddFormTable(ref page, Params.TableParams, x5, xt - 6, 12, total.StartsWith("-") ? total.Substring(1) : string.Empty);
                //---------------------------

                AddBlackSquaresAtBottom(page);
                // Page two is handed to Progress in the same way as page one.
                PdfSection = Progress(PdfSection, 0);
            }
            catch (Exception ex)
            {
                // Failures anywhere on the two main pages are rewrapped with the section 3 page 1
                // prefix.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 1: ", ex));
            }
            return true;
        }

        /// <summary>
        /// Draws one annex 1 page for a single fixed asset whose tax is restored. node is null when
        /// there are no entries, and every field then prints empty. Asset name, operation code, two
        /// dates, cost and deducted tax come first. After them comes a ten-row grid of yearly
        /// figures from СведНалГод, whose cells test node for null themselves.
        /// </summary>
        private bool ProcSection2(Файл nds, ФайлДокументНДССумУпл164СумВосУпл node)
        {
            try
            {
                //--------------------------

                ISectionPage page = PdfSection.AddPage();
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;

                var g = page.AddCanvas(0.0f, 0.0f);
                g.Pen = Params.LinePen;

                //Штрих-код
                AddBarcodeWithBlackSquares(page, Params.Images["s3p2_506"]);
                //---------------------------

                //ИНН
                AddText(page, 229, 23, "ИНН", Params.NormalTextStyle);
                // ИНН and КПП are worked out again for each annex page, with the same
                // individual-or-organisation rule as the main pages.
                string inn = string.Empty;
                string kpp = string.Empty;
                if (nds.Документ != null && nds.Документ.СвНП != null)
                {
                    ФайлДокументСвНПНПФЛ self1 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (self1 != null)
                    {
                        inn = self1.ИННФЛ;
                    }
                    else
                    {
                        ФайлДокументСвНПНПЮЛ self2 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (self2 != null)
                        {
                            inn = self2.ИННЮЛ;
                            kpp = self2.КПП;
                        }
                    }
                }
                AddFormTable(ref page, Params.TableParams, 265, 18, 12, inn);

                //КПП
                AddText(page, 229, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 265, 48, 9, kpp);

                //Страница №   
                AddText(page, 440, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));
                //---------------------------

                AddText(page, 534, 92, "Приложение 1 к разделу 3 декларации", Params.NormalTextStyle);

                AddText(page, 0, 118, new string[] { "Сумма налога, подлежащая восстановлению и уплате в бюджет за истекший календарный год и предыдущие", "календарные годы" }, Params.LessTitleTextStyle, TextAlignment.Center);
                AddText(page, 19, 171, new string[] { "Наименование объекта", "основного средства", "(код строки 010)" }, Params.LessTextStyle8);
                // The asset name (row 010) comes from НаимООС on node and is drawn into a 33-box
                // table. This is the only call here that passes the rowHeight argument.
                string textTOV = Helper.GetPropValue<string>(node, "НаимООС");
                AddFormTable(ref page, Params.TableParams, 150, 169, 33, textTOV, false, height: 3);
                // From here xt again tracks the vertical position, stepping 50 per row through
                // rows 020 to 060.
                int xt = 275;
                AddText(page, 19, xt, "Код операции по объекту основного средства (код строки 020)", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 642, xt - 6, 7, Helper.GetPropValue<string>(node, "КодОпООС"));
                
                xt += 50;
                // The date is split on '.', so "15.03.2019" fills the 2-box day, 2-box month and
                // 4-box year fields with "15", "03" and "2019". Each part is printed only if the
                // split produced that many pieces. A value without dots lands entirely in the day
                // boxes, and a null date leaves all three empty.
                var data1_1 = Helper.GetPropValue<string>(node, "ДатаВводООС")?.Split('.');
                AddText(page, 19, xt, new string[] { "Дата ввода объекта основного средства в эксплуатацию для исчисления амортизации", "(код строки 030)" }, Params.NormalTextStyle);
                //день           
                AddFormTable(ref page, Params.TableParams, 585, xt - 6, 2, data1_1?.Any() ?? false ? data1_1[0] ?? string.Empty : string.Empty);
                // The dots between day, month and year are drawn even when the date is empty.
                AddText(page, 631, xt, ".", Params.TitleTextStyle);
                //месяц
                AddFormTable(ref page, Params.TableParams, 642, xt - 6, 2, (data1_1?.Count() ?? 0) > 1 ? data1_1[1] ?? string.Empty : string.Empty);
                AddText(page, 687, xt, ".", Params.TitleTextStyle);
                //год
                AddFormTable(ref page, Params.TableParams, 698, xt - 6, 4, (data1_1?.Count() ?? 0) > 2 ? data1_1[2] ?? string.Empty : string.Empty);
                //-------------------------


                var data1_2 = Helper.GetPropValue<string>(node, "ДатаНачАмОтч")?.Split('.');
                // Row 040 uses the same split-and-place scheme as row 030, with the same box
                // positions.
                xt += 50;
                AddText(page, 19, xt, new string[] { "Дата начала начисления амортизационных отчислений по объекту основного средства", "(код строки 040)" }, Params.NormalTextStyle);
                //день    
                AddFormTable(ref page, Params.TableParams, 585, xt - 6, 2, data1_2?.Any() ?? false ? data1_2[0] ?? string.Empty : string.Empty);
                AddText(page, 631, xt, ".", Params.TitleTextStyle);
                //месяц          
                AddFormTable(ref page, Params.TableParams, 642, xt - 6, 2, (data1_2?.Count() ?? 0) > 1 ? data1_2[1] ?? string.Empty : string.Empty);
                AddText(page, 687, xt, ".", Params.TitleTextStyle);
                //год         
                AddFormTable(ref page, Params.TableParams, 698, xt - 6, 4, (data1_2?.Count() ?? 0) > 2 ? data1_2[2] ?? string.Empty : string.Empty);
                //-------------------------

                xt += 50;
                AddText(page, 19, xt, new string[] { "Стоимость объекта основного средства на дату ввода объекта в эксплуатацию без учета налога", "(код строки 050)" }, Params.NormalTextStyle);
                // Cost (row 050) and deducted tax (row 060) each get 10 boxes at x = 585.
                AddFormTable(ref page, Params.TableParams, 585, xt - 6, 10, Helper.GetPropValue<string>(node, "СтВводООС"));

                xt += 50;
                AddText(page, 19, xt, "Сумма налога, принятая к вычету по объекту основного средства (код строки 060)", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 585, xt - 6, 10, Helper.GetPropValue<string>(node, "НалВычООС"));

                xt += 50;
                // Row 070 is the yearly grid. Its column captions are drawn line by line at fixed
                // offsets 12 to 13 apart, with the column numbers 61 below the caption top.
                AddText(page, 39, xt, "(код строки 070)", Params.NormalTextStyle);

                xt += 30;
                AddText(page, 42, xt, "За истекший", Params.ItalicTextStyle);
                AddText(page, 32, xt + 13, "календарный год", Params.ItalicTextStyle);
                AddText(page, 42, xt + 25, "(предыдущие", Params.ItalicTextStyle);
                AddText(page, 27, xt + 37, "календарные годы)", Params.ItalicTextStyle);
                AddText(page, 74, xt + 61, "1", Params.ItalicTextStyle7);

                AddText(page, 149, xt, "Дата начала использования объекта", Params.ItalicTextStyle);
                AddText(page, 171, xt + 13, "основного средства для операций,", Params.ItalicTextStyle);
                AddText(page, 159, xt + 25, "указанных в пункте 2 статьи 170", Params.ItalicTextStyle);
                AddText(page, 165, xt + 37, "Налогового кодекса Российской", Params.ItalicTextStyle);
                AddText(page, 218, xt + 49, "Федерации", Params.ItalicTextStyle);
                AddText(page, 243, xt + 61, "2", Params.ItalicTextStyle);

                AddText(page, 359, xt, "Доля отгруженных товаров (работ,", Params.ItalicTextStyle);
                AddText(page, 371, xt + 13, "услуг), имущественных прав, не", Params.ItalicTextStyle);
                AddText(page, 377, xt + 25, "облагаемых налогом, в общей", Params.ItalicTextStyle);
                AddText(page, 389, xt + 37, "стоимости отгрузки (%)", Params.ItalicTextStyle);
                AddText(page, 451, xt + 61, "3", Params.ItalicTextStyle);

                AddText(page, 592, xt, "Сумма налога, подлежащая", Params.ItalicTextStyle);
                AddText(page, 560, xt + 13, "восстановлению и уплате в бюджет за", Params.ItalicTextStyle);
                AddText(page, 555, xt + 25, "календарный год (истекшие календарные", Params.ItalicTextStyle);
                AddText(page, 624, xt + 37, "годы) в рублях", Params.ItalicTextStyle);
                AddText(page, 658, xt + 61, "4", Params.ItalicTextStyle);

                // The grid's first row starts 100 below the caption top. Rows are 35 apart, so row
                // i sits at xt + 35 * i; for example, the fourth row (i = 3) is at xt + 105.
                xt += 100;

                // Exactly ten rows are drawn. Entries of СведНалГод beyond the tenth are not
                // printed, and rows without an entry print empty boxes. Every cell repeats the
                // null checks on node and СведНалГод, because node is null for a blank annex.
                for (int i = 0; i < 10; i++)
                {
                    // Column 1 shows the reporting year ГодОтч in 4 boxes.
                    AddFormTable(ref page, Params.TableParams, 37, xt + i*35, 4, node == null ? string.Empty : (node.СведНалГод == null ? string.Empty : (node.СведНалГод.Count() > i ? node.СведНалГод[i].ГодОтч : string.Empty)));
                    
                    // Column 2 splits ДатаИсп170 on '.' like the dates above. data3 stays null
                    // when there is no entry or no date, and all three parts then print empty.
                    var data3 = (node != null && node.СведНалГод != null && node.СведНалГод.Count() > i && node.СведНалГод[i].ДатаИсп170 != null) ? node.СведНалГод[i].ДатаИсп170.Split('.') : null;
                    //день
                    AddFormTable(ref page, Params.TableParams, 150, xt + i * 35, 2, data3 != null ? (data3.Any() ? data3[0] ?? string.Empty : string.Empty) : string.Empty); //day
                    // The separator dots sit 4 below the row's box top, the same offset used for
                    // text on this page.
                    AddText(page, 196, xt + 4 + i * 35, ".", Params.TitleTextStyle);
                    //месяц
                    AddFormTable(ref page, Params.TableParams, 207, xt + i * 35, 2, data3 != null ? (data3.Count() > 1 ? data3[1] ?? string.Empty : string.Empty) : string.Empty); //month
                    AddText(page, 253, xt + 4 + i * 35, ".", Params.TitleTextStyle);
                    //год
                    AddFormTable(ref page, Params.TableParams, 264, xt + i * 35, 4, data3 != null ? (data3.Count() > 2 ? data3[2] ?? string.Empty : string.Empty) : string.Empty); //year 
                 
                    // Column 3, the share ДоляНеОбл, is split on '.' into a whole part for 3 boxes
                    // and a fractional part for 1 box, so "12.5" prints 12 and 5. A value without
                    // a dot fills only the whole-part boxes.
                    var data2 = (node != null && node.СведНалГод != null && node.СведНалГод.Count() > i && node.СведНалГод[i].ДоляНеОбл != null) ? node.СведНалГод[i].ДоляНеОбл.Split('.') : null;
                    AddFormTable(ref page, Params.TableParams, 404, xt + i * 35, 3, data2 != null ? (data2.Any() ? data2[0] ?? string.Empty : string.Empty) : string.Empty); //целые
                    AddText(page, 468, xt + 4 + i * 35, ".", Params.TitleTextStyle);
                    AddFormTable(ref page, Params.TableParams, 479, xt + i * 35, 1, data2 != null ? (data2.Count() > 1 ? data2[1] ?? string.Empty : string.Empty) : string.Empty);
                    // Column 4 shows the yearly tax НалГод in 10 boxes.
                    AddFormTable(ref page, Params.TableParams, 566, xt + i * 35, 10, node == null || node.СведНалГод == null ? string.Empty : (node.СведНалГод.Count() > i ? node.СведНалГод[i].НалГод : string.Empty));
                }
                
                AddBlackSquaresAtBottom(page);
                PdfSection = Progress(PdfSection, 0);

                return true;
            }
            catch (Exception ex)
            {
                // Failures on any annex 1 page are rewrapped with the section 3 page 2 prefix.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 2: ", ex));
            }
        }

        /// <summary>
        /// Draws annex 2 pages for the branches of a foreign organisation, 23 rows per page. Each
        /// row holds the branch КПП, the calculated tax and the deductions. Both loops share the
        /// counter i: the outer loop starts a page, and the inner loop moves i forward once per
        /// printed row.
        /// </summary>
        private bool ProcSection3(Файл nds, ФайлДокументНДССумУпл164СведНалГодИ[] node)
        {
            try
            {
                // Null is replaced by a one-element array holding a newly constructed entry. The
                // loop below then runs once and draws one page whose first row shows that entry's
                // unset fields.
                if (node == null) node = new[] {new ФайлДокументНДССумУпл164СведНалГодИ()};
                // The outer loop runs once per page. Its own i++, together with the inner loop's
                // increments and the step back after it, visits each entry exactly once.
                for (int i  = 0; i  < node.Count(); i ++)
                {
                    ISectionPage page = PdfSection.AddPage();

                    page.Height = Params.PageHeight;
                    page.Width = Params.PageWidth;

                    var g = page.AddCanvas(0.0f, 0.0f);
                    g.Pen = Params.LinePen;

                    //Штрих-код
                    AddBarcodeWithBlackSquares(page, Params.Images["s3p3_506"]);
                    //---------------------------

                    //ИНН
                    AddText(page, 229, 23, "ИНН", Params.NormalTextStyle);
                    // ИНН and КПП are worked out again for every annex 2 page.
                    string inn = string.Empty;
                    string kpp = string.Empty;
                    if (nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        ФайлДокументСвНПНПФЛ self1 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (self1 != null)
                        {
                            inn = self1.ИННФЛ;
                        }
                        else
                        {
                            ФайлДокументСвНПНПЮЛ self2 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (self2 != null)
                            {
                                inn = self2.ИННЮЛ;
                                kpp = self2.КПП;
                            }
                        }
                    }
                    // Every AddFormTable call on this page passes the extra false argument, unlike
                    // the main pages and annex 1.
                    AddFormTable(ref page, Params.TableParams, 265, 18, 12, inn, false);

                    //КПП
                    AddText(page, 229, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 265, 48, 9, kpp, false);

                    //Страница №   
                    AddText(page, 440, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture), false);
                    //---------------------------

                    AddText(page, 534, 103, "Приложение № 2 к разделу 3 декларации", Params.NormalTextStyle);



                    AddText(page, 0, 129, new string[] { "Расчет суммы налога, подлежащей уплате по операциям по реализации товаров (работ, услуг), передаче", "имущественных прав, и суммы налога, подлежащей вычету, иностранной организацией, осуществляющей", "предпринимательскую деятельность на территории Российской Федерации через свои подразделения", "(представительства, отделения)" }, Params.LessTitleTextStyle, TextAlignment.Center);

                    // Each caption line adds 3 to its listed y, moving the whole caption block
                    // down while keeping its line spacing.
                    AddText(page, 47, 209+3, "КПП подразделений иностранной", Params.ItalicTextStyle);
                    AddText(page, 40, 223 + 3, "организации, состоящей на учете в", Params.ItalicTextStyle);
                    AddText(page, 24, 235 + 3, "налоговых органах Российской Федерации", Params.ItalicTextStyle);
                    AddText(page, 130, 245 + 3, "1", Params.ItalicTextStyle7);

                    AddText(page, 271, 209 + 3, "Сумма налога, исчисленная по операциям,", Params.ItalicTextStyle);
                    AddText(page, 283, 223 + 3, "подлежащим налогообложению (руб.)", Params.ItalicTextStyle);
                    AddText(page, 375, 245 + 3, "2", Params.ItalicTextStyle);

                    AddText(page, 559, 209 + 3, "Сумма налоговых вычетов (руб.)", Params.ItalicTextStyle);
                    AddText(page, 640, 245 + 3, "3", Params.ItalicTextStyle);

                    // Each page has 23 rows, 33 apart, starting at y = 269, so row j sits at 269 +
                    // 33 * j; the last row (j = 22) is at 995. Once i passes the last entry, the
                    // remaining rows print empty boxes.
                    for (int j = 0; j < 23; j++)
                    {
                        AddFormTable(ref page, Params.TableParams, 37, 269 + j * 33, 9, node.Count() > i ? node[i].КППИнУч : string.Empty, false);
                        AddFormTable(ref page, Params.TableParams, 264, 269 + j * 33, 12, node.Count() > i ? node[i].СумНалИсч : string.Empty, false);
                        AddFormTable(ref page, Params.TableParams, 528, 269 + j * 33, 12, node.Count() > i ? node[i].СумНалВыч : string.Empty, false);
                        // i moves forward per row, so the next row shows the next entry instead of
                        // repeating the page's first one.
                        i++;
                    }
                    // The inner loop leaves i one past this page's last row. Stepping back one
                    // lets the outer i++ land on the next page's first entry. With 30 entries,
                    // page one shows 0 to 22 and ends at i = 23, which steps back to 22, and the
                    // outer ++ gives 23. Page two shows 23 to 29 plus 16 empty rows and ends at
                    // 46, which steps back to 45. The outer ++ then gives 46, which is not below
                    // 30, so two pages are drawn, as CountPages predicts.
                    i--;

                    AddBlackSquaresAtBottom(page);
                    // Each finished annex 2 page is handed to Progress, and its result replaces
                    // PdfSection before the next page is added.
                    PdfSection = Progress(PdfSection, 0);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Failures on any annex 2 page are rewrapped with the section 3 page 3 prefix.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 3 страницы 3: ", ex));
            }
        }
        #endregion
    }
}
