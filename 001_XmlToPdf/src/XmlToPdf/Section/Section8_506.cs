/*
 * Renders the purchase-book part of the VAT return into the shared PDF section, reading КнПокСтр
 * records one at a time from the input XML stream. CountPages makes a first pass that adds the
 * expected page count to Params.TotalPages and then rewinds the stream, so it must run before
 * MakePdf. MakePdf reads one record ahead so it always knows which record is the last. It then
 * hands each record either to ProcSectionNew, which buffers table rows in _dataListTable and
 * flushes them as one compact table, or to ProcSection and ProcSection2, which draw the two
 * numbered form pages for that record. Each rendered record or page reports through Progress,
 * whose result replaces PdfSection.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using NDS_1_506;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using XmlToPdf.Helpers;
using NDS_8_506;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Section handler for section 8; inputStream, Params, PdfSection, Progress and the
    /// AddText/AddFormTable drawing helpers are not declared here and come from SectionBase.
    /// </summary>
    public class Section8_506 : SectionBase
    {
        /// <summary>
        /// Rows buffered by ProcSectionNew, each a list of exactly 16 strings in table column
        /// order; emptied after every flush so each flushed table holds only the records since the
        /// previous flush.
        /// </summary>
        private List<List<string>> _dataListTable;

        /// <summary>
        /// Weight of 15 that ProcSectionNew passes to Progress for every record, and the multiplier
        /// for Params.PdfLimitPages when deciding whether a batch of rows must be flushed early.
        /// </summary>
        private int _coefLimitPagesNewPrint;

        /// <summary>
        /// Selects the compact table layout (true) or the numbered form pages (false); CountPages
        /// and MakePdf both branch on it, so it must be set before either runs for the count to
        /// match the drawn pages.
        /// </summary>
        private bool isNewVisNds;
        /// <summary>
        /// Externally supplied batch counter; when null, ProcSectionNew flushes the table only at
        /// the last record, otherwise it also flushes once Value reaches Params.PdfLimitPages * 15
        /// - 1.
        /// </summary>
        private Wrapper<int> pageBatch;

        /// <summary>
        /// Starts in form-page mode with an empty row buffer and no batch counter; the setters
        /// below change the mode and counter afterwards.
        /// </summary>
        public Section8_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null) : base(inputStream, globalParams, progress, section)
        {
            _dataListTable = new List<List<string>>();
            _coefLimitPagesNewPrint = 15;
            isNewVisNds = false;
            pageBatch = null;
        }

        /// <summary>
        /// Switches between table and form layout; call it before CountPages so page counting
        /// follows the same branch as rendering.
        /// </summary>
        public void setIsNewVisNds(bool a)
        {
            isNewVisNds = a;
        }

        /// <summary>
        /// Stores the counter whose Value ProcSectionNew compares against the flush threshold;
        /// nothing in this class changes Value itself.
        /// </summary>
        public void setPageBatch(Wrapper<int> a)
        {
            pageBatch = a;
        }

        /// <summary>
        /// Adds the compact purchase-book table to the section: one repeating header cell holding a
        /// nested table with a title row and a row of column numbers 1 to 16, then one body row per
        /// entry of data. Callers must pass a list, because the body loop reads data.Count; each
        /// inner list may hold at most 16 values, one per computed column width. fSize of 0 keeps
        /// the font size from Params.TableParams, any other value overrides it.
        /// </summary>
        private void AddTableSection8(ref ISection section, TableParams tableParams, List<List<string>> data = null, int fSize = 0)
        {
            // One cell pattern is applied to every header and body cell, so alignment, borders and
            // the small padding stay identical across the whole table.
            var tableCellPattern = new TableCellPattern
            {
                Alignment = tableParams.CellAlignment,
                Borders = tableParams.TableBorders,
                Paddings = new Paddings(1f, 0)
            };

            var table = section.AddTable();
            table.Width = AutoWidth.Instance;
            table.Height = AutoHeight.Instance;

            var tableHeader = table.Header;
            tableHeader.Height = AutoHeight.Instance;
            // Repeat makes the header, titles plus column numbers, print again on every page the
            // table body flows onto.
            tableHeader.Repeat = true;

            // ProcSectionNew passes 8, so the override is what normally applies there; the same
            // size is used for header and body text.
            var fsize = Params.TableParams.TextStyle.Font.Size;
            if (fSize != 0)
            {
                fsize = fSize;
            }

            // The whole header is one nested table inside a single header cell, so its title row
            // and number row are laid out with the same wColumns widths as the body rows.
            var cell0 = tableHeader.AddCell().AddTable();
            cell0.Width = AutoWidth.Instance;
            cell0.Height = AutoHeight.Instance;
            // The first ten titles each take one plain cell of widths wColumns[0] to wColumns[9];
            // the last six columns are built by hand below.
            var columns = new List<string>();
            columns.Add("№ п/п");
            columns.Add("Код вида операции");
            columns.Add("Номер и дата счета-фактуры продавца");
            columns.Add("Номер и дата исправления счета-фактуры продавца");
            columns.Add("Номер и дата корректировочного счета-фактуры продавца");
            columns.Add("Номер и дата исправления корректировочного счета-фактуры продавца");
            columns.Add("Номер и дата документа, подтверждающего уплату налога");
            columns.Add("Дата принятия на учет  товаров (работ, услуг), имущественных прав");
            columns.Add("Наименование продавца");
            columns.Add("ИНН/КПП продавца");
            var wColumns = new List<float>();
            // Sixteen columns: the ten titled above, two intermediary subcolumns, customs
            // declaration, currency, purchase cost and deductible VAT.
            var columnsCount = 16;
            for (var i = 0; i < columnsCount; i++)
            {
                // The row number and operation code columns get half a share, all others a full
                // share; for a usable height of 1100, the first two are 1100/16/2 = 34.375 each
                // and the other fourteen 1100/15 ≈ 73.33, totalling about 1095, so the table fits
                // the usable height minus the top and bottom margins.
                if (i == 0 || i == 1)
                {
                    wColumns.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / columnsCount / 2);
                }
                else
                {
                    wColumns.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / (columnsCount - 1));
                }
            }
            // Bold Courier New at the chosen size is used for all header text; body cells use the
            // same face and size without bold.
            var smallFont = new Font("Courier New", (float)fsize);
            smallFont.Bold = true;
            var row = cell0.AddRow();
            row.Height = AutoHeight.Instance;
            var colNum = 0;
            for (var z = 0; z < columns.Count; z++)
            {
                var cell = row.AddCell();
                cell.Width = new FixedWidth(wColumns[z]);
                tableCellPattern.Apply(cell);
                var text = cell.AddText();
                text.Alignment = Params.TableParams.TextAlignment;
                text.Style = new Infragistics.Documents.Reports.Report.Text.Style(smallFont, Brushes.Black);
                text.AddContent(columns[z]);
            }

            // colNum is now 10; columns 10 and 11 share one header cell holding a two-row nested
            // table, a wide title row spanning both widths above two subtitle cells, one per
            // column.
            colNum = columns.Count;
            var cell2 = row.AddCell();
            cell2.Width = new FixedWidth(wColumns[colNum] + wColumns[colNum + 1]);
            var ctable2 = cell2.AddTable();
            // The nested table takes cell0's height, which is AutoHeight, so the nested title
            // block sizes with the rest of the header row.
            ctable2.Height = cell0.Height;
            ctable2.Width = AutoWidth.Instance;
            var cellQ = ctable2.AddRow().AddCell();
            tableCellPattern.Apply(cellQ);
            var textQ = cellQ.AddText();
            textQ.Alignment = Params.TableParams.TextAlignment;
            textQ.Style = new Infragistics.Documents.Reports.Report.Text.Style(smallFont, Brushes.Black);
            // The leading five and trailing four line breaks pad the shared title vertically
            // within its cell.
            textQ.AddContent("\n\n\n\n\n" + "Сведения о посреднике (комиссионере, агенте)" + "\n\n\n\n");
            cellQ.Width = new FixedWidth(wColumns[colNum] + wColumns[colNum + 1]);
            var row2 = ctable2.AddRow();
            cellQ = row2.AddCell();
            tableCellPattern.Apply(cellQ);
            textQ = cellQ.AddText();
            textQ.Alignment = Params.TableParams.TextAlignment;
            textQ.Style = new Infragistics.Documents.Reports.Report.Text.Style(smallFont, Brushes.Black);
            textQ.AddContent("наименование посредника");
            // Each subtitle cell takes exactly one column width, so the pair lines up with columns
            // 10 and 11 in the body.
            cellQ.Width = new FixedWidth(wColumns[colNum]);
            colNum++;
            cellQ = row2.AddCell();
            tableCellPattern.Apply(cellQ);
            textQ = cellQ.AddText();
            textQ.Alignment = Params.TableParams.TextAlignment;
            textQ.Style = new Infragistics.Documents.Reports.Report.Text.Style(smallFont, Brushes.Black);
            textQ.AddContent("ИНН/КПП посредника");
            cellQ.Width = new FixedWidth(wColumns[colNum]);


            // colNum moves on to 12, 13, 14 and 15 for the remaining single-cell titles: customs
            // declaration, currency, cost and VAT amount.
            colNum++;
            cell2 = row.AddCell();
            tableCellPattern.Apply(cell2);
            var text2 = cell2.AddText();
            text2.Alignment = Params.TableParams.TextAlignment;
            text2.Style = new Infragistics.Documents.Reports.Report.Text.Style(smallFont, Brushes.Black);
            text2.AddContent("Номер таможенной декларации");
            cell2.Width = new FixedWidth(wColumns[colNum]);
            colNum++;
            cell2 = row.AddCell();
            tableCellPattern.Apply(cell2);
            text2 = cell2.AddText();
            text2.Alignment = Params.TableParams.TextAlignment;
            text2.Style = new Infragistics.Documents.Reports.Report.Text.Style(smallFont, Brushes.Black);
            text2.AddContent("Наименование и код валюты");
            cell2.Width = new FixedWidth(wColumns[colNum]);
            colNum++;
            cell2 = row.AddCell();
            tableCellPattern.Apply(cell2);
            text2 = cell2.AddText();
            text2.Alignment = Params.TableParams.TextAlignment;
            text2.Style = new Infragistics.Documents.Reports.Report.Text.Style(smallFont, Brushes.Black);
            text2.AddContent("Стоимость покупок по счету-фактуре, разница стоимости по корректировочному счету-фактуре (включая НДС) в валюте счета-фактуры");
            cell2.Width = new FixedWidth(wColumns[colNum]);
            colNum++;
            cell2 = row.AddCell();
            tableCellPattern.Apply(cell2);
            text2 = cell2.AddText();
            text2.Alignment = Params.TableParams.TextAlignment;
            text2.Style = new Infragistics.Documents.Reports.Report.Text.Style(smallFont, Brushes.Black);
            text2.AddContent("Сумма НДС по счету-фактуре, разница суммы НДС по корректировочному счету-фактуре, принимаемая к вычету в рублях и копейках");
            cell2.Width = new FixedWidth(wColumns[colNum]);
            //номера колонок
            row = cell0.AddRow();
            // The numbering row uses wColumns[z - 1] for label z, so label 1 sits over column 0
            // and label 16 over column 15.
            row.Height = AutoHeight.Instance;
            for (var z = 1; z <= columnsCount; z++)
            {
                var cell = row.AddCell();
                cell.Width = new FixedWidth(wColumns[z - 1]);
                tableCellPattern.Apply(cell);
                var text = cell.AddText();
                text.Alignment = tableParams.TextAlignment;
                text.Style = new Infragistics.Documents.Reports.Report.Text.Style(smallFont, Brushes.Black);
                text.AddContent(z.ToString());
            }

            //данные
            for (var y = 0; y < data.Count; y++)
            {
                // Body rows go to the outer table, not the header, so they flow across pages
                // beneath the repeated header.
                var row1 = table.AddRow();
                row1.Height = AutoHeight.Instance;

                // Cell z takes width wColumns[z]; ProcSectionNew always supplies 16 values,
                // matching the 16 widths.
                for (var z = 0; z < data[y].Count; z++)
                {
                    var cell = row1.AddCell();
                    cell.Width = new FixedWidth(wColumns[z]);
                    tableCellPattern.Apply(cell);
                    // Null, empty or whitespace values get AddDummy instead of a text element, so
                    // the bordered cell is still created and the row keeps all 16 columns.
                    if (!string.IsNullOrWhiteSpace(data[y][z]))
                    {
                        var text = cell.AddText();
                        text.Alignment = tableParams.TextAlignment;
                        text.Style = new Infragistics.Documents.Reports.Report.Text.Style(new Font("Courier New", (float)fsize), Brushes.Black);
                        text.AddContent(data[y][z]);
                    }
                    else
                    {
                        cell.AddDummy();
                    }
                }
            }
        }

        /// <summary>
        /// First pass over the XML that only adds to Params.TotalPages. In form mode each record
        /// adds 2 (one page 1 and one page 2) plus extra copies: page 1 repeats max(count of
        /// ДокПдтвУпл, count of ДатаУчТов) times and page 2 max(count of СвПрод, ceil(count of
        /// РегНомТД / 9)) times, each minus the copy already counted. Example: 3 payment documents,
        /// 2 dates, 1 seller and 20 declarations give 2 + 2 + (3 - 1) = 6 pages. In table mode each
        /// record adds one page; a document with no records adds one.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // The root attribute lets XmlSerializer deserialize a single КнПокСтр element on
                // its own as the root of the subtree.
                var xRoot = new XmlRootAttribute
                {
                    ElementName = "КнПокСтр",
                    IsNullable = true
                };
                // Records here are read with the NDS_8_505 record type; counting only reads the
                // lengths of ДокПдтвУпл, ДатаУчТов, СвПрод and РегНомТД.
                var xSer = Helper.GetSerializer(typeof(NDS_8_505.ФайлДокументКнигаПокупКнПокСтр), xRoot);

                // Tracks whether at least one record was found, for the one-page minimum below.
                var flag = false;
                using (var xmlReader = XmlReader.Create(inputStream))
                {
                    // ReadToFollowing only moves forward, so every record is visited exactly once
                    // in document order.
                    while (xmlReader.ReadToFollowing("КнПокСтр"))
                    {

                        flag = true;
                        if (!isNewVisNds)
                        {
                            Params.TotalPages += 2;
                            // ReadSubtree confines deserialization to the current КнПокСтр element
                            // before the loop searches for the next one.
                            var page = (NDS_8_505.ФайлДокументКнигаПокупКнПокСтр)xSer.Deserialize(xmlReader.ReadSubtree());
                            int docСount = 0, sprСount = 0;
                            if (page != null)
                            {
                                var docPCount = 0;
                                if (page.ДокПдтвУпл != null)
                                    docPCount = page.ДокПдтвУпл.Count();
                                var dCount = 0;
                                if (page.ДатаУчТов != null)
                                    dCount = page.ДатаУчТов.Count();

                                // Page 1 is drawn once per payment document or acceptance date,
                                // whichever list is longer, matching ProcSection's docCount.
                                docСount = docPCount >= dCount ? docPCount : dCount;
                                if (docСount > 0)
                                {
                                    // first page yet counted once
                                    docСount--;
                                }

                                // Расчёт страниц для страницы 2
                                var pCount = 0;
                                if (page.СвПрод != null)
                                    pCount = page.СвПрод.Count();
                                if (page.РегНомТД != null)
                                    if (((int)Math.Ceiling(page.РегНомТД.Count() / 9.0)) > pCount) pCount = (int)Math.Ceiling(page.РегНомТД.Count() / 9.0);

                                sprСount = pCount;
                                // Subtract the copy of page 2 already included in the fixed 2 per
                                // record; 0 stays 0.
                                if (sprСount > 0)
                                {
                                    // first page yet counted once
                                    sprСount--;
                                }
                            }
                            // Only the extra copies beyond the first are added here, the first
                            // copies came from the += 2 above.
                            Params.TotalPages += docСount;
                            Params.TotalPages += sprСount;
                        }
                        else
                        {
                            // Table mode counts one page per record, independent of how many rows
                            // actually fit on a printed page.
                            Params.TotalPages++;
                        }
                    }
                }

                // if no records need 1 page
                if (!flag)
                {
                    // MakePdf still renders one page with a null record when there are none, so
                    // the count must include it.
                    ++Params.TotalPages;
                }

                // Rewinds so MakePdf can read the same stream from the start; the stream must
                // therefore be seekable, and XmlReader.Create without settings leaves it open when
                // the reader is disposed.
                inputStream.Seek(0, SeekOrigin.Begin);

                return true;
            }
            catch (InvalidOperationException e)
            {
                // Serializer failures (InvalidOperationException) and malformed XML both become
                // NdsException with code 1; any other error is rewrapped with a section-8 counting
                // message by Helper.ProcException.
                throw new NdsException(1, e.Message);
            }
            catch (XmlException e)
            {
                throw new NdsException(1, e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 8: ", e));
            }
        }

        /// <summary>
        /// Second pass that draws the section. It reads ПризнСвед8 and НомКорр from Документ and
        /// the book total СумНДСВсКПк from КнигаПокуп, then walks the records with one-record
        /// lookahead so the last one is known while it is rendered. Returns false as soon as
        /// terminate is seen set, true when every record was rendered; exceptions are converted as
        /// in CountPages.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            try
            {
                // Checked before any reading so a cancelled run draws nothing.
                if (terminate) return false;
                using (var xmlReader = XmlReader.Create(inputStream))
                {
                    var xRoot = new XmlRootAttribute
                    {
                        ElementName = "КнПокСтр",
                        IsNullable = true
                    };
                    // Rendering deserializes with the ФайлДокументКнигаПокупКнПокСтр type from the
                    // namespaces imported at the top, under the same standalone root name as in
                    // counting.
                    var xSer = Helper.GetSerializer(typeof(ФайлДокументКнигаПокупКнПокСтр), xRoot);

                    // The reader only moves forward, so Документ and КнигаПокуп must come before
                    // the first КнПокСтр for their attributes to be read.
                    xmlReader.ReadToFollowing("Документ");
                    var признСвед8 = xmlReader.GetAttribute("ПризнСвед8");
                    var номКорр = xmlReader.GetAttribute("НомКорр");
                    xmlReader.ReadToFollowing("КнигаПокуп");
                    var сумНДСВсКПк = xmlReader.GetAttribute("СумНДСВсКПк");

                    // firstPage is used only by the form layout, to fill field 001 once;
                    // terminalPage marks the record that has no successor.
                    var firstPage = true;
                    var terminalPage = false;
                    ФайлДокументКнигаПокупКнПокСтр page = null;
                    // With no records, a single call with a null record and lastPage true draws
                    // one table with its header and no rows, or one empty page 1 in form mode,
                    // matching the single page CountPages added.
                    if (!xmlReader.ReadToFollowing("КнПокСтр"))
                    {
                        if (isNewVisNds)
                        {
                            ProcSectionNew(nds, null, признСвед8, номКорр, сумНДСВсКПк, true);
                        }
                        else
                        {
                            ProcSection(nds, null, признСвед8, номКорр, сумНДСВсКПк, true);
                        }
                        return true;
                    }


                    // pageP is the record about to be rendered and page the one read ahead; if
                    // there is no second record, the first is already terminal.
                    var pageP = (ФайлДокументКнигаПокупКнПокСтр)xSer.Deserialize(xmlReader.ReadSubtree());
                    if (xmlReader.ReadToFollowing("КнПокСтр"))
                    {
                        page = (ФайлДокументКнигаПокупКнПокСтр)xSer.Deserialize(xmlReader.ReadSubtree());
                    }
                    else
                    {
                        terminalPage = true;
                    }

                    // Each pass renders pageP, then shifts page into pageP and reads the next
                    // record. With records A, B, C: A and B are read first; pass 1 renders A,
                    // moves to B and reads C; pass 2 renders B, finds no more and sets
                    // terminalPage; pass 3 renders C as the last record and breaks.
                    while (true)
                    {

                        // Cancellation is checked once per record, and in form mode again between
                        // page 1 and page 2.
                        if (terminate) return false;

                        if (isNewVisNds)
                        {
                            // Table mode receives terminalPage so the buffered rows are flushed
                            // after the last record.
                            ProcSectionNew(nds, pageP, признСвед8, номКорр, сумНДСВсКПк, terminalPage);
                        }
                        else
                        {
                            // Only the first record gets firstPage true; after it is set false,
                            // field 001 is no longer filled on later records.
                            ProcSection(nds, pageP, признСвед8, номКорр, сумНДСВсКПк, firstPage);
                            if (terminate) return false;
                            // ProcSection2 receives terminalPage so the book total (field 190) is
                            // filled only on the last page 2 of the last record.
                            ProcSection2(nds, pageP, признСвед8, номКорр, сумНДСВсКПк, terminalPage);
                            firstPage = false;
                        }

                        if (terminalPage)
                        {
                            break;
                        }

                        // When no further record is found, page still refers to the same record as
                        // pageP; it is not used again because the next pass breaks after
                        // rendering.
                        pageP = page;
                        if (xmlReader.ReadToFollowing("КнПокСтр"))
                        {
                            page = (ФайлДокументКнигаПокупКнПокСтр)xSer.Deserialize(xmlReader.ReadSubtree());
                        }
                        else
                        {
                            terminalPage = true;
                        }

                    }
                }

                return true;
            }
            catch (InvalidOperationException e)
            {
                throw new NdsException(1, e.Message);
            }
            catch (XmlException e)
            {
                throw new NdsException(1, e.Message);
            }
            catch (Exception e)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8: ", e));
            }
        }

        /// <summary>
        /// Table-mode handler for one record. A non-null record is flattened into 16 strings in
        /// column order and appended to _dataListTable. When the record is the last one, or the
        /// batch counter reaches the threshold, it writes the header lines, the table of all
        /// buffered rows and the signature block into PdfSection and clears the buffer. Every call
        /// then reports progress with weight 15. Any error is rewrapped with a section-8 message.
        /// </summary>
        private bool ProcSectionNew(Файл nds, ФайлДокументКнигаПокупКнПокСтр page, string признСвед8, string номКорр, string сумНДСВсКПк, bool lastPage)
        {
            try
            {
                string[] resList;

                if (page != null)
                {
                    var dataList = new List<string>();
                    // Helper.GetPropValue reads a property of the record by its name as written
                    // here; the names must match the record class exactly.
                    dataList.Add(Helper.GetPropValue<string>(page, "НомерПор"));
                    string strData = "";
                    // Multiple operation codes are joined with "; " and no trailing separator, so
                    // codes 01 and 02 give "01; 02".
                    if (page.КодВидОпер != null && page.КодВидОпер.Count() > 0)
                        for (var u = 0; u < page.КодВидОпер.Count(); u++)
                        {
                            var par = page.КодВидОпер[u];
                            strData += par;
                            if (u != page.КодВидОпер.Count() - 1)
                                strData += "; ";
                        }
                    dataList.Add(strData);

                    strData = "";
                    // Number and date are joined as "number, date"; the comma is added only when
                    // the number is non-null, and C# concatenates null as empty text, so a record
                    // with only a date shows just the date and one with neither shows an empty
                    // cell.
                    dataList.Add(Helper.GetPropValue<string>(page, "НомСчФПрод") + ((Helper.GetPropValue<string>(page, "НомСчФПрод") != null) ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаСчФПрод"));
                    dataList.Add(Helper.GetPropValue<string>(page, "НомИспрСчФ") + ((Helper.GetPropValue<string>(page, "НомИспрСчФ") != null) ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаИспрСчФ"));
                    dataList.Add(Helper.GetPropValue<string>(page, "НомКСчФПрод") + ((Helper.GetPropValue<string>(page, "НомКСчФПрод") != null) ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаКСчФПрод"));
                    dataList.Add(Helper.GetPropValue<string>(page, "НомИспрКСчФ") + ((Helper.GetPropValue<string>(page, "НомИспрКСчФ") != null) ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаИспрКСчФ"));
                    strData = "";
                    if (page.ДокПдтвУпл != null && page.ДокПдтвУпл.Count() > 0)
                        for (var u = 0; u < page.ДокПдтвУпл.Count(); u++)
                        {
                            string par = Helper.GetPropValue<string>(page.ДокПдтвУпл[u], "НомДокПдтвУпл");
                            string par2 = Helper.GetPropValue<string>(page.ДокПдтвУпл[u], "ДатаДокПдтвУпл");

                            // Each payment document becomes "number, date" by the same rule, and
                            // the documents are joined with "; ".
                            strData += par + ((par != null) ? ", " : "") + par2;
                            if (u != page.ДокПдтвУпл.Count() - 1)
                                strData += "; ";
                        }
                    dataList.Add(strData);
                    strData = "";
                    if (page.ДатаУчТов != null && page.ДатаУчТов.Count() > 0)
                        for (var u = 0; u < page.ДатаУчТов.Count(); u++)
                        {
                            string par = page.ДатаУчТов[u];
                            strData += par;
                            if (u != page.ДатаУчТов.Count() - 1)
                                strData += "; ";
                        }
                    dataList.Add(strData);
                    // The seller name column is always left empty; only the seller ИНН/КПП column
                    // is filled.
                    dataList.Add("");


                    strData = "";
                    if (page.СвПрод != null && page.СвПрод.Count() > 0)
                        for (var u = 0; u < page.СвПрод.Count(); u++)
                        {
                            string INN = "";
                            string KPP = "";
                            // An individual seller contributes only ИННФЛ, giving "INN/"; a legal
                            // entity gives "INN/КПП"; any other item type leaves just "/". Several
                            // sellers are joined with "; ".
                            if (page.СвПрод[u].Item is СвУчСдТипСведИП)
                            {
                                INN = ((СвУчСдТипСведИП)page.СвПрод[u].Item).ИННФЛ;
                            }
                            else
                            if (page.СвПрод[u].Item is СвУчСдТипСведЮЛ)
                            {
                                INN = ((СвУчСдТипСведЮЛ)page.СвПрод[u].Item).ИННЮЛ;
                                KPP = ((СвУчСдТипСведЮЛ)page.СвПрод[u].Item).КПП;
                            }
                            strData += INN + "/" + KPP;
                            if (u != page.СвПрод.Count() - 1)
                                strData += "; ";
                        }
                    dataList.Add(strData);

                    // The intermediary name column is likewise left empty, and only its ИНН/КПП is
                    // filled below.
                    dataList.Add("");
                    strData = "";
                    // A record has at most one intermediary; without one the cell stays empty, not
                    // "/".
                    if (page.СвПос != null)
                    {
                        string INN = "";
                        string KPP = "";
                        if (page.СвПос.Item is СвУчСдТипСведИП)
                        {
                            INN = ((СвУчСдТипСведИП)page.СвПос.Item).ИННФЛ;
                        }
                        else
                            if (page.СвПос.Item is СвУчСдТипСведЮЛ)
                        {
                            INN = ((СвУчСдТипСведЮЛ)page.СвПос.Item).ИННЮЛ;
                            KPP = ((СвУчСдТипСведЮЛ)page.СвПос.Item).КПП;
                        }
                        strData = strData + INN + "/" + KPP;
                    }
                    dataList.Add(strData);

                    strData = "";
                    // All customs declaration numbers go into one cell joined with "; ", unlike
                    // the form pages, which spread them over nine slots per page.
                    if (page.РегНомТД != null && page.РегНомТД.Count() > 0)
                        for (var u = 0; u < page.РегНомТД.Count(); u++)
                        {
                            string par = page.РегНомТД[u];
                            strData += par;
                            if (u != page.РегНомТД.Count() - 1)
                                strData += "; ";
                        }
                    dataList.Add(strData);


                    strData = "";
                    // Currency, cost and deductible VAT are taken as written, without the split at
                    // '.' used on the form pages.
                    dataList.Add(Helper.GetPropValue<string>(page, "ОКВ"));
                    dataList.Add(Helper.GetPropValue<string>(page, "СтоимПокупВ"));
                    dataList.Add(Helper.GetPropValue<string>(page, "СумНДСВыч"));

                    // Completes the 16th value, so the row matches the 16 column widths in
                    // AddTableSection8.
                    _dataListTable.Add(dataList);
                }

                // Flushes at the last record, or early once pageBatch.Value reaches
                // Params.PdfLimitPages * 15 - 1; with a PdfLimitPages of 10 that is 149. Otherwise
                // the row just stays in the buffer.
                if (
                  (lastPage)
                  || (pageBatch != null && pageBatch.Value >= Params.PdfLimitPages * _coefLimitPagesNewPrint - 1)
                )
                {
                    // заголовочная информация
                    var nnp = "";
                    var innpStr = string.Empty;
                    var kpp = string.Empty;
                    var procDateFrom = "____________";
                    var procDateTo = "____________";

                    // Period dates come from getPeriodNds only when both Период and ОтчетГод are
                    // present; its first two entries are the start and end of the period,
                    // otherwise underscore blanks are printed for filling in by hand.
                    if (nds != null && nds.Документ != null && nds.Документ.Период != null && nds.Документ.ОтчетГод != null)
                    {
                        resList = getPeriodNds(nds.Документ.Период, "5.05", nds.Документ.ОтчетГод);
                        procDateFrom = resList[0];
                        procDateTo = resList[1];
                    }

                    // Individuals supply ИННФЛ and a name built from surname, first name and
                    // patronymic, with no КПП; organisations supply ИННЮЛ, КПП and НаимОрг.
                    // Without СвНП all three stay empty.
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПФЛ)
                        {
                            innpStr = ((ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item).ИННФЛ;
                            nnp = ((ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item).ФИО.Фамилия + " " + ((ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item).ФИО.Имя + " " + ((ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item).ФИО.Отчество;
                        }
                        else
                        if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПЮЛ)
                        {
                            innpStr = ((ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).ИННЮЛ;
                            kpp = ((ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).КПП;
                            nnp = ((ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).НаимОрг;
                        }
                    }

                    // Page setup is reapplied on every flush: landscape, page size from Params and
                    // 19-unit margins on all sides.
                    PdfSection.PageOrientation = PageOrientation.Landscape;
                    PdfSection.PageSize = new PageSize(Params.PageWidth, Params.PageHeight);
                    var margins = new Margins(19, 19, 19, 19);
                    PdfSection.PageMargins = margins;

                    // Numbering starts at 1 and also appears on the first page, printed bottom
                    // right as "Стр." followed by the page number, nudged up by OffsetY of -6.
                    var pnG = PdfSection.PageNumbering;
                    pnG.First = 1;
                    pnG.SkipFirst = false;
                    pnG.Style = Params.LessTextStyle;
                    pnG.Alignment.Horizontal = Alignment.Right;
                    pnG.Alignment.Vertical = Alignment.Bottom;
                    pnG.OffsetY = -6;
                    pnG.Template = "Стр. [Page #]";

                    AddText(PdfSection, new[] { 
                      "Приложение № 4 к постановлению Правительства Российской Федерации от 26 декабря 2011 г. № 1137\n" +
                      "(в редакции постановления Правительства Российской Федерации от 30 июля 2014 г. № 735)" },
                      Params.LessTextStyle, TextAlignment.Right);

                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    AddText(PdfSection, new[] { "Книга покупок" }, Params.LessTitleTextStyle, TextAlignment.Center);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    AddText(PdfSection, "Покупатель: " + nnp, Params.NormalTextStyle);
                    AddText(PdfSection, "Идентификационный номер и код причины постановки на учет налогоплательщика-покупателя: " + innpStr + "/" + kpp, Params.NormalTextStyle);
                    AddText(PdfSection, "Покупка за период: c " + procDateFrom + " по " + procDateTo, Params.NormalTextStyle);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);

                    // Draws all rows buffered since the previous flush, with the font size forced
                    // to 8.
                    AddTableSection8(ref PdfSection, Params.TableParams, _dataListTable, 8);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    // The signature lines are plain text lines whose alignment depends on the tab
                    // characters and spaces inside them.
                    AddText(PdfSection, "Руководитель организации или иное уполномоченное лицо            \t\t    ______________      ____________________________________________________________", Params.NormalTextStyle);
                    AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)", Params.NormalTextStyle);

                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    AddText(PdfSection, "Индивидуальный предприниматель\t\t\t\t\t    ______________      ____________________________________________________________", Params.NormalTextStyle);
                    AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)", Params.NormalTextStyle);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    AddText(PdfSection, "Реквизиты свидетельства о государственной регистрации индивидуального предпринимателя     ______________________________________________________________________", Params.NormalTextStyle);

                    // Clearing is possible because AddTableSection8 has already copied every value
                    // into cell text; the next batch starts with an empty table.
                    _dataListTable.Clear();
                }

                // Progress runs for every record with weight 15, whether or not this call flushed,
                // and also for the null-record call made when there are no records.
                PdfSection = Progress(PdfSection, _coefLimitPagesNewPrint);
                return true;
            }
            catch (Exception e)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8", e));
            }
        }

        /// <summary>
        /// Draws page 1 of the section 8 form for one record. The page is repeated docCount times,
        /// the longer of the payment-document and acceptance-date lists and at least 1; copy u
        /// shows the u-th payment document and u-th date, while the invoice fields are printed
        /// again with the repeat flag set. Each page reports progress with weight 0. Errors are
        /// rewrapped with a page-1 message.
        /// </summary>
        private bool ProcSection(Файл nds, ФайлДокументКнигаПокупКнПокСтр page, string признСвед8, string номКорр, string сумНДСВсКПк, bool firstPage)
        {
            try
            {
                // A null record, used when the document has no records, still yields one page 1
                // with empty fields.
                var docСount = 1;
                if (page != null)
                {
                    var docPCount = 0;
                    if (page.ДокПдтвУпл != null)
                        docPCount = page.ДокПдтвУпл.Count();
                    var dCount = 0;
                    if (page.ДатаУчТов != null)
                        dCount = page.ДатаУчТов.Count();

                    docСount = docPCount >= dCount ? docPCount : dCount;
                    // A record with neither payment documents nor dates still needs one page.
                    if (docСount == 0) docСount = 1;
                }

                // Страница 1
                for (var u = 0; u < docСount; u++)
                {

                    // Every copy is a new page sized from Params with the form's own barcode image
                    // s8p0_506 at 20,18.
                    var page1 = PdfSection.AddPage();
                    page1.Height = Params.PageHeight;
                    page1.Width = Params.PageWidth;
                    page1.AddCanvas(0, 0).Pen = Params.LinePen;
                    AddBarcodeWithBlackSquares(page1, Params.Images["s8p0_506"], 20, 18);

                    //ИНН
                    AddText(page1, 229, 23, "ИНН", Params.NormalTextStyle);
                    var strData = string.Empty;
                    var KPP = string.Empty;
                    // The taxpayer ИНН and КПП are repeated in the header of every page;
                    // individuals have no КПП, so that box row stays empty.
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПФЛ)
                        {
                            strData = ((ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item).ИННФЛ;
                        }
                        else
                        if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПЮЛ)
                        {
                            strData = ((ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).ИННЮЛ;
                            KPP = ((ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).КПП;
                        }
                    }
                    AddFormTable(ref page1, Params.TableParams, 265, 18, 12, strData);

                    //КПП
                    AddText(page1, 229, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 265, 48, 9, KPP);

                    //Стр
                    //Номер страницы заполняется с соответствии с порядковой нумерацией листов документа в цифровом формате
                    AddText(page1, 440, 53, "Стр.", Params.NormalTextStyle);
                    // Params.PageNumber is only read here and printed zero-padded to three digits,
                    // so 7 becomes "007".
                    AddFormTable(ref page1, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));

                    AddText(page1, 671, 107, "Индекс 0000080", Params.BoldTextStyle);

                    AddText(page1, 0, 136, new[] { "Раздел 8. Сведения из книги покупок об операциях, отражаемых за истекший налоговый период" }, Params.LessTitleTextStyle, TextAlignment.Center);
                    AddText(page1, 725, 135, "1", Params.BoldTextStyle6);

                    AddText(page1, 129, 165, "Показатели", Params.ItalicTextStyle);
                    AddText(page1, 159, 185, "1", Params.ItalicTextStyle);
                    AddText(page1, 302, 165, "Код строки", Params.ItalicTextStyle);
                    AddText(page1, 328, 185, "2", Params.ItalicTextStyle);
                    AddText(page1, 509, 165, "Значения показателей", Params.ItalicTextStyle);
                    AddText(page1, 564, 185, "3", Params.ItalicTextStyle);

                    AddText(page1, 19, 208, new[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
                    AddText(page1, 321, 216, "001", Params.NormalTextStyle);
                    AddText(page1, 73, 222, "2", Params.LessTextStyle6);
                    // The flag is false only on the first copy of the first record, so field 001
                    // is filled exactly once; firstPage is cleared right after so later copies of
                    // the same record pass true.
                    AddFormTable(ref page1, Params.TableParams, 358, 207, 1, признСвед8, !firstPage);
                    firstPage = false;

                    AddText(page1, 19, 253, new[] { "Порядковый номер" }, Params.NormalTextStyle);
                    AddText(page1, 321, 253, "005", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 246, 12, Helper.GetPropValue<string>(page, "НомерПор"));

                    AddText(page1, 19, 287, new[] { "Код вида операции" }, Params.NormalTextStyle);
                    AddText(page1, 321, 287, "010", Params.NormalTextStyle);
                    var strCode = string.Empty;
                    if (page != null)
                    {
                        if (page.КодВидОпер != null)
                        {
                            // Operation codes are joined with a trailing space, e.g. "01 02 ",
                            // into 20 boxes.
                            for (var k = 0; k < page.КодВидОпер.Length; k++)
                            {
                                strCode = strCode + page.КодВидОпер[k] + " ";
                            }
                        }
                    }

                    // The u > 0 flag is true on every copy after the first, so the invoice fields
                    // below are marked as repeats from copy 1 on.
                    AddFormTable(ref page1, Params.TableParams, 358, 280, 20, strCode, (u > 0));

                    AddText(page1, 19, 321, new[] { "Номер счета-фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page1, 321, 321, "020", Params.NormalTextStyle);

                    // The invoice number fills the 22 boxes of its row and any remainder goes to
                    // the 40-box row below; a 30-character number puts 22 characters above and 8
                    // below.
                    var nomer = Helper.GetPropValue<string>(page, "НомСчФПрод");
                    nomer = nomer ?? string.Empty;
                    AddFormTable(ref page1, Params.TableParams, 358, 314, 22, nomer.Length > 22 ? nomer.Substring(0, 22) : nomer, (u > 0));

                    var NomSchFac1 = nomer.Length > 22 ? nomer.Substring(22) : string.Empty;
                    AddFormTable(ref page1, Params.TableParams, 16, 349, 40, NomSchFac1, (u > 0), 5f);

                    // Dates are split at '.' into day, month and year boxes of 2, 2 and 4 cells; a
                    // value like dd.mm.yyyy fills all three, while missing parts leave empty
                    // boxes.
                    var DataSchFac1 = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null
                        ? new string[0]
                        : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');

                    AddText(page1, 19, 488, "Дата счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(page1, 321, 488, "030", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 482, 2, DataSchFac1.Any() ? DataSchFac1[0] ?? string.Empty : string.Empty, (u > 0));
                    AddText(page1, 404, 486, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 482, 2, DataSchFac1.Count() > 1 ? DataSchFac1[1] ?? string.Empty : string.Empty, (u > 0));
                    AddText(page1, 461, 486, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 482, 4, DataSchFac1.Count() > 2 ? DataSchFac1[2] ?? string.Empty : string.Empty, (u > 0));

                    AddText(page1, 19, 521, new[] { "Номер исправления счета-фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page1, 321, 521, "040", Params.NormalTextStyle);
                    // Correction number of the seller's invoice, three boxes, marked as a repeat
                    // on later copies like the other invoice fields.
                    AddFormTable(ref page1, Params.TableParams, 358, 515, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), (u > 0));

                    var DataSchFac2 = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null
                        ? new string[0]
                        : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');
                    AddText(page1, 19, 554, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(page1, 321, 554, "050", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 548, 2, DataSchFac2.Any() ? DataSchFac2[0] ?? string.Empty : string.Empty, (u > 0));
                    AddText(page1, 404, 552, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 548, 2, DataSchFac2.Count() > 1 ? DataSchFac2[1] ?? string.Empty : string.Empty, (u > 0));
                    AddText(page1, 461, 552, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 548, 4, DataSchFac2.Count() > 2 ? DataSchFac2[2] ?? string.Empty : string.Empty, (u > 0));

                    AddText(page1, 19, 586, new[] { "Номер корректировочного счета-фактуры", "продавца" }, Params.NormalTextStyle);
                    AddText(page1, 321, 593, "060", Params.NormalTextStyle);

                    // The corrective invoice number is cut at 172 characters rather than 22: the
                    // first 172 go to the row at 358,577 and any remainder to the 40-box row at
                    // 16,618.
                    var nomerKSchFac = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                    AddFormTable(ref page1, Params.TableParams, 358, 577, 22, nomerKSchFac.Length > 172 ? nomerKSchFac.Substring(0, 172) : nomerKSchFac, (u > 0), 1.5f);

                    var NomSchFac2 = nomerKSchFac.Length > 172 ? nomerKSchFac.Substring(172) : string.Empty;
                    AddFormTable(ref page1, Params.TableParams, 16, 618, 40, NomSchFac2, (u > 0), 2.5f);

                    var DataKSchFac1 = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null
                        ? new string[0]
                        : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');

                    AddText(page1, 19, 694, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(page1, 321, 694, "070", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 687, 2, DataKSchFac1.Any() ? DataKSchFac1[0] ?? string.Empty : string.Empty, (u > 0));
                    AddText(page1, 404, 691, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 687, 2, DataKSchFac1.Count() > 1 ? DataKSchFac1[1] ?? string.Empty : string.Empty, (u > 0));
                    AddText(page1, 461, 691, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 687, 4, DataKSchFac1.Count() > 2 ? DataKSchFac1[2] ?? string.Empty : string.Empty, (u > 0));

                    AddText(page1, 19, 723, new[] { "Номер исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page1, 321, 730, "080", Params.NormalTextStyle);
                    // Correction number of the corrective invoice, three boxes, with the same
                    // repeat flag.
                    AddFormTable(ref page1, Params.TableParams, 358, 721, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), (u > 0));

                    var DataKSchFac2 = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null
                        ? new string[0]
                        : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');
                    AddText(page1, 19, 761, new[] { "Дата исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page1, 321, 768, "090", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 760, 2, DataKSchFac2.Any() ? DataKSchFac2[0] ?? string.Empty : string.Empty, (u > 0));
                    AddText(page1, 404, 764, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 760, 2, DataKSchFac2.Count() > 1 ? DataKSchFac2[1] ?? string.Empty : string.Empty, (u > 0));
                    AddText(page1, 461, 764, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 760, 4, DataKSchFac2.Count() > 2 ? DataKSchFac2[2] ?? string.Empty : string.Empty, (u > 0));

                    AddText(page1, 19, 800, new[] { "Номер документа, подтверждающего уплату", "налога" }, Params.NormalTextStyle);
                    AddText(page1, 58, 813, "3", Params.LessTextStyle6);
                    AddText(page1, 321, 807, "100", Params.NormalTextStyle);

                    // Copy u shows payment document u; when the record has fewer documents than
                    // copies, the number and date are empty and the flag is driven by emptiness
                    // instead of u. With 3 documents and 1 date, copies 0 to 2 show documents 0 to
                    // 2 and only copy 0 shows a date.
                    var strNomDocUpl = page != null && page.ДокПдтвУпл != null && page.ДокПдтвУпл.Count() > u
                        ? (Helper.GetPropValue<string>(page.ДокПдтвУпл[u], "НомДокПдтвУпл") ?? string.Empty)
                        : string.Empty;
                    var strDateDocUpl = page != null && page.ДокПдтвУпл != null && page.ДокПдтвУпл.Count() > u
                        ? Helper.GetPropValue<string>(page.ДокПдтвУпл[u], "ДатаДокПдтвУпл")
                        : string.Empty;

                    // Long payment document numbers are split at 172 characters between the upper
                    // row and the 40-box row below, as for the corrective invoice number.
                    AddFormTable(ref page1, Params.TableParams, 358, 791, 22, strNomDocUpl.Length > 172 ? strNomDocUpl.Substring(0, 172) : strNomDocUpl, string.IsNullOrEmpty(strNomDocUpl), 1.5f);
                    AddFormTable(ref page1, Params.TableParams, 16, 834, 40, strNomDocUpl.Length > 172 ? strNomDocUpl.Substring(172) : string.Empty, string.IsNullOrEmpty(strNomDocUpl), 2.5f);

                    // A null date gives no parts, so all three date boxes stay empty and are
                    // flagged.
                    var strValueDocUpl = strDateDocUpl == null
                        ? new string[0]
                        : strDateDocUpl.Split('.');

                    AddText(page1, 19, 909, new[] { "Дата документа, подтверждающего уплату налога" }, Params.NormalTextStyle);
                    AddText(page1, 302, 908, "3", Params.LessTextStyle6);
                    AddText(page1, 321, 909, "110", Params.NormalTextStyle);

                    AddFormTable(ref page1, Params.TableParams, 358, 902, 2, strValueDocUpl.Any() ? strValueDocUpl[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(strDateDocUpl));
                    AddText(page1, 404, 906, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 902, 2, strValueDocUpl.Count() > 1 ? strValueDocUpl[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(strDateDocUpl));
                    AddText(page1, 461, 906, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 902, 4, strValueDocUpl.Count() > 2 ? strValueDocUpl[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(strDateDocUpl));

                    // Copy u shows acceptance date u, or nothing once the dates run out.
                    var strDateUch = page != null && page.ДатаУчТов != null && page.ДатаУчТов.Count() > u
                        ? page.ДатаУчТов[u]
                        : string.Empty;
                    var strDateUchTov2 = strDateUch == null
                        ? new string[0]
                        : strDateUch.Split('.');
                    AddText(page1, 19, 938, new[] { "Дата принятия на учет товаров (работ, услуг),", "имущественных прав" }, Params.NormalTextStyle);
                    AddText(page1, 140, 951, "3", Params.LessTextStyle6);
                    AddText(page1, 321, 945, "120", Params.NormalTextStyle);

                    AddFormTable(ref page1, Params.TableParams, 358, 936, 2, strDateUchTov2.Any() ? strDateUchTov2[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(strDateUch));
                    AddText(page1, 404, 940, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 936, 2, strDateUchTov2.Count() > 1 ? strDateUchTov2[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(strDateUch));
                    AddText(page1, 461, 940, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 936, 4, strDateUchTov2.Count() > 2 ? strDateUchTov2[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(strDateUch));

                    // Footnote markers 1 to 3 printed beside the field labels refer to these notes
                    // at the foot of the page.
                    AddText(page1, 58, 993, "1", Params.LessTextStyle6);
                    AddText(page1, 65, 995, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
                    AddText(page1, 58, 1007, "2", Params.LessTextStyle6);
                    AddText(page1, 65, 1009, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
                    AddText(page1, 58, 1021, "3", Params.LessTextStyle6);
                    AddText(page1, 65, 1023, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);

                    // Footer markers are added last, after all fields are placed.
                    AddBlackSquaresAtBottom(page1);

                    // Each page 1 reports progress with weight 0, unlike the weight 15 used per
                    // record in table mode.
                    PdfSection = Progress(PdfSection, 0);
                }

                return true;

            }
            catch (Exception e)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8 страницы 1: ", e));
            }
        }

        /// <summary>
        /// Draws page 2 of the form for one record, repeated max(seller count, ceil(declaration
        /// count / 9)) times. Copy t shows seller t and the next nine declaration numbers; the
        /// intermediary, currency, cost and VAT are shown on copy 0 and flagged as repeats
        /// afterwards, and the book total only on the last copy of the last record. Example: 2
        /// sellers and 12 declarations give 2 copies, the second showing seller 1, declarations 9
        /// to 11 and six empty slots.
        /// </summary>
        private bool ProcSection2(Файл nds, ФайлДокументКнигаПокупКнПокСтр page, string признСвед8, string номКорр, string сумНДСВсКПк, bool lastPage)
        {
            try
            {
                // A null record gives one page 2 with empty fields.
                var budgСount = 1;
                if (page != null)
                {
                    var pCount = 1;
                    if (page.СвПрод != null)
                        pCount = page.СвПрод.Count();
                    if (page.РегНомТД != null)
                        if (((int)Math.Ceiling(page.РегНомТД.Count() / 9.0)) > pCount) pCount = (int)Math.Ceiling(page.РегНомТД.Count() / 9.0);
                    budgСount = pCount;
                }


                // regN is declared outside the page loop so the declaration index carries on from
                // one copy to the next instead of restarting at 0.
                var regN = 0;
                for (var t = 0; t < budgСount; t++)
                {
                    // Страница 2
                    var page2 = PdfSection.AddPage();
                    page2.Height = Params.PageHeight;
                    page2.Width = Params.PageWidth;
                    page2.AddCanvas(0, 0).Pen = Params.LinePen;
                    // Same header layout as page 1 but with the continuation barcode image
                    // s8p1_506.
                    AddBarcodeWithBlackSquares(page2, Params.Images["s8p1_506"], 20, 18);

                    //ИНН
                    AddText(page2, 229, 23, "ИНН", Params.NormalTextStyle);
                    var sINN = string.Empty;
                    var sKPP = string.Empty;
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПФЛ)
                        {
                            sINN = ((ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item).ИННФЛ;
                        }
                        else
                        if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПЮЛ)
                        {
                            sINN = ((ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).ИННЮЛ;
                            sKPP = ((ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).КПП;
                        }
                    }
                    AddFormTable(ref page2, Params.TableParams, 265, 18, 12, sINN);

                    //КПП
                    AddText(page2, 229, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page2, Params.TableParams, 265, 48, 9, sKPP);

                    //Стр
                    //Номер страницы заполняется с соответствии с порядковой нумерацией листов документа в цифровом формате
                    AddText(page2, 440, 53, "Стр.", Params.NormalTextStyle);
                    // Page number printed zero-padded to three digits, as on page 1.
                    AddFormTable(ref page2, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));

                    AddText(page2, 546, 95, "Продолжение раздела 8 декларации", Params.NormalTextStyle10);

                    AddText(page2, 129, 141, "Показатели", Params.ItalicTextStyle);
                    AddText(page2, 159, 164, "1", Params.ItalicTextStyle);
                    AddText(page2, 302, 141, "Код строки", Params.ItalicTextStyle);
                    AddText(page2, 328, 164, "2", Params.ItalicTextStyle);
                    AddText(page2, 509, 141, "Значения показателей", Params.ItalicTextStyle);
                    AddText(page2, 564, 164, "3", Params.ItalicTextStyle);

                    AddText(page2, 19, 198, new[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);
                    AddText(page2, 322, 197, "130", Params.NormalTextStyle);
                    AddText(page2, 137, 197, "1", Params.LessTextStyle6);
                    var INN = string.Empty;
                    var KPP = string.Empty;
                    // Copy t shows seller t; copies beyond the seller list (needed only for extra
                    // declarations) get empty, flagged ИНН and КПП.
                    if (page != null && page.СвПрод != null && page.СвПрод.Count() > t)
                    {
                        if (page.СвПрод[t].Item is СвУчСдТипСведИП)
                        {
                            INN = ((СвУчСдТипСведИП)page.СвПрод[t].Item).ИННФЛ;
                        }
                        else
                        if (page.СвПрод[t].Item is СвУчСдТипСведЮЛ)
                        {
                            INN = ((СвУчСдТипСведЮЛ)page.СвПрод[t].Item).ИННЮЛ;
                            KPP = ((СвУчСдТипСведЮЛ)page.СвПрод[t].Item).КПП;
                        }
                    }
                    AddFormTable(ref page2, Params.TableParams, 358, 191, 12, INN, string.IsNullOrEmpty(INN));
                    AddText(page2, 591, 192, "/", Params.BigTextStyle16);
                    AddFormTable(ref page2, Params.TableParams, 604, 191, 9, KPP, string.IsNullOrEmpty(KPP));

                    AddText(page2, 19, 262, new[] { "ИНН / КПП посредника (комиссионера, агента,", "экспедитора, застройщика)" }, Params.NormalTextStyle);
                    AddText(page2, 322, 266, "140", Params.NormalTextStyle);
                    var INNP = string.Empty;
                    var KPPP = string.Empty;
                    if (page != null && page.СвПос != null)
                    {
                        // The intermediary appears only on the first copy; later copies get empty,
                        // flagged boxes.
                        if (t == 0)
                        {
                            if (page.СвПос.Item is СвУчСдТипСведИП)
                            {
                                INNP = ((СвУчСдТипСведИП)page.СвПос.Item).ИННФЛ;
                            }
                            else
                            if (page.СвПос.Item is СвУчСдТипСведЮЛ)
                            {
                                INNP = ((СвУчСдТипСведЮЛ)page.СвПос.Item).ИННЮЛ;
                                KPPP = ((СвУчСдТипСведЮЛ)page.СвПос.Item).КПП;
                            }
                        }
                    }
                    AddFormTable(ref page2, Params.TableParams, 358, 260, 12, INNP, string.IsNullOrEmpty(INNP));
                    AddText(page2, 591, 261, "/", Params.BigTextStyle16);
                    AddFormTable(ref page2, Params.TableParams, 604, 260, 9, KPPP, string.IsNullOrEmpty(KPPP));

                    var posY = 325;
                    var rN = page != null ? page.РегНомТД : null;
                    // Fills slots until regN reaches 9 per page so far, each slot using 50
                    // vertical units (20 to the boxes, 30 to the next label). Starting at 325,
                    // nine slots end at 775, so fields 160, 170, 180 and 190 land at 795, 835, 895
                    // and 955.
                    while (regN < (t + 1) * 9)
                    {
                        AddText(page2, 19, posY, new[] { "Регистрационный номер таможенной декларации" }, Params.NormalTextStyle);
                        AddText(page2, 322, posY, "150", Params.NormalTextStyle);

                        posY += 20;
                        // Slots beyond the record's declarations are drawn with empty boxes so
                        // every page shows nine.
                        AddFormTable(ref page2, Params.TableParams, 19, posY, 27, rN != null && rN.Count() > regN ? rN[regN] : string.Empty);
                        posY += 30;
                        regN++;
                    }

                    posY += 20;
                    AddText(page2, 19, posY, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                    AddText(page2, 322, posY, "160", Params.NormalTextStyle);
                    // Currency code, filled on the first copy and flagged as a repeat on the rest.
                    AddFormTable(ref page2, Params.TableParams, 358, posY - 6, 3, Helper.GetPropValue<string>(page, "ОКВ"), (t > 0));

                    posY += 40;
                    AddText(page2, 19, posY, new[] { "Стоимость покупок по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре", "(включая налог), в валюте счета-фактуры" }, Params.NormalTextStyle);
                    AddText(page2, 322, posY, "170", Params.NormalTextStyle);
                    // Amounts are split at '.' into rubles (17 boxes) and kopecks (2 boxes), so
                    // "1500.50" becomes "1500" and "50"; an amount without a point fills only the
                    // ruble boxes. The ?? fallback makes the string non-null.
                    var strBuing = page != null
                        ? Helper.GetPropValue<string>(page, "СтоимПокупВ") ?? string.Empty
                        : string.Empty;
                    var arrBuing = strBuing == null
                        ? new string[0]
                        : strBuing.Split('.');
                    AddFormTable(ref page2, Params.TableParams, 358, posY - 6, 17, arrBuing.Any() ? arrBuing[0] : string.Empty, (t > 0));
                    AddText(page2, 687, posY, ".", Params.TitleTextStyle);
                    AddFormTable(ref page2, Params.TableParams, 698, posY - 6, 2, arrBuing.Count() > 1 ? arrBuing[1] : string.Empty, (t > 0));

                    posY += 60;
                    AddText(page2, 19, posY, new[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре,", "принимаемая к вычету, в рублях и копейках" }, Params.NormalTextStyle);
                    AddText(page2, 322, posY, "180", Params.NormalTextStyle);
                    // Deductible VAT is split into rubles and kopecks the same way and likewise
                    // filled only on the first copy.
                    var strDSumRatch = page != null
                        ? Helper.GetPropValue<string>(page, "СумНДСВыч") ?? string.Empty
                        : string.Empty;
                    var arrDSumRatch = strDSumRatch == null
                        ? new string[0]
                        : strDSumRatch.Split('.');
                    AddFormTable(ref page2, Params.TableParams, 358, posY - 6, 17, arrDSumRatch.Any() ? arrDSumRatch[0] : string.Empty, (t > 0));
                    AddText(page2, 687, posY, ".", Params.TitleTextStyle);
                    AddFormTable(ref page2, Params.TableParams, 698, posY - 6, 2, arrDSumRatch.Count() > 1 ? arrDSumRatch[1] : string.Empty, (t > 0));

                    posY += 60;
                    AddText(page2, 19, posY, new[] { "Сумма налога всего по книге покупок в рублях и", "копейках" }, Params.NormalTextStyle);
                    AddText(page2, 69, posY + 14, "2", Params.LessTextStyle6);
                    AddText(page2, 322, posY, "190", Params.NormalTextStyle);
                    // The book total is the document-level СумНДСВсКПк read in MakePdf, the same
                    // for every record.
                    var strSumAll = сумНДСВсКПк ?? string.Empty;
                    var arrSumAll = strSumAll == null
                        ? new string[0]
                        : strSumAll.Split('.');
                    // The non-short-circuit & evaluates both sides; the flag is false, so the
                    // total is filled, only on the last copy of the record passed as lastPage.
                    AddFormTable(ref page2, Params.TableParams, 358, posY - 6, 17, arrSumAll.Any() ? arrSumAll[0] : string.Empty, !(t == budgСount - 1 & lastPage));
                    AddText(page2, 687, posY, ".", Params.TitleTextStyle);
                    AddFormTable(ref page2, Params.TableParams, 698, posY - 6, 2, arrSumAll.Count() > 1 ? arrSumAll[1] : string.Empty, !(t == budgСount - 1 & lastPage));

                    // Footnote 2 explains that field 190 is given only on the last page, matching
                    // the flag above.
                    AddText(page2, 58, 1010, "1", Params.LessTextStyle6);
                    AddText(page2, 65, 1012, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);
                    AddText(page2, 58, 1024, "2", Params.LessTextStyle6);
                    AddText(page2, 65, 1026, "Указывается на последней странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    // Footer markers are added last, after all fields are placed.
                    AddBlackSquaresAtBottom(page2);

                    // Each page 2 reports progress with weight 0, the same as page 1.
                    PdfSection = Progress(PdfSection, 0);
                }

                return true;
            }
            catch (Exception e)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8 страницы 2: ", e));
            }
        }
    }
}
