/*
 * Turns the sales-ledger records of a return's XML into PDF in one of two layouts, using two
 * passes over one stream. CountPages walks every КнПродСтр element, adds the expected page count
 * to Params.TotalPages and rewinds the stream; MakePdf then walks the same elements and renders
 * them. In the form layout each record gets one page per buyer (ProcSection) and one per payment
 * document (ProcSection2), followed by a totals page (ProcSection3) built from attributes read
 * before the records. In the ledger layout ProcSectionNew buffers one row per record and draws a
 * landscape table through AddTableSection9 whenever a batch fills, and once more at the end.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Table;
using NDS_1;
using NDS_9;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using XmlToPdf;
using XmlToPdf.Helpers;
using Margins = Infragistics.Documents.Reports.Report.Margins;
using Pen = Infragistics.Documents.Reports.Graphics.Pen;
using TextAlignment = Infragistics.Documents.Reports.Report.TextAlignment;


namespace XmlToPdf.Section
{
    /// <summary>
    /// Instances keep state between calls: MakePdf must follow CountPages on the same stream, and
    /// the ledger buffer carries over from one ProcSectionNew call to the next until a flush
    /// empties it.
    /// </summary>
    public class Section9_504 : SectionBase
    {

        /// <summary>
        /// Multiplier for ledger batches. A flush happens once pageBatch reaches
        /// Params.PdfLimitPages times this value minus one; a limit of 10 gives 10 * 15 - 1 = 149.
        /// The same value is passed to Progress after every ledger record, while form pages pass 0.
        /// </summary>
        private int                             _coefLimitPagesNewPrint = 15;
        /// <summary>
        /// Rows waiting to be drawn in the ledger layout, one list of 20 strings per record in
        /// table column order. ProcSectionNew fills it and clears it after each flush, so a row is
        /// drawn in only one batch.
        /// </summary>
        private List<List<string>>              _dataListTable          = new List<List<string>>();

        /// <summary>
        /// Only forwards to the base class. The stream must be seekable, because CountPages rewinds
        /// it so that MakePdf can read it again.
        /// </summary>
        public Section9_504(Stream          inputStream
                            , GlobalParams  globalParams
                            , Func<ISection, int, ISection> progress
                            , ISection      section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Selects the layout used by MakePdf. CountPages reads Params.isNewVisNds instead, so the
        /// counted total matches the rendered pages only when the two flags agree.
        /// </summary>
        public void                             setIsNewVisNds(bool a){ isNewVisNds = a; }
        private bool                            isNewVisNds             = false;
        /// <summary>
        /// Shares a counter owned by the caller; this class only reads its Value. When it is null,
        /// the ledger table is drawn only on the final call with a null record, because &amp;&amp;
        /// binds tighter than || in the flush test.
        /// </summary>
        public void                             setPageBatch(Wrapper<int> a){ pageBatch = a; }
        private Wrapper<int>                    pageBatch               = null;

        /// <summary>
        /// Builds the ledger table on section. It is an outer table whose repeating header holds a
        /// nested table with two rows (column titles, then column numbers), followed by one outer
        /// row per entry of data. Header and body share the same 20 column widths, so every data
        /// row must give its values in the column order ProcSectionNew uses. A nonzero fSize
        /// overrides the font size from Params.TableParams. The header uses bold Courier New at
        /// that size and the body uses regular Courier New.
        /// </summary>
        private void                            AddTableSection9(ref ISection section, TableParams tableParams, List<List<string>> data = null, int fSize = 0)
        {
            // One cell pattern is applied to every header and data cell, so borders and cell
            // alignment all come from tableParams.
            Paddings paddingTable = new Paddings(1.0f, 0.0f);
            TableCellPattern cellPattern = new TableCellPattern
            {
                Alignment = tableParams.CellAlignment,
                Borders = tableParams.TableBorders,
                Paddings = paddingTable
            };
            // The outer table sizes itself automatically. Data rows are added straight to it,
            // while its single header cell holds the nested title table.
            var tbl2 = section.AddTable();
            tbl2.Width = AutoWidth.Instance;
            tbl2.Height = AutoHeight.Instance;

            var hdr2 = tbl2.Header;
            hdr2.Height = AutoHeight.Instance;
            // Repeats the header, with both titles and numbers, at the top of every page the table
            // flows onto.
            hdr2.Repeat = true;

            // Font size defaults to the table style from Params and is replaced by fSize only when
            // fSize is nonzero; ProcSectionNew passes 8.
            double textSize = Params.TableParams.TextStyle.Font.Size;
            if (fSize != 0) textSize = fSize;

            // The titles live in a nested table inside the one header cell, so their cells can
            // have their own widths and nested group headings.
            var tbl1 = hdr2.AddCell().AddTable();
            tbl1.Width = AutoWidth.Instance;
            tbl1.Height = AutoHeight.Instance;

            #region шапка таблицы

            // The eight single-column headings fill columns 0 to 7. Column 6 holds the buyer name,
            // for which ProcSectionNew always supplies an empty string.
            List<string> headers = new List<string>();
            headers.Add("№ п/п");
            headers.Add("Код вида операции");
            headers.Add("Номер и дата счета-фактуры продавца");
            headers.Add("Номер и дата исправления счета-фактуры продавца");
            headers.Add("Номер и дата корректировочного счета-фактуры продавца");
            headers.Add("Номер и дата исправления корректировочного счета-фактуры продавца");
            headers.Add("Наименование покупателя");
            headers.Add("ИНН/КПП покупателя");
            // Splits the usable length, page height minus the top and bottom margins, into 20
            // units. Columns 0 and 1 get half a unit, column 19 gets two units and every other
            // column gets one, which adds back up to exactly 20 units. For a usable length of 1000
            // the unit is 50, so the widths are 25, 25, seventeen widths of 50, and 100, totalling
            // 1000.
            List<float> colWidth = new List<float>();
            int count = 20;
            for (int i = 0; i < count; i++)
            {
                if (i == 0 || i == 1) colWidth.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / count / 2);
                else if (i == count-1) colWidth.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / count * 2);
                else colWidth.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / count);
            }
            // The bold font is shared by every header cell, including the number row.
            Font font = new Font("Courier New", (float)textSize);
            font.Bold = true;
            var rowsTableHeader = tbl1.AddRow();
            rowsTableHeader.Height = AutoHeight.Instance;
            int idx = 0;
            for (int i = 0; i < headers.Count; i++)
            {
                var cellHeader = rowsTableHeader.AddCell();
                cellHeader.Width = new FixedWidth(colWidth[i]);
                cellPattern.Apply(cellHeader);
                var textHeader = cellHeader.AddText();
                textHeader.Alignment = Params.TableParams.TextAlignment;
                textHeader.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
                textHeader.AddContent(headers[i]);
            }
            // From here idx walks columns 8 to 19. A grouped cell takes the sum of the widths of
            // the columns it spans, so each group heading lines up with its sub-cells and with the
            // number row.
            idx = headers.Count;
            // Intermediary group: a two-row sub-table whose title spans columns 8 and 9, with the
            // name (8) and INN/KPP (9) sub-columns underneath. The newlines add blank lines around
            // the title to pad its height.
            var cellHeader1 = rowsTableHeader.AddCell();
            cellHeader1.Width = new FixedWidth(colWidth[idx] + colWidth[idx+1]);
            var tblHeader = cellHeader1.AddTable();
            tblHeader.Height = tbl1.Height;
            tblHeader.Width = AutoWidth.Instance;
            var cell1 = tblHeader.AddRow().AddCell();
            cellPattern.Apply(cell1);
            var textHeader1 = cell1.AddText();
            textHeader1.Alignment = Params.TableParams.TextAlignment;
            textHeader1.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader1.AddContent("\n\n\nСведения о посреднике (комиссионере, агенте)\n\n\n");
            cell1.Width = new FixedWidth(colWidth[idx] + colWidth[idx + 1]);
            var rowsTableHeaderPos = tblHeader.AddRow();
            cell1 = rowsTableHeaderPos.AddCell();
            cellPattern.Apply(cell1);
            var textHeaderPos1 = cell1.AddText();
            textHeaderPos1.Alignment = Params.TableParams.TextAlignment;
            textHeaderPos1.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeaderPos1.AddContent("наименование посредника");
            cell1.Width = new FixedWidth(colWidth[idx]);
            idx++;
            cell1 = rowsTableHeaderPos.AddCell();
            cellPattern.Apply(cell1);
            var textHeaderPos2 = cell1.AddText();
            textHeaderPos2.Alignment = Params.TableParams.TextAlignment;
            textHeaderPos2.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeaderPos2.AddContent("ИНН/КПП посредника");
            cell1.Width = new FixedWidth(colWidth[idx]);
            idx++;

            // Columns 10 (payment document) and 11 (currency name and code) are single cells in
            // the title row.
            cellHeader1 = rowsTableHeader.AddCell();
            cellPattern.Apply(cellHeader1);
            var textHeader2 = cellHeader1.AddText();
            textHeader2.Alignment = Params.TableParams.TextAlignment;
            textHeader2.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader2.AddContent("Номер и дата документа, подтверждающего оплату");
            cellHeader1.Width = new FixedWidth(colWidth[idx]);
            idx++;

            cellHeader1 = rowsTableHeader.AddCell();
            cellPattern.Apply(cellHeader1);
            var textHeader3 = cellHeader1.AddText();
            textHeader3.Alignment = Params.TableParams.TextAlignment;
            textHeader3.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader3.AddContent("Наименование и код валюты");
            cellHeader1.Width = new FixedWidth(colWidth[idx]);
            idx++;

            // Amounts group: a nested table whose first row holds three spanning titles. Sales
            // value including VAT covers columns 12–13, taxable value without VAT covers 14–16,
            // and the VAT amount covers 17–18. The second row, built further down, holds the seven
            // per-column captions.
            cellHeader1 = rowsTableHeader.AddCell();
            var tblHeader1 = cellHeader1.AddTable();
            tblHeader1.Height = tbl1.Height;
            var rowsTableHeader1 = tblHeader1.AddRow();
            var cell2 = rowsTableHeader1.AddCell();
            cellPattern.Apply(cell2);
            var textHeader12 = cell2.AddText();
            textHeader12.Alignment = Params.TableParams.TextAlignment;
            textHeader12.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader12.AddContent("Стоимость продаж по счету-фактуре разница стоимости по корректировочному счету-фактуре (включая НДС) в валюте счета фактуры");
            cell2.Width = new FixedWidth(colWidth[idx] + colWidth[idx+1]);
            idx += 2;
            cell2 = rowsTableHeader1.AddCell();
            cellPattern.Apply(cell2);
            var textHeader21 = cell2.AddText();
            textHeader21.Alignment = Params.TableParams.TextAlignment;
            textHeader21.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader21.AddContent("Стоимость продаж, облагаемых налогом по счету-фактуре, разница стоимости по коррректировочному счету-фактуре" +
                                    " (без НДС) в рублях и копейках" );
            cell2.Width = new FixedWidth(colWidth[idx] + colWidth[idx + 1]+ colWidth[idx + 2]);
            idx += 3;
            cell2 = rowsTableHeader1.AddCell();
            cellPattern.Apply(cell2);
            var textHeader22 = cell2.AddText();
            textHeader22.Alignment = Params.TableParams.TextAlignment;
            textHeader22.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader22.AddContent("Сумма НДС по счету-фактуре, разница стоимости по корректировочному счету-фактуре в рублях и копейках по ставке");
            cell2.Width = new FixedWidth(colWidth[idx] + colWidth[idx + 1]);
            idx += 2;

            // Column 19, tax-exempt sales, follows the amounts group in the outer title row and
            // takes the double-width last column.
            cellHeader1 = rowsTableHeader.AddCell();
            cellPattern.Apply(cellHeader1);
            var textHeader4 = cellHeader1.AddText();
            textHeader4.Alignment = Params.TableParams.TextAlignment;
            textHeader4.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader4.AddContent("Стоимость продаж, освобождаемых от налога, по счету-фактуре, разница стоимости по корректировочному счету-фактуре в рублях и копейках");
            cellHeader1.Width = new FixedWidth(colWidth[idx]);

            // Resets idx to the first column of the amounts group, 8 headings + 4 = 12, because
            // the caption row starts again at its left edge. The captions then fill columns 12 to
            // 18: invoice currency and rubles, then 18, 10 and 0 percent for the taxable value,
            // then 18 and 10 percent for the VAT amount.
            idx = headers.Count + 4;

            var rowsTableHeader2 = tblHeader1.AddRow();
            var cell3 = rowsTableHeader2.AddCell();
            cellPattern.Apply(cell3);
            var textHeader41 = cell3.AddText();
            textHeader41.Alignment = Params.TableParams.TextAlignment;
            textHeader41.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader41.AddContent("в валюте счета-фактуры");
            cell3.Width = new FixedWidth(colWidth[idx]);
            idx++;

            cell3 = rowsTableHeader2.AddCell();
            cellPattern.Apply(cell3);
            var textHeader42 = cell3.AddText();
            textHeader42.Alignment = Params.TableParams.TextAlignment;
            textHeader42.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader42.AddContent("в рублях и копейках");
            cell3.Width = new FixedWidth(colWidth[idx]);
            idx++;

            cell3 = rowsTableHeader2.AddCell();
            cellPattern.Apply(cell3);
            var textHeader45 = cell3.AddText();
            textHeader45.Alignment = Params.TableParams.TextAlignment;
            textHeader45.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader45.AddContent("18 процентов");
            cell3.Width = new FixedWidth(colWidth[idx]);
            idx++;

            cell3 = rowsTableHeader2.AddCell();
            cellPattern.Apply(cell3);
            var textHeader44 = cell3.AddText();
            textHeader44.Alignment = Params.TableParams.TextAlignment;
            textHeader44.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader44.AddContent("10 процентов");
            cell3.Width = new FixedWidth(colWidth[idx]);
            idx++;

            cell3 = rowsTableHeader2.AddCell();
            cellPattern.Apply(cell3);
            var textHeader43 = cell3.AddText();
            textHeader43.Alignment = Params.TableParams.TextAlignment;
            textHeader43.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader43.AddContent("0 процентов");
            cell3.Width = new FixedWidth(colWidth[idx]);
            idx++;

            cell3 = rowsTableHeader2.AddCell();
            cellPattern.Apply(cell3);
            var textHeader46 = cell3.AddText();
            textHeader46.Alignment = Params.TableParams.TextAlignment;
            textHeader46.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader46.AddContent("18 процентов");
            cell3.Width = new FixedWidth(colWidth[idx]);
            idx++;

            cell3 = rowsTableHeader2.AddCell();
            cellPattern.Apply(cell3);
            var textHeader47 = cell3.AddText();
            textHeader47.Alignment = Params.TableParams.TextAlignment;
            textHeader47.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
            textHeader47.AddContent("10 процентов");
            cell3.Width = new FixedWidth(colWidth[idx]);
            idx++;

            #endregion

            // Number row: positions 1–12 print their own number, 13 and 14 print 13а and 13б, and
            // 15–20 print one less, so i = 16 prints 15 and the last column reads 19.
            rowsTableHeader = tbl1.AddRow();
            rowsTableHeader.Height = AutoHeight.Instance;
            for (int i = 1; i <= count; i++)
            {
                var cellNum = rowsTableHeader.AddCell();
                cellNum.Width = new FixedWidth(colWidth[i-1]);
                cellPattern.Apply(cellNum);
                var textNum = cellNum.AddText();
                textNum.Alignment = tableParams.TextAlignment;
                textNum.Style = new Infragistics.Documents.Reports.Report.Text.Style(font, Brushes.Black);
                if (i <= 12) textNum.AddContent(i.ToString());
                else if (i == 13) textNum.AddContent("13а");
                else if (i == 14) textNum.AddContent("13б");
                else textNum.AddContent((i-1).ToString());
            }

            // Adds one outer row per record, and cell j takes colWidth[j]. The method expects data
            // to be supplied and each row to hold at most 20 values. Blank or whitespace values
            // get a dummy instead of text, which keeps the cell in place and the columns aligned.
            for (int i = 0; i < data.Count; i++)
            {
                var rowsTableIn = tbl2.AddRow();
                rowsTableIn.Height = AutoHeight.Instance;

                for (int j = 0; j < data[i].Count; j++)
                {
                    var cellIn = rowsTableIn.AddCell();
                    cellIn.Width = new FixedWidth(colWidth[j]);
                    cellPattern.Apply(cellIn);
                    if (!string.IsNullOrWhiteSpace(data[i][j]))
                    {
                        var textIn = cellIn.AddText();
                        textIn.Alignment = tableParams.TextAlignment;
                        textIn.Style = new Infragistics.Documents.Reports.Report.Text.Style(new Font("Courier New", (float)textSize), Brushes.Black);
                        textIn.AddContent(data[i][j]);
                    }
                    else
                    {
                        cellIn.AddDummy();
                    }
                }
            }
        }

        /// <summary>
        /// Подсчет страниц раздела 9
        /// </summary>
        public override bool CountPages(NDS_1.Файл nds, ref bool terminate)
        {
            // Adds this section's page count to Params.TotalPages without rendering anything. In
            // the form layout each record needs two pages, plus one for each buyer and each
            // payment document beyond the first; the ledger layout counts one per record. One page
            // is added at the end, for the totals page or for the blank form when there are no
            // records. A record with 3 buyers and 2 payment documents adds 2 + 2 + 1 = 5.
            try
            {
                // Lets XmlSerializer take a КнПродСтр element as the root of a subtree, so records
                // are deserialized one at a time while streaming.
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "КнПродСтр";
                xRoot.IsNullable = true;
                XmlSerializer xSer = Helper.GetSerializer(typeof(ФайлДокументКнигаПродКнПродСтр), xRoot);

                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    while (reader.ReadToFollowing("КнПродСтр"))
                    {
                        // Only the form layout deserializes, because there the buyer and
                        // payment-document counts decide how many pages a record needs.
                        if (!Params.isNewVisNds) {
                            Params.TotalPages += 2;
                            ФайлДокументКнигаПродКнПродСтр page = (ФайлДокументКнигаПродКнПродСтр)xSer.Deserialize(reader.ReadSubtree());
                            int svpoknCount = 0;
                            int pdtvoplCount = 0;
                            if (page != null) {
                                if (page.СвПокуп != null) svpoknCount += page.СвПокуп.Count();
                                // The first buyer and the first payment document are already
                                // covered by the two base pages, so only the extra ones add pages.
                                // A missing list adds none.
                                if (svpoknCount > 0) svpoknCount--;
                                if (page.ДокПдтвОпл != null) pdtvoplCount += page.ДокПдтвОпл.Count();
                                if (pdtvoplCount > 0) pdtvoplCount--;
                            }
                            Params.TotalPages += svpoknCount + pdtvoplCount;
                        } else {
                            Params.TotalPages += 1;
                        }
                    }
                }
                // Accounts for the single page that MakePdf draws after the records: the totals
                // page, or a blank first page when the ledger is empty.
                Params.TotalPages += 1;

                // Rewinds so that MakePdf reads the same stream from the start. XmlReader.Create
                // leaves a passed stream open by default, so seeking after the using block is
                // valid.
                inputStream.Seek(0, SeekOrigin.Begin);

                return true;
            }
            catch (InvalidOperationException ex)
            {
                // XmlSerializer reports a malformed record as InvalidOperationException and the
                // reader raises XmlException. Both become NdsException with code 3 and keep the
                // original message.
                throw new NdsException(3, ex.Message);
            }
            catch (XmlException ex)
            {
                throw new NdsException(3, ex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure is rewrapped by Helper.ProcException with a prefix naming
                // section 9 page counting.
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 9: ", ex));
            }
        }

        /// <summary>
        /// Формирование PDF раздела 9
        /// </summary>
        public override bool MakePdf(NDS_1.Файл nds, ref bool terminate)
        {
            // Renders the section in the chosen layout. The reader is forward-only, so the
            // return-level values are read first: ПризнСвед9 and НомКорр from Документ, then the
            // six ledger totals from КнигаПрод, all before the first КнПродСтр. The terminate flag
            // is checked before reading, before each record and between form pages. When it is
            // set, the method returns false and stops early without an error.
            try
            {
                if (terminate == true)
                    return (false);

                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    XmlRootAttribute xRoot = new XmlRootAttribute
                    {
                        ElementName = "КнПродСтр",
                        IsNullable = true
                    };
                    XmlSerializer xSer = Helper.GetSerializer(typeof(ФайлДокументКнигаПродКнПродСтр), xRoot);

                    reader.ReadToFollowing("Документ");
                    var признСвед9 = reader.GetAttribute("ПризнСвед9");
                    var номКорр = reader.GetAttribute("НомКорр");
                    reader.ReadToFollowing("КнигаПрод");
                    // These totals are passed to every Proc method but only ProcSection3 uses
                    // them; a missing attribute arrives there as null and is drawn as empty cells.
                    var стПродБезНдс0 = reader.GetAttribute("СтПродБезНДС0");
                    var стПродОсвВсКПр = reader.GetAttribute("СтПродОсвВсКПр");
                    var сумНдсвсКПр10 = reader.GetAttribute("СумНДСВсКПр10");
                    var сумНдсвсКПр18 = reader.GetAttribute("СумНДСВсКПр18");
                    var стПродБезНдс10 = reader.GetAttribute("СтПродБезНДС10");
                    var стПродБезНдс18 = reader.GetAttribute("СтПродБезНДС18");

                    ФайлДокументКнигаПродКнПродСтр page = null;
                    // firstPage lets field 001 be filled only on the section's first page.
                    // wasInited records whether any record existed, which decides between the
                    // totals page and a blank form after the loop.
                    bool firstPage = true;
                    bool wasInited = false;
                    while (reader.ReadToFollowing("КнПродСтр"))
                    {
                        wasInited = true;
                        if (terminate == true)
                            return (false);
                        // Each record is deserialized from its own subtree, so only one record is
                        // held at a time. page keeps the last record after the loop ends.
                        page = (ФайлДокументКнигаПродКнПродСтр)xSer.Deserialize(reader.ReadSubtree());
                        // Form layout draws the buyer pages, then the payment-document pages, for
                        // each record, which matches the per-record count in CountPages.
                        if (!isNewVisNds) {
                            ProcSection(nds, page, признСвед9, номКорр, стПродБезНдс0, стПродОсвВсКПр, сумНдсвсКПр10, сумНдсвсКПр18, стПродБезНдс10, стПродБезНдс18, firstPage);

                            if (terminate == true)
                                return (false);
                            ProcSection2(nds, page, признСвед9, номКорр, стПродБезНдс0, стПродОсвВсКПр, сумНдсвсКПр10, сумНдсвсКПр18, стПродБезНдс10, стПродБезНдс18);
                            firstPage = false;
                        } else {
                            // Ledger layout only buffers the record, unless the batch limit is
                            // reached, in which case the buffered rows are drawn at once.
                            ProcSectionNew(nds, page, признСвед9, номКорр, стПродБезНдс0, стПродОсвВсКПр, сумНдсвсКПр10, сумНдсвсКПр18, стПродБезНдс10, стПродБезНдс18);
                        }
                    }
                    if (terminate == true)
                        return (false);
                    // In the form layout, records are followed by a totals page; with no records,
                    // one blank first page is drawn with firstPage set. In the ledger layout, a
                    // final call with a null record draws whatever rows remain, even when none
                    // were buffered.
                    if (!isNewVisNds) {
                        if (wasInited) ProcSection3(nds, page, признСвед9, номКорр, стПродБезНдс0, стПродОсвВсКПр, сумНдсвсКПр10, сумНдсвсКПр18, стПродБезНдс10, стПродБезНдс18);
                        else ProcSection(nds, null, признСвед9, номКорр, стПродБезНдс0, стПродОсвВсКПр, сумНдсвсКПр10, сумНдсвсКПр18, стПродБезНдс10, стПродБезНдс18, true);
                    } else {
                        ProcSectionNew(nds, null, признСвед9, номКорр, стПродБезНдс0, стПродОсвВсКПр, сумНдсвсКПр10, сумНдсвсКПр18, стПродБезНдс10, стПродБезНдс18);
                    }
                }
                return (true);
            }
            catch (InvalidOperationException ex)
            {
                // Errors thrown inside the Proc methods arrive already wrapped in a plain
                // Exception. Only reader and deserializer errors raised directly here map to
                // NdsException.
                throw new NdsException(3, ex.Message);
            }
            catch (XmlException ex)
            {
                throw new NdsException(3, ex.Message);
            }
            catch (Exception ex)
            {
                // The Proc methods' own messages already carry a prefix, so their errors end up
                // with both prefixes.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9: ", ex));
            }
        }

        
        /// <summary>
        /// One ledger-layout step. A non-null page appends one 20-value row to _dataListTable. A
        /// null page, or a batch counter at its limit, draws the header block, the buffered table
        /// and the signature block, then empties the buffer. Values are read as text through
        /// Helper.GetPropValue and placed in the column order of AddTableSection9. Multiple buyers
        /// or payment documents are joined with "; ".
        /// </summary>
        private bool ProcSectionNew(NDS_1.Файл nds, ФайлДокументКнигаПродКнПродСтр page, string признСвед9, string номКорр, string стПродБезНдс0,
                                    string стПродОсвВсКПр, string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18) {
            try {
                if (page != null) {
                    List<string> oneRecord = new List<string>();

                    // Column 0: the record's order number, as text.
                    oneRecord.Add(Helper.GetPropValue<string>(page, "НомерПор"));
                    // Operation codes are joined with "; " and no trailing separator, so codes 01
                    // and 02 give "01; 02". A null code list leaves the cell empty.
                    var item = "";
                    if (page.КодВидОпер != null)
                    for (int i = 0; i < page.КодВидОпер.Count(); i++) {
                        var оп = page.КодВидОпер[i];
                        item += оп;
                        if (i != page.КодВидОпер.Count() - 1) item += "; ";
                    }
                    oneRecord.Add(item);
                    item = "";
                    // Each of the four invoice columns reads "number, date". The comma is added
                    // only when a number is present, and concatenating null gives an empty part. A
                    // missing number leaves just the date, and a missing pair leaves an empty
                    // cell.
                    oneRecord.Add(Helper.GetPropValue<string>(page, "НомСчФПрод") + (Helper.GetPropValue<string>(page, "НомСчФПрод") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаСчФПрод"));
                    oneRecord.Add(Helper.GetPropValue<string>(page, "НомИспрСчФ") + (Helper.GetPropValue<string>(page, "НомИспрСчФ") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаИспрСчФ"));
                    oneRecord.Add(Helper.GetPropValue<string>(page, "НомКСчФПрод") + (Helper.GetPropValue<string>(page, "НомКСчФПрод") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаКСчФПрод"));
                    oneRecord.Add(Helper.GetPropValue<string>(page, "НомИспрКСчФ") + (Helper.GetPropValue<string>(page, "НомИспрКСчФ") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаИспрКСчФ"));
                    // Column 6, buyer name, is always empty and is drawn as a dummy cell.
                    oneRecord.Add("");
                    item = "";
                    // Column 7 lists every buyer as INN/KPP. An individual contributes only ИННФЛ,
                    // so its entry ends with a bare slash; a legal entity contributes ИННЮЛ/КПП.
                    // An item of any other type still yields "/".
                    if (page.СвПокуп != null) {
                        for (int i = 0; i < page.СвПокуп.Count(); i++) {
                            string innfl = "";
                            string kpp = "";
                            var svpok = page.СвПокуп[i].Item as СвУчСдТипСведИП;
                            if (svpok != null) {
                                innfl = svpok.ИННФЛ;
                            } else {
                                var svpokYul = page.СвПокуп[i].Item as СвУчСдТипСведЮЛ;
                                if (svpokYul != null) {
                                    innfl = svpokYul.ИННЮЛ;
                                    kpp = svpokYul.КПП;
                                }
                            }
                            item += innfl + "/" + kpp;
                            if (i != page.СвПокуп.Count() - 1) item += "; ";
                        }
                        }
                        oneRecord.Add(item);
                        // Column 8, intermediary name, is always empty. Column 9 holds the
                        // intermediary's INN/KPP, built the same way as a buyer's, or is empty
                        // when there is none.
                        oneRecord.Add("");
                        item = "";
                        if (page.СвПос != null)
                        {
                            string innfl = "";
                            string kpp = "";
                            var svpos = page.СвПос.Item as СвУчСдТипСведИП;
                            if (svpos != null) {
                                innfl = svpos.ИННФЛ;
                            } else {
                                var svposYul = page.СвПос.Item as СвУчСдТипСведЮЛ;
                                if (svposYul != null) {
                                    innfl = svposYul.ИННЮЛ;
                                    kpp = svposYul.КПП;
                                }
                            }
                            item += innfl + "/" + kpp;
                    }
                    oneRecord.Add(item);
                    item = "";
                    // Column 10 joins payment documents as "number, date" entries separated by ";
                    // ", dropping the comma when a number is missing.
                    if (page.ДокПдтвОпл != null) {
                        for (int i = 0; i < page.ДокПдтвОпл.Count(); i++)
                        {
                            var номДокПдтвОпл = Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "НомДокПдтвОпл");
                            var датаДокПдтвОпл = Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "ДатаДокПдтвОпл");
                            item += номДокПдтвОпл + (номДокПдтвОпл != null ? ", " : "") + датаДокПдтвОпл;
                            if (i != page.ДокПдтвОпл.Count() - 1) item += "; ";
                        }
                    }
                    oneRecord.Add(item);
                    item = "";
                    // Columns 11 to 19 copy the currency code and the eight amounts exactly as
                    // they appear in the XML, without the ruble and kopeck split used on the form
                    // pages.
                    oneRecord.Add(Helper.GetPropValue<string>(page, "ОКВ"));
                    oneRecord.Add(Helper.GetPropValue<string>(page, "СтоимПродСФВ"));
                    oneRecord.Add(Helper.GetPropValue<string>(page, "СтоимПродСФ"));
                    oneRecord.Add(Helper.GetPropValue<string>(page, "СтоимПродСФ18"));
                    oneRecord.Add(Helper.GetPropValue<string>(page, "СтоимПродСФ10"));
                    oneRecord.Add(Helper.GetPropValue<string>(page, "СтоимПродСФ0"));
                    oneRecord.Add(Helper.GetPropValue<string>(page, "СумНДССФ18"));
                    oneRecord.Add(Helper.GetPropValue<string>(page, "СумНДССФ10"));
                    oneRecord.Add(Helper.GetPropValue<string>(page, "СтоимПродОсв"));
                    _dataListTable.Add(oneRecord);
                }
                // A flush happens on the final call, or when pageBatch is non-null and at or above
                // Params.PdfLimitPages * _coefLimitPagesNewPrint - 1. Because && binds tighter
                // than ||, a null pageBatch never triggers a flush before the end. The record just
                // appended is part of the batch being drawn.
                if (page == null || pageBatch != null && pageBatch.Value >= Params.PdfLimitPages * _coefLimitPagesNewPrint - 1) {
                    // The period placeholders stay as underscores when the period or year is
                    // missing. The seller details stay empty when СвНП is absent or of another
                    // type.
                    var fio = "";
                    var innfl = string.Empty;
                    var kpp = string.Empty;
                    var c = "____________";
                    var po = "____________";
                    if (nds != null && nds.Документ != null && nds.Документ.Период != null && nds.Документ.ОтчетГод != null) {
                        // getPeriodNds returns the two ends of the reporting period, shown below
                        // as the from and to values.
                        var ret = getPeriodNds(nds.Документ.Период, "5.04", nds.Документ.ОтчетГод);
                        c = ret[0];
                        po = ret[1];
                    }
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null) {
                        // An individual seller is shown by ИННФЛ and full name (surname, name,
                        // patronymic) with no КПП. A legal entity is shown by ИННЮЛ, КПП and
                        // organisation name.
                        var svnpfl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (svnpfl != null) {
                            innfl = svnpfl.ИННФЛ;
                            fio = svnpfl.ФИО.Фамилия + " " + svnpfl.ФИО.Имя + " " + svnpfl.ФИО.Отчество;
                        } else {
                            var svnpyul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (svnpyul != null) {
                                innfl = svnpyul.ИННЮЛ;
                                kpp = svnpyul.КПП;
                                fio = svnpyul.НаимОрг;
                            }
                        }
                    }
                    // Page setup is applied on every flush: landscape orientation, the configured
                    // page size, margins of 19 on all sides, and centered bottom numbering that
                    // starts at 1 and includes the first page.
                    PdfSection.PageOrientation = Infragistics.Documents.Reports.Report.PageOrientation.Landscape;
                    PdfSection.PageSize = new PageSize(Params.PageWidth, Params.PageHeight);
                    Margins margins = new Margins(19, 19, 19, 19);
                    PdfSection.PageMargins = margins;
                    var pageNumbering = PdfSection.PageNumbering;
                    pageNumbering.First = 1;
                    pageNumbering.SkipFirst = false;
                    pageNumbering.Style = Params.LessTextStyle;
                    pageNumbering.Alignment.Horizontal = Infragistics.Documents.Reports.Report.Alignment.Center;
                    pageNumbering.Alignment.Vertical = Infragistics.Documents.Reports.Report.Alignment.Bottom;
                    pageNumbering.OffsetY = -6;
                    pageNumbering.Template = "Стр. [Page #]";


                    // The header block above the table holds the annex reference, the title, the
                    // seller line, the seller INN/KPP and the period. It is repeated for every
                    // batch, so each batch reads as a self-contained ledger.
                    base.AddText(PdfSection, new string[] { "Приложение №5\nк постановлению Правительства РФ\nот 26 декабря 2011 г. № 1137\n(в ред. от 30 июля 2014 г.)" }, Params.LessTextStyle, TextAlignment.Right);
                    base.AddText(PdfSection, "\n", Params.NormalTextStyle);
                    AddText(PdfSection, new string[] { "Книга продаж" }, Params.LessTitleTextStyle, TextAlignment.Center);
                    base.AddText(PdfSection, "\n", Params.NormalTextStyle);
                    base.AddText(PdfSection, "Продавец: " + fio, Params.NormalTextStyle);
                    base.AddText(PdfSection, "Идентификационный номер и код причины постановки на учет налогоплательщика-продавца: " + innfl + "/" + kpp, Params.NormalTextStyle);
                    base.AddText(PdfSection, "Продажа за период: c " + c + " по " + po, Params.NormalTextStyle);
                    base.AddText(PdfSection, "\n", Params.NormalTextStyle);
                    // Table text uses a fixed size of 8 in this layout instead of the default size
                    // from Params.TableParams.
                    int size = 8;
                    AddTableSection9(ref PdfSection, Params.TableParams, _dataListTable, size);
                    base.AddText(PdfSection, "\n", Params.NormalTextStyle);
                    base.AddText(PdfSection, "\n", Params.NormalTextStyle);
                    // Signature block: blanks for the head of the organisation and for an
                    // individual entrepreneur, then the registration certificate details. The tab
                    // runs place the captions under the blanks.
                    base.AddText(PdfSection, "Руководитель организации или иное уполномоченное лицо            \t\t    ______________      ____________________________________________________________", Params.NormalTextStyle);
                    base.AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)", Params.NormalTextStyle);
                    base.AddText(PdfSection, "\n", Params.NormalTextStyle);
                    base.AddText(PdfSection, "Индивидуальный предприниматель\t\t\t\t\t    ______________      ____________________________________________________________", Params.NormalTextStyle);
                    base.AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)", Params.NormalTextStyle);
                    base.AddText(PdfSection, "\n", Params.NormalTextStyle);
                    base.AddText(PdfSection, "Реквизиты свидетельства о государственной регистрации индивидуального предпринимателя     ______________________________________________________________________", Params.NormalTextStyle);
                    // Emptying the buffer here starts the next batch fresh; otherwise later
                    // flushes would draw rows again that were already printed.
                    _dataListTable.Clear();
                }
                // Called after every record, flushed or not, with the batch multiplier. The
                // returned section replaces PdfSection, so later output goes to whatever section
                // Progress hands back.
                PdfSection = Progress(PdfSection, _coefLimitPagesNewPrint);

                return (true);
            } catch (Exception ex)
            {
                // Wraps any failure with the prefix for the first page of section 9; MakePdf then
                // wraps it once more.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Draws the first form page of a record once per buyer in СвПокуп, or once when the record
        /// or its list is null. Every copy repeats the header and the invoice fields. Copies after
        /// the first pass the i &gt; 0 flag for the invoice fields, and only the buyer INN/KPP
        /// changes between copies. firstPage controls field 001. It is a by-value copy, so setting
        /// it false here affects only the later copies in this call.
        /// </summary>
        private bool ProcSection(NDS_1.Файл nds, ФайлДокументКнигаПродКнПродСтр page, string признСвед9, string номКорр, string стПродБезНдс0,
                                    string стПродОсвВсКПр, string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18, bool firstPage)
        {
            try
            {
                // A record with three buyers yields three pages, i = 0, 1 and 2. Only the first of
                // these passes false for the invoice-field flags.
                int iCount = 1;
                if (page != null && page.СвПокуп != null) iCount = page.СвПокуп.Count();
                for (int i = 0; i < iCount; i++) {


                    //Добавляем страницу
                    ISectionPage pdfPage = PdfSection.AddPage();

                    //Указываем размеры страницы
                    pdfPage.Height = Params.PageHeight;
                    // Each page takes its size from Params rather than from the section defaults.
                    pdfPage.Width = Params.PageWidth;
                    ISectionPage CPdfSection = pdfPage;
                    var graph = CPdfSection.AddCanvas(0, 0);
                    graph.Pen = Params.LinePen;

                    //Добавляем картинку
                    AddImage(CPdfSection, Params.Images["page_14"], 60, 18, 88, true);
                    // Page header: the taxpayer's INN in 12 cells, КПП in 9 cells and the page
                    // number in 3 cells, placed at fixed coordinates beside the form image.
                    base.AddText(CPdfSection, 209, 23, "ИНН", Params.NormalTextStyle);
                    // An individual taxpayer has no КПП, so its 9 cells receive an empty string.
                    // An СвНП item of any other type leaves both values empty.
                    string инн = string.Empty, кпп = string.Empty;
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var svnpfl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (svnpfl != null)
                        {
                            инн = svnpfl.ИННФЛ;
                        }
                        else
                        {
                            var svnpyul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (svnpyul != null)
                            {
                                инн = svnpyul.ИННЮЛ;
                                кпп = svnpyul.КПП;
                            }
                        }
                    }
                    AddFormTable(ref CPdfSection, Params.TableParams, 245, 18, 12, инн, false);
                    base.AddText(CPdfSection, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 245, 48, 9, кпп, false);
                    base.AddText(CPdfSection, 420, 53, "Стр.", Params.NormalTextStyle);
                    // Params.PageNumber is formatted with the invariant culture, so the digits do
                    // not depend on the machine's regional settings.
                    AddFormTable(ref CPdfSection, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

                    base.AddText(CPdfSection, 671, 107, "Индекс 0000090", Params.BoldTextStyle);

                    AddText(CPdfSection, 0, 136, new string[] { "Раздел 9. Сведения из книги продаж об операциях, отражаемых за истекший налоговый период" }, Params.LessTitleTextStyle, TextAlignment.Center);
                    base.AddText(CPdfSection, 723, 135, "1", Params.BoldTextStyle6);

                    base.AddText(CPdfSection, 129, 165, "Показатели", Params.ItalicTextStyle);
                    base.AddText(CPdfSection, 159, 189, "1", Params.ItalicTextStyle);
                    base.AddText(CPdfSection, 302, 165, "Код строки", Params.ItalicTextStyle);
                    base.AddText(CPdfSection, 328, 189, "2", Params.ItalicTextStyle);
                    base.AddText(CPdfSection, 509, 165, "Значения показателей", Params.ItalicTextStyle);
                    base.AddText(CPdfSection, 564, 189, "3", Params.ItalicTextStyle);

                    AddText(CPdfSection, 19, 212, new string[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);

                    base.AddText(CPdfSection, 321, 220, "001", Params.NormalTextStyle);
                    base.AddText(CPdfSection, 73, 226, "2", Params.LessTextStyle6);
                    // Field 001 is flagged on every page except the section's very first. This
                    // matches the footnote, which puts the value on the first page and a dash on
                    // the others.
                    AddFormTable(ref CPdfSection, Params.TableParams
                        , 358, 210
                        , 1, признСвед9// условно-цифрвоые
                        , !firstPage);
                    firstPage = false;
                    AddText(CPdfSection, 19, 264, new string[] { "Порядковый номер" }
                                                     , Params.NormalTextStyle);

                    base.AddText(CPdfSection, 321, 264, "005", Params.NormalTextStyle);
                    // The order number passes false on every copy, so it is filled on all of them,
                    // including the copies for later buyers.
                    AddFormTable(ref CPdfSection, Params.TableParams
                                       , 358, 258
                                       , 12, Helper.GetPropValue<string>(page, "НомерПор") // условно-цифрвоые
                                       , false);

                    AddText(CPdfSection, 19, 306, new string[] { "Код вида операции" }
                                                       , Params.NormalTextStyle);

                    base.AddText(CPdfSection, 321, 306, "010", Params.NormalTextStyle);
                    // Each operation code is followed by a space, so codes 01 and 02 give "01 02 "
                    // in the 20-cell row.
                    var str = string.Empty;
                    if (page != null && page.КодВидОпер != null) {
                        for (int j = 0; j < page.КодВидОпер.Length; j++) {
                            str += page.КодВидОпер[j] + " ";
                        }
                    }
                    AddFormTable(ref CPdfSection, Params.TableParams
                        , 358, 299
                        , 20, str // условно-цифрвоые
                        , i > 0);

                    AddText(CPdfSection, 19, 347, new string[] { "Номер счета-фактуры продавца" }
                                                        , Params.NormalTextStyle);

                    base.AddText(CPdfSection, 321, 347, "020", Params.NormalTextStyle);
                    // Invoice numbers longer than 44 characters are split. The first 44 go into
                    // the 22-cell row beside the code and the rest into the 40-cell block below,
                    // so a 50-character number puts 44 above and 6 below. A missing number becomes
                    // empty, so Length is always defined.
                    var nomSF = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                    AddFormTable(ref CPdfSection, Params.TableParams
                                        , 358, 341
                                        , 22, nomSF.Length > 44 ? nomSF.Substring(0, 44) : nomSF // условно-цифрвоые
                                        , i > 0, 1, 8);

                    AddFormTable(ref CPdfSection, Params.TableParams, 16, 375, 40, nomSF.Length > 44 ? nomSF.Substring(44) : string.Empty, i > 0, 6, 8);

                    // Dates are split on '.' into day, month and year tables of 2, 2 and 4 cells.
                    // Missing parts stay empty, so a null date gives three empty tables.
                    var dates = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');
                    base.AddText(CPdfSection, 19, 593, "Дата счета-фактуры продавца", Params.NormalTextStyle);

                    base.AddText(CPdfSection, 321, 593, "030", Params.NormalTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 587, 2, dates.Any() ? dates[0] ?? string.Empty : string.Empty, i > 0);
                    base.AddText(CPdfSection, 404, 591, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 415, 587, 2, dates.Count() > 1 ? dates[1] ?? string.Empty : string.Empty, i > 0);
                    base.AddText(CPdfSection, 461, 591, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 472, 587, 4, dates.Count() > 2 ? dates[2] ?? string.Empty : string.Empty, i > 0);

                    AddText(CPdfSection, 19, 635, new string[] { "Номер исправления счета-фактуры продавца" }
                                                       , Params.NormalTextStyle);

                    base.AddText(CPdfSection, 321, 635, "040", Params.NormalTextStyle);
                    // Correction numbers get three cells and, like the invoice fields, pass the i
                    // > 0 flag on copies after the first.
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 628, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), i > 0);
                    var datesReg = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');
                    AddText(CPdfSection, 19, 676, new string[] { "Дата исправления счета-фактуры продавца" }
                                                       , Params.NormalTextStyle);

                    base.AddText(CPdfSection, 321, 676, "050", Params.NormalTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 670, 2, datesReg.Any() ? datesReg[0] ?? string.Empty : string.Empty, i > 0);
                    base.AddText(CPdfSection, 404, 674, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 415, 670, 2, datesReg.Count() > 1 ? datesReg[1] ?? string.Empty : string.Empty, i > 0);
                    base.AddText(CPdfSection, 461, 674, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 472, 670, 4, datesReg.Count() > 2 ? datesReg[2] ?? string.Empty : string.Empty, i > 0);

                    AddText(CPdfSection, 19, 713, new[] { "Номер корректировочного счета-фактуры",
                        "продавца" }, Params.NormalTextStyle);

                    base.AddText(CPdfSection, 321, 720, "060", Params.NormalTextStyle);
                    // Corrective invoice numbers are split at 172 characters instead of 44, and
                    // use different trailing layout arguments from the invoice number field.
                    var nomCorrSF = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                    AddFormTable(ref CPdfSection, Params.TableParams
                        , 358, 711
                        , 22, nomCorrSF.Length > 172 ? nomCorrSF.Substring(0, 172) : nomCorrSF // условно-цифрвоые
                        , i > 0, 1, 6);

                    AddFormTable(ref CPdfSection, Params.TableParams, 16, 746, 40, nomCorrSF.Length > 172 ? nomCorrSF.Substring(172) : string.Empty, i > 0, 2.5F, 6);
                    var datesCorrReg = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');
                    base.AddText(CPdfSection, 19, 828, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);

                    base.AddText(CPdfSection, 321, 828, "070", Params.NormalTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 822, 2, datesCorrReg.Any() ? datesCorrReg[0] ?? string.Empty : string.Empty, i > 0);
                    base.AddText(CPdfSection, 404, 826, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 415, 822, 2, datesCorrReg.Count() > 1 ? datesCorrReg[1] ?? string.Empty : string.Empty, i > 0);
                    base.AddText(CPdfSection, 461, 826, ".", Params.TitleTextStyle);

                    AddFormTable(ref CPdfSection, Params.TableParams, 472, 822, 4, datesCorrReg.Count() > 2 ? datesCorrReg[2] ?? string.Empty : string.Empty, i > 0);

                    AddText(CPdfSection, 19, 865, new[] { "Номер исправления корректировочного счета-",
                        "фактуры продавца" }, Params.NormalTextStyle);

                    base.AddText(CPdfSection, 321, 872, "080", Params.NormalTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 863, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), i > 0);
                    var datesCorrReg1 = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');
                    AddText(CPdfSection, 19, 911, new[] { "Дата исправления корректировочного счета-",
                        "фактуры продавца" }, Params.NormalTextStyle);

                    base.AddText(CPdfSection, 321, 918, "090", Params.NormalTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 909, 2, datesCorrReg1.Any() ? datesCorrReg1[0] ?? string.Empty : string.Empty, i > 0);
                    base.AddText(CPdfSection, 404, 913, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 415, 909, 2, datesCorrReg1.Count() > 1 ? datesCorrReg1[1] ?? string.Empty : string.Empty, i > 0);
                    base.AddText(CPdfSection, 461, 913, ".", Params.TitleTextStyle);

                    AddFormTable(ref CPdfSection, Params.TableParams, 472, 909, 4, datesCorrReg1.Count() > 2 ? datesCorrReg1[2] ?? string.Empty : string.Empty, i > 0);

                    AddText(CPdfSection, 19, 962, new[] { "ИНН / КПП покупателя" }, Params.NormalTextStyle);
                    base.AddText(CPdfSection, 321, 961, "100", Params.NormalTextStyle);
                    base.AddText(CPdfSection, 147, 961, "3", Params.LessTextStyle6);
                    var innfl1 = string.Empty;
                    var kpp1 = string.Empty;
                    // Buyer INN/KPP is taken from the i-th buyer for this copy. An empty INN or
                    // КПП sets the flag for its table, so an individual buyer always passes the
                    // flag for КПП.
                    if (page != null && page.СвПокуп != null && page.СвПокуп.Count() > i) {
                        var svpok = page.СвПокуп[i].Item as СвУчСдТипСведИП;
                        if (svpok != null) {
                            innfl1 = svpok.ИННФЛ;
                        } else {
                            var svpokYul = page.СвПокуп[i].Item as СвУчСдТипСведЮЛ;
                            if (svpokYul != null) {
                                innfl1 = svpokYul.ИННЮЛ;
                                kpp1 = svpokYul.КПП;
                            }
                            
                        }
                    }

                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 955, 12, innfl1, string.IsNullOrEmpty(innfl1));
                    base.AddText(CPdfSection, 591, 956, "/", Params.BigTextStyle16);
                    AddFormTable(ref CPdfSection, Params.TableParams, 604, 955, 9, kpp1, string.IsNullOrEmpty(kpp1));

                    // Footnotes for the superscripts 1, 2 and 3 drawn beside the title, field 001
                    // and field 100.
                    base.AddText(CPdfSection, 58, 993, "1", Params.LessTextStyle6);
                    base.AddText(CPdfSection, 65, 995, "Заполняется необходимое количество листов данного приложения.", Params.LessTextStyle8);
                    base.AddText(CPdfSection, 58, 1007, "2", Params.LessTextStyle6);
                    base.AddText(CPdfSection, 65, 1009, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
                    base.AddText(CPdfSection, 58, 1021, "3", Params.LessTextStyle6);
                    base.AddText(CPdfSection, 65, 1023, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);

                    // Progress is called with 0 after each form page, and its returned section
                    // replaces PdfSection.
                    PdfSection = Progress(PdfSection, 0);
                }
                return (true);
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 1: ", ex));
            }
        }



        /// <summary>
        /// Draws the continuation page of a record once per payment document in ДокПдтвОпл, or once
        /// when the list is absent. The intermediary appears only on the first copy, and fields 120
        /// and 130 show the i-th document. Currency and amounts 140–220 are unflagged only on the
        /// first copy (i &gt; 0). With a single document, everything falls on one page.
        /// </summary>
        private bool ProcSection2(NDS_1.Файл nds, ФайлДокументКнигаПродКнПродСтр page, string признСвед9, string номКорр, string стПродБезНдс0,
                                    string стПродОсвВсКПр, string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18)
        {
            try
            {
                // With two documents, copy 0 holds the intermediary, the first document, the
                // currency and fields 150–210, and copy 1 holds the second document and field 220.
                int iCount = 1;
                if (page != null && page.ДокПдтвОпл != null) iCount = page.ДокПдтвОпл.Count();
                for (int i = 0; i < iCount; i++)
                {



                    //Добавляем страницу
                    ISectionPage pdfPage = PdfSection.AddPage();

                    //Указываем размеры страницы
                    pdfPage.Height = Params.PageHeight;
                    pdfPage.Width = Params.PageWidth;
                    ISectionPage CPdfSection = pdfPage;
                    var graph = CPdfSection.AddCanvas(0, 0);
                    graph.Pen = Params.LinePen;

                    //Добавляем картинку
                    AddImage(CPdfSection, Params.Images["page_15"], 60, 18, 88, true);


                    // The same taxpayer header as the first page is drawn again, because every
                    // page is a standalone form sheet.
                    base.AddText(CPdfSection, 209, 23, "ИНН", Params.NormalTextStyle);
                    string инн = string.Empty, кпп = string.Empty;
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var svnpfl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (svnpfl != null)
                        {
                            инн = svnpfl.ИННФЛ;
                        }
                        else
                        {
                            var svnpyul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (svnpyul != null)
                            {
                                инн = svnpyul.ИННЮЛ;
                                кпп = svnpyul.КПП;
                            }
                        }
                    }
                    AddFormTable(ref CPdfSection, Params.TableParams, 245, 18, 12, инн, false);
                    base.AddText(CPdfSection, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 245, 48, 9, кпп, false);
                    base.AddText(CPdfSection, 420, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

                    base.AddText(CPdfSection, 546, 95, "Продолжение раздела 9 декларации", Params.NormalTextStyle10);
                    base.AddText(CPdfSection, 129, 122, "Показатели", Params.ItalicTextStyle);
                    base.AddText(CPdfSection, 159, 141, "1", Params.ItalicTextStyle);
                    base.AddText(CPdfSection, 302, 122, "Код строки", Params.ItalicTextStyle);
                    base.AddText(CPdfSection, 328, 141, "2", Params.ItalicTextStyle);
                    base.AddText(CPdfSection, 509, 122, "Значения показателей", Params.ItalicTextStyle);
                    base.AddText(CPdfSection, 564, 141, "3", Params.ItalicTextStyle);
               
                    AddText(CPdfSection, 19, 169, new[] { "ИНН / КПП посредника (комиссионера, агента)"
                        }, Params.NormalTextStyle);
                    base.AddText(CPdfSection, 322, 168, "110", Params.NormalTextStyle);
                    var innflpos = string.Empty;
                    var kpppos = string.Empty;
                    // i == 0 limits the intermediary to the first copy. Later copies get empty
                    // values and so set the flag.
                    if (page != null && page.СвПос != null && i == 0) {
                        var svpos = page.СвПос.Item as СвУчСдТипСведИП;
                        if (svpos != null) {
                            innflpos = svpos.ИННФЛ;
                        } else {
                            var svposYul = page.СвПос.Item as СвУчСдТипСведЮЛ;
                            if (svposYul != null) {
                                innflpos = svposYul.ИННЮЛ;
                                kpppos = svposYul.КПП;
                            }
                        }
                    }

                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 163, 12, innflpos, string.IsNullOrEmpty(innflpos));
                    base.AddText(CPdfSection, 591, 164, "/", Params.BigTextStyle16);
                    AddFormTable(ref CPdfSection, Params.TableParams, 604, 163, 9, kpppos, string.IsNullOrEmpty(kpppos));
                    AddText(CPdfSection, 19, 223, new[] { "Номер документа, подтверждающего оплату"
                        }, Params.NormalTextStyle);
                    base.AddText(CPdfSection, 271, 222, "1", Params.LessTextStyle6);
                    base.AddText(CPdfSection, 322, 222, "120", Params.NormalTextStyle);
                    // The nested conditionals pick the i-th document's number and date, or an
                    // empty string when the record or list is missing or too short.
                    var pdtvoplNum = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty : page.ДокПдтвОпл.Count() > i ? (Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "НомДокПдтвОпл") ?? string.Empty) : string.Empty;
                    var pdtvoplDate = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty : page.ДокПдтвОпл.Count() > i ? Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "ДатаДокПдтвОпл") : string.Empty;

                    // Document numbers are split at 172 characters, like the corrective invoice
                    // number. The flag depends on whether this copy has a number at all.
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 216, 22, pdtvoplNum.Length > 172 ? pdtvoplNum.Substring(0, 172) : pdtvoplNum, string.IsNullOrEmpty(pdtvoplNum), 1, 6);
                    AddFormTable(ref CPdfSection, Params.TableParams, 16, 250, 40, pdtvoplNum.Length > 172 ? pdtvoplNum.Substring(172) : String.Empty, string.IsNullOrEmpty(pdtvoplNum), 2.5F, 6);
                    
                    // The document date is split into day, month and year cells in the same way as
                    // the invoice dates, and is flagged when absent.
                    var dates = pdtvoplDate == null ? new string[0] : pdtvoplDate.Split('.');
                    AddText(CPdfSection, 19, 344, new[] { "Дата документа, подтверждающего оплату"
                        }, Params.NormalTextStyle);

                    base.AddText(CPdfSection, 261, 342, "1", Params.LessTextStyle6);
                    base.AddText(CPdfSection, 322, 343, "130", Params.NormalTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 337, 2, dates.Any() ? dates[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(pdtvoplDate));
                    base.AddText(CPdfSection, 404, 341, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 415, 337, 2, dates.Count() > 1 ? dates[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(pdtvoplDate));
                    base.AddText(CPdfSection, 461, 341, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 472, 337, 4, dates.Count() > 2 ? dates[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(pdtvoplDate));


                    AddText(CPdfSection, 19, 396, new[] { "Код валюты по ОКВ"
                        }, Params.NormalTextStyle);
                    base.AddText(CPdfSection, 322, 396, "140", Params.NormalTextStyle);
                    // The currency code takes 3 cells and, like the amounts below it, is flagged
                    // on copies after the first.
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 398, 3, Helper.GetPropValue<string>(page, "ОКВ"), i > 0);

                    AddText(CPdfSection, 19, 444, new[] { "Стоимость продаж по счету-фактуре, разница",
                        "стоимости по корректировочному счету-фактуре",
                        "(включая налог):" }, Params.NormalTextStyle);
                    base.AddText(CPdfSection, 26, 495, "в валюте счета-фактуры", Params.NormalTextStyle);
                    base.AddText(CPdfSection, 26, 548, "в рублях и копейках", Params.NormalTextStyle);

                    base.AddText(CPdfSection, 322, 492, "150", Params.NormalTextStyle);
                    base.AddText(CPdfSection, 322, 545, "160", Params.NormalTextStyle);


                    // Amounts are split at '.' into up to 17 ruble cells and 2 kopeck cells:
                    // "1234.56" gives "1234" and "56", while "1000" gives "1000" and an empty
                    // kopeck part. The ?? makes the value non-null, so Split always returns at
                    // least one element.
                    var стоимПродСФВ = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимПродСФВ") ?? string.Empty;
                    var strs = стоимПродСФВ == null ? new string[0] : стоимПродСФВ.Split('.');
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 487, 17
                        , strs.Any() ? strs[0] : string.Empty
                        , i > 0);
                    base.AddText(CPdfSection, 687, 491, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 698, 487, 2, strs.Count() > 1 ? strs[1] : string.Empty, i > 0);
                    var стоимПродСФ = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимПродСФ") ?? string.Empty;
                    var strs1 = стоимПродСФ == null ? new string[0] : стоимПродСФ.Split('.');
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 540, 17
                        , strs1.Any() ? strs1[0] : string.Empty
                        , i > 0);
                    base.AddText(CPdfSection, 687, 544, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 698, 540, 2, strs1.Any() ? strs1.Count() > 1 ? strs1[1] : string.Empty : string.Empty, i > 0);

                    AddText(CPdfSection, 19, 594, new[] { "Стоимость продаж, облагаемых налогом, по",
                        "счету-фактуре, разница стоимости по",
                        "корректировочному счету-фактуре (без налога) в",
                        "рублях и копейках, по ставке:" }, Params.NormalTextStyle);

                    base.AddText(CPdfSection, 26, 657, "18%", Params.NormalTextStyle);
                    base.AddText(CPdfSection, 26, 710, "10%", Params.NormalTextStyle);
                    base.AddText(CPdfSection, 26, 763, "0%", Params.NormalTextStyle);

                    base.AddText(CPdfSection, 322, 656, "170", Params.NormalTextStyle);
                    base.AddText(CPdfSection, 322, 709, "180", Params.NormalTextStyle);
                    base.AddText(CPdfSection, 322, 762, "190", Params.NormalTextStyle);

                    var стоимПродСФ18 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимПродСФ18") ?? string.Empty;
                    var strs2 = стоимПродСФ18 == null ? new string[0] : стоимПродСФ18.Split('.');
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 651, 17
                        , strs2.Any() ? strs2[0] : string.Empty
                        , i > 0);
                    base.AddText(CPdfSection, 687, 655, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 698, 651, 2, strs2.Count() > 1 ? strs2.Count() > 1 ? strs2[1] : string.Empty : string.Empty, i > 0);
                    var стоимПродСФ10 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимПродСФ10") ?? string.Empty;
                    var strs3 = стоимПродСФ10 == null ? new string[0] : стоимПродСФ10.Split('.');
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 704, 17
                        , strs3.Any() ? strs3[0] : string.Empty
                        , i > 0);
                    base.AddText(CPdfSection, 687, 708, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 698, 704, 2, strs3.Count() > 1 ? strs3.Count() > 1 ? strs3[1] : string.Empty : string.Empty, i > 0);
                    var стоимПродСФ0 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимПродСФ0") ?? string.Empty;
                    var strs4 = стоимПродСФ0 == null ? new string[0] : стоимПродСФ0.Split('.');
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 756, 17
                        , strs4.Any() ? strs4[0] : string.Empty
                        , i > 0);
                    base.AddText(CPdfSection, 687, 760, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 698, 756, 2, strs4.Count() > 1 ? strs4.Count() > 1 ? strs4[1] : string.Empty : string.Empty, i > 0);
                    AddText(CPdfSection, 19, 811, new[] { "Сумма налога по счету-фактуре, разница суммы",
                        "налога по корректировочному счету-фактуре",
                        "в рублях и копейках, по ставке:" }, Params.NormalTextStyle);

                    base.AddText(CPdfSection, 26, 860, "18%", Params.NormalTextStyle);
                    base.AddText(CPdfSection, 26, 913, "10%", Params.NormalTextStyle);
                    base.AddText(CPdfSection, 322, 859, "200", Params.NormalTextStyle);
                    base.AddText(CPdfSection, 322, 912, "210", Params.NormalTextStyle);
                    var стоимСФ18 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СумНДССФ18") ?? string.Empty;
                    var strs5 = стоимСФ18 == null ? new string[0] : стоимСФ18.Split('.');
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 854, 17
                        , strs5.Any() ? strs5[0] : string.Empty
                        , i > 0);
                    base.AddText(CPdfSection, 687, 858, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 698, 854, 2, strs5.Count() > 1 ? strs5.Count() > 1 ? strs5[1] : string.Empty : string.Empty, i > 0);
                    var стоимСФ10 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СумНДССФ10") ?? string.Empty;
                    var strs6 = стоимСФ10 == null ? new string[0] : стоимСФ10.Split('.');
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 907, 17
                        , strs6.Any() ? strs6[0] : string.Empty
                        , i > 0);
                    base.AddText(CPdfSection, 687, 911, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 698, 907, 2, strs6.Count() > 1 ? strs6.Count() > 1 ? strs6[1] : string.Empty : string.Empty, i > 0);

                    AddText(CPdfSection, 19, 961, new[] { "Стоимость продаж, освобождаемых от налога, по",
                        "счету-фактуре, разница стоимости по",
                        "корректировочному счету-фактуре в рублях и",
                        "копейках" }, Params.NormalTextStyle);

                    base.AddText(CPdfSection, 322, 965, "220", Params.NormalTextStyle);
                    var стоимОсв = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимПродОсв") ?? string.Empty;
                    var strs7 = стоимОсв == null ? new string[0] : стоимОсв.Split('.');
                    AddFormTable(ref CPdfSection, Params.TableParams, 358, 959, 17
                        , strs7.Any() ? strs7[0] : string.Empty
                        , i > 0);
                    base.AddText(CPdfSection, 687, 963, ".", Params.TitleTextStyle);
                    AddFormTable(ref CPdfSection, Params.TableParams, 698, 959, 2, strs7.Count() > 1 ? strs7.Count() > 1 ? strs7[1] : string.Empty : string.Empty, i > 0);
                
                    // Footnote for the superscript 1 beside fields 120 and 130.
                    base.AddText(CPdfSection, 58, 1090, "1", Params.LessTextStyle6);
                    base.AddText(CPdfSection, 65, 1092, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);

                    PdfSection = Progress(PdfSection, 0);
                    

                }
                return (true);
            }
            catch (Exception ex)
            {
                // Wraps failures with the prefix for page 2 of section 9; MakePdf adds its own
                // prefix on top.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 2: ", ex));
            }
        }
        /// <summary>
        /// Draws the closing totals page from the КнигаПрод attributes read at the start of
        /// MakePdf, not from a record. Fields 230–250 hold taxable sales by rate, 260–270 hold VAT
        /// by rate and 280 holds exempt sales, each split into rubles and kopecks. Every flag is
        /// false, so a missing total still gets its tables, filled with empty strings.
        /// </summary>
        private bool ProcSection3(NDS_1.Файл nds, ФайлДокументКнигаПродКнПродСтр page, string признСвед9, string номКорр, string стПродБезНдс0,
                                    string стПродОсвВсКПр, string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18)
        {
            try
            {
                ISectionPage pdfPage = PdfSection.AddPage();

                //Указываем размеры страницы
                pdfPage.Height = Params.PageHeight;
                pdfPage.Width = Params.PageWidth;
                var CPdfSection = pdfPage;
                var graph = CPdfSection.AddCanvas(0, 0);
                graph.Pen = Params.LinePen;

                //Добавляем картинку
                AddImage(CPdfSection, Params.Images["page_16"], 60, 18, 88, true);


                // The same taxpayer header as on the other form pages.
                base.AddText(CPdfSection, 209, 23, "ИНН", Params.NormalTextStyle);
                string инн = string.Empty, кпп = string.Empty;
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var svnpfl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (svnpfl != null)
                    {
                        инн = svnpfl.ИННФЛ;
                    }
                    else
                    {
                        var svnpyul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (svnpyul != null)
                        {
                            инн = svnpyul.ИННЮЛ;
                            кпп = svnpyul.КПП;
                        }
                    }
                }
                AddFormTable(ref CPdfSection, Params.TableParams, 245, 18, 12, инн, false);
                base.AddText(CPdfSection, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref CPdfSection, Params.TableParams, 245, 48, 9, кпп, false);
                base.AddText(CPdfSection, 420, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref CPdfSection, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

                // Continuation caption and column headings, placed as on the payment-document
                // page.
                base.AddText(CPdfSection, 546, 95, "Продолжение раздела 9 декларации", Params.NormalTextStyle10);
                base.AddText(CPdfSection, 129, 122, "Показатели", Params.ItalicTextStyle);
                base.AddText(CPdfSection, 159, 141, "1", Params.ItalicTextStyle);
                base.AddText(CPdfSection, 302, 122, "Код строки", Params.ItalicTextStyle);
                base.AddText(CPdfSection, 328, 141, "2", Params.ItalicTextStyle);
                base.AddText(CPdfSection, 509, 122, "Значения показателей", Params.ItalicTextStyle);
                base.AddText(CPdfSection, 564, 141, "3", Params.ItalicTextStyle);

                AddText(CPdfSection, 19, 161, new[] { "Всего стоимость продаж по книге продаж (без",
                        "налога) в рублях и копейках, по ставке:" }
                                                    , Params.NormalTextStyle);

                base.AddText(CPdfSection, 240, 174, "1", Params.LessTextStyle6);
                base.AddText(CPdfSection, 26, 205, "18%", Params.NormalTextStyle);

                base.AddText(CPdfSection, 26, 266, "10%", Params.NormalTextStyle);

                base.AddText(CPdfSection, 26, 326, "0%", Params.NormalTextStyle);

                base.AddText(CPdfSection, 322, 204, "230", Params.NormalTextStyle);

                base.AddText(CPdfSection, 322, 265, "240", Params.NormalTextStyle);

                base.AddText(CPdfSection, 322, 325, "250", Params.NormalTextStyle);

                // A null total becomes empty before splitting, which gives one empty ruble part
                // and an empty kopeck part.
                var strs1 = (стПродБезНдс18 ?? string.Empty).Split('.');
                AddFormTable(ref CPdfSection, Params.TableParams, 358, 199, 17
                    , strs1.Any() ? strs1[0] : string.Empty, false);
                base.AddText(CPdfSection, 687, 203, ".", Params.TitleTextStyle);
                AddFormTable(ref CPdfSection, Params.TableParams, 698, 199, 2, strs1.Any() ? strs1.Count() > 1 ? strs1[1] : string.Empty : string.Empty, false);

                var strs2 = (стПродБезНдс10 ?? string.Empty).Split('.');
                AddFormTable(ref CPdfSection, Params.TableParams, 358, 259, 17
                    , strs2.Any() ? strs2[0] : string.Empty, false);
                base.AddText(CPdfSection, 687, 263, ".", Params.TitleTextStyle);
                AddFormTable(ref CPdfSection, Params.TableParams, 698, 259, 2, strs2.Any() ? strs2.Count() > 1 ? strs2[1] : string.Empty : string.Empty, false);

                var strs3 = (стПродБезНдс0 ?? string.Empty).Split('.');
                AddFormTable(ref CPdfSection, Params.TableParams, 358, 321, 17
                    , strs3.Any() ? strs3[0] : string.Empty, false);
                base.AddText(CPdfSection, 687, 325, ".", Params.TitleTextStyle);
                AddFormTable(ref CPdfSection, Params.TableParams, 698, 321, 2, strs3.Any() ? strs3.Count() > 1 ? strs3[1] : string.Empty : string.Empty, false);

                AddText(CPdfSection, 19, 382, new[] { "Всего сумма налога по книге продаж в рублях и",
                        "копейках, по ставке:" }
                                                    , Params.NormalTextStyle);

                base.AddText(CPdfSection, 136, 396, "1", Params.LessTextStyle6);
                base.AddText(CPdfSection, 26, 427, "18%", Params.NormalTextStyle);

                base.AddText(CPdfSection, 26, 487, "10%", Params.NormalTextStyle);

                base.AddText(CPdfSection, 322, 426, "260", Params.NormalTextStyle);

                base.AddText(CPdfSection, 322, 486, "270", Params.NormalTextStyle);

                // VAT totals for 18 and 10 percent use the same ruble and kopeck split as the
                // sales totals above.
                var strs4 = (сумНдсвсКПр18 ?? string.Empty).Split('.');
                AddFormTable(ref CPdfSection, Params.TableParams, 358, 421, 17
                    , strs4.Any() ? strs4[0] : string.Empty, false);
                base.AddText(CPdfSection, 687, 425, ".", Params.TitleTextStyle);
                AddFormTable(ref CPdfSection, Params.TableParams, 698, 421, 2, strs4.Any() ? strs4.Count() > 1 ? strs4[1] : string.Empty : string.Empty, false);

                var strs5 = (сумНдсвсКПр10 ?? string.Empty).Split('.');
                AddFormTable(ref CPdfSection, Params.TableParams, 358, 481, 17
                    , strs5.Any() ? strs5[0] : string.Empty, false);
                base.AddText(CPdfSection, 687, 485, ".", Params.TitleTextStyle);
                AddFormTable(ref CPdfSection, Params.TableParams, 698, 481, 2, strs5.Any() ? strs5.Count() > 1 ? strs5[1] : string.Empty : string.Empty, false);

                AddText(CPdfSection, 19, 543, new[] { "Всего стоимость продаж, освобождаемых от",
                        "налога, по книге продаж в рублях и копейках"
                    }
                                                    , Params.NormalTextStyle);

                base.AddText(CPdfSection, 271, 556, "1", Params.LessTextStyle6);
                base.AddText(CPdfSection, 322, 547, "280", Params.NormalTextStyle);

                // Exempt-sales total for field 280, split like the others.
                var strs6 = (стПродОсвВсКПр ?? string.Empty).Split('.');
                AddFormTable(ref CPdfSection, Params.TableParams, 358, 541, 17
                    , strs6.Any() ? strs6[0] : string.Empty, false);
                base.AddText(CPdfSection, 687, 545, ".", Params.TitleTextStyle);
                AddFormTable(ref CPdfSection, Params.TableParams, 698, 541, 2, strs6.Any() ? strs6.Count() > 1 ? strs6[1] : string.Empty : string.Empty, false);

                // Footnote for the superscript 1 beside the total headings, stating that these
                // values go on the last page.
                base.AddText(CPdfSection, 58, 970, "1", Params.LessTextStyle6);

                base.AddText(CPdfSection, 65, 972, "Указывается на последней странице.", Params.LessTextStyle8);

                // As with the other form pages, Progress is called with 0 and its returned section
                // replaces PdfSection.
                PdfSection = Progress(PdfSection, 0);
                return (true);
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 3: ", ex));
            }
        }
    }
}
