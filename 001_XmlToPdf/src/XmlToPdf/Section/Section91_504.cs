/*
 * Turns the sales-book additional sheets of a return into form pages by reading the same stream
 * twice. CountPages walks every КнПродДЛСтр element, adds the pages each one needs to
 * Params.TotalPages, and then rewinds the stream. MakePdf reads the stream again and draws, for
 * each sheet, a header page with book totals, one page per buyer and one page per payment
 * document. After the last sheet it draws one summary page. Book-level totals are attributes read
 * once from the Документ and КнигаПродДЛ elements and passed down as strings to every page method.
 * Each page method appends pages to PdfSection, and the terminate flag is checked between steps so
 * a caller can stop rendering early.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report;
using NDS_91;
using System.Xml;
using System.Xml.Serialization;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Draws section 9.1 from its own input stream. The stream, the shared Params, the PdfSection
    /// being filled and the Progress callback are used through SectionBase members. CountPages must
    /// run before MakePdf, because it leaves the stream rewound for the second pass.
    /// </summary>
    public class Section91_504 : SectionBase
    {
        #region ============= C O N S T R U C T O R   =============

        /// <summary>
        /// Passes everything to SectionBase. The optional section argument is handed on unchanged,
        /// and nothing is read from the stream at construction.
        /// </summary>
        public Section91_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        { }

        #endregion

        #region ============= P U B L I C   M E T H O D S   =============

        /// <summary>
        /// Counts pages without drawing. Each sheet needs three fixed pages plus one more for every
        /// buyer after the first and every payment document after the first. One closing page is
        /// added at the end. For example, a sheet with 3 buyers and 2 payment documents gives 3 + 2
        /// + 1 = 6, matching MakePdf's 1 header + 3 buyer + 2 payment pages. The nds argument and
        /// terminate are not consulted here.
        /// </summary>
        public override bool CountPages(NDS_1.Файл nds, ref bool terminate)
        {
            try
            {
                // The serializer is built for a single sheet element as its root, so each
                // КнПродДЛСтр can be deserialized on its own instead of loading the whole file
                // into one object graph. The same root and type must be used in MakePdf.
                var root = new XmlRootAttribute("КнПродДЛСтр") { IsNullable = true };
                var xml = Helper.GetSerializer(typeof(ФайлДокументКнигаПродДЛКнПродДЛСтр), root);

                // The reader streams forward through the input. ReadToFollowing skips everything
                // that is not a sheet element, in document order.
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    while (reader.ReadToFollowing("КнПродДЛСтр"))
                    {
                        // These are the three fixed pages every sheet produces: the header page,
                        // the first buyer page and the first payment page. They are added before
                        // deserializing, so they are counted even when the sheet has no buyer or
                        // payment lists.
                        Params.TotalPages += 3;

                        // Only the current sheet's subtree is deserialized, so at most one sheet
                        // object is held at a time.
                        var page = (ФайлДокументКнигаПродДЛКнПродДЛСтр)xml.Deserialize(reader.ReadSubtree());
                        var numBuyers = 0;
                        var numAccepts = 0;

                        if (page != null)
                        {
                            if (page.СвПокуп != null)
                            {
                                numBuyers = page.СвПокуп.Count();
                            }

                            // The first buyer is already inside the three fixed pages, so only the
                            // extra buyers add pages. For example, 4 buyers give 3 here, and an
                            // empty or missing list gives 0.
                            if (numBuyers > 0)
                            {
                                numBuyers--;
                            }

                            if (page.ДокПдтвОпл != null)
                            {
                                numAccepts = page.ДокПдтвОпл.Count();
                            }

                            // Same reasoning for payment documents: the first one shares the fixed
                            // payment page, so 2 documents add 1 page.
                            if (numAccepts > 0)
                            {
                                numAccepts--;
                            }
                        }

                        // Extras are added per sheet. If deserialization left page null, both
                        // counts stay 0 and the sheet still counts as three pages.
                        Params.TotalPages += numBuyers + numAccepts;
                    } 
                }

                // With no sheets at all the total stays at this single page. That matches MakePdf,
                // which then draws one empty header page instead of the summary page.
                Params.TotalPages += 1; // требуется одна страница доп информации в конце отчета

                // MakePdf opens a new reader on the same stream and expects to start at the first
                // element. This rewind is therefore required, and the stream must support seeking.
                inputStream.Seek(0, SeekOrigin.Begin);

                return true;
            }
            catch (InvalidOperationException ex)
            {
                // XmlSerializer reports content that does not fit the sheet type as
                // InvalidOperationException. It is tagged with the book 9.1 file number so the caller
                // sees it as an input error rather than a program error.
                throw new NdsException(4, ex.Message);
            }
            catch (XmlException ex)
            {
                // Malformed XML raised by the reader itself is mapped the same way.
                throw new NdsException(4, ex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure is rethrown as a plain Exception. Its text is built by
                // Helper.ProcException with a prefix naming the page-counting step of section 9.1.
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 9.1: ", ex));
            } 
        }

        /// <summary>
        /// Second pass over the rewound stream. It first captures the attributes of the Документ
        /// and КнигаПродДЛ elements. It then draws three page groups per sheet in document order,
        /// followed by one summary page, or a lone header page if there were no sheets. It returns
        /// false as soon as terminate is seen set, and true once everything is drawn.
        /// </summary>
        public override bool MakePdf(NDS_1.Файл nds, ref bool terminate)
        {
            // Заполнение отчета.
            try
            {
                // Checked before the stream is touched, so a stop requested during earlier
                // sections adds no pages here.
                if (terminate)
                {
                    return false;
                }

                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    // Must match the root and type used in CountPages, since the same sheet
                    // elements are deserialized one at a time.
                    var root = new XmlRootAttribute("КнПродДЛСтр") { IsNullable = true };
                    var xml = Helper.GetSerializer(typeof(ФайлДокументКнигаПродДЛКнПродДЛСтр), root);

                    // The reader moves forward only, so the Документ attributes must be taken now.
                    // If the element is absent the reader reaches the end, every GetAttribute
                    // returns null and every later ReadToFollowing finds nothing. Null totals
                    // later become empty strings through the ?? fallbacks in the page methods.
                    reader.ReadToFollowing("Документ");

                    string признСвед91 = reader.GetAttribute("ПризнСвед91");
                    string номКорр = reader.GetAttribute("НомКорр");

                    // КнигаПродДЛ comes before the sheets it contains. Its attributes have to be
                    // read while the reader sits on it, before the loop moves past it.
                    reader.ReadToFollowing("КнигаПродДЛ");

                    string сумНдситКПр10 = reader.GetAttribute("СумНДСИтКПр10");
                    string итСтПродКПр0 = reader.GetAttribute("ИтСтПродКПр0");
                    string сумНдситКПр18 = reader.GetAttribute("СумНДСИтКПр18");
                    string стПродОсвП1Р9Вс = reader.GetAttribute("СтПродОсвП1Р9Вс");
                    string сумНдсвсП1Р910 = reader.GetAttribute("СумНДСВсП1Р9_10");
                    string стПродВсП1Р90 = reader.GetAttribute("СтПродВсП1Р9_0");
                    string сумНдсвсП1Р918 = reader.GetAttribute("СумНДСВсП1Р9_18");
                    string итСтПродКПр10 = reader.GetAttribute("ИтСтПродКПр10");
                    string итСтПродОсвКПр = reader.GetAttribute("ИтСтПродОсвКПр");
                    string итСтПродКПр18 = reader.GetAttribute("ИтСтПродКПр18");
                    string стПродВсП1Р910 = reader.GetAttribute("СтПродВсП1Р9_10");
                    string стПродВсП1Р918 = reader.GetAttribute("СтПродВсП1Р9_18");

                    // Declared outside the loop so that after the loop it still holds the last
                    // sheet, or null when there was none. It is then passed to the closing page
                    // method.
                    ФайлДокументКнигаПродДЛКнПродДЛСтр page = null;

                    // Cleared after the first sheet's three groups. Only the very first header
                    // page is drawn with its flag false; every later header page gets true.
                    bool firstPage = true; // первый лист книги

                    // Decides the closing step: the summary page if at least one sheet was seen,
                    // otherwise a single header page so the section is never empty.
                    bool isAnyPage = false;
                    while (reader.ReadToFollowing("КнПродДЛСтр"))
                    {
                        isAnyPage = true;

                        // Terminate is checked before and between the three groups. A stop can
                        // therefore leave a sheet with only its header or buyer pages already
                        // added to PdfSection.
                        if (terminate)
                        {
                            return false;
                        }

                        page = (ФайлДокументКнигаПродДЛКнПродДЛСтр)xml.Deserialize(reader.ReadSubtree());

                        // Header page with taxpayer codes and book totals. firstPage controls the
                        // flag on its value tables.
                        ProcSection(nds, page, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18, стПродОсвП1Р9Вс, сумНдсвсП1Р910,
                            стПродВсП1Р90, сумНдсвсП1Р918, итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18, стПродВсП1Р910, стПродВсП1Р918, firstPage);

                        if (terminate)
                        {
                            return false;
                        }

                        // One page per buyer of this sheet, each repeating the invoice details.
                        ProcSection2(nds, page, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18, стПродОсвП1Р9Вс, сумНдсвсП1Р910,
                            стПродВсП1Р90, сумНдсвсП1Р918, итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18, стПродВсП1Р910, стПродВсП1Р918);

                        if (terminate)
                        {
                            return false;
                        }

                        // One page per payment document of this sheet, each repeating the amounts.
                        ProcSection3(nds, page, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18, стПродОсвП1Р9Вс, сумНдсвсП1Р910,
                            стПродВсП1Р90, сумНдсвсП1Р918, итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18, стПродВсП1Р910, стПродВсП1Р918);

                        firstPage = false;
                    }

                    if (terminate)
                    {
                        return false;
                    }

                    if (isAnyPage)
                    {
                        // The summary page uses only the totals strings. The last sheet passed in
                        // as page is not read by it.
                        ProcSection4(nds, page, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18, стПродОсвП1Р9Вс, сумНдсвсП1Р910,
                            стПродВсП1Р90, сумНдсвсП1Р918, итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18, стПродВсП1Р910, стПродВсП1Р918);
                    }
                    else
                    {
                        // No sheet was found, so page is null and firstPage is still true. The
                        // header page is drawn with the book totals and flag false, which gives
                        // the one page CountPages counted for this case.
                        ProcSection(nds, page, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18, стПродОсвП1Р9Вс, сумНдсвсП1Р910,
                            стПродВсП1Р90, сумНдсвсП1Р918, итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18, стПродВсП1Р910, стПродВсП1Р918, firstPage); 
                    }
                }

                return true;
            }
            catch (InvalidOperationException ex)
            {
                // Errors from the page methods arrive already wrapped as plain Exception, so they
                // reach the last catch, not these XML ones. Only reader and deserializer errors
                // raised directly here are tagged with the book 9.1 file number.
                throw new NdsException(4, ex.Message);
            }
            catch (XmlException ex)
            {
                throw new NdsException(4, ex.Message);
            }
            catch (Exception ex)
            {
                // Wraps with a prefix naming the rendering step of section 9.1. A message already
                // wrapped by a page method gets a second prefix.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1: ", ex));
            }
        }

        #endregion

        #region ============= P R I V A T E   M E T H O D S   =============

        /// <summary>
        /// Draws the sheet header page: taxpayer codes, page number, the relevance flag on row 001
        /// and the book totals on rows 020–070. page is not read here; all values come from nds and
        /// the strings passed in. It adds exactly one page and always returns true, or throws.
        /// </summary>
        private bool ProcSection(NDS_1.Файл nds, ФайлДокументКнигаПродДЛКнПродДЛСтр page,
            string признСвед91, string номКорр, string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18, string стПродОсвП1Р9Вс, string сумНдсвсП1Р910,
            string стПродВсП1Р90, string сумНдсвсП1Р918, string итСтПродКПр10, string итСтПродОсвКПр, string итСтПродКПр18, string стПродВсП1Р910, string стПродВсП1Р918,
            bool firstPage)
        {
            try
            {
                // Every page takes its size and line pen from the shared Params, so all sections
                // of the return print at the same format.
                var page_17 = PdfSection.AddPage();

                page_17.Height = Params.PageHeight;
                page_17.Width = Params.PageWidth;

                page_17.AddCanvas(0, 0).Pen = Params.LinePen;

                AddImage(page_17, Params.Images["page_17"], 60, 18, 88); //68 - ширина для 6 цифр, 88 - ширина для 8 цифр

                AddText(page_17, 209, 23, "ИНН", Params.NormalTextStyle);

                string инн = string.Empty;
                string кпп = string.Empty;

                // The taxpayer block is checked type by type. An individual taxpayer yields only
                // an INN and leaves KPP empty, the other type yields both, and any other or
                // missing item leaves both empty. Every page method repeats this same block.
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var фл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                    if (фл != null)
                    {
                        инн = фл.ИННФЛ;
                    }
                    else
                    {
                        var ип = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                        if (ип != null)
                        {
                            инн = ип.ИННЮЛ;
                            кпп = ип.КПП;
                        }
                    }
                }

                // INN gets 12 cells and KPP 9. The page number comes from Params.PageNumber, is
                // formatted with the invariant culture and fills 3 cells. It is not advanced in
                // this class.
                AddFormTable(ref page_17, Params.TableParams, 245, 18, 12, инн);
                AddText(page_17, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page_17, Params.TableParams, 245, 48, 9, кпп);
                AddText(page_17, 420, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref page_17, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                AddText(page_17, 671, 101, "Индекс 0000091", Params.BoldTextStyle);
                AddText(page_17, 534, 122, "Приложение 1 к разделу 9 декларации", Params.NormalTextStyle10);

                AddText(page_17, 0, 153, new[] { "Сведения из дополнительных листов книги продаж" }, Params.LessTitleTextStyle, TextAlignment.Center);
                AddText(page_17, 579, 152, "1", Params.BoldTextStyle6);

                AddText(page_17, 129, 182, "Показатели", Params.ItalicTextStyle);
                AddText(page_17, 159, 202, "1", Params.ItalicTextStyle);
                AddText(page_17, 302, 182, "Код строки", Params.ItalicTextStyle);
                AddText(page_17, 328, 202, "2", Params.ItalicTextStyle);
                AddText(page_17, 509, 182, "Значения показателей", Params.ItalicTextStyle);
                AddText(page_17, 564, 202, "3", Params.ItalicTextStyle);

                AddText(page_17, 19, 244, new[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
                AddText(page_17, 321, 248, "001", Params.NormalTextStyle);
                AddText(page_17, 73, 258, "2", Params.LessTextStyle6);
                // The trailing flag is false only on the first sheet's header. This matches the
                // printed footnote 2, under which these values go on the first page and later
                // pages get a dash.
                AddFormTable(ref page_17, Params.TableParams, 358, 242, 1, признСвед91, !firstPage);

                AddText(page_17, 19, 303, new[] { "Итоговая стоимость продаж по книге продаж (без", "налога) в рублях и копейках , по ставке:" }, Params.NormalTextStyle);
                AddText(page_17, 176, 316, "2", Params.LessTextStyle6);

                AddText(page_17, 26, 366, "18%", Params.NormalTextStyle);
                AddText(page_17, 26, 419, "10%", Params.NormalTextStyle);
                AddText(page_17, 26, 472, "0%", Params.NormalTextStyle);

                AddText(page_17, 322, 366, "020", Params.NormalTextStyle);
                AddText(page_17, 322, 419, "030", Params.NormalTextStyle);
                AddText(page_17, 322, 472, "040", Params.NormalTextStyle);

                // Each amount is split on the dot: rubles into 17 cells, kopecks into 2 cells
                // after a drawn dot. For example, "1500.25" gives "1500" and "25". A null total
                // becomes "", and Split then returns one empty element, so both tables draw blank.
                var сумма = (итСтПродКПр18 ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_17, Params.TableParams, 358, 360, 17, сумма.Any() ? сумма[0] : string.Empty, !firstPage);
                AddText(page_17, 687, 364, ".", Params.TitleTextStyle);
                // The Count() > 1 guard covers amounts without a dot. For example, "700" fills the
                // ruble cells and leaves the kopeck cells empty.
                AddFormTable(ref page_17, Params.TableParams, 698, 360, 2, сумма.Count() > 1 ? сумма[1] : string.Empty, !firstPage);
                
                var сумма1 = (итСтПродКПр10 ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_17, Params.TableParams, 358, 413, 17, сумма1.Any() ? сумма1[0] : string.Empty, !firstPage);
                AddText(page_17, 687, 417, ".", Params.TitleTextStyle);
                AddFormTable(ref page_17, Params.TableParams, 698, 413, 2, сумма1.Count() > 1 ? сумма1[1] : string.Empty, !firstPage);

                var сумма2 = (итСтПродКПр0 ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_17, Params.TableParams, 358, 466, 17, сумма2.Any() ? сумма2[0] : string.Empty, !firstPage);
                AddText(page_17, 687, 470, ".", Params.TitleTextStyle);
                AddFormTable(ref page_17, Params.TableParams, 698, 466, 2, сумма2.Count() > 1 ? сумма2[1] : string.Empty, !firstPage);

                AddText(page_17, 19, 528, new[] { "Итоговая сумма налога по книге продаж в рублях", "и копейках , по ставке:" }, Params.NormalTextStyle);
                AddText(page_17, 80, 541, "2", Params.LessTextStyle6);

                AddText(page_17, 26, 591, "18%", Params.NormalTextStyle);
                AddText(page_17, 26, 644, "10%", Params.NormalTextStyle);

                AddText(page_17, 322, 590, "050", Params.NormalTextStyle);
                AddText(page_17, 322, 643, "060", Params.NormalTextStyle);

                // Tax totals have only the 18% and 10% rows (050, 060). Zero-rate sales carry no
                // tax, so no 0% tax row is drawn.
                var сумма3 = (сумНдситКПр18 ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_17, Params.TableParams, 358, 585, 17, сумма3.Any() ? сумма3[0] : string.Empty, !firstPage);
                AddText(page_17, 687, 589, ".", Params.TitleTextStyle);
                AddFormTable(ref page_17, Params.TableParams, 698, 585, 2, сумма3.Count() > 1 ? сумма3[1] : string.Empty, !firstPage);

                var сумма4 = (сумНдситКПр10 ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_17, Params.TableParams, 358, 638, 17, сумма4.Any() ? сумма4[0] : string.Empty, !firstPage);
                AddText(page_17, 687, 642, ".", Params.TitleTextStyle);
                AddFormTable(ref page_17, Params.TableParams, 698, 638, 2, сумма4.Count() > 1 ? сумма4[1] : string.Empty, !firstPage);

                AddText(page_17, 19, 700, new[] { "Итоговая стоимость продаж, освобождаемых от", "налога, по книге продаж в рублях и копейках" }, Params.NormalTextStyle);
                AddText(page_17, 271, 713, "2", Params.LessTextStyle6);

                AddText(page_17, 322, 704, "070", Params.NormalTextStyle);

                // The exempt-sales total on row 070 uses the same split, and the same first-sheet
                // flag as the other header values.
                var сумма5 = (итСтПродОсвКПр ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_17, Params.TableParams, 358, 698, 17, сумма5.Any() ? сумма5[0] : string.Empty, !firstPage);
                AddText(page_17, 687, 702, ".", Params.TitleTextStyle);
                AddFormTable(ref page_17, Params.TableParams, 698, 698, 2, сумма5.Count() > 1 ? сумма5[1] : string.Empty, !firstPage);

                // These footnote texts explain the superscript marks drawn beside the title and
                // row labels above, so their numbers must stay in step.
                AddText(page_17, 58, 1010, "1", Params.LessTextStyle6);
                AddText(page_17, 65, 1012, "Заполняется необходимое количество листов данного приложения.", Params.LessTextStyle8);
                AddText(page_17, 58, 1024, "2", Params.LessTextStyle6);
                AddText(page_17, 65, 1026, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                // The callback receives the section after each page. Its return value replaces
                // PdfSection, so later AddPage calls go to whatever section it hands back.
                PdfSection = Progress.Invoke(PdfSection, 0);

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Draws buyer pages for one sheet, one per entry in СвПокуп. Each page repeats rows
        /// 080–170 from the sheet and shows that buyer's codes on row 180. Page j &gt; 0 marks the
        /// repeated invoice fields with the table flag.
        /// </summary>
        private bool ProcSection2(NDS_1.Файл nds, NDS_91.ФайлДокументКнигаПродДЛКнПродДЛСтр page,
            string признСвед91, string номКорр, string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18, string стПродОсвП1Р9Вс, string сумНдсвсП1Р910,
            string стПродВсП1Р90, string сумНдсвсП1Р918, string итСтПродКПр10, string итСтПродОсвКПр, string итСтПродКПр18, string стПродВсП1Р910, string стПродВсП1Р918)
        {
            try
            {
                // Defaults to one page when the sheet or its buyer list is null, so the invoice
                // details still print. A list that is present but empty gives zero, and then no
                // buyer page is drawn.
                int numBuyers = 1;
                if (page != null && page.СвПокуп != null)
                {
                    numBuyers = page.СвПокуп.Count();
                }

                // j indexes both the page and the buyer. For example, 3 buyers give 3 pages with
                // buyers 0, 1 and 2 on row 180.
                for (int j = 0; j < numBuyers; j++)
                {
                    var page_18 = PdfSection.AddPage();

                    page_18.Height = Params.PageHeight;
                    page_18.Width = Params.PageWidth;

                    page_18.AddCanvas(0, 0).Pen = Params.LinePen;

                    AddImage(page_18, Params.Images["page_18"], 60, 18, 88); //68 - ширина для 6 цифр, 88 - ширина для 8 цифр

                    AddText(page_18, 209, 23, "ИНН", Params.NormalTextStyle);

                    string инн = string.Empty;
                    string кпп = string.Empty;

                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var фл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                        if (фл != null)
                        {
                            инн = фл.ИННФЛ;
                        }
                        else
                        {
                            var ип = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                            if (ип != null)
                            {
                                инн = ип.ИННЮЛ;
                                кпп = ип.КПП;
                            }
                        }
                    }

                    AddFormTable(ref page_18, Params.TableParams, 245, 18, 12, инн);
                    AddText(page_18, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 245, 48, 9, кпп);
                    AddText(page_18, 420, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                    AddText(page_18, 425, 111, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);
                    AddText(page_18, 764, 110, "1", Params.LessTextStyle6);

                    AddText(page_18, 129, 141, "Показатели", Params.ItalicTextStyle);
                    AddText(page_18, 159, 160, "1", Params.ItalicTextStyle);
                    AddText(page_18, 302, 141, "Код строки", Params.ItalicTextStyle);
                    AddText(page_18, 328, 160, "2", Params.ItalicTextStyle);
                    AddText(page_18, 509, 141, "Значения показателей", Params.ItalicTextStyle);
                    AddText(page_18, 564, 160, "3", Params.ItalicTextStyle);

                    AddText(page_18, 19, 188, new[] { "Порядковый номер" }, Params.NormalTextStyle);
                    AddText(page_18, 321, 188, "080", Params.NormalTextStyle);
                    // The order number is drawn on every buyer page without a flag, unlike the
                    // fields below.
                    AddFormTable(ref page_18, Params.TableParams, 358, 182, 12, Helper.GetPropValue<string>(page, "НомерПор"));

                    AddText(page_18, 19, 241, new[] { "Код вида операции" }, Params.NormalTextStyle);
                    AddText(page_18, 321, 241, "090", Params.NormalTextStyle);
                    // The operation codes are joined, each followed by a space. For example, codes
                    // "01" and "06" become "01 06 " in the 20-cell table. A missing array leaves
                    // it blank.
                    string codeOper = string.Empty;
                    if (page != null && page.КодВидОпер != null)
                    {
                        for (int i = 0; i < page.КодВидОпер.Length; i++)
                        {
                            codeOper = codeOper + page.КодВидОпер[i] + " ";
                        }
                    }
                    // j > 0 sets the flag from the second buyer page on, so the invoice fields are
                    // marked as repeats there.
                    AddFormTable(ref page_18, Params.TableParams, 358, 235, 20, codeOper, j > 0);

                    AddText(page_18, 19, 294, new[] { "Номер счета-фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page_18, 321, 294, "100", Params.NormalTextStyle);
                    // The seller invoice number is split at 44 characters. The first part goes on
                    // row 100 in 22 cells at font size 8, and the rest goes into a 40-cell row
                    // below at the left margin. For example, a 50-character number gives 44 + 6,
                    // and a null number gives two empty tables.
                    var sup = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                    AddFormTable(ref page_18, Params.TableParams, 358, 288, 22, sup.Length > 44 ? sup.Substring(0, 44) : sup, j > 0, fSize: 8);
                    var sup1 = sup.Length > 44 ? sup.Substring(44) : string.Empty;
                    AddFormTable(ref page_18, Params.TableParams, 16, 322, 40, sup1, j > 0, 6, 8);

                    // Dates are split on dots into day, month and year, filling 2, 2 and 4 cells
                    // with dots drawn between them. A missing date leaves all three tables blank.
                    var date = (Helper.GetPropValue<string>(page, "ДатаСчФПрод") ?? string.Empty).Split(new[] { '.' });
                    AddText(page_18, 19, 551, "Дата счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(page_18, 321, 551, "110", Params.NormalTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 358, 545, 2, date.Any() ? date[0] : string.Empty, j > 0);
                    AddText(page_18, 404, 549, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 415, 545, 2, date.Count() > 1 ? date[1] : string.Empty, j > 0);
                    AddText(page_18, 461, 549, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 472, 545, 4, date.Count() > 2 ? date[2] : string.Empty, j > 0);

                    AddText(page_18, 19, 604, new[] { "Номер исправления счета-фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page_18, 321, 604, "120", Params.NormalTextStyle);
                    // The correction number on row 120 takes 3 cells, with the same repeat flag.
                    AddFormTable(ref page_18, Params.TableParams, 358, 598, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), j > 0);

                    var dateIspr = (Helper.GetPropValue<string>(page, "ДатаИспрСчФ") ?? string.Empty).Split(new[] { '.' });
                    AddText(page_18, 19, 657, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(page_18, 321, 657, "130", Params.NormalTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 358, 650, 2, dateIspr.Any() ? dateIspr[0] : string.Empty, j > 0);
                    AddText(page_18, 404, 654, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 415, 650, 2, dateIspr.Count() > 1 ? dateIspr[1] : string.Empty, j > 0);
                    AddText(page_18, 461, 654, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 472, 650, 4, dateIspr.Count() > 2 ? dateIspr[2] : string.Empty, j > 0);

                    AddText(page_18, 19, 705, new[] { "Номер корректировочного счета-фактуры", "продавца" }, Params.NormalTextStyle);
                    AddText(page_18, 321, 712, "140", Params.NormalTextStyle);
                    // The correction invoice number uses a 172-character split at font size 6. For
                    // example, a 200-character value puts 172 characters on row 140 and 28
                    // characters on the continuation row.
                    var num = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                    AddFormTable(ref page_18, Params.TableParams, 358, 703, 22, num.Length > 172 ? num.Substring(0, 172) : num, j > 0, fSize: 6);
                    AddFormTable(ref page_18, Params.TableParams, 16, 738, 40, num.Length > 172 ? num.Substring(172) : string.Empty, j > 0, 2.5f, 6);

                    var date1 = (Helper.GetPropValue<string>(page, "ДатаКСчФПрод") ?? string.Empty).Split(new[] { '.' });
                    AddText(page_18, 19, 831, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(page_18, 321, 831, "150", Params.NormalTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 358, 825, 2, date1.Any() ? date1[0] : string.Empty, j > 0);
                    AddText(page_18, 404, 829, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 415, 825, 2, date1.Count() > 1 ? date1[1] : string.Empty, j > 0);
                    AddText(page_18, 461, 829, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 472, 825, 4, date1.Count() > 2 ? date1[2] : string.Empty, j > 0);

                    AddText(page_18, 19, 880, new[] { "Номер исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page_18, 321, 886, "160", Params.NormalTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 358, 878, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), j > 0);

                    var dateIspr1 = (Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") ?? string.Empty).Split(new[] { '.' });
                    AddText(page_18, 19, 937, new[] { "Дата исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page_18, 321, 944, "170", Params.NormalTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 358, 935, 2, dateIspr1.Any() ? dateIspr1[0] : string.Empty, j > 0);
                    AddText(page_18, 404, 939, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 415, 935, 2, dateIspr1.Count() > 1 ? dateIspr1[1] : string.Empty, j > 0);
                    AddText(page_18, 461, 939, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_18, Params.TableParams, 472, 935, 4, dateIspr1.Count() > 2 ? dateIspr1[2] : string.Empty, j > 0);

                    AddText(page_18, 19, 999, new[] { "ИНН / КПП покупателя" }, Params.NormalTextStyle);
                    AddText(page_18, 321, 999, "180", Params.NormalTextStyle);
                    AddText(page_18, 147, 998, "2", Params.LessTextStyle6);
                    string инн2 = string.Empty;
                    string кпп2 = string.Empty;
                    // The count check guards against the default single page when СвПокуп is null.
                    // In that case the buyer codes stay empty.
                    if (page != null && page.СвПокуп != null && page.СвПокуп.Count() > j)
                    {
                        // An individual buyer yields only an INN, while the other type yields INN
                        // and KPP. The buyer type names here come from NDS_91, not the NDS_1
                        // taxpayer types.
                        var фл = page.СвПокуп[j].Item as NDS_91.СвУчСдТипСведИП;
                        if (фл != null)
                        {
                            инн2 = фл.ИННФЛ;
                        }
                        else
                        {
                            var ип = page.СвПокуп[j].Item as NDS_91.СвУчСдТипСведЮЛ;
                            if (ип != null)
                            {
                                инн2 = ип.ИННЮЛ;
                                кпп2 = ип.КПП;
                            }
                        }
                    }
                    // The flag follows emptiness, not page position. For example, an individual
                    // buyer has an INN but no KPP, so only the KPP table is flagged.
                    AddFormTable(ref page_18, Params.TableParams, 358, 992, 12, инн2, string.IsNullOrEmpty(инн2));
                    AddText(page_18, 591, 993, "/", Params.BigTextStyle16);
                    AddFormTable(ref page_18, Params.TableParams, 604, 992, 9, кпп2, string.IsNullOrEmpty(кпп2));

                    // Footnote 1 refers to rows 080–300, which run across both the buyer pages and
                    // the payment pages.
                    AddText(page_18, 58, 1070, "1", Params.LessTextStyle6);
                    AddText(page_18, 65, 1072, "Заполняется необходимое количество листов со строками 080 - 300.", Params.LessTextStyle8);
                    AddText(page_18, 58, 1084, "2", Params.LessTextStyle6);
                    AddText(page_18, 65, 1086, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);

                    // Progress is invoked once per buyer page, so the callback sees every page
                    // this loop adds.
                    PdfSection = Progress.Invoke(PdfSection, 0);
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 2: ", ex));
            }
        }

        /// <summary>
        /// Draws payment pages for one sheet, one per entry in ДокПдтвОпл. Each page shows the
        /// intermediary codes on the first page only, document j's number and date, and the sheet's
        /// currency and amounts on rows 220–300.
        /// </summary>
        private bool ProcSection3(NDS_1.Файл nds, NDS_91.ФайлДокументКнигаПродДЛКнПродДЛСтр page,
            string признСвед91, string номКорр, string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18, string стПродОсвП1Р9Вс, string сумНдсвсП1Р910,
            string стПродВсП1Р90, string сумНдсвсП1Р918, string итСтПродКПр10, string итСтПродОсвКПр, string итСтПродКПр18, string стПродВсП1Р910, string стПродВсП1Р918)
        {
            try
            {
                // numBuyers here holds the payment-document count. It defaults to 1 when the sheet
                // or list is null, and a present but empty list gives zero pages.
                int numBuyers = 1;
                if (page != null && page.ДокПдтвОпл != null)
                {
                    numBuyers = page.ДокПдтвОпл.Count();
                }

                // For example, 2 payment documents give 2 pages, with document 0 and then document
                // 1 on rows 200–210.
                for (int j = 0; j < numBuyers; j++)
                {
                    var page_19 = PdfSection.AddPage();

                    page_19.Height = Params.PageHeight;
                    page_19.Width = Params.PageWidth;

                    page_19.AddCanvas(0, 0).Pen = Params.LinePen;

                    AddImage(page_19, Params.Images["page_19"], 60, 18, 88); //68 - ширина для 6 цифр, 88 - ширина для 8 цифр

                    AddText(page_19, 209, 23, "ИНН", Params.NormalTextStyle);

                    string инн = string.Empty;
                    string кпп = string.Empty;

                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var фл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                        if (фл != null)
                        {
                            инн = фл.ИННФЛ;
                        }
                        else
                        {
                            var ип = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                            if (ип != null)
                            {
                                инн = ип.ИННЮЛ;
                                кпп = ип.КПП;
                            }
                        }
                    }
                    
                    AddFormTable(ref page_19, Params.TableParams, 245, 18, 12, инн);
                    AddText(page_19, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 245, 48, 9, кпп);
                    AddText(page_19, 420, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                    AddText(page_19, 438, 95, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);

                    AddText(page_19, 129, 125, "Показатели", Params.ItalicTextStyle);
                    AddText(page_19, 159, 145, "1", Params.ItalicTextStyle);
                    AddText(page_19, 302, 125, "Код строки", Params.ItalicTextStyle);
                    AddText(page_19, 328, 145, "2", Params.ItalicTextStyle);
                    AddText(page_19, 509, 125, "Значения показателей", Params.ItalicTextStyle);
                    AddText(page_19, 564, 145, "3", Params.ItalicTextStyle);

                    AddText(page_19, 19, 173, new[] { "ИНН / КПП посредника (комиссионера, агента)" }, Params.NormalTextStyle);
                    AddText(page_19, 322, 172, "190", Params.NormalTextStyle);
                    string инн2 = string.Empty;
                    string кпп2 = string.Empty;
                    // The intermediary is shown only on the first payment page. Later pages keep
                    // both codes empty, which also sets their empty-value flags.
                    if (page != null && page.СвПос != null && j == 0)
                    {
                        var фл = page.СвПос.Item as NDS_91.СвУчСдТипСведИП;
                        if (фл != null)
                        {
                            инн2 = фл.ИННФЛ;
                        }
                        else
                        {
                            var ип = page.СвПос.Item as NDS_91.СвУчСдТипСведЮЛ;
                            if (ип != null)
                            {
                                инн2 = ип.ИННЮЛ;
                                кпп2 = ип.КПП;
                            }
                        }
                    }
                    AddFormTable(ref page_19, Params.TableParams, 358, 167, 12, инн2, string.IsNullOrEmpty(инн2));
                    AddText(page_19, 591, 171, "/", Params.BigTextStyle16);
                    AddFormTable(ref page_19, Params.TableParams, 604, 167, 9, кпп2, string.IsNullOrEmpty(кпп2));

                    AddText(page_19, 19, 227, new[] { "Номер документа, подтверждающего оплату" }, Params.NormalTextStyle);
                    AddText(page_19, 271, 225, "1", Params.LessTextStyle6);
                    AddText(page_19, 322, 226, "200", Params.NormalTextStyle);
                    // Each nested conditional yields an empty string when the sheet, the list or
                    // entry j is missing. Otherwise the number and date are read from that entry
                    // through Helper.GetPropValue.
                    string numAccept = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty : page.ДокПдтвОпл.Count() > j ? (Helper.GetPropValue<string>(page.ДокПдтвОпл[j], "НомДокПдтвОпл") ?? string.Empty) : string.Empty;
                    string dateAccept = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty : page.ДокПдтвОпл.Count() > j ? Helper.GetPropValue<string>(page.ДокПдтвОпл[j], "ДатаДокПдтвОпл") : string.Empty;
                    // The document number uses the same 172-character split at font size 6 as the
                    // correction invoice number. Both tables are flagged when the number is empty.
                    AddFormTable(ref page_19, Params.TableParams, 358, 220, 22, numAccept.Length > 172 ? numAccept.Substring(0, 172) : numAccept, string.IsNullOrEmpty(numAccept), fSize: 6);
                    AddFormTable(ref page_19, Params.TableParams, 16, 254, 40, numAccept.Length > 172 ? numAccept.Substring(172) : string.Empty, string.IsNullOrEmpty(numAccept), 2.5f, 6);

                    // The date tables are flagged by whether the date string is empty,
                    // independently of the number.
                    var date = (dateAccept ?? string.Empty).Split(new[] { '.' });
                    AddText(page_19, 19, 348, new[] { "Дата документа, подтверждающего оплату" }, Params.NormalTextStyle);
                    AddText(page_19, 261, 346, "1", Params.LessTextStyle6);
                    AddText(page_19, 322, 347, "210", Params.NormalTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 358, 341, 2, date.Any() ? date[0] : string.Empty, string.IsNullOrEmpty(dateAccept));
                    AddText(page_19, 404, 345, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 415, 341, 2, date.Count() > 1 ? date[1] : string.Empty, string.IsNullOrEmpty(dateAccept));
                    AddText(page_19, 461, 345, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 472, 341, 4, date.Count() > 2 ? date[2] : string.Empty, string.IsNullOrEmpty(dateAccept));

                    AddText(page_19, 19, 400, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                    AddText(page_19, 322, 400, "220", Params.NormalTextStyle);
                    // The currency code fills 3 cells and is flagged on every payment page after
                    // the first.
                    AddFormTable(ref page_19, Params.TableParams, 358, 393, 3, Helper.GetPropValue<string>(page, "ОКВ"), j > 0);

                    AddText(page_19, 19, 448, new[] { "Стоимость продаж по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре", "(включая налог):" }, Params.NormalTextStyle);
                    AddText(page_19, 26, 499, "в валюте счета-фактуры", Params.NormalTextStyle);
                    AddText(page_19, 26, 552, "в рублях и копейках", Params.NormalTextStyle);
                    AddText(page_19, 322, 496, "230", Params.NormalTextStyle);
                    AddText(page_19, 322, 549, "240", Params.NormalTextStyle);
                    // Amounts on rows 230–300 come from the sheet, not from payment document j, so
                    // every payment page repeats the same values. Each is split on the dot into 17
                    // ruble cells and 2 kopeck cells.
                    var сумма = page != null ? (Helper.GetPropValue<string>(page, "СтоимПродСФВ") ?? string.Empty) : string.Empty;
                    var сумма1 = сумма != null ? сумма.Split(new[] { '.' }) : new string[0];
                    AddFormTable(ref page_19, Params.TableParams, 358, 491, 17, сумма1.Any() ? сумма1[0] : string.Empty, j > 0);
                    AddText(page_19, 687, 495, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 698, 491, 2, сумма1.Count() > 1 ? сумма1[1] : string.Empty, j > 0);
                    var сумма2 = page != null ? (Helper.GetPropValue<string>(page, "СтоимПродСФ") ?? string.Empty) : string.Empty;
                    var сумма3 = сумма2 != null ? сумма2.Split(new[] { '.' }) : new string[0];
                    AddFormTable(ref page_19, Params.TableParams, 358, 544, 17, сумма3.Any() ? сумма3[0] : string.Empty, j > 0);
                    AddText(page_19, 687, 548, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 698, 544, 2, сумма3.Count() > 1 ? сумма3[1] : string.Empty, j > 0);

                    AddText(page_19, 19, 598, new[] { "Стоимость продаж, облагаемых налогом, по", "счету-фактуре, разница стоимости по", "корректировочному счету-фактуре (без налога) в", "рублях и копейках, по ставке:" }, Params.NormalTextStyle);
                    AddText(page_19, 26, 661, "18%", Params.NormalTextStyle);
                    AddText(page_19, 26, 714, "10%", Params.NormalTextStyle);
                    AddText(page_19, 26, 767, "0%", Params.NormalTextStyle);

                    AddText(page_19, 322, 660, "250", Params.NormalTextStyle);
                    AddText(page_19, 322, 713, "260", Params.NormalTextStyle);
                    AddText(page_19, 322, 766, "270", Params.NormalTextStyle);
                    // Taxable sales by rate go on rows 250, 260 and 270, for 18%, 10% and 0%.
                    var сумма4 = page != null ? (Helper.GetPropValue<string>(page, "СтоимПродСФ18") ?? string.Empty) : string.Empty;
                    var сумма5 = сумма4 != null ? сумма4.Split(new[] { '.' }) : new string[0];
                    AddFormTable(ref page_19, Params.TableParams, 358, 654, 17, сумма5.Any() ? сумма5[0] : string.Empty, j > 0);
                    AddText(page_19, 687, 659, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 698, 654, 2, сумма5.Count() > 1 ? сумма5[1] : string.Empty, j > 0);
                    var сумма6 = page != null ? (Helper.GetPropValue<string>(page, "СтоимПродСФ10") ?? string.Empty) : string.Empty;
                    var сумма7 = сумма6 != null ? сумма6.Split(new[] { '.' }) : new string[0];
                    AddFormTable(ref page_19, Params.TableParams, 358, 708, 17, сумма7.Any() ? сумма7[0] : string.Empty, j > 0);
                    AddText(page_19, 687, 712, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 698, 708, 2, сумма7.Count() > 1 ? сумма7[1] : string.Empty, j > 0);
                    var сумма8 = page != null ? (Helper.GetPropValue<string>(page, "СтоимПродСФ0") ?? string.Empty) : string.Empty;
                    var сумма9 = сумма8 != null ? сумма8.Split(new[] { '.' }) : new string[0];
                    AddFormTable(ref page_19, Params.TableParams, 358, 760, 17, сумма9.Any() ? сумма9[0] : string.Empty, j > 0);
                    AddText(page_19, 687, 764, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 698, 760, 2, сумма9.Count() > 1 ? сумма9[1] : string.Empty, j > 0);

                    AddText(page_19, 19, 815, new[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре", "в рублях и копейках, по ставке:" }, Params.NormalTextStyle);
                    AddText(page_19, 26, 864, "18%", Params.NormalTextStyle);
                    AddText(page_19, 26, 917, "10%", Params.NormalTextStyle);
                    AddText(page_19, 322, 863, "280", Params.NormalTextStyle);
                    AddText(page_19, 322, 916, "290", Params.NormalTextStyle);
                    // Invoice tax by rate has only 18% and 10% rows (280, 290).
                    var сумма10 = page != null ? (Helper.GetPropValue<string>(page, "СумНДССФ18") ?? string.Empty) : string.Empty;
                    var сумма11 = сумма10 != null ? сумма10.Split(new[] { '.' }) : new string[0];
                    AddFormTable(ref page_19, Params.TableParams, 358, 858, 17, сумма11.Any() ? сумма11[0] : string.Empty, j > 0);
                    AddText(page_19, 687, 862, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 698, 858, 2, сумма11.Count() > 1 ? сумма11[1] : string.Empty, j > 0);
                    var сумма12 = page != null ? (Helper.GetPropValue<string>(page, "СумНДССФ10") ?? string.Empty) : string.Empty;
                    var сумма13 = сумма12 != null ? сумма12.Split(new[] { '.' }) : new string[0];
                    AddFormTable(ref page_19, Params.TableParams, 358, 911, 17, сумма13.Any() ? сумма13[0] : string.Empty, j > 0);
                    AddText(page_19, 687, 915, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 698, 911, 2, сумма13.Count() > 1 ? сумма13[1] : string.Empty, j > 0);

                    AddText(page_19, 19, 965, new[] { "Стоимость продаж, освобождаемых от налога, по", "счету-фактуре, разница стоимости по", "корректировочному счету-фактуре в рублях и", "копейках" }, Params.NormalTextStyle);
                    AddText(page_19, 322, 969, "300", Params.NormalTextStyle);
                    var сумма14 = page != null ? (Helper.GetPropValue<string>(page, "СтоимПродОсв") ?? string.Empty) : string.Empty;
                    var сумма15 = сумма14 != null ? сумма14.Split(new[] { '.' }) : new string[0];
                    AddFormTable(ref page_19, Params.TableParams, 358, 963, 17, сумма15.Any() ? сумма15[0] : string.Empty, j > 0);
                    AddText(page_19, 687, 967, ".", Params.TitleTextStyle);
                    AddFormTable(ref page_19, Params.TableParams, 698, 963, 2, сумма15.Count() > 1 ? сумма15[1] : string.Empty, j > 0);

                    AddText(page_19, 58, 1090, "1", Params.LessTextStyle6);
                    AddText(page_19, 65, 1092, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);

                    // Progress is invoked per payment page, as in the buyer loop.
                    PdfSection = Progress.Invoke(PdfSection, 0);
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 3: ", ex));
            }
        }

        /// <summary>
        /// Draws the single closing page with the section-wide totals on rows 310–360. It uses only
        /// the strings captured from КнигаПродДЛ, so it renders the same whatever sheet is passed
        /// in.
        /// </summary>
        private bool ProcSection4(NDS_1.Файл nds, NDS_91.ФайлДокументКнигаПродДЛКнПродДЛСтр page,
            string признСвед91, string номКорр, string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18, string стПродОсвП1Р9Вс, string сумНдсвсП1Р910,
            string стПродВсП1Р90, string сумНдсвсП1Р918, string итСтПродКПр10, string итСтПродОсвКПр, string итСтПродКПр18, string стПродВсП1Р910, string стПродВсП1Р918)
        {
            try
            {
                var page_20 = PdfSection.AddPage();

                page_20.Height = Params.PageHeight;
                page_20.Width = Params.PageWidth;

                page_20.AddCanvas(0, 0).Pen = Params.LinePen;

                // The image key picks the closing form page, in contrast to page_17–page_19 used
                // by the other three methods.
                AddImage(page_20, Params.Images["page_20"], 60, 18, 88); //68 - ширина для 6 цифр, 88 - ширина для 8 цифр

                AddText(page_20, 209, 23, "ИНН", Params.NormalTextStyle);

                string инн = string.Empty;
                string кпп = string.Empty;

                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var фл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                    if (фл != null)
                    {
                        инн = фл.ИННФЛ;
                    }
                    else
                    {
                        var ип = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                        if (ип != null)
                        {
                            инн = ип.ИННЮЛ;
                            кпп = ип.КПП;
                        }
                    }
                }

                AddFormTable(ref page_20, Params.TableParams, 245, 18, 12, инн);
                AddText(page_20, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page_20, Params.TableParams, 245, 48, 9, кпп);
                AddText(page_20, 420, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref page_20, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                AddText(page_20, 438, 95, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);

                AddText(page_20, 129, 122, "Показатели", Params.ItalicTextStyle);
                AddText(page_20, 159, 141, "1", Params.ItalicTextStyle);
                AddText(page_20, 302, 122, "Код строки", Params.ItalicTextStyle);
                AddText(page_20, 328, 141, "2", Params.ItalicTextStyle);
                AddText(page_20, 509, 122, "Значения показателей", Params.ItalicTextStyle);
                AddText(page_20, 564, 141, "3", Params.ItalicTextStyle);

                AddText(page_20, 19, 161, new[] { "Всего стоимость продаж по Приложению 1 к", "разделу 9 (без налога) в рублях и копейках, по", "ставке:" }, Params.NormalTextStyle);
                AddText(page_20, 62, 186, "1", Params.LessTextStyle6);

                AddText(page_20, 26, 205, "18%", Params.NormalTextStyle);
                AddText(page_20, 26, 266, "10%", Params.NormalTextStyle);
                AddText(page_20, 26, 326, "0%", Params.NormalTextStyle);

                AddText(page_20, 322, 204, "310", Params.NormalTextStyle);
                AddText(page_20, 322, 265, "320", Params.NormalTextStyle);
                AddText(page_20, 322, 325, "330", Params.NormalTextStyle);

                // Unlike the header page, these tables pass no trailing flag, so every value is
                // drawn with the default of AddFormTable. The 18%, 10% and 0% totals fill rows
                // 310, 320 and 330.
                var сумма = (стПродВсП1Р918 ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_20, Params.TableParams, 358, 199, 17, сумма.Any() ? сумма[0] : string.Empty);
                AddText(page_20, 687, 203, ".", Params.TitleTextStyle);
                AddFormTable(ref page_20, Params.TableParams, 698, 199, 2, сумма.Count() > 1 ? сумма[1] : string.Empty);
                
                var сумма1 = (стПродВсП1Р910 ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_20, Params.TableParams, 358, 259, 17, сумма1.Any() ? сумма1[0] : string.Empty);
                AddText(page_20, 687, 263, ".", Params.TitleTextStyle);
                AddFormTable(ref page_20, Params.TableParams, 698, 259, 2, сумма1.Count() > 1 ? сумма1[1] : string.Empty);

                var сумма2 = (стПродВсП1Р90 ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_20, Params.TableParams, 358, 321, 17, сумма2.Any() ? сумма2[0] : string.Empty);
                AddText(page_20, 687, 325, ".", Params.TitleTextStyle);
                AddFormTable(ref page_20, Params.TableParams, 698, 321, 2, сумма2.Count() > 1 ? сумма2[1] : string.Empty);

                AddText(page_20, 19, 382, new[] { "Всего сумма налога по Приложению 1 к разделу 9", "в рублях и копейках, по ставке:" }, Params.NormalTextStyle);
                AddText(page_20, 197, 394, "1", Params.LessTextStyle6);

                AddText(page_20, 26, 427, "18%", Params.NormalTextStyle);
                AddText(page_20, 26, 487, "10%", Params.NormalTextStyle);

                AddText(page_20, 322, 426, "340", Params.NormalTextStyle);
                AddText(page_20, 322, 486, "350", Params.NormalTextStyle);

                // Tax totals for the whole appendix by 18% and 10% go on rows 340 and 350, split
                // into rubles and kopecks as elsewhere.
                var сумма3 = (сумНдсвсП1Р918 ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_20, Params.TableParams, 358, 421, 17, сумма3.Any() ? сумма3[0] : string.Empty);
                AddText(page_20, 687, 425, ".", Params.TitleTextStyle);
                AddFormTable(ref page_20, Params.TableParams, 698, 421, 2, сумма3.Count() > 1 ? сумма3[1] : string.Empty);
                
                var сумма4 = (сумНдсвсП1Р910 ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_20, Params.TableParams, 358, 481, 17, сумма4.Any() ? сумма4[0] : string.Empty);
                AddText(page_20, 687, 485, ".", Params.TitleTextStyle);
                AddFormTable(ref page_20, Params.TableParams, 698, 481, 2, сумма4.Count() > 1 ? сумма4[1] : string.Empty);

                AddText(page_20, 19, 543, new[] { "Всего стоимость продаж, освобождаемых от", "налога, по Приложению 1 к разделу 9 в рублях и", "копейках" }, Params.NormalTextStyle);
                AddText(page_20, 70, 568, "1", Params.LessTextStyle6);

                AddText(page_20, 322, 547, "360", Params.NormalTextStyle);
                // The exempt-sales total for the appendix goes on row 360. A null attribute leaves
                // both tables blank.
                var сумма5 = (стПродОсвП1Р9Вс ?? string.Empty).Split(new[] { '.' });
                AddFormTable(ref page_20, Params.TableParams, 358, 541, 17, сумма5.Any() ? сумма5[0] : string.Empty);
                AddText(page_20, 687, 545, ".", Params.TitleTextStyle);
                AddFormTable(ref page_20, Params.TableParams, 698, 541, 2, сумма5.Count() > 1 ? сумма5[1] : string.Empty);

                // The footnote matches the page's role: the values are printed on the last page of
                // the appendix only.
                AddText(page_20, 58, 1020, "1", Params.LessTextStyle6);
                AddText(page_20, 65, 1022, "Указывается на последней странице.", Params.LessTextStyle8);

                // This is the last page of the section, and it is the one CountPages counted as
                // its closing page.
                PdfSection = Progress.Invoke(PdfSection, 0);

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 4: ", ex));
            }    
        }

        #endregion
    }
}
