/*
 * Lays out section 4 of the VAT return on as many fixed-size PDF pages as its data needs.
 * CountPages adds the section's page total to Params.TotalPages before drawing starts, and MakePdf
 * calls ProcSection, which uses the same count formula to draw each page. The page count is the
 * largest of three numbers: the return corrections, the price corrections, and the operations
 * divided by four and rounded up. It is never below one. Every page repeats the header, one return
 * correction and one price correction chosen by page index, and four operation blocks, while the
 * section totals appear only on the first page.
 */
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using System;
using System.IO;
using XmlToPdf.Helpers;
using System.Linq;
using System.Globalization;

namespace XmlToPdf.Section
{
    public class Section4_505 : SectionBase
    {
        public Section4_505(
            Stream inputStream,
            GlobalParams globalParams,
            Func<ISection, int, ISection> progress,
            ISection section = null)
            : base(
            inputStream,
            globalParams,
            progress,
            section)
        {
        }

        /// <summary>
        /// Adds this section's page count to Params.TotalPages and always returns true unless it
        /// throws; terminate is neither read nor changed here.
        /// </summary>
        public override bool CountPages(NDS_1_505.Файл nds, ref bool terminate)
        {
            try
            {
                // Pages are counted when blank pages are enabled or IsBlankSection reports
                // false; otherwise the running total stays unchanged.
                if (Params.BlankPages || !IsBlankSection())
                {

                    var count = 1;
                    var kor0 = 0;
                    var kor1 = 0;
                    var list = 0;
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалПодтв0 != null)
                    {
                        if (nds.Документ.НДС.НалПодтв0.КорНБВозврТов != null)
                            kor0 = nds.Документ.НДС.НалПодтв0.КорНБВозврТов.Count();
                        if (nds.Документ.НДС.НалПодтв0.КорНБИзмЦен != null)
                            kor1 = nds.Документ.НДС.НалПодтв0.КорНБИзмЦен.Count();
                        // Four operations fit on a page, so the count is rounded up: 9 operations
                        // give Math.Ceiling(9 / 4d) = 3 pages, and the 4d keeps the division in
                        // floating point so it does not truncate to 2.
                        if (nds.Документ.НДС.НалПодтв0.СумОпер4 != null)
                            list = (int)Math.Ceiling(nds.Документ.НДС.НалПодтв0.СумОпер4.Count() / 4d);
                        // Each correction list needs one page per entry, so the largest count
                        // wins: 2 return corrections, 5 price corrections and 9 operations give
                        // max(2, 5, 3) = 5 pages.
                        count = kor0 > kor1 ? kor0 : kor1;
                        count = list > count ? list : count;
                    }

                    // A missing section or empty lists still give one page, so the form is always
                    // printed at least once.
                    if (count < 1)
                        count = 1;
                    Params.TotalPages += count;
                }
                return true;
            }
            catch (Exception exc)
            {
                // Wraps any failure with a section 4 prefix and passes the inner exception to
                // Helper.ProcException for the message.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 4: ", exc));
            }
        }

        /// <summary>
        /// Draws nothing and returns false once terminate is set; otherwise it draws the whole
        /// section and returns true, since ProcSection either finishes or throws.
        /// </summary>
        public override bool MakePdf(NDS_1_505.Файл nds, ref bool terminate)
        {
            if (terminate)
                return false;

            ProcSection(nds);

            return true;
        }

        private bool ProcSection(NDS_1_505.Файл nds)
        {
            try
            {


                // Repeats the page-count formula of CountPages; both must change together or the
                // pages drawn will no longer match the total counted beforehand.
                var count = 1;
                var kor0 = 0;
                var kor1 = 0;
                var list = 0;
                // data is the running index into СумОпер4 and is declared outside the page loop,
                // so each page resumes where the previous one stopped.
                var data = 0;
                if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалПодтв0 != null)
                {
                    if (nds.Документ.НДС.НалПодтв0.КорНБВозврТов != null)
                        kor0 = nds.Документ.НДС.НалПодтв0.КорНБВозврТов.Count();
                    if (nds.Документ.НДС.НалПодтв0.КорНБИзмЦен != null)
                        kor1 = nds.Документ.НДС.НалПодтв0.КорНБИзмЦен.Count();
                    if (nds.Документ.НДС.НалПодтв0.СумОпер4 != null)
                        list = (int)Math.Ceiling(nds.Документ.НДС.НалПодтв0.СумОпер4.Count() / 4d);
                    count = kor0 > kor1 ? kor0 : kor1;
                    count = list > count ? list : count;
                }

                if (count < 1)
                    count = 1;

                // One pass draws one complete form page; rows whose list has run out are drawn
                // with empty values, so every page keeps the full layout.
                for (int page = 0; page < count; page++)
                {
                    // создаем страницу и задаем размеры и поля
                    ISectionPage p = PdfSection.AddPage();
                    // высота страницы
                    p.Height = Params.PageHeight;
                    // ширина страницы
                    p.Width = Params.PageWidth;
                    // настойки линии 
                    p.AddCanvas().Pen = Params.LinePen;
                    // Header image drawn at the same place on every page, looked up by key in
                    // Params.Images.
                    AddImage(p, Params.Images["s4p0_505"], 60, 18, 88, true);
                    // лейбл к инн
                    this.AddText(p, 209, 23, "ИНН", Params.NormalTextStyle, null);
                    // ИНН and КПП stay empty when the taxpayer block is missing; an individual
                    // taxpayer fills only ИНН, while a legal entity fills both.
                    var inn = string.Empty;
                    var kpp = string.Empty;
                    if (nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        if (nds.Документ.СвНП.Item is NDS_1_505.ФайлДокументСвНПНПФЛ)
                            inn = ((NDS_1_505.ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item).ИННФЛ;
                        else if (nds.Документ.СвНП.Item is NDS_1_505.ФайлДокументСвНПНПЮЛ)
                        {
                            inn = ((NDS_1_505.ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).ИННЮЛ;
                            kpp = ((NDS_1_505.ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).КПП;
                        }
                    }
                    AddFormTable(ref p, Params.TableParams, 245, 18, 12, inn, false);
                    this.AddText(p, 209, 53, "КПП", Params.NormalTextStyle, null);
                    AddFormTable(ref p, Params.TableParams, 245, 48, 9, kpp, false);
                    this.AddText(p, 420, 53, "Стр.", Params.NormalTextStyle, null);
                    // The page number is formatted with the invariant culture, so the printed
                    // digits do not depend on the current culture.
                    AddFormTable(ref p, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);
                    // The title is passed as two strings, one per printed line, and centred across
                    // the page.
                    AddText(p, 0, 99, new string[] { "Раздел 4. Расчет суммы налога по операциям по реализации товаров (работ, услуг), обоснованность", "применения налоговой ставки 0 процентов по которым документально подтверждена" }, Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);


                    // Marker pointing to footnote 1 at the page bottom; the small "2" markers
                    // beside the later row labels point to footnote 2.
                    this.AddText(p, 684, 114, "1", Params.BoldTextStyle6, null);
                    this.AddText(p, 236, 135, "Показатели", Params.LessTextStyle8, null);
                    this.AddText(p, 253, 150, "1", Params.LessTextStyle8, null);
                    this.AddText(p, 493, 135, "Код строки", Params.LessTextStyle8, null);
                    this.AddText(p, 517, 150, "2", Params.LessTextStyle8, null);
                    this.AddText(p, 590, 135, "Значения показателей", Params.LessTextStyle8, null);
                    this.AddText(p, 658, 150, "3", Params.LessTextStyle8, null);


                    // Form rows 060 to 080 take the return correction whose index equals the page
                    // number, so page 0 shows the first entry and page 3 the fourth; a null
                    // anywhere in the chain, or an index past the list end, gives an empty string.
                    var val0 = nds.Документ == null ? string.Empty
                        : nds.Документ.НДС == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0 == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБВозврТов == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБВозврТов.Count() > page ? nds.Документ.НДС.НалПодтв0.КорНБВозврТов[page].КодОпер : string.Empty;
                    var val1 = nds.Документ == null ? string.Empty
                        : nds.Документ.НДС == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0 == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБВозврТов == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБВозврТов.Count() > page ? nds.Документ.НДС.НалПодтв0.КорНБВозврТов[page].НалБаза : string.Empty;
                    var val2 = nds.Документ == null ? string.Empty
                        : nds.Документ.НДС == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0 == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБВозврТов == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБВозврТов.Count() > page ? nds.Документ.НДС.НалПодтв0.КорНБВозврТов[page].НалВосст : string.Empty;
                    // Form rows 090 to 110 follow the same rule with the price-change corrections,
                    // indexed by page independently of the return corrections: with 1 return
                    // correction and 3 price corrections, pages 1 and 2 show only price data.
                    var val3 = nds.Документ == null ? string.Empty
                        : nds.Документ.НДС == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0 == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен.Count() > page ? nds.Документ.НДС.НалПодтв0.КорНБИзмЦен[page].КодОпер : string.Empty;
                    var val4 = nds.Документ == null ? string.Empty
                        : nds.Документ.НДС == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0 == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен.Count() > page ? nds.Документ.НДС.НалПодтв0.КорНБИзмЦен[page].КорНалБазаУв : string.Empty;
                    var val5 = nds.Документ == null ? string.Empty
                        : nds.Документ.НДС == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0 == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен == null ? string.Empty
                        : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен.Count() > page ? nds.Документ.НДС.НалПодтв0.КорНБИзмЦен[page].КорНалБазаУм : string.Empty;
                    var val6 = string.Empty;
                    var val7 = string.Empty;
                    // The section totals belong to the first page only, as footnote 2 states;
                    // later pages leave rows 120 and 130 empty.
                    if (page == 0)
                    {
                        // The total is read through a dotted property path, and a null result
                        // becomes an empty string so StartsWith cannot fail.
                        var val7str = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумИсчислИтог");
                        val7str = val7str ?? string.Empty;
                        // The sign picks the row: "2300" goes to row 120 and leaves row 130 empty,
                        // while "-1500" leaves row 120 empty and puts "1500" in row 130 with the
                        // minus sign dropped.
                        val6 = val7str.StartsWith("-") ? string.Empty : val7str;
                        val7 = val7str.StartsWith("-") ? val7str.Substring(1) : string.Empty;
                    }
                    // Fixed block for rows 060 to 130 near the page bottom; each label and its row
                    // code share a y value, and the cell table mostly starts 6 points lower in y
                    // so the text lines up with the cells.
                    AddText(p, 19, 822, new string[] { "Код операции" }, Params.NormalTextStyle, null);
                    this.AddText(p, 510, 822, "060", Params.NormalTextStyle, null);
                    AddFormTable(ref p, Params.TableParams, 547, 816, 7, val0, false);
                    AddText(p, 19, 853, new string[] { "Налоговая база" }, Params.NormalTextStyle, null);
                    this.AddText(p, 510, 853, "070", Params.NormalTextStyle, null);
                    this.AddText(p, 112, 852, "2", Params.LessTextStyle6, null);
                    AddFormTable(ref p, Params.TableParams, 547, 847, 12, val1, false);
                    AddText(p, 19, 883, new string[] { "Сумма налога, ранее принятая к вычету и подлежащая восстановлению" }, Params.NormalTextStyle, null);
                    this.AddText(p, 510, 883, "080", Params.NormalTextStyle, null);
                    this.AddText(p, 430, 882, "2", Params.LessTextStyle6, null);
                    AddFormTable(ref p, Params.TableParams, 547, 877, 12, val2, false);
                    AddText(p, 19, 913, new string[] { "Код операции" }, Params.NormalTextStyle, null);
                    this.AddText(p, 510, 913, "090", Params.NormalTextStyle, null);
                    AddFormTable(ref p, Params.TableParams, 547, 907, 7, val3, false);
                    AddText(p, 19, 938, new string[] { "Сумма, на которую корректируется налоговая база при увеличении цены", "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle, null);
                    this.AddText(p, 510, 946, "100", Params.NormalTextStyle, null);
                    this.AddText(p, 238, 952, "2", Params.LessTextStyle6, null);
                    AddFormTable(ref p, Params.TableParams, 547, 937, 12, val4, false);
                    AddText(p, 19, 974, new string[] { "Сумма, на которую корректируется налоговая база при уменьшении цены", "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle, null);
                    this.AddText(p, 510, 982, "110", Params.NormalTextStyle, null);
                    this.AddText(p, 238, 988, "2", Params.LessTextStyle6, null);
                    AddFormTable(ref p, Params.TableParams, 547, 973, 12, val5, false);
                    AddText(p, 19, 1016, new string[] { "Итого сумма налога, исчисленная к возмещению по разделу 4" }, Params.NormalTextStyle, null);
                    this.AddText(p, 510, 1016, "120", Params.NormalTextStyle, null);
                    this.AddText(p, 373, 1014, "2", Params.LessTextStyle6, null);
                    AddFormTable(ref p, Params.TableParams, 547, 1010, 12, val6, false);
                    AddText(p, 19, 1046, new string[] { "Итого сумма налога, исчисленная к уплате по разделу 4" }, Params.NormalTextStyle, null);
                    this.AddText(p, 510, 1046, "130", Params.NormalTextStyle, null);
                    this.AddText(p, 339, 1045, "2", Params.LessTextStyle6, null);
                    AddFormTable(ref p, Params.TableParams, 547, 1039, 12, val7, false);

                    // listPage is the block's slot on the current page, from 0 to 3, and restarts
                    // at zero on every page while data keeps counting.
                    var listPage = 0;
                    // Runs until data reaches (page + 1) * 4, so page 0 takes operations 0 to 3
                    // and page 2 takes 8 to 11, whatever the list length.
                    for (; data < (page + 1) * 4; data++)
                    {
                        // Past the end of СумОпер4, or with any link in the chain missing, all
                        // five values are empty and an empty block is drawn.
                        var val010 = nds.Документ == null ? string.Empty
                            : nds.Документ.НДС == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0 == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > data ? nds.Документ.НДС.НалПодтв0.СумОпер4[data].КодОпер : string.Empty;
                        var val020 = nds.Документ == null ? string.Empty
                            : nds.Документ.НДС == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0 == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > data ? nds.Документ.НДС.НалПодтв0.СумОпер4[data].НалБаза : string.Empty;
                        var val030 = nds.Документ == null ? string.Empty
                            : nds.Документ.НДС == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0 == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > data ? nds.Документ.НДС.НалПодтв0.СумОпер4[data].НалВычПод : string.Empty;
                        var val040 = nds.Документ == null ? string.Empty
                            : nds.Документ.НДС == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0 == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > data ? nds.Документ.НДС.НалПодтв0.СумОпер4[data].НалНеПод : string.Empty;
                        var val050 = nds.Документ == null ? string.Empty
                            : nds.Документ.НДС == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0 == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty
                            : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > data ? nds.Документ.НДС.НалПодтв0.СумОпер4[data].НалВосст : string.Empty;

                        // Blocks are stacked 162 points apart: slot 2 puts the operation code
                        // label at 174 + 2 * 162 = 498.
                        AddText(p, 19, 174 + listPage * 162, new string[] { "Код операции" }, Params.NormalTextStyle, null);
                        this.AddText(p, 510, 174 + listPage * 162, "010", Params.NormalTextStyle, null);
                        AddFormTable(ref p, Params.TableParams, 547, 168 + listPage * 162, 7, val010, false);
                        AddText(p, 19, 204 + listPage * 162, new string[] { "Налоговая база" }, Params.NormalTextStyle, null);
                        this.AddText(p, 510, 204 + listPage * 162, "020", Params.NormalTextStyle, null);
                        AddFormTable(ref p, Params.TableParams, 547, 198 + listPage * 162, 12, val020, false);
                        AddText(p, 19, 230 + listPage * 162, new string[] { "Налоговые вычеты по операциям, обоснованность применения налоговой ставки", "0 процентов по которым документально подтверждена" }, Params.NormalTextStyle, null);
                        this.AddText(p, 510, 230 + listPage * 162, "030", Params.NormalTextStyle, null);
                        AddFormTable(ref p, Params.TableParams, 547, 228 + listPage * 162, 12, val030, false);
                        // The label for row 040 spans three printed lines and starts at 261, while
                        // its cells start at 263, unlike the other rows, whose cells sit at or
                        // above their label.
                        AddText(p, 19, 261 + listPage * 162, new string[] { "Сумма налога, ранее исчисленная по операциям, обоснованность применения", "налоговой ставки 0 процентов по которым ранее не была документально", "подтверждена" }, Params.NormalTextStyle, null);
                        this.AddText(p, 510, 261 + listPage * 162, "040", Params.NormalTextStyle, null);
                        AddFormTable(ref p, Params.TableParams, 547, 263 + listPage * 162, 12, val040, false);
                        AddText(p, 19, 306 + listPage * 162, new string[] { "Сумма налога, ранее принятая к вычету и подлежащая восстановлению" }, Params.NormalTextStyle, null);
                        this.AddText(p, 510, 306 + listPage * 162, "050", Params.NormalTextStyle, null);
                        AddFormTable(ref p, Params.TableParams, 547, 299 + listPage * 162, 12, val050, false);
                        // Advancing the slot here moves the next block down by 162 points.
                        listPage++;
                    }

                    // Footnotes are drawn on every page; their numbers "1" and "2" match the
                    // markers placed beside the title and the row labels.
                    this.AddText(p, 58, 1078, "1", Params.LessTextStyle6, null);
                    this.AddText(p, 65, 1080, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8, null);
                    this.AddText(p, 58, 1092, "2", Params.LessTextStyle6, null);
                    this.AddText(p, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8, null);

                    // After each page, the progress callback receives the current section, and its
                    // return value replaces PdfSection, so the next page is added to whatever
                    // section it returned.
                    PdfSection = Progress(PdfSection, 0);
                }

                // Reached only after every page is drawn; any failure throws instead of returning
                // false.
                return true;
            }
            catch (Exception exc)
            {
                // Wraps errors from data access or drawing with a section 4 prefix and passes the
                // inner exception to Helper.ProcException.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 4: ", exc));
            }
        }
    }
}
