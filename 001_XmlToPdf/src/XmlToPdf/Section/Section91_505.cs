/*
 * Draws the form in two passes over one seekable input stream: CountPages streams every
 * КнПродДЛСтр element only to add to Params.TotalPages and rewinds the stream, then MakePdf reads
 * it again and draws. Each element yields one header page (ProcSection), one or more buyer and
 * customs pages (ProcSection2) and one or more payment pages (ProcSection3), and ProcSection4 adds
 * one closing page after the last element. Book-level attributes are read once in MakePdf and
 * passed as strings to every drawing method. Each drawing method adds pages to the shared
 * PdfSection and hands it to the progress callback after every page.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Infragistics.Documents.Reports.Report.Section;
using NDS_1_505;
using NDS_91_505;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Section handler built on SectionBase: the inherited inputStream, Params, PdfSection and
    /// Progress are the shared state that CountPages and MakePdf work on, so the two overrides must
    /// see the same stream, and CountPages must run before MakePdf.
    /// </summary>
    public class Section91_505 : SectionBase
    {
        /// <summary>
        /// Passes the stream, the global parameters, the progress callback and an optional existing
        /// section straight to SectionBase; nothing is read from the stream here.
        /// </summary>
        public Section91_505(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        { }

        #region Страницы

        /// <summary>
        /// Adds this section's page count to Params.TotalPages without drawing anything. For every
        /// КнПродДЛСтр element it counts three base pages plus the extra buyer/customs pages and
        /// extra payment pages that ProcSection2 and ProcSection3 will draw, then adds one for the
        /// closing page. The nds argument and terminate are not consulted; it always returns true
        /// or throws. The stream is rewound before returning so MakePdf can read from the start.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                /*---раздел 9.1 приложение 1---*/
                XmlRootAttribute xRoot = new XmlRootAttribute();
                // Overrides the serializer's root name so that a subtree whose root element is
                // КнПродДЛСтр deserializes directly into the sheet type instead of needing the
                // whole Файл document.
                xRoot.ElementName = "КнПродДЛСтр";
                xRoot.IsNullable = true;

                // Built once outside the loop and reused for every element; constructing an
                // XmlSerializer with a custom root is costly, so it should stay out of the loop.
                var xSer9_1 = Helper.GetSerializer(typeof(ФайлДокументКнигаПродДЛКнПродДЛСтр), xRoot);

                // With default reader settings, disposing the XmlReader does not close
                // inputStream, which is what lets the Seek below and the second reading in MakePdf
                // work.
                using (XmlReader xReader = XmlReader.Create(inputStream))
                {
                    // Each successful ReadToFollowing leaves the reader on the next КнПродДЛСтр
                    // start tag anywhere in the document; when none is left the loop ends, so a
                    // document with no sheets adds only the final page.
                    while (xReader.ReadToFollowing("КнПродДЛСтр"))
                    {
                        // The fixed three pages are the header page, the first buyer/customs page
                        // and the first payment page drawn for every sheet; the extras computed
                        // below only count pages beyond these.
                        Params.TotalPages += 3;

                        // ReadSubtree limits deserialization to the current element, so the outer
                        // reader continues after it on the next ReadToFollowing.
                        var page = (ФайлДокументКнигаПродДЛКнПродДЛСтр)xSer9_1.Deserialize(xReader.ReadSubtree());
                        int addPagesTable = 0; //доп страницы 2-й страницы с показателем РегНомТД
                        int addPagesPayment = 0; //доп страницы 3-й страницы с показателем ДокПдтвОпл
                        if (page != null)
                        {

                            //Раздел 9.1 страницы с показателем РегНомТД
                            int countTdPages = 0;
                            if (page.СвПокуп != null)
                            {
                                // ProcSection2 draws one page per buyer entry, so the buyer count
                                // is the starting page count.
                                countTdPages = page.СвПокуп.Count();
                            }

                            // Each buyer page has two customs-number slots, so n customs numbers
                            // need ceil(n/2) pages; for 5 numbers that is ceil(2.5) = 3. The
                            // larger of this and the buyer count wins, matching ProcSection2.
                            if (page.РегНомТД != null && (int)Math.Ceiling(page.РегНомТД.Count() / 2d) > countTdPages)
                            {
                                countTdPages = (int)Math.Ceiling(page.РегНомТД.Count() / 2d);
                            }

                            // Worked example: 3 buyers and 5 customs numbers give max(3, 3) = 3
                            // pages, and after subtracting the page already counted among the
                            // three base pages, addPagesTable is 2.
                            addPagesTable += countTdPages;
                            if (addPagesTable > 0)
                            {
                                addPagesTable--; //первая страница - одна из страниц с показателем СвПокуп
                            }
                            
                            //Раздел 9.1 страницы с показателем ДокПдтвОпл
                            int countP = 0;
                            if (page.ДокПдтвОпл != null)
                            {
                                // ProcSection3 draws one page per payment document; with none it
                                // still draws a single page, which the base three already cover.
                                countP += page.ДокПдтвОпл.Count();
                            }
                            if (countP > 0)
                            {
                                countP--; //первая страница - одна из страниц с показателем СвПокуп или РегНомТД
                            }

                            addPagesPayment += countP;
                        }

                        // Example for one sheet with 3 buyers, 5 customs numbers and 2 payment
                        // documents: 3 base + 2 + 1 = 6, matching 1 header page, 3 buyer pages and
                        // 2 payment pages drawn by MakePdf.
                        Params.TotalPages += addPagesTable + addPagesPayment;
                    }
                }
                
                // One more page for whatever MakePdf draws after the loop: the totals page from
                // ProcSection4 when there was at least one sheet, or the lone empty header page
                // from ProcSection when there was none.
                Params.TotalPages += 1;
                // Rewinds for MakePdf, which opens a new reader on the same stream; a non-seekable
                // stream would fail here and surface through the general catch below.
                inputStream.Seek(0, SeekOrigin.Begin);

                return true;
            }
            catch (InvalidOperationException ioe)
            {
                // XmlSerializer reports malformed content as InvalidOperationException and the
                // reader reports it as XmlException; both become NdsException with code 4 carrying
                // only the message.
                throw new NdsException(4, ioe.Message);
            }
            catch (XmlException xme)
            {
                throw new NdsException(4, xme.Message);
            }
            catch (Exception e)
            {
                // Any other failure is rethrown as a plain Exception whose message
                // Helper.ProcException builds from the section prefix and the original exception.
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 9.1: ", e));
            }
        }


        /// <summary>
        /// Draws all pages in stream order and returns true, or returns false as soon as terminate
        /// is seen set; pages drawn before that stay in PdfSection. It reads inputStream from its
        /// current position, so it depends on CountPages having rewound it. Per sheet it calls
        /// ProcSection, ProcSection2 and ProcSection3 in that order, then closes with ProcSection4
        /// or, when no sheet exists, a single ProcSection with a null sheet.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            try
            {
                // Checked before the reader is even created, so a stopped run touches neither the
                // stream nor PdfSection.
                if (terminate)
                {
                    return false;
                }

                // Same reader arrangement as in CountPages: disposing it leaves inputStream open.
                using (XmlReader xReader = XmlReader.Create(inputStream))
                {
                    /*---раздел 9.1---*/
                    XmlRootAttribute xRoot = new XmlRootAttribute();
                    xRoot.ElementName = "КнПродДЛСтр";
                    xRoot.IsNullable = true;
                    // Same root override as in CountPages so each КнПродДЛСтр subtree deserializes
                    // into the sheet type.
                    var xSer9_1 = Helper.GetSerializer(typeof(ФайлДокументКнигаПродДЛКнПродДЛСтр), xRoot);


                    // The reader is forward-only, so these Документ attributes must be taken now,
                    // while positioned on that element, before moving on. The return value is not
                    // checked; any attribute not found comes back null.
                    xReader.ReadToFollowing("Документ");
                    string признСвед91 = xReader.GetAttribute("ПризнСвед91");
                    string номКорр = xReader.GetAttribute("НомКорр");

                    // Book totals sit as attributes on КнигаПродДЛ and are read here in one go,
                    // grouped by the page that prints them; the drawing methods turn any null into
                    // an empty string before splitting.
                    xReader.ReadToFollowing("КнигаПродДЛ");
                    //страница 1
                    string сумНдситКПр10 = xReader.GetAttribute("СумНДСИтКПр10");
                    string итСтПродКПр0 = xReader.GetAttribute("ИтСтПродКПр0");
                    string сумНдситКПр18 = xReader.GetAttribute("СумНДСИтКПр18");
                    string стПродОсвП1Р9Вс = xReader.GetAttribute("СтПродОсвП1Р9Вс");
                    string сумНдсвсП1Р910 = xReader.GetAttribute("СумНДСВсП1Р9_10");
                    string стПродВсП1Р90 = xReader.GetAttribute("СтПродВсП1Р9_0");
                    string сумНдсвсП1Р918 = xReader.GetAttribute("СумНДСВсП1Р9_18");
                    //страница 2
                    string итСтПродКПр10 = xReader.GetAttribute("ИтСтПродКПр10");
                    string итСтПродОсвКПр = xReader.GetAttribute("ИтСтПродОсвКПр");
                    string итСтПродКПр18 = xReader.GetAttribute("ИтСтПродКПр18");
                    //страница 3
                    string стПродВсП1Р910 = xReader.GetAttribute("СтПродВсП1Р9_10");
                    string стПродВсП1Р918 = xReader.GetAttribute("СтПродВсП1Р9_18");


                    // Declared outside the loop so that after the loop it still holds the last
                    // sheet read, which is what ProcSection4 receives.
                    ФайлДокументКнигаПродДЛКнПродДЛСтр page = null;
                    // Only the first sheet's header page gets the flag that differs for book-level
                    // values; every later sheet's header page gets the other variant.
                    bool isFirstPage = true;
                    // Distinguishes a document with sheets, which ends with the totals page, from
                    // one with none, which gets a single empty header page instead.
                    bool hasPage = false;
                    while (xReader.ReadToFollowing("КнПродДЛСтр"))
                    {
                        hasPage = true;
                        // terminate is checked before each drawing call, so stopping takes effect
                        // between pages of a sheet, not only between sheets.
                        if (terminate)
                        {
                            return false;
                        }

                        page = (ФайлДокументКнигаПродДЛКнПродДЛСтр)xSer9_1.Deserialize(xReader.ReadSubtree());

                        // First page of the sheet: book-level totals only; the sheet object is
                        // passed but this method draws nothing from it.
                        ProcSection(nds, page, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18,
                                    стПродОсвП1Р9Вс, сумНдсвсП1Р910, стПродВсП1Р90, сумНдсвсП1Р918,
                                    итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18,
                                    стПродВсП1Р910, стПродВсП1Р918, isFirstPage);

                        if (terminate)
                        {
                            return false;
                        }

                        // Buyer and customs-number pages for this sheet; how many depends on the
                        // sheet's СвПокуп and РегНомТД counts.
                        ProcSection2(nds, page, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18,
                                     стПродОсвП1Р9Вс, сумНдсвсП1Р910, стПродВсП1Р90, сумНдсвсП1Р918,
                                     итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18,
                                     стПродВсП1Р910, стПродВсП1Р918);

                        if (terminate)
                        {
                            return false;
                        }

                        // Payment pages for this sheet, one per ДокПдтвОпл entry.
                        ProcSection3(nds, page, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18,
                                     стПродОсвП1Р9Вс, сумНдсвсП1Р910, стПродВсП1Р90, сумНдсвсП1Р918,
                                     итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18,
                                     стПродВсП1Р910, стПродВсП1Р918);

                        isFirstPage = false;
                    }

                    if (terminate)
                    {
                        return false;
                    }

                    if (hasPage)
                    {
                        // Closing page with the all-appendix totals; it reads only the book-level
                        // strings, not the sheet's content.
                        ProcSection4(nds, page, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18,
                                     стПродОсвП1Р9Вс, сумНдсвсП1Р910, стПродВсП1Р90, сумНдсвсП1Р918,
                                     итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18,
                                     стПродВсП1Р910, стПродВсП1Р918);
                    }
                    else
                    {
                        // No КнПродДЛСтр element at all: a single header page is still drawn with
                        // a null sheet and isFirstPage still true, and it is counted by the final
                        // page added in CountPages.
                        ProcSection(nds, null, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18,
                                    стПродОсвП1Р9Вс, сумНдсвсП1Р910, стПродВсП1Р90, сумНдсвсП1Р918,
                                    итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18,
                                    стПродВсП1Р910, стПродВсП1Р918, isFirstPage);
                    }
                }

                return true;
            }
            catch (InvalidOperationException ioe)
            {
                // Same mapping as in CountPages: parse errors from the serializer or the reader
                // become NdsException with code 4.
                throw new NdsException(4, ioe.Message);
            }
            catch (XmlException xme)
            {
                throw new NdsException(4, xme.Message);
            }
            catch (Exception e)
            {
                // Errors from the drawing methods arrive already wrapped with their own page
                // prefix and are wrapped again here with the section prefix.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1: ", e));
            }
        }


        private bool ProcSection(Файл nds, ФайлДокументКнигаПродДЛКнПродДЛСтр page,
            string признСвед91, string номКорр, string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18,
            string стПродОсвП1Р9Вс, string сумНдсвсП1Р910, string стПродВсП1Р90, string сумНдсвсП1Р918,
            string итСтПродКПр10, string итСтПродОсвКПр, string итСтПродКПр18,
            string стПродВсП1Р910, string стПродВсП1Р918, bool firstPage)
        {
            try
            {
                // Every page is appended to PdfSection and sized from Params before anything is
                // drawn on it.
                var pageSection = PdfSection.AddPage();
                pageSection.Height = Params.PageHeight;
                pageSection.Width = Params.PageWidth;

                // The canvas is created only to set the pen used by later drawing on this page.
                var graphics = pageSection.AddCanvas();
                graphics.Pen = Params.LinePen;

                //шапка
                AddImage(pageSection, Params.Images["s91p0_505"], 60, 18, 88);

                AddText(pageSection, 209, 23, "ИНН", Params.NormalTextStyle);

                // A taxpayer that is an individual (НПФЛ) supplies only an INN, so KPP stays
                // empty; a legal entity (НПЮЛ) supplies both; any other or missing item leaves
                // both empty.
                string inn = string.Empty;
                string kpp = string.Empty;
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var svNpFl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (svNpFl != null)
                    {
                        inn = svNpFl.ИННФЛ;
                    }
                    else
                    {
                        var svNpUl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (svNpUl != null)
                        {
                            inn = svNpUl.ИННЮЛ;
                            kpp = svNpUl.КПП;
                        }
                    }
                }

                // The INN field is 12 cells wide and the KPP field below is 9; longer values are
                // whatever AddFormTable does with them.
                AddFormTable(ref pageSection, Params.TableParams, 245, 18, 12, inn);

                AddText(pageSection, 209, 53, "КПП", Params.NormalTextStyle);

                AddFormTable(ref pageSection, Params.TableParams, 245, 48, 9, kpp);

                AddText(pageSection, 420, 53, "Стр.", Params.NormalTextStyle);

				// The current Params.PageNumber is printed in three cells using the invariant
				// culture; nothing in this file changes that number.
				AddFormTable(ref pageSection, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);


                AddText(pageSection, 671, 101, "Индекс 0000091", Params.BoldTextStyle);

                AddText(pageSection, 534, 122, "Приложение 1 к разделу 9 декларации", Params.NormalTextStyle10);

                AddText(pageSection, 0, 153, new[] { "Сведения из дополнительных листов книги продаж" }, Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);

                AddText(pageSection, 579, 152, "1", Params.BoldTextStyle6);


                //наименования таблицы
                AddText(pageSection, 129, 182, "Показатели", Params.ItalicTextStyle);
                AddText(pageSection, 159, 202, "1", Params.ItalicTextStyle);

                AddText(pageSection, 302, 182, "Код строки", Params.ItalicTextStyle);
                AddText(pageSection, 328, 202, "2", Params.ItalicTextStyle);

                AddText(pageSection, 509, 182, "Значения показателей", Params.ItalicTextStyle);
                AddText(pageSection, 564, 202, "3", Params.ItalicTextStyle);

                
                
                //Признак актуальности ранее представленных сведений
                AddText(pageSection, 19, 244, new[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);

                AddText(pageSection, 321, 248, "001", Params.NormalTextStyle);

                AddText(pageSection, 73, 258, "2", Params.LessTextStyle6);

                // Passed !firstPage, so the relevance sign field gets a different flag on every
                // header page after the first sheet's.
                AddFormTable(ref pageSection, Params.TableParams, 358, 242, 1, признСвед91, !firstPage);


                //Итоговая стоимость продаж по книге продаж
                AddText(pageSection, 19, 303, new[] { "Итоговая стоимость продаж по книге продаж (без", "налога) в рублях и копейках , по ставке:" }, Params.NormalTextStyle);

                AddText(pageSection, 176, 316, "2", Params.LessTextStyle6);


                AddText(pageSection, 26, 366, "18%", Params.NormalTextStyle);
                AddText(pageSection, 26, 419, "10%", Params.NormalTextStyle);
                AddText(pageSection, 26, 472, "0%", Params.NormalTextStyle);

                AddText(pageSection, 322, 366, "020", Params.NormalTextStyle);
                AddText(pageSection, 322, 419, "030", Params.NormalTextStyle);
                AddText(pageSection, 322, 472, "040", Params.NormalTextStyle);


                // An amount is split at the decimal point: "12345.67" gives ["12345", "67"], so
                // 12345 goes into the 17 ruble cells and 67 into the 2 kopeck cells. A value
                // without a point leaves the kopeck cells empty, and a null value becomes "",
                // which splits to one empty part.
                var rub18 = (итСтПродКПр18 ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 360, 17, rub18.Any() ? rub18[0] : string.Empty, !firstPage);
                // The point is drawn as text between the two cell groups; the amount's own point
                // never reaches the cells.
                AddText(pageSection, 687, 364, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 360, 2, rub18.Count() > 1 ? rub18[1] : string.Empty, !firstPage);


                var rub10 = (итСтПродКПр10 ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 413, 17, rub10.Any() ? rub10[0] : string.Empty, !firstPage);
                AddText(pageSection, 687, 417, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 413, 2, rub10.Count() > 1 ? rub10[1] : string.Empty, !firstPage);

                var rub0 = (итСтПродКПр0 ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 466, 17, rub0.Any() ? rub0[0] : string.Empty, !firstPage);
                AddText(pageSection, 687, 470, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 466, 2, rub0.Count() > 1 ? rub0[1] : string.Empty, !firstPage);




                //Итоговая сумма налога по книге продаж
                AddText(pageSection, 19, 528, new[] { "Итоговая сумма налога по книге продаж в рублях", "и копейках , по ставке:" }, Params.NormalTextStyle);

                AddText(pageSection, 80, 541, "2", Params.LessTextStyle6);


                AddText(pageSection, 26, 591, "18%", Params.NormalTextStyle);
                AddText(pageSection, 26, 644, "10%", Params.NormalTextStyle);

                AddText(pageSection, 322, 590, "050", Params.NormalTextStyle);
                AddText(pageSection, 322, 643, "060", Params.NormalTextStyle);


                // Tax totals exist only for the 18% and 10% rates on this form, so unlike the
                // value block there is no 0% line here.
                var summRub18 = (сумНдситКПр18 ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 585, 17, summRub18.Any() ? summRub18[0] : string.Empty, !firstPage);
                AddText(pageSection, 687, 589, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 585, 2, summRub18.Count() > 1 ? summRub18[1] : string.Empty, !firstPage);


                var summRub10 = (сумНдситКПр10 ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 638, 17, summRub10.Any() ? summRub10[0] : string.Empty, !firstPage);
                AddText(pageSection, 687, 642, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 638, 2, summRub10.Count() > 1 ? summRub10[1] : string.Empty, !firstPage);


                //Итоговая стоимость продаж, освобождаемых от налога, по книге продаж
                AddText(pageSection, 19, 700, new[] { "Итоговая стоимость продаж, освобождаемых от", "налога, по книге продаж в рублях и копейках" }, Params.NormalTextStyle);

                AddText(pageSection, 271, 713, "2", Params.LessTextStyle6);

                AddText(pageSection, 322, 704, "070", Params.NormalTextStyle);


                var itSumOsv = (итСтПродОсвКПр ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 698, 17, itSumOsv.Any() ? itSumOsv[0] : string.Empty, !firstPage);
                AddText(pageSection, 687, 702, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 698, 2, itSumOsv.Count() > 1 ? itSumOsv[1] : string.Empty, !firstPage);



                // Footnote texts sit at fixed positions near the bottom of the page and refer to
                // the superscript markers drawn beside the labels above.
                AddText(pageSection, 58, 1000, "1", Params.LessTextStyle6);
                AddText(pageSection, 65, 1002, "Заполняется необходимое количество листов данного приложения.", Params.LessTextStyle8);
                AddText(pageSection, 58, 1014, "2", Params.LessTextStyle6);
                AddText(pageSection, 65, 1016, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                // The progress callback receives the section and may return a different one;
                // PdfSection is replaced with the result, so later pages are added to whatever it
                // returned.
                PdfSection = Progress(PdfSection, 0);

                return true;
            }
            catch (Exception e)
            {
                // Wraps any drawing failure with a page-1 prefix; MakePdf wraps it again.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 1: ", e));
            }
        }

        private bool ProcSection2(Файл nds, ФайлДокументКнигаПродДЛКнПродДЛСтр page,
            string признСвед91, string номКорр, string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18,
            string стПродОсвП1Р9Вс, string сумНдсвсП1Р910, string стПродВсП1Р90, string сумНдсвсП1Р918,
            string итСтПродКПр10, string итСтПродОсвКПр, string итСтПродКПр18,
            string стПродВсП1Р910, string стПродВсП1Р918)
        {
            try
            {
                //наличие страницы с показателем РегНомТД
                int countTdPages = 1;
                if (page != null)
                {
                    //страницы с показателем СвПокуп
                    if (page.СвПокуп != null)
                    {
                        countTdPages = page.СвПокуп.Count();
                    }
                    //страницы с показателем РегНомТД
                    if (page.РегНомТД != null && (int)Math.Ceiling(page.РегНомТД.Count() / 2d) > countTdPages)
                    {
                        countTdPages = (int)Math.Ceiling(page.РегНомТД.Count() / 2d);
                    }
                }


                // Kept outside the page loop so numbering continues across pages: page k shows
                // entries 2k and 2k+1.
                int curRegNomTd = 0;
                for (int iTdPages = 0; iTdPages < countTdPages; iTdPages++)
                {
                    var pageSection = PdfSection.AddPage();
                    pageSection.Height = Params.PageHeight;
                    pageSection.Width = Params.PageWidth;

                    var graphics = pageSection.AddCanvas();
                    graphics.Pen = Params.LinePen;

                    //шапка
                    AddImage(pageSection, Params.Images["s91p1_505"], 60, 18, 88);

                    AddText(pageSection, 209, 23, "ИНН", Params.NormalTextStyle);

                    string inn = string.Empty;
                    string kpp = string.Empty;
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var svNpFl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (svNpFl != null)
                        {
                            inn = svNpFl.ИННФЛ;
                        }
                        else
                        {
                            var svNpUl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (svNpUl != null)
                            {
                                inn = svNpUl.ИННЮЛ;
                                kpp = svNpUl.КПП;
                            }
                        }
                    }

                    AddFormTable(ref pageSection, Params.TableParams, 245, 18, 12, inn);

                    AddText(pageSection, 209, 53, "КПП", Params.NormalTextStyle);

                    AddFormTable(ref pageSection, Params.TableParams, 245, 48, 9, kpp);

                    AddText(pageSection, 420, 53, "Стр.", Params.NormalTextStyle);

					AddFormTable(ref pageSection, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

                    AddText(pageSection, 425, 111, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);

                    AddText(pageSection, 764, 110, "1", Params.LessTextStyle6);

                    //наименования таблицы
                    AddText(pageSection, 129, 141, "Показатели", Params.ItalicTextStyle);
                    AddText(pageSection, 159, 160, "1", Params.ItalicTextStyle);

                    AddText(pageSection, 302, 141, "Код строки", Params.ItalicTextStyle);
                    AddText(pageSection, 328, 160, "2", Params.ItalicTextStyle);

                    AddText(pageSection, 509, 141, "Значения показателей", Params.ItalicTextStyle);
                    AddText(pageSection, 564, 160, "3", Params.ItalicTextStyle);



                    //Порядковый номер
                    AddText(pageSection, 19, 188, new[] { "Порядковый номер" }, Params.NormalTextStyle);

                    AddText(pageSection, 321, 188, "080", Params.NormalTextStyle);

                    // The sequence number is read by property name through Helper.GetPropValue and
                    // printed on every page of the sheet with no page-dependent flag.
                    AddFormTable(ref pageSection, Params.TableParams, 358, 182, 12, Helper.GetPropValue<string>(page, "НомерПор"));



                    //Код вида операции
                    AddText(pageSection, 19, 241, new[] { "Код вида операции" }, Params.NormalTextStyle);
                    AddText(pageSection, 321, 241, "090", Params.NormalTextStyle);

                    // Operation codes are joined with a space after each one, so codes "01" and
                    // "02" become "01 02 " in the 20-cell field.
                    string добVid = string.Empty;
                    if (page != null && page.КодВидОпер != null)
                    {
                        for (int i = 0; i < page.КодВидОпер.Length; i++)
                        {
                            добVid = добVid + page.КодВидОпер[i] + " ";
                        }
                    }

                    // The flag is true on every page after the first of the sheet, the same rule
                    // used for the other sheet-level fields below.
                    AddFormTable(ref pageSection, Params.TableParams, 358, 235, 20, добVid, iTdPages > 0);



                    //Номер счета-фактуры продавца
                    AddText(pageSection, 19, 294, new[] { "Номер счета-фактуры продавца" }, Params.NormalTextStyle);
                    AddText(pageSection, 321, 294, "100", Params.NormalTextStyle);

                    // The seller invoice number is split at 44 characters: the first 44 go into
                    // the 22-cell field in the value column and the rest into the 40-cell field
                    // across the page below it. A 50-character number gives 44 and 6; up to 44
                    // characters leaves the lower field empty.
                    var nomSchPr = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                    AddFormTable(ref pageSection, Params.TableParams, 358, 288, 22, nomSchPr.Length > 44 ? nomSchPr.Substring(0, 44) : nomSchPr, iTdPages > 0, 1f, 8);

                    var nomSchPr2 = nomSchPr.Length > 44 ? nomSchPr.Substring(44) : string.Empty;
                    AddFormTable(ref pageSection, Params.TableParams, 16, 322, 40, nomSchPr2, iTdPages > 0, 6f, 8);



                    //Дата счета-фактуры продавца
                    var dateSchFProd = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');
                    // From here on the vertical position is accumulated in top, so inserting or
                    // moving a row shifts everything below it on this page.
                    int top = 505;
                    AddText(pageSection, 19, top, "Дата счета-фактуры продавца", Params.NormalTextStyle);

                    AddText(pageSection, 321, top, "110", Params.NormalTextStyle);

                    AddFormTable(ref pageSection, Params.TableParams, 358, top - 6, 2, dateSchFProd.Any() ? dateSchFProd[0] : string.Empty, iTdPages > 0);
                    AddText(pageSection, 404, top, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 415, top - 6, 2, dateSchFProd.Count() > 1 ? dateSchFProd[1] : string.Empty, iTdPages > 0);
                    AddText(pageSection, 461, top, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 472, top - 6, 4, dateSchFProd.Count() > 2 ? dateSchFProd[2] : string.Empty, iTdPages > 0);


                    //Регистрационный номер таможенной декларации
                    top += 40;

                    var регНомТД = page == null ? null : page.РегНомТД;
                    // Always runs exactly twice per page, because curRegNomTd advances from 2k to
                    // 2k+2. Each pass adds 60 to top (30 for the label row, 30 for the field), so
                    // the rows below start at the same height on every page. Slots beyond the end
                    // of РегНомТД are drawn with an empty value.
                    while (curRegNomTd < (iTdPages + 1) * 2)
                    {
                        AddText(pageSection, 19, top, new[] { "Регистрационный номер таможенной декларации" }, Params.NormalTextStyle);

                        AddText(pageSection, 321, top, "115", Params.NormalTextStyle);

                        top += 30;

                        // A null РегНомТД or an index past its end both yield an empty string for
                        // this slot.
                        AddFormTable(ref pageSection, Params.TableParams, 19, top - 6, 27, регНомТД != null ? регНомТД.Count() > curRegNomTd ? регНомТД[curRegNomTd] : string.Empty : string.Empty, false);
                        top += 30;

                        curRegNomTd++;
                    }

                    top += 10;

                    //Номер исправления счета-фактуры продавца
                    AddText(pageSection, 19, top, new[] { "Номер исправления счета-фактуры продавца" }, Params.NormalTextStyle);

                    AddText(pageSection, 321, top, "120", Params.NormalTextStyle);

                    AddFormTable(ref pageSection, Params.TableParams, 358, top - 6, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), iTdPages > 0);



                    //Дата исправления счета-фактуры продавца
                    var dateIspSchFProd = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');

                    top += 40;

                    AddText(pageSection, 19, top, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);

                    AddText(pageSection, 321, top, "130", Params.NormalTextStyle);

                    AddFormTable(ref pageSection, Params.TableParams, 358, top - 6, 2, dateIspSchFProd.Any() ? dateIspSchFProd[0] : string.Empty, iTdPages > 0);
                    AddText(pageSection, 404, top, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 415, top - 6, 2, dateIspSchFProd.Count() > 1 ? dateIspSchFProd[1] : string.Empty, iTdPages > 0);
                    AddText(pageSection, 461, top, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 472, top - 6, 4, dateIspSchFProd.Count() > 2 ? dateIspSchFProd[2] : string.Empty, iTdPages > 0);

                    top += 40;
                    //Номер корректировочного счета-фактуры продавца
                    AddText(pageSection, 19, top, new[] { "Номер корректировочного счета-фактуры", "продавца" }, Params.NormalTextStyle);

                    AddText(pageSection, 321, top, "140", Params.NormalTextStyle);

                    // The adjustment invoice number is cut at 172 characters: the first 172 go
                    // into the upper 22-cell field, the remainder into the 40-cell field one row
                    // lower.
                    var nomKSchPr = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                    AddFormTable(ref pageSection, Params.TableParams, 358, top - 6, 22, nomKSchPr.Length > 172 ? nomKSchPr.Substring(0, 172) : nomKSchPr, iTdPages > 0, 1f, 6);

                    top += 40;
                    AddFormTable(ref pageSection, Params.TableParams, 16, top - 6, 40, nomKSchPr.Length > 172 ? nomKSchPr.Substring(172) : string.Empty, iTdPages > 0, 2.5f, 6);



                    //Дата корректировочного счета-фактуры продавца
                    var dateKorSchFProd = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');
                    // The extra 75 leaves room for the two-row spillover field of the adjustment
                    // invoice number above.
                    top += 75;
                    AddText(pageSection, 19, top, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);

                    AddText(pageSection, 321, top, "150", Params.NormalTextStyle);

                    AddFormTable(ref pageSection, Params.TableParams, 358, top - 6, 2, dateKorSchFProd.Any() ? dateKorSchFProd[0] : string.Empty, iTdPages > 0);
                    AddText(pageSection, 404, top, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 415, top - 6, 2, dateKorSchFProd.Count() > 1 ? dateKorSchFProd[1] : string.Empty, iTdPages > 0);
                    AddText(pageSection, 461, top, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 472, top - 6, 4, dateKorSchFProd.Count() > 2 ? dateKorSchFProd[2] : string.Empty, iTdPages > 0);



                    //Номер исправления корректировочного счета-фактуры продавца
                    top += 30;
                    AddText(pageSection, 19, top, new[] { "Номер исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);

                    AddText(pageSection, 321, top, "160", Params.NormalTextStyle);

                    AddFormTable(ref pageSection, Params.TableParams, 358, top - 6, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), iTdPages > 0);


                    //Дата исправления корректировочного счета-фактуры продавца
                    var dateIspKSchFProd = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');

                    top += 40;
                    AddText(pageSection, 19, top, new[] { "Дата исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);

                    AddText(pageSection, 321, top, "170", Params.NormalTextStyle);

                    AddFormTable(ref pageSection, Params.TableParams, 358, top - 6, 2, dateIspKSchFProd.Any() ? dateIspKSchFProd[0] : string.Empty, iTdPages > 0);
                    AddText(pageSection, 404, top, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 415, top - 6, 2, dateIspKSchFProd.Count() > 1 ? dateIspKSchFProd[1] : string.Empty, iTdPages > 0);
                    AddText(pageSection, 461, top, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 472, top - 6, 4, dateIspKSchFProd.Count() > 2 ? dateIspKSchFProd[2] : string.Empty, iTdPages > 0);



                    //ИНН / КПП покупателя
                    top += 40;
                    AddText(pageSection, 19, top, new[] { "ИНН / КПП покупателя" }, Params.NormalTextStyle);

                    AddText(pageSection, 321, top, "180", Params.NormalTextStyle);

                    AddText(pageSection, 147, top, "2", Params.LessTextStyle6);

                    string innp = string.Empty;
                    string kppp = string.Empty;
                    // Page iTdPages shows buyer number iTdPages; pages that exist only because of
                    // extra customs numbers have no buyer entry and leave INN and KPP empty.
                    if (page != null && page.СвПокуп != null && page.СвПокуп.Count() > iTdPages)
                    {
                        // A buyer that is an individual entrepreneur (СведИП) gives only an INN; a
                        // legal entity (СведЮЛ) gives INN and KPP.
                        var pokup = page.СвПокуп[iTdPages].Item as СвУчСдТипСведИП;
                        if (pokup != null)
                        {
                            innp = pokup.ИННФЛ;
                        }
                        else
                        {
                            var pokupUl = page.СвПокуп[iTdPages].Item as СвУчСдТипСведЮЛ;
                            if (pokupUl != null)
                            {
                                innp = pokupUl.ИННЮЛ;
                                kppp = pokupUl.КПП;
                            }
                        }
                    }

                    // Here the flag depends on whether the value is empty rather than on the page
                    // index, so a missing INN or KPP gets the same treatment as on pages without a
                    // buyer.
                    AddFormTable(ref pageSection, Params.TableParams, 358, top - 6, 12, innp, string.IsNullOrEmpty(innp));
                    AddText(pageSection, 591, top - 3, "/", Params.BigTextStyle16);
                    AddFormTable(ref pageSection, Params.TableParams, 604, top - 6, 9, kppp, string.IsNullOrEmpty(kppp));




                    // Footnote positions on this page type are lower than on the header page
                    // because the page layout image and rows differ.
                    AddText(pageSection, 58, 1070, "1", Params.LessTextStyle6);
                    AddText(pageSection, 65, 1072, "Заполняется необходимое количество листов со строками 080 - 300.", Params.LessTextStyle8);
                    AddText(pageSection, 58, 1084, "2", Params.LessTextStyle6);
                    AddText(pageSection, 65, 1086, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);

                    // Same progress handoff as on the header page, once for every buyer/customs
                    // page.
                    PdfSection = Progress(PdfSection, 0);
                }

                return true;
            }
            catch (Exception e)
            {
                // Wraps any failure with a page-2 prefix; MakePdf adds its own.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 2: ", e));
            }
        }


        private bool ProcSection3(Файл nds, ФайлДокументКнигаПродДЛКнПродДЛСтр page,
            string признСвед91, string номКорр, string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18,
            string стПродОсвП1Р9Вс, string сумНдсвсП1Р910, string стПродВсП1Р90, string сумНдсвсП1Р918,
            string итСтПродКПр10, string итСтПродОсвКПр, string итСтПродКПр18,
            string стПродВсП1Р910, string стПродВсП1Р918)
        {
            try
            {
                // Defaults to one page for a null sheet or missing ДокПдтвОпл; an empty but
                // non-null array gives 0 and no payment page.
                int iPayName = 1;
                if (page != null && page.ДокПдтвОпл != null)
                {
                    iPayName = page.ДокПдтвОпл.Count();
                }

                for (int iPayPages = 0; iPayPages < iPayName; iPayPages++)
                {
                    var pageSection = PdfSection.AddPage();
                    pageSection.Height = Params.PageHeight;
                    pageSection.Width = Params.PageWidth;

                    var graphics = pageSection.AddCanvas();
                    graphics.Pen = Params.LinePen;

                    //шапка
                    AddImage(pageSection, Params.Images["s91p2_505"], 60, 18, 88);

                    AddText(pageSection, 209, 23, "ИНН", Params.NormalTextStyle);

                    string inn = string.Empty;
                    string kpp = string.Empty;
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var svNpFl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (svNpFl != null)
                        {
                            inn = svNpFl.ИННФЛ;
                        }
                        else
                        {
                            var svNpUl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (svNpUl != null)
                            {
                                inn = svNpUl.ИННЮЛ;
                                kpp = svNpUl.КПП;
                            }
                        }
                    }

                    AddFormTable(ref pageSection, Params.TableParams, 245, 18, 12, inn);

                    AddText(pageSection, 209, 53, "КПП", Params.NormalTextStyle);

                    AddFormTable(ref pageSection, Params.TableParams, 245, 48, 9, kpp);

                    AddText(pageSection, 420, 53, "Стр.", Params.NormalTextStyle);

					AddFormTable(ref pageSection, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

                    AddText(pageSection, 438, 95, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);


                    //наименования таблицы
                    AddText(pageSection, 129, 125, "Показатели", Params.ItalicTextStyle);
                    AddText(pageSection, 159, 145, "1", Params.ItalicTextStyle);

                    AddText(pageSection, 302, 125, "Код строки", Params.ItalicTextStyle);
                    AddText(pageSection, 328, 145, "2", Params.ItalicTextStyle);

                    AddText(pageSection, 509, 125, "Значения показателей", Params.ItalicTextStyle);
                    AddText(pageSection, 564, 145, "3", Params.ItalicTextStyle);


                    //ИНН / КПП посредника
                    AddText(pageSection, 19, 173, new[] { "ИНН / КПП посредника (комиссионера, агента)" }, Params.NormalTextStyle);

                    AddText(pageSection, 322, 172, "190", Params.NormalTextStyle);

                    string innp = string.Empty;
                    string kppp = string.Empty;
                    // The intermediary is read only when iPayPages is 0, so later payment pages
                    // leave INN and KPP empty and use the empty-value flag.
                    if (page != null && page.СвПос != null && iPayPages == 0)
                    {
                        var posr = page.СвПос.Item as СвУчСдТипСведИП;
                        if (posr != null)
                        {
                            innp = posr.ИННФЛ;
                        }
                        else
                        {
                            var posrUl = page.СвПос.Item as СвУчСдТипСведЮЛ;
                            if (posrUl != null)
                            {
                                innp = posrUl.ИННЮЛ;
                                kppp = posrUl.КПП;
                            }
                        }
                    }

                    AddFormTable(ref pageSection, Params.TableParams, 358, 167, 12, innp, string.IsNullOrEmpty(innp));
                    AddText(pageSection, 591, 171, "/", Params.BigTextStyle16);
                    AddFormTable(ref pageSection, Params.TableParams, 604, 167, 9, kppp, string.IsNullOrEmpty(kppp));

                    
                    //Номер документа, подтверждающего оплату
                    AddText(pageSection, 19, 227, new[] { "Номер документа, подтверждающего оплату" }, Params.NormalTextStyle);

                    AddText(pageSection, 271, 225, "1", Params.LessTextStyle6);

                    AddText(pageSection, 322, 226, "200", Params.NormalTextStyle);

                    // Picks payment document number iPayPages; a null sheet, a missing array or an
                    // index past its end all give an empty string.
                    var nomDokOpl = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty : page.ДокПдтвОпл.Count() > iPayPages ? (Helper.GetPropValue<string>(page.ДокПдтвОпл[iPayPages], "НомДокПдтвОпл") ?? string.Empty) : string.Empty;
                    var dateDokOpl = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty : page.ДокПдтвОпл.Count() > iPayPages ? Helper.GetPropValue<string>(page.ДокПдтвОпл[iPayPages], "ДатаДокПдтвОпл") : string.Empty;
                    // The document number uses the same 172-character split as the adjustment
                    // invoice number: the first 172 characters in the upper field, the rest in the
                    // lower field.
                    AddFormTable(ref pageSection, Params.TableParams, 358, 220, 22, nomDokOpl.Length > 172 ? nomDokOpl.Substring(0, 172) : nomDokOpl, string.IsNullOrEmpty(nomDokOpl), 1f, 6);

                    AddFormTable(ref pageSection, Params.TableParams, 16, 254, 40, nomDokOpl.Length > 172 ? nomDokOpl.Substring(172) : string.Empty, string.IsNullOrEmpty(nomDokOpl), 2.5f, 6);

                    // The payment date is split into day, month and year like the other dates; its
                    // flag is set when the date string is null or empty.
                    var dateOpl = dateDokOpl == null ? new string[0] : dateDokOpl.Split('.');

                    AddText(pageSection, 19, 348, new[] { "Дата документа, подтверждающего оплату" }, Params.NormalTextStyle);

                    AddText(pageSection, 261, 346, "1", Params.LessTextStyle6);

                    AddText(pageSection, 322, 347, "210", Params.NormalTextStyle);

                    AddFormTable(ref pageSection, Params.TableParams, 358, 341, 2, dateOpl.Any() ? dateOpl[0] : string.Empty, string.IsNullOrEmpty(dateDokOpl));
                    AddText(pageSection, 404, 345, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 415, 341, 2, dateOpl.Count() > 1 ? dateOpl[1] : string.Empty, string.IsNullOrEmpty(dateDokOpl));
                    AddText(pageSection, 461, 345, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 472, 341, 4, dateOpl.Count() > 2 ? dateOpl[2] : string.Empty, string.IsNullOrEmpty(dateDokOpl));


                    //Код валюты по ОКВ
                    AddText(pageSection, 19, 400, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);

                    AddText(pageSection, 322, 400, "220", Params.NormalTextStyle);

                    // Currency code in three cells, flagged on every payment page after the first.
                    AddFormTable(ref pageSection, Params.TableParams, 358, 393, 3, Helper.GetPropValue<string>(page, "ОКВ"), iPayPages > 0);


                    //Стоимость продаж по счету-фактуре
                    AddText(pageSection, 19, 448, new[] { "Стоимость продаж по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре", "(включая налог):" }, Params.NormalTextStyle);

                    AddText(pageSection, 26, 499, "в валюте счета-фактуры", Params.NormalTextStyle);
                    AddText(pageSection, 26, 552, "в рублях и копейках", Params.NormalTextStyle);

                    AddText(pageSection, 322, 496, "230", Params.NormalTextStyle);
                    AddText(pageSection, 322, 549, "240", Params.NormalTextStyle);

                    // Amounts in invoice currency and in rubles use the same integer/fraction
                    // split as the header page totals: "1500.25" gives 1500 and 25.
                    string itStoim = page != null ? Helper.GetPropValue<string>(page, "СтоимПродСФВ") ?? string.Empty : string.Empty;
                    var sumCurency = itStoim == null ? new string[0] : itStoim.Split('.');

                    AddFormTable(ref pageSection, Params.TableParams, 358, 491, 17, sumCurency.Any() ? sumCurency[0] : string.Empty, iPayPages > 0);
                    AddText(pageSection, 687, 495, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 698, 491, 2, sumCurency.Count() > 1 ? sumCurency[1] : string.Empty, iPayPages > 0);


                    itStoim = page != null ? Helper.GetPropValue<string>(page, "СтоимПродСФ") ?? string.Empty : string.Empty;
                    var itSum = itStoim == null ? new string[0] : itStoim.Split('.');
                    AddFormTable(ref pageSection, Params.TableParams, 358, 544, 17, itSum.Any() ? itSum[0] : string.Empty, iPayPages > 0);
                    AddText(pageSection, 687, 548, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 698, 544, 2, itSum.Count() > 1 ? itSum[1] : string.Empty, iPayPages > 0);




                    //Стоимость продаж, облагаемых налогом
                    AddText(pageSection, 19, 598, new[] { "Стоимость продаж, облагаемых налогом, по", "счету-фактуре, разница стоимости по", "корректировочному счету-фактуре (без налога) в", "рублях и копейках, по ставке:" }, Params.NormalTextStyle);

                    AddText(pageSection, 26, 661, "18%", Params.NormalTextStyle);
                    AddText(pageSection, 26, 714, "10%", Params.NormalTextStyle);
                    AddText(pageSection, 26, 767, "0%", Params.NormalTextStyle);

                    AddText(pageSection, 322, 660, "250", Params.NormalTextStyle);
                    AddText(pageSection, 322, 713, "260", Params.NormalTextStyle);
                    AddText(pageSection, 322, 766, "270", Params.NormalTextStyle);

                    itStoim = page != null ? Helper.GetPropValue<string>(page, "СтоимПродСФ18") ?? string.Empty : string.Empty;
                    var itSum18 = itStoim == null ? new string[0] : itStoim.Split('.');
                    AddFormTable(ref pageSection, Params.TableParams, 358, 654, 17, itSum18.Any() ? itSum18[0] : string.Empty, iPayPages > 0);
                    AddText(pageSection, 687, 659, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 698, 654, 2, itSum18.Count() > 1 ? itSum18[1] : string.Empty, iPayPages > 0);

                    itStoim = page != null ? Helper.GetPropValue<string>(page, "СтоимПродСФ10") ?? string.Empty : string.Empty;
                    var itSum10 = itStoim == null ? new string[0] : itStoim.Split('.');
                    AddFormTable(ref pageSection, Params.TableParams, 358, 708, 17, itSum10.Any() ? itSum10[0] : string.Empty, iPayPages > 0);
                    AddText(pageSection, 687, 712, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 698, 708, 2, itSum10.Count() > 1 ? itSum10[1] : string.Empty, iPayPages > 0);

                    itStoim = page != null ? Helper.GetPropValue<string>(page, "СтоимПродСФ0") ?? string.Empty : string.Empty;
                    var itSum0 = itStoim == null ? new string[0] : itStoim.Split('.');
                    AddFormTable(ref pageSection, Params.TableParams, 358, 760, 17, itSum0.Any() ? itSum0[0] : string.Empty, iPayPages > 0);
                    AddText(pageSection, 687, 764, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 698, 760, 2, itSum0.Count() > 1 ? itSum0[1] : string.Empty, iPayPages > 0);




                    //Сумма налога по счету-фактуре
                    AddText(pageSection, 19, 815, new[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре", "в рублях и копейках, по ставке:" }, Params.NormalTextStyle);

                    AddText(pageSection, 26, 864, "18%", Params.NormalTextStyle);
                    AddText(pageSection, 26, 917, "10%", Params.NormalTextStyle);

                    AddText(pageSection, 322, 863, "280", Params.NormalTextStyle);
                    AddText(pageSection, 322, 916, "290", Params.NormalTextStyle);

                    // Tax amounts exist only for the 18% and 10% rates, so this block has two
                    // lines and no 0% line.
                    var summNds18 = page != null ? Helper.GetPropValue<string>(page, "СумНДССФ18") ?? string.Empty : string.Empty;
                    var summ18 = summNds18 == null ? new string[0] : summNds18.Split('.');
                    AddFormTable(ref pageSection, Params.TableParams, 358, 858, 17, summ18.Any() ? summ18[0] : string.Empty, iPayPages > 0);
                    AddText(pageSection, 687, 862, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 698, 858, 2, summ18.Count() > 1 ? summ18[1] : string.Empty, iPayPages > 0);

                    var summNds10 = page != null ? Helper.GetPropValue<string>(page, "СумНДССФ10") ?? string.Empty : string.Empty;
                    var summ10 = summNds10 == null ? new string[0] : summNds10.Split('.');
                    AddFormTable(ref pageSection, Params.TableParams, 358, 911, 17, summ10.Any() ? summ10[0] : string.Empty, iPayPages > 0);
                    AddText(pageSection, 687, 915, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 698, 911, 2, summ10.Count() > 1 ? summ10[1] : string.Empty, iPayPages > 0);



                    //Стоимость продаж, освобождаемых от налога
                    AddText(pageSection, 19, 965, new[] { "Стоимость продаж, освобождаемых от налога, по", "счету-фактуре, разница стоимости по", "корректировочному счету-фактуре в рублях и", "копейках" }, Params.NormalTextStyle);

                    AddText(pageSection, 322, 969, "300", Params.NormalTextStyle);

                    var summSnd = page != null ? Helper.GetPropValue<string>(page, "СтоимПродОсв") ?? string.Empty : string.Empty;
                    var osv = summSnd == null ? new string[0] : summSnd.Split('.');
                    AddFormTable(ref pageSection, Params.TableParams, 358, 963, 17, osv.Any() ? osv[0] : string.Empty, iPayPages > 0);
                    AddText(pageSection, 687, 967, ".", Params.TitleTextStyle);
                    AddFormTable(ref pageSection, Params.TableParams, 698, 963, 2, osv.Count() > 1 ? osv[1] : string.Empty, iPayPages > 0);

                    AddText(pageSection, 58, 1090, "1", Params.LessTextStyle6);
                    AddText(pageSection, 65, 1092, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);


                    // Progress handoff after each payment page, as on the other page types.
                    PdfSection = Progress(PdfSection, 0);
                }

                return true;
            }
            catch (Exception e)
            {
                // Wraps any failure with a page-3 prefix; MakePdf adds its own.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 3: ", e));
            }
        }


        private bool ProcSection4(Файл nds, ФайлДокументКнигаПродДЛКнПродДЛСтр page,
            string признСвед91, string номКорр, string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18,
            string стПродОсвП1Р9Вс, string сумНдсвсП1Р910, string стПродВсП1Р90, string сумНдсвсП1Р918,
            string итСтПродКПр10, string итСтПродОсвКПр, string итСтПродКПр18,
            string стПродВсП1Р910, string стПродВсП1Р918)
        {
            try
            {
                var pageSection = PdfSection.AddPage();
                pageSection.Height = Params.PageHeight;
                pageSection.Width = Params.PageWidth;

                var graphics = pageSection.AddCanvas();
                graphics.Pen = Params.LinePen;

                //шапка
                AddImage(pageSection, Params.Images["s91p3_505"], 60, 18, 88);

                AddText(pageSection, 209, 23, "ИНН", Params.NormalTextStyle);

                string inn = string.Empty;
                string kpp = string.Empty;
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var svNpFl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (svNpFl != null)
                    {
                        inn = svNpFl.ИННФЛ;
                    }
                    else
                    {
                        var svNpUl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (svNpUl != null)
                        {
                            inn = svNpUl.ИННЮЛ;
                            kpp = svNpUl.КПП;
                        }
                    }
                }

                AddFormTable(ref pageSection, Params.TableParams, 245, 18, 12, inn);

                AddText(pageSection, 209, 53, "КПП", Params.NormalTextStyle);

                AddFormTable(ref pageSection, Params.TableParams, 245, 48, 9, kpp);

                AddText(pageSection, 420, 53, "Стр.", Params.NormalTextStyle);

				AddFormTable(ref pageSection, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

                AddText(pageSection, 438, 95, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);


                //наименования таблицы
                AddText(pageSection, 129, 122, "Показатели", Params.ItalicTextStyle);
                AddText(pageSection, 159, 141, "1", Params.ItalicTextStyle);

                AddText(pageSection, 302, 122, "Код строки", Params.ItalicTextStyle);
                AddText(pageSection, 328, 141, "2", Params.ItalicTextStyle);

                AddText(pageSection, 509, 122, "Значения показателей", Params.ItalicTextStyle);
                AddText(pageSection, 564, 141, "3", Params.ItalicTextStyle);




                //Всего стоимость продаж по Приложению 1 к разделу 9 (без налога)
                AddText(pageSection, 19, 161, new[] { "Всего стоимость продаж по Приложению 1 к", "разделу 9 (без налога) в рублях и копейках, по", "ставке:" }, Params.NormalTextStyle);

                AddText(pageSection, 62, 186, "1", Params.LessTextStyle6);


                AddText(pageSection, 26, 205, "18%", Params.NormalTextStyle);
                AddText(pageSection, 26, 266, "10%", Params.NormalTextStyle);
                AddText(pageSection, 26, 326, "0%", Params.NormalTextStyle);

                AddText(pageSection, 322, 204, "310", Params.NormalTextStyle);
                AddText(pageSection, 322, 265, "320", Params.NormalTextStyle);
                AddText(pageSection, 322, 325, "330", Params.NormalTextStyle);

                // Same amount split as elsewhere: the part before the point into 17 cells, the
                // part after into 2; a null total becomes an empty string and leaves both groups
                // blank.
                var rub18 = (стПродВсП1Р918 ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 199, 17, rub18.Any() ? rub18[0] : string.Empty, false);
                AddText(pageSection, 687, 203, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 199, 2, rub18.Count() > 1 ? rub18[1] : string.Empty, false);


                var rub10 = (стПродВсП1Р910 ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 259, 17, rub10.Any() ? rub10[0] : string.Empty, false);
                AddText(pageSection, 687, 263, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 259, 2, rub10.Count() > 1 ? rub10[1] : string.Empty, false);

                var rub0 = (стПродВсП1Р90 ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 321, 17, rub0.Any() ? rub0[0] : string.Empty, false);
                AddText(pageSection, 687, 325, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 321, 2, rub0.Count() > 1 ? rub0[1] : string.Empty, false);





                //Всего сумма налога по Приложению 1 к разделу 9
                AddText(pageSection, 19, 382, new[] { "Всего сумма налога по Приложению 1 к разделу 9", "в рублях и копейках, по ставке:" }, Params.NormalTextStyle);

                AddText(pageSection, 197, 394, "1", Params.LessTextStyle6);


                AddText(pageSection, 26, 427, "18%", Params.NormalTextStyle);
                AddText(pageSection, 26, 487, "10%", Params.NormalTextStyle);

                AddText(pageSection, 322, 426, "340", Params.NormalTextStyle);
                AddText(pageSection, 322, 486, "350", Params.NormalTextStyle);


                // Tax totals exist only for the 18% and 10% rates, so as on the other pages there
                // is no 0% tax line.
                var summRub18 = (сумНдсвсП1Р918 ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 421, 17, summRub18.Any() ? summRub18[0] : string.Empty, false);
                AddText(pageSection, 687, 425, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 421, 2, summRub18.Count() > 1 ? summRub18[1] : string.Empty, false);


                var summRub10 = (сумНдсвсП1Р910 ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 481, 17, summRub10.Any() ? summRub10[0] : string.Empty, false);
                AddText(pageSection, 687, 485, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 481, 2, summRub10.Count() > 1 ? summRub10[1] : string.Empty, false);


                //Всего стоимость продаж, освобождаемых от налога
                AddText(pageSection, 19, 543, new[] { "Всего стоимость продаж, освобождаемых от", "налога, по Приложению 1 к разделу 9 в рублях и", "копейках" }, Params.NormalTextStyle);

                AddText(pageSection, 70, 568, "1", Params.LessTextStyle6);

                AddText(pageSection, 322, 547, "360", Params.NormalTextStyle);


                var osv = (стПродОсвП1Р9Вс ?? string.Empty).Split('.');
                AddFormTable(ref pageSection, Params.TableParams, 358, 541, 17, osv.Any() ? osv[0] : string.Empty, false);
                AddText(pageSection, 687, 545, ".", Params.TitleTextStyle);
                AddFormTable(ref pageSection, Params.TableParams, 698, 541, 2, osv.Count() > 1 ? osv[1] : string.Empty, false);

                AddText(pageSection, 58, 1020, "1", Params.LessTextStyle6);
                AddText(pageSection, 65, 1022, "Указывается на последней странице.", Params.LessTextStyle8);


                // Final progress handoff for this section; PdfSection takes whatever section the
                // callback returns.
                PdfSection = Progress(PdfSection, 0);

                return true;
            }
            catch (Exception e)
            {
                // Wraps any failure with a page-4 prefix; MakePdf adds its own.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 4: ", e));
            }
        }
        #endregion
    }
}
