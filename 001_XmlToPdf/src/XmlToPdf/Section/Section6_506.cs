/*
 * Draws section 6 of the return: sales at a zero rate whose documentation is not yet confirmed.
 * Drawing takes two passes over the same parsed `Файл`. CountPages adds this section's page count
 * to the shared `Params.TotalPages`. MakePdf then hands the `НалНеПодтв0` node to ProcSection,
 * which draws that many pages into `PdfSection`. Both passes derive the count the same way, so the
 * two calculations must stay identical, or the running total will not match the pages actually
 * drawn.
 */
using System;
using System.Linq;
using System.IO;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Graphics;
using NDS_1_506;
using System.Xml.Serialization;
using XmlToPdf.Helpers;
using System.Globalization;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Form renderer for section 6. Its page geometry, styles, images and counters come from the
    /// `Params` object inherited from SectionBase.
    /// </summary>
    public class Section6_506 : SectionBase
    {
        #region Конструктор
        /// <summary>
        /// Passes every argument to SectionBase unchanged. `progress` is the callback ProcSection
        /// calls after each page, and `section` is optional.
        /// </summary>
        public Section6_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        { }
        #endregion

        #region Первый проход. Подсчет страниц
        /// <summary>
        /// First pass: adds this section's page count to `Params.TotalPages` without drawing
        /// anything. It always returns true, and `terminate` is never read here.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // есть ли пустые страницы для печати, или не является ли раздел пустым
                if (Params.BlankPages || !IsBlankSection())
                {
                    // One page is the floor, used when the section node is absent.
                    int pageCount = 1;
                    int kol_page_izm = 0;
                    int kol_page_vozvr = 0;
                    int kol_page_oper = 0;
                    // Any missing level of the document path leaves the default of one page.
                    if (nds.Документ != null && nds.Документ.НДС != null
                        && nds.Документ.НДС.НалНеПодтв0 != null)
                    {
                        if (nds.Документ.НДС.НалНеПодтв0.КорНалВозврТов != null)
                            kol_page_vozvr = nds.Документ.НДС.НалНеПодтв0.КорНалВозврТов.Count();
                        if (nds.Документ.НДС.НалНеПодтв0.КорНалИзмЦен != null)
                            kol_page_izm = nds.Документ.НДС.НалНеПодтв0.КорНалИзмЦен.Count();
                        if (nds.Документ.НДС.НалНеПодтв0.СумОпер6 != null)
                            kol_page_oper = (int)Math.Ceiling(nds.Документ.НДС.НалНеПодтв0.СумОпер6.Count() / 2.0);
                        // The section needs the largest of the three counts, because every page
                        // carries one goods-return record, one price-change record and two
                        // operation blocks. Example: 2 returns, 1 price change and 5 operations
                        // give max(2, 1, 3) = 3 pages.
                        pageCount = kol_page_izm > kol_page_vozvr ? kol_page_izm : kol_page_vozvr;
                        pageCount = kol_page_oper > pageCount ? kol_page_oper : pageCount;
                    }
                    // Guards against an empty collection, where Count() is 0 and all three counts
                    // are zero.
                    if (pageCount < 1)
                        pageCount = 1;
                    // Counts only when blank pages are requested or the section is not blank;
                    // otherwise the total is left unchanged.
                    Params.TotalPages += pageCount;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Wraps any failure with a section-specific prefix via Helper.ProcException, so
                // the caller sees which section failed.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 6: ", ex));
            }
        }
        #endregion

        #region Второй проход. Вывод страниц в PDF файл
        /// <summary>
        /// Second pass: draws the pages, or returns false at once when the run has been cancelled
        /// through `terminate`.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            // если операция прервана, выйти
            if (terminate)
                return false;
            // If the section node cannot be reached, ProcSection gets nulls and draws a single
            // page with empty boxes but with the taxpayer identifiers and page number still filled
            // in.
            if (nds.Документ != null && nds.Документ.НДС != null
                && nds.Документ.НДС.НалНеПодтв0 != null)
                ProcSection(nds, nds.Документ.НДС.НалНеПодтв0.СумОпер6, nds.Документ.НДС.НалНеПодтв0);
            else
                ProcSection(nds, null, null);
            return true;
        }
        #endregion

        #region Процедура обработки раздела
        private bool ProcSection(Файл nds, ФайлДокументНДСНалНеПодтв0СумОпер6[] node, ФайлДокументНДСНалНеПодтв0 rootNode)
        {
            try
            {
                // Same page-count rule as CountPages; the two must stay in step.
                int pageCount = 1;
                int kol_page_izm = 0;
                int kol_page_vozvr = 0;
                int kol_page_oper = 0;
                if (rootNode != null)
                {
                    if (rootNode.КорНалВозврТов != null)
                        kol_page_vozvr = rootNode.КорНалВозврТов.Count();
                    if (rootNode.КорНалИзмЦен != null)
                        kol_page_izm = rootNode.КорНалИзмЦен.Count();
                    if (node != null)
                        kol_page_oper = (int)Math.Ceiling(node.Count() / 2.0);
                    pageCount = kol_page_izm > kol_page_vozvr ? kol_page_izm : kol_page_vozvr;
                    pageCount = kol_page_oper > pageCount ? kol_page_oper : pageCount;
                }
                if (pageCount < 1)
                    pageCount = 1;
                // Index into `node`, declared outside the page loop so that it carries on across
                // pages: page j draws entries 2j and 2j+1.
                int ii = 0;
                for (int j = 0; j < pageCount; j++)
                {
                    // Each iteration creates a fresh page sized from `Params`. The canvas pen is
                    // set before any drawing so that all lines use `Params.LinePen`.
                    ISectionPage page = PdfSection.AddPage();
                    page.Height = Params.PageHeight;
                    page.Width = Params.PageWidth;
                    IGraphics pageContent = page.AddCanvas(0, 0);
                    pageContent.Pen = Params.LinePen;

                    //стр 1
                    //шт-код
                    AddBarcodeWithBlackSquares(page, Params.Images["s6p0_506"], 20, 18);
                    //инн
                    AddText(page, 229, 23, "ИНН", Params.NormalTextStyle);
                    string INN = string.Empty;
                    string KPP = string.Empty;
                    // The taxpayer block holds either an individual or an organisation.
                    // Individuals get only the INN and leave the KPP empty; organisations get
                    // both. With any other content, both stay empty.
                    if (nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        ФайлДокументСвНПНПФЛ fizTip = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (fizTip != null)
                            INN = fizTip.ИННФЛ;
                        else
                        {
                            ФайлДокументСвНПНПЮЛ urTip = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (urTip != null)
                            {
                                INN = urTip.ИННЮЛ;
                                KPP = urTip.КПП;
                            }
                        }
                    }
                    // Twelve boxes hold an individual's INN; the `ФайлДокументСвНПНПЮЛ` INN fills
                    // fewer of them.
                    AddFormTable(ref page, Params.TableParams, 265, 18, 12, INN);
                    //кпп
                    AddText(page, 229, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 265, 48, 9, KPP);
                    //стр
                    AddText(page, 440, 53, "Стр.", Params.NormalTextStyle);
                    // The page number is padded to three digits for the three boxes; page 7 prints
                    // as "007".
                    AddFormTable(ref page, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));
                    //заголовок
                    AddText(page, 0, 107, new string[] { "Раздел 6. Расчет суммы налога по операциям по реализации товаров (работ, услуг), обоснованность", "применения налоговой ставки 0 процентов по которым документально не подтверждена" },
                        Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);
                    // Superscript markers ("1" here, "2" further down) point to the two footnotes
                    // printed at the bottom of the page.
                    AddText(page, 694, 122, "1", Params.BoldTextStyle6);
                    //показатели поля
                    AddText(page, 236, 145, "Показатели", Params.LessTextStyle8);
                    AddText(page, 253, 161, "1", Params.LessTextStyle8);
                    AddText(page, 493, 145, "Код строки", Params.LessTextStyle8);
                    AddText(page, 517, 161, "2", Params.LessTextStyle8);
                    AddText(page, 590, 145, "Значения показателей", Params.LessTextStyle8);
                    AddText(page, 658, 161, "3", Params.LessTextStyle8);
                    string НалБаза2, КорИсч16423_2, КорИсч16423Ув, 
                        КорИсч16423Ум, КорНалБазаУв, КорНалБазаУм, СумНал164Ит, НалВычНеПодИт, НалВосст, 
                        НалИсчислИт_Плюс, НалИсчислИт_Минус, КодОпер2, КодОпер3;
                    // Every field starts empty, so boxes for a record that does not exist on this
                    // page are still drawn, just blank.
                    НалБаза2 = КорИсч16423_2 = КорИсч16423Ув = 
                        КорИсч16423Ум = КорНалБазаУв = КорНалБазаУм = СумНал164Ит = НалВычНеПодИт = НалВосст = 
                        НалИсчислИт_Плюс = НалИсчислИт_Минус = КодОпер2 = КодОпер3 = string.Empty;
                    if (rootNode != null)
                    {
                        if (rootNode.КорНалВозврТов != null && rootNode.КорНалВозврТов.Count() > j)
                        {
                            КодОпер2 = rootNode.КорНалВозврТов[j].КодОпер;
                            НалБаза2 = rootNode.КорНалВозврТов[j].НалБаза;
                            КорИсч16423_2 = rootNode.КорНалВозврТов[j].КорИсч16423;
                            НалВосст = rootNode.КорНалВозврТов[j].НалВосст;

                        }
                        if (rootNode.КорНалИзмЦен != null && rootNode.КорНалИзмЦен.Count() > j)
                        {
                            КодОпер3 = rootNode.КорНалИзмЦен[j].КодОпер;
                            КорНалБазаУв = rootNode.КорНалИзмЦен[j].КорНалБазаУв;
                            КорИсч16423Ув = rootNode.КорНалИзмЦен[j].КорИсч16423Ув;
                            КорНалБазаУм = rootNode.КорНалИзмЦен[j].КорНалБазаУм;
                            КорИсч16423Ум = rootNode.КорНалИзмЦен[j].КорИсч16423Ум;
                        }
                    }
                    if (j == 0)
                    {
                        СумНал164Ит = Helper.GetPropValue<string>(rootNode, "СумНал164Ит");
                        НалВычНеПодИт = Helper.GetPropValue<string>(rootNode, "НалВычНеПодИт");
                        string НалИсчислИт_P = Helper.GetPropValue<string>(rootNode, "НалИсчислИт");
                        // A missing total becomes an empty string, so StartsWith and Substring
                        // below never see null.
                        НалИсчислИт_P = НалИсчислИт_P ?? string.Empty;
                        НалИсчислИт_Плюс = НалИсчислИт_P.StartsWith("-") ? string.Empty : НалИсчислИт_P;
                        НалИсчислИт_Минус = НалИсчислИт_P.StartsWith("-") ? НалИсчислИт_P.Substring(1) : string.Empty;
                    }

                    // 1
                    AddText(page, 19, 497, new string[] { "Итого суммы налога, исчисленные по налоговым ставкам, предусмотренным", "пунктами 2, 3 статьи 164 Налогового кодекса Российской Федерации" }, Params.NormalTextStyle);
                    AddText(page, 510, 505, "050", Params.NormalTextStyle);
                    AddText(page, 410, 511, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams,547, 495, 12, СумНал164Ит);
                    //2
                    AddText(page, 19, 537, new string[] { "Итого сумма налоговых вычетов по операциям по реализации товаров (работ,", "услуг), обоснованность применения налоговой ставки 0 процентов по которым", "документально не подтверждена" }, Params.NormalTextStyle);
                    AddText(page, 510, 541, "060", Params.NormalTextStyle);
                    AddText(page, 209, 564, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 535, 12, НалВычНеПодИт);
                    //3
                    AddText(page, 19, 595, new string[] { "Код операции" }, Params.NormalTextStyle);
                    AddText(page, 510, 595, "070", Params.NormalTextStyle);
                    // Operation codes get seven boxes; amounts get twelve.
                    AddFormTable(ref page, Params.TableParams, 547, 589, 7, КодОпер2);
                    //4
                    AddText(page, 19, 630, new string[] { "Налоговая база" }, Params.NormalTextStyle);
                    AddText(page, 510, 630, "080", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 624, 12, НалБаза2);
                    //5
                    AddText(page, 19, 658, new string[] { "Корректировка сумм налога, ранее исчисленных по налоговым ставкам,", "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской", "Федерации" }, Params.NormalTextStyle);
                    AddText(page, 510, 662, "090", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 657, 12, КорИсч16423_2);
                    //6
                    AddText(page, 19, 717, new string[] { "Сумма налога, ранее принятая к вычету и подлежащая восстановлению" }, Params.NormalTextStyle);
                    AddText(page, 510, 717, "100", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 711, 12, НалВосст);
                    //7
                    AddText(page, 19, 750, new string[] { "Код операции" }, Params.NormalTextStyle);
                    AddText(page, 510, 750, "110", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 744, 7, КодОпер3);
                    //8
                    AddText(page, 19, 780, new string[] { "Сумма, на которую корректируется налоговая база при увеличении цены", "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle);
                    AddText(page, 510, 784, "120", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 778, 12, КорНалБазаУв);
                    //9
                    AddText(page, 19, 820, new string[] { "Корректировка сумм налога, ранее исчисленных по налоговым ставкам,", "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской", "Федерации" }, Params.NormalTextStyle);
                    AddText(page, 510, 824, "130", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 818, 12, КорИсч16423Ув);
                    //10
                    AddText(page, 19, 873, new string[] { "Сумма, на которую корректируется налоговая база при уменьшении цены", "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle);
                    AddText(page, 510, 880, "140", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 871, 12, КорНалБазаУм);
                    //11
                    AddText(page, 19, 920, new string[] { "Корректировка сумм налога, ранее исчисленных по налоговым ставкам,", "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской", "Федерации" }, Params.NormalTextStyle);
                    AddText(page, 510, 924, "150", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 919, 12, КорИсч16423Ум);
                    //12
                    AddText(page, 19, 979, new string[] { "Итого сумма налога, исчисленная к уплате в бюджет по разделу 6" }, Params.NormalTextStyle);
                    AddText(page, 510, 979, "160", Params.NormalTextStyle);
                    AddText(page, 395, 978, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 973, 12, НалИсчислИт_Плюс);
                    //13
                    AddText(page, 19, 1013, new string[] { "Итого сумма налога, исчисленная к возмещению по разделу 6" }, Params.NormalTextStyle);
                    AddText(page, 510, 1013, "170", Params.NormalTextStyle);
                    AddText(page, 373, 1012, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 1007, 12, НалИсчислИт_Минус);

                    // стр2
                    int i = 0;
                    // The loop runs while `ii` is below 2(j+1), so each page draws exactly two
                    // blocks. Example: on page j = 1, `ii` is 2 then 3, `i` is 0 then 1, and the
                    // code lines sit at y = 185 and 343.
                    for (; ii < (j + 1) * 2; ii++)
                    {
                        //9
                        AddText(page, 19, 185 + i * 158, new string[] { "Код операции" }, Params.NormalTextStyle);
                        AddText(page, 510, 185 + i * 158, "010", Params.NormalTextStyle);
                        // Blocks past the end of `node` are still drawn, with empty boxes, so the
                        // last page of an odd count shows one filled block and one blank block.
                        AddFormTable(ref page, Params.TableParams, 547, 179 + i * 158, 7, node == null ? string.Empty : node.Count() > ii
                            ? Helper.GetPropValue<string>(node[ii], "КодОпер") : string.Empty);
                        //9
                        AddText(page, 19, 219 + i * 158, new string[] { "Налоговая база" }, Params.NormalTextStyle);
                        AddText(page, 510, 219 + i * 158, "020", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 213 + i * 158, 12, node == null ? string.Empty : node.Count() > ii
                            ? Helper.GetPropValue<string>(node[ii], "НалБаза") : string.Empty);
                        //10
                        AddText(page, 19, 249 + i * 158, new string[] { "Суммы налога, исчисленные по налоговым ставкам, предусмотренным пунктами",
                            "2, 3 статьи 164 Налогового кодекса Российской Федерации" }, Params.NormalTextStyle);
                        AddText(page, 510, 256 + i * 158, "030", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 247 + i * 158, 12, node == null ? string.Empty : node.Count() > ii
                            ? Helper.GetPropValue<string>(node[ii], "СумНал164") : string.Empty);
                        //11
                        AddText(page, 19, 284 + i * 158, new string[] { "Сумма налоговых вычетов по операциям по реализации товаров (работ, услуг),", "обоснованность применения налоговой ставки 0 процентов по которым",
                            "документально не подтверждена" }, Params.NormalTextStyle);
                        AddText(page, 510, 291 + i * 158, "040", Params.NormalTextStyle);
                        // Fields are read by property name through Helper.GetPropValue rather than
                        // typed access. A renamed schema property would therefore not fail at
                        // compile time.
                        AddFormTable(ref page, Params.TableParams, 547, 286 + i * 158, 12, node == null ? string.Empty : node.Count() > ii
                            ? Helper.GetPropValue<string>(node[ii], "НалВычНеПод") : string.Empty);
                        // переход на следующий блок на стр2
                        i++;
                    }

                    // сноска
                    AddText(page, 58, 1078, "1", Params.LessTextStyle6);
                    AddText(page, 65, 1080, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
                    AddText(page, 58, 1092, "2", Params.LessTextStyle6);
                    AddText(page, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    // чёрные квадраты внизу
                    AddBlackSquaresAtBottom(page);

                    // прогресс обработки
                    PdfSection = Progress(PdfSection, 0);
                }
                // Reached only when every page was drawn; any failure leaves through the catch
                // below instead.
                return true;
            }
            catch (Exception ex)
            {
                // Wraps any drawing failure with the section-6 prefix, in the same way as the
                // counting pass.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 6: ", ex));
            }
        }
        #endregion

    }
}
