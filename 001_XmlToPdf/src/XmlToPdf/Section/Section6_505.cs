/*
 * Draws section 6 of the VAT declaration, sales at the zero rate that is not documented, as one or
 * more form pages. CountPages runs before MakePdf and adds this section's page count to
 * Params.TotalPages. MakePdf then hands the parsed records to ProcSection, which draws the pages.
 * Both places compute the page count the same way: the larger of the two correction-record counts
 * and half the sales-record count rounded up. Each page carries the INN/KPP header, up to two
 * sales records, one record from each correction list, and the totals block, which is filled only
 * on the first page.
 */
using System;
using System.IO;
using System.Linq;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Graphics;
using XmlToPdf.Helpers;
using System.Globalization;
using System.Drawing;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Gets its stream, shared parameters and progress callback through SectionBase; Params,
    /// PdfSection and Progress used below come from that base.
    /// </summary>
    public class Section6_505 : SectionBase
    {
        /// <summary>
        /// Only forwards its arguments to SectionBase; the optional section may be null.
        /// </summary>
        public Section6_505(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Adds this section's page count to the shared Params.TotalPages and always returns true;
        /// any failure is rethrown as a wrapped exception instead.
        /// </summary>
        public override bool CountPages(NDS_1_505.Файл nds, ref bool terminate)
        {
            try
            {
                // The count is added only when this condition holds; otherwise TotalPages is left
                // unchanged and the method still returns true.
                if (Params.BlankPages || !IsBlankSection())
                {
                    int pagesCount = 1;
                    int corNalVozTovCount = 0;   // Кол-во записей блока КорНалВозврТов
                    int corNalIzmTovCount = 0;   // Кол-во записей блока КорНалИзмЦен
                    int sumOperSixCount = 0;     // Кол-во записей блока СумОпер6

                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалНеПодтв0 != null)
                    {
                        if (nds.Документ.НДС.НалНеПодтв0.КорНалВозврТов != null)
                        {
                            corNalVozTovCount = nds.Документ.НДС.НалНеПодтв0.КорНалВозврТов.Count();
                        }

                        if (nds.Документ.НДС.НалНеПодтв0.КорНалИзмЦен != null)
                        {
                            corNalIzmTovCount = nds.Документ.НДС.НалНеПодтв0.КорНалИзмЦен.Count();
                        }

                        if (nds.Документ.НДС.НалНеПодтв0.СумОпер6 != null)
                        {
                            // Two sales records fit on a page, so the count is halved and rounded
                            // up: 5 records give Math.Ceiling(2.5) = 3 pages.
                            sumOperSixCount = (int)Math.Ceiling(nds.Документ.НДС.НалНеПодтв0.СумОпер6.Count() / 2.0);
                        }

                        // Each correction record takes one page, so the page count is the largest
                        // of the three counts. Example: 2 return records, 4 price-change records
                        // and 5 sales records give max(2, 4, 3) = 4 pages.
                        pagesCount = corNalVozTovCount > corNalIzmTovCount ? corNalVozTovCount : corNalIzmTovCount;
                        pagesCount = sumOperSixCount > pagesCount ? sumOperSixCount : pagesCount;
                    }

                    // All lists absent or empty still yield one page, so the empty form is always
                    // printed.
                    if (pagesCount < 1)
                    {
                        pagesCount = 1;
                    }

                    // This must stay in step with the loop count in ProcSection, which repeats the
                    // same calculation.
                    Params.TotalPages += pagesCount;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new Exception whose message Helper.ProcException
                // builds from this section prefix and the caught exception.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 6: ", ex));
            }
        }

        /// <summary>
        /// Draws the section unless terminate is already set, in which case it returns false and
        /// draws nothing.
        /// </summary>
        public override bool MakePdf(NDS_1_505.Файл nds, ref bool terminate)
        {
            if (terminate)
            { return false; }

            // Each level of the path may be missing in the parsed file; every level is checked
            // before the sales array and its parent are read.
            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалНеПодтв0 != null)
            {
                ProcSection(nds, nds.Документ.НДС.НалНеПодтв0.СумОпер6, nds.Документ.НДС.НалНеПодтв0);
            }
            else
            {
                // With no section data, ProcSection still draws one page with all value cells
                // empty.
                ProcSection(nds, null, null);
            }

            return true;
        }

        /// <summary>
        /// Draws pagesCount pages. The node array holds the sales records printed in rows 010–040,
        /// and rootNode holds the correction lists and totals; either may be null.
        /// </summary>
        private bool ProcSection(NDS_1_505.Файл nds, NDS_1_505.ФайлДокументНДСНалНеПодтв0СумОпер6[] node, NDS_1_505.ФайлДокументНДСНалНеПодтв0 rootNode)
        {
            try
            {
                int pagesCount = 1; // количество страниц
                int corNalVozTovCount = 0;   // Кол-во записей блока КорНалВозврТов
                int corNalIzmTovCount = 0;   // Кол-во записей блока КорНалИзмЦен
                int sumOperSixCount = 0;     // Кол-во записей блока СумОпер6

                // Same page calculation as CountPages, so the number of pages drawn matches the
                // number already added to TotalPages.
                if (rootNode != null)
                {
                    if (rootNode.КорНалВозврТов != null)
                    {
                        corNalVozTovCount = rootNode.КорНалВозврТов.Count();
                    }

                    if (rootNode.КорНалИзмЦен != null)
                    {
                        corNalIzmTovCount = rootNode.КорНалИзмЦен.Count();
                    }

                    if (node != null)
                    {
                        sumOperSixCount = (int)Math.Ceiling(node.Count() / 2.0);
                    }

                    pagesCount = corNalVozTovCount > corNalIzmTovCount ? corNalVozTovCount : corNalIzmTovCount;
                    pagesCount = sumOperSixCount > pagesCount ? sumOperSixCount : pagesCount;
                }

                if (pagesCount < 1)
                {
                    pagesCount = 1;
                }

                // The sales-record index is declared outside the page loop and carries over
                // between pages. Page 0 prints records 0–1, page 1 prints records 2–3, and so on.
                int ind = 0; // индекс для node
                for (int page = 0; page < pagesCount; page++)
                {
                    // Every page gets the size from the shared parameters and a canvas with the
                    // shared line pen before anything is drawn on it.
                    var pdfPage = PdfSection.AddPage();
                    pdfPage.Height = Params.PageHeight;
                    pdfPage.Width = Params.PageWidth;
                    pdfPage.AddCanvas(0.0f, 0.0f).Pen = Params.LinePen;

                    AddImage(pdfPage, Params.Images["s6p0_505"], 60, 18, 88);
                    AddText(pdfPage, 209, 23, "ИНН", Params.NormalTextStyle);

                    // The INN and KPP are looked up again for every page, and both start empty
                    // when the taxpayer block is missing.
                    string inn = string.Empty;
                    string kpp = string.Empty;
                    if (nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        // The taxpayer item is either an individual or an organisation. An
                        // individual supplies only an INN, so the KPP cells stay blank; an
                        // organisation supplies both.
                        var innfl = nds.Документ.СвНП.Item as NDS_1_505.ФайлДокументСвНПНПФЛ;
                        if (innfl != null)
                        {
                            inn = innfl.ИННФЛ;
                        }
                        else
                        {
                            var ul = nds.Документ.СвНП.Item as NDS_1_505.ФайлДокументСвНПНПЮЛ;
                            if (ul != null)
                            {
                                inn = ul.ИННЮЛ;
                                kpp = ul.КПП;
                            }
                        }
                    }
                    // The last number passed with each value looks like its cell count: 12 for the
                    // INN, 9 for the KPP, 3 for the page number.
                    AddFormTable(ref pdfPage, Params.TableParams, 245, 18, 12, inn);

                    AddText(pdfPage, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 245, 48, 9, kpp);

                    AddText(pdfPage, 420, 53, "Стр.", Params.NormalTextStyle);
                    // The current Params.PageNumber is printed with invariant culture so the
                    // digits do not depend on the machine's locale.
                    AddFormTable(ref pdfPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                    AddText(pdfPage, 0, 107, new string[] { "Раздел 6. Расчет суммы налога по операциям по реализации товаров (работ, услуг), обоснованность", "применения налоговой ставки 0 процентов по которым документально не подтверждена" }, Params.LessTitleTextStyle, TextAlignment.Center);
                    AddText(pdfPage, 694, 122, "1", Params.BoldTextStyle6);
                    AddText(pdfPage, 236, 145, "Показатели", Params.LessTextStyle8);
                    AddText(pdfPage, 253, 161, "1", Params.LessTextStyle8);
                    AddText(pdfPage, 493, 145, "Код строки", Params.LessTextStyle8);
                    AddText(pdfPage, 517, 161, "2", Params.LessTextStyle8);
                    AddText(pdfPage, 590, 145, "Значения показателей", Params.LessTextStyle8);
                    AddText(pdfPage, 658, 161, "3", Params.LessTextStyle8);
                    // Every value starts empty. On later pages the totals stay empty, and
                    // correction rows stay empty once their list runs out.
                    string sumNal = string.Empty, nalVichNP = string.Empty, kodOper02 = string.Empty, nalBase02_04 = string.Empty, korIsch4 = string.Empty, nalVosst = string.Empty, kodOper11 = string.Empty, korNalBaseUv = string.Empty, korIsch4Uv = string.Empty, korNalBaseUm = string.Empty, korIsch4Um = string.Empty, nalItog = string.Empty, nalVosstItog = string.Empty;
                    if (rootNode != null)
                    {
                        // Correction records are taken by page index, one per page. Page 2 shows
                        // record 2 if the list has at least three entries, otherwise blank rows
                        // 070–100.
                        if (rootNode.КорНалВозврТов != null && rootNode.КорНалВозврТов.Count() > page)
                        {
                            kodOper02 = rootNode.КорНалВозврТов[page].КодОпер;
                            nalBase02_04 = rootNode.КорНалВозврТов[page].НалБаза;
                            korIsch4 = rootNode.КорНалВозврТов[page].КорИсч16423;
                            nalVosst = rootNode.КорНалВозврТов[page].НалВосст;
                        }
                        // Same rule as above for the price-change list feeding rows 110–150; the
                        // two lists are indexed independently of each other.
                        if (rootNode.КорНалИзмЦен != null && rootNode.КорНалИзмЦен.Count() > page)
                        {
                            kodOper11 = rootNode.КорНалИзмЦен[page].КодОпер;
                            korNalBaseUv = rootNode.КорНалИзмЦен[page].КорНалБазаУв;
                            korIsch4Uv = rootNode.КорНалИзмЦен[page].КорИсч16423Ув;
                            korNalBaseUm = rootNode.КорНалИзмЦен[page].КорНалБазаУм;
                            korIsch4Um = rootNode.КорНалИзмЦен[page].КорИсч16423Ум;
                        }

                    }
                    // Footnote 2 at the bottom of the page matches this rule: totals are filled on
                    // the first page and left blank on later ones.
                    if (page == 0)
                    {
                        // данные для стр. 050, 060, 160, 170 выводятся только один раз, на первой странице                        
                        sumNal = Helper.GetPropValue<string>(rootNode, "СумНал164Ит");
                        nalVichNP = Helper.GetPropValue<string>(rootNode, "НалВычНеПодИт");
                        // A null total becomes an empty string, so the StartsWith and Substring
                        // calls below get a string to work on.
                        var nalItogNode = Helper.GetPropValue<string>(rootNode, "НалИсчислИт") ?? string.Empty;
                        // The signed total is split across two rows by its sign. "456" goes to row
                        // 160 (payable) and leaves 170 empty. "-123" leaves 160 empty and puts
                        // "123", without the minus, in row 170 (refund).
                        nalItog = nalItogNode.StartsWith("-") ? string.Empty : nalItogNode;
                        nalVosstItog = nalItogNode.StartsWith("-") ? nalItogNode.Substring(1) : string.Empty;
                    }

                    // Rows 050–170 are drawn at fixed positions on every page. Only the values
                    // passed to AddFormTable differ between pages; the small "2" texts are the
                    // footnote marks.
                    AddText(pdfPage, 19, 24 + 473, new string[] { "Итого суммы налога, исчисленные по налоговым ставкам, предусмотренным", "пунктами 2, 3 статьи 164 Налогового кодекса Российской Федерации" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 25 + 480, "050", Params.NormalTextStyle);
                    AddText(pdfPage, 410, 26 + 485, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 27 + 468, 12, sumNal);

                    AddText(pdfPage, 19, 537, new string[] { "Итого сумма налоговых вычетов по операциям по реализации товаров (работ,", "услуг), обоснованность применения налоговой ставки 0 процентов по которым", "документально не подтверждена" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 541, "060", Params.NormalTextStyle);
                    AddText(pdfPage, 209, 578 - 14, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 535, 12, nalVichNP);

                    AddText(pdfPage, 19, 595, new string[] { "Код операции" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 595, "070", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 589, 7, kodOper02);

                    AddText(pdfPage, 19, 630, new string[] { "Налоговая база" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 630, "080", Params.NormalTextStyle);
                    AddText(pdfPage, 112, 629, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 624, 12, nalBase02_04);

                    AddText(pdfPage, 19, 636 + 22, new string[] { "Корректировка сумм налога, ранее исчисленных по налоговым ставкам,", "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской", "Федерации" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 664 - 2, "090", Params.NormalTextStyle);
                    AddText(pdfPage, 86, 685, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 657, 12, korIsch4);

                    AddText(pdfPage, 19, 717, new string[] { "Сумма налога, ранее принятая к вычету и подлежащая восстановлению" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 718 - 1, "100", Params.NormalTextStyle);
                    AddText(pdfPage, 430, 688 + 28, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 677 + 34, 12, nalVosst);

                    AddText(pdfPage, 19, 747 + 3, new string[] { "Код операции" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 750, "110", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 744, 7, kodOper11);

                    AddText(pdfPage, 19, 780, new string[] { "Сумма, на которую корректируется налоговая база при увеличении цены", "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 784, "120", Params.NormalTextStyle);
                    AddText(pdfPage, 238, 793, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 778, 12, korNalBaseUv);

                    AddText(pdfPage, 19, 820, new string[] { "Корректировка сумм налога, ранее исчисленных по налоговым ставкам,", "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской", "Федерации" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 824, "130", Params.NormalTextStyle);
                    AddText(pdfPage, 86, 847, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 818, 12, korIsch4Uv);

                    AddText(pdfPage, 19, 873, new string[] { "Сумма, на которую корректируется налоговая база при уменьшении цены", "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 880, "140", Params.NormalTextStyle);
                    AddText(pdfPage, 238, 886, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 871, 12, korNalBaseUm);

                    AddText(pdfPage, 19, 920, new string[] { "Корректировка сумм налога, ранее исчисленных по налоговым ставкам,", "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской", "Федерации" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 924, "150", Params.NormalTextStyle);
                    AddText(pdfPage, 86, 947, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 919, 12, korIsch4Um);

                    AddText(pdfPage, 19, 978 + 1, new string[] { "Итого сумма налога, исчисленная к уплате в бюджет по разделу 6" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 979, "160", Params.NormalTextStyle);
                    AddText(pdfPage, 395, 946 + 32, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 935 + 38, 12, nalItog);

                    AddText(pdfPage, 19, 1010 + 3, new string[] { "Итого сумма налога, исчисленная к возмещению по разделу 6" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 1011 + 2, "170", Params.NormalTextStyle);
                    AddText(pdfPage, 373, 946 + 66, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 969 + 38, 12, nalVosstItog);

                    // строки 010, 020, 030, 040 - на странице до 2 записей
                    int j = 0;
                    // This runs exactly twice per page, because ind starts at page*2 and stops
                    // before (page+1)*2. Each pass moves the block down by 158 units using j.
                    for (; ind < (page + 1) * 2; ind++)
                    {
                        AddText(pdfPage, 19, 185 + j * 158, new string[] { "Код операции" }, Params.NormalTextStyle);
                        AddText(pdfPage, 510, 185 + j * 158, "010", Params.NormalTextStyle);
                        // Slots past the end of the sales array, or all slots when the array is
                        // null, print empty cells, so a page whose count comes from the correction
                        // lists still shows rows 010–040 blank.
                        AddFormTable(ref pdfPage, Params.TableParams, 547, 179 + j * 158, 7, node == null ? string.Empty : (node.Count() > ind ? Helper.GetPropValue<string>(node[ind], "КодОпер") : string.Empty));

                        AddText(pdfPage, 19, 219 + j * 158, new string[] { "Налоговая база" }, Params.NormalTextStyle);
                        AddText(pdfPage, 510, 219 + j * 158, "020", Params.NormalTextStyle);
                        AddFormTable(ref pdfPage, Params.TableParams, 547, 213 + j * 158, 12, node == null ? string.Empty : (node.Count() > ind ? Helper.GetPropValue<string>(node[ind], "НалБаза") : string.Empty));

                        AddText(pdfPage, 19, 249 + j * 158, new string[] { "Суммы налога, исчисленные по налоговым ставкам, предусмотренным пунктами", "2, 3 статьи 164 Налогового кодекса Российской Федерации" }, Params.NormalTextStyle);
                        AddText(pdfPage, 510, 256 + j * 158, "030", Params.NormalTextStyle);
                        AddFormTable(ref pdfPage, Params.TableParams, 547, 247 + j * 158, 12, node == null ? string.Empty : (node.Count() > ind ? Helper.GetPropValue<string>(node[ind], "СумНал164") : string.Empty));

                        AddText(pdfPage, 19, 284 + j * 158, new string[] { "Сумма налоговых вычетов по операциям по реализации товаров (работ, услуг),", "обоснованность применения налоговой ставки 0 процентов по которым", "документально не подтверждена" }, Params.NormalTextStyle);
                        AddText(pdfPage, 510, 291 + j * 158, "040", Params.NormalTextStyle);
                        AddFormTable(ref pdfPage, Params.TableParams, 547, 286 + j * 158, 12, node == null ? string.Empty : (node.Count() > ind ? Helper.GetPropValue<string>(node[ind], "НалВычНеПод") : string.Empty));
                        // j counts the blocks drawn on this page and sets the vertical offset of
                        // the next one; it resets on each new page.
                        j++;
                    }

                    // Footnote 1 says to fill as many sheets of this section as needed, and
                    // footnote 2 gives the first-page-only rule used for the totals.
                    AddText(pdfPage, 58, 1078, "1", Params.LessTextStyle6);
                    AddText(pdfPage, 65, 1080, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
                    AddText(pdfPage, 58, 1092, "2", Params.LessTextStyle6);
                    AddText(pdfPage, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    // The progress callback runs once per finished page, and the section it
                    // returns replaces PdfSection. The next AddPage then goes into whatever
                    // section the callback handed back.
                    PdfSection = Progress(PdfSection, 0);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Wraps failures the same way as CountPages, with a section-specific message
                // prefix, so the caller gets one exception type from either stage.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 6: ", ex));
            }
        }
    }
}
