/*
 * Turns the intermediary-deal invoice entries of the VAT return XML into PDF form sheets, two
 * sheets per entry. CountPages scans the shared input stream for ЖУчПолучСчФСтр elements, adds the
 * page count to Params.TotalPages and rewinds the stream. MakePdf then reads the same stream from
 * the start: it takes two attributes from the Документ element once, deserializes each entry, and
 * draws its first sheet with ProcSection and its second sheet with ProcSection2, in that order.
 * Both drawing methods append pages to the inherited PdfSection and hand it to the Progress
 * callback after each page. If there are no entries, one blank first sheet is still produced so
 * that the section appears in the document.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using NDS_1_506;
using NDS_11_506;

using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Section 11 renderer built on SectionBase, which supplies the input stream, Params,
    /// PdfSection, Progress and the drawing helpers used below.
    /// </summary>
    public class Section11_506 : SectionBase
    {
        /// <summary>
        /// Passes all arguments to SectionBase unchanged; the optional section argument defaults to
        /// null.
        /// </summary>
        public Section11_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null) : base(inputStream, globalParams, progress, section) { }

        /// <summary>
        /// Counts pages without deserializing anything: each ЖУчПолучСчФСтр element adds 2 pages,
        /// one for each sheet. For example, 3 entries add 6 pages. If there are no entries, 1 page
        /// is added for the blank sheet. The terminate flag is not consulted here.
        /// </summary>
        public override bool CountPages(NDS_1_506.Файл nds, ref bool terminate)
        {
            try
            {
                var isAny = false;
                // XmlReader.Create with default settings does not close the underlying stream when
                // the reader is disposed, so the Seek below still works on it.
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    while (reader.ReadToFollowing("ЖУчПолучСчФСтр"))
                    {
                        isAny = true;
                        Params.TotalPages += 2;
                    }
                }
                // Matches MakePdf, which draws a single empty first sheet when no entry exists, so
                // the count and the drawn pages agree.
                if (!isAny) { Params.TotalPages++; }

                // Rewinds so that MakePdf can read the stream again from the beginning; without
                // this it would find no entries.
                inputStream.Seek(0, SeekOrigin.Begin);
                
                return true;
            }
            catch (Exception exp)
            {
                // Any failure, including a stream that cannot seek, is rethrown as a plain
                // Exception whose message is built from this section-specific prefix and the
                // original error.
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 11: ", exp));
            }
        }

        /// <summary>
        /// Draws every sheet of section 11. It returns false as soon as terminate is set, checking
        /// before each entry and again between the two sheets of an entry, so a cancelled run can
        /// leave an entry with only its first sheet.
        /// </summary>
        public override bool MakePdf(NDS_1_506.Файл nds, ref bool terminate)
        {
            try
            {
                if (terminate) { return false; }

                // читаем входной поток
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    // Overrides the serializer's root name so that a subtree whose top element is
                    // ЖУчПолучСчФСтр can be deserialized as ФайлДокументЖУчПолучСчФСтр.
                    var rootAttr = new XmlRootAttribute { ElementName = "ЖУчПолучСчФСтр", IsNullable = true };
                    var be = Helper.GetSerializer(typeof(ФайлДокументЖУчПолучСчФСтр), rootAttr);
                    
                    // The section-wide attributes sit on the Документ element, so the reader is
                    // moved there before any entry is read. The return value is not checked.
                    reader.ReadToFollowing("Документ");
                    // ПризнСвед11 and НомКорр are read once and passed unchanged to every first
                    // sheet.
                    var признСвед11 = reader.GetAttribute("ПризнСвед11");
                    var номКорр = reader.GetAttribute("НомКорр");
                    var firstPage = true;
                    var isAny = false;
                    while (reader.ReadToFollowing("ЖУчПолучСчФСтр"))
                    {
                        isAny = true;
                        if (terminate) { return false; }
                        // ReadSubtree limits the serializer to the current entry element, so it
                        // cannot read past it into the next entry.
                        var page = (ФайлДокументЖУчПолучСчФСтр)be.Deserialize(reader.ReadSubtree());
                        // The first sheet must be drawn before the second so that pages come out
                        // in the order counted by CountPages.
                        ProcSection(nds, page, признСвед11, номКорр, firstPage);

                        if (terminate) { return false; }
                        ProcSection2(nds, page);
                        firstPage = false;
                    }
                    // With no entries, a single first sheet is drawn with a null page, so every
                    // entry-level box is left empty. No second sheet is drawn in this case.
                    if (!isAny) { ProcSection(nds, null, признСвед11, номКорр, true); }
                }

                return true;
            }
            catch (InvalidOperationException exp)
            {
                // XmlSerializer reports malformed content as InvalidOperationException; like XML
                // parse errors below, it becomes NdsException with code 6 and the original
                // message.
                throw new NdsException(6, exp.Message);
            }
            catch (XmlException exp)
            {
                throw new NdsException(6, exp.Message);
            }
            catch (Exception exp)
            {
                // All other errors are wrapped with a section 11 prefix, the same way as in
                // CountPages.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11: ", exp));
            }
        }

        private bool ProcSection(NDS_1_506.Файл nds, ФайлДокументЖУчПолучСчФСтр page, string признСвед11, string номКорр, bool firstPage)
        {
            try
            {
                // добавляем страницу в секцию
                var newPage = PdfSection.AddPage();
                // Every sheet takes its size from Params, so both sheets of an entry share one
                // page format.
                newPage.Height = Params.PageHeight;
                newPage.Width = Params.PageWidth;
                var canvas = newPage.AddCanvas(0, 0);
                canvas.Pen = Params.LinePen;

                // добавляем штрихкод страницы
                AddBarcodeWithBlackSquares(newPage, Params.Images["s11p0_506"], 20, 18);

                #region Шапка листа

                // Coordinates written as a quotient are truncated by the int cast; for example,
                // 101 / 4.3 ≈ 23.49 becomes 23.
                AddText(newPage, 229, (int)(101 / 4.3), "ИНН", Params.NormalTextStyle);
                var ИННФЛ = string.Empty;
                var КПП = string.Empty;
                // The taxpayer's identifiers come from the whole return, not from the entry. An
                // individual gives only ИННФЛ and leaves КПП empty. An organisation gives ИННЮЛ,
                // stored in the same ИННФЛ variable, together with КПП.
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var svНПНПФЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (svНПНПФЛ != null) { ИННФЛ = svНПНПФЛ.ИННФЛ; }
                    else
                    {
                        var svНПНПЮЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (svНПНПЮЛ != null) { ИННФЛ = svНПНПЮЛ.ИННЮЛ; КПП = svНПНПЮЛ.КПП; }
                    }
                }

                AddFormTable(ref newPage, Params.TableParams, 265, (int)(79 / 4.3), 12, ИННФЛ);
                AddText(newPage, 229, 53, "КПП", Params.NormalTextStyle);

                AddFormTable(ref newPage, Params.TableParams, 265, (int)(210 / 4.3), 9, КПП);
                AddText(newPage, (int)(1892 / 4.3), 53, "Стр.", Params.NormalTextStyle);

                // The page number is padded to three digits to fill three cells; for example, 7
                // prints as "007".
                AddFormTable(ref newPage, Params.TableParams, (int)(2022 / 4.3), (int)(210 / 4.3), 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));

                AddText(newPage, (int)(2887 / 4.3), 101, "Индекс 0000110", Params.BoldTextStyle);

                // The section title is passed as three separate lines and centred from x = 0.
                AddText(newPage, 0, 118, new[] { "Раздел 11. Сведения из журнала учета полученных счетов-фактур в отношении операций, осуществляемых в",
                                                              "интересах другого лица на основе договоров комиссии, агентских договоров или на основе договоров",
                                                              "транспортной экспедиции, отражаемых за истекший налоговый период" }, Params.LessTitleTextStyle,
                        Infragistics.Documents.Reports.Report.TextAlignment.Center);

                AddText(newPage, 643, (int)(637 / 4.3), "1", Params.BoldTextStyle6);

                AddText(newPage, (int)(555 / 4.3), 175, "Показатели", Params.ItalicTextStyle);
                AddText(newPage, (int)(687 / 4.3), 191, "1", Params.ItalicTextStyle);

                AddText(newPage, (int)(1300 / 4.3), 175, "Код строки", Params.ItalicTextStyle);
                AddText(newPage, 328, 191, "2", Params.ItalicTextStyle);

                AddText(newPage, 509, 175, "Значения показателей", Params.ItalicTextStyle);
                AddText(newPage, 564, 191, "3", Params.ItalicTextStyle);

                AddText(newPage, (int)(83 / 4.3), 214, new[] { "Признак актуальности ранее представленных",
                                                                           "сведений" }, Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), 222, "001", Params.NormalTextStyle);
                AddText(newPage, (int)(314 / 4.3), 228, "2", Params.LessTextStyle6);
                // The flag is true on every sheet after the first, which matches footnote 2
                // printed at the bottom: the value is given on the first page and a dash is put on
                // the rest.
                AddFormTable(ref newPage, Params.TableParams, 358, 212, 1, признСвед11, !firstPage);

                AddText(newPage, (int)(83 / 4.3), 270, new[] { "Порядковый номер" }, Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), 270, "005", Params.NormalTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 358, 264, 12, Helper.GetPropValue<string>(page, "НомерПор"));

                var iterator = 315;
                AddText(newPage, (int)(83 / 4.3), iterator, new[] { "Код вида операции" }, Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), iterator, "020", Params.NormalTextStyle);
                // Operation codes are joined with a space after each one. For example, codes 01
                // and 06 give "01 06 ", which goes into a 20-cell box; an absent array leaves the
                // box empty.
                var код = string.Empty;
                if (page != null && page.КодВидОпер != null)
                {
                    for (var i = 0; i < page.КодВидОпер.Length; i++) { код += page.КодВидОпер[i] + " "; }
                }
                AddFormTable(ref newPage, Params.TableParams, 358, iterator - 6, 20, код);

                iterator += 50;
                AddText(newPage, (int)(83 / 4.3), iterator, new[] { "Номер счета-фактуры" }, Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), iterator, "030", Params.NormalTextStyle);
                // Null is turned into an empty string so that Length and Substring below cannot
                // fail.
                var номСчФПрод = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                // The first 44 characters of the invoice number go in the main box. Anything
                // longer continues in a 40-cell row placed 37 units lower at the left margin. For
                // example, a 50-character number puts 44 characters above and 6 below.
                AddFormTable(ref newPage, Params.TableParams, 358, iterator - 6, 22, номСчФПрод.Length > 44 ? номСчФПрод.Substring(0, 44) : номСчФПрод);
                var номСчФ2 = номСчФПрод.Length > 44 ? номСчФПрод.Substring(44) : string.Empty;
                AddFormTable(ref newPage, Params.TableParams, 16, iterator + 37, 40, номСчФ2, false, 5);

                // Dates are split on '.' into day, month and year boxes of 2, 2 and 4 cells. Any
                // missing part, or a missing date, leaves its box empty instead of raising an
                // index error.
                var дата = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');
                // The vertical position is reset to an absolute value here because the invoice
                // number used an extra row, so adding 50 as elsewhere would misplace the rows that
                // follow.
                iterator = 550;
                AddText(newPage, (int)(83 / 4.3), iterator, "Дата счета-фактуры", Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), iterator, "040", Params.NormalTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 358, iterator - 6, 2, дата.Any() ? дата[0] ?? string.Empty : string.Empty);
                AddText(newPage, 404, iterator - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 415, iterator - 6, 2, дата.Count() > 1 ? дата[1] ?? string.Empty : string.Empty);
                AddText(newPage, 461, iterator - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 472, iterator - 6, 4, дата.Count() > 2 ? дата[2] ?? string.Empty : string.Empty);

                iterator += 50;
                AddText(newPage, (int)(83 / 4.3), iterator, new[] { "Номер исправления счета-фактуры" }, Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), iterator, "050", Params.NormalTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 358, iterator - 6, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"));

                var дИспрСчФ = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');
                iterator += 50;
                AddText(newPage, (int)(83 / 4.3), iterator, "Дата исправления счета-фактуры", Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), iterator, "060", Params.NormalTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 358, iterator - 6, 2, дИспрСчФ.Any() ? дИспрСчФ[0] ?? string.Empty : string.Empty);
                AddText(newPage, 404, iterator - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 415, iterator - 6, 2, дИспрСчФ.Count() > 1 ? дИспрСчФ[1] ?? string.Empty : string.Empty);
                AddText(newPage, 461, iterator - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 472, iterator - 6, 4, дИспрСчФ.Count() > 2 ? дИспрСчФ[2] ?? string.Empty : string.Empty);

                iterator += 50;
                AddText(newPage, (int)(83 / 4.3), iterator - 5, new[] { "Номер корректировочного счета-фактуры" }, Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), iterator - 6, "070", Params.NormalTextStyle);
                var номКСчФПрод = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                // The corrected-invoice number is split at 172 characters. The first part uses the
                // extra layout arguments 1.5f and 8, and the rest goes in a 40-cell row
                // underneath.
                AddFormTable(ref newPage, Params.TableParams, 358, iterator - 11, 22, номКСчФПрод.Length > 172 ? номКСчФПрод.Substring(0, 172) : номКСчФПрод, false, 1.5f, 8);
                AddFormTable(ref newPage, Params.TableParams, 16, iterator + 36, 40, номКСчФПрод.Length > 172 ? номКСчФПрод.Substring(172) : string.Empty, false, 2.5f, 0);

                var датаКСчФПрод = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');
                iterator = 820;
                AddText(newPage, (int)(83 / 4.3), iterator, "Дата корректировочного счета-фактуры", Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), iterator, "080", Params.NormalTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 358, iterator - 6, 2, датаКСчФПрод.Any() ? датаКСчФПрод[0] ?? string.Empty : string.Empty);
                AddText(newPage, 404, iterator - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 415, iterator - 6, 2, датаКСчФПрод.Count() > 1 ? датаКСчФПрод[1] ?? string.Empty : string.Empty);
                AddText(newPage, 461, iterator - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 472, iterator - 6, 4, датаКСчФПрод.Count() > 2 ? датаКСчФПрод[2] ?? string.Empty : string.Empty);

                iterator += 50;
                AddText(newPage, (int)(83 / 4.3), iterator, new[] { "Номер исправления корректировочного счета-",
                                                                    "фактуры" }, Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), iterator, "090", Params.NormalTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 358, iterator - 6, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"));

                var датаИспрКСчФ = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');
                iterator += 50;
                AddText(newPage, (int)(83 / 4.3), iterator, new[] { "Дата исправления корректировочного счета-",
                                                                    "фактуры" }, Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), iterator, "100", Params.NormalTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 358, iterator - 6, 2, датаИспрКСчФ.Any() ? датаИспрКСчФ[0] ?? string.Empty : string.Empty);
                AddText(newPage, 404, iterator - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 415, iterator - 6, 2, датаИспрКСчФ.Count() > 1 ? датаИспрКСчФ[1] ?? string.Empty : string.Empty);
                AddText(newPage, 461, iterator - 2, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 472, iterator - 6, 4, датаИспрКСчФ.Count() > 2 ? датаИспрКСчФ[2] ?? string.Empty : string.Empty);

                iterator += 50;
                AddText(newPage, (int)(83 / 4.3), iterator, new[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), iterator, "110", Params.NormalTextStyle);

                var ИННПрод = string.Empty;
                var КПППрод = string.Empty;
                // Seller identifiers follow the same rule as the taxpayer's: an individual
                // entrepreneur gives only an INN, and an organisation gives an INN and a KPP.
                if (page != null && page.СвПрод != null)
                {
                    var продInd = page.СвПрод.Item as СвУчСдТипСведИП;
                    if (продInd != null)
                    {
                        ИННПрод = продInd.ИННФЛ;
                    }
                    else
                    {
                        var продOrg = page.СвПрод.Item as СвУчСдТипСведЮЛ;
                        if (продOrg != null) { ИННПрод = продOrg.ИННЮЛ; КПППрод = продOrg.КПП; }
                    }
                }

                // The last argument is true whenever the value is empty, so an absent seller, or a
                // seller without a KPP, gets the empty-box treatment instead of blank digits.
                AddFormTable(ref newPage, Params.TableParams, 358, iterator - 6, 12, ИННПрод, string.IsNullOrEmpty(ИННПрод));
                AddText(newPage, 591, iterator - 2, "/", Params.BigTextStyle16);
                AddFormTable(ref newPage, Params.TableParams, 604, iterator - 6, 9, КПППрод, string.IsNullOrEmpty(КПППрод));

                AddText(newPage, 58, 1008, "1", Params.LessTextStyle6);
                AddText(newPage, 65, 1010, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
                AddText(newPage, 58, 1022, "2", Params.LessTextStyle6);
                AddText(newPage, 65, 1024, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                // The black corner squares are added last, after all content on the page.
                AddBlackSquaresAtBottom(newPage);

                #endregion

                // The callback may return a different section object, so PdfSection is replaced by
                // whatever it returns; later pages are added to that object.
                PdfSection = Progress(PdfSection, 0);
                return true;
            }
            catch (Exception exp)
            {
                // The message names the first sheet, so an error can be traced to the sheet being
                // drawn.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11 страницы 1: ", exp));
            }
        }

        private bool ProcSection2(NDS_1_506.Файл nds, ФайлДокументЖУчПолучСчФСтр page)
        {
            try
            {
                // добавляем страницу в секцию
                var newPage = PdfSection.AddPage();
                newPage.Height = Params.PageHeight;
                newPage.Width = Params.PageWidth;
                var canvas = newPage.AddCanvas(0, 0);
                canvas.Pen = Params.LinePen;

                // добавляем штрихкод страницы
                AddBarcodeWithBlackSquares(newPage, Params.Images["s11p1_506"], 20, 18);

                #region Шапка листа

                AddText(newPage, 229, (int)(101 / 4.3), "ИНН", Params.NormalTextStyle);
                var ИННФЛ = string.Empty;
                var КПП = string.Empty;
                // The header is rebuilt from the return data with the same rules as on the first
                // sheet, so both sheets show the same INN and KPP.
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var svНПНПФЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (svНПНПФЛ != null) { ИННФЛ = svНПНПФЛ.ИННФЛ; }
                    else
                    {
                        var svНПНПЮЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (svНПНПЮЛ != null) { ИННФЛ = svНПНПЮЛ.ИННЮЛ; КПП = svНПНПЮЛ.КПП; }
                    }
                }

                AddFormTable(ref newPage, Params.TableParams, 265, (int)(79 / 4.3), 12, ИННФЛ);
                AddText(newPage, 229, 53, "КПП", Params.NormalTextStyle);

                AddFormTable(ref newPage, Params.TableParams, 265, (int)(210 / 4.3), 9, КПП);
                AddText(newPage, (int)(1892 / 4.3), 53, "Стр.", Params.NormalTextStyle);

                // Params.PageNumber is read again here; this method does not change it, and this
                // draw code gives no guarantee that it differs from the number on the first sheet.
                AddFormTable(ref newPage, Params.TableParams, (int)(2022 / 4.3), (int)(210 / 4.3), 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));

                AddText(newPage, 539, 111, "Продолжение раздела 11 декларации", Params.NormalTextStyle10);

                AddText(newPage, 0, 137, new[] {"Сведения о посреднической деятельности, указываемые комиссионером (агентом)" }
                    , Params.NormalTextStyle10, Infragistics.Documents.Reports.Report.TextAlignment.Center);

                AddText(newPage, (int)(555 / 4.3), 175, "Показатели", Params.ItalicTextStyle);
                AddText(newPage, (int)(687 / 4.3), 194, "1", Params.ItalicTextStyle);

                AddText(newPage, (int)(1300 / 4.3), 175, "Код строки", Params.ItalicTextStyle);
                AddText(newPage, 328, 194, "2", Params.ItalicTextStyle);

                AddText(newPage, 509, 175, "Значения показателей", Params.ItalicTextStyle);
                AddText(newPage, 564, 194, "3", Params.ItalicTextStyle);


                AddText(newPage, (int)(83 / 4.3), (int)(957 / 4.3), new[] { "ИНН / КПП субкомиссионера (субагента)" }, Params.NormalTextStyle);
                AddText(newPage, 322, (int)(954 / 4.3), "120", Params.NormalTextStyle);

                var ИННСубкомисс = string.Empty;
                var КППСубкомисс = string.Empty;
                // The subcommissioner's INN and KPP come from СвКомис, using the same
                // individual-or-organisation rule as the seller on the first sheet.
                if (page != null && page.СвКомис != null)
                {
                    var комисInd = page.СвКомис.Item as СвУчСдТипСведИП;
                    if (комисInd != null)
                    {
                        ИННСубкомисс = комисInd.ИННФЛ;
                    }
                    else
                    {
                        var комисOrg = page.СвКомис.Item as СвУчСдТипСведЮЛ;
                        if (комисOrg != null) { ИННСубкомисс = комисOrg.ИННЮЛ; КППСубкомисс = комисOrg.КПП; }
                    }
                }

                // The box positions here are fixed numbers rather than offsets from a running
                // position, because this sheet has no variable-height rows.
                AddFormTable(ref newPage, Params.TableParams, 358, 216, 12, ИННСубкомисс, string.IsNullOrEmpty(ИННСубкомисс));
                AddText(newPage, 591, (int)(934 / 4.3), "/", Params.BigTextStyle16);
                AddFormTable(ref newPage, Params.TableParams, 604, 216, 9, КППСубкомисс, string.IsNullOrEmpty(КППСубкомисс));

                AddText(newPage, (int)(83 / 4.3), 283, new[] { "Код вида сделки" }, Params.NormalTextStyle);
                AddText(newPage, (int)(1382 / 4.3), 283, "130", Params.NormalTextStyle);
                // The deal code takes a single cell.
                AddFormTable(ref newPage, Params.TableParams, 358, 276, 1, page == null ? string.Empty : Helper.GetPropValue<string>(page, "КодВидСд"));

                AddText(newPage, (int)(83 / 4.3), 343, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                AddText(newPage, 322, 343, "140", Params.NormalTextStyle);
                // The currency code takes three cells.
                AddFormTable(ref newPage, Params.TableParams, 358, 337, 3, Helper.GetPropValue<string>(page, "ОКВ"));

                AddText(newPage, (int)(83 / 4.3), 399, new[] { "Стоимость товаров (работ, услуг),",
                                                                             "имущественных прав по счету-фактуре - всего" }, Params.NormalTextStyle);
                AddText(newPage, 322, 403, "150", Params.NormalTextStyle);
                // Each amount is split on '.' into a whole part of up to 17 cells and a fractional
                // part of 2 cells. For example, "1500.75" gives "1500" and "75". With no point,
                // the fractional box stays empty, and a missing value leaves both boxes empty.
                var стоимТовСчФВс = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимТовСчФВс");
                var sст = стоимТовСчФВс == null ? new string[0] : стоимТовСчФВс.Split('.');
                AddFormTable(ref newPage, Params.TableParams, 358, 397, 17, sст.Any() ? sст[0] : string.Empty);
                AddText(newPage, 687, 401, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 698, 397, 2, sст.Count() > 1 ? sст[1] : string.Empty);

                AddText(newPage, (int)(83 / 4.3), 468, new[] { "В том числе сумма налога по счету-фактуре" }, Params.NormalTextStyle);
                AddText(newPage, 322, 468, "160", Params.NormalTextStyle);
                var сумНДССчФ = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СумНДССчФ");
                var sндс = сумНДССчФ == null ? new string[0] : сумНДССчФ.Split('.');
                AddFormTable(ref newPage, Params.TableParams, 358, 462, 17, sндс.Any() ? sндс[0] : string.Empty);
                AddText(newPage, 687, 466, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 698, 462, 2, sндс.Count() > 1 ? sндс[1] : string.Empty);

                AddText(newPage, (int)(83 / 4.3), 524, new[] { "Разница стоимости с учетом налога по",
                                                                             "корректировочному счету-фактуре:" }, Params.NormalTextStyle);

                AddText(newPage, 26, 562, "уменьшение", Params.NormalTextStyle);
                AddText(newPage, 26, 622, "увеличение", Params.NormalTextStyle);
                
                AddText(newPage, 322, 559, "170", Params.NormalTextStyle);
                AddText(newPage, 322, 619, "180", Params.NormalTextStyle);

                // Each difference value is handled on its own, so one of the pair can be filled
                // while the other stays empty.
                var разСтКСчФУм = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазСтКСчФУм");
                var sсту = разСтКСчФУм == null ? new string[0] : разСтКСчФУм.Split('.');
                AddFormTable(ref newPage, Params.TableParams, 358, 553, 17, sсту.Any() ? sсту[0] : string.Empty);
                AddText(newPage, 687, 557, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 698, 553, 2, sсту.Count() > 1 ? sсту[1] : string.Empty);

                var разСтКСчФУв = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазСтКСчФУв");
                var sств = разСтКСчФУв == null ? new string[0] : разСтКСчФУв.Split('.');
                AddFormTable(ref newPage, Params.TableParams, 358, 614, 17, sств.Any() ? sств[0] : string.Empty);
                AddText(newPage, 687, 618, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 698, 614, 2, sств.Count() > 1 ? sств[1] : string.Empty);

                AddText(newPage, (int)(83 / 4.3), 676, new[] { "Разница налога по корректировочному счету-",
                                                                             "фактуре:" }, Params.NormalTextStyle);

                AddText(newPage, 26, 747, "уменьшение", Params.NormalTextStyle);
                AddText(newPage, 26, 808, "увеличение", Params.NormalTextStyle);
                
                AddText(newPage, 322, 745, "190", Params.NormalTextStyle);
                AddText(newPage, 322, 805, "200", Params.NormalTextStyle);
                var разНДСКСчФУм = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазНДСКСчФУм");
                var sумк = разНДСКСчФУм == null ? new string[0] : разНДСКСчФУм.Split('.');
                AddFormTable(ref newPage, Params.TableParams, 358, 739, 17, sумк.Any() ? sумк[0] : string.Empty);
                AddText(newPage, 687, 743, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 698, 739, 2, sумк.Count() > 1 ? sумк[1] : string.Empty);

                var разНДСКСчФУв = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазНДСКСчФУв");
                var sндсв = разНДСКСчФУв == null ? new string[0] : разНДСКСчФУв.Split('.');
                AddFormTable(ref newPage, Params.TableParams, 358, 800, 17, sндсв.Any() ? sндсв[0] : string.Empty);
                AddText(newPage, 687, 804, ".", Params.TitleTextStyle);
                AddFormTable(ref newPage, Params.TableParams, 698, 800, 2, sндсв.Count() > 1 ? sндсв[1] : string.Empty);

                // The corner squares close the sheet, as on the first sheet.
                AddBlackSquaresAtBottom(newPage);

                #endregion

                // The progress hook runs once per sheet, so it fires twice for each entry.
                PdfSection = Progress(PdfSection, 0);
                return true;
            }
            catch (Exception exp)
            {
                // The message names the second sheet, so a failure here can be told apart from one
                // on the first sheet.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11 страницы 2: ", exp));
            }
        }

    }
}
