/*
 * Renders section 10 of the VAT return from an XML stream into PDF pages, using one pass to count
 * pages and a second pass to draw them. CountPages scans the stream with a forward-only reader,
 * adds the expected page total to Params, and then rewinds the stream. MakePdf reads the same
 * stream from the start and deserializes each journal entry element in turn. Each entry produces
 * one main page through ProcSection and then one continuation page per seller invoice record
 * through ProcSection2. Both drawing methods add pages to the shared PdfSection, take the taxpayer
 * INN and KPP from the already parsed return, and pass the section through the Progress callback
 * after every page.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Section;

using XmlToPdf.Helpers;

using NDS_1_505;
using NDS_10_505;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Renderer for section 10 in the 505 layout; the background images it places are looked up
    /// under keys ending in _505.
    /// </summary>
    public class Section10_505 : SectionBase
    {
        /// <summary>
        /// Passes the stream, shared parameters, progress callback and optional existing section
        /// straight to SectionBase; no state of its own is added.
        /// </summary>
        public Section10_505(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null) :
            base(inputStream, globalParams, progress, section)
        { }

        /// <summary>
        /// Adds to Params.TotalPages the number of pages MakePdf is expected to draw. That is one
        /// per journal entry element plus one per seller invoice record inside it (at least one),
        /// or a single page when the section has no entries at all. The nds argument is not read here.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // Becomes true once any journal entry is seen; it only decides whether the
                // empty-form page has to be counted.
                bool err = false;
                // XmlReader.Create with default settings leaves the underlying stream open when
                // the reader is disposed, which is what lets the rewind below work.
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    // ReadToFollowing searches forward through the whole document, so entries are
                    // found at any depth.
                    while (reader.ReadToFollowing("ЖУчВыстСчФСтр"))
                    {
                        err = true;
                        // One page for the entry's main form page drawn by ProcSection.
                        Params.TotalPages++;
                        // ReadToDescendant looks only inside the current entry; when it finds no
                        // seller record, the reader stops at the entry's end tag and the outer
                        // loop continues from there.
                        if (reader.ReadToDescendant("СвСчФОтПрод"))
                        {
                            Params.TotalPages++;
                            // Further seller records are siblings of the first one, so each
                            // further match adds one continuation page. Example: an entry with
                            // three seller records adds 1 + 3 = 4 pages.
                            while (reader.ReadToNextSibling("СвСчФОтПрод"))
                            {
                                Params.TotalPages++;
                            }
                        }
                        else
                        {
                            // ProcSection2 still draws one continuation page with no records.
                            Params.TotalPages++;
                        }
                    }
                }

                if (!err)
                {
                    // Matches MakePdf, which draws one blank main page when no entry exists.
                    Params.TotalPages++;
                }

                // Возвращаем указатель на начало потока
                inputStream.Seek(0, SeekOrigin.Begin);

                // Returns true on every successful path; failures surface only as exceptions.
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose text comes from
                // Helper.ProcException with a section 10 counting prefix and the original
                // exception.
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 10: ", ex));
            }
        }

        /// <summary>
        /// Draws every section 10 page by reading inputStream from its current position, so it
        /// relies on the stream being at its start, as CountPages leaves it. Returns false as soon
        /// as terminate is found set, and the pages already added stay in the section.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            try
            {
                // A cancellation requested before any reading leaves the section untouched.
                if (terminate) { return false; }

                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    // Для ускорения работы сериализатора
                    XmlRootAttribute xmlRoot = new XmlRootAttribute()
                    {
                        ElementName = "ЖУчВыстСчФСтр",
                        IsNullable = true,
                    };

                    // The root override lets the serializer treat a single entry element as a
                    // document root, so each entry is deserialized from its own subtree rather
                    // than as part of the whole return.
                    XmlSerializer ser = Helper.GetSerializer(typeof(ФайлДокументЖУчВыстСчФСтр), xmlRoot);

                    // The relevance flag and the correction number are attributes of the Документ
                    // element and are read once, before any entry. If that element is absent, the
                    // reader reaches the end, both values are null and the loop below finds
                    // nothing, so only the empty form page is drawn.
                    reader.ReadToFollowing("Документ");
                    string признСвед10 = reader.GetAttribute("ПризнСвед10");
                    string номКорр = reader.GetAttribute("НомКорр");

                    // Only the first entry's main page is drawn with firstPage true; every later
                    // entry passes false.
                    bool firstPage = true;
                    bool found = false;
                    while (reader.ReadToFollowing("ЖУчВыстСчФСтр"))
                    {
                        found = true;

                        if (terminate) { return false; }

                        // ReadSubtree limits the serializer to the current entry element, so one
                        // entry object is built per loop pass.
                        ФайлДокументЖУчВыстСчФСтр page = (ФайлДокументЖУчВыстСчФСтр)ser.Deserialize(reader.ReadSubtree());
                        // The main page comes first and its continuation pages follow, so each
                        // entry's pages stay together in the order CountPages counted them.
                        ProcSection(nds, page, признСвед10, номКорр, firstPage);

                        // Cancellation is checked again, so no continuation pages follow a main
                        // page once a stop has been requested.
                        if (terminate) { return false; }

                        ProcSection2(nds, page);

                        firstPage = false;
                    }

                    if (!found)
                    {
                        // An empty section still yields one blank form page, drawn as a first page
                        // and without any continuation page, matching the single page CountPages
                        // counts for this case.
                        ProcSection(nds, null, признСвед10, номКорр, true);
                    }
                }

                return true;
            }
            catch (InvalidOperationException ex)
            {
                // Serializer failures (the serializer reports bad data as
                // InvalidOperationException) and malformed XML are both reported as NdsException
                // with code 5 and the original message.
                throw new NdsException(5, ex.Message);
            }
            catch (System.Xml.XmlException ex)
            {
                throw new NdsException(5, ex.Message);
            }
            catch (Exception ex)
            {
                // Other errors get a section-level prefix. This includes the already wrapped
                // exceptions thrown by ProcSection and ProcSection2, so those carry two prefixes.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10: ", ex));
            }
        }

        /// <summary>
        /// Draws the main page for one journal entry on a new page of PdfSection. It places a
        /// header with the taxpayer INN, KPP and page number, then fills rows 001 to 110 from page.
        /// page is null for the empty-form case, and the explicitly guarded reads below then leave
        /// their boxes empty. Returns true on success; errors are rethrown with a page-specific
        /// prefix.
        /// </summary>
        private bool ProcSection(Файл nds, ФайлДокументЖУчВыстСчФСтр page, string признСвед10, string номКорр, bool firstPage)
        {
            try
            {
                // Every page takes the shared size from Params and gets a canvas with the shared
                // line pen before anything is drawn on it.
                ISectionPage p = PdfSection.AddPage();
                p.Height = Params.PageHeight;
                p.Width = Params.PageWidth;

                IGraphics gr = p.AddCanvas();
                gr.Pen = Params.LinePen;

                AddImage(p, Params.Images["s10p0_505"], 60, 18, 88);
                AddText(p, 209, 23, "ИНН", Params.NormalTextStyle);

                string ИНН = string.Empty;
                string КПП = string.Empty;

                // An individual taxpayer record supplies only an INN, so KPP stays empty. An
                // organisation record supplies both. Any other or missing item leaves both empty.
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    ФайлДокументСвНПНПФЛ item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (item != null)
                    {
                        ИНН = item.ИННФЛ;
                    }
                    else
                    {
                        ФайлДокументСвНПНПЮЛ item2 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (item2 != null)
                        {
                            ИНН = item2.ИННЮЛ;
                            КПП = item2.КПП;
                        }
                    }
                }

                // The INN goes into 12 cells and the KPP into 9; these are the same widths used
                // for the buyer and seller further down.
                AddFormTable(ref p, Params.TableParams, 245, 18, 12, ИНН);
                AddText(p, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref p, Params.TableParams, 245, 48, 9, КПП);
                AddText(p, 420, 53, "Стр.", Params.NormalTextStyle);
                // The page number is formatted culture-independently into three cells; nothing in
                // this file changes Params.PageNumber.
                AddFormTable(ref p, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));
                AddText(p, 671, 101, "Индекс 0000100", Params.BoldTextStyle);

                AddText(p, 0, 118, new string[] { "Раздел 10. Сведения из журнала учета выставленных счетов-фактур в отношении операций, осуществляемых в", "интересах другого лица на основе договоров комиссии, агентских договоров или на основе договоров", "транспортной экспедиции, отражаемых за истекший налоговый период" }, Params.LessTitleTextStyle, TextAlignment.Center);
                AddText(p, 639, 149, "1", Params.BoldTextStyle6);
                AddText(p, 129, 165, "Показатели", Params.ItalicTextStyle);
                AddText(p, 159, 189, "1", Params.ItalicTextStyle);
                AddText(p, 302, 165, "Код строки", Params.ItalicTextStyle);
                AddText(p, 328, 189, "2", Params.ItalicTextStyle);
                AddText(p, 509, 165, "Значения показателей", Params.ItalicTextStyle);
                AddText(p, 564, 189, "3", Params.ItalicTextStyle);

                AddText(p, 19, 203, new string[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
                AddText(p, 321, 211, "001", Params.NormalTextStyle);
                AddText(p, 73, 217, "2", Params.LessTextStyle6);
                // The flag argument is true for every entry after the first. Footnote 2, drawn at
                // the page foot, says this value appears only on the first page and is replaced by
                // a dash on the others.
                AddFormTable(ref p, Params.TableParams, 358, 201, 1, признСвед10, !firstPage);

                AddText(p, 19, 259, new string[] { "Порядковый номер" }, Params.NormalTextStyle);
                AddText(p, 321, 259, "005", Params.NormalTextStyle);
                AddFormTable(ref p, Params.TableParams, 358, 253, 12, Helper.GetPropValue<string>(page, "НомерПор"));

                // Код вида операции
                int y = 304;
                // Rows from here on are positioned from a running y. Each step of 45 or 46 moves
                // down one row, and the value boxes sit 6 or 7 units above the label baseline.
                AddText(p, 19, y, new string[] { "Код вида операции" }, Params.NormalTextStyle);
                AddText(p, 321, y, "020", Params.NormalTextStyle);
                string sКодВидОпер = string.Empty;
                // The operation codes are joined with a space after each one. For example, codes
                // 01 and 06 become "01 06 " including the trailing space, which is then laid into
                // 20 cells. With no codes the box stays empty.
                if (page != null && page.КодВидОпер != null)
                {
                    for (int i = 0; i < page.КодВидОпер.Length; i++)
                    {
                        sКодВидОпер += page.КодВидОпер[i] + " ";
                    }
                }
                AddFormTable(ref p, Params.TableParams, 358, y - 7, 20, sКодВидОпер);

                // Номер счета-фактуры
                y += 45;
                AddText(p, 19, y, new string[] { "Номер счета-фактуры" }, Params.NormalTextStyle);
                AddText(p, 321, y, "030", Params.NormalTextStyle);
                // The invoice number is split: the first 44 characters go into the box beside the
                // label, and any remainder goes into a second 40-cell row lower down at the left
                // margin. Example: a 50-character number puts 44 characters in the first box and 6
                // in the second.
                string sНомСчФПрод = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                AddFormTable(ref p, Params.TableParams, 358, y - 6, 22, sНомСчФПрод.Length > 44 ? sНомСчФПрод.Substring(0, 44) : sНомСчФПрод, false, 1, 8);
                string сНомСчФПрод2 = sНомСчФПрод.Length > 44 ? sНомСчФПрод.Substring(44) : string.Empty;
                AddFormTable(ref p, Params.TableParams, 16, y + 34, 40, сНомСчФПрод2, false, 6, 8);

                // The date text is split on dots into day, month and year parts. An absent value
                // gives an empty array, and any missing part leaves its box blank.
                string[] массивстрокДата = (Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null) ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split(new char[] { '.' });
                // y jumps to a fixed 560 because the two-row invoice number block above is taller
                // than one normal step.
                y = 560;

                // Дата счета-фактуры
                AddText(p, 19, y, "Дата счета-фактуры", Params.NormalTextStyle);
                AddText(p, 321, y, "040", Params.NormalTextStyle);
                // Day goes into 2 cells, month into 2 and year into 4, with literal dots drawn
                // between the boxes. Example: a value with only two parts fills day and month and
                // leaves the year blank.
                AddFormTable(ref p, Params.TableParams, 358, y - 6, 2, (массивстрокДата.Any() ? массивстрокДата[0] : string.Empty) ?? string.Empty);
                AddText(p, 404, y - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref p, Params.TableParams, 415, y - 6, 2, массивстрокДата.Count() > 1 ? массивстрокДата[1] ?? string.Empty : string.Empty);
                AddText(p, 461, y - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref p, Params.TableParams, 472, y - 6, 4, массивстрокДата.Count() > 2 ? массивстрокДата[2] ?? string.Empty : string.Empty);

                // Номер исправления счета-фактуры
                y += 46;
                AddText(p, 19, y, new string[] { "Номер исправления счета-фактуры" }, Params.NormalTextStyle);
                AddText(p, 321, y, "050", Params.NormalTextStyle);
                AddFormTable(ref p, Params.TableParams, 358, y - 6, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"));

                // Дата исправления счета-фактуры
                string[] массивстрокДат = (Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null) ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split(new char[] { '.' });
                y += 45;
                AddText(p, 19, y, "Дата исправления счета-фактуры", Params.NormalTextStyle);
                AddText(p, 321, y, "060", Params.NormalTextStyle);
                AddFormTable(ref p, Params.TableParams, 358, y - 6, 2, массивстрокДат.Any() ? массивстрокДат[0] ?? string.Empty : string.Empty);
                AddText(p, 404, y - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref p, Params.TableParams, 415, y - 6, 2, массивстрокДат.Count() > 1 ? массивстрокДат[1] ?? string.Empty : string.Empty);
                AddText(p, 461, y - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref p, Params.TableParams, 472, y - 6, 4, массивстрокДат.Count() > 2 ? массивстрокДат[2] ?? string.Empty : string.Empty);

                // Номер корректировочного счета-фактуры
                y += 45;
                AddText(p, 19, y, new string[] { "Номер корректировочного счета-фактуры" }, Params.NormalTextStyle);
                AddText(p, 321, y, "070", Params.NormalTextStyle);
                // Uses the same split as row 030, but at 172 characters: up to 172 go into the
                // first box and the rest into the 40-cell row beneath. Example: a 200-character
                // number leaves 28 characters for the second row.
                string sНомКСчФПрод = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                AddFormTable(ref p, Params.TableParams, 358, y - 6, 22, sНомКСчФПрод.Length > 172 ? sНомКСчФПрод.Substring(0, 172) : sНомКСчФПрод, false, 1, 6);
                AddFormTable(ref p, Params.TableParams, 16, y + 28, 40, sНомКСчФПрод.Length > 172 ? sНомКСчФПрод.Substring(172) : string.Empty, false, 2.5f, 6);

                string[] массивстрокакСчФДата = (Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null) ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split(new char[] { '.' });
                // A fixed 810 again places the date row below the taller two-row correction number
                // block.
                y = 810;

                // Дата корректировочного счета-фактуры
                AddText(p, 19, y, "Дата корректировочного счета-фактуры", Params.NormalTextStyle);
                AddText(p, 321, y, "080", Params.NormalTextStyle);
                AddFormTable(ref p, Params.TableParams, 358, y - 6, 2, массивстрокакСчФДата.Any() ? массивстрокакСчФДата[0] ?? string.Empty : string.Empty);
                AddText(p, 404, y, ".", Params.TitleTextStyle);
                AddFormTable(ref p, Params.TableParams, 415, y - 6, 2, массивстрокакСчФДата.Count() > 1 ? массивстрокакСчФДата[1] ?? string.Empty : string.Empty);
                AddText(p, 461, y, ".", Params.TitleTextStyle);
                AddFormTable(ref p, Params.TableParams, 472, y - 6, 4, массивстрокакСчФДата.Count() > 2 ? массивстрокакСчФДата[2] ?? string.Empty : string.Empty);

                // Номер исправления корректировочного счета- фактуры
                y += 45;
                AddText(p, 19, y, new string[] { "Номер исправления корректировочного счета-", "фактуры" }, Params.NormalTextStyle);
                AddText(p, 321, y, "090", Params.NormalTextStyle);
                AddFormTable(ref p, Params.TableParams, 358, y - 6, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"));

                string[] массивстрокакСчФИспДат = (Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null) ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split(new char[] { '.' });
                y += 45;

                // Дата исправления корректировочного счета-фактуры
                AddText(p, 19, y, new string[] { "Дата исправления корректировочного счета-", "фактуры" }, Params.NormalTextStyle);
                AddText(p, 321, y, "100", Params.NormalTextStyle);
                AddFormTable(ref p, Params.TableParams, 358, y - 6, 2, массивстрокакСчФИспДат.Any() ? массивстрокакСчФИспДат[0] ?? string.Empty : string.Empty);
                AddText(p, 404, y, ".", Params.TitleTextStyle);
                AddFormTable(ref p, Params.TableParams, 415, y - 6, 2, массивстрокакСчФИспДат.Count() > 1 ? массивстрокакСчФИспДат[1] ?? string.Empty : string.Empty);
                AddText(p, 461, y, ".", Params.TitleTextStyle);
                AddFormTable(ref p, Params.TableParams, 472, y - 6, 4, массивстрокакСчФИспДат.Count() > 2 ? массивстрокакСчФИспДат[2] ?? string.Empty : string.Empty);

                // ИНН / КПП покупателя
                y += 45;
                AddText(p, 19, y, new string[] { "ИНН / КПП покупателя" }, Params.NormalTextStyle);
                AddText(p, 321, y, "110", Params.NormalTextStyle);

                string ИНФЛ = string.Empty;
                string Кпп = string.Empty;

                // The buyer is read like the taxpayer header: an individual record gives only an
                // INN, a legal-entity record gives INN and KPP, and anything else leaves both
                // empty.
                if (page != null && page.СвПокуп != null)
                {
                    СвУчСдТипСведИП item = page.СвПокуп.Item as СвУчСдТипСведИП;
                    if (item != null)
                    {
                        ИНФЛ = item.ИННФЛ;
                    }
                    else
                    {
                        СвУчСдТипСведЮЛ item2 = page.СвПокуп.Item as СвУчСдТипСведЮЛ;
                        if (item2 != null)
                        {
                            ИНФЛ = item2.ИННЮЛ;
                            Кпп = item2.КПП;
                        }
                    }
                }

                // The last argument is true whenever the value is empty. This always happens for
                // the KPP when the buyer is an individual, and for both boxes when there is no
                // buyer data.
                AddFormTable(ref p, Params.TableParams, 358, y - 6, 12, ИНФЛ, string.IsNullOrEmpty(ИНФЛ));
                AddText(p, 591, y - 3, "/", Params.BigTextStyle16);
                AddFormTable(ref p, Params.TableParams, 604, y - 6, 9, Кпп, string.IsNullOrEmpty(Кпп));
                // Footnote markers and texts sit at fixed positions near the page foot,
                // independent of y.
                AddText(p, 58, 1008, "1", Params.LessTextStyle6);
                AddText(p, 65, 1010, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
                AddText(p, 58, 1022, "2", Params.LessTextStyle6);
                AddText(p, 65, 1024, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                // The callback's result replaces PdfSection, so later pages are added to whatever
                // section it returns.
                PdfSection = Progress(PdfSection, 0);

                return true;
            }
            catch (Exception ex)
            {
                // Errors are wrapped with a main-page prefix here, and MakePdf's general handler
                // wraps them once more.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Draws the continuation pages for one journal entry, one per seller invoice record. Each
        /// page repeats the header and then fills rows 120 to 210 from its record. With no records,
        /// or with a null entry, it still draws one page with empty fields. Returns true on
        /// success.
        /// </summary>
        private bool ProcSection2(Файл nds, ФайлДокументЖУчВыстСчФСтр page)
        {
            try
            {
                // The default of one keeps a continuation sheet even when the entry lists no
                // seller records.
                int cnt = 1;
                if (page != null && page.СвСчФОтПрод != null)
                {
                    cnt = page.СвСчФОтПрод.Count();
                }

                for (int i = 0; i < cnt; i++)
                {
                    // page2 is the record for this page, and it is null on the single default page
                    // drawn when there are no records.
                    ФайлДокументЖУчВыстСчФСтрСвСчФОтПрод page2 = (page == null || page.СвСчФОтПрод == null) ? null :
                    page.СвСчФОтПрод.Count() > i ? page.СвСчФОтПрод[i] : null;

                    ISectionPage p = PdfSection.AddPage();
                    p.Height = Params.PageHeight;
                    p.Width = Params.PageWidth;

                    IGraphics gr = p.AddCanvas();
                    gr.Pen = Params.LinePen;

                    AddImage(p, Params.Images["s10p1_505"], 60, 18, 88);
                    AddText(p, 209, 23, "ИНН", Params.NormalTextStyle);

                    string ИНН = string.Empty;
                    string КПП = string.Empty;

                    // The taxpayer INN and KPP are looked up again for every continuation page,
                    // using the same individual versus organisation rule as the main page.
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        ФайлДокументСвНПНПФЛ item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (item != null)
                        {
                            ИНН = item.ИННФЛ;
                        }
                        else
                        {
                            ФайлДокументСвНПНПЮЛ item2 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (item2 != null)
                            {
                                ИНН = item2.ИННЮЛ;
                                КПП = item2.КПП;
                            }
                        }
                    }

                    AddFormTable(ref p, Params.TableParams, 245, 18, 12, ИНН);
                    AddText(p, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref p, Params.TableParams, 245, 48, 9, КПП);
                    AddText(p, 420, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref p, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));
                    AddText(p, 539, 111, "Продолжение раздела 10 декларации", Params.NormalTextStyle10);
                    AddText(p, 0, 137, new string[] { "Сведения из счетов-фактур, полученных от продавцов" }, Params.NormalTextStyle10, TextAlignment.Center);
                    AddText(p, 568, 137, "1", Params.LessTextStyle6);

                    // Показатели / строки
                    AddText(p, 129, 179, "Показатели", Params.ItalicTextStyle);
                    AddText(p, 159, 199, "1", Params.ItalicTextStyle);
                    AddText(p, 302, 179, "Код строки", Params.ItalicTextStyle);
                    AddText(p, 328, 199, "2", Params.ItalicTextStyle);
                    AddText(p, 509, 179, "Значения показателей", Params.ItalicTextStyle);
                    AddText(p, 564, 199, "3", Params.ItalicTextStyle);

                    // ИНН / КПП продавца
                    AddText(p, 19, 227, new string[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);
                    AddText(p, 322, 226, "120", Params.NormalTextStyle);

                    string sИНФЛ = string.Empty;
                    string sКпп = string.Empty;

                    // Seller identity follows the same rule as the buyer on the main page: an
                    // individual record yields only an INN.
                    if (page2 != null && page2.СвПрод != null)
                    {
                        СвУчСдТипСведИП item = page2.СвПрод.Item as СвУчСдТипСведИП;
                        if (item != null)
                        {
                            sИНФЛ = item.ИННФЛ;
                        }
                        else
                        {
                            СвУчСдТипСведЮЛ item2 = page2.СвПрод.Item as СвУчСдТипСведЮЛ;
                            if (item2 != null)
                            {
                                sИНФЛ = item2.ИННЮЛ;
                                sКпп = item2.КПП;
                            }
                        }
                    }

                    // An empty seller INN or KPP sets the last argument, as for the buyer in row
                    // 110.
                    AddFormTable(ref p, Params.TableParams, 358, 220, 12, sИНФЛ, string.IsNullOrEmpty(sИНФЛ));
                    AddText(p, 591, 221, "/", Params.BigTextStyle16);
                    AddFormTable(ref p, Params.TableParams, 604, 220, 9, sКпп, string.IsNullOrEmpty(sКпп));

                    // Номер счета-фактуры (корректировочного счета-фактуры), полученного от продавца
                    AddText(p, 19, 287, new string[] { "Номер счета-фактуры (корректировочного счета-", "фактуры), полученного от продавца" }, Params.NormalTextStyle);
                    AddText(p, 321, 287, "130", Params.NormalTextStyle);
                    // Uses the same 44-character split as row 030. Example: a 60-character number
                    // puts 44 characters in the upper box and 16 in the 40-cell row below it.
                    string sНомСчФОтПрод = Helper.GetPropValue<string>(page2, "НомСчФОтПрод") ?? string.Empty;
                    AddFormTable(ref p, Params.TableParams, 358, 281, 22, sНомСчФОтПрод.Length > 44 ? sНомСчФОтПрод.Substring(0, 44) : sНомСчФОтПрод, false, 1, 8);
                    string сНомСчФОтПрод2 = sНомСчФОтПрод.Length > 44 ? sНомСчФОтПрод.Substring(44) : string.Empty;
                    AddFormTable(ref p, Params.TableParams, 16, 325, 40, сНомСчФОтПрод2, false, 6, 8);

                    // Дата счета-фактуры (корректировочного счета-фактуры), полученного от продавца
                    string[] массивстрокДата = (Helper.GetPropValue<string>(page2, "ДатаСчФОтПрод") == null) ? new string[] { } : Helper.GetPropValue<string>(page2, "ДатаСчФОтПрод").Split(new char[] { '.' });
                    AddText(p, 19, 502, new string[] { "Дата счета-фактуры (корректировочного счета-", "фактуры), полученного от продавца" }, Params.NormalTextStyle);
                    AddText(p, 321, 502, "140", Params.NormalTextStyle);
                    // Date parts are split on dots as on the main page and placed into 2, 2 and 4
                    // cells for day, month and year.
                    AddFormTable(ref p, Params.TableParams, 358, 495, 2, массивстрокДата.Any() ? массивстрокДата[0] ?? string.Empty : string.Empty);
                    AddText(p, 404, 499, ".", Params.TitleTextStyle);
                    AddFormTable(ref p, Params.TableParams, 415, 495, 2, массивстрокДата.Count() > 1 ? массивстрокДата[1] ?? string.Empty : string.Empty);
                    AddText(p, 461, 499, ".", Params.TitleTextStyle);
                    AddFormTable(ref p, Params.TableParams, 472, 495, 4, массивстрокДата.Count() > 2 ? массивстрокДата[2] ?? string.Empty : string.Empty);

                    // Код валюты по ОКВ
                    AddText(p, 19, 562, new string[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                    AddText(p, 322, 562, "150", Params.NormalTextStyle);
                    AddFormTable(ref p, Params.TableParams, 358, 556, 3, Helper.GetPropValue<string>(page2, "ОКВ"));

                    // Стоимость товаров (работ, услуг), имущественных прав по счету- фактуре - всего
                    AddText(p, 19, 618, new string[] { "Стоимость товаров (работ, услуг),", "имущественных прав по счету-фактуре - всего" }, Params.NormalTextStyle);
                    AddText(p, 322, 622, "160", Params.NormalTextStyle);
                    // Starts as empty text and takes the value only when page2 exists and the
                    // property yields text, so the split below always has a string to work on.
                    string СтоимТовСчФВс = string.Empty;
                    if (page2 != null)
                    {
                        string стоимость = Helper.GetPropValue<string>(page2, "СтоимТовСчФВс");
                        if (стоимость != null)
                        {
                            СтоимТовСчФВс = стоимость;
                        }
                    }

                    // Amounts are split at the dot into a whole part and a fractional part.
                    // "12345.67" gives 12345 in the 17-cell box and 67 in the 2-cell box, while
                    // "100" gives 100 and a blank fraction. An empty string still splits into one
                    // empty part, so both boxes stay blank.
                    string[] массивстрок = (СтоимТовСчФВс == null) ? new string[] { } : СтоимТовСчФВс.Split(new char[] { '.' });
                    AddFormTable(ref p, Params.TableParams, 358, 616, 17, массивстрок.Any() ? массивстрок[0] : string.Empty);
                    AddText(p, 687, 620, ".", Params.TitleTextStyle);
                    AddFormTable(ref p, Params.TableParams, 698, 616, 2, массивстрок.Count() > 1 ? массивстрок[1] : string.Empty);

                    // В том числе сумма налога по счету-фактуре
                    AddText(p, 19, 688, new string[] { "В том числе сумма налога по счету-фактуре" }, Params.NormalTextStyle);
                    AddText(p, 322, 687, "170", Params.NormalTextStyle);
                    // Each remaining amount follows the same pattern: a null page2 or a null value
                    // becomes empty text, and the dot split then fills the 17-cell whole part and
                    // the 2-cell fraction.
                    string СумНДССчФ = (page2 != null ? Helper.GetPropValue<string>(page2, "СумНДССчФ") : null) ?? string.Empty;
                    string[] массивСумНДС = (СумНДССчФ == null) ? new string[] { } : СумНДССчФ.Split(new char[] { '.' });
                    AddFormTable(ref p, Params.TableParams, 358, 681, 17, массивСумНДС.Any() ? массивСумНДС[0] : string.Empty);
                    AddText(p, 687, 685, ".", Params.TitleTextStyle);
                    AddFormTable(ref p, Params.TableParams, 698, 681, 2, массивСумНДС.Count() > 1 ? массивСумНДС[1] : string.Empty);

                    // Разница стоимости с учетом налога по корректировочному счету-фактуре: уменьшение, увеличение
                    AddText(p, 19, 724, new string[] { "Разница стоимости с учетом налога", "по корректировочному счету-фактуре:" }, Params.NormalTextStyle);
                    // Decrease and increase are separate rows 180 and 190, each with its own whole
                    // and fraction boxes, under one shared heading.
                    AddText(p, 26, 762, "уменьшение", Params.NormalTextStyle);
                    AddText(p, 26, 822, "увеличение", Params.NormalTextStyle);
                    AddText(p, 322, 759, "180", Params.NormalTextStyle);
                    AddText(p, 322, 820, "190", Params.NormalTextStyle);
                    string РазСтКСчФУм = (page2 != null ? Helper.GetPropValue<string>(page2, "РазСтКСчФУм") : null) ?? string.Empty;
                    string[] массивРазСтУм = (РазСтКСчФУм == null) ? new string[] { } : РазСтКСчФУм.Split(new char[] { '.' });
                    AddFormTable(ref p, Params.TableParams, 358, 754, 17, массивРазСтУм.Any() ? массивРазСтУм[0] : string.Empty);
                    AddText(p, 687, 759, ".", Params.TitleTextStyle);
                    AddFormTable(ref p, Params.TableParams, 698, 754, 2, массивРазСтУм.Count() > 1 ? массивРазСтУм[1] : string.Empty);
                    string РазСтКСчФУв = (page2 != null ? Helper.GetPropValue<string>(page2, "РазСтКСчФУв") : null) ?? string.Empty;
                    string[] массивРазСтУв = (РазСтКСчФУв == null) ? new string[] { } : РазСтКСчФУв.Split(new char[] { '.' });
                    AddFormTable(ref p, Params.TableParams, 358, 814, 17, массивРазСтУв.Any() ? массивРазСтУв[0] : string.Empty);
                    AddText(p, 687, 819, ".", Params.TitleTextStyle);
                    AddFormTable(ref p, Params.TableParams, 698, 814, 2, массивРазСтУв.Count() > 1 ? массивРазСтУв[1] : string.Empty);

                    // Разница налога по корректировочному счету-фактуре: уменьшение, увеличение
                    AddText(p, 19, 857, new string[] { "Разница налога по корректировочному", "счету-фактуре:" }, Params.NormalTextStyle);
                    // The tax difference rows 200 and 210 repeat the decrease and increase layout
                    // of rows 180 and 190 further down the page.
                    AddText(p, 26, 899, "уменьшение", Params.NormalTextStyle);
                    AddText(p, 26, 959, "увеличение", Params.NormalTextStyle);
                    AddText(p, 322, 896, "200", Params.NormalTextStyle);
                    AddText(p, 322, 956, "210", Params.NormalTextStyle);
                    string РазНДСКСчФУм = (page2 != null ? Helper.GetPropValue<string>(page2, "РазНДСКСчФУм") : null) ?? string.Empty;
                    string[] массивРазНДСУм = (РазНДСКСчФУм == null) ? new string[] { } : РазНДСКСчФУм.Split(new char[] { '.' });
                    AddFormTable(ref p, Params.TableParams, 358, 890, 17, массивРазНДСУм.Any() ? массивРазНДСУм[0] : string.Empty);
                    AddText(p, 687, 894, ".", Params.TitleTextStyle);
                    AddFormTable(ref p, Params.TableParams, 698, 890, 2, массивРазНДСУм.Count() > 1 ? массивРазНДСУм[1] : string.Empty);
                    string РазНДСКСчФУв = (page2 != null ? Helper.GetPropValue<string>(page2, "РазНДСКСчФУв") : null) ?? string.Empty;
                    string[] массивРазНДСУв = (РазНДСКСчФУв == null) ? new string[] { } : РазНДСКСчФУв.Split(new char[] { '.' });
                    AddFormTable(ref p, Params.TableParams, 358, 951, 17, массивРазНДСУв.Any() ? массивРазНДСУв[0] : string.Empty);
                    AddText(p, 687, 955, ".", Params.TitleTextStyle);
                    AddFormTable(ref p, Params.TableParams, 698, 951, 2, массивРазНДСУв.Count() > 1 ? массивРазНДСУв[1] : string.Empty);

                    // Only footnote 1 appears on continuation pages, placed slightly lower than on
                    // the main page.
                    AddText(p, 58, 1019, "1", Params.LessTextStyle6);
                    AddText(p, 65, 1021, "Заполняется необходимое количество листов для одной записи порядкового номера.", Params.LessTextStyle8);

                    // Progress is called after each continuation page, and its result again
                    // replaces PdfSection before the next page is added.
                    PdfSection = Progress(PdfSection, 0);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Errors are wrapped with a continuation-page prefix before they reach MakePdf's
                // handlers.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10 страницы 2: ", ex));
            }
        }
    }
}
