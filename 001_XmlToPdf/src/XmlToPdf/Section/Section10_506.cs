/*
 * Draws section 10 in two passes over the same XML stream. CountPages scans ahead to add this
 * section's pages to the shared page total, then rewinds the stream. MakePdf reads the stream
 * again and takes two attributes from the Документ element. It then deserializes each
 * ЖУчВыстСчФСтр journal entry and draws one main page for it with ProcSection. After that,
 * ProcSection2 draws one continuation page per seller-invoice record in the entry. Every page is
 * added to PdfSection and handed to the Progress callback, which may return a replacement section.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using XmlToPdf.Helpers;
using NDS_1_506;
using NDS_10_506;
using System.Globalization;

namespace XmlToPdf.Section
{
    /// <summary>
    /// A section renderer that gets inputStream, Params, PdfSection and Progress from SectionBase.
    /// CountPages and MakePdf are called on the same instance, one after the other.
    /// </summary>
    public class Section10_506 : SectionBase
    {
        /// <summary>
        /// All arguments go straight to SectionBase. The optional section argument is passed
        /// through unchanged.
        /// </summary>
        public Section10_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Adds this section's page count to Params.TotalPages and always returns true. Any failure
        /// is rethrown with a section-10 prefix. The terminate flag is never read here.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // Records whether any journal entry exists, so an empty section still gets its one
                // blank main page.
                var bFound = false;
                using (var reader = XmlReader.Create(inputStream))
                {
                    // Each journal entry adds one main page. For example, an entry with three
                    // СвСчФОтПрод children adds 1 + 3 = 4 pages.
                    while (reader.ReadToFollowing("ЖУчВыстСчФСтр"))
                    {
                        bFound = true;
                        Params.TotalPages++;
                        // ReadToDescendant finds the first seller record inside the current entry.
                        // ReadToNextSibling then counts the rest at the same depth.
                        if (reader.ReadToDescendant("СвСчФОтПрод"))
                        {
                            Params.TotalPages++;
                            while (reader.ReadToNextSibling("СвСчФОтПрод"))
                            {
                                Params.TotalPages++;
                            }
                        }
                        else
                        {
                            // An entry without seller records still gets one blank continuation page.
                            Params.TotalPages++;
                        }
                    }
                }

                // With no entries, MakePdf still draws a single blank main page, so one page is
                // counted for it.
                if (!bFound)
                {
                    Params.TotalPages++;
                }

                // Rewinds the stream so MakePdf can read the XML from the start. MakePdf reads
                // from the current position and depends on this reset.
                inputStream.Seek(0, SeekOrigin.Begin);

                return true;
            }
            catch (Exception exc)
            {
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 10: ", exc));
            }
        }

        /// <summary>
        /// Streams through the XML rather than deserializing the whole file. Each entry is
        /// deserialized and drawn before the next one is read. Returns false when terminate is set
        /// and true when drawing completes.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            try
            {
                // Stops before reading anything when terminate is already set.
                if (terminate)
                    return false;

                using (var reader = XmlReader.Create(inputStream))
                {
                    // Overrides the root element name so the serializer accepts a lone
                    // ЖУчВыстСчФСтр subtree as the document type.
                    var xmlRoot = new XmlRootAttribute
                    {
                        ElementName = "ЖУчВыстСчФСтр",
                        IsNullable = true
                    };
                    var xDoc = Helper.GetSerializer(typeof(ФайлДокументЖУчВыстСчФСтр), xmlRoot);

                    // The first Документ element holds the ПризнСвед10 and НомКорр attributes. It
                    // must be read before the entries, because the forward-only reader cannot go
                    // back to it. If the element is absent, both attributes come back as null.
                    reader.ReadToFollowing("Документ");
                    var признСвед10 = reader.GetAttribute("ПризнСвед10");
                    var номКорр = reader.GetAttribute("НомКорр");

                    // True only for the first entry. ProcSection uses it to treat field 001
                    // differently on later pages.
                    var firstPage = true;
                    var bFound = false;
                    while (reader.ReadToFollowing("ЖУчВыстСчФСтр"))
                    {
                        bFound = true;

                        // Checked before each entry and again between the main and continuation
                        // pages, so drawing can stop partway through a section.
                        if (terminate)
                            return false;

                        // ReadSubtree limits the serializer to the current entry, so the outer
                        // reader can then move on to the next ЖУчВыстСчФСтр.
                        var document = (ФайлДокументЖУчВыстСчФСтр)xDoc.Deserialize(reader.ReadSubtree());
                        ProcSection(nds, document, признСвед10, номКорр, firstPage);

                        if (terminate)
                            return false;

                        // The continuation pages for an entry are drawn straight after its main
                        // page, so each entry's pages stay together in order.
                        ProcSection2(nds, document);

                        firstPage = false;
                    }

                    // Draws one main page with every data field blank. The attribute values still
                    // appear because they come from Документ. No continuation page is drawn in
                    // this case, which matches the single page counted by CountPages.
                    if (!bFound)
                    {
                        ProcSection(nds, null, признСвед10, номКорр, true);
                    }                    
                }

                return true;
            }
            catch (InvalidOperationException exc)
            {
                // XmlSerializer reports bad content as InvalidOperationException. Both it and
                // malformed XML become NdsException code 5 with the original message. These two
                // catches must come before the general one.
                throw new NdsException(5, exc.Message);
            }
            catch (XmlException exc)
            {
                throw new NdsException(5, exc.Message);
            }
            catch (Exception exc)
            {
                // Any other failure is rewrapped with a section-10 prefix and loses its original
                // type.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10: ", exc));
            }            
        }

        /// <summary>
        /// Draws one main page for a journal entry, with fields 001 to 110, at fixed coordinates.
        /// page may be null, and then the entry fields are blank. Always returns true or throws.
        /// </summary>
        private bool ProcSection(Файл nds, ФайлДокументЖУчВыстСчФСтр page, string признСвед10, string номКорр, bool firstPage)
        {
            try
            {
                var pdfPage = PdfSection.AddPage();
                pdfPage.Height = Params.PageHeight;
                pdfPage.Width = Params.PageWidth;
                var canvas = pdfPage.AddCanvas(0, 0);
                canvas.Pen = Params.LinePen;

                AddBarcodeWithBlackSquares(pdfPage, Params.Images["s10p0_506"], 20, 18);

                AddText(pdfPage, 229, 23, "ИНН", Params.NormalTextStyle);
                var инн = string.Empty;
                var кпп = string.Empty;
                // An individual taxpayer supplies only an INN, so the KPP cells stay empty. A
                // legal entity supplies both INN and KPP. Any other Item type leaves both values
                // empty.
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПФЛ)
                    {
                        var np = (ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item;
                        инн = np.ИННФЛ;
                    }
                    else if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПЮЛ)
                    {
                        var np = (ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item;
                        инн = np.ИННЮЛ;
                        кпп = np.КПП;
                    }
                }
                AddFormTable(ref pdfPage, Params.TableParams, 265, 18, 12, инн);

                AddText(pdfPage, 229, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 265, 48, 9, кпп);

                AddText(pdfPage, 440, 53, "Стр.", Params.NormalTextStyle);
                // Formats the page number to three digits, so page 7 prints as "007" in the three
                // cells.
                AddFormTable(ref pdfPage, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));

                AddText(pdfPage, 671, 101, "Индекс 0000100", Params.BoldTextStyle);

                AddText(pdfPage, 0, 118, new[] { "Раздел 10. Сведения из журнала учета выставленных счетов-фактур в отношении операций, осуществляемых в", "интересах другого лица на основе договоров комиссии, агентских договоров или на основе договоров", "транспортной экспедиции, отражаемых за истекший налоговый период" }, Params.LessTitleTextStyle, TextAlignment.Center);

                AddText(pdfPage, 639, 149, "1", Params.BoldTextStyle6);

                AddText(pdfPage, 129, 165, "Показатели", Params.ItalicTextStyle);
                AddText(pdfPage, 159, 189, "1", Params.ItalicTextStyle);

                AddText(pdfPage, 302, 165, "Код строки", Params.ItalicTextStyle);
                AddText(pdfPage, 328, 189, "2", Params.ItalicTextStyle);

                AddText(pdfPage, 509, 165, "Значения показателей", Params.ItalicTextStyle);
                AddText(pdfPage, 564, 189, "3", Params.ItalicTextStyle);

                AddText(pdfPage, 19, 203, new[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
                AddText(pdfPage, 321, 211, "001", Params.NormalTextStyle);
                AddText(pdfPage, 73, 217, "2", Params.LessTextStyle6);
                // Field 001 takes the ПризнСвед10 attribute on every page. The trailing flag is
                // true for every entry after the first, matching footnote 2, which asks for the
                // value only on the first page.
                AddFormTable(ref pdfPage, Params.TableParams, 358, 201, 1, признСвед10, !firstPage);

                AddText(pdfPage, 19, 259, new[] { "Порядковый номер" }, Params.NormalTextStyle);
                AddText(pdfPage, 321, 259, "005", Params.NormalTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 358, 253, 12, Helper.GetPropValue<string>(page, "НомерПор"));

                // heightPart is the baseline of the current row. Labels sit on it and cell tables
                // start a few units above it.
                var heightPart = 304;
                AddText(pdfPage, 19, heightPart, new[] { "Код вида операции" }, Params.NormalTextStyle);
                AddText(pdfPage, 321, heightPart, "020", Params.NormalTextStyle);
                // Joins the operation codes with a trailing space after each. For example, codes
                // "01" and "02" become "01 02 ", which fills the 20 cells left to right.
                var str = string.Empty;
                if (page != null && page.КодВидОпер != null)
                {
                    for (var i = 0; i < page.КодВидОпер.Length; i++)
                    {
                        str += page.КодВидОпер[i] + " ";
                    }
                }                
                AddFormTable(ref pdfPage, Params.TableParams, 358, heightPart - 7, 20, str);

                heightPart = heightPart + 45;
                AddText(pdfPage, 19, heightPart, new[] { "Номер счета-фактуры" }, Params.NormalTextStyle);
                AddText(pdfPage, 321, heightPart, "030", Params.NormalTextStyle);
                // A null value becomes empty so the Length checks below cannot fail.
                var номСчФПрод = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                // The first 44 characters go to the first table. For example, a 50-character
                // number puts 44 characters there and the remaining 6 into the 40-cell table
                // below.
                AddFormTable(ref pdfPage, Params.TableParams, 358, heightPart - 6, 22, номСчФПрод.Length > 44 ? номСчФПрод.Substring(0, 44) : номСчФПрод);
                var остаток = номСчФПрод.Length > 44 ? номСчФПрод.Substring(44) : string.Empty;
                AddFormTable(ref pdfPage, Params.TableParams, 16, heightPart + 34, 40, остаток, false, 6);

                // Splits a dd.mm.yyyy string into day, month and year. A missing value gives an
                // empty array, and every date cell is then empty.
                var aDates = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');
                // Set to a fixed position rather than advanced, so the rows after the two-table
                // number field stay at fixed places on the form.
                heightPart = 553;
                AddText(pdfPage, 19, heightPart, "Дата счета-фактуры", Params.NormalTextStyle);
                AddText(pdfPage, 321, heightPart, "040", Params.NormalTextStyle);
                // Each part is guarded by the array's length. A value with no dots fills only the
                // day cells, and parts after the third are ignored.
                AddFormTable(ref pdfPage, Params.TableParams, 358, heightPart - 6, 2, !aDates.Any() ? string.Empty : aDates[0] ?? string.Empty);
                AddText(pdfPage, 404, heightPart - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 415, heightPart - 6, 2, aDates.Count() <= 1 ? string.Empty : aDates[1] ?? string.Empty);
                AddText(pdfPage, 461, heightPart - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 472, heightPart - 6, 4, aDates.Count() <= 2 ? string.Empty : aDates[2] ?? string.Empty);

                heightPart = heightPart + 42;
                AddText(pdfPage, 19, heightPart, new[] { "Номер исправления счета-фактуры" }, Params.NormalTextStyle);
                AddText(pdfPage, 321, heightPart, "050", Params.NormalTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 358, heightPart - 6, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"));

                var aDate = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');
                heightPart = heightPart + 41;
                AddText(pdfPage, 19, heightPart, "Дата исправления счета-фактуры", Params.NormalTextStyle);
                AddText(pdfPage, 321, heightPart, "060", Params.NormalTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 358, heightPart - 6, 2, !aDate.Any() ? string.Empty : aDate[0] ?? string.Empty);
                AddText(pdfPage, 404, heightPart - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 415, heightPart - 6, 2, aDate.Count() <= 1 ? string.Empty : aDate[1] ?? string.Empty);
                AddText(pdfPage, 461, heightPart - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 472, heightPart - 6, 4, aDate.Count() <= 2 ? string.Empty : aDate[2] ?? string.Empty);

                heightPart = heightPart + 40;
                AddText(pdfPage, 19, heightPart, new[] { "Номер корректировочного счета-фактуры" }, Params.NormalTextStyle);
                AddText(pdfPage, 321, heightPart, "070", Params.NormalTextStyle);
                var номКСчФПрод = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                // The corrective-invoice number splits at 172 characters instead of 44. The two
                // tables also get the scale arguments 1.5 and 2.5 rather than the default.
                AddFormTable(ref pdfPage, Params.TableParams, 358, heightPart - 16, 22, номКСчФПрод.Length > 172 ? номКСчФПрод.Substring(0, 172) : номКСчФПрод, false, 1.5f);
                AddFormTable(ref pdfPage, Params.TableParams, 16, heightPart + 28, 40, номКСчФПрод.Length > 172 ? номКСчФПрод.Substring(172) : string.Empty, false, 2.5f);

                var aDatesK = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');
                // Fixed again after the corrective-number block, as with the invoice-date row.
                heightPart = 810;
                AddText(pdfPage, 19, heightPart, "Дата корректировочного счета-фактуры", Params.NormalTextStyle);
                AddText(pdfPage, 321, heightPart, "080", Params.NormalTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 358, heightPart - 6, 2, !aDatesK.Any() ? string.Empty : aDatesK[0] ?? string.Empty);
                AddText(pdfPage, 404, heightPart, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 415, heightPart - 6, 2, aDatesK.Count() <= 1 ? string.Empty : aDatesK[1] ?? string.Empty);
                AddText(pdfPage, 461, heightPart, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 472, heightPart - 6, 4, aDatesK.Count() <= 2 ? string.Empty : aDatesK[2] ?? string.Empty);

                heightPart = heightPart + 45;
                AddText(pdfPage, 19, heightPart, new[] { "Номер исправления корректировочного счета-", "фактуры" }, Params.NormalTextStyle);
                AddText(pdfPage, 321, heightPart, "090", Params.NormalTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 358, heightPart - 6, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"));

                var aDateK = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');
                heightPart = heightPart + 45;
                AddText(pdfPage, 19, heightPart, new[] { "Дата исправления корректировочного счета-", "фактуры" }, Params.NormalTextStyle);
                AddText(pdfPage, 321, heightPart, "100", Params.NormalTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 358, heightPart - 6, 2, !aDateK.Any() ? string.Empty : aDateK[0] ?? string.Empty);
                AddText(pdfPage, 404, heightPart, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 415, heightPart - 6, 2, aDateK.Count() <= 1 ? string.Empty : aDateK[1] ?? string.Empty);
                AddText(pdfPage, 461, heightPart, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 472, heightPart - 6, 4, aDateK.Count() <= 2 ? string.Empty : aDateK[2] ?? string.Empty);

                heightPart = heightPart + 45;
                AddText(pdfPage, 19, heightPart, new[] { "ИНН / КПП покупателя" }, Params.NormalTextStyle);
                AddText(pdfPage, 321, heightPart, "110", Params.NormalTextStyle);
                var innПокуп = string.Empty;
                var kppПокуп = string.Empty;
                // The buyer is read the same way as the taxpayer. An individual entrepreneur has
                // only an INN, and a legal entity has an INN and a KPP.
                if (page != null && page.СвПокуп != null)
                {
                    if (page.СвПокуп.Item is СвУчСдТипСведИП)
                    {
                        var np = (СвУчСдТипСведИП)page.СвПокуп.Item;
                        innПокуп = np.ИННФЛ;
                    }
                    else if (page.СвПокуп.Item is СвУчСдТипСведЮЛ)
                    {
                        var np = (СвУчСдТипСведЮЛ)page.СвПокуп.Item;
                        innПокуп = np.ИННЮЛ;
                        kppПокуп = np.КПП;
                    }
                }
                // The trailing flag is set when the buyer's INN or KPP is empty, so an individual
                // buyer's KPP cells are drawn with it set.
                AddFormTable(ref pdfPage, Params.TableParams, 358, heightPart - 6, 12, innПокуп, string.IsNullOrEmpty(innПокуп));
                AddText(pdfPage, 591, heightPart - 3, "/", Params.BigTextStyle16);
                AddFormTable(ref pdfPage, Params.TableParams, 604, heightPart - 6, 9, kppПокуп, string.IsNullOrEmpty(kppПокуп));

                AddText(pdfPage, 58, 1008, "1", Params.LessTextStyle6);
                AddText(pdfPage, 65, 1010, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);

                AddText(pdfPage, 58, 1022, "2", Params.LessTextStyle6);
                AddText(pdfPage, 65, 1024, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                AddBlackSquaresAtBottom(pdfPage);

                // Reports the finished page. The callback's return value replaces PdfSection, so
                // later AddPage calls go to whatever section it returns.
                PdfSection = Progress(PdfSection, 0);
                return true;
            }
            catch (Exception exc)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10 страницы 1: ", exc));
            }
        }

        /// <summary>
        /// Draws one continuation page per СвСчФОтПрод seller record of an entry, with fields 120
        /// to 210. When page or its record list is null, it still draws one page with blank values.
        /// Always returns true or throws.
        /// </summary>
        private bool ProcSection2(Файл nds, ФайлДокументЖУчВыстСчФСтр page)
        {
            try
            {
                // Defaults to one iteration so an entry without seller records still gets a blank
                // continuation page.
                int l = 1;
                if (page != null && page.СвСчФОтПрод != null)
                {
                    l = page.СвСчФОтПрод.Count();
                }

                for (int j = 0; j < l; j++)
                {
                    // Picks the j-th seller record, or null when there are no records. Every field
                    // below is then left blank.
                    var данные = page == null || page.СвСчФОтПрод == null ? null : page.СвСчФОтПрод.Count() > j ? page.СвСчФОтПрод[j] : null;

                    var pdfPage = PdfSection.AddPage();
                    pdfPage.Height = Params.PageHeight;
                    pdfPage.Width = Params.PageWidth;
                    var canvas = pdfPage.AddCanvas(0, 0);
                    canvas.Pen = Params.LinePen;

                    AddBarcodeWithBlackSquares(pdfPage, Params.Images["s10p1_506"], 20, 18);

                    AddText(pdfPage, 229, 23, "ИНН", Params.NormalTextStyle);
                    var инн = string.Empty;
                    var кпп = string.Empty;
                    // Repeats the taxpayer INN/KPP lookup from ProcSection, because every page of
                    // the form carries the header.
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПФЛ)
                        {
                            var np = (ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item;
                            инн = np.ИННФЛ;
                        }
                        else if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПЮЛ)
                        {
                            var np = (ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item;
                            инн = np.ИННЮЛ;
                            кпп = np.КПП;
                        }
                    }
                    AddFormTable(ref pdfPage, Params.TableParams, 265, 18, 12, инн);

                    AddText(pdfPage, 229, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 265, 48, 9, кпп);

                    AddText(pdfPage, 440, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));

                    AddText(pdfPage, 539, 111, "Продолжение раздела 10 декларации", Params.NormalTextStyle10);

                    AddText(pdfPage, 0, 137, new[] { "Сведения из счетов-фактур, полученных от продавцов" }, Params.NormalTextStyle10, TextAlignment.Center);
                    AddText(pdfPage, 568, 137, "1", Params.LessTextStyle6);

                    AddText(pdfPage, 129, 179, "Показатели", Params.ItalicTextStyle);
                    AddText(pdfPage, 159, 199, "1", Params.ItalicTextStyle);

                    AddText(pdfPage, 302, 179, "Код строки", Params.ItalicTextStyle);
                    AddText(pdfPage, 328, 199, "2", Params.ItalicTextStyle);

                    AddText(pdfPage, 509, 179, "Значения показателей", Params.ItalicTextStyle);
                    AddText(pdfPage, 564, 199, "3", Params.ItalicTextStyle);

                    AddText(pdfPage, 19, 227, new[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);
                    AddText(pdfPage, 322, 226, "120", Params.NormalTextStyle);
                    var innПрод = string.Empty;
                    var kppПрод = string.Empty;
                    if (данные != null && данные.СвПрод != null)
                    {
                        if (данные.СвПрод.Item is СвУчСдТипСведИП)
                        {
                            var np = (СвУчСдТипСведИП)данные.СвПрод.Item;
                            innПрод = np.ИННФЛ;
                        }
                        else if (данные.СвПрод.Item is СвУчСдТипСведЮЛ)
                        {
                            var np = (СвУчСдТипСведЮЛ)данные.СвПрод.Item;
                            innПрод = np.ИННЮЛ;
                            kppПрод = np.КПП;
                        }
                    }
                    // As with the buyer, the trailing flag is set when the seller's INN or KPP is
                    // empty.
                    AddFormTable(ref pdfPage, Params.TableParams, 358, 220, 12, innПрод, string.IsNullOrEmpty(innПрод));
                    AddText(pdfPage, 591, 221, "/", Params.BigTextStyle16);
                    AddFormTable(ref pdfPage, Params.TableParams, 604, 220, 9, kppПрод, string.IsNullOrEmpty(kppПрод));

                    AddText(pdfPage, 19, 287, new[] { "Номер счета-фактуры (корректировочного счета-", "фактуры), полученного от продавца" }, Params.NormalTextStyle);
                    AddText(pdfPage, 321, 287, "130", Params.NormalTextStyle);
                    // Uses the same 44-character split as field 030. Anything past 44 characters
                    // goes to the 40-cell table below.
                    var номСчФОтПрод = Helper.GetPropValue<string>(данные, "НомСчФОтПрод") ?? string.Empty;
                    AddFormTable(ref pdfPage, Params.TableParams, 358, 281, 22, номСчФОтПрод.Length > 44 ? номСчФОтПрод.Substring(0, 44) : номСчФОтПрод);
                    var остаток = номСчФОтПрод.Length > 44 ? номСчФОтПрод.Substring(44) : string.Empty;                    
                    AddFormTable(ref pdfPage, Params.TableParams, 16, 325, 40, остаток, false, 6);

                    var aDates = Helper.GetPropValue<string>(данные, "ДатаСчФОтПрод") == null ? new string[] { } : Helper.GetPropValue<string>(данные, "ДатаСчФОтПрод").Split('.');

                    AddText(pdfPage, 19, 502, new[] { "Дата счета-фактуры (корректировочного счета-", "фактуры), полученного от продавца" }, Params.NormalTextStyle);
                    AddText(pdfPage, 321, 502, "140", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 358, 495, 2, !aDates.Any() ? string.Empty : aDates[0] ?? string.Empty);
                    AddText(pdfPage, 404, 499, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 415, 495, 2, aDates.Count() <= 1 ? string.Empty : aDates[1] ?? string.Empty);
                    AddText(pdfPage, 461, 499, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 472, 495, 4, aDates.Count() <= 2 ? string.Empty : aDates[2] ?? string.Empty);

                    AddText(pdfPage, 19, 562, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                    AddText(pdfPage, 322, 562, "150", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 358, 556, 3, Helper.GetPropValue<string>(данные, "ОКВ"));

                    AddText(pdfPage, 19, 618, new[] { "Стоимость товаров (работ, услуг),", "имущественных прав по счету-фактуре - всего" }, Params.NormalTextStyle);
                    AddText(pdfPage, 322, 622, "160", Params.NormalTextStyle);
                    // The amount keeps its decimal point until it is split. For example, "1234.56"
                    // becomes "1234" in 17 cells and "56" in 2 cells.
                    var str = string.Empty;
                    if (данные != null)
                    {
                        var temp = Helper.GetPropValue<string>(данные, "СтоимТовСчФВс");
                        if (temp != null)
                            str = temp.ToString();
                    }
                    // str is never null here. A missing amount gives [""], so both sets of cells
                    // are empty.
                    var aVals = str == null ? new string[] { } : str.Split('.');
                    AddFormTable(ref pdfPage, Params.TableParams, 358, 616, 17, aVals.Any() ? aVals[0] : string.Empty);
                    AddText(pdfPage, 687, 620, ".", Params.TitleTextStyle);
                    // An amount with no decimal point leaves the two fraction cells empty. Parts
                    // after a second dot are dropped.
                    AddFormTable(ref pdfPage, Params.TableParams, 698, 616, 2, aVals.Count() > 1 ? aVals[1] : string.Empty);

                    AddText(pdfPage, 19, 688, new[] { "В том числе сумма налога по счету-фактуре" }, Params.NormalTextStyle);
                    AddText(pdfPage, 322, 687, "170", Params.NormalTextStyle);
                    // Tax and difference amounts treat a null record and a missing property the
                    // same way, as an empty string. That yields one empty integer part and no
                    // fraction.
                    var strNds = данные != null ? Helper.GetPropValue<string>(данные, "СумНДССчФ") ?? string.Empty : string.Empty;
                    var aNdss = strNds == null ? new string[] { } : strNds.Split('.');
                    AddFormTable(ref pdfPage, Params.TableParams, 358, 681, 17, aNdss.Any() ? aNdss[0] : string.Empty);
                    AddText(pdfPage, 687, 685, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 698, 681, 2, aNdss.Count() > 1 ? aNdss[1] : string.Empty);

                    AddText(pdfPage, 19, 724, new[] { "Разница стоимости с учетом налога", "по корректировочному счету-фактуре:" }, Params.NormalTextStyle);
                    AddText(pdfPage, 26, 762, "уменьшение", Params.NormalTextStyle);
                    AddText(pdfPage, 26, 822, "увеличение", Params.NormalTextStyle);

                    AddText(pdfPage, 322, 759, "180", Params.NormalTextStyle);
                    AddText(pdfPage, 322, 820, "190", Params.NormalTextStyle);
                    // The decrease and increase values for field pairs 180/190 and 200/210 are
                    // drawn in separate rows. Each row is split at the first dot, like field 160.
                    var strm = данные != null ? Helper.GetPropValue<string>(данные, "РазСтКСчФУм") ?? string.Empty : string.Empty;
                    var aValsm = strm == null ? new string[] { } : strm.Split('.');
                    AddFormTable(ref pdfPage, Params.TableParams, 358, 754, 17, aValsm.Any() ? aValsm[0] : string.Empty);
                    AddText(pdfPage, 687, 759, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 698, 754, 2, aValsm.Count() > 1 ? aValsm[1] : string.Empty);
                    var strp = данные != null ? Helper.GetPropValue<string>(данные, "РазСтКСчФУв") ?? string.Empty : string.Empty;
                    var aValsp = strp == null ? new string[] { } : strp.Split('.');
                    AddFormTable(ref pdfPage, Params.TableParams, 358, 814, 17, aValsp.Any() ? aValsp[0] : string.Empty);
                    AddText(pdfPage, 687, 819, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 698, 814, 2, aValsp.Count() > 1 ? aValsp[1] : string.Empty);

                    AddText(pdfPage, 19, 857, new[] { "Разница налога по корректировочному", "счету-фактуре:" }, Params.NormalTextStyle);
                    AddText(pdfPage, 26, 899, "уменьшение", Params.NormalTextStyle);
                    AddText(pdfPage, 26, 959, "увеличение", Params.NormalTextStyle);
                    AddText(pdfPage, 322, 896, "200", Params.NormalTextStyle);
                    AddText(pdfPage, 322, 956, "210", Params.NormalTextStyle);
                    var strNdsm = данные != null ? Helper.GetPropValue<string>(данные, "РазНДСКСчФУм") ?? string.Empty : string.Empty;
                    var aNdsmm = strNdsm == null ? new string[] { } : strNdsm.Split('.');
                    AddFormTable(ref pdfPage, Params.TableParams, 358, 890, 17, aNdsmm.Any() ? aNdsmm[0] : string.Empty);
                    AddText(pdfPage, 687, 894, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 698, 890, 2, aNdsmm.Count() > 1 ? aNdsmm[1] : string.Empty);
                    var strNdsp = данные != null ? Helper.GetPropValue<string>(данные, "РазНДСКСчФУв") ?? string.Empty : string.Empty;
                    var aNdspp = strNdsp == null ? new string[] { } : strNdsp.Split('.');
                    AddFormTable(ref pdfPage, Params.TableParams, 358, 951, 17, aNdspp.Any() ? aNdspp[0] : string.Empty);
                    AddText(pdfPage, 687, 955, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 698, 951, 2, aNdspp.Count() > 1 ? aNdspp[1] : string.Empty);

                    AddText(pdfPage, 58, 1019, "1", Params.LessTextStyle6);
                    AddText(pdfPage, 65, 1021, "Заполняется необходимое количество листов для одной записи порядкового номера.", Params.LessTextStyle8);

                    AddBlackSquaresAtBottom(pdfPage);

                    // Each continuation page is reported on its own. PdfSection is replaced before
                    // the next record's page is added.
                    PdfSection = Progress(PdfSection, 0);
                }

                return true;
            }
            catch (Exception exc)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10 страницы 2: ", exc));
            }
        }
    }
}
