/*
 * Renders section 9.1 in two passes over the same input stream. CountPages adds the expected page
 * total to Params.TotalPages and rewinds the stream, and MakePdf then reads it again,
 * forward-only. MakePdf takes the document-wide totals from the attributes of the Документ and
 * КнигаПродДЛ elements. For each КнПродДЛСтр element it deserializes that subtree and draws a
 * header page (ProcSection), buyer and customs sheets (ProcSection2) and payment-document sheets
 * (ProcSection3). After the last element ProcSection4 draws one totals page, or a lone header page
 * is drawn when no element exists. Every page method appends a page to PdfSection, hands it to
 * Progress, keeps the section Progress returns, and wraps its own errors in a message naming the
 * page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;


namespace XmlToPdf.Section
{
    /// <summary>
    /// Page builder for section 9.1 of the 506 return layout. All state (input stream, Params,
    /// PdfSection, Progress) comes from SectionBase, and this class adds no fields of its own, so
    /// its four page methods share data only through their arguments and Params.
    /// </summary>
    public class Section91_506 : SectionBase
    {
        /// <summary>
        /// Passes everything to SectionBase unchanged; the optional section argument defaults to
        /// null.
        /// </summary>
        public Section91_506(Stream inputStream, XmlToPdf.Helpers.GlobalParams globalParams,
            Func<Infragistics.Documents.Reports.Report.Section.ISection, int, Infragistics.Documents.Reports.Report.Section.ISection> progress,
            Infragistics.Documents.Reports.Report.Section.ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Подсчет количества страниц в разделе 9.1
        /// </summary>
        public override bool CountPages(NDS_1_506.Файл nds, ref Boolean terminate)
        {
            // XmlSerializer and XmlReader failures are turned into NdsException below, so callers
            // see one error kind for malformed input whether parsing or mapping failed.
            try
            {
                // КнПродДЛСтр is not the document root, so the serializer is told to accept it as
                // a root element; this lets each ReadSubtree fragment be deserialized on its own.
                var rootAttr = new System.Xml.Serialization.XmlRootAttribute()
                {
                    ElementName = "КнПродДЛСтр",
                    IsNullable = true,
                };
                // Only the sizes of the СвПокуп, РегНомТД and ДокПдтвОпл collections are read from
                // this result, so the counting pass needs nothing else from the deserialized
                // object.
                var ser = XmlToPdf.Helpers.Helper.GetSerializer(typeof(NDS_91_505.ФайлДокументКнигаПродДЛКнПродДЛСтр), rootAttr);
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    // ReadToFollowing skips forward to each КнПродДЛСтр in document order and
                    // returns false at end of input. No element means no loop iterations, and only
                    // the final +1 below is added.
                    while (reader.ReadToFollowing("КнПродДЛСтр"))
                    {
                        // Every element always yields at least three pages in MakePdf: one header
                        // page from ProcSection plus the first sheet of ProcSection2 and of
                        // ProcSection3, whose loops start with a count of 1.
                        Params.TotalPages += 3;
                        NDS_91_505.ФайлДокументКнигаПродДЛКнПродДЛСтр my_zayavka = (NDS_91_505.ФайлДокументКнигаПродДЛКнПродДЛСтр)ser.Deserialize(reader.ReadSubtree());

                        // count1 and count2 hold the extra sheets beyond the first one that
                        // ProcSection2 and ProcSection3 draw. For example, 3 buyers, 5 customs
                        // numbers and 2 payment documents give count = max(3, ceil(5/2)=3) = 3, so
                        // count1 = 2 and count2 = 1, and the element adds 3 + 2 + 1 = 6 pages.
                        Int32 count1 = 0;
                        Int32 count2 = 0;
                        if (my_zayavka != null)
                        {
                            Int32 count = 0;
                            if (my_zayavka.СвПокуп != null) count = my_zayavka.СвПокуп.Count();
                            // Each ProcSection2 sheet holds two customs declaration numbers, so
                            // their sheet count is the number divided by two and rounded up: 5
                            // numbers need 3 sheets. The larger of that and the buyer count wins,
                            // matching the loop bound in ProcSection2.
                            if (my_zayavka.РегНомТД != null && (Int32) Math.Ceiling(my_zayavka.РегНомТД.Count() / 2.0) > count)
                                count = (Int32) Math.Ceiling(my_zayavka.РегНомТД.Count() / 2.0);
                            count1 += count;
                            // The decrement is guarded so an empty count stays 0, because the
                            // baseline of 3 already covers one sheet of each kind.
                            if (count1 > 0)
                                count1--;
                            if (my_zayavka.ДокПдтвОпл != null) count2 += my_zayavka.ДокПдтвОпл.Count();
                            if (count2 > 0)
                                count2--;
                        }
                        Params.TotalPages += count1 + count2;
                    }
                }
                // One more page for the closing page: ProcSection4 after at least one element, or
                // the single ProcSection header page when there were none.
                Params.TotalPages += 1;
                // Rewinds the shared stream so that MakePdf, which does not seek, starts reading
                // from the beginning; CountPages must therefore run before MakePdf on the same
                // stream.
                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (System.InvalidOperationException ex)
            {
                // XmlSerializer reports bad content as InvalidOperationException; it and
                // XmlException both map to the same NdsException code.
                throw new XmlToPdf.Helpers.NdsException((int) 0x4, ex.Message);
            }
            catch (System.Xml.XmlException ex)
            {
                throw new XmlToPdf.Helpers.NdsException((int)0x4, ex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure becomes a plain Exception whose text comes from ProcException
                // with this prefix; new Exception(string) carries no inner exception.
                throw new Exception(XmlToPdf.Helpers.Helper.ProcException("Ошибка при подсчете страниц по разделу 9.1: ", ex));
            }
        }

        /// <summary>
        /// Обработка раздела
        /// </summary>
        public override bool MakePdf(NDS_1_506.Файл nds, ref Boolean terminate)
        {
            try
            {
                // A caller that has already asked to stop gets false before any page is added. The
                // same check repeats between page groups below, so a stop leaves only whole page
                // groups in the output.
                if (terminate) return false;
                // This reader is forward-only, so Документ must be read before КнигаПродДЛ and
                // both before the КнПродДЛСтр elements; reordering these reads would skip past the
                // attributes.
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    var rootAttr = new System.Xml.Serialization.XmlRootAttribute()
                    {
                        ElementName = "КнПродДЛСтр",
                        IsNullable = true,
                    };
                    var ser = XmlToPdf.Helpers.Helper.GetSerializer(typeof(NDS_91_506.ФайлДокументКнигаПродДЛКнПродДЛСтр), rootAttr);
                    // The correction marker read here is the value printed in row 001 of the
                    // header page; номКорр is read as well and passed on through every page call.
                    reader.ReadToFollowing("Документ");
                    String признСвед91 = reader.GetAttribute("ПризнСвед91");
                    String номКорр = reader.GetAttribute("НомКорр");
                    // The attributes of КнигаПродДЛ are the document-wide totals. Header rows
                    // 020–070 and totals rows 310–360 are filled from them, not from any single
                    // page element. A missing attribute gives null, which the page methods print
                    // as empty cells.
                    reader.ReadToFollowing("КнигаПродДЛ");
                    String сумНдситКПр10 = reader.GetAttribute("СумНДСИтКПр10");
                    String итСтПродКПр0 = reader.GetAttribute("ИтСтПродКПр0");
                    String сумНдситКПр18 = reader.GetAttribute("СумНДСИтКПр18");
                    String стПродОсвП1Р9Вс = reader.GetAttribute("СтПродОсвП1Р9Вс");
                    String сумНдсвсП1Р910 = reader.GetAttribute("СумНДСВсП1Р9_10");
                    String стПродВсП1Р90 = reader.GetAttribute("СтПродВсП1Р9_0");
                    String сумНдсвсП1Р918 = reader.GetAttribute("СумНДСВсП1Р9_18");
                    String итСтПродКПр10 = reader.GetAttribute("ИтСтПродКПр10");
                    String итСтПродОсвКПр = reader.GetAttribute("ИтСтПродОсвКПр");
                    String итСтПродКПр18 = reader.GetAttribute("ИтСтПродКПр18");
                    String стПродВсП1Р910 = reader.GetAttribute("СтПродВсП1Р9_10");
                    String стПродВсП1Р918 = reader.GetAttribute("СтПродВсП1Р9_18");
                    String стПродВсП1Р920 = reader.GetAttribute("СтПродВсП1Р9_20");
                    String сумНдсвсП1Р920 = reader.GetAttribute("СумНДСВсП1Р9_20");
                    String сумНдситКПр20 = reader.GetAttribute("СумНДСИтКПр20");
                    String итСтПродКПр20 = reader.GetAttribute("ИтСтПродКПр20");
                    // my_zayavka is kept outside the loop so the last deserialized element can
                    // reach ProcSection4; it stays null when the input has no КнПродДЛСтр.
                    NDS_91_506.ФайлДокументКнигаПродДЛКнПродДЛСтр my_zayavka = null;
                    // firstPage is true only for the first element, so only its header page gets
                    // the totals printed without the flag that later header pages receive.
                    Boolean firstPage = true;
                    Boolean atLeastOnePage = false;
                    while (reader.ReadToFollowing("КнПродДЛСтр"))
                    {
                        atLeastOnePage = true;
                        if (terminate) return false;
                        // ReadSubtree gives a reader limited to the current element. After
                        // deserialization the outer reader is left at that element's end, so the
                        // next ReadToFollowing finds the following sibling rather than a nested
                        // match.
                        my_zayavka = (NDS_91_506.ФайлДокументКнигаПродДЛКнПродДЛСтр)ser.Deserialize(reader.ReadSubtree());

                        // The page order for each element is fixed: header, then buyer and customs
                        // sheets, then payment sheets. It must match the per-element count added
                        // in CountPages so that page totals stay consistent.
                        ProcSection(nds, my_zayavka, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18, стПродОсвП1Р9Вс, сумНдсвсП1Р910, стПродВсП1Р90,
                                    сумНдсвсП1Р918, итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18, стПродВсП1Р910, стПродВсП1Р918, итСтПродКПр20, сумНдситКПр20, firstPage);
                        if (terminate) return false;
                        ProcSection2(nds, my_zayavka, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18, стПродОсвП1Р9Вс, сумНдсвсП1Р910, стПродВсП1Р90,
                                     сумНдсвсП1Р918, итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18, стПродВсП1Р910, стПродВсП1Р918);
                        if (terminate) return false;
                        ProcSection3(nds, my_zayavka, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18, стПродОсвП1Р9Вс, сумНдсвсП1Р910, стПродВсП1Р90,
                                     сумНдсвсП1Р918, итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18, стПродВсП1Р910, стПродВсП1Р918);
                        // Cleared after the first element's pages are drawn, so every later header
                        // page passes true as its !firstPage flag.
                        firstPage = false;
                    }
                    if (terminate) return false;
                    // With at least one element the section ends on the totals page. With none, a
                    // single header page is drawn with my_zayavka null and firstPage still true,
                    // so the document-wide totals still appear.
                    if (atLeastOnePage)
                    {
                        ProcSection4(nds, my_zayavka, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18, стПродОсвП1Р9Вс, сумНдсвсП1Р910, стПродВсП1Р90,
                                                       сумНдсвсП1Р918, итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18, стПродВсП1Р910, стПродВсП1Р918, стПродВсП1Р920,
                                                       сумНдсвсП1Р920);
                    }
                    else
                    {
                        ProcSection(nds, my_zayavka, признСвед91, номКорр, сумНдситКПр10, итСтПродКПр0, сумНдситКПр18, стПродОсвП1Р9Вс, сумНдсвсП1Р910, стПродВсП1Р90,
                                    сумНдсвсП1Р918, итСтПродКПр10, итСтПродОсвКПр, итСтПродКПр18, стПродВсП1Р910, стПродВсП1Р918, итСтПродКПр20, сумНдситКПр20, firstPage);
                    }

                }

                return true;
            }

            catch (System.InvalidOperationException ex)
            {
                // Same mapping as in CountPages: serializer and XML errors become NdsException
                // with one code, so MakePdf and CountPages report bad input the same way.
                throw new XmlToPdf.Helpers.NdsException((int)0x4, ex.Message);
            }
            catch (System.Xml.XmlException ex)
            {
                throw new XmlToPdf.Helpers.NdsException((int)0x4, ex.Message);
            }
            catch (Exception ex)
            {
                // Errors already wrapped by a page method pass through here again and get this
                // section-level prefix in front of the page-level one.
                throw new Exception(XmlToPdf.Helpers.Helper.ProcException("Ошибка при обработке раздела 9.1: ", ex));
            }
        }
        /// <summary>
        /// обработка страницы 1
        /// </summary>
        private Boolean ProcSection(NDS_1_506.Файл nds, NDS_91_506.ФайлДокументКнигаПродДЛКнПродДЛСтр page, String признСвед91, String номКорр,
            String сумНдситКПр10, String итСтПродКПр0, String сумНдситКПр18, String стПродОсвП1Р9Вс, String сумНдсвсП1Р910,
            String стПродВсП1Р90, String сумНдсвсП1Р918, String итСтПродКПр10, String итСтПродОсвКПр, String итСтПродКПр18, String стПродВсП1Р910,
            String стПродВсП1Р918, String итСтПродКПр20, String сумНдситКПр20, Boolean firstPage
            )
        {
            try
            {
                // Each call adds exactly one page with the shared size and pen from Params,
                // matching the one header page per element counted in CountPages.
                var section = PdfSection.AddPage();
                section.Height = Params.PageHeight;
                section.Width = Params.PageWidth;
                section.AddCanvas().Pen = Params.LinePen;
                // The barcode image key differs per page kind (s91p0, s91p1, s91p2, s91p3), so
                // each page method draws its own image at the same top-left position.
                AddBarcodeWithBlackSquares(section, Params.Images["s91p0_506"], 20, 18);
                AddText(section, 229, 23, "ИНН", Params.NormalTextStyle);
                String innFLDocument = String.Empty, kpp = String.Empty;
                // The taxpayer is an individual or a legal entity: an individual supplies only
                // ИННФЛ, so the КПП cells stay empty, and a legal entity supplies ИННЮЛ and КПП.
                // Any other or missing Item leaves both empty. The same block is repeated in every
                // page method.
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    NDS_1_506.ФайлДокументСвНПНПФЛ nPFL = nds.Документ.СвНП.Item as NDS_1_506.ФайлДокументСвНПНПФЛ;
                    if (nPFL != null)
                    {
                        innFLDocument = nPFL.ИННФЛ;
                    }
                    else
                    {
                        NDS_1_506.ФайлДокументСвНПНПЮЛ nPUL = nds.Документ.СвНП.Item as NDS_1_506.ФайлДокументСвНПНПЮЛ;
                        if (nPUL != null)
                        {
                            innFLDocument = nPUL.ИННЮЛ;
                            kpp = nPUL.КПП;
                        }
                    }
                }
                AddFormTable(ref section, Params.TableParams, 265, 18, 12, innFLDocument);
                AddText(section, 229, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref section, Params.TableParams, 265, 48, 9, kpp);
                AddText(section, 440, 53, "Стр.", Params.NormalTextStyle);
                // The page number is zero-padded to three digits to fill the three cells, so page
                // 7 prints as 007; Params.PageNumber is read here and is not changed in this
                // class.
                AddFormTable(ref section, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3"));
                AddText(section, 671, 101, "Индекс 0000091", Params.BoldTextStyle);
                AddText(section, 534, 122, "Приложение 1 к разделу 9 декларации", Params.NormalTextStyle10);
                AddText(section, 0, 153, new[] { "Сведения из дополнительных листов книги продаж" }, Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);
                AddText(section, 579, 152, "1", Params.BoldTextStyle6);
                AddText(section, 129, 182, "Показатели", Params.ItalicTextStyle);
                AddText(section, 159, 202, "1", Params.ItalicTextStyle);
                AddText(section, 302, 182, "Код строки", Params.ItalicTextStyle);
                AddText(section, 328, 202, "2", Params.ItalicTextStyle);
                AddText(section, 509, 182, "Значения показателей", Params.ItalicTextStyle);
                AddText(section, 564, 202, "3", Params.ItalicTextStyle);
                AddText(section, 19, 244, new[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle, null);
                AddText(section, 321, 248, "001", Params.NormalTextStyle);
                AddText(section, 73, 258, "2", Params.LessTextStyle6);
                // The trailing flag is !firstPage, so it is false only on the first element's
                // header page. The printed footnote 2 says these values go on the first page only.
                AddFormTable(ref section, Params.TableParams, 358, 242, 1, признСвед91, !firstPage);
                AddText(section, 19, 303, new[] { "Итоговая стоимость продаж по книге продаж (без", "налога) в рублях и копейках , по ставке:" }, Params.NormalTextStyle, null);
                AddText(section, 176, 316, "2", Params.LessTextStyle6);
                AddText(section, 26, 366, "20%", Params.NormalTextStyle);
                AddText(section, 26, 419, "18%", Params.NormalTextStyle);
                AddText(section, 26, 472, "10%", Params.NormalTextStyle);
                AddText(section, 26, 525, "0%", Params.NormalTextStyle);
                AddText(section, 322, 366, "020", Params.NormalTextStyle);
                AddText(section, 322, 419, "025", Params.NormalTextStyle);
                AddText(section, 322, 472, "030", Params.NormalTextStyle);
                AddText(section, 322, 525, "040", Params.NormalTextStyle);

                // Amounts are split at the decimal point into rubles (17 cells) and kopecks (2
                // cells): "1234.56" gives "1234" and "56". Null becomes "" and splits into one
                // empty part, so Any() is true and the kopeck table gets an empty string. A value
                // with no point fills only the ruble cells.
                var stroki = (итСтПродКПр20 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 360, 17, stroki.Any() ? stroki[0] : string.Empty, !firstPage);
                AddText(section, 687, 364, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 360, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, !firstPage);

                stroki = (итСтПродКПр18 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 413, 17, stroki.Any() ? stroki[0] : string.Empty, !firstPage);
                AddText(section, 687, 417, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 413, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, !firstPage);

                stroki = (итСтПродКПр10 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 466, 17, stroki.Any() ? stroki[0] : string.Empty, !firstPage);
                AddText(section, 687, 470, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 466, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, !firstPage);

                stroki = (итСтПродКПр0 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 519, 17, stroki.Any() ? stroki[0] : string.Empty, !firstPage);
                AddText(section, 687, 523, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 519, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, !firstPage);

                // Rows 050–060 repeat the same rubles-and-kopecks split for the tax totals at 20,
                // 18 and 10 percent. There is no 0 percent tax row.
                AddText(section, 19, 588, new[] { "Итоговая сумма налога по книге продаж в рублях", "и копейках , по ставке:" }, Params.NormalTextStyle, null);
                AddText(section, 80, 601, "2", Params.LessTextStyle6);
                AddText(section, 26, 651, "20%", Params.NormalTextStyle);
                AddText(section, 26, 704, "18%", Params.NormalTextStyle);
                AddText(section, 26, 757, "10%", Params.NormalTextStyle);
                AddText(section, 322, 650, "050", Params.NormalTextStyle);
                AddText(section, 322, 703, "055", Params.NormalTextStyle);
                AddText(section, 322, 756, "060", Params.NormalTextStyle);

                stroki = (сумНдситКПр20 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 645, 17, stroki.Any() ? stroki[0] : string.Empty, !firstPage);
                AddText(section, 687, 649, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 645, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, !firstPage);

                stroki = (сумНдситКПр18 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 698, 17, stroki.Any() ? stroki[0] : string.Empty, !firstPage);
                AddText(section, 687, 702, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 698, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, !firstPage);

                stroki = (сумНдситКПр10 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 751, 17, stroki.Any() ? stroki[0] : string.Empty, !firstPage);
                AddText(section, 687, 755, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 751, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, !firstPage);

                AddText(section, 19, 810, new[] { "Итоговая стоимость продаж, освобождаемых от", "налога, по книге продаж в рублях и копейках" }, Params.NormalTextStyle, null);
                AddText(section, 271, 823, "2", Params.LessTextStyle6);
                AddText(section, 322, 814, "070", Params.NormalTextStyle);
                // Row 070 takes the exempt-sales total the same way, with the same first-page
                // flag.
                stroki = (итСтПродОсвКПр ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 808, 17, stroki.Any() ? stroki[0] : string.Empty, !firstPage);
                AddText(section, 687, 812, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 808, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, !firstPage);

                AddText(section, 58, 1000, "1", Params.LessTextStyle6);
                AddText(section, 65, 1002, "Заполняется необходимое количество листов данного приложения.", Params.LessTextStyle8);
                AddText(section, 58, 1014, "2", Params.LessTextStyle6);
                AddText(section, 65, 1016, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
                // The bottom squares and the Progress call close every page in the same way, in
                // all four page methods.
                AddBlackSquaresAtBottom(section);
                // Progress receives the section after each page and may return a different one.
                // PdfSection is reassigned so the next AddPage goes to whatever the callback
                // returned.
                PdfSection = Progress.Invoke(PdfSection, 0);
                return true;
            }
            catch (Exception ex)
            {
                // The prefix names the page kind, so a failure inside any AddText or AddFormTable
                // call is reported against this page.
                throw new Exception(XmlToPdf.Helpers.Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// обработка страницы 2
        /// </summary>
        private Boolean ProcSection2(NDS_1_506.Файл nds, NDS_91_506.ФайлДокументКнигаПродДЛКнПродДЛСтр page, String признСвед91, String номКорр,
            String сумНдситКПр10, String итСтПродКПр0, String сумНдситКПр18, String стПродОсвП1Р9Вс, String сумНдсвсП1Р910,
            String стПродВсП1Р90, String сумНдсвсП1Р918, String итСтПродКПр10, String итСтПродОсвКПр, String итСтПродКПр18, String стПродВсП1Р910,
            String стПродВсП1Р918
            )
        {
            try
            {
                //определяем максимальный размер
                Int32 count = 1;
                // The sheet count is the larger of the buyer count and the customs numbers halved
                // and rounded up, the same formula CountPages uses. When neither collection is
                // present, the count stays 1 and one sheet is still drawn.
                if (page != null)
                {
                    if (page.СвПокуп != null) count = page.СвПокуп.Count();
                    if (page.РегНомТД != null && (Int32) Math.Ceiling(page.РегНомТД.Count() / 2.0) > count)
                        count = (Int32) Math.Ceiling(page.РегНомТД.Count() / 2.0);
                }

                // Sheet i shows buyer i and customs numbers 2i and 2i+1. Invoice fields are
                // repeated on every sheet, but from the second sheet on their flag argument is i >
                // 0.
                for (int i = 0; i < count; i++)
                {
                    var section = PdfSection.AddPage();
                    section.Height = Params.PageHeight;
                    section.Width = Params.PageWidth;
                    section.AddCanvas().Pen = Params.LinePen;
                    AddBarcodeWithBlackSquares(section, Params.Images["s91p1_506"], 20, 18);
                    AddText(section, 229, 23, "ИНН", Params.NormalTextStyle);
                    String innFLDocument = String.Empty, kpp = String.Empty;
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        NDS_1_506.ФайлДокументСвНПНПФЛ nPFL = nds.Документ.СвНП.Item as NDS_1_506.ФайлДокументСвНПНПФЛ;
                        if (nPFL != null)
                        {
                            innFLDocument = nPFL.ИННФЛ;
                        }
                        else
                        {
                            NDS_1_506.ФайлДокументСвНПНПЮЛ nPUL = nds.Документ.СвНП.Item as NDS_1_506.ФайлДокументСвНПНПЮЛ;
                            if (nPUL != null)
                            {
                                innFLDocument = nPUL.ИННЮЛ;
                                kpp = nPUL.КПП;
                            }
                        }
                    }
                    AddFormTable(ref section, Params.TableParams, 265, 18, 12, innFLDocument);
                    AddText(section, 229, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref section, Params.TableParams, 265, 48, 9, kpp);
                    AddText(section, 440, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref section, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3"));
                    AddText(section, 425, 111, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);
                    AddText(section, 764, 110, "1", Params.LessTextStyle6);

                    AddText(section, 129, 141, "Показатели", Params.ItalicTextStyle);
                    AddText(section, 159, 160, "1", Params.ItalicTextStyle);
                    AddText(section, 302, 141, "Код строки", Params.ItalicTextStyle);
                    AddText(section, 328, 160, "2", Params.ItalicTextStyle);
                    AddText(section, 509, 141, "Значения показателей", Params.ItalicTextStyle);
                    AddText(section, 564, 160, "3", Params.ItalicTextStyle);

                    AddText(section, 19, 188, new[] { "Порядковый номер" }, Params.NormalTextStyle, null);
                    AddText(section, 321, 188, "080", Params.NormalTextStyle);
                    // The ordinal number (row 080) is passed without a flag, so it is printed the
                    // same way on every continuation sheet.
                    AddFormTable(ref section, Params.TableParams, 358, 182, 12, XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "НомерПор"));

                    AddText(section, 19, 241, new[] { "Код вида операции" }, Params.NormalTextStyle, null);
                    AddText(section, 321, 241, "090", Params.NormalTextStyle);
                    String codeOper = String.Empty;
                    // The operation codes are joined with a space after each, so ["01", "06"]
                    // becomes "01 06 " including the trailing space, and fills the 20-cell row
                    // 090.
                    if (page != null && page.КодВидОпер != null)
                    {
                        for (int j = 0; j < page.КодВидОпер.Length; j++)
                            codeOper += page.КодВидОпер[j] + " ";
                    }
                    AddFormTable(ref section, Params.TableParams, 358, 235, 20, codeOper, i > 0);

                    AddText(section, 19, 294, new[] { "Номер счета-фактуры продавца" }, Params.NormalTextStyle, null);
                    AddText(section, 321, 294, "100", Params.NormalTextStyle);
                    // A seller invoice number longer than 44 characters is split: the first 44 go
                    // to the 22-cell row 100 table, and the rest go to the 40-cell table below it.
                    // A 50-character number puts 6 characters in the second table. A shorter
                    // number leaves the second table empty.
                    String номСчФПрод = (XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty);
                    AddFormTable(ref section, Params.TableParams, 358, 288, 22, номСчФПрод.Length > 44 ? номСчФПрод.Substring(0, 44) : номСчФПрод, i > 0);
                    string номСчФПрод2 = номСчФПрод.Length > 44 ? номСчФПрод.Substring(44) : string.Empty;
                    AddFormTable(ref section, Params.TableParams, 16, 322, 40, номСчФПрод2, i > 0, 6);

                    // Dates are split at the dots into day, month and year for 2, 2 and 4 cells:
                    // "05.03.2021" gives "05", "03" and "2021". Empty input gives one empty part,
                    // so only the day table gets an empty string and the others fall to the empty
                    // default.
                    var ddd = (XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "ДатаСчФПрод") ?? String.Empty).Split('.');
                    // ypos starts at 505 and moves down the page: after row 110 it is 545, the two
                    // customs rows leave it at 665, the two goods-code rows at 725, and the later
                    // rows land at 735, 775, 810, 925, 955, 995 and 1035 for rows 120 to 180.
                    // Changing any step shifts every row below it.
                    var ypos = 505;
                    AddText(section, 19, ypos, "Дата счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(section, 321, ypos, "110", Params.NormalTextStyle);
                    AddFormTable(ref section, Params.TableParams, 358, ypos - 6, 2, ddd.Any() ? ddd[0] ?? string.Empty : string.Empty, i > 0);
                    AddText(section, 404, ypos, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 415, ypos - 6, 2, ddd.Count() > 1 ? ddd[1] ?? string.Empty : string.Empty, i > 0);
                    AddText(section, 461, ypos, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 472, ypos - 6, 4, ddd.Count() > 2 ? ddd[2] ?? string.Empty : string.Empty, i > 0);
                    ypos = ypos + 40;
                    // The j range i*2 to i*2+1 picks this sheet's pair of customs numbers: sheet 1
                    // shows indices 2 and 3. Indices past the end, or a null collection, give
                    // empty fields. Each row takes 60 units, 30 for the label and 30 for the
                    // field.
                    IEnumerable<string> регНомТД = page == null ? null : page.РегНомТД;
                    for (int j = i * 2; j < (i + 1) * 2; j++)
                    {
                        AddText(section, 19, ypos, new[] { "Регистрационный номер таможенной декларации" }, Params.NormalTextStyle, null);
                        AddText(section, 321, ypos, "115", Params.NormalTextStyle);
                        ypos = ypos + 30;
                        AddFormTable(ref section, Params.TableParams, 19, ypos - 6, 27,
                                     регНомТД != null ? (регНомТД.Count() > j ? регНомТД.ElementAt(j) : string.Empty) : string.Empty);
                        ypos = ypos + 30;
                    }
                    IEnumerable<string> кодВидТовар = page == null ? null : page.КодВидТовар;
                    // Goods codes use the same pairing as the customs numbers, so code j is
                    // printed under the same sheet as customs number j, each in a 30-unit row.
                    for (int j = i * 2; j < (i + 1) * 2; j++)
                    {
                        AddText(section, 19, ypos, new[] { "Код вида товара" }, Params.NormalTextStyle, null);
                        AddText(section, 321, ypos, "116", Params.NormalTextStyle);
                        AddFormTable(ref section, Params.TableParams, 358, ypos - 6, 10,
                                     кодВидТовар != null ? (кодВидТовар.Count() > j ? кодВидТовар.ElementAt(j) : string.Empty) : string.Empty);
                        ypos = ypos + 30;
                    }
                    ypos = ypos + 10;
                    AddText(section, 19, ypos, new[] { "Номер исправления счета-фактуры продавца" }, Params.NormalTextStyle, null);
                    AddText(section, 321, ypos, "120", Params.NormalTextStyle);
                    // Correction number and date (rows 120, 130) get the same i > 0 flag as the
                    // other invoice fields.
                    AddFormTable(ref section, Params.TableParams, 358, ypos - 6, 3, XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "НомИспрСчФ"), i > 0);
                    var ddd1 = (XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "ДатаИспрСчФ") ?? String.Empty).Split('.');
                    ypos = ypos + 40;
                    AddText(section, 19, ypos, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(section, 321, ypos, "130", Params.NormalTextStyle);
                    AddFormTable(ref section, Params.TableParams, 358, ypos - 6, 2, ddd1.Any() ? ddd1[0] ?? string.Empty : string.Empty, i > 0);
                    AddText(section, 404, ypos, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 415, ypos - 6, 2, ddd1.Count() > 1 ? ddd1[1] ?? string.Empty : string.Empty, i > 0);
                    AddText(section, 461, ypos, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 472, ypos - 6, 4, ddd1.Count() > 2 ? ddd1[2] ?? string.Empty : string.Empty, i > 0);
                    ypos = ypos + 35;
                    AddText(section, 19, ypos, new[] { "Номер корректировочного счета-фактуры", "продавца" }, Params.NormalTextStyle, null);
                    AddText(section, 321, ypos, "140", Params.NormalTextStyle);
                    // The corrective invoice number splits at 172 characters between the row 140
                    // table and the 40-cell overflow table 40 units lower; the 1.5 and 2.5
                    // arguments differ from the 6 used for row 100.
                    string НомКСчФПрод = XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                    AddFormTable(ref section, Params.TableParams, 358, ypos - 6, 22, НомКСчФПрод.Length > 172 ? НомКСчФПрод.Substring(0, 172) : НомКСчФПрод, i > 0, 1.5f);
                    ypos = ypos + 40;
                    AddFormTable(ref section, Params.TableParams, 16, ypos - 6, 40,
                                 НомКСчФПрод.Length > 172 ? НомКСчФПрод.Substring(172) : string.Empty, i > 0, 2.5f);

                    var ddd2 = (XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "ДатаКСчФПрод") ?? String.Empty).Split('.');
                    ypos = ypos + 75;
                    AddText(section, 19, ypos, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(section, 321, ypos, "150", Params.NormalTextStyle);
                    AddFormTable(ref section, Params.TableParams, 358, ypos - 6, 2, ddd2.Any() ? ddd2[0] ?? string.Empty : string.Empty, i > 0);
                    AddText(section, 404, ypos, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 415, ypos - 6, 2, ddd2.Count() > 1 ? ddd2[1] ?? string.Empty : string.Empty, i > 0);
                    AddText(section, 461, ypos, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 472, ypos - 6, 4, ddd2.Count() > 2 ? ddd2[2] ?? string.Empty : string.Empty, i > 0);
                    ypos = ypos + 30;
                    AddText(section, 19, ypos, new[] { "Номер исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle, null);
                    AddText(section, 321, ypos, "160", Params.NormalTextStyle);
                    AddFormTable(ref section, Params.TableParams, 358, ypos - 6, 3, XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "НомИспрКСчФ"), i > 0);
                    var ddd3 = (XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") ?? String.Empty).Split('.');
                    ypos = ypos + 40;
                    AddText(section, 19, ypos, new[] { "Дата исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle, null);
                    AddText(section, 321, ypos, "170", Params.NormalTextStyle);
                    AddFormTable(ref section, Params.TableParams, 358, ypos - 6, 2, ddd3.Any() ? ddd3[0] ?? string.Empty : string.Empty, i > 0);
                    AddText(section, 404, ypos, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 415, ypos - 6, 2, ddd3.Count() > 1 ? ddd3[1] ?? string.Empty : string.Empty, i > 0);
                    AddText(section, 461, ypos, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 472, ypos - 6, 4, ddd3.Count() > 2 ? ddd3[2] ?? string.Empty : string.Empty, i > 0);
                    // Row 180 prints the ИНН/КПП of buyer i, so each ProcSection2 sheet carries
                    // one buyer.
                    ypos = ypos + 40;
                    AddText(section, 19, ypos, new[] { "ИНН / КПП покупателя" }, Params.NormalTextStyle, null);
                    AddText(section, 321, ypos, "180", Params.NormalTextStyle);
                    AddText(section, 147, ypos, "2", Params.LessTextStyle6);
                    String innFL = String.Empty, kppUL = String.Empty;
                    // Buyer i's Item is either an individual record with ИННФЛ alone or a
                    // legal-entity record with ИННЮЛ and КПП. When there are fewer buyers than
                    // sheets, because customs numbers drove the count, both stay empty.
                    if (page != null && page.СвПокуп != null && page.СвПокуп.Count() > i)
                    {
                        NDS_91_506.СвУчСдТипСведИП nPFL = page.СвПокуп.ElementAt(i).Item as NDS_91_506.СвУчСдТипСведИП;
                        if (nPFL != null)
                        {
                            innFL = nPFL.ИННФЛ;
                        }
                        else
                        {
                            NDS_91_506.СвУчСдТипСведЮЛ nPUL = page.СвПокуп.ElementAt(i).Item as NDS_91_506.СвУчСдТипСведЮЛ;
                            if (nPUL != null)
                            {
                                innFL = nPUL.ИННЮЛ;
                                kppUL = nPUL.КПП;
                            }
                        }
                    }
                    // Here the flag depends on whether the value is empty rather than on the sheet
                    // index, so an individual buyer's unused КПП is flagged even on the first
                    // sheet.
                    AddFormTable(ref section, Params.TableParams, 358, ypos - 6, 12, innFL, string.IsNullOrEmpty(innFL));
                    AddText(section, 591, ypos - 3, "/", Params.BigTextStyle16);
                    AddFormTable(ref section, Params.TableParams, 604, ypos - 6, 9, kppUL, string.IsNullOrEmpty(kppUL));
                    AddText(section, 58, 1070, "1", Params.LessTextStyle6);
                    AddText(section, 65, 1072, "Заполняется необходимое количество листов со строками 080 - 300.", Params.LessTextStyle8);
                    AddText(section, 58, 1084, "2", Params.LessTextStyle6);
                    AddText(section, 65, 1086, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);
                    AddBlackSquaresAtBottom(section);
                    // One Progress call per sheet, so a three-sheet loop reports three times and
                    // may swap PdfSection between sheets.
                    PdfSection = Progress.Invoke(PdfSection, 0);
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(XmlToPdf.Helpers.Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 2: ", ex));
            }
        }

        /// <summary>
        /// обработка страницы 3
        /// </summary>
        private Boolean ProcSection3(NDS_1_506.Файл nds, NDS_91_506.ФайлДокументКнигаПродДЛКнПродДЛСтр page, String признСвед91, String номКорр,
            String сумНдситКПр10, String итСтПродКПр0, String сумНдситКПр18, String стПродОсвП1Р9Вс, String сумНдсвсП1Р910,
            String стПродВсП1Р90, String сумНдсвсП1Р918, String итСтПродКПр10, String итСтПродОсвКПр, String итСтПродКПр18, String стПродВсП1Р910, String стПродВсП1Р918
            )
        {
            try
            {
                //определяем максимальный размер
                Int32 count = 1;
                // One sheet per payment document, or a single sheet when ДокПдтвОпл is absent. An
                // empty but present collection makes the loop run zero times.
                if (page != null)
                {
                    if (page.ДокПдтвОпл != null) count = page.ДокПдтвОпл.Count();
                }

                for (int i = 0; i < count; i++)
                {
                    var section = PdfSection.AddPage();
                    section.Height = Params.PageHeight;
                    section.Width = Params.PageWidth;
                    section.AddCanvas().Pen = Params.LinePen;
                    AddBarcodeWithBlackSquares(section, Params.Images["s91p2_506"], 20, 18);
                    AddText(section, 229, 23, "ИНН", Params.NormalTextStyle);
                    String innFLDocument = String.Empty, kpp = String.Empty;
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        NDS_1_506.ФайлДокументСвНПНПФЛ nPFL = nds.Документ.СвНП.Item as NDS_1_506.ФайлДокументСвНПНПФЛ;
                        if (nPFL != null)
                        {
                            innFLDocument = nPFL.ИННФЛ;
                        }
                        else
                        {
                            NDS_1_506.ФайлДокументСвНПНПЮЛ nPUL = nds.Документ.СвНП.Item as NDS_1_506.ФайлДокументСвНПНПЮЛ;
                            if (nPUL != null)
                            {
                                innFLDocument = nPUL.ИННЮЛ;
                                kpp = nPUL.КПП;
                            }
                        }
                    }
                    AddFormTable(ref section, Params.TableParams, 265, 18, 12, innFLDocument);
                    AddText(section, 229, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref section, Params.TableParams, 265, 48, 9, kpp);
                    AddText(section, 440, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref section, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3"));
                    AddText(section, 438, 95, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);
                    AddText(section, 129, 125, "Показатели", Params.ItalicTextStyle);
                    AddText(section, 159, 145, "1", Params.ItalicTextStyle);
                    AddText(section, 302, 125, "Код строки", Params.ItalicTextStyle);
                    AddText(section, 328, 145, "2", Params.ItalicTextStyle);
                    AddText(section, 509, 125, "Значения показателей", Params.ItalicTextStyle);
                    AddText(section, 564, 145, "3", Params.ItalicTextStyle);
                    AddText(section, 19, 173, new[] { "ИНН / КПП посредника (комиссионера, агента)" }, Params.NormalTextStyle, null);
                    AddText(section, 322, 172, "190", Params.NormalTextStyle);
                    String innFL = String.Empty, kppUL = String.Empty;
                    // The intermediary in row 190 is printed only on the first sheet (i == 0).
                    // Later sheets get empty ИНН and КПП, which also sets their flag.
                    if (page != null && page.СвПос != null && i == 0)
                    {
                        NDS_91_506.СвУчСдТипСведИП nPFL = page.СвПос.Item as NDS_91_506.СвУчСдТипСведИП;
                        if (nPFL != null)
                        {
                            innFL = nPFL.ИННФЛ;
                        }
                        else
                        {
                            NDS_91_506.СвУчСдТипСведЮЛ nPUL = page.СвПос.Item as NDS_91_506.СвУчСдТипСведЮЛ;
                            if (nPUL != null)
                            {
                                innFL = nPUL.ИННЮЛ;
                                kppUL = nPUL.КПП;
                            }
                        }
                    }
                    AddFormTable(ref section, Params.TableParams, 358, 167, 12, innFL, string.IsNullOrEmpty(innFL));
                    AddText(section, 591, 171, "/", Params.BigTextStyle16);
                    AddFormTable(ref section, Params.TableParams, 604, 167, 9, kppUL, string.IsNullOrEmpty(kppUL));
                    AddText(section, 19, 222, new[] { "Номер документа, подтверждающего оплату" }, Params.NormalTextStyle, null);
                    AddText(section, 271, 220, "1", Params.LessTextStyle6);
                    AddText(section, 322, 221, "200", Params.NormalTextStyle);
                    // Payment document i supplies number and date. A null page, a null collection
                    // or an index past the end gives "", and a null property value becomes "" on
                    // the next line so the length checks cannot fail.
                    String номДокОпл = page == null ? string.Empty : (page.ДокПдтвОпл == null ? string.Empty : page.ДокПдтвОпл.Count() > i ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "НомДокПдтвОпл") : string.Empty);
                    String датаДокОпл = page == null ? string.Empty : (page.ДокПдтвОпл == null ? string.Empty : page.ДокПдтвОпл.Count() > i ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "ДатаДокПдтвОпл") : string.Empty);
                    номДокОпл = номДокОпл ?? string.Empty;
                    // As with row 140, the number splits at 172 characters between the row 200
                    // table and the overflow table below. Both tables are flagged when the number
                    // is empty.
                    AddFormTable(ref section, Params.TableParams, 358, 215, 22, номДокОпл.Length > 172 ? номДокОпл.Substring(0, 172) : номДокОпл, string.IsNullOrEmpty(номДокОпл), 1.5f);
                    AddFormTable(ref section, Params.TableParams, 16, 254, 40, номДокОпл.Length > 172 ? номДокОпл.Substring(172) : string.Empty, string.IsNullOrEmpty(номДокОпл), 2.5f);
                    // The payment date is kept null-safe separately, because the null coalescing
                    // above applies only to the number. The three date tables are flagged when the
                    // date is empty.
                    var ddd = (датаДокОпл == null ? new string[0] : датаДокОпл.Split('.'));
                    AddText(section, 19, 348, new[] { "Дата документа, подтверждающего оплату" }, Params.NormalTextStyle, null);
                    AddText(section, 261, 346, "1", Params.LessTextStyle6);
                    AddText(section, 322, 347, "210", Params.NormalTextStyle);
                    AddFormTable(ref section, Params.TableParams, 358, 341, 2, ddd.Any() ? ddd[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДокОпл));
                    AddText(section, 404, 345, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 415, 341, 2, ddd.Count() > 1 ? ddd[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДокОпл));
                    AddText(section, 461, 345, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 472, 341, 4, ddd.Count() > 2 ? ddd[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДокОпл));
                    AddText(section, 19, 400, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle, null);
                    AddText(section, 322, 400, "220", Params.NormalTextStyle);
                    // Currency code and all amounts from row 220 on come from the page element
                    // itself, not from the payment document, so continuation sheets carry the flag
                    // argument i > 0.
                    AddFormTable(ref section, Params.TableParams, 358, 393, 3, XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "ОКВ"), i > 0);
                    AddText(section, 19, 438, new[] { "Стоимость продаж по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре", "(включая налог):" }, Params.NormalTextStyle, null);
                    AddText(section, 26, 489, "в валюте счета-фактуры", Params.NormalTextStyle);
                    AddText(section, 26, 542, "в рублях и копейках", Params.NormalTextStyle);
                    AddText(section, 322, 486, "230", Params.NormalTextStyle);
                    AddText(section, 322, 539, "240", Params.NormalTextStyle);

                    // The invoice amounts use the same rubles/kopecks split as the header page. A
                    // null page or missing property becomes "" before Split, so Split always gets
                    // a non-null string.
                    var stroki = (page != null ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФВ") ?? String.Empty : String.Empty).Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, 481, 17, stroki.Any() ? stroki[0] : string.Empty, i > 0);
                    AddText(section, 687, 485, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 698, 481, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, i > 0);

                    stroki = (page != null ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ") ?? String.Empty : String.Empty).Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, 534, 17, stroki.Any() ? stroki[0] : string.Empty, i > 0);
                    AddText(section, 687, 538, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 698, 534, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, i > 0);
                    AddText(section, 19, 578, new[] { "Стоимость продаж, облагаемых налогом, по", "счету-фактуре, разница стоимости по", "корректировочному счету-фактуре (без налога) в", "рублях и копейках, по ставке:" }, Params.NormalTextStyle, null);
                    AddText(section, 26, 641, "20%", Params.NormalTextStyle);
                    AddText(section, 26, 694, "18%", Params.NormalTextStyle);
                    AddText(section, 26, 747, "10%", Params.NormalTextStyle);
                    AddText(section, 26, 800, "0%", Params.NormalTextStyle);
                    AddText(section, 322, 640, "250", Params.NormalTextStyle);
                    AddText(section, 322, 693, "255", Params.NormalTextStyle);
                    AddText(section, 322, 746, "260", Params.NormalTextStyle);
                    AddText(section, 322, 799, "270", Params.NormalTextStyle);


                    // Rows 250–270 take the per-rate taxable amounts in the order 20, 18, 10 and 0
                    // percent, at the y positions matching their printed codes.
                    stroki = (page != null ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ20") ?? String.Empty : String.Empty).Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, 634, 17, stroki.Any() ? stroki[0] : string.Empty, i > 0);
                    AddText(section, 687, 639, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 698, 634, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, i > 0);

                    stroki = (page != null ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ18") ?? String.Empty : String.Empty).Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, 688, 17, stroki.Any() ? stroki[0] : string.Empty, i > 0);
                    AddText(section, 687, 692, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 698, 688, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, i > 0);

                    stroki = (page != null ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ10") ?? String.Empty : String.Empty).Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, 740, 17, stroki.Any() ? stroki[0] : string.Empty, i > 0);
                    AddText(section, 687, 744, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 698, 740, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, i > 0);

                    stroki = (page != null ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ0") ?? String.Empty : String.Empty).Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, 792, 17, stroki.Any() ? stroki[0] : string.Empty, i > 0);
                    AddText(section, 687, 796, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 698, 792, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, i > 0);
                    AddText(section, 19, 835, new[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре", "в рублях и копейках, по ставке:" }, Params.NormalTextStyle, null);
                    AddText(section, 26, 884, "20%", Params.NormalTextStyle);
                    AddText(section, 26, 937, "18%", Params.NormalTextStyle);
                    AddText(section, 26, 990, "10%", Params.NormalTextStyle);
                    AddText(section, 322, 883, "280", Params.NormalTextStyle);
                    AddText(section, 322, 936, "285", Params.NormalTextStyle);
                    AddText(section, 322, 989, "290", Params.NormalTextStyle);

                    // Rows 280–290 take the per-rate tax amounts; there is no 0 percent row.
                    stroki = (page != null ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "СумНДССФ20") ?? String.Empty : String.Empty).Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, 878, 17, stroki.Any() ? stroki[0] : string.Empty, i > 0);
                    AddText(section, 687, 882, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 698, 878, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, i > 0);

                    stroki = (page != null ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "СумНДССФ18") ?? String.Empty : String.Empty).Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, 931, 17, stroki.Any() ? stroki[0] : string.Empty, i > 0);
                    AddText(section, 687, 935, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 698, 931, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, i > 0);

                    stroki = (page != null ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "СумНДССФ10") ?? String.Empty : String.Empty).Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, 981, 17, stroki.Any() ? stroki[0] : string.Empty, i > 0);
                    AddText(section, 687, 985, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 698, 981, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, i > 0);
                    AddText(section, 19, 1025, new[] { "Стоимость продаж, освобождаемых от налога, по", "счету-фактуре, разница стоимости по", "корректировочному счету-фактуре в рублях и", "копейках" }, Params.NormalTextStyle, null);
                    AddText(section, 322, 1039, "300", Params.NormalTextStyle);

                    // Row 300, the exempt amount, is the last field; the footnote and closing
                    // squares follow at the bottom.
                    stroki = (page != null ? XmlToPdf.Helpers.Helper.GetPropValue<string>(page, "СтоимПродОсв") ?? String.Empty : String.Empty).Split('.');
                    AddFormTable(ref section, Params.TableParams, 358, 1033, 17, stroki.Any() ? stroki[0] : string.Empty, i > 0);
                    AddText(section, 687, 1037, ".", Params.TitleTextStyle);
                    AddFormTable(ref section, Params.TableParams, 698, 1033, 2, stroki.Count() > 1 ? stroki[1] : string.Empty, i > 0);

                    AddText(section, 58, 1090, "1", Params.LessTextStyle6);
                    AddText(section, 65, 1092, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);
                    AddBlackSquaresAtBottom(section);
                    // Each payment sheet is passed to Progress, matching the count2 sheets added
                    // in CountPages.
                    PdfSection = Progress.Invoke(PdfSection, 0);
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(XmlToPdf.Helpers.Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 3: ", ex));
            }
        }

        /// <summary>
        /// Draws the single closing page from the document-wide КнигаПродДЛ totals only. Rows
        /// 310–330 take СтПродВсП1Р9 at 20/18/10/0 percent, rows 340–350 take СумНДСВсП1Р9 at
        /// 20/18/10, and row 360 takes СтПродОсвП1Р9Вс. Every field is drawn without a flag
        /// argument, and the page element passed in is not read. MakePdf calls it once, after all
        /// elements, and only when at least one КнПродДЛСтр was found.
        /// </summary>
        private Boolean ProcSection4(NDS_1_506.Файл nds, NDS_91_506.ФайлДокументКнигаПродДЛКнПродДЛСтр page, String признСвед91, String номКорр,
            String сумНдситКПр10, String итСтПродКПр0, String сумНдситКПр18, String стПродОсвП1Р9Вс, String сумНдсвсП1Р910,
            String стПродВсП1Р90, String сумНдсвсП1Р918, String итСтПродКПр10, String итСтПродОсвКПр, String итСтПродКПр18, String стПродВсП1Р910, String стПродВсП1Р918,
            String стПродВсП1Р920, String сумНдсвсП1Р920
            )
        {
            try
            {
                // Exactly one page is added, the final +1 counted in CountPages when elements
                // exist.
                var section = PdfSection.AddPage();
                section.Height = Params.PageHeight;
                section.Width = Params.PageWidth;
                section.AddCanvas().Pen = Params.LinePen;
                AddBarcodeWithBlackSquares(section, Params.Images["s91p3_506"], 20, 18);
                AddText(section, 229, 23, "ИНН", Params.NormalTextStyle);
                String innFLDocument = String.Empty, kpp = String.Empty;
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    NDS_1_506.ФайлДокументСвНПНПФЛ nPFL = nds.Документ.СвНП.Item as NDS_1_506.ФайлДокументСвНПНПФЛ;
                    if (nPFL != null)
                    {
                        innFLDocument = nPFL.ИННФЛ;
                    }
                    else
                    {
                        NDS_1_506.ФайлДокументСвНПНПЮЛ nPUL = nds.Документ.СвНП.Item as NDS_1_506.ФайлДокументСвНПНПЮЛ;
                        if (nPUL != null)
                        {
                            innFLDocument = nPUL.ИННЮЛ;
                            kpp = nPUL.КПП;
                        }
                    }
                }
                AddFormTable(ref section, Params.TableParams, 265, 18, 12, innFLDocument);
                AddText(section, 229, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref section, Params.TableParams, 265, 48, 9, kpp);
                AddText(section, 440, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref section, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3"));
                AddText(section, 438, 95, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);
                AddText(section, 129, 122, "Показатели", Params.ItalicTextStyle);
                AddText(section, 159, 141, "1", Params.ItalicTextStyle);
                AddText(section, 302, 122, "Код строки", Params.ItalicTextStyle);
                AddText(section, 328, 141, "2", Params.ItalicTextStyle);
                AddText(section, 509, 122, "Значения показателей", Params.ItalicTextStyle);
                AddText(section, 564, 141, "3", Params.ItalicTextStyle);
                AddText(section, 19, 161, new[] { "Всего стоимость продаж по Приложению 1 к", "разделу 9 (без налога) в рублях и копейках, по", "ставке:" }, Params.NormalTextStyle, null);
                AddText(section, 62, 186, "1", Params.LessTextStyle6);
                AddText(section, 26, 205, "20%", Params.NormalTextStyle);
                AddText(section, 26, 266, "18%", Params.NormalTextStyle);
                AddText(section, 26, 326, "10%", Params.NormalTextStyle);
                AddText(section, 26, 386, "0%", Params.NormalTextStyle);
                AddText(section, 322, 204, "310", Params.NormalTextStyle);
                AddText(section, 322, 265, "315", Params.NormalTextStyle);
                AddText(section, 322, 325, "320", Params.NormalTextStyle);
                AddText(section, 322, 385, "330", Params.NormalTextStyle);

                // Same rubles/kopecks split as elsewhere: the 20 percent total "1500.00" fills
                // "1500" and "00", and a missing attribute leaves both tables empty.
                var stroki = (стПродВсП1Р920 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 199, 17, stroki.Any() ? stroki[0] : string.Empty);
                AddText(section, 687, 203, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 199, 2, stroki.Count() > 1 ? stroki[1] : string.Empty);

                stroki = (стПродВсП1Р918 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 259, 17, stroki.Any() ? stroki[0] : string.Empty);
                AddText(section, 687, 263, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 259, 2, stroki.Count() > 1 ? stroki[1] : string.Empty);

                stroki = (стПродВсП1Р910 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 321, 17, stroki.Any() ? stroki[0] : string.Empty);
                AddText(section, 687, 325, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 321, 2, stroki.Count() > 1 ? stroki[1] : string.Empty);

                stroki = (стПродВсП1Р90 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 381, 17, stroki.Any() ? stroki[0] : string.Empty);
                AddText(section, 687, 385, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 381, 2, stroki.Count() > 1 ? stroki[1] : string.Empty);
                AddText(section, 19, 442, new[] { "Всего сумма налога по Приложению 1 к разделу 9", "в рублях и копейках, по ставке:" }, Params.NormalTextStyle, null);
                AddText(section, 197, 454, "1", Params.LessTextStyle6);
                AddText(section, 26, 487, "20%", Params.NormalTextStyle);
                AddText(section, 26, 547, "18%", Params.NormalTextStyle);
                AddText(section, 26, 607, "10%", Params.NormalTextStyle);
                AddText(section, 322, 486, "340", Params.NormalTextStyle);
                AddText(section, 322, 546, "345", Params.NormalTextStyle);
                AddText(section, 322, 606, "350", Params.NormalTextStyle);

                // Tax totals follow the same 20, 18, 10 percent order as rows 340, 345 and 350
                // printed beside them.
                stroki = (сумНдсвсП1Р920 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 481, 17, stroki.Any() ? stroki[0] : string.Empty);
                AddText(section, 687, 485, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 481, 2, stroki.Count() > 1 ? stroki[1] : string.Empty);

                stroki = (сумНдсвсП1Р918 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 541, 17, stroki.Any() ? stroki[0] : string.Empty);
                AddText(section, 687, 545, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 541, 2, stroki.Count() > 1 ? stroki[1] : string.Empty);

                stroki = (сумНдсвсП1Р910 ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 601, 17, stroki.Any() ? stroki[0] : string.Empty);
                AddText(section, 687, 605, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 601, 2, stroki.Count() > 1 ? stroki[1] : string.Empty);
                AddText(section, 19, 663, new[] { "Всего стоимость продаж, освобождаемых от", "налога, по Приложению 1 к разделу 9 в рублях и", "копейках" }, Params.NormalTextStyle, null);
                AddText(section, 70, 688, "1", Params.LessTextStyle6);
                AddText(section, 322, 667, "360", Params.NormalTextStyle);
                // Row 360 closes the section; the footnote printed below says these totals go on
                // the last page only.
                stroki = (стПродОсвП1Р9Вс ?? String.Empty).Split('.');
                AddFormTable(ref section, Params.TableParams, 358, 661, 17, stroki.Any() ? stroki[0] : string.Empty);
                AddText(section, 687, 665, ".", Params.TitleTextStyle);
                AddFormTable(ref section, Params.TableParams, 698, 661, 2, stroki.Count() > 1 ? stroki[1] : string.Empty);
                AddText(section, 58, 1020, "1", Params.LessTextStyle6);
                AddText(section, 65, 1022, "Указывается на последней странице.", Params.LessTextStyle8);
                AddBlackSquaresAtBottom(section);
                // The last Progress call of the section; its returned section becomes PdfSection
                // for whatever the caller draws next.
                PdfSection = Progress.Invoke(PdfSection, 0);

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(XmlToPdf.Helpers.Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 4: ", ex));
            }
        }

    }
}
