using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using NDS_1;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Section class for the zero-rate calculation. The constructor passes the stream, shared
    /// parameters, progress callback and optional existing section straight to SectionBase.
    /// </summary>
    public class Section6_504 : SectionBase
    {
        #region Public methods  -------------------------------------------------------------------

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public Section6_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null) 
            : base(inputStream, globalParams, progress, section)
        {
        }
        /// <summary>
        /// Подсчёт количества страниц в разделе
        /// </summary>
        /// <param name="nds">Класс файлового пакета</param>
        /// <param name="terminate">Флаг остановки</param>
        /// <returns>Истина - если ошибок нет, иначе - ложь</returns>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // Pages are counted when blank pages are enabled or this section is not
                // itself blank.
                if (Params.BlankPages || !IsBlankSection())
                {
                    // Counts two records per page, rounded up: 3 records give 2 pages and 4 give
                    // 2. Without a СумОпер6 list, one page is counted, matching the single empty
                    // page ProcSection draws then.
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалНеПодтв0 != null &&
                        nds.Документ.НДС.НалНеПодтв0.СумОпер6 != null)
                        Params.TotalPages += Math.Max(1, (int) Math.Ceiling((double) nds.Документ.НДС.НалНеПодтв0.СумОпер6.Count() / 2));
                    else
                        Params.TotalPages += 1;
                }

                // Counting can only succeed or throw; false is never returned.
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the section name added.
                throw new Exception(Helpers.Helper.ProcException("Ошибка при подстчете количества страниц раздела 6: ", ex));
            }
        }

        /// <summary>
        /// Формирование pdf-документа раздела
        /// </summary>
        /// <param name="nds">Класс файлового пакета</param>
        /// <param name="terminate">Флаг остановки</param>
        /// <returns>Истина - если ошибок нет, иначе - ложь</returns>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            // If a stop was requested before rendering, no page is added and false is returned.
            if (terminate)
                return false;
            // The records and parent are passed only when the chain down to СумОпер6 exists.
            // Otherwise both are null and ProcSection gets no data.
            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалНеПодтв0 != null &&
                nds.Документ.НДС.НалНеПодтв0.СумОпер6 != null)
                ProcSection(nds, nds.Документ.НДС.НалНеПодтв0.СумОпер6, nds.Документ.НДС.НалНеПодтв0);
            else
                ProcSection(nds, null, null);
            // Returns true regardless of ProcSection's result; its failures arrive as exceptions
            // instead.
            return true;
        }
        #endregion

        #region Private methods  ------------------------------------------------------------------

        private bool ProcSection(Файл nds, ФайлДокументНДСНалНеПодтв0СумОпер6[] node, ФайлДокументНДСНалНеПодтв0 rootNode)
        {
            try
            {
                // count is the number of records, but never less than one, so an empty or missing
                // list still gives one page.
                int count = 1;
                if (rootNode != null && node != null)
                {
                    count = node.Count();
                    if (count == 0)
                        count = 1;
                }
                // i is the index of the next record. The inner block loop advances it by two, so
                // this loop runs once per page.
                for (int i = 0; i < count; i++)
                {
                    ISectionPage pg = PdfSection.AddPage();
                    pg.Height = Params.PageHeight;
                    pg.Width = Params.PageWidth;
                    ICanvas canvas = pg.AddCanvas(0, 0);
                    canvas.Pen = Params.LinePen;

                    # region Page header ----------------------------------------------------------
                    // Same header as the operations section: form image page_8, then ИНН, КПП and
                    // page number.
                    AddImage(pg, Params.Images["page_8"], 60, 18, 88, true);
                    AddText(pg, 209, 23, "ИНН", Params.NormalTextStyle);
                    string inn = string.Empty;
                    string kpp = string.Empty;
                    // ИНН comes from the individual taxpayer element when present. Otherwise ИНН
                    // and КПП come from the organisation element. For an individual, or with no
                    // СвНП, КПП stays empty.
                    if (nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        //ФАЙЛ.Документ.СвНП[0].НПФЛ
                        ФайлДокументСвНПНПФЛ np = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (np != null)
                        {
                            inn = np.ИННФЛ;
                        }
                        else
                        {
                            //ФАЙЛ.Документ.СвНП.НПЮЛ
                            ФайлДокументСвНПНПЮЛ nu = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (nu != null)
                            {
                                inn = nu.ИННЮЛ;
                                kpp = nu.КПП;
                            }
                        }
                    }
                    // 12 boxes for ИНН, 9 for КПП and 3 for the page number.
                    AddFormTable(ref pg, Params.TableParams, 245, 18, 12, inn, false);
                    AddText(pg, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref pg, Params.TableParams, 245, 48, 9, kpp, false);
                    AddText(pg, 420, 53, "Стр.", Params.NormalTextStyle);
                    // Invariant culture keeps the page number as plain digits in any locale.
                    AddFormTable(ref pg, Params.TableParams, 453, 48, 3,
                        Params.PageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture), false);
                    #endregion

                    # region Page content  --------------------------------------------------------

                    // Centred two-line section title.
                    AddText(pg, 0, 107,
                        new [] { "Раздел 6. Расчет суммы налога по операциям по реализации товаров (работ, услуг), обоснованность",
                            "применения налоговой ставки 0 процентов по которым документально не подтверждена"}, 
                        Params.LessTitleTextStyle, TextAlignment.Center);

                    // The small "1" beside the title refers to footnote 1 at the bottom of the
                    // page.
                    AddText(pg, 694, 122, "1", Params.BoldTextStyle6);
                    // Column captions Показатели, Код строки and Значения показателей, with their
                    // numbers 1 to 3 beneath.
                    AddText(pg, 236, 145, "Показатели", Params.LessTextStyle8);
                    AddText(pg, 253, 161, "1", Params.LessTextStyle8);
                    AddText(pg, 493, 145, "Код строки", Params.LessTextStyle8);
                    AddText(pg, 517, 161, "2", Params.LessTextStyle8);
                    AddText(pg, 590, 145, "Значения показателей", Params.LessTextStyle8);
                    AddText(pg, 658, 161, "3", Params.LessTextStyle8);

                    // All first-page values start empty and stay empty on later pages. Those boxes
                    // are therefore drawn blank there, which is what footnote 2 asks for.
                    string itog = string.Empty;
                    string nnrvn = string.Empty;
                    string sumoper1010449nalbaza = string.Empty;
                    string sumoper1010449korisch16423 = string.Empty;
                    string sumoper1010449nalvosst = string.Empty;
                    string sumoper1010450korsumuval = string.Empty;
                    string sumoper1010450korsumucen = string.Empty;
                    string sumoper1010450korsumunuval = string.Empty;
                    string sumoper1010450korsumunucen = string.Empty;
                    string znak = string.Empty;
                    string nnrvn2 = string.Empty;
                    // i is 0 only on the first page, because each earlier page has advanced it by
                    // two.
                    if (i == 0)
                    {
                        itog = Helpers.Helper.GetPropValue<string>(rootNode, "СумНал164Ит");
                        nnrvn = Helpers.Helper.GetPropValue<string>(rootNode, "НалВычНеПодИт");
                        sumoper1010449nalbaza = Helpers.Helper.GetPropValue<string>(rootNode, "СумОпер1010449.НалБаза");
                        sumoper1010449korisch16423 = Helpers.Helper.GetPropValue<string>(rootNode, "СумОпер1010449.КорИсч16423");
                        sumoper1010449nalvosst = Helpers.Helper.GetPropValue<string>(rootNode, "СумОпер1010449.НалВосст");
                        sumoper1010450korsumuval = Helpers.Helper.GetPropValue<string>(rootNode,
                            "СумОпер1010450.КорНалБазаУв");
                        sumoper1010450korsumucen = Helpers.Helper.GetPropValue<string>(rootNode,
                            "СумОпер1010450.КорИсч16423Ув");
                        sumoper1010450korsumunuval =
                            Helpers.Helper.GetPropValue<string>(rootNode,
                                "СумОпер1010450.КорНалБазаУм");
                        sumoper1010450korsumunucen =
                            Helpers.Helper.GetPropValue<string>(rootNode,
                                "СумОпер1010450.КорИсч16423Ум");
                        // НалИсчислИт holds the section result with its sign. A null value is
                        // treated as empty, so the StartsWith calls below are made on a string.
                        znak = Helpers.Helper.GetPropValue<string>(rootNode, "НалИсчислИт");
                        znak = znak ?? string.Empty;
                        nnrvn2 = znak.StartsWith("-") ? string.Empty: znak;
                        // Must run after the previous line, because it overwrites znak, which the
                        // previous line reads.
                        znak = znak.StartsWith("-") ? znak.Substring(1) : string.Empty;
                    }

                    AddText(pg, 19, 497,
                        new [] {  "Итого суммы налога, исчисленные по налоговым ставкам, предусмотренным",
                            "пунктами 2, 3 статьи 164 Налогового кодекса Российской Федерации" }, Params.NormalTextStyle);
                    AddText(pg, 510, 505, "050", Params.NormalTextStyle);
                    AddText(pg, 410, 511, "2", Params.LessTextStyle6);
                    // Amounts get 12 boxes, all at x 547, aligned with the Значения column.
                    AddFormTable(ref pg, Params.TableParams, 547, 495, 12, itog, false);

                    AddText(pg, 19, 537,
                        new [] { "Итого сумма налоговых вычетов по операциям по реализации товаров (работ,",
                                "услуг), обоснованность применения налоговой ставки 0 процентов по которым",
                                "документально не подтверждена" },  Params.NormalTextStyle);
                    AddText(pg, 510, 541, "060", Params.NormalTextStyle);
                    AddText(pg, 209, 564, "2", Params.LessTextStyle6);
                    AddFormTable(ref pg, Params.TableParams, 547, 535, 12, nnrvn, false);

                    AddText(pg, 19, 595, new [] { "Код операции" }, Params.NormalTextStyle);
                    AddText(pg, 510, 595, "070", Params.NormalTextStyle);
                    AddFormTable(ref pg, Params.TableParams, 547, 589, 7, "1010449", false);

                    AddText(pg, 19, 630, new [] { "Налоговая база" }, Params.NormalTextStyle);
                    AddText(pg, 510, 630, "080", Params.NormalTextStyle);
                    AddText(pg, 112, 629, "2", Params.LessTextStyle6);
                    AddFormTable(ref pg, Params.TableParams, 547, 624, 12, sumoper1010449nalbaza, false);
                    AddText(pg, 19, 658,
                        new [] {"Корректировка сумм налога, ранее исчисленных по налоговым ставкам,",
                            "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской",
                            "Федерации"}, Params.NormalTextStyle);
                    AddText(pg, 510, 662, "090", Params.NormalTextStyle);
                    AddText(pg, 86, 685, "2", Params.LessTextStyle6);
                    AddFormTable(ref pg, Params.TableParams, 547, 657, 12, sumoper1010449korisch16423, false);
                    AddText(pg, 19, 717,
                        new [] { "Сумма налога, ранее принятая к вычету и подлежащая восстановлению" },
                        Params.NormalTextStyle);
                    AddText(pg, 510, 717, "100", Params.NormalTextStyle);
                    AddText(pg, 430, 716, "2", Params.LessTextStyle6);
                    AddFormTable(ref pg, Params.TableParams, 547, 711, 12, sumoper1010449nalvosst, false);

                    AddText(pg, 19, 750, new [] { "Код операции" }, Params.NormalTextStyle);
                    AddText(pg, 510, 750, "110", Params.NormalTextStyle);
                    AddFormTable(ref pg, Params.TableParams, 547, 744, 7, "1010450", false);

                    AddText(pg, 19, 780,
                        new [] {"Сумма, на которую корректируется налоговая база при увеличении цены",
                            "реализованных товаров (работ, услуг)"}, Params.NormalTextStyle);
                    AddText(pg, 510, 784, "120", Params.NormalTextStyle);
                    AddText(pg, 238, 793, "2", Params.LessTextStyle6);
                    AddFormTable(ref pg, Params.TableParams, 547, 778, 12, sumoper1010450korsumuval, false);
                    AddText(pg, 19, 820,
                        new [] {"Корректировка сумм налога, ранее исчисленных по налоговым ставкам,",
                            "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской",
                            "Федерации"}, Params.NormalTextStyle);
                    AddText(pg, 510, 824, "130", Params.NormalTextStyle);
                    AddText(pg, 86, 847, "2", Params.LessTextStyle6);
                    AddFormTable(ref pg, Params.TableParams, 547, 818, 12, sumoper1010450korsumucen, false);
                    AddText(pg, 19, 873,
                        new [] { "Сумма, на которую корректируется налоговая база при уменьшении цены",
                            "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle);
                    AddText(pg, 510, 880, "140", Params.NormalTextStyle);
                    AddText(pg, 238, 886, "2", Params.LessTextStyle6);
                    AddFormTable(ref pg, Params.TableParams, 547, 871, 12, sumoper1010450korsumunuval, false);
                    AddText(pg, 19, 920,
                        new [] { "Корректировка сумм налога, ранее исчисленных по налоговым ставкам,",
                            "предусмотренным пунктами 2, 3 статьи 164 Налогового кодекса Российской",
                            "Федерации" }, Params.NormalTextStyle);
                    AddText(pg, 510, 924, "150", Params.NormalTextStyle);
                    AddText(pg, 86, 947, "2", Params.LessTextStyle6);
                    AddFormTable(ref pg, Params.TableParams, 547, 919, 12, sumoper1010450korsumunucen, false);
                    AddText(pg, 19, 979,
                        new [] { "Итого сумма налога, исчисленная к уплате в бюджет по разделу 6" }, Params.NormalTextStyle);
                    AddText(pg, 510, 979, "160", Params.NormalTextStyle);
                    AddText(pg, 395, 978, "2", Params.LessTextStyle6);
                    AddFormTable(ref pg, Params.TableParams, 547, 973, 12, nnrvn2, false);
                    AddText(pg, 19, 1013,
                        new [] { "Итого сумма налога, исчисленная к возмещению по разделу 6" },
                        Params.NormalTextStyle);
                    AddText(pg, 510, 1013, "170", Params.NormalTextStyle);
                    AddText(pg, 373, 1012, "2", Params.LessTextStyle6);
                    AddFormTable(ref pg, Params.TableParams, 547, 1007, 12, znak, false);

                    for (int j = 0; j < 2; j++)
                    {
                        AddText(pg, 19, 185 + j * 158, new [] { "Код операции" }, Params.NormalTextStyle);
                        AddText(pg, 510, 185 + j * 158, "010", Params.NormalTextStyle);
                        // The operation code gets 7 boxes.
                        AddFormTable(ref pg, Params.TableParams, 547, 179 + j * 158, 7,
                            node == null
                                ? string.Empty
                                : (node.Count() > i ? Helpers.Helper.GetPropValue<string>(node[i], "КодОпер") : string.Empty), false);

                        AddText(pg, 19, 219 + j * 158, new [] { "Налоговая база" }, Params.NormalTextStyle);
                        AddText(pg, 510, 219 + j * 158, "020", Params.NormalTextStyle);
                        AddFormTable(ref pg, Params.TableParams, 547, 213 + j * 158, 12,
                            node == null
                                ? string.Empty
                                : (node.Count() > i ? Helpers.Helper.GetPropValue<string>(node[i], "НалБаза") : string.Empty), false);

                        AddText(pg, 19, 249 + j * 158,
                            new [] {"Суммы налога, исчисленные по налоговым ставкам, предусмотренным пунктами",
                                "2, 3 статьи 164 Налогового кодекса Российской Федерации"}, Params.NormalTextStyle);
                        AddText(pg, 510, 256 + j * 158, "030", Params.NormalTextStyle);
                        AddFormTable(ref pg, Params.TableParams, 547, 247 + j * 158, 12,
                            node == null
                                ? string.Empty
                                : (node.Count() > i ? Helpers.Helper.GetPropValue<string>(node[i], "СумНал164") : string.Empty), false);

                        AddText(pg, 19, 284 + j * 158,
                            new [] { "Сумма налоговых вычетов по операциям по реализации товаров (работ, услуг),",
                                "обоснованность применения налоговой ставки 0 процентов по которым",
                                "документально не подтверждена" }, Params.NormalTextStyle);
                        AddText(pg, 510, 291 + j * 158, "040", Params.NormalTextStyle);
                        AddFormTable(ref pg, Params.TableParams, 547, 286 + j * 158, 12,
                            node == null
                                ? string.Empty
                                : (node.Count() > i ? Helpers.Helper.GetPropValue<string>(node[i], "НалВычНеПод") : string.Empty), false);
                        // Moves to the next record for the second block.
                        i++;
                    }
                    // Undoes the last increment, so the outer loop's i++ lands on the first
                    // unprinted record. With 3 records, page one prints 0 and 1; i ends at 2,
                    // drops to 1, then rises to 2. Page two prints record 2 and one empty block; i
                    // ends at 4, drops to 3, then rises to 4. The loop stops after 2 pages.
                    i--;

                    // Footer
                    AddText(pg, 58, 1078, "1", Params.LessTextStyle6);
                    // Footnote 1 says to fill as many sheets as needed.
                    AddText(pg, 65, 1080, "Заполняется необходимое количество листов данного раздела", Params.LessTextStyle8);
                    AddText(pg, 58, 1092, "2", Params.LessTextStyle6);
                    // Footnote 2 says the marked lines are filled on the first page and dashed on
                    // the rest.
                    AddText(pg, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    # endregion

                    // The section returned by Progress replaces PdfSection, so the next page is
                    // added to whatever the callback returns.
                    PdfSection = Progress(PdfSection, 0);
                }
                // Reached only after every page is drawn; MakePdf ignores this value.
                return true;
            }
            catch (Exception ex)
            {
                // Any failure during drawing is rethrown with the section name added, and MakePdf
                // lets it reach the caller.
                throw new Exception(Helpers.Helper.ProcException("Ошибка при обработке раздела 6: ", ex));
            }
        }
        #endregion
    }
}
