/*
 * Turns the purchase-ledger extra-sheet entries (КнПокДЛСтр) of a VAT return XML stream into
 * printed form pages. CountPages first scans the stream to add the needed page count to
 * Params.TotalPages, then rewinds it. MakePdf re-reads the same stream, takes the header
 * attributes, and for each entry calls ProcSection for the invoice and payment sheets and then
 * ProcSection2 for the seller, customs and tax sheets. Both drawing methods add pages to the
 * shared PdfSection and take the taxpayer INN/KPP from the already parsed Файл. Both passes split
 * pages the same way: one sheet per payment document or acceptance date, and one per seller or per
 * nine customs numbers.
 */
namespace XmlToPdf.Section
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;
    using Helpers;
    using Infragistics.Documents.Reports.Graphics;
    using Infragistics.Documents.Reports.Report.Section;
    using NDS_1_506;
    using NDS_81_506;

    /// <summary>
    /// Раздел 8.1 декларация 506 формата.
    /// </summary>
    public class Section81_506 : SectionBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:XmlToPdf.Section.Section81_506"/> class.
        /// </summary>
        /// <param name="inputStream">Входной поток.</param>
        /// <param name="globalParams">Глобальные параметры.</param>
        /// <param name="progress">Прогресс.</param>
        /// <param name="section">Раздел.</param>
        public Section81_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Расчитывает количество страниц в отчете.
        /// </summary>
        /// <param name="nds">Данные xml.</param>
        /// <param name="terminate">Флаг остановки.</param>
        /// <returns>Успешно расчитан или нет.</returns>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // The root name КнПокДЛСтр lets each entry be deserialized on its own from a
                // subtree reader, so the whole ledger is never loaded into memory at once.
                var serializer = Helper.GetSerializer(typeof(NDS_81_505.ФайлДокументКнигаПокупДЛКнПокДЛСтр), new XmlRootAttribute { ElementName = "КнПокДЛСтр", IsNullable = true });
                // Records whether any entry was seen; with none, one blank form page is counted
                // after the loop.
                var result = false;
                // XmlReader.Create over a Stream leaves the stream open when the reader is
                // disposed, which the rewind after the loop depends on.
                using (var xReader = XmlReader.Create(inputStream))
                {
                    // ReadToFollowing only moves forward, so every КнПокДЛСтр element at any depth
                    // is visited exactly once, in document order.
                    while (xReader.ReadToFollowing("КнПокДЛСтр"))
                    {
                        result = true;
                        // Every entry needs at least two pages, one from ProcSection and one from
                        // ProcSection2; the extra pages are added below as each block count minus
                        // one.
                        Params.TotalPages += 2;
                        // ReadSubtree limits deserialization to the current element, and the outer
                        // reader resumes after it on the next ReadToFollowing call.
                        var page = (NDS_81_505.ФайлДокументКнигаПокупДЛКнПокДЛСтр)serializer.Deserialize(xReader.ReadSubtree());
                        var block1 = 0;
                        var block2 = 0;
                        if (page != null)
                        {
                            // A null list counts as zero items here, just as it does in the
                            // drawing methods.
                            var dokSchFAprCount = 0;
                            if (page.ДокПдтвУпл != null)
                            {
                                dokSchFAprCount = page.ДокПдтвУпл.Count();
                            }

                            var dataUchTovCount = 0;
                            if (page.ДатаУчТов != null)
                            {
                                dataUchTovCount = page.ДатаУчТов.Count();
                            }

                            // ProcSection draws one page per payment document or acceptance date,
                            // whichever list is longer. Example: 3 payment documents and 1 date
                            // give block1 = 3, reduced to 2 below because one page is already
                            // counted.
                            block1 = (dokSchFAprCount >= dataUchTovCount) ? dokSchFAprCount : dataUchTovCount;
                            if (block1 > 0)
                            {
                                block1--;
                            }

                            var svUchSdCount = 0;
                            if (page.СвПрод != null)
                            {
                                svUchSdCount = page.СвПрод.Count();
                            }

                            // ProcSection2 prints nine customs declaration numbers per page, so
                            // its page count is the larger of the seller count and ceil(count /
                            // 9). Example: 2 sellers and 20 numbers give ceil(20/9) = 3, so block2
                            // ends as 2. With the block1 example the entry totals 2 + 2 + 2 = 6
                            // pages.
                            if (page.РегНомТД != null && (int)Math.Ceiling(((double)page.РегНомТД.Count()) / 9) > svUchSdCount)
                            {
                                svUchSdCount = (int)Math.Ceiling(((double)page.РегНомТД.Count()) / 9);
                            }

                            block2 += svUchSdCount;
                            // The check keeps a zero count from turning negative. An entry with
                            // empty lists therefore still adds exactly its two base pages.
                            if (block2 > 0)
                            {
                                block2--;
                            }
                        }

                        Params.TotalPages += block1 + block2;
                    }
                }

                // With no entries, MakePdf still draws one ProcSection page with empty values and
                // no ProcSection2 page, so one page is counted.
                if (!result)
                {
                    Params.TotalPages++;
                }

                // MakePdf reads from the stream's current position and never seeks, so it relies
                // on this rewind after counting.
                inputStream.Seek(0, SeekOrigin.Begin);

                return true;
            }
            catch (InvalidOperationException ex)
            {
                // XmlSerializer reports malformed content as InvalidOperationException. It and
                // XmlException both become NdsException with code 2, while any other error is
                // rethrown with a section-specific message prefix.
                throw new NdsException(2, ex.Message);
            }
            catch (XmlException ex)
            {
                throw new NdsException(2, ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(
                    Helper.ProcException("Ошибка при подсчете страниц по разделу 8.1: ", ex));
            }
        }

        /// <summary>
        /// Создает раздел 8.1 пдф формата.
        /// </summary>
        /// <param name="nds">Данные xml.</param>
        /// <param name="terminate">Флаг остановки.</param>
        /// <returns>Создан раздел или нет.</returns>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            try
            {
                // terminate is checked before any reading and again around each entry. A
                // cancellation stops drawing between pages and returns false instead of throwing.
                if (terminate)
                {
                    return false;
                }

                using (var xReader = XmlReader.Create(inputStream))
                {
                    var serializer = Helper.GetSerializer(typeof(ФайлДокументКнигаПокупДЛКнПокДЛСтр), new XmlRootAttribute { ElementName = "КнПокДЛСтр", IsNullable = true });
                    // Header attributes are read in document order: ПризнСвед81 and НомКорр from
                    // Документ, then both tax totals from КнигаПокупДЛ. They must come before the
                    // first entry because the reader cannot move back.
                    xReader.ReadToFollowing("Документ");
                    var признСвед8 = xReader.GetAttribute("ПризнСвед81");
                    var номКорр = xReader.GetAttribute("НомКорр");
                    xReader.ReadToFollowing("КнигаПокупДЛ");
                    var сумНДСИтП1Р81 = xReader.GetAttribute("СумНДСИтП1Р8");
                    var сумНДСИтКПк = xReader.GetAttribute("СумНДСИтКПк");
                    var firstPage = true;
                    var isLastpage = false;
                    ФайлДокументКнигаПокупДЛКнПокДЛСтр page1 = null;
                    // No entries at all: one ProcSection page is drawn with a null entry, so only
                    // the header values and the taxpayer codes appear.
                    if (!xReader.ReadToFollowing("КнПокДЛСтр"))
                    {
                        ProcSection(nds, null, признСвед8, номКорр, сумНДСИтКПк, сумНДСИтП1Р81, true);
                        return true;
                    }

                    ФайлДокументКнигаПокупДЛКнПокДЛСтр page2 = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)serializer.Deserialize(xReader.ReadSubtree());
                    if (xReader.ReadToFollowing("КнПокДЛСтр"))
                    {
                        page1 = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)serializer.Deserialize(xReader.ReadSubtree());
                    }
                    else
                    {
                        isLastpage = true;
                    }

                    // Each pass draws the current entry, moves the look-ahead entry into page2 and
                    // tries to read one more. Example with entries A and B: A is drawn with
                    // isLastpage false, B moves into page2, the failed read sets isLastpage, and B
                    // is drawn as last before the break.
                    while (true)
                    {
                        if (terminate)
                        {
                            return false;
                        }

                        ProcSection(nds, page2, признСвед8, номКорр, сумНДСИтКПк, сумНДСИтП1Р81, firstPage);
                        if (terminate)
                        {
                            return false;
                        }

                        // ProcSection2 must follow ProcSection for the same entry so that the
                        // entry's sheets stay in form order in PdfSection.
                        ProcSection2(nds, page2, признСвед8, номКорр, сумНДСИтКПк, сумНДСИтП1Р81, isLastpage);
                        firstPage = false;
                        if (isLastpage)
                        {
                            break;
                        }

                        // The look-ahead entry becomes current before the next read overwrites
                        // page1.
                        page2 = page1;
                        if (xReader.ReadToFollowing("КнПокДЛСтр"))
                        {
                            page1 = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)serializer.Deserialize(xReader.ReadSubtree());
                        }
                        else
                        {
                            isLastpage = true;
                        }
                    }
                }

                return true;
            }
            catch (InvalidOperationException ex)
            {
                throw new NdsException(2, ex.Message);
            }
            catch (XmlException ex)
            {
                throw new NdsException(2, ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(
                    Helper.ProcException("Ошибка при обработке раздела 8.1: ", ex));
            }
        }

        /// <summary>
        /// Создает первую страницу раздела 8.1 пдф формата.
        /// </summary>
        /// <param name="nds">Данные xml.</param>
        /// <param name="page">Данные xml.</param>
        /// <param name="признСвед8">Признак сведений 8.</param>
        /// <param name="номКорр">Номер корректировки.</param>
        /// <param name="сумНдсвсКПк">Сумма НДС.</param>
        /// <param name="сумНдситП1Р8">Сумма НДС.</param>
        /// <param name="firstPage">Признак первой страницы.</param>
        /// <returns>Создан раздел или нет.</returns>
        private bool ProcSection(Файл nds, ФайлДокументКнигаПокупДЛКнПокДЛСтр page, string признСвед8, string номКорр, string сумНдсвсКПк, string сумНдситП1Р8, bool firstPage)
        {
            try
            {
                // The number of pages for this entry is the longer of the payment-document and
                // acceptance-date lists, but at least one. An entry with neither list, or a null
                // page, still gets one sheet.
                var entriesCount1 = 1;
                if (page != null)
                {
                    var dokSchFAprCount = 0;
                    if (page.ДокПдтвУпл != null)
                    {
                        dokSchFAprCount = page.ДокПдтвУпл.Count();
                    }

                    var dataUchTovCount = 0;
                    if (page.ДатаУчТов != null)
                    {
                        dataUchTovCount = page.ДатаУчТов.Count();
                    }

                    entriesCount1 = (dokSchFAprCount >= dataUchTovCount) ? dokSchFAprCount : dataUchTovCount;
                    if (entriesCount1 == 0)
                    {
                        entriesCount1 = 1;
                    }
                }

                // Page i shows the i-th payment document and the i-th acceptance date. When one
                // list is shorter, its fields on the later pages get empty values.
                for (var i = 0; i < entriesCount1; i++)
                {
                    // Every page takes its size from Params, and all coordinates below are fixed
                    // positions on that form. Moving a field means moving its label, its code and
                    // its cells together.
                    var page1 = PdfSection.AddPage();
                    page1.Height = Params.PageHeight;
                    page1.Width = Params.PageWidth;
                    var graph = page1.AddCanvas(0, 0);
                    graph.Pen = Params.LinePen;
                    AddBarcodeWithBlackSquares(page1, Params.Images["s81p0_506"], 20, 18);
                    AddText(page1, 229, 23, "ИНН", Params.NormalTextStyle);
                    var inn = string.Empty;
                    var kpp = string.Empty;
                    // An individual taxpayer supplies only an INN, and a legal entity supplies
                    // both INN and KPP. With neither, or with no parsed header, both cells stay
                    // empty. ProcSection2 repeats this same block.
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var флнп = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (флнп != null)
                        {
                            inn = флнп.ИННФЛ;
                        }
                        else
                        {
                            var юлнп = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (юлнп != null)
                            {
                                inn = юлнп.ИННЮЛ;
                                kpp = юлнп.КПП;
                            }
                        }
                    }

                    AddFormTable(ref page1, Params.TableParams, 265, 18, 12, inn);
                    AddText(page1, 229, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 265, 48, 9, kpp);
                    AddText(page1, 440, 53, "Стр.", Params.NormalTextStyle);
                    // Params.PageNumber is printed as three zero-padded digits, so 7 prints as
                    // 007.
                    AddFormTable(ref page1, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));
                    AddText(page1, 671, 101, "Индекс 0000081", Params.BoldTextStyle);
                    AddText(page1, 534, 118, "Приложение 1 к разделу 8 декларации", Params.NormalTextStyle10);
                    AddText(
                        page1,
                        0,
                        137,
                        new[] { "Сведения из дополнительных листов книги покупок" },
                        Params.LessTitleTextStyle,
                        Infragistics.Documents.Reports.Report.TextAlignment.Center);
                    AddText(page1, 577, 137, "1", Params.BoldTextStyle6);

                    AddText(page1, 129, 159, "Показатели", Params.ItalicTextStyle);
                    AddText(page1, 159, 175, "1", Params.ItalicTextStyle);
                    AddText(page1, 302, 159, "Код строки", Params.ItalicTextStyle);
                    AddText(page1, 328, 175, "2", Params.ItalicTextStyle);
                    AddText(page1, 509, 159, "Значения показателей", Params.ItalicTextStyle);
                    AddText(page1, 564, 175, "3", Params.ItalicTextStyle);

                    AddText(
                        page1,
                        19,
                        192,
                        new[] { "Признак актуальности ранее представленных", "сведений" },
                        Params.NormalTextStyle);
                    AddText(page1, 321, 198, "001", Params.NormalTextStyle);
                    AddText(page1, 73, 205, "2", Params.LessTextStyle6);
                    // The flag is true on every page except the first one of the section. This
                    // matches footnote 2 on the page, which asks for the value on the first page
                    // only and a dash on the others.
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 190, 1, признСвед8, !firstPage);

                    AddText(
                        page1,
                        19,
                        224,
                        new[] { "Итоговая сумма налога по книге покупок в рублях", "и копейках" },
                        Params.NormalTextStyle);
                    AddText(
                        page1, 321, 235, "005", Params.NormalTextStyle);
                    AddText(
                        page1, 80, 238, "2", Params.LessTextStyle6);

                    // The total is split on the decimal point into rubles and kopecks: 1234.56
                    // puts 1234 in the 17-cell field and 56 in the 2-cell field. A value without a
                    // point leaves the kopeck field empty, and a null total prints nothing.
                    var data2 = сумНдсвсКПк ?? string.Empty;
                    var data2Arr = data2.Split('.');
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 229, 17, data2Arr.Any() ? data2Arr[0] : string.Empty, !firstPage);
                    AddText(
                        page1, 687, 233, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 698, 229, 2, data2Arr.Count() > 1 ? data2Arr[1] : string.Empty, !firstPage);
                    firstPage = false;

                    AddText(
                        page1,
                        19,
                        266,
                        new[] { "Порядковый номер" },
                        Params.NormalTextStyle);
                    AddText(page1, 321, 269, "008", Params.NormalTextStyle);
                    // GetPropValue reads the property by name from page. On the no-entry page page
                    // is null, and this call is what keeps the field empty.
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 263, 12, Helper.GetPropValue<string>(page, "НомерПор"));

                    AddText(
                        page1,
                        19,
                        304,
                        new[] { "Код вида операции" },
                        Params.NormalTextStyle);
                    AddText(page1, 321, 303, "010", Params.NormalTextStyle);
                    // Each operation code is followed by a space, so codes 01 and 02 become "01 02
                    // " before being laid into 20 cells.
                    var kodVidOper = string.Empty;
                    if (page != null && page.КодВидОпер != null)
                    {
                        for (var j = 0; j < page.КодВидОпер.Length; j++)
                        {
                            kodVidOper += page.КодВидОпер[j] + " ";
                        }
                    }

                    // For entry-level fields the flag is i > 0. They are filled only on the
                    // entry's first page, and the repeat pages pass true.
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 297, 20, kodVidOper, i > 0);

                    AddText(
                        page1,
                        19,
                        337,
                        new[] { "Номер счета-фактуры продавца" },
                        Params.NormalTextStyle);
                    AddText(
                        page1,
                        321,
                        337,
                        "020",
                        Params.NormalTextStyle);

                    // The seller's invoice number fills at most 44 characters in the row beside
                    // code 020. Anything past the 44th character continues in the 40-cell block
                    // below. Example: a 50-character number puts its first 44 characters in the
                    // row and the last 6 below.
                    var data3 = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 331, 22, data3.Length > 44 ? data3.Substring(0, 44) : data3, i > 0);
                    var data31 = data3.Length > 44 ? data3.Substring(44) : string.Empty;
                    AddFormTable(
                        ref page1, Params.TableParams, 16, 365, 40, data31, i > 0, 5);

                    var data4 = !string.IsNullOrEmpty(Helper.GetPropValue<string>(page, "ДатаСчФПрод")) ?
                        Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.') : new string[0];

                    AddText(
                        page1,
                        19,
                        506,
                        "Дата счета-фактуры продавца",
                        Params.NormalTextStyle);
                    AddText(
                        page1, 321, 506, "030", Params.NormalTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 499, 2, data4.Any() ? data4[0] ?? string.Empty : string.Empty, i > 0);
                    AddText(
                        page1, 404, 503, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 415, 499, 2, data4.Count() > 1 ? data4[1] ?? string.Empty : string.Empty, i > 0);
                    AddText(
                        page1, 461, 503, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 472, 499, 4, data4.Count() > 2 ? data4[2] ?? string.Empty : string.Empty, i > 0);

                    AddText(
                        page1,
                        19,
                        540,
                        new[] { "Номер исправления счета-фактуры продавца" },
                        Params.NormalTextStyle);
                    AddText(
                        page1,
                        321,
                        540,
                        "040",
                        Params.NormalTextStyle);
                    // The correction number fits three cells and appears only on the entry's first
                    // page.
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 533, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), i > 0);

                    var data5 = !string.IsNullOrEmpty(Helper.GetPropValue<string>(page, "ДатаИспрСчФ")) ?
                        Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.') : new string[0];

                    AddText(
                        page1,
                        19,
                        574,
                        "Дата исправления счета-фактуры продавца",
                        Params.NormalTextStyle);
                    AddText(
                        page1, 321, 574, "050", Params.NormalTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 567, 2, data5.Any() ? data5[0] ?? string.Empty : string.Empty, i > 0);
                    AddText(
                        page1, 404, 571, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 415, 567, 2, data5.Count() > 1 ? data5[1] ?? string.Empty : string.Empty, i > 0);
                    AddText(
                        page1, 461, 571, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 472, 567, 4, data5.Count() > 2 ? data5[2] ?? string.Empty : string.Empty, i > 0);

                    AddText(
                        page1,
                        19,
                        603,
                        new[] { "Номер корректировочного счета-фактуры", "продавца" },
                        Params.NormalTextStyle);
                    AddText(
                        page1,
                        321,
                        610,
                        "060",
                        Params.NormalTextStyle);
                    // The corrective invoice number is cut after 172 characters, not 44. The first
                    // part goes in the row beside 060 and the rest in the 40-cell block below it.
                    var data6 = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 597, 22, data6.Length > 172 ? data6.Substring(0, 172) : data6, i > 0, 1.5f);
                    AddFormTable(
                        ref page1, Params.TableParams, 16, 640, 40, data6.Length > 172 ? data6.Substring(172) : string.Empty, i > 0, 2.5f);

                    var data7 = !string.IsNullOrEmpty(Helper.GetPropValue<string>(page, "ДатаКСчФПрод")) ?
                        Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.') : new string[0];

                    AddText(
                        page1,
                        19,
                        714,
                        "Дата корректировочного счета-фактуры продавца",
                        Params.NormalTextStyle);
                    AddText(
                        page1,
                        321,
                        714,
                        "070",
                        Params.NormalTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 708, 2, data7.Any() ? data7[0] ?? string.Empty : string.Empty, i > 0);
                    AddText(
                        page1, 404, 712, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 415, 708, 2, data7.Count() > 1 ? data7[1] ?? string.Empty : string.Empty, i > 0);
                    AddText(
                        page1, 461, 712, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 472, 708, 4, data7.Count() > 2 ? data7[2] ?? string.Empty : string.Empty, i > 0);

                    AddText(
                        page1,
                        19,
                        743,
                        new[] { "Номер исправления корректировочного счета-", "фактуры продавца" },
                        Params.NormalTextStyle);
                    AddText(
                        page1,
                        321,
                        750,
                        "080",
                        Params.NormalTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 742, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), i > 0);

                    var data8 = !string.IsNullOrEmpty(Helper.GetPropValue<string>(page, "ДатаИспрКСчФ")) ?
                        Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.') : new string[0];

                    AddText(
                        page1,
                        19,
                        782,
                        new[] { "Дата исправления корректировочного счета-", "фактуры продавца" },
                        Params.NormalTextStyle);
                    AddText(
                        page1,
                        321,
                        790,
                        "090",
                        Params.NormalTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 780, 2, data8.Any() ? data8[0] ?? string.Empty : string.Empty, i > 0);
                    AddText(
                        page1, 404, 784, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 415, 780, 2, data8.Count() > 1 ? data8[1] ?? string.Empty : string.Empty, i > 0);
                    AddText(
                        page1, 461, 784, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 472, 780, 4, data8.Count() > 2 ? data8[2] ?? string.Empty : string.Empty, i > 0);

                    AddText(
                        page1,
                        19,
                        820,
                        new[] { "Номер документа, подтверждающего уплату", "налога" },
                        Params.NormalTextStyle);
                    AddText(
                        page1, 58, 834, "3", Params.LessTextStyle6);
                    AddText(
                        page1, 321, 828, "100", Params.NormalTextStyle);
                    // data9 and data10 come from the i-th payment document. They are empty when
                    // page is null, when the list is null, or when the list has no item i. The
                    // flag for these fields follows emptiness rather than i, so every page that
                    // has a document shows it.
                    var data9 = page == null ? string.Empty : page.ДокПдтвУпл == null ? string.Empty : page.ДокПдтвУпл.Count() > i ? (Helper.GetPropValue<string>(page.ДокПдтвУпл[i], "НомДокПдтвУпл") ?? string.Empty) : string.Empty;
                    var data10 = page == null ? string.Empty : page.ДокПдтвУпл == null ? string.Empty : page.ДокПдтвУпл.Count() > i ? Helper.GetPropValue<string>(page.ДокПдтвУпл[i], "ДатаДокПдтвУпл") : string.Empty;
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 818, 22, data9.Length > 44 ? data9.Substring(0, 44) : data9, string.IsNullOrEmpty(data9));
                    AddFormTable(
                        ref page1, Params.TableParams, 16, 858, 40, data9.Length > 44 ? data9.Substring(44) : string.Empty, string.IsNullOrEmpty(data9), 2.5f);

                    var data11 = data10 == null ? new string[0] : data10.Split('.');

                    AddText(
                        page1,
                        19,
                        933,
                        new[] { "Дата документа, подтверждающего уплату налога" },
                        Params.NormalTextStyle);
                    AddText(
                        page1, 302, 932, "3", Params.LessTextStyle6);
                    AddText(
                        page1,
                        321,
                        933,
                        "110",
                        Params.NormalTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 926, 2, data11.Any() ? data11[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(data10));
                    AddText(
                        page1, 404, 930, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 415, 926, 2, data11.Count() > 1 ? data11[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(data10));
                    AddText(
                        page1, 461, 930, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 472, 926, 4, data11.Count() > 2 ? data11[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(data10));
                    // The acceptance date is taken the same way from the i-th item of ДатаУчТов.
                    // Example: with 3 dates and 1 payment document, pages 2 and 3 show only dates.
                    var data12 = page == null ? string.Empty : page.ДатаУчТов == null ? string.Empty : page.ДатаУчТов.Count() > i ? page.ДатаУчТов[i] : string.Empty;
                    var data13 = data12 == null ? new string[0] : data12.Split('.');
                    AddText(
                        page1,
                        19,
                        962,
                        new[] { "Дата принятия на учет товаров (работ, услуг),", "имущественных прав" },
                        Params.NormalTextStyle);
                    AddText(
                        page1, 140, 976, "3", Params.LessTextStyle6);
                    AddText(
                        page1,
                        321,
                        970,
                        "120",
                        Params.NormalTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 358, 960, 2, data13.Any() ? data13[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(data12));
                    AddText(
                        page1, 404, 964, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 415, 960, 2, data13.Count() > 1 ? data13[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(data12));
                    AddText(
                        page1, 461, 964, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 472, 960, 4, data13.Count() > 2 ? data13[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(data12));

                    AddText(
                        page1, 58, 993, "1", Params.LessTextStyle6);
                    // The footnote texts are fixed form wording, and their markers 1–3 match the
                    // small superscripts placed beside the headings above.
                    AddText(page1, 65, 995, "Заполняется необходимое количество листов данного приложения.", Params.LessTextStyle8);
                    AddText(
                        page1, 58, 1007, "2", Params.LessTextStyle6);
                    AddText(page1, 65, 1009, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
                    AddText(
                        page1, 58, 1021, "3", Params.LessTextStyle6);
                    AddText(page1, 65, 1023, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);
                    AddBlackSquaresAtBottom(page1);
                    // Once the page is finished, it is handed to the progress callback with the
                    // section. The section returned replaces PdfSection, so later pages are added
                    // to it.
                    PdfSection = Progress(PdfSection, 0);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure while drawing is rethrown as a plain Exception with a page-specific
                // prefix. MakePdf's general handler then wraps it once more.
                throw new Exception(
                    Helper.ProcException("Ошибка при обработке раздела 8.1 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Создает вторую страницу раздела 8.1 пдф формата.
        /// </summary>
        /// <param name="nds">Данные xml.</param>
        /// <param name="page">Данные xml.</param>
        /// <param name="признСвед8">Признак сведений 8.</param>
        /// <param name="номКорр">Номер корректировки.</param>
        /// <param name="сумНдсвсКПк">Сумма НДС.</param>
        /// <param name="сумНдситП1Р8">Сумма НДС.</param>
        /// <param name="lastPage">Признак последней страницы.</param>
        /// <returns>Создан раздел или нет.</returns>
        private bool ProcSection2(Файл nds, ФайлДокументКнигаПокупДЛКнПокДЛСтр page, string признСвед8, string номКорр, string сумНдсвсКПк, string сумНдситП1Р8, bool lastPage)
        {
            try
            {
                // This part needs one page per seller, raised to ceil(customs numbers / 9) if that
                // is larger. With 1 seller and 10 customs numbers the result is 2. With a null
                // page the count stays 1.
                var entriesCount1 = 1;
                if (page != null)
                {
                    // A non-null but empty seller list sets the count to 0 here. If there are also
                    // no customs numbers, this part draws no page for the entry.
                    if (page.СвПрод != null)
                    {
                        entriesCount1 = page.СвПрод.Count();
                    }

                    if (page.РегНомТД != null && (int)Math.Ceiling(((double)page.РегНомТД.Count()) / 9) > entriesCount1)
                    {
                        entriesCount1 = (int)Math.Ceiling(((double)page.РегНомТД.Count()) / 9);
                    }
                }

                // regNum is declared outside the page loop, so the customs numbers continue from
                // one page to the next. Page i prints the items at indexes 9i through 9i + 8.
                var regNum = 0;
                for (var i = 0; i < entriesCount1; i++)
                {
                    var page1 = PdfSection.AddPage();
                    page1.Height = Params.PageHeight;
                    page1.Width = Params.PageWidth;
                    var graph = page1.AddCanvas(0, 0);
                    graph.Pen = Params.LinePen;

                    // The barcode image key differs from ProcSection's. It marks this sheet as the
                    // continuation page of the form.
                    AddBarcodeWithBlackSquares(page1, Params.Images["s81p1_506"], 20, 18);
                    AddText(page1, 229, 23, "ИНН", Params.NormalTextStyle);
                    var inn = string.Empty;
                    var kpp = string.Empty;
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var флнп = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (флнп != null)
                        {
                            inn = флнп.ИННФЛ;
                        }
                        else
                        {
                            var юлнп = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (юлнп != null)
                            {
                                inn = юлнп.ИННЮЛ;
                                kpp = юлнп.КПП;
                            }
                        }
                    }

                    AddFormTable(ref page1, Params.TableParams, 265, 18, 12, inn);
                    AddText(page1, 229, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 265, 48, 9, kpp);
                    AddText(page1, 440, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));

                    AddText(
                        page1, 438, 95, "Приложение 1 к разделу 8 декларации (продолжение)", Params.NormalTextStyle10);
                    AddText(page1, 129, 141, "Показатели", Params.ItalicTextStyle);
                    AddText(page1, 159, 164, "1", Params.ItalicTextStyle);
                    AddText(page1, 302, 141, "Код строки", Params.ItalicTextStyle);
                    AddText(page1, 328, 164, "2", Params.ItalicTextStyle);
                    AddText(page1, 509, 141, "Значения показателей", Params.ItalicTextStyle);
                    AddText(page1, 564, 164, "3", Params.ItalicTextStyle);
                    AddText(page1, 19, 198, new[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);
                    AddText(page1, 322, 197, "130", Params.NormalTextStyle);
                    AddText(page1, 137, 197, "1", Params.LessTextStyle6);
                    var innsvp = string.Empty;
                    var kppsvp = string.Empty;
                    // Page i shows the i-th seller. An individual entrepreneur gives only an INN,
                    // and a legal entity gives INN and KPP. Pages past the end of the seller list
                    // leave both fields empty.
                    if (page != null && page.СвПрод != null)
                    {
                        if (page.СвПрод.Count() > i)
                        {
                            var unsp = page.СвПрод[i].Item as СвУчСдТипСведИП;
                            if (unsp != null)
                            {
                                innsvp = unsp.ИННФЛ;
                            }
                            else
                            {
                                var юлсведнп = page.СвПрод[i].Item as СвУчСдТипСведЮЛ;
                                if (юлсведнп != null)
                                {
                                    innsvp = юлсведнп.ИННЮЛ;
                                    kppsvp = юлсведнп.КПП;
                                }
                            }
                        }
                    }

                    // The seller's INN and KPP take the flag when they are empty, not by page
                    // index, so every page that has a seller shows it.
                    AddFormTable(ref page1, Params.TableParams, 358, 191, 12, innsvp, string.IsNullOrEmpty(innsvp));
                    AddText(page1, 591, 192, "/", Params.BigTextStyle16);
                    AddFormTable(ref page1, Params.TableParams, 604, 191, 9, kppsvp, string.IsNullOrEmpty(kppsvp));
                    AddText(
                        page1,
                        19,
                        262,
                        new[] { "ИНН / КПП посредника (комиссионера, агента,", "экспедитора, застройщика)" },
                        Params.NormalTextStyle);
                    AddText(page1, 322, 266, "140", Params.NormalTextStyle);
                    var innpos = string.Empty;
                    var kpppos = string.Empty;
                    // The intermediary appears only on the entry's first page (i == 0). Its type
                    // checks follow the same pattern as the seller's.
                    if (page != null && page.СвПос != null && i == 0)
                    {
                        var юлсведнп = page.СвПос.Item as СвУчСдТипСведИП;
                        if (юлсведнп != null)
                        {
                            innpos = юлсведнп.ИННФЛ;
                        }
                        else
                        {
                            var юлсведнп1 = page.СвПос.Item as СвУчСдТипСведЮЛ;
                            if (юлсведнп1 != null)
                            {
                                innpos = юлсведнп1.ИННЮЛ;
                                kpppos = юлсведнп1.КПП;
                            }
                        }
                    }

                    AddFormTable(ref page1, Params.TableParams, 358, 260, 12, innpos, string.IsNullOrEmpty(innpos));
                    AddText(page1, 591, 261, "/", Params.BigTextStyle16);
                    AddFormTable(ref page1, Params.TableParams, 604, 260, 9, kpppos, string.IsNullOrEmpty(kpppos));
                    var y = 325;
                    var regs = page != null ? page.РегНомТД : null;
                    // (i + 1) * 9 ends the loop at the end of this page's block of nine. On page
                    // index 1, for example, regNum runs from 9 to 17.
                    while (regNum < (i + 1) * 9)
                    {
                        AddText(
                            page1,
                            19,
                            y,
                            new[] { "Регистрационный номер таможенной декларации" },
                            Params.NormalTextStyle);
                        AddText(
                            page1, 322, y, "150", Params.NormalTextStyle);
                        y += 20;
                        // Each number gets a full-width 27-cell row under its label. It is never
                        // flagged, so empty rows simply show empty cells.
                        AddFormTable(
                            ref page1, Params.TableParams, 19, y, 27, regs != null ? (regs.Count() > regNum ? regs[regNum] : string.Empty) : string.Empty);

                        y += 30;
                        regNum++;
                    }

                    y += 20;
                    AddText(
                        page1,
                        19,
                        y,
                        new[] { "Код валюты по ОКВ" },
                        Params.NormalTextStyle);
                    AddText(page1, 322, y, "160", Params.NormalTextStyle);
                    // Currency code, cost and tax amount are entry-level values. They are filled
                    // on the entry's first page, and the flag is set on its later pages.
                    AddFormTable(
                        ref page1, Params.TableParams, 358, y - 6, 3, Helper.GetPropValue<string>(page, "ОКВ"), i > 0);
                    
                    y += 40;
                    AddText(
                        page1,
                        19,
                        y,
                        new[] { "Стоимость покупок по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре", "(включая налог), в валюте счета-фактуры" },
                        Params.NormalTextStyle);
                    y += 15;
                    AddText(
                        page1, 322, y, "170", Params.NormalTextStyle);
                    // Both amounts are split on the decimal point like the header total: 980.50
                    // gives 980 and 50. A missing value prints an empty ruble field and an empty
                    // kopeck field.
                    var data14 = (page != null) ? Helper.GetPropValue<string>(page, "СтоимПокупВ") ?? string.Empty : string.Empty;
                    var data15 = data14.Split('.');
                    AddFormTable(
                        ref page1, Params.TableParams, 358, y - 6, 17, data15.Any() ? data15[0] : string.Empty, i > 0);
                    AddText(
                        page1, 687, y, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 698, y - 6, 2, data15.Count() > 1 ? data15[1] : string.Empty, i > 0);

                    y += 40;
                    AddText(
                        page1,
                        19,
                        y,
                        new[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре,", "принимаемая к вычету, в рублях и копейках" },
                        Params.NormalTextStyle);
                    y += 15;
                    AddText(
                        page1, 322, y, "180", Params.NormalTextStyle);
                    var data16 = (page != null) ? Helper.GetPropValue<string>(page, "СумНДС") ?? string.Empty : string.Empty;
                    var data17 = data16.Split('.');
                    AddFormTable(
                        ref page1, Params.TableParams, 358, y - 6, 17, data17.Any() ? data17[0] : string.Empty, i > 0);
                    AddText(
                        page1, 687, y, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 698, y - 6, 2, data17.Count() > 1 ? data17[1] : string.Empty, i > 0);
                    y += 45;
                    AddText(
                        page1,
                        19,
                        y,
                        new[] { "Сумма налога всего по Приложению 1 к разделу 8", "в рублях и копейках" },
                        Params.NormalTextStyle);
                    AddText(page1, 131, y + 14, "2", Params.LessTextStyle6);
                    AddText(
                        page1, 322, y, "190", Params.NormalTextStyle);
                    var data18 = сумНдситП1Р8 ?? string.Empty;
                    var data19 = data18.Split('.');
                    AddFormTable(
                        ref page1, Params.TableParams, 358, y - 6, 17, data19.Any() ? data19[0] : string.Empty, !(i == entriesCount1 - 1 && lastPage));
                    AddText(
                        page1, 687, y, ".", Params.TitleTextStyle);
                    AddFormTable(
                        ref page1, Params.TableParams, 698, y - 6, 2, data19.Count() > 1 ? data19[1] : string.Empty, !(i == entriesCount1 - 1 && lastPage));
                    
                    AddText(
                        page1, 58, 1010, "1", Params.LessTextStyle6);
                    AddText(
                        page1,
                        65,
                        1012,
                        "Заполняется необходимое количество листов с указанным показателем.",
                        Params.LessTextStyle8);
                    AddText(
                        page1, 58, 1024, "2", Params.LessTextStyle6);
                    AddText(
                        page1,
                        65,
                        1026,
                        "Указывается на последней странице, на остальных - ставится прочерк.",
                        Params.LessTextStyle8);
                    AddBlackSquaresAtBottom(page1);
                    // As in ProcSection, the callback's returned section replaces PdfSection, so
                    // the next entry's pages go to that section.
                    PdfSection = Progress(PdfSection, 0);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Errors from this part carry their own prefix, so the message tells which half of
                // the entry failed before MakePdf wraps it again.
                throw new Exception(
                    Helper.ProcException("Ошибка при обработке раздела 8.1 страницы 2: ", ex));
            }
        }
    }
}
