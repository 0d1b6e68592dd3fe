using System;
using System.Linq;
using System.Drawing;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Text;
using XmlToPdf.Helpers;
using Infragistics.Documents.Reports.Report.Table;
using Delimon.Win32.IO;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Draws pages with fixed absolute coordinates, so the label positions and their entry cells
    /// are tied to the form image and must be moved together.
    /// </summary>
    public class Section6 : SectionBase
    {
        public Section6(GlobalParams globalParams, Func<Infragistics.Documents.Reports.Report.Section.ISection, Infragistics.Documents.Reports.Report.Section.ISection> progress)
            : base(globalParams, progress)
        {
        }

        /// <summary>
        /// Подстчет количества страниц
        /// </summary>
        /// <param name="nds"></param>
        public void CountPages(NDS_1.Файл nds)
        {
            // Any failure is rethrown as a new Exception that carries only the text built by
            // Helper.ProcException. The original exception is not attached as InnerException.
            try
            {
                // Pages are counted if blank pages are enabled or if the section has data, which
                // is the inverse of the skip test in ProcSection. The two must stay in step, or
                // TotalPages will not match the pages actually drawn.
                if (Params.BlankPages || !IsBlankSection())
                {
                    // Each page holds two СумОпер6 entries, so the count is rounded up. For
                    // example, 5 entries give ceil(5/2) = 3 pages. With no entry array, one page
                    // is counted, which matches ProcSection's minimum of one page.
                    if (nds.Документ.НДС != null && nds.Документ.НДС.НалНеПодтв0 != null && nds.Документ.НДС.НалНеПодтв0.СумОпер6 != null)
                        Params.TotalPages += (int)Math.Ceiling((double)nds.Документ.НДС.НалНеПодтв0.СумОпер6.Count() / 2);
                    else
                        Params.TotalPages += 1;
                }
            }
            catch (Exception exp)
            {
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 6: ", exp));
            }
        }

        /// <summary>
        /// Обработка раздела
        /// </summary>
        /// <param name="section"></param>
        /// <param name="nds"></param>
        /// <returns></returns>
        public bool ProcSection(Infragistics.Documents.Reports.Report.Section.ISection section, NDS_1.Файл nds, NDS_1.ФайлДокументНДСНалНеПодтв0СумОпер6[] node, NDS_1.ФайлДокументНДСНалНеПодтв0 rootNode)
        {
            try
            {
                // Returning false tells the caller that no pages were added for this section.
                if (!Params.BlankPages && IsBlankSection())
                    return false;

                // Stored in the base-class field so that the helper calls and Progress work on the
                // same section.
                PdfSection = section;

                // At least one page is always drawn. When rootNode or node is null, or node is
                // empty, a single page with empty entry cells is produced.
                int count = 1;
                if (rootNode != null && node != null)
                {
                    count = node.Count();
                    if (count == 0)
                        count = 1;
                }

                int i;

                // The page loop and the inner two-entry loop share i. Each page advances i by two,
                // so the number of pages equals ceil(count/2).
                for (i = 0; i < count; i++)
                {
                    var page = PdfSection.AddPage();
                    page.Height = Params.PageHeight;
                    page.Width = Params.PageWidth;

                    var canvas = page.AddCanvas();
                    canvas.Pen = Params.LinePen;

                    //logo
                    //header
                    AddImage(page, Params.Images[8], 60, 18, 88, true);
                    AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);

                    // Both values stay empty when СвНП is missing or Item is neither type. A
                    // ...НПФЛ item supplies only an INN, so its КПП cells are left blank.
                    string inn = string.Empty, kpp = string.Empty;
                    if (nds.Документ.СвНП != null)
                    {
                        var fl = (nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ);
                        if (fl != null)
                            inn = fl.ИННФЛ;
                        else
                        {
                            var ul = (nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ);
                            if (ul != null)
                            {
                                inn = ul.ИННЮЛ;
                                kpp = ul.КПП;
                            }
                        }
                    }

                    AddFormTable(ref page, Params.TableParams, 245, 18, 12, inn);
                    AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 245, 48, 9, kpp);
                    AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                    // Params.PageNumber is printed as it stands, because this method never changes
                    // it. It is formatted with the invariant culture so the digits do not depend
                    // on the current locale.
                    AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // end of header

                    AddText(page, 0, 107, new[] { "Раздел 6. Расчет суммы налога по операциям по реализации товаров (работ, услуг), обоснованность",
                            "применения налоговой ставки 0 процентов по которым документально не подтверждена" }, Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);

                    AddText(page, 694, 122, "1", Params.BoldTextStyle6);
                    AddText(page, 236, 145, "Показатели", Params.LessTextStyle8);
                    AddText(page, 253, 161, "1", Params.LessTextStyle8);
                    AddText(page, 493, 145, "Код строки", Params.LessTextStyle8);
                    AddText(page, 517, 161, "2", Params.LessTextStyle8);
                    AddText(page, 590, 145, "Значения показателей", Params.LessTextStyle8);
                    AddText(page, 658, 161, "3", Params.LessTextStyle8);

                    string sumNal164 = string.Empty;
                    string nalVychNePod = string.Empty;
                    string nalBazaOper150 = string.Empty, kor16423Oper150 = string.Empty, nalVosstOper150 = string.Empty;
                    string nalBazaOper160 = string.Empty, kor16423Oper160 = string.Empty, kor164Nechet160 = string.Empty, kor16423Nechet160 = string.Empty;
                    string nalIsch = string.Empty, nalNePod = string.Empty;
                    // The section totals are read only while building the first page. Later pages
                    // keep the empty strings, so their total cells render blank. This matches the
                    // footnote text printed at the bottom of each page.
                    if (i == 0)
                    {
                        // The dotted names passed to GetPropValue select properties of nested
                        // child objects. For example, "СумОпер1010449.НалБаза" reads НалБаза from
                        // the СумОпер1010449 child.
                        sumNal164 = rootNode.GetPropValue<string>("СумНал164Ит");
                        nalVychNePod = rootNode.GetPropValue<string>("НалВычНеПодИт");
                        nalBazaOper150 = rootNode.GetPropValue<string>("СумОпер1010449.НалБаза");
                        kor16423Oper150 = rootNode.GetPropValue<string>("СумОпер1010449.КорИсч16423");
                        nalVosstOper150 = rootNode.GetPropValue<string>("СумОпер1010449.НалВосст");
                        nalBazaOper160 = rootNode.GetPropValue<string>("СумОпер1010450.КорНалБазаУв");
                        kor16423Oper160 = rootNode.GetPropValue<string>("СумОпер1010450.КорИсч16423Ув");
                        kor164Nechet160 = rootNode.GetPropValue<string>("СумОпер1010450.КорНалБазаУм");
                        kor16423Nechet160 = rootNode.GetPropValue<string>("СумОпер1010450.КорИсч16423Ум");

                        // A null total is turned into an empty string so that the StartsWith
                        // checks below cannot fail.
                        var value = rootNode.GetPropValue<string>("НалИсчислИт");
                        if (value == null)
                            value = string.Empty;

                        nalNePod = value.StartsWith("-") ? string.Empty : value;
                        nalIsch = value.StartsWith("-") ? value.Substring(1) : string.Empty;
                    }

                    AddText(page, 19, 497, new[] { "Итого суммы налога, исчисленные по налоговым ставкам, предусмотренным",
                        "пунктами 2, 3 статьи 164 Налогового кодекса Российской Федерации" }, Params.NormalTextStyle);
                    AddText(page, 510, 505, "050", Params.NormalTextStyle);
                    AddText(page, 410, 511, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 495, 12, sumNal164);

                    AddText(page, 19, 537, new[] { "Итого сумма налоговых вычетов по операциям по реализации товаров (работ,",
                            "услуг), обоснованность применения налоговой ставки 0 процентов по которым",
                            "документально не подтверждена" }, Params.NormalTextStyle);
                    AddText(page, 510, 541, "060", Params.NormalTextStyle);
                    AddText(page, 209, 564, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 535, 12, nalVychNePod);

                    AddText(page, 19, 595, new[] { "Код операции" }, Params.NormalTextStyle);
                    AddText(page, 510, 595, "070", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 589, 7, "1010449");

                    AddText(page, 19, 630, new[] { "Налоговая база" }, Params.NormalTextStyle);
                    AddText(page, 510, 630, "080", Params.NormalTextStyle);
                    AddText(page, 112, 629, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 624, 12, nalBazaOper150);

                    AddText(page, 19, 658, new[] { "Корректировка сумм налога, ранее исчисленных по налоговым ставкам,",
                            "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской",
                            "Федерации" }, Params.NormalTextStyle);
                    AddText(page, 510, 662, "090", Params.NormalTextStyle);
                    AddText(page, 86, 685, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 657, 12, kor16423Oper150);

                    AddText(page, 19, 717, new[] { "Сумма налога, ранее принятая к вычету и подлежащая восстановлению" }, Params.NormalTextStyle);
                    AddText(page, 510, 717, "100", Params.NormalTextStyle);
                    AddText(page, 430, 716, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 711, 12, nalVosstOper150);

                    AddText(page, 19, 750, new[] { "Код операции" }, Params.NormalTextStyle);
                    AddText(page, 510, 750, "110", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 744, 7, "1010450");

                    AddText(page, 19, 780, new[] { "Сумма, на которую корректируется налоговая база при увеличении цены",
                            "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle);
                    AddText(page, 510, 784, "120", Params.NormalTextStyle);
                    AddText(page, 238, 793, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 778, 12, nalBazaOper160);

                    AddText(page, 19, 820, new[] { "Корректировка сумм налога, ранее исчисленных по налоговым ставкам,",
                            "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской",
                            "Федерации" }, Params.NormalTextStyle);
                    AddText(page, 510, 824, "130", Params.NormalTextStyle);
                    AddText(page, 86, 847, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 818, 12, kor16423Oper160);

                    AddText(page, 19, 873, new[] { "Сумма, на которую корректируется налоговая база при уменьшении цены",
                            "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle);
                    AddText(page, 510, 880, "140", Params.NormalTextStyle);
                    AddText(page, 238, 886, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 871, 12, kor164Nechet160);

                    AddText(page, 19, 920, new[] { "Корректировка сумм налога, ранее исчисленных по налоговым ставкам,",
                            "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской",
                            "Федерации" }, Params.NormalTextStyle);
                    AddText(page, 510, 924, "150", Params.NormalTextStyle);
                    AddText(page, 86, 947, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 919, 12, kor16423Nechet160);

                    AddText(page, 19, 979, new[] { "Итого сумма налога, исчисленная к уплате в бюджет по разделу 6" }, Params.NormalTextStyle);
                    AddText(page, 510, 979, "160", Params.NormalTextStyle);
                    AddText(page, 395, 978, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 973, 12, nalNePod);

                    AddText(page, 19, 1013, new[] { "Итого сумма налога, исчисленная к возмещению по разделу 6" }, Params.NormalTextStyle);
                    AddText(page, 510, 1013, "170", Params.NormalTextStyle);
                    AddText(page, 373, 1012, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 1007, 12, nalIsch);

                    // Two entry blocks are placed 158 units apart vertically. Block j starts at y
                    // = 185 + j·158, so the second block's "010" label sits at 343.
                    for (int j = 0; j < 2; j++)
                    {
                        AddText(page, 19, 185 + j * 158, new[] { "Код операции" }, Params.NormalTextStyle);
                        AddText(page, 510, 185 + j * 158, "010", Params.NormalTextStyle);
                        // Each cell reads entry i and falls back to empty when node is null or i
                        // is past the end. For example, with 3 entries the second page fills its
                        // first block from entry 2 and leaves its second block blank.
                        AddFormTable(ref page, Params.TableParams, 547, 179 + j * 158, 7, node == null ? string.Empty : node.Count() > i ? node[i].GetPropValue<string>("КодОпер") : string.Empty);

                        AddText(page, 19, 219 + j * 158, new[] { "Налоговая база" }, Params.NormalTextStyle);
                        AddText(page, 510, 219 + j * 158, "020", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 213 + j * 158, 12, node == null ? string.Empty : node.Count() > i ? node[i].GetPropValue<string>("НалБаза") : string.Empty);

                        AddText(page, 19, 249 + j * 158, new[] { "Суммы налога, исчисленные по налоговым ставкам, предусмотренным пунктами",
                                "2, 3 статьи 164 Налогового кодекса Российской Федерации" }, Params.NormalTextStyle);
                        AddText(page, 510, 256 + j * 158, "030", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 247 + j * 158, 12, node == null ? string.Empty : node.Count() > i ? node[i].GetPropValue<string>("СумНал164") : string.Empty);

                        AddText(page, 19, 284 + j * 158, new[] { "Сумма налоговых вычетов по операциям по реализации товаров (работ, услуг),",
                                "обоснованность применения налоговой ставки 0 процентов по которым",
                                "документально не подтверждена" }, Params.NormalTextStyle);
                        AddText(page, 510, 291 + j * 158, "040", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 286 + j * 158, 12, node == null ? string.Empty : node.Count() > i ? node[i].GetPropValue<string>("НалВычНеПод") : string.Empty);
                        // Advancing i here moves the second block on to the next entry.
                        i++;
                    }

                    // Undoes one of the inner increments because the outer for loop adds one more.
                    // With count 3, the first page leaves i at 2 after the inner loop, then 1
                    // here, then 2 at the next page. The run ends at i = 4 after two pages.
                    i--;

                    // info text

                    AddText(page, 58, 1078, "1", Params.LessTextStyle6);
                    AddText(page, 65, 1080, "Заполняется необходимое количество листов данного раздела", Params.LessTextStyle8);
                    AddText(page, 58, 1092, "2", Params.LessTextStyle6);
                    AddText(page, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
                    // end of footer

                    PdfSection = Progress(PdfSection);
                }

                // Returns true once all pages, including the single blank-layout page, have been
                // added.
                return true;
            }
            catch (Exception exp)
            {
                // The message prefix names section 6, so a caller can tell which section's drawing
                // failed.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 6: ", exp));
            }
        }
    }
}
