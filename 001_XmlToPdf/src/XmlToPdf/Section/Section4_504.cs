/*
 * Lays out VAT return section 4 as PDF pages from a parsed return file, with four operation blocks
 * on each page. CountPages adds this section's page count to the shared Params.TotalPages before
 * drawing starts. MakePdf then calls ProcSection, which adds pages to PdfSection and fills each
 * header with the taxpayer's INN and KPP. It draws the operation blocks from СумОпер4 and puts the
 * totals for the fixed operation codes on the first page only. After each page, ProcSection hands
 * PdfSection to the Progress callback and keeps the section it returns.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using XmlToPdf.Helpers;
using FLType = NDS_1.ФайлДокументСвНПНПФЛ;
using ULType = NDS_1.ФайлДокументСвНПНПЮЛ;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Draws section 4 onto PdfSection, using the page size, pens and text styles held in the
    /// shared Params.
    /// </summary>
    public class Section4_504 : SectionBase
    {
        #region Конструктор
        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="inputStream">Поток для вывода результата</param>
        public Section4_504(
            Stream inputStream,
            GlobalParams globalParams,
            Func<ISection,
            int, ISection> progress,
            ISection section = null
            ) : base(inputStream, globalParams, progress, section)
        {
        }
        #endregion

        #region Основные методы
        /// <summary>
        /// Метод считает количество страниц раздела
        /// </summary>
        public override bool CountPages(NDS_1.Файл nds, ref bool terminate)
        {
            try
            {
                // Pages are counted when blank pages are enabled or the section is not
                // blank; in every other case TotalPages is left unchanged.
                if (Params.BlankPages || !IsBlankSection())
                {
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалПодтв0 != null && nds.Документ.НДС.НалПодтв0.СумОпер4 != null)
                    {
                        // Four operation blocks fit on one page, so 5 entries give ceil(5 / 4.0) =
                        // 2 pages and 8 entries give exactly 2; a present but empty list still
                        // adds one page.
                        Params.TotalPages += Math.Max(1, (int)Math.Ceiling(nds.Документ.НДС.НалПодтв0.СумОпер4.Count() / 4.0));
                    }
                    else
                    {
                        // With no operation list at all, one page is still counted, matching the
                        // single page with empty blocks that ProcSection draws in that case.
                        Params.TotalPages++;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new exception whose message carries a section 4
                // prefix; the original exception is passed to Helper.ProcException.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 4: ", ex));
            }
        }

        /// <summary>
        /// Метод создает PDF раздела 
        /// </summary>
        public override bool MakePdf(NDS_1.Файл nds, ref bool terminate)
        {
            // terminate is checked only once, before drawing starts; ProcSection either returns
            // true or throws, so a drawing run that completes always reports true.
            if (terminate)
            {
                return false;
            }

            ProcSection(nds);
            return true;
        }

        /// <summary>
        /// Метод обрабатывает раздел
        /// </summary>
        private bool ProcSection(NDS_1.Файл nds)
        {
            try
            {
                // pages starts as the number of operation entries, not the number of pages; the
                // loop advances i by four per page, so this bound stops it after ceil(count / 4)
                // pages, and a missing or empty list still yields one page.
                int pages = 1;
                if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалПодтв0 != null && nds.Документ.НДС.НалПодтв0.СумОпер4 != null)
                {
                    pages = nds.Документ.НДС.НалПодтв0.СумОпер4.Count();
                    if (pages == 0)
                    {
                        pages = 1;
                    }
                }

                // Worked trace for 6 entries: the first page reads entries 0 to 3 and leaves i at
                // 4. The i-- at the page's end and this loop's i++ return it to 4. The second page
                // reads 4 to 7, and i ends at 8, which is not below 6, so 2 pages are drawn.
                for (var i = 0; i < pages; i++)
                {
                    var page = PdfSection.AddPage();
                    // Every page takes its size from Params, so all sections share the same page
                    // geometry.
                    page.Height = Params.PageHeight;
                    page.Width = Params.PageWidth;
                    page.AddCanvas(0, 0).Pen = Params.LinePen;
                    AddImage(page, Params.Images["page_6"], 60, 18, 88);
                    AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                    // An individual taxpayer supplies only an INN, so the KPP boxes stay empty; an
                    // organisation supplies both, and any other or missing item leaves both empty.
                    string inn = string.Empty;
                    var kpp = string.Empty;
                    if (nds.Документ != null)
                    {
                        if (nds.Документ.СвНП != null)
                        {
                            var fl = nds.Документ.СвНП.Item as FLType;
                            if (fl != null)
                            {
                                inn = fl.ИННФЛ;
                            }
                            else
                            {
                                var ul = nds.Документ.СвНП.Item as ULType;
                                if (ul != null)
                                {
                                    inn = ul.ИННЮЛ;
                                    kpp = ul.КПП;
                                }
                            }
                        }
                    }
                    AddFormTable(ref page, Params.TableParams, 245, 18, 12, inn, false, 1, 0);
                    AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 245, 48, 9, kpp, false, 1, 0);
                    AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                    // Params.PageNumber is read here but never advanced in this method; it is
                    // formatted with the invariant culture so its digits are not localised.
                    AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false, 1, 0);
                    AddText(page, 0, 99, new[] { "Раздел 4. Расчет суммы налога по операциям по реализации товаров (работ, услуг), обоснованность", "применения налоговой ставки 0 процентов по которым документально подтверждена" }, Params.LessTitleTextStyle, TextAlignment.Center);
                    AddText(page, 684, 114, "1", Params.BoldTextStyle6);
                    AddText(page, 236, 135, "Показатели", Params.LessTextStyle8);
                    AddText(page, 253, 150, "1", Params.LessTextStyle8);
                    AddText(page, 493, 135, "Код строки", Params.LessTextStyle8);
                    AddText(page, 517, 150, "2", Params.LessTextStyle8);
                    AddText(page, 590, 135, "Значения показателей", Params.LessTextStyle8);
                    AddText(page, 658, 150, "3", Params.LessTextStyle8);
                    var nalBaza = string.Empty;
                    var nalVosst = string.Empty;
                    var kornalBazaUv = string.Empty;
                    var kornalBazaUm = string.Empty;
                    var sumNalIsch = string.Empty;
                    var sumNalUpl = string.Empty;
                    if (i == 0)
                    {
                        nalBaza = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумОпер1010447.НалБаза");
                        nalVosst = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумОпер1010447.НалВосст");
                        kornalBazaUv = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумОпер1010448.КорНалБазаУв");
                        kornalBazaUm = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумОпер1010448.КорНалБазаУм");
                        var sumNalIschTotal = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумИсчислИтог");
                        sumNalIschTotal = sumNalIschTotal ?? string.Empty;
                        sumNalIsch = sumNalIschTotal.StartsWith("-") ? string.Empty : sumNalIschTotal;
                        sumNalUpl = sumNalIschTotal.StartsWith("-") ? sumNalIschTotal.Substring(1) : string.Empty;
                    }
                    AddText(page, 19, 822, new[] {
                        "Код операции"
                    }, Params.NormalTextStyle);
                    AddText(page, 510, 822, "060", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 816, 7, "1010447", false, 1, 0);
                    AddText(page, 19, 853, new[] {
                        "Налоговая база"
                    }, Params.NormalTextStyle);
                    AddText(page, 510, 853, "070", Params.NormalTextStyle);
                    AddText(page, 112, 852, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 847, 12, nalBaza, false, 1, 0);
                    AddText(page, 19, 883, new[] {
                        "Сумма налога, ранее принятая к вычету и подлежащая восстановлению"
                    }, Params.NormalTextStyle);
                    AddText(page, 510, 883, "080", Params.NormalTextStyle);
                    AddText(page, 430, 882, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 877, 12, nalVosst, false, 1, 0);
                    AddText(page, 19, 913, new[] {
                        "Код операции"
                    }, Params.NormalTextStyle);
                    AddText(page, 510, 913, "090", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 907, 7, "1010448", false, 1, 0);
                    AddText(page, 19, 938, new[] {
                        "Сумма, на которую корректируется налоговая база при увеличении цены",
                        "реализованных товаров (работ, услуг)"
                    }, Params.NormalTextStyle);
                    AddText(page, 510, 946, "100", Params.NormalTextStyle);
                    AddText(page, 238, 952, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 937, 12, kornalBazaUv, false, 1, 0);
                    AddText(page, 19, 974, new[] {
                        "Сумма, на которую корректируется налоговая база при уменьшении цены",
                        "реализованных товаров (работ, услуг)"
                    }, Params.NormalTextStyle);
                    AddText(page, 510, 982, "110", Params.NormalTextStyle);
                    AddText(page, 238, 988, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 973, 12, kornalBazaUm, false, 1, 0);
                    AddText(page, 19, 1016, new[] {
                        "Итого сумма налога, исчисленная к возмещению по разделу 4"
                    }, Params.NormalTextStyle);
                    AddText(page, 510, 1016, "120", Params.NormalTextStyle);
                    AddText(page, 373, 1014, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 1010, 12, sumNalIsch, false, 1, 0);
                    AddText(page, 19, 1046, new[] {
                        "Итого сумма налога, исчисленная к уплате по разделу 4"
                    }, Params.NormalTextStyle);
                    AddText(page, 510, 1046, "130", Params.NormalTextStyle);
                    AddText(page, 339, 1045, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 1039, 12, sumNalUpl, false, 1, 0);
                    // Draws four operation blocks spaced 162 points apart, so the first rows sit
                    // at y = 174, 336, 498 and 660. Because i is advanced inside this loop, each
                    // block reads the next entry.
                    for (var stepY = 0; stepY < 4; stepY++)
                    {
                        AddText(page, 19, 174 + stepY * 162, new[] {
                            "Код операции"
                        }, Params.NormalTextStyle);
                        AddText(page, 510, 174 + stepY * 162, "010", Params.NormalTextStyle);
                        // Each value is guarded against a missing document, tax section or list;
                        // an index past the end gives an empty string, so unused blocks on the
                        // last page show empty cells.
                        AddFormTable(ref page, Params.TableParams, 547, 168 + stepY * 162, 7, nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > i ? nds.Документ.НДС.НалПодтв0.СумОпер4[i].КодОпер : string.Empty, false, 1, 0);
                        AddText(page, 19, 204 + stepY * 162, new[] { "Налоговая база" }, Params.NormalTextStyle);
                        AddText(page, 510, 204 + stepY * 162, "020", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 198 + stepY * 162, 12, nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > i ? nds.Документ.НДС.НалПодтв0.СумОпер4[i].НалБаза : string.Empty, false, 1, 0);
                        AddText(page, 19, 230 + stepY * 162, new[] {
                            "Налоговые вычеты по операциям, обоснованность применения налоговой ставки",
                            "0 процентов по которым документально подтверждена"
                        }, Params.NormalTextStyle);
                        AddText(page, 510, 230 + stepY * 162, "030", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 228 + stepY * 162, 12, nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > i ? nds.Документ.НДС.НалПодтв0.СумОпер4[i].НалВычПод : string.Empty, false, 1, 0);
                        AddText(page, 19, 261 + stepY * 162, new[] {
                            "Сумма налога, ранее исчисленная по операциям, обоснованность применения",
                            "налоговой ставки 0 процентов по которым ранее не была документально",
                            "подтверждена"
                        }, Params.NormalTextStyle);
                        AddText(page, 510, 261 + stepY * 162, "040", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 263 + stepY * 162, 12, nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > i ? nds.Документ.НДС.НалПодтв0.СумОпер4[i].НалНеПод : string.Empty, false, 1, 0);
                        AddText(page, 19, 306 + stepY * 162, new[] {
                            "Сумма налога, ранее принятая к вычету и подлежащая восстановлению"
                        }, Params.NormalTextStyle);
                        AddText(page, 510, 306 + stepY * 162, "050", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 299 + stepY * 162, 12, nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > i ? nds.Документ.НДС.НалПодтв0.СумОпер4[i].НалВосст : string.Empty, false, 1, 0);
                        // Moves on to the next entry for the next block; after four passes, i is
                        // four past the page's first entry.
                        i++;
                    }
                    // Steps back once so that the outer loop's i++ leaves i exactly four past the
                    // start of this page.
                    i--;
                    AddText(page, 58, 1078, "1", Params.LessTextStyle6);
                    AddText(page, 65, 1080, "Заполняется необходимое количество листов данного раздела", Params.LessTextStyle8);
                    AddText(page, 58, 1092, "2", Params.LessTextStyle6);
                    AddText(page, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
                    // The callback receives the section after every page, and its return value
                    // replaces PdfSection for the pages that follow.
                    PdfSection = Progress(PdfSection, 0);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Drawing failures are wrapped in the same way as counting failures, but with a
                // message naming the processing of section 4.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 4: ", ex));
            }
        }
        #endregion
    }
}
