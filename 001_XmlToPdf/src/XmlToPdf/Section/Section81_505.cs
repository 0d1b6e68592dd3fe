/*
 * Turns the additional purchase-book sheet entries of a VAT return into paper-form pages. It makes
 * two passes over the same input stream. CountPages streams every КнПокДЛСтр element, works out
 * how many first and continuation pages each one needs, adds them to Params.TotalPages and rewinds
 * the stream. MakePdf then reads the header attributes and walks the entries with a one-entry
 * lookahead, calling ProcSection for the first-sheet pages and ProcSection2 for the continuation
 * pages of each entry. The two methods must produce the same page count that CountPages predicted,
 * so their per-entry formulas mirror each other.
 */
using Infragistics.Documents.Reports.Report.Text;
using System;
using System.Linq;
using System.IO;
using System.Globalization;
using XmlToPdf.Helpers;
using System.Xml.Serialization;
using NDS_1_505;
using NDS_81_505;
using System.Xml;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Renders appendix 1 to section 8 as a pair of page layouts per entry. The header values read
    /// in MakePdf are passed down to both page builders as plain strings.
    /// </summary>
    public class Section81_505 : SectionBase
    {
        #region Конструктор
        /// <summary>
        /// Passes everything to SectionBase, which owns inputStream, Params, PdfSection and the
        /// progress callback used below.
        /// </summary>
        public Section81_505(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }
        #endregion

        #region Подсчет страниц
        /// <summary>
        /// Подсчет страниц
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // The root override lets one serializer read a lone КнПокДЛСтр subtree as if it
                // were a whole document. It is built once here and reused for every entry in the
                // loop.
                XmlRootAttribute xmlRoot = new XmlRootAttribute { ElementName = "КнПокДЛСтр", IsNullable = true };
                XmlSerializer serializer = Helper.GetSerializer(typeof(ФайлДокументКнигаПокупДЛКнПокДЛСтр), xmlRoot);

                // Records whether at least one entry was found, because an empty book still gets a
                // single blank first sheet.
                bool section = false;

                // XmlReader.Create over a Stream leaves the stream open when the reader is
                // disposed, which is why the Seek at the end of the method still works.
                using (XmlReader xmlReader = XmlReader.Create(inputStream))
                {
                    // Each match is one entry; the loop ends when no further КнПокДЛСтр element
                    // follows.
                    while (xmlReader.ReadToFollowing("КнПокДЛСтр"))
                    {
                        section = true;

                        // Every entry gets at least one first-sheet page and one continuation
                        // page, which are the two base pages counted here.
                        Params.TotalPages = Params.TotalPages + 2;

                        // ReadSubtree limits the serializer to the current element, so the outer
                        // reader can continue to the next entry afterwards.
                        ФайлДокументКнигаПокупДЛКнПокДЛСтр page = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)serializer.Deserialize(xmlReader.ReadSubtree());
                        int count = 0, count1 = 0;
                        if (page != null)
                        {
                            int count2 = 0;
                            if (page.ДокПдтвУпл != null)
                                count2 = page.ДокПдтвУпл.Count();

                            int count3 = 0;
                            if (page.ДатаУчТов != null)
                                count3 = page.ДатаУчТов.Length;

                            // Extra first-sheet pages come from the longer of the two per-page
                            // lists, because ProcSection prints item i of both on page i. One page
                            // is already in the base two, so one is subtracted.
                            count = count2 >= count3 ? count2 : count3;
                            if (count > 0)
                                count--;

                            int count4 = 0;
                            if (page.СвПрод != null)
                                count4 = page.СвПрод.Count();

                            // Customs numbers are printed nine per continuation page, so they need
                            // ceil(n / 9) pages; for example, 20 numbers need 3 pages. The larger
                            // of that and the seller count sets the continuation page count.
                            if (page.РегНомТД != null)
                                if ((int)Math.Ceiling((double)(page.РегНомТД.Count() / 9.0)) > count4)
                                    count4 = (int)Math.Ceiling((double)(page.РегНомТД.Count() / 9.0));

                            count1 += count4;
                            // As with the first sheet, one continuation page is already part of
                            // the base two, so only the surplus is counted.
                            if (count1 > 0)
                                count1--;
                        }
                        // Worked example: 3 payment documents, 1 accounting date, 1 seller and 20
                        // customs numbers give count = 2 and count1 = 2, so 2 + 2 + 2 = 6 pages.
                        // This matches 3 pages from ProcSection and 3 from ProcSection2.
                        Params.TotalPages += count + count1;
                    }
                }

                // With no entries, MakePdf renders exactly one blank first sheet, so one page is
                // reserved for it.
                if (!section)
                    Params.TotalPages++;

                // MakePdf reads the same stream from the start, so it has to be rewound here. This
                // requires a seekable stream.
                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (System.InvalidOperationException e)
            {
                // XmlSerializer reports malformed content as InvalidOperationException. That case
                // and plain XML parse errors both surface as NdsException with code 2.
                throw new NdsException(2, e.Message);
            }
            catch (XmlException e)
            {
                throw new NdsException(2, e.Message);
            }
            catch (Exception exc)
            {
                // Any other failure is wrapped in a plain Exception whose message is built by
                // Helper.ProcException with the section prefix.
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 8.1: ", exc));
            }
        }
        #endregion

        #region Создание файла Pdf
        /// <summary>
        /// Создание файла Pdf
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            try
            {
                // The caller can stop rendering through the ref flag; returning false means no
                // pages were produced by this call.
                if (terminate)
                    return false;

                using (XmlReader xmlReader = XmlReader.Create(inputStream))
                {
                    // Same root override as in CountPages, so single entries can be deserialized
                    // out of the larger document.
                    XmlRootAttribute xmlRoot = new XmlRootAttribute { ElementName = "КнПокДЛСтр", IsNullable = true };
                    XmlSerializer serializer = Helper.GetSerializer(typeof(ФайлДокументКнигаПокупДЛКнПокДЛСтр), xmlRoot);

                    // Header attributes are read by position in the stream. If an element is
                    // missing, GetAttribute returns null and the fields later print as empty.
                    xmlReader.ReadToFollowing("Документ");
                    string признСвед8 = xmlReader.GetAttribute("ПризнСвед81");
                    string номКорр = xmlReader.GetAttribute("НомКорр");
                    xmlReader.ReadToFollowing("КнигаПокупДЛ");

                    // Both totals stay as raw decimal strings; they are split into rubles and
                    // kopecks only when printed.
                    string сумНдсвсКПк = xmlReader.GetAttribute("СумНДСИтКПк");
                    string сумНдситП1Р8 = xmlReader.GetAttribute("СумНДСИтП1Р8");

                    // firstPage is true only for the first entry. lastPage turns true once the
                    // lookahead finds no further entry.
                    bool firstPage = true;
                    bool lastPage = false;
                    ФайлДокументКнигаПокупДЛКнПокДЛСтр page = null;
                    // An empty book still prints one first sheet, carrying only the header values
                    // and the totals. No continuation page is printed in this case.
                    if (!xmlReader.ReadToFollowing("КнПокДЛСтр"))
                    {
                        ProcSection(nds, null, признСвед8, номКорр, сумНдсвсКПк, сумНдситП1Р8, true);
                        return true;
                    }
                    // The current entry is read and the next one is fetched ahead. This is how the
                    // loop knows, before rendering, whether the current entry is the last one.
                    ФайлДокументКнигаПокупДЛКнПокДЛСтр curPage = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)serializer.Deserialize(xmlReader.ReadSubtree());
                    if (xmlReader.ReadToFollowing("КнПокДЛСтр"))
                        page = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)serializer.Deserialize(xmlReader.ReadSubtree());
                    else
                        lastPage = true;
                    // Each pass renders one entry, then shifts the lookahead entry into curPage
                    // and fetches another. The loop breaks after the entry flagged as last.
                    while (true)
                    {
                        // terminate is checked again on every pass and between the two sheets, so
                        // a change made during rendering stops output at the next step.
                        if (terminate)
                            return false;

                        // Renders the first-sheet pages for the entry; firstPage controls whether
                        // the header values 001 and 005 carry their flag.
                        ProcSection(nds, curPage, признСвед8, номКорр, сумНдсвсКПк, сумНдситП1Р8, firstPage);
                        if (terminate)
                            return false;

                        ProcSection2(nds, curPage, признСвед8, номКорр, сумНдсвсКПк, сумНдситП1Р8, lastPage);

                        firstPage = false;
                        if (lastPage)
                            break;

                        // Promotes the lookahead entry. The next ReadToFollowing continues after
                        // the subtree that was just deserialized.
                        curPage = page;
                        if (xmlReader.ReadToFollowing("КнПокДЛСтр"))
                            page = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)serializer.Deserialize(xmlReader.ReadSubtree());
                        else
                            lastPage = true;
                    }
                }

                return true;
            }
            catch (System.InvalidOperationException e)
            {
                // Same mapping as in CountPages. An exception already wrapped by ProcSection or
                // ProcSection2 arrives as a plain Exception and falls through to the last catch
                // instead.
                throw new NdsException(2, e.Message);
            }
            catch (XmlException e)
            {
                throw new NdsException(2, e.Message);
            }
            catch (Exception exc)
            {
                // Exceptions already wrapped by the page builders get wrapped a second time here,
                // so the message carries both prefixes.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8.1: ", exc));
            }
        }

        private bool ProcSection(Файл nds, ФайлДокументКнигаПокупДЛКнПокДЛСтр page, string признСвед8, string номКорр,
            string сумНдсвсКПк, string сумНдситП1Р8, bool firstPage)
        {
            try
            {
                //счетчик строек полей документов
                int count_row = 1;

                // Page i shows the i-th ДокПдтвУпл and the i-th ДатаУчТов, so the page count is
                // the longer list. An entry with neither list still gets one page.
                if (page != null)
                {
                    int count = 0, count1 = 0;
                    if (page.ДокПдтвУпл != null)
                        count = page.ДокПдтвУпл.Count();

                    if (page.ДатаУчТов != null)
                        count1 = page.ДатаУчТов.Length;

                    //Общее максимальное кол-во
                    count_row = count >= count1 ? count : count1;

                    //Если нет заполненых полей, то создается одна страница
                    if (count_row == 0) count_row = 1;
                }

                // Each iteration adds one page. Fields that belong to the entry as a whole are
                // repeated on every page, with the trailing flag set from the second page on.
                for (int i = 0; i < count_row; i++)
                {
                    // PdfSection is reassigned by the progress callback at the end of each
                    // iteration, so every page is added to whatever section that callback last
                    // returned.
                    ISectionPage section = PdfSection.AddPage();
                    section.Height = Params.PageHeight;
                    section.Width = Params.PageWidth;

                    //Добавление линий
                    section.AddCanvas(0, 0).Pen = Params.LinePen;

                    //Логотип
                    AddImage(section, Params.Images["s81p0_505"], 60, 18, 88);

                    //НПФЛ
                    AddText(section, 209, 23, "ИНН", Params.NormalTextStyle);

                    // The taxpayer IDs come from the parsed Файл object, not from the streamed
                    // entry. Only ФайлДокументСвНПНПЮЛ supplies a КПП, so for a
                    // ФайлДокументСвНПНПФЛ the КПП cells are printed empty.
                    string _inn = string.Empty, _kpp = string.Empty;
                    if (nds != null)
                        if (nds.Документ != null)
                            if (nds.Документ.СвНП != null)
                            {
                                ФайлДокументСвНПНПФЛ fl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                                if (fl != null)
                                    _inn = fl.ИННФЛ;
                                else
                                {
                                    ФайлДокументСвНПНПЮЛ yl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                                    if (yl != null)
                                    {
                                        _inn = yl.ИННЮЛ;
                                        _kpp = yl.КПП;
                                    }
                                }
                            }

                    AddFormTable(ref section, Params.TableParams, 245, 18, 12, _inn, false);

                    AddText(section, 209, 53, "КПП", Params.NormalTextStyle);

                    AddFormTable(ref section, Params.TableParams, 245, 48, 9, _kpp, false);

                    AddText(section, 420, 53, "Стр.", Params.NormalTextStyle);

                    // The number printed in the 3-cell page box is formatted with
                    // InvariantCulture, so it never gets culture-specific digit grouping.
                    AddFormTable(ref section, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture), false);

                    AddText(section, 671, 101, "Индекс 0000081", Params.BoldTextStyle);

                    AddText(section, 534, 118, "Приложение 1 к разделу 8 декларации", Params.NormalTextStyle10);

                    AddText(section, 0, 137, new string[] { "Сведения из дополнительных листов книги покупок" }, Params.LessTitleTextStyle, TextAlignment.Center);

                    AddText(section, 577, 137, "1", Params.BoldTextStyle6);

                    //Таблица
                    AddText(section, 129, 159, "Показатели", Params.ItalicTextStyle);
                    AddText(section, 159, 175, "1", Params.ItalicTextStyle);

                    AddText(section, 302, 159, "Код строки", Params.ItalicTextStyle);
                    AddText(section, 328, 175, "2", Params.ItalicTextStyle);

                    AddText(section, 509, 159, "Значения показателей", Params.ItalicTextStyle);
                    AddText(section, 564, 175, "3", Params.ItalicTextStyle);

                    AddText(section, 19, 192, new string[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);

                    AddText(section, 321, 198, "001", Params.NormalTextStyle);
                    AddText(section, 73, 205, "2", Params.LessTextStyle6);

                    // The trailing flag is !firstPage, so the value 001 has it cleared only on the
                    // very first page of the whole appendix.
                    AddFormTable(ref section, Params.TableParams, 358, 190, 1, признСвед8, !firstPage);

                    AddText(section, 19, 224, new string[] { "Итоговая сумма налога по книге покупок в рублях", "и копейках" }, Params.NormalTextStyle);

                    AddText(section, 321, 235, "005", Params.NormalTextStyle);

                    AddText(section, 80, 238, "2", Params.LessTextStyle6);

                    // The total is split at the decimal point: "1234.56" gives "1234" for the
                    // 17-cell ruble table and "56" for the 2-cell kopeck table. A value without a
                    // point leaves the kopeck cells empty.
                    string sum = сумНдсвсКПк ?? string.Empty;
                    string[] sums = sum.Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, 229, 17, sums.Any() ? sums[0] : string.Empty, !firstPage);

                    AddText(section, 687, 233, ".", Params.TitleTextStyle);

                    AddFormTable(ref section, Params.TableParams, 698, 229, 2, sums.Count() > 1 ? sums[1] : string.Empty, !firstPage);

                    // Clearing the local copy means pages 2 and later of this entry get the flag
                    // set for 001 and 005, even when this is the first entry.
                    firstPage = false;

                    AddText(section, 19, 266, new string[] { "Порядковый номер" }, Params.NormalTextStyle);

                    AddText(section, 321, 269, "008", Params.NormalTextStyle);

                    // The sequence number is passed with a false flag, so it is printed on every
                    // page of the entry.
                    AddFormTable(ref section, Params.TableParams, 358, 263, 12, Helper.GetPropValue<string>(page, "НомерПор"), false);

                    AddText(section, 19, 304, new string[] { "Код вида операции" }, Params.NormalTextStyle);

                    AddText(section, 321, 303, "010", Params.NormalTextStyle);

                    // All operation codes are joined into one string, each followed by a space.
                    // For example, codes 01 and 02 become "01 02 " and fill the 20-cell table.
                    string КодВидОпер_ = string.Empty;
                    if (page != null)
                        if (page.КодВидОпер != null)
                            for (int j = 0; j < page.КодВидОпер.Length; j++)
                                КодВидОпер_ = КодВидОпер_ + page.КодВидОпер[j] + " ";

                    AddFormTable(ref section, Params.TableParams, 358, 297, 20, КодВидОпер_, i > 0);

                    AddText(section, 19, 337, new string[] { "Номер счета-фактуры продавца" }, Params.NormalTextStyle);

                    AddText(section, 321, 337, "020", Params.NormalTextStyle);

                    // Numbers longer than 44 characters overflow into a second, 40-cell table
                    // below. For example, a 50-character number prints its first 44 characters
                    // above and the remaining 6 below.
                    string счФПрод = Helper.GetPropValue<string>(page, "НомСчФПрод");
                    счФПрод = счФПрод ?? string.Empty;
                    AddFormTable(ref section, Params.TableParams, 358, 331, 22, счФПрод.Count() > 44 ? счФПрод.Substring(0, 44) : счФПрод, i > 0, 1f, 8);

                    string счФПрод2 = счФПрод.Count() > 44 ? счФПрод.Substring(44) : string.Empty;
                    AddFormTable(ref section, Params.TableParams, 16, 365, 40, счФПрод2, i > 0, 5f, 8);

                    // Dates are split at dots into three parts that fill 2, 2 and 4 cells. For
                    // example, "15.03.2021" becomes "15", "03" and "2021"; missing parts print as
                    // empty.
                    string[] дСчФПрод = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null ? new string[0] :
                        Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');

					AddText(section, 19, 506, "Дата счета-фактуры продавца", Params.NormalTextStyle);
					AddText(section, 321, 506, "030", Params.NormalTextStyle);

					AddFormTable(ref section, Params.TableParams, 358, 499, 2, дСчФПрод.Any() ? дСчФПрод[0] ?? string.Empty : string.Empty, i > 0);
					AddText(section, 404, 503, ".", Params.TitleTextStyle);

					AddFormTable(ref section, Params.TableParams, 415, 499, 2, дСчФПрод.Count() > 1 ? дСчФПрод[1] ?? string.Empty : string.Empty, i > 0);
					AddText(section, 461, 503, ".", Params.TitleTextStyle);

					AddFormTable(ref section, Params.TableParams, 472, 499, 4, дСчФПрод.Count() > 2 ? дСчФПрод[2] ?? string.Empty : string.Empty, i > 0);

					AddText(section, 19, 540, new string[] { "Номер исправления счета-фактуры продавца" }, Params.NormalTextStyle);
					AddText(section, 321, 540, "040", Params.NormalTextStyle);
					// The correction number fields 040 and 080 follow the same rule as the other
					// entry-wide fields: they are flagged on every page after the first.
					AddFormTable(ref section, Params.TableParams, 358, 533, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), i > 0);

					string[] дИспрСчФ = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null ? new string[0] :
						Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');

					AddText(section, 19, 574, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);
					AddText(section, 321, 574, "050", Params.NormalTextStyle);

					AddFormTable(ref section, Params.TableParams, 358, 567, 2, дИспрСчФ.Any() ? дИспрСчФ[0] ?? string.Empty : string.Empty, i > 0);
					AddText(section, 404, 571, ".", Params.TitleTextStyle);

					AddFormTable(ref section, Params.TableParams, 415, 567, 2, дИспрСчФ.Count() > 1 ? дИспрСчФ[1] ?? string.Empty : string.Empty, i > 0);
					AddText(section, 461, 571, ".", Params.TitleTextStyle);

					AddFormTable(ref section, Params.TableParams, 472, 567, 4, дИспрСчФ.Count() > 2 ? дИспрСчФ[2] ?? string.Empty : string.Empty, i > 0);

					AddText(section, 19, 603, new string[] { "Номер корректировочного счета-фактуры", "продавца" }, Params.NormalTextStyle);

					AddText(section, 321, 610, "060", Params.NormalTextStyle);

					// The adjustment invoice number uses a 172-character split point instead of
					// 44; anything past it goes into the 40-cell table underneath.
					string кСчФПрод = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
					AddFormTable(ref section, Params.TableParams, 358, 601, 22, кСчФПрод.Length > 172 ? кСчФПрод.Substring(0, 172) : кСчФПрод, i > 0, 1f, 6);

					AddFormTable(ref section, Params.TableParams, 16, 640, 40, кСчФПрод.Length > 172 ? кСчФПрод.Substring(172) : string.Empty, i > 0, 2.5f, 6);

					string[] дКСчФПрод = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null ? new string[0] :
						Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');

					AddText(section, 19, 714, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);

					AddText(section, 321, 714, "070", Params.NormalTextStyle);

					AddFormTable(ref section, Params.TableParams, 358, 708, 2, дКСчФПрод.Any() ? дКСчФПрод[0] ?? string.Empty : string.Empty, i > 0);
					AddText(section, 404, 712, ".", Params.TitleTextStyle);
					AddFormTable(ref section, Params.TableParams, 415, 708, 2, дКСчФПрод.Count() > 1 ? дКСчФПрод[1] ?? string.Empty : string.Empty, i > 0);
					AddText(section, 461, 712, ".", Params.TitleTextStyle);
					AddFormTable(ref section, Params.TableParams, 472, 708, 4, дКСчФПрод.Count() > 2 ? дКСчФПрод[2] ?? string.Empty : string.Empty, i > 0);

					AddText(section, 19, 743, new string[] { "Номер исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
					AddText(section, 321, 750, "080", Params.NormalTextStyle);
					AddFormTable(ref section, Params.TableParams, 358, 742, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), i > 0);

					string[] дИспрКСчФ = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null ? new string[0] :
						Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');

					AddText(section, 19, 782, new string[] { "Дата исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
					AddText(section, 321, 790, "090", Params.NormalTextStyle);

					AddFormTable(ref section, Params.TableParams, 358, 780, 2, дИспрКСчФ.Any() ? дИспрКСчФ[0] ?? string.Empty : string.Empty, i > 0);
					AddText(section, 404, 784, ".", Params.TitleTextStyle);

					AddFormTable(ref section, Params.TableParams, 415, 780, 2, дИспрКСчФ.Count() > 1 ? дИспрКСчФ[1] ?? string.Empty : string.Empty, i > 0);
					AddText(section, 461, 784, ".", Params.TitleTextStyle);

					AddFormTable(ref section, Params.TableParams, 472, 780, 4, дИспрКСчФ.Count() > 2 ? дИспрКСчФ[2] ?? string.Empty : string.Empty, i > 0);

					AddText(section, 19, 820, new string[] { "Номер документа, подтверждающего уплату", "налога" }, Params.NormalTextStyle);
					AddText(section, 58, 834, "3", Params.LessTextStyle6);

					AddText(section, 321, 828, "100", Params.NormalTextStyle);

					// Page i shows only the i-th payment document. When the list is shorter than
					// the page count, this page's number and date are empty.
					string номДоПодУпл = page == null ? string.Empty : page.ДокПдтвУпл == null ? string.Empty :
                        page.ДокПдтвУпл.Count() > i ? (Helper.GetPropValue<string>(page.ДокПдтвУпл[i], "НомДокПдтвУпл") ?? string.Empty) : string.Empty;

                    string датаДоПодУпл = page == null ? string.Empty : page.ДокПдтвУпл == null ? string.Empty :
                        page.ДокПдтвУпл.Count() > i ? Helper.GetPropValue<string>(page.ДокПдтвУпл[i], "ДатаДокПдтвУпл") : string.Empty;

                    // Fields 100 to 120 are flagged by emptiness rather than page position,
                    // because each page carries its own item from the lists.
                    AddFormTable(ref section, Params.TableParams, 358, 818, 22, номДоПодУпл.Length > 44 ? номДоПодУпл.Substring(0, 44) : номДоПодУпл, string.IsNullOrEmpty(номДоПодУпл), 1f, 6);

                    string номДоПодУпл2 = номДоПодУпл.Length > 44 ? номДоПодУпл.Substring(44) : string.Empty;
                    AddFormTable(ref section, Params.TableParams, 16, 858, 40, номДоПодУпл2, string.IsNullOrEmpty(номДоПодУпл), 2.5f, 6);

                    string[] датаДоПодУп = датаДоПодУпл == null ? new string[0] : датаДоПодУпл.Split('.');

                    AddText(section, 19, 933, new string[] { "Дата документа, подтверждающего уплату налога" }, Params.NormalTextStyle);

                    AddText(section, 302, 932, "3", Params.LessTextStyle6);

                    AddText(section, 321, 933, "110", Params.NormalTextStyle);

                    AddFormTable(ref section, Params.TableParams, 358, 926, 2, датаДоПодУп.Any() ? датаДоПодУп[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДоПодУпл));
                    AddText(section, 404, 930, ".", Params.TitleTextStyle);

                    AddFormTable(ref section, Params.TableParams, 415, 926, 2, датаДоПодУп.Count() > 1 ? датаДоПодУп[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДоПодУпл));
                    AddText(section, 461, 930, ".", Params.TitleTextStyle);

                    AddFormTable(ref section, Params.TableParams, 472, 926, 4, датаДоПодУп.Count() > 2 ? датаДоПодУп[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДоПодУпл));

                    // Same per-page indexing as the payment documents. For example, with 3
                    // documents and 1 date, the date appears only on the first page.
                    string датаУчТов = page == null ? string.Empty : page.ДатаУчТов == null ? string.Empty :
                        page.ДатаУчТов.Count() > i ? page.ДатаУчТов[i] : string.Empty;

                    string[] датаУчТоввар = датаУчТов == null ? new string[0] : датаУчТов.Split('.');

                    AddText(section, 19, 962, new string[] { "Дата принятия на учет товаров (работ, услуг),", "имущественных прав" }, Params.NormalTextStyle);
                    AddText(section, 140, 976, "3", Params.LessTextStyle6);
                    AddText(section, 321, 970, "120", Params.NormalTextStyle);

                    AddFormTable(ref section, Params.TableParams, 358, 960, 2, датаУчТоввар.Any() ? датаУчТоввар[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаУчТов));
                    AddText(section, 404, 964, ".", Params.TitleTextStyle);

                    AddFormTable(ref section, Params.TableParams, 415, 960, 2, датаУчТоввар.Count() > 1 ? датаУчТоввар[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаУчТов));
                    AddText(section, 461, 964, ".", Params.TitleTextStyle);

                    AddFormTable(ref section, Params.TableParams, 472, 960, 4, датаУчТоввар.Count() > 2 ? датаУчТоввар[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаУчТов));

                    //Низ
                    AddText(section, 58, 993, "1", Params.LessTextStyle6);
                    AddText(section, 65, 995, "Заполняется необходимое количество листов данного приложения.", Params.LessTextStyle8);

                    AddText(section, 58, 1007, "2", Params.LessTextStyle6);
                    AddText(section, 65, 1009, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    AddText(section, 58, 1021, "3", Params.LessTextStyle6);
                    AddText(section, 65, 1023, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);

                    // The progress callback runs after every finished page and hands back the
                    // section the next page will be added to.
                    PdfSection = Progress.Invoke(PdfSection, 0);
                }

                return true;
            }
            catch (Exception exc)
            {
                // Any failure on a first-sheet page is wrapped with this prefix and propagates out
                // of MakePdf's rendering loop.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8.1 страницы 1: ", exc));
            }
        }
        private bool ProcSection2(Файл nds, ФайлДокументКнигаПокупДЛКнПокДЛСтр page, string признСвед8, string номКорр,
            string сумНдсвсКПк, string сумНдситП1Р8, bool lastPage)
        {
            try
            {
                // The count starts at 1 only for the case where СвПрод is null. A non-null СвПрод
                // replaces it with its own count before the customs-number check.
                int count = 1;
                if (page != null)
                {
                    if (page.СвПрод != null) count = page.СвПрод.Count();
                    if (page.РегНомТД != null) if ((int)Math.Ceiling((double)(page.РегНомТД.Count() / 9.0)) > count) count = (int)Math.Ceiling((double)(page.РегНомТД.Count() / 9.0));
                }

                // Declared outside the page loop, so the customs-number index carries on across
                // pages: page 0 prints indices 0 to 8, page 1 prints 9 to 17, and so on.
                var regNTD = 0;

                for (int i = 0; i < count; i++)
                {
                    ISectionPage section = PdfSection.AddPage();
                    section.Height = Params.PageHeight;
                    section.Width = Params.PageWidth;

                    //Добавление линий
                    section.AddCanvas(0, 0).Pen = Params.LinePen;

                    //Логотип
                    AddImage(section, Params.Images["s81p1_505"], 60, 18, 88);

                    //НПФЛ
                    AddText(section, 209, 23, "ИНН", Params.NormalTextStyle);

                    string _inn = string.Empty, _kpp = string.Empty;
                    if (nds != null)
                        if (nds.Документ != null)
                            if (nds.Документ.СвНП != null)
                            {
                                ФайлДокументСвНПНПФЛ fl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                                if (fl != null)
                                    _inn = fl.ИННФЛ;
                                else
                                {
                                    ФайлДокументСвНПНПЮЛ yl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                                    if (yl != null)
                                    {
                                        _inn = yl.ИННЮЛ;
                                        _kpp = yl.КПП;
                                    }
                                }
                            }

                    AddFormTable(ref section, Params.TableParams, 245, 18, 12, _inn, false);

                    AddText(section, 209, 53, "КПП", Params.NormalTextStyle);

                    AddFormTable(ref section, Params.TableParams, 245, 48, 9, _kpp, false);

                    AddText(section, 420, 53, "Стр.", Params.NormalTextStyle);

                    AddFormTable(ref section, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture), false);

                    AddText(section, 438, 95, "Приложение 1 к разделу 8 декларации (продолжение)", Params.NormalTextStyle10);

                    //Таблица
                    AddText(section, 129, 141, "Показатели", Params.ItalicTextStyle);
                    AddText(section, 159, 164, "1", Params.ItalicTextStyle);

                    AddText(section, 302, 141, "Код строки", Params.ItalicTextStyle);
                    AddText(section, 328, 164, "2", Params.ItalicTextStyle);

                    AddText(section, 509, 141, "Значения показателей", Params.ItalicTextStyle);
                    AddText(section, 564, 164, "3", Params.ItalicTextStyle);

                    AddText(section, 19, 198, new string[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);

                    AddText(section, 322, 197, "130", Params.NormalTextStyle);

                    AddText(section, 137, 197, "1", Params.LessTextStyle6);

                    // Page i shows the i-th seller. СвУчСдТипСведИП supplies only an ИНН;
                    // СвУчСдТипСведЮЛ supplies both ИНН and КПП. Missing sellers leave the cells
                    // empty and flagged.
                    string _ИННпрод = string.Empty, _КППпрод = string.Empty;
                    if (page != null)
                        if (page.СвПрод != null)
                            if (page.СвПрод.Count() > i)
                            {
                                СвУчСдТипСведИП ип = page.СвПрод[i].Item as СвУчСдТипСведИП;
                                if (ип != null)
                                    _ИННпрод = ип.ИННФЛ;
                                else
                                {
                                    СвУчСдТипСведЮЛ юл = page.СвПрод[i].Item as СвУчСдТипСведЮЛ;
                                    if (юл != null)
                                    {
                                        _ИННпрод = юл.ИННЮЛ;
                                        _КППпрод = юл.КПП;
                                    }
                                }
                            }

                    AddFormTable(ref section, Params.TableParams, 358, 191, 12, _ИННпрод, string.IsNullOrEmpty(_ИННпрод));

                    AddText(section, 591, 192, "/", Params.BigTextStyle16);

                    AddFormTable(ref section, Params.TableParams, 604, 191, 9, _КППпрод, string.IsNullOrEmpty(_КППпрод));

                    AddText(section, 19, 262, new string[] { "ИНН / КПП посредника (комиссионера, агента,", "экспедитора, застройщика)" }, Params.NormalTextStyle);

                    AddText(section, 322, 266, "140", Params.NormalTextStyle);

                    // The intermediary is a single value per entry and is filled only on the first
                    // continuation page; later pages leave it empty and flagged.
                    string _ИННпос = string.Empty, _КППпос = string.Empty;
                    if (page != null)
                        if (page.СвПос != null)
                            if (i == 0)
                            {
                                СвУчСдТипСведИП ип = page.СвПос.Item as СвУчСдТипСведИП;
                                if (ип != null)
                                    _ИННпос = ип.ИННФЛ;
                                else
                                {
                                    СвУчСдТипСведЮЛ юл = page.СвПос.Item as СвУчСдТипСведЮЛ;
                                    if (юл != null)
                                    {
                                        _ИННпос = юл.ИННЮЛ;
                                        _КППпос = юл.КПП;
                                    }
                                }
                            }

                    AddFormTable(ref section, Params.TableParams, 358, 260, 12, _ИННпос, string.IsNullOrEmpty(_ИННпос));
                    AddText(section, 591, 261, "/", Params.BigTextStyle16);
                    AddFormTable(ref section, Params.TableParams, 604, 260, 9, _КППпос, string.IsNullOrEmpty(_КППпос));

                    // From here on the vertical position is computed, because the nine customs
                    // rows push the following fields down the page.
                    var top = 325;
                    // Always draws exactly nine rows per page, so the layout stays fixed. For
                    // example, with 20 numbers the third page prints indices 18 and 19 and then
                    // seven empty rows.
                    for (; regNTD < (i + 1) * 9; regNTD++)
                    {
                        AddText(section, 19, top, new string[] { "Регистрационный номер таможенной декларации" }, Params.NormalTextStyle);
                        AddText(section, 322, top, "150", Params.NormalTextStyle);
                        top += 20;

                        // Each row is a 27-cell table placed under its label, and its flag is
                        // always false. The row advances top by 50 in total.
                        AddFormTable(ref section, Params.TableParams, 19, top, 27,
                            page == null ? string.Empty : page.РегНомТД == null ? string.Empty :
                            page.РегНомТД.Count() > regNTD ? page.РегНомТД[regNTD] : string.Empty,
                            false);
                        top += 30;
                    }
                    top += 20;

                    AddText(section, 19, top, new string[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);

                    AddText(section, 322, top, "160", Params.NormalTextStyle);

                    // The currency code and the two amounts below are entry-wide, so they carry
                    // the flag on every page after the first.
                    AddFormTable(ref section, Params.TableParams, 358, top - 6, 3, Helper.GetPropValue<string>(page, "ОКВ"), (i > 0));
                    top += 40;

                    AddText(section, 19, top, new string[] { "Стоимость покупок по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре", "(включая налог), в валюте счета-фактуры" }, Params.NormalTextStyle);

                    AddText(section, 322, top, "170", Params.NormalTextStyle);

                    // Amounts use the same ruble and kopeck split as the first sheet: the part
                    // before the dot goes into 17 cells, the part after it into 2.
                    string стоимПокВ = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимПокупВ") ?? string.Empty;
                    string[] стоимПокВы = стоимПокВ == null ? new string[0] : стоимПокВ.Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, top - 6, 17, стоимПокВы.Any() ? стоимПокВы[0] : string.Empty, (i > 0));

                    AddText(section, 687, top, ".", Params.TitleTextStyle);

                    AddFormTable(ref section, Params.TableParams, 698, top - 6, 2, стоимПокВы.Count() > 1 ? стоимПокВы[1] : string.Empty, (i > 0));
                    top += 60;

                    AddText(section, 19, top, new string[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре,", "принимаемая к вычету, в рублях и копейках" }, Params.NormalTextStyle);

                    AddText(section, 322, top, "180", Params.NormalTextStyle);

                    string СуммНДС = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СумНДС") ?? string.Empty;
                    string[] СуммНДСы = СуммНДС == null ? new string[0] : СуммНДС.Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, top - 6, 17, СуммНДСы.Any() ? СуммНДСы[0] : string.Empty, (i > 0));

                    AddText(section, 687, top, ".", Params.TitleTextStyle);

                    AddFormTable(ref section, Params.TableParams, 698, top - 6, 2, СуммНДСы.Count() > 1 ? СуммНДСы[1] : string.Empty, (i > 0));
                    top += 60;

                    AddText(section, 19, top, new string[] { "Сумма налога всего по Приложению 1 к разделу 8", "в рублях и копейках" }, Params.NormalTextStyle);
                    AddText(section, 131, top + 14, "2", Params.LessTextStyle6);

                    AddText(section, 322, top, "190", Params.NormalTextStyle);

                    string сумНдсВс1Р8 = сумНдситП1Р8 ?? string.Empty;
                    string[] сумНдсВс1Р8ы = сумНдсВс1Р8 == null ? new string[0] : сумНдсВс1Р8.Split('.');
                    // The appendix total is left unflagged only on the final page of the final
                    // entry. For example, if the last entry has two continuation pages, only i = 1
                    // gets false.
                    AddFormTable(ref section, Params.TableParams, 358, top - 6, 17, сумНдсВс1Р8ы.Any() ? сумНдсВс1Р8ы[0] : string.Empty, !((i == count - 1) && lastPage));

                    AddText(section, 687, top, ".", Params.TitleTextStyle);

                    AddFormTable(ref section, Params.TableParams, 698, top - 6, 2, сумНдсВс1Р8ы.Count() > 1 ? сумНдсВс1Р8ы[1] : string.Empty, !((i == count - 1) && lastPage));

                    //Низ
                    AddText(section, 58, 1010, "1", Params.LessTextStyle6);
                    AddText(section, 65, 1012, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);

                    AddText(section, 58, 1024, "2", Params.LessTextStyle6);
                    AddText(section, 65, 1026, "Указывается на последней странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    // As on the first sheet, each finished page is reported and the returned
                    // section receives the next page.
                    PdfSection = Progress.Invoke(PdfSection, 0);
                }

                return true;
            }
            catch (Exception exc)
            {
                // Continuation-page failures get their own prefix before MakePdf wraps them again.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8.1 страницы 2: ", exc));
            }
        }
        #endregion
    }
}
