/*
 * Renders section 9 of the VAT return's sales book into an Infragistics report section, reading
 * one КнПродСтр element at a time from the input stream. CountPages walks the XML first, adds the
 * expected number of sheets to Params.TotalPages and rewinds the stream, so it must run before
 * MakePdf on the same stream. MakePdf reads the document-level and book-level attributes, then
 * deserializes each record and hands it either to ProcSection and ProcSection2, which draw
 * fixed-position form sheets, or to ProcSectionNew, which buffers table rows in _dataListTable and
 * prints them through AddTableSection9. One call after the loop draws the totals sheet through
 * ProcSection3, a blank form sheet, or the last table batch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;

using NDS_1_506;
using NDS_9_506;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Draws one report section on top of SectionBase, which supplies PdfSection, Params,
    /// inputStream, Progress and the AddText, AddFormTable and barcode helpers used throughout. The
    /// table buffer persists across ProcSectionNew calls, so one instance handles one pass over one
    /// stream.
    /// </summary>
    public class Section9_506 : SectionBase
    {
        /// <summary>
        /// Multiplier applied to Params.PdfLimitPages to get the batch threshold in ProcSectionNew.
        /// It is also the weight passed to Progress after each table-mode record. With
        /// PdfLimitPages of 10, a batch is printed once pageBatch.Value reaches 10 × 15 − 1 = 149.
        /// </summary>
        private int _coefLimitPagesNewPrint = 15;
        /// <summary>
        /// Rows waiting to be printed in table mode. Each inner list holds the 20 cell strings of
        /// one sales-book record in column order. ProcSectionNew fills it and clears it after every
        /// flush, so a printed batch never repeats rows from the batch before it.
        /// </summary>
        private List<List<string>> _dataListTable = new List<List<string>>();

        /// <summary>
        /// Chooses the layout MakePdf produces: false draws the official form sheets, true prints
        /// the compact sales-book table. It is changed only through setIsNewVisNds.
        /// </summary>
        private bool isNewVisNds = false;

        /// <summary>
        /// Counter supplied by the caller and only read here. ProcSectionNew compares its Value
        /// with the batch threshold after buffering each record. While it stays null, the table is
        /// printed only once, when the final null record arrives.
        /// </summary>
        private Wrapper<int> pageBatch = null;

        /// <summary>
        /// Passes the stream, parameters, progress callback and an optional existing section to
        /// SectionBase. Nothing else is initialised, so the layout flag stays false and the batch
        /// counter null until the setters run.
        /// </summary>
        public Section9_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {

        }

        /// <summary>
        /// Must be called before MakePdf for the flag to take effect. CountPages branches on
        /// Params.isNewVisNds instead, so its page estimate matches the drawn output only when both
        /// flags agree.
        /// </summary>
        public void setIsNewVisNds(bool a)
        {
            isNewVisNds = a;
        }

        /// <summary>
        /// Keeps the caller's Wrapper. ProcSectionNew reads its Value on every record to decide
        /// whether the buffered rows should be printed now.
        /// </summary>
        public void setPageBatch(Wrapper<int> a)
        {
            pageBatch = a;
        }

        /// <summary>
        /// Appends to section a 20-column table. The table starts with a repeating header made of
        /// grouped column captions and a row of column indices, followed by one body row per entry
        /// of data. Cell j of a row always takes width col_width[j], so rows must hold at most 20
        /// strings. A non-zero fSize replaces the table style's font size for both header and body.
        /// </summary>
        private void AddTableSection9(ref ISection section, TableParams tableParams, List<List<string>> data = null, int fSize = 0)
        {
            // One point of horizontal padding and none vertically, shared by every cell through
            // tpl.
            var defaultPaddings = new Paddings(1f, 0f);

            // Applying this one pattern to every header and body cell keeps alignment and borders
            // identical, so the grid lines of the header and the data rows coincide.
            var tpl =
                new TableCellPattern
                {
                    Alignment = tableParams.CellAlignment,
                    Borders = tableParams.TableBorders,
                    Paddings = defaultPaddings,
                };

            var mainTable = section.AddTable();
            // Auto sizing lets the table take its extent from the fixed cell widths assigned below
            // rather than from a width of its own.
            mainTable.Width = AutoWidth.Instance;
            mainTable.Height = AutoHeight.Instance;

            // header
            var headerTable = mainTable.Header;

            headerTable.Height = AutoHeight.Instance;
            // Repeat reprints the whole header, captions and index row, at the top of every page
            // the table continues onto.
            headerTable.Repeat = true;
            // size falls back to the table style's font size; ProcSectionNew passes 8, which
            // overrides it.
            var size = Params.TableParams.TextStyle.Font.Size;
            if (fSize != 0) size = fSize;

            // The header is a single cell holding nestedTable. This lets the caption row contain
            // cells that span several columns while the index row below keeps one cell per column,
            // all measured from col_width.
            var nestedTable = headerTable.AddCell().AddTable();
            nestedTable.Width = AutoWidth.Instance;
            nestedTable.Height = AutoHeight.Instance;

            // These eight captions each occupy one column, indices 0 to 7. The grouped captions
            // added afterwards take their widths from index 8 onward.
            var names = new List<string>();
            names.Add("№ п/п");

            names.Add("Код вида операции");
            names.Add("Номер и дата счета-фактуры продавца");
            names.Add("Номер и дата исправления счета-фактуры продавца");
            names.Add("Номер и дата корректировочного счета-фактуры продавца");
            names.Add("Номер и дата исправления корректировочного счета-фактуры продавца");

            names.Add("Наименование покупателя");
            names.Add("ИНН/КПП покупателя");

            // Widths are derived from the page height less the top and bottom margins, divided
            // into 20 units.
            List<float> col_width = new List<float>();
            int columns = 20;

            // Columns 0 and 1 get half a unit, the last column gets two units and the rest get one
            // unit each. With 800 units available, one unit is 40, giving 20, 20, seventeen
            // columns of 40 and 80, which add back up to exactly 800.
            for (int i = 0; i < columns; i++)
            {
                if (i == 0 || i == 1)
                    col_width.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / columns/2);
                else if (i == columns - 1)
                    col_width.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / columns * 2);
                else
                    col_width.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / columns);
            }

            // Header text uses bold Courier New at the chosen size. Body cells later get a regular
            // Courier New font of the same size.
            var fnt = new Font("Courier New", (float)size); fnt.Bold = true;

            //names
            var headerRow = nestedTable.AddRow();
            headerRow.Height = AutoHeight.Instance;
            var n = 0;
            // Single-column caption cells for indices 0 to 7, each given its own column width.
            for (var i = 0; i < names.Count; i++)
            {
                var cell = headerRow.AddCell();
                cell.Width = new FixedWidth(col_width[i]);
                tpl.Apply(cell);
                var txt = cell.AddText();
                txt.Alignment = Params.TableParams.TextAlignment;
                txt.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
                txt.AddContent(names[i]);
            }

            // n now points at column 8, the first column after the single captions. Each grouped
            // block below advances n by the number of columns it covers.
            n = names.Count;

            // src, dest, amount
            var _cell = headerRow.AddCell();
            // Intermediary block: one cell spanning columns 8 and 9. It holds a two-row table with
            // the shared caption on top and the name and INN/KPP sub-captions beneath, each one
            // column wide.
            _cell.Width = new FixedWidth(col_width[n] + col_width[n + 1]);
            var _cell1 = _cell.AddTable();
            _cell1.Height = nestedTable.Height;
            _cell1.Width = AutoWidth.Instance;

            var _tc1 = _cell1.AddRow().AddCell();
            tpl.Apply(_tc1);
            var _txt1 = _tc1.AddText();
            _txt1.Alignment = Params.TableParams.TextAlignment;
            _txt1.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            // The three newlines before and after the caption add blank lines around it inside the
            // upper cell.
            _txt1.AddContent("\n\n\nСведения о посреднике (комиссионере, агенте)\n\n\n");
            _tc1.Width = new FixedWidth(col_width[n] + col_width[n + 1]);

            var _row1 = _cell1.AddRow();
            var _cell2 = _row1.AddCell();
            tpl.Apply(_cell2);
            var _txt2 = _cell2.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("наименование посредника");
            _cell2.Width = new FixedWidth(col_width[n]);
            n++;
            _cell2 = _row1.AddCell();
            tpl.Apply(_cell2);
            _txt2 = _cell2.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("ИНН/КПП посредника");
            _cell2.Width = new FixedWidth(col_width[n]);
            n++;

            // Columns 10 and 11 are plain single cells for the payment document and the currency.
            _cell = headerRow.AddCell();
          
            tpl.Apply(_cell);
            _txt2 = _cell.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("Номер и дата документа, подтверждающего оплату");
            _cell.Width = new FixedWidth(col_width[n]);
            n++;

            _cell = headerRow.AddCell();
            tpl.Apply(_cell);
            _txt2 = _cell.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("Наименование и код валюты");
            _cell.Width = new FixedWidth(col_width[n]);
            
            n++;

            // dest, amount
            _cell = headerRow.AddCell();

         

            // The outer cell for the amount block gets no width of its own. The widths are carried
            // by the cells of its nested table, whose first row holds three grouped captions and
            // whose second row holds one sub-caption per column from 12 to 18.
            _cell1 = _cell.AddTable();
            _cell1.Height = nestedTable.Height;
            _row1 = _cell1.AddRow();
            _cell2 = _row1.AddCell();
            tpl.Apply(_cell2);
            _txt2 = _cell2.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("Стоимость продаж по счету-фактуре разница стоимости по корректировочному счету-фактуре (включая НДС) в валюте счета фактуры");
            // The amount including VAT spans columns 12 and 13, one for the invoice currency and
            // one for roubles.
            _cell2.Width = new FixedWidth(col_width[n] + col_width[n + 1]);
            n += 2;
            _cell2 = _row1.AddCell();
            tpl.Apply(_cell2);
            _txt2 = _cell2.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("Стоимость продаж, облагаемых налогом по счету-фактуре, разница стоимости по коррректировочному счету-фактуре (без НДС) в рублях и копейках");
            // The amount excluding VAT spans columns 14 to 16, one per rate.
            _cell2.Width = new FixedWidth(col_width[n] + col_width[n + 1] + col_width[n + 2]);
            n += 3;
            _cell2 = _row1.AddCell();
            tpl.Apply(_cell2);
            _txt2 = _cell2.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("Сумма НДС по счету-фактуре, разница стоимости по корректировочному счету-фактуре в рублях и копейках по ставке");
            // The VAT amount spans columns 17 and 18; n is 19 after this block.
            _cell2.Width = new FixedWidth(col_width[n] + col_width[n + 1]);
            n += 2;

            // Exempt sales go straight into the outer header row as column 19, the double-width
            // last column, instead of into the nested amount table.
            _cell = headerRow.AddCell();
            tpl.Apply(_cell);
            _txt2 = _cell.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("Стоимость продаж, освобождаемых от налога, по счету-фактуре, разница стоимости по корректировочному счету-фактуре в рублях и копейках");
            _cell.Width = new FixedWidth(col_width[n]);

            // n is reset to 12 (8 single captions + 4) so the sub-caption row starts under the
            // first amount column and walks through to column 18.
            n = names.Count + 4;
            // Second row of the nested amount table, holding one sub-caption per column under the
            // grouped captions above.
            var rowCountry = _cell1.AddRow();
            _cell = rowCountry.AddCell();
            tpl.Apply(_cell);
            _txt2 = _cell.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("в валюте счета-фактуры");
            _cell.Width = new FixedWidth(col_width[n]);
            n++;
            _cell = rowCountry.AddCell();
            tpl.Apply(_cell);
            _txt2 = _cell.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("в рублях и копейках");
            _cell.Width = new FixedWidth(col_width[n]);
            n++;

            _cell = rowCountry.AddCell();
            tpl.Apply(_cell);
            _txt2 = _cell.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            // Columns 14, 15 and 16 carry the 18, 10 and 0 percent sub-captions of the amount
            // without VAT; columns 17 and 18 below repeat 18 and 10 percent for the tax amount.
            _txt2.AddContent("18 процентов");
            _cell.Width = new FixedWidth(col_width[n]);
            n++;
            _cell = rowCountry.AddCell();
            tpl.Apply(_cell);
            _txt2 = _cell.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("10 процентов");
            _cell.Width = new FixedWidth(col_width[n]);
            n++;
            _cell = rowCountry.AddCell();

            tpl.Apply(_cell);
            _txt2 = _cell.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("0 процентов");
            _cell.Width = new FixedWidth(col_width[n]);

            n++;
            _cell = rowCountry.AddCell();
            tpl.Apply(_cell);
            _txt2 = _cell.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("18 процентов");
            _cell.Width = new FixedWidth(col_width[n]);
            n++;
            _cell = rowCountry.AddCell();

            tpl.Apply(_cell);
            _txt2 = _cell.AddText();
            _txt2.Alignment = Params.TableParams.TextAlignment;
            _txt2.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);
            _txt2.AddContent("10 процентов");
            _cell.Width = new FixedWidth(col_width[n]);
            n++;

            // index
            headerRow = nestedTable.AddRow();
            headerRow.Height = AutoHeight.Instance;

            // Index row numbering the columns. Positions 1 to 12 print their own number and 13 and
            // 14 print 13а and 13б. Positions 15 to 20 print one less than their position, so the
            // last column shows 19.
            for (var i = 1; i <= columns; i++)
            {
                var cell = headerRow.AddCell();
                cell.Width = new FixedWidth(col_width[i - 1]);
                tpl.Apply(cell);

                var txt = cell.AddText();
                txt.Alignment = tableParams.TextAlignment;
                txt.Style = new Infragistics.Documents.Reports.Report.Text.Style(fnt, Brushes.Black);

                if (i <= 12)
                    txt.AddContent(i.ToString());
                else if (i == 13)
                    txt.AddContent("13а");
                else if (i == 14)
                    txt.AddContent("13б");
                else
                    txt.AddContent((i - 1).ToString());
            }

            // One body row per buffered record, with cell j sized by col_width[j]. Null, empty or
            // whitespace values get a dummy cell instead of text, so the bordered cell still
            // appears and later cells stay in their columns.
            for (var i = 0; i < data.Count; i++)
            {
                var tableRow = mainTable.AddRow();
                tableRow.Height = AutoHeight.Instance;
                for (var j = 0; j < data[i].Count; ++j)
                {
                    var cell = tableRow.AddCell();
                    cell.Width = new FixedWidth(col_width[j]);
                    tpl.Apply(cell);
                    if (!string.IsNullOrWhiteSpace(data[i][j]))
                    {
                        var txt = cell.AddText();
                        txt.Alignment = tableParams.TextAlignment;
                        // A new regular-weight font object is created for every non-blank cell at
                        // the same size as the header.
                        txt.Style = new Infragistics.Documents.Reports.Report.Text.Style(new Font("Courier New", (float)size), Brushes.Black); 
                      
                        txt.AddContent(data[i][j]);
                    }
                    else
                        cell.AddDummy();
                }
            }
        }


         

        /// <summary>
        /// Adds to Params.TotalPages the number of sheets MakePdf is expected to draw for this
        /// section, streaming through every КнПродСтр element. It then rewinds inputStream so
        /// MakePdf can read from the start. InvalidOperationException and XmlException become an
        /// NdsException of type XmlParse; any other error is rethrown with a section-specific
        /// message prefix.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // Rooting the serializer at КнПродСтр lets each record be deserialized on its own
                // from a subtree reader, without loading the whole document.
                var xRoot = new System.Xml.Serialization.XmlRootAttribute();
                xRoot.ElementName = "КнПродСтр";
                xRoot.IsNullable = true;
                var ser = Helper.GetSerializer(typeof(NDS_9_505.ФайлДокументКнигаПродКнПродСтр), xRoot);

                using (var xml = System.Xml.XmlReader.Create(inputStream))
                {
                    // ReadToFollowing moves to the next КнПродСтр after the current position and
                    // returns false once none remain. A book without records therefore adds
                    // nothing in this loop.
                    while (xml.ReadToFollowing("КнПродСтр"))
                    {
                        if (!Params.isNewVisNds)
                        {
                            // Form mode: every record produces at least one main sheet from
                            // ProcSection and one continuation sheet from ProcSection2.
                            Params.TotalPages += 2;

                            #region ОДИНОЧНАЯ ОБРАБОТКА

                            // Each record is fully deserialized only to count its buyers, customs
                            // declaration numbers and payment documents.
                            var page = (NDS_9_505.ФайлДокументКнигаПродКнПродСтр)ser.Deserialize(xml.ReadSubtree());

                            var count1 = 0;
                            var count2 = 0;
                            if (page != null)
                            {
                                // Extra main sheets follow the rule in ProcSection: one sheet per
                                // buyer or one per two declaration numbers, whichever is larger.
                                // With 3 buyers and 5 declaration numbers, n = max(3, ceil(5/2) =
                                // 3) = 3.
                                var n = 0;
                                if (page.СвПокуп != null)
                                    n = page.СвПокуп.Count();

                                if (page.РегНомТД != null)
                                    if ((int)Math.Ceiling((double)page.РегНомТД.Count() / 2) > n)
                                        n = (int)Math.Ceiling((double)page.РегНомТД.Count() / 2);


                                count1 += n;
                                // The first main sheet is already in the 2 added above, so only
                                // the extra sheets are counted; the example gives count1 = 2.
                                if (count1 > 0) count1--;

                                // Continuation sheets follow ProcSection2: one per payment
                                // document, with the first already counted. Two documents give
                                // count2 = 1, so the example record totals 2 + 2 + 1 = 5 sheets.
                                if (page.ДокПдтвОпл != null)
                                    count2 += page.ДокПдтвОпл.Count();
                                if (count2 > 0) count2--;
                            }
                            Params.TotalPages += count1 + count2;

                            #endregion


                        }
                        else
                        {
                            // Table mode adds one per record, however many records later share a
                            // printed page.
                            Params.TotalPages ++;

                        }
                    }
                }

                // One more for what MakePdf draws after its loop: the totals sheet, the blank main
                // sheet when there are no records, or the final table flush.
                Params.TotalPages += 1;

                // The rewind matters because MakePdf opens a new reader on the same stream and
                // must find the Документ element from the start.
                inputStream.Seek(0, SeekOrigin.Begin);

                return true;
            }
            catch (InvalidOperationException ex)
            {
                // The XmlSerializer reports malformed content as InvalidOperationException, so it
                // is reported with the book 9 file number, as a raw XmlException is.
                throw new NdsException(3, ex.Message);
            }
            catch (System.Xml.XmlException ex)
            {
                throw new NdsException(3, ex.Message);
            }
            catch (Exception ex)
            {
                // Anything else keeps its message but gains a section 9 page-counting prefix
                // through Helper.ProcException.
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 9: ", ex));
            }
        }




        /// <summary>
        /// Draws the whole section from the XML stream. It returns false as soon as terminate is
        /// found set between steps, and true when finished. Document and book attributes are read
        /// before the records because the reader only moves forward and they come first. Each
        /// record is drawn or buffered as soon as it is deserialized, so only one record object is
        /// alive at a time. Errors are mapped the same way as in CountPages.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            try
            {
                // Checking terminate before creating the reader leaves the stream unread when the
                // run is already cancelled.
                if (terminate) return false;
                using (var xml = System.Xml.XmlReader.Create(inputStream))
                {
                    var xRoot = new System.Xml.Serialization.XmlRootAttribute();
                    xRoot.ElementName = "КнПродСтр";
                    xRoot.IsNullable = true;
                    var ser = Helper.GetSerializer(typeof(ФайлДокументКнигаПродКнПродСтр), xRoot);

                    // ПризнСвед9 and НомКорр are attributes of the Документ element. GetAttribute
                    // returns null for a missing attribute, and such nulls are passed on
                    // unchanged.
                    xml.ReadToFollowing("Документ");
                    var признСвед9 = xml.GetAttribute("ПризнСвед9");
                    var номКорр = xml.GetAttribute("НомКорр");
                    // Book totals are attributes of КнигаПрод. The 20 percent totals are passed
                    // only to ProcSection3; the other totals go to every drawing method.
                    xml.ReadToFollowing("КнигаПрод");
                    var стПродБезНДС0 = xml.GetAttribute("СтПродБезНДС0");
                    var стПродОсвВсКПр = xml.GetAttribute("СтПродОсвВсКПр");
                    var сумНДСВсКПр10 = xml.GetAttribute("СумНДСВсКПр10");
                    var сумНДСВсКПр18 = xml.GetAttribute("СумНДСВсКПр18");
                    var сумНДСВсКПр20 = xml.GetAttribute("СумНДСВсКПр20");
                    var стПродБезНДС10 = xml.GetAttribute("СтПродБезНДС10");
                    var стПродБезНДС18 = xml.GetAttribute("СтПродБезНДС18");
                    var стПродБезНДС20 = xml.GetAttribute("СтПродБезНДС20");

                    ФайлДокументКнигаПродКнПродСтр page = null;
                    // first_page stays true only for the first record, so only the first main
                    // sheet receives a false flag for the form field coded 001.
                    var first_page = true;
                    // check records whether any КнПродСтр was found. page keeps the last
                    // deserialized record after the loop ends.
                    var check = false;

                    while (xml.ReadToFollowing("КнПродСтр"))
                    {
                        check = true;
                        if (terminate) return false;
                        // ReadSubtree limits the serializer to the current КнПродСтр element.
                        page = (ФайлДокументКнигаПродКнПродСтр)ser.Deserialize(xml.ReadSubtree());
                        if (!isNewVisNds)
                        {
                            // Main sheets and then continuation sheets are drawn for each record,
                            // in the same order and numbers that CountPages assumes.
                            ProcSection(nds, page, признСвед9, номКорр, стПродБезНДС0, стПродОсвВсКПр, сумНДСВсКПр10, сумНДСВсКПр18, стПродБезНДС10, стПродБезНДС18, first_page);
                            if (terminate) return false;
                            ProcSection2(nds, page, признСвед9, номКорр, стПродБезНДС0, стПродОсвВсКПр, сумНДСВсКПр10, сумНДСВсКПр18, стПродБезНДС10, стПродБезНДС18);
                            first_page = false;
                        }
                        else
                        {
                            // Table mode buffers the row and prints only when the batch threshold
                            // is reached.
                            ProcSectionNew(nds, page, признСвед9, номКорр, стПродБезНДС0, стПродОсвВсКПр, сумНДСВсКПр10, сумНДСВсКПр18, стПродБезНДС10, стПродБезНДС18);
                        }


                    }

                    if (terminate) return false;

                    // After the last record, form mode draws the totals sheet if any record
                    // existed. Otherwise it draws one blank main sheet with a null page and the
                    // first-page flag set.
                    if (!isNewVisNds)
                    {
                        if (check)
                        {
                            ProcSection3(nds, page, признСвед9, номКорр, стПродБезНДС0, стПродОсвВсКПр, сумНДСВсКПр10, сумНДСВсКПр18, стПродБезНДС10, стПродБезНДС18, стПродБезНДС20, сумНДСВсКПр20);
                        }
                        else
                        {
                            ProcSection(nds, null, признСвед9, номКорр, стПродБезНДС0, стПродОсвВсКПр, сумНДСВсКПр10, сумНДСВсКПр18, стПродБезНДС10, стПродБезНДС18, true);
                        }
                    }
                    else
                    {
                        // A null page forces ProcSectionNew to print whatever rows remain, or a
                        // table with only its header when the buffer is empty.
                        ProcSectionNew(nds, null, признСвед9, номКорр, стПродБезНДС0, стПродОсвВсКПр, сумНДСВсКПр10, сумНДСВсКПр18, стПродБезНДС10, стПродБезНДС18);
                    }
                    
                }

                return true;
            }
            catch (InvalidOperationException ex)
            {
                throw new NdsException(3, ex.Message);
            }
            catch (System.Xml.XmlException ex)
            {
                throw new NdsException(3, ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9: ", ex));
            }
        }



        /// <summary>
        /// Table-mode handler. It turns one record into a 20-string row matching AddTableSection9's
        /// columns and appends it to _dataListTable. When page is null or the shared batch counter
        /// has reached its limit, it lays out a landscape page set with headings, seller details,
        /// the buffered table and signature lines, then empties the buffer. It reports progress
        /// with weight _coefLimitPagesNewPrint on every call and returns true. Failures are
        /// rethrown with a prefixed message.
        /// </summary>
        private bool ProcSectionNew(Файл nds, ФайлДокументКнигаПродКнПродСтр page,
            string признСвед9, string номКорр, string стПродБезНдс0, string стПродОсвВсКПр,
            string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18)
        {
            try
            {
                if (page != null)
                {
                    var data = new List<string>();
                    // Column 0: the record's serial number, read by property name through
                    // Helper.GetPropValue.
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "НомерПор"));

                    // Column 1: operation type codes joined with "; " and no trailing separator,
                    // so codes A and B give "A; B". A missing list leaves the cell empty.
                    var a = "";
                    if (page.КодВидОпер != null)
                        for (var i = 0; i < page.КодВидОпер.Count(); i++)
                        {

                            var g = page.КодВидОпер[i];
                            a += g;
                            if (i != page.КодВидОпер.Count() - 1)
                                a += "; ";
                        }
                    data.Add(a); a = "";

                    // Columns 2 to 5 hold the number and date of the invoice, its correction, the
                    // corrective invoice and the correction of that. The ", " separator is added
                    // only when the number is non-null: number N with date D gives "N, D", while a
                    // missing number leaves just D, since C# concatenation treats null as empty.
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "НомСчФПрод") + (Helpers.Helper.GetPropValue<string>(page, "НомСчФПрод") != null ? ", " : "") + Helpers.Helper.GetPropValue<string>(page, "ДатаСчФПрод"));
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "НомИспрСчФ") + (Helpers.Helper.GetPropValue<string>(page, "НомИспрСчФ") != null ? ", " : "") + Helpers.Helper.GetPropValue<string>(page, "ДатаИспрСчФ"));
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "НомКСчФПрод") + (Helpers.Helper.GetPropValue<string>(page, "НомКСчФПрод") != null ? ", " : "") + Helpers.Helper.GetPropValue<string>(page, "ДатаКСчФПрод"));
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "НомИспрКСчФ") + (Helpers.Helper.GetPropValue<string>(page, "НомИспрКСчФ") != null ? ", " : "") + Helpers.Helper.GetPropValue<string>(page, "ДатаИспрКСчФ"));
                    // Column 6, the buyer name, is always left blank here.
                    data.Add("");
                    a = "";


                    var inn = "";
                    var kpp = "";
                    // Column 7: one INN/KPP pair per buyer, joined with "; ". An individual
                    // entrepreneur contributes only ИННФЛ, giving "inn/" with an empty KPP, and an
                    // item of neither type gives "/".
                    if (page.СвПокуп != null)
                        for (var i = 0; i < page.СвПокуп.Count(); i++)
                        {
                            // Resetting inn and kpp for each buyer stops a previous organization's
                            // KPP from appearing next to a following individual's INN.
                            inn = "";
                            kpp = "";
                            {
                                var persons = page.СвПокуп[i].Item as СвУчСдТипСведИП;

                                if (persons != null) inn = persons.ИННФЛ;
                                else
                                {
                                    var organization = page.СвПокуп[i].Item as СвУчСдТипСведЮЛ;

                                    if (organization != null)
                                    {
                                        inn = organization.ИННЮЛ;
                                        kpp = organization.КПП;
                                    }
                                }
                            }
                            a += inn + "/" + kpp;
                            if (i != page.СвПокуп.Count() - 1)
                                a += "; ";
                        }
                    data.Add(a); a = "";
                    // Column 8, the intermediary name, is always blank.
                    data.Add("");
                    a = "";

                    // Column 9: the single intermediary's INN/KPP, built the same way as for
                    // buyers; it stays empty when СвПос is absent.
                    if (page.СвПос != null)
                    {
                        inn = "";
                        kpp = "";
                        var persons = page.СвПос.Item as СвУчСдТипСведИП;

                        if (persons != null) inn = persons.ИННФЛ;
                        else
                        {
                            var organization = page.СвПос.Item as СвУчСдТипСведЮЛ;

                            if (organization != null)
                            {
                                inn = organization.ИННЮЛ;
                                kpp = organization.КПП;
                            }
                        }

                        a += inn + "/" + kpp;
                    }
                    data.Add(a); a = "";

                    // Column 10: payment documents as "number, date" pairs joined with "; ", with
                    // the comma omitted when a number is null.
                    if (page.ДокПдтвОпл != null)
                        for (var i = 0; i < page.ДокПдтвОпл.Count(); i++)
                        {
                            var docID = Helpers.Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "НомДокПдтвОпл");
                            var docDate = Helpers.Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "ДатаДокПдтвОпл");
                            a += docID + (docID != null ? ", " : "") + docDate;
                            if (i != page.ДокПдтвОпл.Count() - 1)
                                a += "; ";
                        }
                    data.Add(a); a = "";
                    // Columns 11 to 19: currency code, amounts with VAT in invoice currency and in
                    // roubles, amounts without VAT at 18, 10 and 0 percent, VAT at 18 and 10
                    // percent, and the exempt amount. That makes 20 entries, one per table column.
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "ОКВ"));
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФВ"));
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ"));
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ18"));
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ10"));
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ0"));
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "СумНДССФ18"));
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "СумНДССФ10"));
                    data.Add(Helpers.Helper.GetPropValue<string>(page, "СтоимПродОсв"));

                    _dataListTable.Add(data);

                }



                // Print on the final call (page null) or once pageBatch.Value reaches
                // PdfLimitPages × _coefLimitPagesNewPrint − 1; with a limit of 10 that is 149.
                // When pageBatch is null, only the final call prints.
                if (page == null ||
                    (pageBatch != null && pageBatch.Value >= Params.PdfLimitPages * _coefLimitPagesNewPrint - 1))
                {

                    #region Раздел9

                    var innstr = "";
                    var kppstr = string.Empty;
                    var fullName = string.Empty;

                    // firstName and lastName hold the start and end of the reporting period shown
                    // in the heading. Blank underlines are printed when the return lacks a period
                    // or a year.
                    var firstName = "____________";
                    var lastName = "____________";

                    if (nds != null && nds.Документ != null && nds.Документ.Период != null && nds.Документ.ОтчетГод != null)
                    {
                        // getPeriodNds receives the period, a fixed string argument and the year;
                        // its first two results become the period bounds.
                        var result = getPeriodNds(nds.Документ.Период, "5.05", nds.Документ.ОтчетГод);
                        firstName = result[0];
                        lastName = result[1];
                    }


                    // Seller identity: an individual gives ИННФЛ and a name built from surname,
                    // first name and patronymic, with no KPP. An organization gives ИННЮЛ, КПП and
                    // НаимОрг. The heading prints inn/kpp either way, so an individual appears as
                    // "inn/".
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        //Если представлены ФИО и ИНН
                        var sourcePersons = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;

                        if (sourcePersons != null)
                        {
                            innstr = sourcePersons.ИННФЛ;

                            fullName = sourcePersons.ФИО.Фамилия + " " + sourcePersons.ФИО.Имя + " " + sourcePersons.ФИО.Отчество;
                        }
                        else
                        {
                            var sourceOrganization = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;

                            if (sourceOrganization != null)
                            {
                                innstr = sourceOrganization.ИННЮЛ;

                                kppstr = sourceOrganization.КПП;

                                fullName = sourceOrganization.НаимОрг;
                            }
                        }
                    }

                    // Page setup is applied to the whole PdfSection at each print: landscape pages
                    // of the configured size with equal 19-unit margins on every side.
                    PdfSection.PageOrientation = Infragistics.Documents.Reports.Report.PageOrientation.Landscape;
                    PdfSection.PageSize = new PageSize(Params.PageWidth, Params.PageHeight);

                    var margins = new Margins(19f, 19f, 19f, 19f);
                    PdfSection.PageMargins = margins;

                    // Numbering starts at 1, is shown on the first page too and prints "Стр. N"
                    // centred at the bottom with a vertical offset of −6, using the small text
                    // style.
                    var numbering = PdfSection.PageNumbering;
                    numbering.First = 1;
                    numbering.SkipFirst = false;
                    numbering.Style = Params.LessTextStyle;
                    numbering.Alignment.Horizontal = Alignment.Center;
                    numbering.Alignment.Vertical = Alignment.Bottom;
                    numbering.OffsetY = -6;
                    numbering.Template = "Стр. [Page #]";


                    // Right-aligned appendix reference first, then a blank line and the centred
                    // title. Seller name, INN/KPP and period follow as separate plain lines.
                    AddText(PdfSection, new[]
                     {
                       "Приложение №5\nк постановлению Правительства РФ\nот 26 декабря 2011 г. № 1137\n(в ред. от 30 июля 2014 г.)"},
                      Params.LessTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Right);

                    AddText(PdfSection, "\n",
                        Params.NormalTextStyle);

                    AddText(PdfSection, new[] { "Книга продаж" },
                       Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);

                    AddText(PdfSection, "\n",
                       Params.NormalTextStyle);

                    AddText(PdfSection, "Продавец: " + fullName,
                                 Params.NormalTextStyle);

                    AddText(PdfSection, "Идентификационный номер и код причины постановки на учет налогоплательщика-продавца: " + innstr + "/" + kppstr,
                                Params.NormalTextStyle);
                    AddText(PdfSection, "Покупка за период: c " + firstName + " по " + lastName,
                                Params.NormalTextStyle);


                    AddText(PdfSection, "\n", Params.NormalTextStyle);

                    // The buffered rows are printed with an 8-point font that overrides the table
                    // style's size for header and body alike.
                    var size = 8;
                    AddTableSection9(ref PdfSection, Params.TableParams, _dataListTable, size);


                    AddText(PdfSection, "\n",
                       Params.NormalTextStyle);

                    AddText(PdfSection, "\n",
                     Params.NormalTextStyle);

                    // Signature block: lines for the head of the organization and for an
                    // individual entrepreneur, each with captions beneath, then a line for the
                    // registration certificate details.
                    AddText(PdfSection, "Руководитель организации или иное уполномоченное лицо            \t\t    ______________      ____________________________________________________________",
                              Params.NormalTextStyle);
                    AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)",
                              Params.NormalTextStyle);

                    AddText(PdfSection, "\n",
                      Params.NormalTextStyle);

                    AddText(PdfSection, "Индивидуальный предприниматель\t\t\t\t\t    ______________      ____________________________________________________________",
                                  Params.NormalTextStyle);

                    AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)",
                           Params.NormalTextStyle);
                    AddText(PdfSection, "\n",
                                 Params.NormalTextStyle);
                    AddText(PdfSection, "Реквизиты свидетельства о государственной регистрации индивидуального предпринимателя     ______________________________________________________________________",
                          Params.NormalTextStyle);

                    // Clearing the buffer after printing means the next batch's table starts with
                    // only the rows that arrive after this point.
                    _dataListTable.Clear();
                    #endregion

                }


                // Progress runs after every record, whether or not a batch was printed. The
                // section it returns replaces PdfSection, so later output goes to whichever
                // section it hands back.
                PdfSection = Progress(PdfSection, _coefLimitPagesNewPrint);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 1: ", ex));
            }
        }



        /// <summary>
        /// Draws the main form sheets of one record. There is one sheet per buyer, or one per pair
        /// of customs declaration numbers when those need more. Each sheet repeats the taxpayer
        /// header and shows the invoice fields coded 001 to 090, two declaration numbers, two
        /// product codes and one buyer's INN/KPP. A null page draws one sheet with every value
        /// blank, which MakePdf uses when the book has no records.
        /// </summary>
        private bool ProcSection(Файл nds, ФайлДокументКнигаПродКнПродСтр page,
            string признСвед9, string номКорр, string стПродБезНдс0, string стПродОсвВсКПр,
            string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18, bool firstPage)
        {
            try
            {
                #region ОДИНОЧНАЯ ОБРАБОТКА

                // The sheet count defaults to 1 and becomes the buyer count, raised to
                // ceil(declarations / 2) when that is larger. For example, 2 buyers and 7
                // declaration numbers give max(2, 4) = 4 sheets.
                var page_num = 1;

                if (page != null)
                {
                    if (page.СвПокуп != null)
                        page_num = page.СвПокуп.Count();

                    if (page.РегНомТД != null)
                        if ((int)Math.Ceiling((double)page.РегНомТД.Count() / 2) > page_num)
                            page_num = (int)Math.Ceiling((double)page.РегНомТД.Count() / 2);

                }

                // count indexes the declaration numbers and product codes across sheets, so sheet
                // i shows indices 2i and 2i + 1 of both lists.
                var count = 0;
                for (var i = 0; i < page_num; ++i)
                {
                    // Each sheet is a page of the configured size drawn at absolute coordinates.
                    // Its canvas uses Params.LinePen, and the image stored under s9p0_506 is
                    // placed at the top left with its black squares.
                    var pdfPg = PdfSection.AddPage();
                    pdfPg.Height = Params.PageHeight;
                    pdfPg.Width = Params.PageWidth;
                    pdfPg.AddCanvas(0f, 0f).Pen = Params.LinePen;
                    AddBarcodeWithBlackSquares(pdfPg, Params.Images["s9p0_506"], 20, 18);

                    AddText(pdfPg, 229, 23, "ИНН",
                        Params.NormalTextStyle);
                    var innstr = string.Empty;
                    var kppstr = string.Empty;

                    #region Данные о налогоплательщике
                    // The taxpayer's INN, and the KPP for an organization, are repeated on every
                    // sheet. Both stay empty when the return carries neither kind of taxpayer
                    // record.
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        //Если представлены ФИО и ИНН
                        var sourcePersons = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;

                        if (sourcePersons != null)
                        {
                            innstr = sourcePersons.ИННФЛ;

                           
                        }
                        else
                        {
                            var sourceOrganization = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;

                            if (sourceOrganization != null)
                            {
                                innstr = sourceOrganization.ИННЮЛ;

                                kppstr = sourceOrganization.КПП;

                               
                            }
                        }
                    }

                    #endregion

                    AddFormTable(ref pdfPg, Params.TableParams, 265, 18, 12, innstr, false, 1f);
                    AddText(pdfPg, 229, 53, "КПП",
                        Params.NormalTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 265, 48, 9, kppstr, false, 1f);
                    AddText(pdfPg, 440, 53, "Стр.",
                        Params.NormalTextStyle);
                    // The page counter is printed as three zero-padded digits, so page 7 appears
                    // as 007. Params.PageNumber is only read here.
                    AddFormTable(ref pdfPg, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture), false, 1f);

                    AddText(pdfPg, 671, 107, "Индекс 0000090", Params.BoldTextStyle);

                    AddText(pdfPg, 0, 136, new[] { "Раздел 9. Сведения из книги продаж об операциях, отражаемых за истекший налоговый период" },
                        Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);
                    AddText(pdfPg, 723, 135, "1",
                        Params.BoldTextStyle6);
                    AddText(pdfPg, 129, 165, "Показатели", Params.ItalicTextStyle);
                    AddText(pdfPg, 159, 189, "1", Params.ItalicTextStyle);

                    AddText(pdfPg, 302, 165, "Код строки", Params.ItalicTextStyle);
                    AddText(pdfPg, 328, 189, "2", Params.ItalicTextStyle);

                    AddText(pdfPg, 509, 165, "Значения показателей", Params.ItalicTextStyle);
                    AddText(pdfPg, 564, 189, "3", Params.ItalicTextStyle);


                    AddText(pdfPg, 19, 212, new[] { "Признак актуальности ранее представленных", "сведений" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 321, 220, "001", Params.NormalTextStyle);
                    AddText(pdfPg, 73, 226, "2",
                        Params.LessTextStyle6);
                    // The relevance flag receives !firstPage, which is false only on the first
                    // sheet of the first record. firstPage is then cleared, so every later sheet
                    // of this record passes true.
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 210, 1, признСвед9, !firstPage, 1);
                    firstPage = false;

                    AddText(pdfPg, 19, 264, new[] { "Порядковый номер" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 321, 264, "005", Params.NormalTextStyle);
                    // Serial number in a 12-cell row, blank when page is null.
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 258, 12, Helpers.Helper.GetPropValue<string>(page, "НомерПор"), false, 1f);

                    AddText(pdfPg, 19, 306, new[] { "Код вида операции" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 321, 306, "010", Params.NormalTextStyle);
                    // Operation codes are joined with a space after each, so A and B give "A B ",
                    // which goes into a 20-cell row.
                    var str = string.Empty;
                    if (page != null && page.КодВидОпер != null)
                    {
                        for (var i1 = 0; i1 < page.КодВидОпер.Length; ++i1)
                            str += page.КодВидОпер[i1] + " ";
                    }
                    // i > 0 is true on every sheet after the record's first. It is passed for
                    // fields whose value belongs to the whole record rather than to one buyer.
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 299, 20, str, i > 0, 1f);

                    AddText(pdfPg, 19, 347, new[] { "Номер счета-фактуры продавца" },
                       Params.NormalTextStyle);
                    AddText(pdfPg, 321, 347, "020", Params.NormalTextStyle);

                    // The invoice number's first 44 characters go into the 22-cell row beside code
                    // 020 and the rest into the 40-cell row beneath. A 50-character number puts 6
                    // characters on the second row; a missing number becomes empty.
                    var numStr = Helpers.Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 341, 22, numStr.Length > 44 ? numStr.Substring(0, 44) : numStr, i > 0);
                    var temp_num_str = numStr.Length > 44 ? numStr.Substring(44) : string.Empty;

                    AddFormTable(ref pdfPg, Params.TableParams, 16, 375, 40, temp_num_str, i > 0, 4f);




                    // Dates are split on '.' and the three parts fill boxes of 2, 2 and 4 cells
                    // with printed dots between them. Missing parts leave their boxes empty, so a
                    // value without dots lands entirely in the first box.
                    var date = Helpers.Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null
                            ? new string[0] : Helpers.Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');
                    // strlen is the running vertical position for the rest of the sheet. Each
                    // field advances it by a fixed amount, so moving or resizing one field shifts
                    // everything below it.
                    var strlen = 485;
                    AddText(pdfPg, 19, strlen, "Дата счета-фактуры продавца",
                        Params.NormalTextStyle);

                    AddText(pdfPg, 321, strlen, "030", Params.NormalTextStyle);

                    AddFormTable(ref pdfPg, Params.TableParams, 358, strlen - 6, 2, date.FirstOrDefault() ?? string.Empty, i > 0);
                    AddText(pdfPg, 404, strlen, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 415, strlen - 6, 2, date.Count() > 1 ? date[1] ?? string.Empty : string.Empty, i > 0);
                    AddText(pdfPg, 461, strlen, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 472, strlen - 6, 4, date.Count() > 2 ? date[2] ?? string.Empty : string.Empty, i > 0);

                    strlen += 40;


                    // Two declaration number fields per sheet, each caption followed 30 units
                    // lower by a 27-cell row. Indices past the end of РегНомТД print empty: with 5
                    // numbers, the third sheet shows index 4 and an empty second slot.
                    var reg = page != null ? page.РегНомТД : null;

                    for (var i1 = 0; i1 < 2; ++i1)
                    {


                        AddText(pdfPg, 19, strlen, new[] { "Регистрационный номер таможенной декларации" },
                            Params.NormalTextStyle);
                        AddText(pdfPg, 321, strlen, "035", Params.NormalTextStyle);
                        strlen += 30;
                        AddFormTable(ref pdfPg, Params.TableParams, 19, strlen - 6, 27,
                            reg != null ? (reg.Count() > count ? reg[count] : string.Empty) : string.Empty);
                        strlen += 30;

                        count++;
                    }

                    // Stepping count back by 2 makes the product codes on this sheet use the same
                    // two indices as the declaration numbers. The next loop moves count forward by
                    // two again, ready for the following sheet.
                    count -= 2;

                    var cod = page != null ? page.КодВидТовар : null;
                    for (var i1 = 0; i1 < 2; ++i1)
                    {

                        AddText(pdfPg, 19, strlen, new[] { "Код вида товара" },
                            Params.NormalTextStyle);
                        AddText(pdfPg, 321, strlen, "036", Params.NormalTextStyle);
                        AddFormTable(ref pdfPg, Params.TableParams, 358, strlen - 6, 10,
                            cod != null ? (cod.Count() > count ? cod[count] : string.Empty) : string.Empty, false, 1f);
                        strlen += 30;
                        count++;
                    }

                    strlen += 10;


                    AddText(pdfPg, 19, strlen, new[] { "Номер исправления счета-фактуры продавца" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 321, strlen, "040", Params.NormalTextStyle);
                    // Correction number in a 3-cell box; GetPropValue is called with the page even
                    // when it is null.
                    AddFormTable(ref pdfPg, Params.TableParams, 358, strlen - 6, 3, Helpers.Helper.GetPropValue<string>(page, "НомИспрСчФ"), i > 0);

                    var date2 = Helpers.Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null
                            ? new string[0] : Helpers.Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');

                    strlen += 40;
                    AddText(pdfPg, 19, strlen, "Дата исправления счета-фактуры продавца",
                        Params.NormalTextStyle);
                    AddText(pdfPg, 321, strlen, "050", Params.NormalTextStyle);

                    AddFormTable(ref pdfPg, Params.TableParams, 358, strlen - 6, 2, date2.FirstOrDefault() ?? string.Empty, i > 0, 1f);
                    AddText(pdfPg, 404, strlen, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 415, strlen - 6, 2, date2.Count() > 1 ? date2[1] ?? string.Empty : string.Empty, i > 0, 1f);
                    AddText(pdfPg, 461, strlen, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 472, strlen - 6, 4, date2.Count() > 2 ? date2[2] ?? string.Empty : string.Empty, i > 0, 1f);

                    strlen += 40;


                    AddText(pdfPg, 19, strlen, new[] { "Номер корректировочного счета-фактуры", "продавца" },
                        Params.NormalTextStyle);

                    AddText(pdfPg, 321, strlen, "060", Params.NormalTextStyle);
                    // The corrective invoice number splits at 172 characters between the 22-cell
                    // row beside code 060 and the 40-cell row placed 40 units lower; a missing
                    // number becomes empty.
                    var num3 = Helpers.Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                    AddFormTable(ref pdfPg, Params.TableParams, 358, strlen - 13, 22, num3.Length > 172 ? num3.Substring(0, 172) : num3, i > 0, 1.5f);
                    strlen += 40;
                    AddFormTable(ref pdfPg, Params.TableParams, 16, strlen - 6, 40, num3.Length > 172 ? num3.Substring(172) : string.Empty, i > 0, 2.5f);

                    var date3 = Helpers.Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null
                            ? new string[0] : Helpers.Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');

                    // The larger step clears the second row of the corrective number before the
                    // date field.
                    strlen += 70;
                    AddText(pdfPg, 19, strlen, "Дата корректировочного счета-фактуры продавца",
                        Params.NormalTextStyle);

                    AddText(pdfPg, 321, strlen, "070", Params.NormalTextStyle);

                    AddFormTable(ref pdfPg, Params.TableParams, 358, strlen - 6, 2, date3.FirstOrDefault() ?? string.Empty, i > 0);
                    AddText(pdfPg, 404, strlen, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 415, strlen - 6, 2, date3.Count() > 1 ? date3[1] ?? string.Empty : string.Empty, i > 0);
                    AddText(pdfPg, 461, strlen, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 472, strlen - 6, 4, date3.Count() > 2 ? date3[2] ?? string.Empty : string.Empty, i > 0);

                    strlen += 30;
                    AddText(pdfPg, 19, strlen, new[] { "Номер исправления корректировочного счета-", "фактуры продавца" },
                        Params.NormalTextStyle);

                    AddText(pdfPg, 321, strlen, "080", Params.NormalTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 358, strlen - 6, 3, Helpers.Helper.GetPropValue<string>(page, "НомИспрКСчФ"), i > 0);

                    var date4 = Helpers.Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null
                            ? new string[0] : Helpers.Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');

                    strlen += 35;
                    AddText(pdfPg, 19, strlen, new[] { "Дата исправления корректировочного счета-", "фактуры продавца" },
                        Params.NormalTextStyle);

                    AddText(pdfPg, 321, strlen, "090", Params.NormalTextStyle);

                    AddFormTable(ref pdfPg, Params.TableParams, 358, strlen - 6, 2, date4.FirstOrDefault() ?? string.Empty, i > 0, 1f);
                    AddText(pdfPg, 404, strlen, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 415, strlen - 6, 2, date4.Count() > 1 ? date4[1] ?? string.Empty : string.Empty, i > 0, 1f);
                    AddText(pdfPg, 461, strlen, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 472, strlen - 6, 4, date4.Count() > 2 ? date4[2] ?? string.Empty : string.Empty, i > 0, 1f);

                    strlen += 35;
                    AddText(pdfPg, 19, strlen, new[] { "ИНН / КПП покупателя" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 321, strlen, "100", Params.NormalTextStyle);
                    AddText(pdfPg, 147, strlen, "3", Params.LessTextStyle6);

                    // Sheet i shows buyer i. Sheets beyond the buyer list, which exist when
                    // declaration numbers need more sheets, show empty INN and KPP.
                    var inn = string.Empty;
                    var kpp = string.Empty;
                    if (page != null && page.СвПокуп != null && page.СвПокуп.Count() > i)
                    {
                        inn = string.Empty;
                        kpp = string.Empty;
                        var persons = page.СвПокуп[i].Item as СвУчСдТипСведИП;

                        if (persons != null) inn = persons.ИННФЛ;
                        else
                        {
                            var organization = page.СвПокуп[i].Item as СвУчСдТипСведЮЛ;

                            if (organization != null)
                            {
                                inn = organization.ИННЮЛ;
                                kpp = organization.КПП;
                            }
                        }
                    }
                    // Here the flag argument is set whenever the value is empty. This covers
                    // individuals' KPP and sheets without a buyer, rather than following the i > 0
                    // pattern.
                    AddFormTable(ref pdfPg, Params.TableParams, 358, strlen - 6, 12, inn, string.IsNullOrEmpty(inn));

                    AddText(pdfPg, 591, strlen - 3, "/",
                        Params.BigTextStyle16);
                    AddFormTable(ref pdfPg, Params.TableParams, 604, strlen - 6, 9, kpp, string.IsNullOrEmpty(kpp));

                    strlen += 40;
                    // Footnotes 1 to 3 explain the superscripts placed next to the section title,
                    // the relevance flag and the buyer field, each stacked 14 units below the
                    // last.
                    AddText(pdfPg, 58, strlen, "1", Params.LessTextStyle6);
                    AddText(pdfPg, 65, strlen + 2, "Заполняется необходимое количество листов данного приложения.", Params.LessTextStyle8);
                    strlen += 14;
                    AddText(pdfPg, 58, strlen, "2", Params.LessTextStyle6);
                    AddText(pdfPg, 65, strlen + 2, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
                    strlen += 14;
                    AddText(pdfPg, 58, strlen, "3", Params.LessTextStyle6);
                    AddText(pdfPg, 65, strlen + 2, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);

                    // Every sheet ends with the bottom black squares and a progress call of weight
                    // 0. PdfSection is replaced by the section Progress returns before the next
                    // sheet is added.
                    AddBlackSquaresAtBottom(pdfPg);
                    PdfSection = Progress(PdfSection, 0);
                }
                #endregion

                return true;
            }

            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Draws the continuation sheets of one record, one per payment document with at least one.
        /// Each repeats the taxpayer header and shows the intermediary's INN/KPP on the first sheet
        /// only, then the i-th payment document's number and date. The currency and all amounts
        /// follow; they are the same on every sheet and are drawn with the flag i &gt; 0 on the
        /// later ones.
        /// </summary>
        private bool ProcSection2(Файл nds, ФайлДокументКнигаПродКнПродСтр page,
            string признСвед9, string номКорр, string стПродБезНдс0, string стПродОсвВсКПр,
            string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18)
        {
            try
            {
                #region ОДИНОЧНАЯ ОБРАБОТКА

                // Three payment documents give three sheets; a null page or a missing list gives
                // one sheet.
                var page_num = 1;

                if (page != null && page.ДокПдтвОпл != null)
                    page_num = page.ДокПдтвОпл.Count();


                for (var i = 0; i < page_num; ++i)
                {
                    var pdfPg = PdfSection.AddPage();
                    pdfPg.Height = Params.PageHeight;
                    pdfPg.Width = Params.PageWidth;
                    pdfPg.AddCanvas(0f, 0f).Pen = Params.LinePen;
                    // The image stored under s9p1_506 identifies the continuation sheet, in the
                    // same position as on the main sheet.
                    AddBarcodeWithBlackSquares(pdfPg, Params.Images["s9p1_506"], 20, 18);
                    AddText(pdfPg, 229, 23, "ИНН",
                        Params.NormalTextStyle);
                    var innstr = string.Empty;
                    var kppstr = string.Empty;

                    #region Данные о налогоплательщике
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        //Если представлены ФИО и ИНН
                        var sourcePersons = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;

                        if (sourcePersons != null)
                        {
                            innstr = sourcePersons.ИННФЛ;
                        }
                        else
                        {
                            var sourceOrganization = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;

                            if (sourceOrganization != null)
                            {
                                innstr = sourceOrganization.ИННЮЛ;

                                kppstr = sourceOrganization.КПП;
                            }
                        }
                    }

                    #endregion

                    AddFormTable(ref pdfPg, Params.TableParams, 265, 18, 12, innstr, false, 1f);
                    AddText(pdfPg, 229, 53, "КПП",
                        Params.NormalTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 265, 48, 9, kppstr, false, 1f);
                    AddText(pdfPg, 440, 53, "Стр.",
                        Params.NormalTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture), false, 1f);

                    AddText(pdfPg, 546, 95, "Продолжение раздела 9 декларации",
                        Params.NormalTextStyle10);

                    AddText(pdfPg, 129, 122, "Показатели", Params.ItalicTextStyle);
                    AddText(pdfPg, 159, 141, "1", Params.ItalicTextStyle);

                    AddText(pdfPg, 302, 122, "Код строки", Params.ItalicTextStyle);
                    AddText(pdfPg, 328, 141, "2", Params.ItalicTextStyle);
                    AddText(pdfPg, 509, 122, "Значения показателей", Params.ItalicTextStyle);
                    AddText(pdfPg, 564, 141, "3", Params.ItalicTextStyle);


                    AddText(pdfPg, 19, 169, new[] { "ИНН / КПП посредника (комиссионера, агента)" },
                        Params.NormalTextStyle);

                    AddText(pdfPg, 322, 168, "110", Params.NormalTextStyle);
                    var inn = string.Empty;
                    var kpp = string.Empty;
                    // The intermediary is shown only when i is 0. Later sheets of the record leave
                    // the box empty, and the empty value sets the flag argument.
                    if (page != null && page.СвПос != null && i == 0)
                    {
                        inn = string.Empty;
                        kpp = string.Empty;
                        var persons = page.СвПос.Item as СвУчСдТипСведИП;

                        if (persons != null) inn = persons.ИННФЛ;
                        else
                        {
                            var organization = page.СвПос.Item as СвУчСдТипСведЮЛ;

                            if (organization != null)
                            {
                                inn = organization.ИННЮЛ;
                                kpp = organization.КПП;
                            }
                        }
                    }
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 163, 12, inn, string.IsNullOrEmpty(inn));

                    AddText(pdfPg, 591, 164, "/",
                        Params.BigTextStyle16);
                    AddFormTable(ref pdfPg, Params.TableParams, 604, 163, 9, kpp, string.IsNullOrEmpty(kpp));
                    AddText(pdfPg, 19, 217, new[] { "Номер документа, подтверждающего оплату" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 271, 217, "1", Params.LessTextStyle6);

                    AddText(pdfPg, 322, 217, "120", Params.NormalTextStyle);
                    // Number and date of payment document i. A null page, a missing list or an
                    // index past its end all give an empty string.
                    var str1 = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty : (page.ДокПдтвОпл.Count() > i ? Helpers.Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "НомДокПдтвОпл") ?? string.Empty : string.Empty);
                    var str2 = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty : (page.ДокПдтвОпл.Count() > i ? Helpers.Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "ДатаДокПдтвОпл") : string.Empty);

                    // Payment document numbers split at 172 characters between the 22-cell row and
                    // the 40-cell row below it. The flag for both rows follows whether the number
                    // is empty.
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 206, 22,
                        str1.Length > 172 ? str1.Substring(0, 172) : str1, string.IsNullOrEmpty(str1), 1.5f);


                    AddFormTable(ref pdfPg, Params.TableParams, 16, 250, 40,
                        str1.Length > 172 ? str1.Substring(172) : string.Empty, string.IsNullOrEmpty(str1), 2.5f);

                    // The date is split on '.' as on the main sheet. The flag for its three boxes
                    // follows whether the date string is empty.
                    var date = str2 == null ? new string[0] : str2.Split('.');
                    AddText(pdfPg, 19, 344, new[] { "Дата документа, подтверждающего оплату" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 261, 342, "1", Params.LessTextStyle6);
                    AddText(pdfPg, 322, 343, "130", Params.NormalTextStyle);

                    AddFormTable(ref pdfPg, Params.TableParams, 358, 337, 2, date.FirstOrDefault() ?? string.Empty, string.IsNullOrEmpty(str2));
                    AddText(pdfPg, 404, 341, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 415, 337, 2, date.Count() > 1 ? date[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(str2));
                    AddText(pdfPg, 461, 341, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 472, 337, 4, date.Count() > 2 ? date[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(str2));

                    AddText(pdfPg, 19, 396, new[] { "Код валюты по ОКВ" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 322, 396, "140", Params.NormalTextStyle);
                    // Currency code in a 3-cell box, with the continuation-sheet flag on sheets
                    // after the first.
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 398, 3, Helpers.Helper.GetPropValue<string>(page, "ОКВ"), i > 0);

                    AddText(pdfPg, 19, 444, new[] { "Стоимость продаж по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре", "(включая налог):" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 26, 495, "в валюте счета-фактуры",
                        Params.NormalTextStyle);
                    AddText(pdfPg, 26, 548, "в рублях и копейках",
                        Params.NormalTextStyle);
                    AddText(pdfPg, 322, 492, "150", Params.NormalTextStyle);
                    AddText(pdfPg, 322, 545, "160", Params.NormalTextStyle);

                    // Amounts are split on '.' into the whole part (17 cells) and the fraction (2
                    // cells), with a printed dot between them. "1234.56" gives "1234" and "56",
                    // while "1234" leaves the fraction boxes empty. A missing value becomes an
                    // empty string, which splits into one empty element.
                    var a = page != null ? Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФВ") ?? string.Empty : string.Empty;
                    var ass = a == null ? new string[0] : a.Split('.');
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 487, 17, ass.Any() ? ass[0] : string.Empty, i > 0);
                    AddText(pdfPg, 687, 491, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 698, 487, 2, ass.Count() > 1 ? ass[1] : string.Empty, i > 0);

                    var b = page != null ? Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ") ?? string.Empty : string.Empty;
                    var bss = b == null ? new string[0] : b.Split('.');
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 540, 17, bss.Any() ? bss[0] : string.Empty, i > 0);
                    AddText(pdfPg, 687, 544, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 698, 540, 2, bss.Count() > 1 ? bss[1] : string.Empty, i > 0);

                    // Amounts without VAT per rate: codes 170, 175, 180 and 190 stand for 20, 18,
                    // 10 and 0 percent, each row 53 units below the previous one.
                    AddText(pdfPg, 19, 594, new[] { "Стоимость продаж, облагаемых налогом, по", "счету-фактуре, разница стоимости по", "корректировочному счету-фактуре (без налога) в", "рублях и копейках, по ставке:" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 26, 657, "20%",
                        Params.NormalTextStyle);
                    AddText(pdfPg, 26, 710, "18%",
                        Params.NormalTextStyle);
                    AddText(pdfPg, 26, 763, "10%",
                        Params.NormalTextStyle);
                    AddText(pdfPg, 26, 816, "0%",
                        Params.NormalTextStyle);
                    AddText(pdfPg, 322, 656, "170", Params.NormalTextStyle);
                    AddText(pdfPg, 322, 709, "175", Params.NormalTextStyle);
                    AddText(pdfPg, 322, 762, "180", Params.NormalTextStyle);
                    AddText(pdfPg, 322, 815, "190", Params.NormalTextStyle);

                    // Each rate reads its own property by name, here СтоимПродСФ20, and uses the
                    // same whole/fraction split as above.
                    var c = page != null ? Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ20") ?? string.Empty : string.Empty;
                    var css = c == null ? new string[0] : c.Split('.');
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 651, 17, css.Any() ? css[0] : string.Empty, i > 0);
                    AddText(pdfPg, 687, 655, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 698, 651, 2, css.Count() > 1 ? css[1] : string.Empty, i > 0);

                    var d = page != null ? Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ18") ?? string.Empty : string.Empty;
                    var dss = d == null ? new string[0] : d.Split('.');
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 704, 17, dss.Any() ? dss[0] : string.Empty, i > 0);
                    AddText(pdfPg, 687, 708, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 698, 704, 2, dss.Count() > 1 ? dss[1] : string.Empty, i > 0);

                    var e = page != null ? Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ10") ?? string.Empty : string.Empty;
                    var ess = e == null ? new string[0] : e.Split('.');
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 756, 17, ess.Any() ? ess[0] : string.Empty, i > 0);
                    AddText(pdfPg, 687, 760, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 698, 756, 2, ess.Count() > 1 ? ess[1] : string.Empty, i > 0);

                    var f = page != null ? Helpers.Helper.GetPropValue<string>(page, "СтоимПродСФ0") ?? string.Empty : string.Empty;
                    var fss = f == null ? new string[0] : f.Split('.');
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 808, 17, fss.Any() ? fss[0] : string.Empty, i > 0);
                    AddText(pdfPg, 687, 812, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 698, 808, 2, fss.Count() > 1 ? fss[1] : string.Empty, i > 0);

                    // VAT amounts per rate: codes 200, 205 and 210 for 20, 18 and 10 percent.
                    AddText(pdfPg, 19, 831, new[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре", "в рублях и копейках, по ставке:" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 26, 880, "20%",
                        Params.NormalTextStyle);
                    AddText(pdfPg, 26, 933, "18%",
                        Params.NormalTextStyle);
                    AddText(pdfPg, 26, 986, "10%",
                        Params.NormalTextStyle);
                    AddText(pdfPg, 322, 879, "200", Params.NormalTextStyle);
                    AddText(pdfPg, 322, 932, "205", Params.NormalTextStyle);
                    AddText(pdfPg, 322, 985, "210", Params.NormalTextStyle);

                    var g = page != null ? Helpers.Helper.GetPropValue<string>(page, "СумНДССФ20") ?? string.Empty : string.Empty;
                    var gss = g == null ? new string[0] : g.Split('.');
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 874, 17, gss.Any() ? gss[0] : string.Empty, i > 0);
                    AddText(pdfPg, 687, 878, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 698, 874, 2, gss.Count() > 1 ? gss[1] : string.Empty, i > 0);

                    var h = page != null ? Helpers.Helper.GetPropValue<string>(page, "СумНДССФ18") ?? string.Empty : string.Empty;
                    var hss = h == null ? new string[0] : h.Split('.');
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 927, 17, hss.Any() ? hss[0] : string.Empty, i > 0);
                    AddText(pdfPg, 687, 931, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 698, 927, 2, hss.Count() > 1 ? hss[1] : string.Empty, i > 0);

                    var j = page != null ? Helpers.Helper.GetPropValue<string>(page, "СумНДССФ10") ?? string.Empty : string.Empty;
                    var jss = j == null ? new string[0] : j.Split('.');
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 983, 17, jss.Any() ? jss[0] : string.Empty, i > 0);
                    AddText(pdfPg, 687, 987, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 698, 983, 2, jss.Count() > 1 ? jss[1] : string.Empty, i > 0);

                    AddText(pdfPg, 19, 1021, new[] { "Стоимость продаж, освобождаемых от налога, по", "счету-фактуре, разница стоимости по", "корректировочному счету-фактуре в рублях и", "копейках" },
                        Params.NormalTextStyle);
                    AddText(pdfPg, 322, 1025, "220", Params.NormalTextStyle);

                    // Exempt sales amount, code 220, split into whole and fractional boxes like
                    // the others.
                    var k = page != null ? Helpers.Helper.GetPropValue<string>(page, "СтоимПродОсв") ?? string.Empty : string.Empty;
                    var kss = k == null ? new string[0] : k.Split('.');
                    AddFormTable(ref pdfPg, Params.TableParams, 358, 1019, 17, kss.Any() ? kss[0] : string.Empty, i > 0);
                    AddText(pdfPg, 687, 1023, ".", Params.TitleTextStyle);
                    AddFormTable(ref pdfPg, Params.TableParams, 698, 1019, 2, kss.Count() > 1 ? kss[1] : string.Empty, i > 0);

                    // The footnote explains the superscript next to the payment document fields.
                    AddText(pdfPg, 58, 1090, "1", Params.LessTextStyle6);
                    AddText(pdfPg, 65, 1092, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);
                    AddBlackSquaresAtBottom(pdfPg);
                    PdfSection = Progress(PdfSection, 0);
                }
                #endregion



                return true;
            }

            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 2: ", ex));
            }
        }

        /// <summary>
        /// Draws the single totals sheet after all records. It holds the book-level sales without
        /// VAT at 20, 18, 10 and 0 percent (codes 230 to 250), VAT at 20, 18 and 10 percent (260 to
        /// 270) and the exempt total (280). All values come from the КнигаПрод attributes read in
        /// MakePdf. Each is split on '.' into 17 whole cells and 2 fractional cells.
        /// </summary>
        private bool ProcSection3(Файл nds, ФайлДокументКнигаПродКнПродСтр page,
            string признСвед9, string номКорр, string стПродБезНдс0, string стПродОсвВсКПр,
            string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18, string стПродБезНдс20, string сумНдсвсКПр20)
        {
            try
            {
                #region ОДИНОЧНАЯ ОБРАБОТКА

                var pdfPg = PdfSection.AddPage();
                pdfPg.Height = Params.PageHeight;
                pdfPg.Width = Params.PageWidth;
                pdfPg.AddCanvas(0f, 0f).Pen = Params.LinePen;
                // The image stored under s9p2_506 marks the totals sheet.
                AddBarcodeWithBlackSquares(pdfPg, Params.Images["s9p2_506"], 20, 18);

                AddText(pdfPg, 229, 23, "ИНН",
                    Params.NormalTextStyle);
                var innstr = string.Empty;
                var kppstr = string.Empty;

                #region Данные о налогоплательщике
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    //Если представлены ФИО и ИНН
                    var sourcePersons = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;

                    if (sourcePersons != null)
                    {
                        innstr = sourcePersons.ИННФЛ;
                    }
                    else
                    {
                        var sourceOrganization = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;

                        if (sourceOrganization != null)
                        {
                            innstr = sourceOrganization.ИННЮЛ;

                            kppstr = sourceOrganization.КПП;
                        }
                    }
                }

                #endregion

                AddFormTable(ref pdfPg, Params.TableParams, 265, 18, 12, innstr, false, 1f);
                AddText(pdfPg, 229, 53, "КПП",
                    Params.NormalTextStyle);
                AddFormTable(ref pdfPg, Params.TableParams, 265, 48, 9, kppstr, false, 1f);
                AddText(pdfPg, 440, 53, "Стр.",
                    Params.NormalTextStyle);
                AddFormTable(ref pdfPg, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture), false, 1f);

                AddText(pdfPg, 546, 95, "Продолжение раздела 9 декларации",
                    Params.NormalTextStyle10);

                AddText(pdfPg, 129, 122, "Показатели", Params.ItalicTextStyle);
                AddText(pdfPg, 159, 141, "1", Params.ItalicTextStyle);

                AddText(pdfPg, 302, 122, "Код строки", Params.ItalicTextStyle);
                AddText(pdfPg, 328, 141, "2", Params.ItalicTextStyle);
                AddText(pdfPg, 509, 122, "Значения показателей", Params.ItalicTextStyle);
                AddText(pdfPg, 564, 141, "3", Params.ItalicTextStyle);


                AddText(pdfPg, 19, 161, new[] { "Всего стоимость продаж по книге продаж (без", "налога) в рублях и копейках, по ставке:" },
                    Params.NormalTextStyle);
                AddText(pdfPg, 240, 174, "1",
                    Params.LessTextStyle6);
                AddText(pdfPg, 26, 205, "20%",
                    Params.NormalTextStyle);
                AddText(pdfPg, 26, 266, "18%",
                    Params.NormalTextStyle);
                AddText(pdfPg, 26, 326, "10%",
                    Params.NormalTextStyle);
                AddText(pdfPg, 26, 386, "0%",
                    Params.NormalTextStyle);
                AddText(pdfPg, 322, 204, "230", Params.NormalTextStyle);
                AddText(pdfPg, 322, 265, "235", Params.NormalTextStyle);
                AddText(pdfPg, 322, 325, "240", Params.NormalTextStyle);
                AddText(pdfPg, 322, 385, "250", Params.NormalTextStyle);

                // A null attribute becomes an empty string, and splitting that yields one empty
                // element. a.Any() is therefore always true here, and a missing total prints empty
                // whole-part cells.
                var a = (стПродБезНдс20 ?? string.Empty).Split('.');
                AddFormTable(ref pdfPg, Params.TableParams, 358, 199, 17, a.Any() ? a[0] : string.Empty);
                AddText(pdfPg, 687, 203, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPg, Params.TableParams, 698, 199, 2, a.Count() > 1 ? a[1] : string.Empty);

                var b = (стПродБезНдс18 ?? string.Empty).Split('.');
                AddFormTable(ref pdfPg, Params.TableParams, 358, 259, 17, b.Any() ? b[0] : string.Empty);
                AddText(pdfPg, 687, 263, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPg, Params.TableParams, 698, 259, 2, b.Count() > 1 ? b[1] : string.Empty);

                var c = (стПродБезНдс10 ?? string.Empty).Split('.');
                AddFormTable(ref pdfPg, Params.TableParams, 358, 321, 17, c.Any() ? c[0] : string.Empty);
                AddText(pdfPg, 687, 325, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPg, Params.TableParams, 698, 321, 2, c.Count() > 1 ? c[1] : string.Empty);

                var d = (стПродБезНдс0 ?? string.Empty).Split('.');
                AddFormTable(ref pdfPg, Params.TableParams, 358, 383, 17, d.Any() ? d[0] : string.Empty);
                AddText(pdfPg, 687, 387, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPg, Params.TableParams, 698, 383, 2, d.Count() > 1 ? d[1] : string.Empty);
                AddText(pdfPg, 19, 412, new[] { "Всего сумма налога по книге продаж в рублях и", "копейках, по ставке:" },
                    Params.NormalTextStyle);

                AddText(pdfPg, 136, 426, "1",
                    Params.LessTextStyle6);

                AddText(pdfPg, 26, 457, "20%",
                    Params.NormalTextStyle);
                AddText(pdfPg, 26, 517, "18%",
                    Params.NormalTextStyle);
                AddText(pdfPg, 26, 577, "10%",
                    Params.NormalTextStyle);
                AddText(pdfPg, 322, 456, "260", Params.NormalTextStyle);
                AddText(pdfPg, 322, 516, "265", Params.NormalTextStyle);
                AddText(pdfPg, 322, 576, "270", Params.NormalTextStyle);

                var e = (сумНдсвсКПр20 ?? string.Empty).Split('.');
                AddFormTable(ref pdfPg, Params.TableParams, 358, 451, 17, e.Any() ? e[0] : string.Empty);
                AddText(pdfPg, 687, 455, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPg, Params.TableParams, 698, 451, 2, e.Count() > 1 ? e[1] : string.Empty);

                var f = (сумНдсвсКПр18 ?? string.Empty).Split('.');
                AddFormTable(ref pdfPg, Params.TableParams, 358, 511, 17, f.Any() ? f[0] : string.Empty);
                AddText(pdfPg, 687, 515, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPg, Params.TableParams, 698, 511, 2, f.Count() > 1 ? f[1] : string.Empty);

                var g = (сумНдсвсКПр10 ?? string.Empty).Split('.');
                AddFormTable(ref pdfPg, Params.TableParams, 358, 571, 17, g.Any() ? g[0] : string.Empty);
                AddText(pdfPg, 687, 575, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPg, Params.TableParams, 698, 571, 2, g.Count() > 1 ? g[1] : string.Empty);

                AddText(pdfPg, 19, 633, new[] { "Всего стоимость продаж, освобождаемых от", "налога, по книге продаж в рублях и копейках" },
                    Params.NormalTextStyle);
                AddText(pdfPg, 271, 647, "1",
                    Params.LessTextStyle6);
                AddText(pdfPg, 322, 637, "280", Params.NormalTextStyle);

                var h = (стПродОсвВсКПр ?? string.Empty).Split('.');
                AddFormTable(ref pdfPg, Params.TableParams, 358, 631, 17, h.Any() ? h[0] : string.Empty);
                AddText(pdfPg, 687, 634, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPg, Params.TableParams, 698, 631, 2, h.Count() > 1 ? h[1] : string.Empty);

                // The footnote states that these totals are given on the last page, which matches
                // MakePdf calling this method once after the loop.
                AddText(pdfPg, 58, 1020, "1", Params.LessTextStyle6);
                AddText(pdfPg, 65, 1022, "Указывается на последней странице.", Params.LessTextStyle8);

                // As with the other sheets, progress is reported with weight 0 and PdfSection
                // takes the returned section.
                AddBlackSquaresAtBottom(pdfPg);
                PdfSection = Progress(PdfSection, 0);
                #endregion



                return true;
            }

            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 3: ", ex));
            }
        }

    }
}
