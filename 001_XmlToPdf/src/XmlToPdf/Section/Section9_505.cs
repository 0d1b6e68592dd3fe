/*
 * Renders section 9 of a VAT declaration, the sales book, from an XML stream into a PDF section,
 * in one of two layouts chosen by a flag. CountPages runs first over the same stream, adds an
 * estimated page count to Params.TotalPages and rewinds the stream. MakePdf then reads the
 * КнПродСтр records one at a time and deserializes each. In the form layout each record goes to
 * ProcSection and ProcSection2, and a ProcSection3 totals page closes the section. In the table
 * layout ProcSectionNew buffers rows in _dataListTable and flushes them as a landscape table
 * through AddTableSection9. All drawing goes to the shared PdfSection, which is replaced by the
 * result of Progress after each page step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Graphics;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.IO;
using XmlToPdf.Helpers;
using NDS_9_505;
using Infragistics.Documents.Reports.Report.Section;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Section renderer for section 9. It keeps per-instance state, the pending table rows and the
    /// layout flag, which carries across the ProcSectionNew calls made by one MakePdf run.
    /// </summary>
    public class Section9_505 : SectionBase
    {
        /// <summary>
        /// Multiplier applied to Params.PdfLimitPages to get the batch size at which ProcSectionNew
        /// flushes its buffered rows. It is also the amount passed to Progress after each
        /// ProcSectionNew call. Example: with PdfLimitPages = 10, rows flush once pageBatch.Value
        /// reaches 10 * 15 - 1 = 149.
        /// </summary>
        private int _coefLimitPagesNewPrint = 15;

        /// <summary>
        /// Rows waiting to be drawn in the table layout, each a list of 20 cell strings in column
        /// order. ProcSectionNew appends one row per record and clears the list after every flush,
        /// so a row never appears in two tables.
        /// </summary>
        private List<List<string>> _dataListTable = new List<List<string>>();
        /// <summary>
        /// Chooses the layout in MakePdf: false draws form pages per record, true draws the
        /// sales-book table. CountPages reads Params.isNewVisNds instead, so both must be set alike
        /// for the page estimate to match what MakePdf draws.
        /// </summary>
        private Boolean isNewVisNds = false;
        /// <summary>
        /// Counter read by ProcSectionNew to decide on an early flush. When it is null, only the
        /// final call with a null record flushes, so all rows land in a single table.
        /// </summary>
        private Wrapper<int> pageBatch = null;
        
        /// <summary>
        /// Hands the stream, global parameters, progress callback and optional existing section to
        /// SectionBase; no state of this class is set here.
        /// </summary>
        public Section9_505(Stream inputStream, GlobalParams globalParams, Func<ISection,int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }
        /// <summary>
        /// Sets the layout flag that MakePdf checks once per record and again before the closing
        /// step. Call it before MakePdf.
        /// </summary>
        public void setIsNewVisNds(Boolean a)
        {
            this.isNewVisNds = a;
        }

        /// <summary>
        /// Supplies the counter that ProcSectionNew compares with the flush threshold on every
        /// call; leaving it unset disables early flushing.
        /// </summary>
        public void setPageBatch(Wrapper<int> a)
        {
            this.pageBatch = a;
        }

        /// <summary>
        /// Adds the landscape sales-book table to section. It has a repeating header with nested
        /// column titles, a row of column numbers, then one body row per entry of data. Header and
        /// body share the fixed widths in lstWidth, so each data row must hold at most 20 strings.
        /// data is indexed directly and must not be null. A non-zero fSize overrides the table font
        /// size, and blank values get a dummy element instead of text.
        /// </summary>
        private void AddTableSection9(ref ISection section, TableParams tableParams, List<List<string>> data = null, int fSize = 0)
        {
            Paddings paddings = new Paddings(1f, 0f);

            // One pattern gives every header and body cell the same alignment, borders and
            // padding; it is applied cell by cell as each cell is created.
            TableCellPattern tableCellPattern = new TableCellPattern
            {
                Alignment = tableParams.CellAlignment,
                Borders = tableParams.TableBorders,
                Paddings = paddings
            };

            // The outer table sizes itself automatically; only the cells carry fixed widths, so
            // the column widths below decide the overall width.
            var table = section.AddTable();
            table.Width = AutoWidth.Instance;
            table.Height = AutoHeight.Instance;

            var headerMainTable = table.Header;
            headerMainTable.Height = AutoHeight.Instance;
            // The header repeats on each page the table spans, so every printed page of the book
            // carries the column titles and numbers.
            headerMainTable.Repeat = true;
            // A zero fSize means no override, so the default size comes from Params;
            // ProcSectionNew passes 8.
            float fontSize = Params.TableParams.TextStyle.Font.Size;
            if (fSize != 0)
            {
                fontSize = fSize;
            }

            //запись заголовка            
            var headerMainCell = headerMainTable.AddCell();
            // The header is one cell holding an inner table: its first row carries the titles, its
            // second row the column numbers.
            var headerMainTableInternal = headerMainCell.AddTable();
            headerMainTableInternal.Width = AutoWidth.Instance;
            headerMainTableInternal.Height = AutoHeight.Instance;
            // Titles of the first eight columns, which span both header levels. Everything from
            // index 8 on is built by hand below, because those columns are grouped under shared
            // titles.
            List<string> lstHeader1 = new List<string>();
            lstHeader1.Add("№ п/п");
            lstHeader1.Add("Код вида операции");
            lstHeader1.Add("Номер и дата счета-фактуры продавца");
            lstHeader1.Add("Номер и дата исправления счета-фактуры продавца");
            lstHeader1.Add("Номер и дата корректировочного счета-фактуры продавца");
            lstHeader1.Add("Номер и дата исправления корректировочного счета-фактуры продавца");
            lstHeader1.Add("Наименование покупателя");
            lstHeader1.Add("ИНН/КПП покупателя");

            List<float> lstWidth = new List<float>();
            // Widths come from the page height less the top and bottom margins, the dimension that
            // runs across a landscape page. The 20 columns share it in twentieths: columns 0 and 1
            // take half a share, the last takes two, and the other 17 take one each, so the parts
            // add up to the full length. Example: 800 points gives 20, 20, seventeen columns of
            // 40, and 80.
            int countColsApp2 = 20;
            for (int i = 0; i < countColsApp2; i++)
            {
                if (i == 0 || i == 1)
                {
                    lstWidth.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / countColsApp2 / 2);
                }
                else
                {
                    if (i == countColsApp2 - 1)
                    {
                        lstWidth.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / countColsApp2 * 2);
                    }
                    else
                    {
                        lstWidth.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / countColsApp2);
                    }
                }
            }

            // One bold Courier New font at the chosen size serves every title and number cell of
            // the header.
            var headerFont = new Font("Courier New", fontSize) { Bold = true };

            var headerMainRow = headerMainTableInternal.AddRow();
            headerMainRow.Height = AutoHeight.Instance;

            // i1 walks the width list as header cells are added, so each title cell is exactly as
            // wide as the columns beneath it.
            int i1 = 0;
            for (int i = 0; i < lstHeader1.Count; i++)
            {
                var headerCell = headerMainRow.AddCell();
                // The first eight titles take the widths of columns 0 to 7 one to one.
                headerCell.Width = new FixedWidth(lstWidth[i]);
                tableCellPattern.Apply(headerCell);
                var headerText = headerCell.AddText();
                headerText.Alignment = Params.TableParams.TextAlignment;
                headerText.Style = new Style(headerFont, Brushes.Black);
                headerText.AddContent(lstHeader1[i]);
            }
            // After the simple titles, i1 is 8, the first grouped column.
            i1 = lstHeader1.Count;

            var headerMainCell1 = headerMainRow.AddCell();
            // Intermediary group: one cell as wide as columns 8 and 9, holding a nested table with
            // the group title above the name and INN/KPP sub-titles.
            headerMainCell1.Width = new FixedWidth(lstWidth[i1] + lstWidth[i1 + 1]);
            var headerMainTableInternal1 = headerMainCell1.AddTable();

            headerMainTableInternal1.Height = headerMainTableInternal.Height;
            headerMainTableInternal1.Width = AutoWidth.Instance;
            var cellRow = headerMainTableInternal1.AddRow().AddCell();
            tableCellPattern.Apply(cellRow);
            var text = cellRow.AddText();
            text.Alignment = Params.TableParams.TextAlignment;
            text.Style = new Style(headerFont, Brushes.Black);
            // The blank lines above and below give the group title extra height inside its nested
            // table.
            text.AddContent("\n\n\nСведения о посреднике (комиссионере, агенте)\n\n\n");

            cellRow.Width = new FixedWidth(lstWidth[i1] + lstWidth[i1 + 1]);
            var headerMainRow1 = headerMainTableInternal1.AddRow();
            cellRow = headerMainRow1.AddCell();
            tableCellPattern.Apply(cellRow);
            text = cellRow.AddText();
            text.Alignment = Params.TableParams.TextAlignment;
            text.Style = new Style(headerFont, Brushes.Black);
            text.AddContent("наименование посредника");
            // Each sub-title takes the width of its own column, 8 and then 9, and i1 moves on
            // after each.
            cellRow.Width = new FixedWidth(lstWidth[i1]);
            i1++;

            cellRow = headerMainRow1.AddCell();

            tableCellPattern.Apply(cellRow);
            text = cellRow.AddText();
            text.Alignment = Params.TableParams.TextAlignment;
            text.Style = new Style(headerFont, Brushes.Black);
            text.AddContent("ИНН/КПП посредника");
            cellRow.Width = new FixedWidth(lstWidth[i1]);
            i1++;

            // Columns 10 (payment document) and 11 (currency) are plain titles that span both
            // header levels.
            headerMainCell1 = headerMainRow.AddCell();
            tableCellPattern.Apply(headerMainCell1);
            var headerMainText = headerMainCell1.AddText();
            headerMainText.Alignment = Params.TableParams.TextAlignment;
            headerMainText.Style = new Style(headerFont, Brushes.Black);
            headerMainText.AddContent("Номер и дата документа, подтверждающего оплату");
            headerMainCell1.Width = new FixedWidth(lstWidth[i1]);
            i1++;

            headerMainCell1 = headerMainRow.AddCell();
            tableCellPattern.Apply(headerMainCell1);
            var headerMainText6 = headerMainCell1.AddText();
            headerMainText6.Alignment = Params.TableParams.TextAlignment;
            headerMainText6.Style = new Style(headerFont, Brushes.Black);
            headerMainText6.AddContent("Наименование и код валюты");
            headerMainCell1.Width = new FixedWidth(lstWidth[i1]);
            i1++;

            // Amount group: a cell holding a nested table whose first row spans columns 12–13,
            // 14–16 and 17–18, and whose second row gives each of those seven columns its own
            // sub-title.
            headerMainCell1 = headerMainRow.AddCell();
            var headerMainTableInternal2 = headerMainCell1.AddTable();
            headerMainTableInternal2.Height = headerMainTableInternal.Height;
            var headerMainRow2 = headerMainTableInternal2.AddRow();
            cellRow = headerMainRow2.AddCell();

            tableCellPattern.Apply(cellRow);
            var headerMainText2 = cellRow.AddText();
            headerMainText2.Alignment = Params.TableParams.TextAlignment;
            headerMainText2.Style = new Style(headerFont, Brushes.Black);
            headerMainText2.AddContent("Стоимость продаж по счету-фактуре разница стоимости по корректировочному счету-фактуре (включая НДС) в валюте счета фактуры");
            // A grouped title is as wide as the sum of the columns it covers, and i1 then jumps
            // past them. Example: the cost-with-VAT title covers 12 and 13, leaving i1 at 14 for
            // the taxable-cost title over 14 to 16.
            cellRow.Width = new FixedWidth(lstWidth[i1] + lstWidth[i1 + 1]);
            i1 = i1 + 2;

            cellRow = headerMainRow2.AddCell();

            tableCellPattern.Apply(cellRow);
            var headerMainText3 = cellRow.AddText();
            headerMainText3.Alignment = Params.TableParams.TextAlignment;
            headerMainText3.Style = new Style(headerFont, Brushes.Black);
            headerMainText3.AddContent("Стоимость продаж, облагаемых налогом по счету-фактуре, разница стоимости по коррректировочному счету-фактуре (без НДС) в рублях и копейках");
            cellRow.Width = new FixedWidth(lstWidth[i1] + lstWidth[i1 + 1] + lstWidth[i1 + 2]);
            i1 = i1 + 3;

            cellRow = headerMainRow2.AddCell();

            tableCellPattern.Apply(cellRow);
            var headerMainText4 = cellRow.AddText();
            headerMainText4.Alignment = Params.TableParams.TextAlignment;
            headerMainText4.Style = new Style(headerFont, Brushes.Black);
            headerMainText4.AddContent("Сумма НДС по счету-фактуре, разница стоимости по корректировочному счету-фактуре в рублях и копейках по ставке");
            cellRow.Width = new FixedWidth(lstWidth[i1] + lstWidth[i1 + 1]);
            i1 = i1 + 2;

            // Column 19, the exempt-sales title, sits in the main header row after the amount
            // group, not inside the nested table, so it spans both levels.
            headerMainCell1 = headerMainRow.AddCell();
            tableCellPattern.Apply(headerMainCell1);
            var headerMainText5 = headerMainCell1.AddText();
            headerMainText5.Alignment = Params.TableParams.TextAlignment;
            headerMainText5.Style = new Style(headerFont, Brushes.Black);
            headerMainText5.AddContent("Стоимость продаж, освобождаемых от налога, по счету-фактуре, разница стоимости по корректировочному счету-фактуре в рублях и копейках");
            headerMainCell1.Width = new FixedWidth(lstWidth[i1]);



            // i1 is reset to 12 so the nested sub-title row lines up with columns 12–18 again:
            // currency and roubles in 12–13, the three taxable rates in 14–16, the two tax rates
            // in 17–18.
            i1 = lstHeader1.Count + 4;
            var headerMainRow3 = headerMainTableInternal2.AddRow();
            cellRow = headerMainRow3.AddCell();

            tableCellPattern.Apply(cellRow);
            var headerMainText7 = cellRow.AddText();
            headerMainText7.Alignment = Params.TableParams.TextAlignment;
            headerMainText7.Style = new Style(headerFont, Brushes.Black);
            headerMainText7.AddContent("в валюте счета-фактуры");
            cellRow.Width = new FixedWidth(lstWidth[i1]);
            i1++;

            cellRow = headerMainRow3.AddCell();

            tableCellPattern.Apply(cellRow);
            var headerMainText8 = cellRow.AddText();
            headerMainText8.Alignment = Params.TableParams.TextAlignment;
            headerMainText8.Style = new Style(headerFont, Brushes.Black);
            headerMainText8.AddContent("в рублях и копейках");
            cellRow.Width = new FixedWidth(lstWidth[i1]);
            i1++;

            cellRow = headerMainRow3.AddCell();

            tableCellPattern.Apply(cellRow);
            var headerMainText9 = cellRow.AddText();
            headerMainText9.Alignment = Params.TableParams.TextAlignment;
            headerMainText9.Style = new Style(headerFont, Brushes.Black);
            headerMainText9.AddContent("18 процентов");
            cellRow.Width = new FixedWidth(lstWidth[i1]);
            i1++;

            cellRow = headerMainRow3.AddCell();

            tableCellPattern.Apply(cellRow);
            var headerMainText10 = cellRow.AddText();
            headerMainText10.Alignment = Params.TableParams.TextAlignment;
            headerMainText10.Style = new Style(headerFont, Brushes.Black);
            headerMainText10.AddContent("10 процентов");
            cellRow.Width = new FixedWidth(lstWidth[i1]);
            i1++;

            cellRow = headerMainRow3.AddCell();

            tableCellPattern.Apply(cellRow);
            var headerMainText11 = cellRow.AddText();
            headerMainText11.Alignment = Params.TableParams.TextAlignment;
            headerMainText11.Style = new Style(headerFont, Brushes.Black);
            headerMainText11.AddContent("0 процентов");
            cellRow.Width = new FixedWidth(lstWidth[i1]);
            i1++;

            cellRow = headerMainRow3.AddCell();

            tableCellPattern.Apply(cellRow);
            var headerMainText12 = cellRow.AddText();
            headerMainText12.Alignment = Params.TableParams.TextAlignment;
            headerMainText12.Style = new Style(headerFont, Brushes.Black);
            headerMainText12.AddContent("18 процентов");
            cellRow.Width = new FixedWidth(lstWidth[i1]);
            i1++;

            cellRow = headerMainRow3.AddCell();

            tableCellPattern.Apply(cellRow);
            var headerMainText13 = cellRow.AddText();
            headerMainText13.Alignment = Params.TableParams.TextAlignment;
            headerMainText13.Style = new Style(headerFont, Brushes.Black);
            headerMainText13.AddContent("10 процентов");
            cellRow.Width = new FixedWidth(lstWidth[i1]);
            i1++;

            // Second header row: one number cell per column, 20 in all, with the same widths as
            // the titles above.
            var Row = headerMainTableInternal.AddRow();
            Row.Height = AutoHeight.Instance;
            for (int i = 1; i <= countColsApp2; i++)//начинаем счет с единицы, так как 13 столбец ниже разделяется на 13а и 13б
            {
                var cell = Row.AddCell();
                cell.Width = new FixedWidth(lstWidth[i - 1]);
                tableCellPattern.Apply(cell);
                var cellText = cell.AddText();
                cellText.Alignment = tableParams.TextAlignment;
                cellText.Style = new Style(headerFont, Brushes.Black);
                // Labels map the 20 cells to the form's numbering. Cells 1–12 keep their number,
                // cells 13 and 14 become 13а and 13б, and from cell 15 on the label is one less.
                // Example: cell 20 shows 19.
                if (i <= 12)
                {
                    cellText.AddContent(i.ToString());
                }
                else if (i == 13)
                {
                    cellText.AddContent("13а");
                }
                else if (i == 14)
                {
                    cellText.AddContent("13б");
                }
                else
                {
                    cellText.AddContent((i - 1).ToString());
                }
            }

            // One body row per data entry. Cell j takes the width of column j, so a row shorter
            // than 20 strings simply ends early.
            for (int i = 0; i < data.Count; i++)
            {
                var row = table.AddRow();
                row.Height = AutoHeight.Instance;
                for (int j = 0; j < data[i].Count; j++)
                {
                    var cell = row.AddCell();
                    cell.Width = new FixedWidth(lstWidth[j]);
                    tableCellPattern.Apply(cell);
                    // Empty or whitespace-only values get a dummy element instead of a text run;
                    // other values use the regular Courier New at the same size as the header.
                    if (!string.IsNullOrWhiteSpace(data[i][j]))
                    {
                        var cellText = cell.AddText();
                        cellText.Alignment = tableParams.TextAlignment;
                        cellText.Style = new Style(new Font("Courier New", fontSize), Brushes.Black);
                        cellText.AddContent(data[i][j]);
                    }
                    else
                    {
                        cell.AddDummy();
                    }
                }
            }
        }

        /// <summary>
        /// Adds the estimated page count of section 9 to Params.TotalPages, reading every КнПродСтр
        /// record once, then rewinds the stream for MakePdf. Returns true on success. XML and
        /// deserialization errors become NdsException with code 3, and any other failure is
        /// rethrown as a plain Exception with a section-9 prefix. terminate is not checked.
        /// </summary>
        public override bool CountPages(NDS_1_505.Файл nds, ref bool terminate)
        {
            try
            {

                XmlRootAttribute xmlRoot = new XmlRootAttribute("КнПродСтр");
                xmlRoot.IsNullable = true;
                // Records are deserialized one at a time with КнПродСтр as the root, so the whole
                // book is never held in memory.
                XmlSerializer ser1 = Helper.GetSerializer(typeof(NDS_9_505.ФайлДокументКнигаПродКнПродСтр), xmlRoot);
                // A reader created with default settings does not close the underlying stream when
                // disposed, which the Seek below depends on.
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    ФайлДокументКнигаПродКнПродСтр fileItem;
                    // ReadToFollowing moves forward to the next КнПродСтр element wherever it is
                    // nested, and returns false after the last one.
                    while (reader.ReadToFollowing("КнПродСтр"))
                    {
                        // Form layout: each record costs at least two pages, its form page and its
                        // continuation page, plus one extra page for each added buyer, customs
                        // pair or payment document. This mirrors the loops in ProcSection and
                        // ProcSection2.
                        if (Params.isNewVisNds != true)
                        {
                            Params.TotalPages += 2;// по предварительному подсчету страниц 1 и 2 раздела вместе без складывания
                            fileItem = (ФайлДокументКнигаПродКнПродСтр)ser1.Deserialize(reader.ReadSubtree());
                            // col_1 counts extra form pages and col_2 extra continuation pages for
                            // this record.
                            int col_1 = 0;
                            int col_2 = 0;
                            if (fileItem != null)
                            {
                                int col0 = 0;
                                if (fileItem.СвПокуп != null)
                                {
                                    col0 = fileItem.СвПокуп.Count();
                                }
                                // Two customs declaration numbers fit on one form page, so they
                                // need ceil(n/2) pages, and the larger of that and the buyer count
                                // sets the form pages. Example: 3 buyers and 5 numbers give max(3,
                                // 3) = 3, so col_1 = 2. Two payment documents give col_2 = 1, and
                                // the record costs 2 + 2 + 1 = 5 pages.
                                if (fileItem.РегНомТД != null && (int)Math.Ceiling((fileItem.РегНомТД.Count() * 1.0) / 2) > col0)
                                {
                                    col0 = (int)Math.Ceiling((fileItem.РегНомТД.Count() * 1.0) / 2);
                                }
                                col_1 += col0;
                                // One is subtracted because the first page of each kind is already
                                // in the base of two; zero stays zero.
                                if (col_1 > 0) col_1 = col_1 - 1;
                                if (fileItem.ДокПдтвОпл != null)
                                    col_2 += fileItem.ДокПдтвОпл.Count();
                                if (col_2 > 0)
                                    col_2 = col_2 - 1;
                            }
                            // Extra pages are added after both counts are settled; a record that
                            // deserializes to null adds only the base two.
                            Params.TotalPages += col_1 + col_2;
                        }
                        else
                        {
                            // Table layout: one page per record is counted as the estimate,
                            // regardless of how many rows fit on a page.
                            Params.TotalPages++;
                        }
                    }
                }
                Params.TotalPages += 1;// раздел 9, последняя страница
                // Rewinding lets MakePdf read the same stream from the start, so the stream must
                // support seeking.
                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (InvalidOperationException e)
            {
                // Преобразуем в исключение с кодом.
                throw new NdsException(3, e.Message);
            }
            catch (XmlException e)
            {
                // Преобразуем в исключение с кодом.
                throw new NdsException(3, e.Message);
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped with a section-specific message built by
                // Helper.ProcException.
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 9: ", ex));
            }
        }

        /// <summary>
        /// Draws section 9 into PdfSection from the stream, which CountPages must already have
        /// rewound. Returns false as soon as terminate is found set, and true after the closing
        /// step. Deserialization and XML errors raised here become NdsException code 3. Errors from
        /// the Proc methods arrive already wrapped as Exception, so they reach the last catch and
        /// are wrapped a second time.
        /// </summary>
        public override bool MakePdf(NDS_1_505.Файл nds, ref bool terminate)
        {
            try
            {
                // terminate is checked before starting, before and after each record, and before
                // the closing step; returning false leaves whatever was drawn so far in place.
                if (terminate)
                    return false;

                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    XmlRootAttribute xmlRoot = new XmlRootAttribute("КнПродСтр");
                    xmlRoot.IsNullable = true;
                    XmlSerializer ser = Helper.GetSerializer(typeof(NDS_9_505.ФайлДокументКнигаПродКнПродСтр), xmlRoot);
                    // Document attributes are read before the records, because the forward-only
                    // reader cannot return to them later. ProcSection uses признСвед9, and
                    // ProcSection3 uses the book totals.
                    reader.ReadToFollowing("Документ");
                    string _признСвед9 = reader.GetAttribute("ПризнСвед9");
                    string _номКорр = reader.GetAttribute("НомКорр");
                    // КнигаПрод carries the book totals as attributes. A missing attribute yields
                    // null, which ProcSection3 draws as an empty field.
                    reader.ReadToFollowing("КнигаПрод");
                    string _стПродБезНДС0 = reader.GetAttribute("СтПродБезНДС0");
                    string _стПродОсвВсКПр = reader.GetAttribute("СтПродОсвВсКПр");
                    string _сумНДСВсКПр10 = reader.GetAttribute("СумНДСВсКПр10");
                    string _сумНДСВсКПр18 = reader.GetAttribute("СумНДСВсКПр18");
                    string _стПродБезНДС10 = reader.GetAttribute("СтПродБезНДС10");
                    string _стПродБезНДС18 = reader.GetAttribute("СтПродБезНДС18");
                    ФайлДокументКнигаПродКнПродСтр fileItem = null;
                    // first lets only the very first form page go unflagged in the признак field.
                    // empty starts false and records whether any record was read.
                    bool first = true;
                    bool empty = false;
                    while (reader.ReadToFollowing("КнПродСтр"))
                    {
                        // Set on every record; after the loop it is true when the book had at
                        // least one record.
                        empty = true;
                        if (terminate)
                            return false;
                        // ReadSubtree confines the deserializer to the current record, so the
                        // outer reader stays in place for the next ReadToFollowing.
                        fileItem = (ФайлДокументКнигаПродКнПродСтр)ser.Deserialize(reader.ReadSubtree());
                        if (!isNewVisNds)
                        {
                            // Form layout: the record's form pages and then its continuation pages
                            // are drawn at once, so pages follow record order.
                            ProcSection(nds, fileItem, _признСвед9, _номКорр, _стПродБезНДС0, _стПродОсвВсКПр, _сумНДСВсКПр10, _сумНДСВсКПр18, _стПродБезНДС10, _стПродБезНДС18, first);
                            if (terminate)
                                return false;
                            ProcSection2(nds, fileItem, _признСвед9, _номКорр, _стПродБезНДС0, _стПродОсвВсКПр, _сумНДСВсКПр10, _сумНДСВсКПр18, _стПродБезНДС10, _стПродБезНДС18);
                            first = false;
                        }
                        else
                        {
                            // Table layout: the record is only buffered here; pages appear when
                            // ProcSectionNew flushes.
                            ProcSectionNew(nds, fileItem, _признСвед9, _номКорр, _стПродБезНДС0, _стПродОсвВсКПр, _сумНДСВсКПр10, _сумНДСВсКПр18, _стПродБезНДС10, _стПродБезНДС18);
                        }
                    }
                    if (terminate)
                        return false;
                    if (!isNewVisNds)
                    {
                        // With records present, the totals page closes the section. A book with no
                        // records instead gets one form page drawn with a null record and
                        // firstPage true.
                        if (empty)
                        {
                            ProcSection3(nds, fileItem, _признСвед9, _номКорр, _стПродБезНДС0, _стПродОсвВсКПр, _сумНДСВсКПр10, _сумНДСВсКПр18, _стПродБезНДС10, _стПродБезНДС18);
                        }
                        else
                        {
                            ProcSection(nds, null, _признСвед9, _номКорр, _стПродБезНДС0, _стПродОсвВсКПр, _сумНДСВсКПр10, _сумНДСВсКПр18, _стПродБезНДС10, _стПродБезНДС18, true);
                        }
                    }
                    else
                    {
                        // The final call with a null record forces the last flush, drawing any
                        // rows still buffered together with the heading and signature lines.
                        ProcSectionNew(nds, null, _признСвед9, _номКорр, _стПродБезНДС0, _стПродОсвВсКПр, _сумНДСВсКПр10, _сумНДСВсКПр18, _стПродБезНДС10, _стПродБезНДС18);
                    }
                }
                return true;
            }
            catch (InvalidOperationException e)
            {
                // Преобразуем в исключение с кодом.
                throw new NdsException(3, e.Message);
            }
            catch (XmlException e)
            {
                // Преобразуем в исключение с кодом.
                throw new NdsException(3, e.Message);
            }
            catch (Exception ex)
            {
                // As in CountPages, other failures get a section prefix; exceptions from the Proc
                // methods therefore carry two prefixes.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9: ", ex));
            }
        }

        /// <summary>
        /// Table-layout step, called once per record and once more with page null. A non-null page
        /// becomes a 20-string row appended to _dataListTable. On the null call, or when pageBatch
        /// has reached the threshold, the buffered rows are drawn as one landscape sales book with
        /// heading, table and signature lines, and the buffer is cleared. Progress is called with
        /// _coefLimitPagesNewPrint on every call, whether or not anything was drawn.
        /// </summary>
        private bool ProcSectionNew(NDS_1_505.Файл nds, ФайлДокументКнигаПродКнПродСтр page, string признСвед9, string номКорр, string стПродБезНдс0, string стПродОсвВсКПр, string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18)
        {
            try
            {
                if (page != null)
                {
                    var dataListTableString = new List<String>();
                    // Cells are added in the exact column order of AddTableSection9. Adding or
                    // dropping one shifts every later value into the wrong column.
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "НомерПор"));
                    String cellText = "";
                    if (page.КодВидОпер != null)
                    {
                        // Operation codes are joined with "; " with no trailing separator; a
                        // missing list gives an empty cell.
                        for (int i = 0; i < page.КодВидОпер.Count(); i++)
                        {
                            string a = page.КодВидОпер[i];
                            cellText += a;
                            if (i != page.КодВидОпер.Count() - 1) cellText += "; ";
                        }
                    }
                    // cellText is reused as a scratch string for several cells, so it is reset
                    // after each one is added.
                    dataListTableString.Add(cellText);
                    cellText = "";
                    // Number and date share one cell as "number, date". When the number is null,
                    // concatenation treats it as empty and the separator is skipped, so only the
                    // date remains; both null give an empty string.
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "НомСчФПрод") + (Helper.GetPropValue<string>(page, "НомСчФПрод") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаСчФПрод"));
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "НомИспрСчФ") + (Helper.GetPropValue<string>(page, "НомИспрСчФ") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаИспрСчФ"));
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "НомКСчФПрод") + (Helper.GetPropValue<string>(page, "НомКСчФПрод") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаКСчФПрод"));
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "НомИспрКСчФ") + (Helper.GetPropValue<string>(page, "НомИспрКСчФ") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаИспрКСчФ"));
                    // The buyer name column is always left empty here.
                    dataListTableString.Add("");
                    if (page.СвПокуп != null)
                    {
                        // Each buyer becomes "INN/KPP": an individual gives "INN/" with no KPP, an
                        // item of neither type gives just "/", and several buyers are joined with
                        // "; ". Example: a company and an individual give "innA/kppA; innB/".
                        for (int j = 0; j < page.СвПокуп.Count(); j++)
                        {
                            string a = "";
                            string b = "";
                            СвУчСдТипСведИП СвУчСдТипСведИП = page.СвПокуп[j].Item as СвУчСдТипСведИП;
                            if (СвУчСдТипСведИП != null)
                            {
                                a = СвУчСдТипСведИП.ИННФЛ;
                            }
                            else
                            {
                                СвУчСдТипСведЮЛ СвУчСдТипСведЮЛ = page.СвПокуп[j].Item as СвУчСдТипСведЮЛ;
                                if (СвУчСдТипСведЮЛ != null)
                                {
                                    a = СвУчСдТипСведЮЛ.ИННЮЛ;
                                    b = СвУчСдТипСведЮЛ.КПП;
                                }
                            }
                            cellText += a + "/" + b;
                            if (j != page.СвПокуп.Count() - 1) cellText += "; ";
                        }
                    }
                    dataListTableString.Add(cellText);
                    // The intermediary name column is likewise always left empty.
                    dataListTableString.Add("");
                    cellText = "";
                    // There is at most one intermediary, formatted like a buyer; without one the
                    // cell stays empty rather than showing "/".
                    if (page.СвПос != null)
                    {
                        var a = ""; var b = "";
                        СвУчСдТипСведИП СвУчСдТипСведИП = page.СвПос.Item as СвУчСдТипСведИП;
                        if (СвУчСдТипСведИП != null)
                        {
                            a = СвУчСдТипСведИП.ИННФЛ;
                        }
                        else
                        {
                            СвУчСдТипСведЮЛ СвУчСдТипСведЮЛ = page.СвПос.Item as СвУчСдТипСведЮЛ;
                            if (СвУчСдТипСведЮЛ != null)
                            {
                                a = СвУчСдТипСведЮЛ.ИННЮЛ;
                                b = СвУчСдТипСведЮЛ.КПП;
                            }
                        }
                        cellText += a + "/" + b;
                    }
                    dataListTableString.Add(cellText);
                    cellText = "";
                    if (page.ДокПдтвОпл != null)
                    {
                        // Payment documents become "number, date" joined with "; ", with the same
                        // null rule as the invoice cells.
                        for (int j = 0; j < page.ДокПдтвОпл.Count(); j++)
                        {
                            var a = Helper.GetPropValue<string>(page.ДокПдтвОпл[j], "НомДокПдтвОпл");
                            var b = Helper.GetPropValue<string>(page.ДокПдтвОпл[j], "ДатаДокПдтвОпл");
                            cellText += a + (a != null ? ", " : "")+ b;
                            if (j != page.ДокПдтвОпл.Count() - 1) cellText += "; ";
                        }
                    }
                    dataListTableString.Add(cellText);
                    cellText = "";
                    // Currency code, then the seven amounts and the exempt amount as plain
                    // strings, filling columns 11 to 19 unchanged.
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "ОКВ"));
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "СтоимПродСФВ"));
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "СтоимПродСФ"));
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "СтоимПродСФ18"));
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "СтоимПродСФ10"));
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "СтоимПродСФ0"));
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "СумНДССФ18"));
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "СумНДССФ10"));
                    dataListTableString.Add(Helper.GetPropValue<string>(page, "СтоимПродОсв"));
                    // The row holds exactly 20 strings, one per table column.
                    _dataListTable.Add(dataListTableString);
                }
                // && binds tighter than ||, so this reads: page is null, or pageBatch is set and
                // at the threshold. Example: with PdfLimitPages 10 and pageBatch.Value of 149 or
                // more, the rows buffered so far are drawn now and the next batch starts empty.
                if (page == null || pageBatch != null && pageBatch.Value >= (Params.PdfLimitPages * _coefLimitPagesNewPrint - 1))//последняя страница или достигнут лимит страниц пакета
                {
                    // Seller name and identifiers come from the whole declaration. The period
                    // bounds stay as underscore blanks when the period or year is missing.
                    String name = "";
                    string inn = string.Empty;
                    string kpp = string.Empty;
                    String begDate = "____________";
                    String endDate = "____________";
                    if (nds != null && nds.Документ != null && nds.Документ.Период != null && nds.Документ.ОтчетГод != null)
                    {
                        // getPeriodNds is read as returning the period bounds in two strings, the
                        // start at index 0 and the end at index 1.
                        String[] dates = getPeriodNds(nds.Документ.Период, "5.05", nds.Документ.ОтчетГод);
                        begDate = dates[0];
                        endDate = dates[1];
                    }
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        // An individual taxpayer gives INN and full name with no KPP; an
                        // organisation gives INN, KPP and its name; anything else leaves all three
                        // empty.
                        var fl = nds.Документ.СвНП.Item as NDS_1_505.ФайлДокументСвНПНПФЛ;
                        if (fl != null)
                        {
                            inn = fl.ИННФЛ;
                            name = fl.ФИО.Фамилия + " " + fl.ФИО.Имя + " " + fl.ФИО.Отчество;
                        }
                        else
                        {
                            var ul = nds.Документ.СвНП.Item as NDS_1_505.ФайлДокументСвНПНПЮЛ;
                            if (ul != null)
                            {
                                inn = ul.ИННЮЛ;
                                kpp = ul.КПП;
                                name = ul.НаимОрг;
                            }
                        }
                    }
                    
                    // Orientation, size, margins and numbering are set on every flush, so
                    // whichever section is current at that moment gets the landscape setup.
                    PdfSection.PageOrientation = PageOrientation.Landscape;
                    PdfSection.PageSize = new PageSize(Params.PageWidth, Params.PageHeight);

                    var pageMargins = new Margins(19, 19, 19, 19);
                    PdfSection.PageMargins = pageMargins;

                    // Page numbers start at 1 for this section and sit at the bottom left as "Стр.
                    // N", moved by OffsetY -6.
                    var pageNumbering = this.PdfSection.PageNumbering;
                    pageNumbering.First = 1;
                    pageNumbering.SkipFirst = false;
                    pageNumbering.Style = Params.LessTextStyle;
                    pageNumbering.Alignment.Horizontal = Alignment.Left;
                    pageNumbering.Alignment.Vertical = Alignment.Bottom;
                    pageNumbering.OffsetY = -6;
                    pageNumbering.Template = "Стр. [Page #]";

                    // The heading block is the right-aligned reference text, the centred title,
                    // then seller, identifier and period lines, separated by blank lines.
                    AddText(PdfSection, new string[] { "Приложение №5\nк постановлению Правительства РФ\nот 26 декабря 2011 г. № 1137\n(в ред. от 30 июля 2014 г.)" }, Params.LessTextStyle, TextAlignment.Right);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);

                    AddText(PdfSection, new string[] { "Книга продаж" }, Params.LessTitleTextStyle, TextAlignment.Center);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    AddText(PdfSection, "Продавец: " + name, Params.NormalTextStyle);
                    AddText(PdfSection, "Идентификационный номер и код причины постановки на учет налогоплательщика-продавца: " + inn + "/" + kpp, Params.NormalTextStyle);
                    AddText(PdfSection, "Продажа за период: c " + begDate + " по " + endDate, Params.NormalTextStyle);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    // Header and body cells use 8-point text instead of the default table font
                    // size.
                    var fontSize = 8;
                    // The table takes every row buffered since the last flush, so each flush
                    // produces a self-contained book with its own heading and signatures.
                    AddTableSection9(ref PdfSection, Params.TableParams, _dataListTable, fontSize);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    // Signature lines follow the table: the head of the organisation, the
                    // individual entrepreneur, and the registration details line.
                    AddText(PdfSection, "Руководитель организации или иное уполномоченное лицо            \t\t    ______________      ____________________________________________________________", Params.NormalTextStyle);
                    AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)", Params.NormalTextStyle);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    AddText(PdfSection, "Индивидуальный предприниматель\t\t\t\t\t    ______________      ____________________________________________________________", Params.NormalTextStyle);
                    AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)", Params.NormalTextStyle);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    AddText(PdfSection, "Реквизиты свидетельства о государственной регистрации индивидуального предпринимателя     ______________________________________________________________________", Params.NormalTextStyle);
                    // Clearing after drawing starts the next batch empty, so no row is drawn
                    // twice.
                    _dataListTable.Clear();
                }
                // Called after every record and after the final call alike; its result becomes the
                // section used from here on.
                PdfSection = Progress(PdfSection , _coefLimitPagesNewPrint);
                return true;
            }
            catch (Exception ex)
            {
                // Errors from this step carry a page-specific prefix before MakePdf wraps them
                // again.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Form-layout step for one record, drawing the first page of section 9 one or more times.
        /// The number of copies is the larger of the buyer count and half the customs numbers
        /// rounded up, and 1 when the record has neither list or is null. Copy b shows buyer b and
        /// customs numbers 2b and 2b+1, and repeats the record's own fields with the continuation
        /// flag set.
        /// </summary>
        private bool ProcSection(NDS_1_505.Файл nds, ФайлДокументКнигаПродКнПродСтр page, string признСвед9, string номКорр, string стПродБезНдс0, string стПродОсвВсКПр, string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18, bool firstPage)
        {
            try
            {
                // Starting at 1 means a record without buyers or customs numbers, or a null
                // record, still gets one page.
                int col = 1;
                if (page != null)
                {
                    if (page.СвПокуп != null)
                    {
                        col = page.СвПокуп.Count();
                    }
                    // Same rule as CountPages: two customs numbers per page. Example: 1 buyer and
                    // 5 customs numbers give col = 3.
                    if (page.РегНомТД != null && (int)Math.Ceiling((page.РегНомТД.Count() * 1.0) / 2) > col)
                    {
                        col = (int)Math.Ceiling((page.РегНомТД.Count() * 1.0) / 2);
                    }
                }
                // Index of the next customs number. It carries across copies, so copy b starts at
                // 2b.
                int rNomTD = 0;
		
                // Each pass draws one complete page and then reports progress, so Progress runs
                // once per copy.
                for (int b = 0; b < col; b++)
                {

                    var sectionPage = PdfSection.AddPage();
                    sectionPage.Height = Params.PageHeight;
                    sectionPage.Width = Params.PageWidth;
                    // Content is placed at absolute coordinates on a fresh page of fixed size;
                    // moving one field means shifting its neighbours by hand.
                    var canvas = sectionPage.AddCanvas(0, 0);
                    canvas.Pen = Params.LinePen;

                    AddImage(sectionPage, Params.Images["s9p0_505"], 60, 18, 88.0f, true);

                    AddText(sectionPage, 209, 23, "ИНН", Params.NormalTextStyle);

                    // Taxpayer INN and KPP for the page header. An individual has no KPP, so that
                    // field stays empty.
                    string inn = string.Empty;
                    string kpp = string.Empty;
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var fl = nds.Документ.СвНП.Item as NDS_1_505.ФайлДокументСвНПНПФЛ;
                        if (fl != null)
                        {
                            inn = fl.ИННФЛ;
                        }
                        else
                        {
                            var ul = nds.Документ.СвНП.Item as NDS_1_505.ФайлДокументСвНПНПЮЛ;
                            if (ul != null)
                            {
                                inn = ul.ИННЮЛ;
                                kpp = ul.КПП;
                            }
                        }
                    }

                    // The header fields are never flagged, so INN, KPP and page number show on
                    // every copy.
                    AddFormTable(ref sectionPage, Params.TableParams, 245, 18, 12, inn, false);

                    AddText(sectionPage, 209, 53, "КПП", Params.NormalTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 245, 48, 9, kpp, false);

                    AddText(sectionPage, 420, 53, "Стр.", Params.NormalTextStyle);

                    // The page box shows Params.PageNumber as it stands when this page is drawn,
                    // formatted with the invariant culture.
                    AddFormTable(ref sectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

                    AddText(sectionPage, 671, 107, "Индекс 0000090", Params.BoldTextStyle);

                    AddText(sectionPage, 0, 136, new string[] { "Раздел 9. Сведения из книги продаж об операциях, отражаемых за истекший налоговый период" }
                    , Params.LessTitleTextStyle, TextAlignment.Center);

                    AddText(sectionPage, 723, 135, "1", Params.BoldTextStyle6);

                    //Строка 5, 6, 7, 8

                    AddText(sectionPage, 129, 165, "Показатели", Params.ItalicTextStyle);
                    AddText(sectionPage, 159, 189, "1", Params.ItalicTextStyle);
                    AddText(sectionPage, 302, 165, "Код строки", Params.ItalicTextStyle);
                    AddText(sectionPage, 328, 189, "2", Params.ItalicTextStyle);
                    AddText(sectionPage, 509, 165, "Значения показателей", Params.ItalicTextStyle);
                    AddText(sectionPage, 564, 189, "3", Params.ItalicTextStyle);

                    AddText(sectionPage, 19, 212, new string[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
                    AddText(sectionPage, 321, 220, "001", Params.NormalTextStyle);
                    AddText(sectionPage, 73, 226, "2", Params.LessTextStyle6);

                    // The признак field is flagged on every copy except the first one drawn for
                    // the first record. Clearing firstPage afterwards makes the later copies of
                    // this record flagged too.
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 210, 1, признСвед9, !firstPage);
                    firstPage = false;

                    AddText(sectionPage, 19, 264, new string[] { "Порядковый номер" }, Params.NormalTextStyle);

                    AddText(sectionPage, 321, 264, "005", Params.NormalTextStyle);

                    // The sequence number is drawn unflagged on every copy.
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 258, 12, Helper.GetPropValue<string>(page, "НомерПор"), false);

                    //6

                    AddText(sectionPage, 19, 306, new string[] { "Код вида операции" }, Params.NormalTextStyle);

                    AddText(sectionPage, 321, 306, "010", Params.NormalTextStyle);

                    // Operation codes are joined with single spaces, leaving a trailing space,
                    // into one 20-cell field.
                    String str = String.Empty;
                    if (page != null && page.КодВидОпер != null)
                        for (int r = 0; r < page.КодВидОпер.Length; r++)
                        {
                            str = str + page.КодВидОпер[r] + " ";
                        }

                    // From here on, b > 0 sets the last flag on continuation copies for fields
                    // that belong to the record as a whole.
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 299, 20, str, b > 0);

                    AddText(sectionPage, 19, 347, new string[] { "Номер счета-фактуры продавца" }, Params.NormalTextStyle);

                    AddText(sectionPage, 321, 347, "020", Params.NormalTextStyle);
                    // Invoice numbers longer than 44 characters continue in the 40-cell field
                    // below. Example: a 50-character number puts its first 44 characters in the
                    // upper field and the other 6 in the lower one; a shorter number leaves the
                    // lower field empty.
                    string NomSchFPrd = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 341, 22, NomSchFPrd.Length > 44 ? NomSchFPrd.Substring(0, 44) : NomSchFPrd, b > 0, 1.0f, 8);

                    string NomSchFPrd_Cont = NomSchFPrd.Length > 44 ? NomSchFPrd.Substring(44) : string.Empty;
                    AddFormTable(ref sectionPage, Params.TableParams, 16, 375, 40, NomSchFPrd_Cont, b > 0, 4, 8);

                    // Dates are split on '.' into day, month and year fields of 2, 2 and 4 cells.
                    // Absent parts and a missing date give empty fields.
                    string[] dataSoprd = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');

                    // p is the running vertical position for the lower part of the page; each step
                    // adds that row's spacing.
                    int p = 485;

                    AddText(sectionPage, 19, p, "Дата счета-фактуры продавца", Params.NormalTextStyle);

                    AddText(sectionPage, 321, p, "030", Params.NormalTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 358, p - 6, 2, dataSoprd.Any() ? dataSoprd[0] ?? string.Empty : string.Empty, b > 0);

                    AddText(sectionPage, 404, p, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 415, p - 6, 2, dataSoprd.Count() > 1 ? dataSoprd[1] ?? string.Empty : string.Empty, b > 0);

                    AddText(sectionPage, 461, p, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 472, p - 6, 4, dataSoprd.Count() > 2 ? dataSoprd[2] ?? string.Empty : string.Empty, b > 0);

                    p += 40;


                    //7 номер таможенной декларации
                    string[] regNTD = null;
                    if (page != null) regNTD = page.РегНомТД;

                    // Exactly two customs slots are drawn per copy, since rNomTD enters at 2b.
                    // Each slot uses 60 points of height, and slots past the end of the list are
                    // drawn empty.
                    while (rNomTD < (b + 1) * 2)
                    {
                        AddText(sectionPage, 19, p, new string[] { "Регистрационный номер таможенной декларации" }, Params.NormalTextStyle);

                        AddText(sectionPage, 321, p, "035", Params.NormalTextStyle);

                        p += 30;

                        AddFormTable(ref sectionPage, Params.TableParams, 19, p - 6, 27,
                                regNTD != null ? (regNTD.Count() > rNomTD ? regNTD[rNomTD] : string.Empty) : string.Empty);

                        p += 30;
                        rNomTD++;
                    }

                    // The extra gap after the customs slots keeps the next rows at the same place
                    // on every copy, since the slot count is fixed.
                    p += 10;

                    AddText(sectionPage, 19, p, new string[] { "Номер исправления счета-фактуры продавца" }, Params.NormalTextStyle);

                    AddText(sectionPage, 321, p, "040", Params.NormalTextStyle);

                    // Correction numbers take a 3-cell field, and their dates follow the same
                    // split as above.
                    AddFormTable(ref sectionPage, Params.TableParams, 358, p - 6, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), b > 0);
                    string[] datIspr = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');

                    p += 40;

                    AddText(sectionPage, 19, p, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);

                    AddText(sectionPage, 321, p, "050", Params.NormalTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 358, p - 6, 2, datIspr.Any() ? datIspr[0] ?? string.Empty : string.Empty, b > 0);

                    AddText(sectionPage, 404, p, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 415, p - 6, 2, datIspr.Count() > 1 ? datIspr[1] ?? string.Empty : string.Empty, b > 0);

                    AddText(sectionPage, 461, p, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 472, p - 6, 4, datIspr.Count() > 2 ? datIspr[2] ?? string.Empty : string.Empty, b > 0);

                    p += 40;

                    AddText(sectionPage, 19, p, new string[] { "Номер корректировочного счета-фактуры", "продавца" }, Params.NormalTextStyle);

                    AddText(sectionPage, 321, p, "060", Params.NormalTextStyle);

                    string NomKSchFPrd = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                    // The corrective-invoice number breaks at 172 characters instead, continuing
                    // in the 40-cell field drawn 40 points lower with smaller text.
                    AddFormTable(ref sectionPage, Params.TableParams, 358, p - 6, 22, NomKSchFPrd.Length > 172 ? NomKSchFPrd.Substring(0, 172) : NomKSchFPrd, b > 0, 1.0f, 6);

                    p += 40;

                    AddFormTable(ref sectionPage, Params.TableParams, 16, p - 6, 40, NomKSchFPrd.Length > 172 ? NomKSchFPrd.Substring(172) : string.Empty, b > 0, 2.5f, 6);

                    string[] датаКСчФПрод = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');

                    // The next row sits 75 points further down, leaving room for the continuation
                    // field.
                    p += 75;

                    AddText(sectionPage, 19, p, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);

                    AddText(sectionPage, 321, p, "070", Params.NormalTextStyle);
                    AddFormTable(ref sectionPage, Params.TableParams, 358, p - 6, 2, датаКСчФПрод.Any() ? датаКСчФПрод[0] ?? string.Empty : string.Empty, b > 0);

                    AddText(sectionPage, 404, p, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 415, p - 6, 2, датаКСчФПрод.Count() > 1 ? датаКСчФПрод[1] ?? string.Empty : string.Empty, b > 0);

                    AddText(sectionPage, 461, p, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 472, p - 6, 4, датаКСчФПрод.Count() > 2 ? датаКСчФПрод[2] ?? string.Empty : string.Empty, b > 0);

                    p += 30;

                    // Correction of the corrective invoice uses the same number and date pattern
                    // as the plain correction above.
                    AddText(sectionPage, 19, p, new string[] { "Номер исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);

                    AddText(sectionPage, 321, p, "080", Params.NormalTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 358, p - 6, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), b > 0);

                    string[] datIsprK = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');

                    p += 40;

                    AddText(sectionPage, 19, p, new string[] { "Дата исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);

                    AddText(sectionPage, 321, p, "090", Params.NormalTextStyle);
                    AddFormTable(ref sectionPage, Params.TableParams, 358, p - 6, 2, datIsprK.Any() ? datIsprK[0] ?? string.Empty : string.Empty, b > 0);

                    AddText(sectionPage, 404, p, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 415, p - 6, 2, datIsprK.Count() > 1 ? datIsprK[1] ?? string.Empty : string.Empty, b > 0);

                    AddText(sectionPage, 461, p, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 472, p - 6, 4, datIsprK.Count() > 2 ? datIsprK[2] ?? string.Empty : string.Empty, b > 0);

                    //9 Покупатель

                    p += 40;

                    AddText(sectionPage, 19, p, new string[] { "ИНН / КПП покупателя" }, Params.NormalTextStyle);


                    AddText(sectionPage, 321, p, "100", Params.NormalTextStyle);
                    AddText(sectionPage, 147, p, "3", Params.LessTextStyle6);

                    // Only buyer b appears on copy b. Copies beyond the buyer count show empty INN
                    // and KPP, and those empty fields are flagged.
                    String inn1 = string.Empty;
                    String kpp1 = string.Empty;
                    if (page != null && page.СвПокуп != null && page.СвПокуп.Count() > b)
                    {
                        СвУчСдТипСведИП СвУчСдТипСведИП = page.СвПокуп[b].Item as СвУчСдТипСведИП;
                        if (СвУчСдТипСведИП != null)
                        {
                            inn1 = СвУчСдТипСведИП.ИННФЛ;
                        }
                        else
                        {
                            СвУчСдТипСведЮЛ СвУчСдТипСведЮЛ = page.СвПокуп[b].Item as СвУчСдТипСведЮЛ;
                            if (СвУчСдТипСведЮЛ != null)
                            {
                                inn1 = СвУчСдТипСведЮЛ.ИННЮЛ;
                                kpp1 = СвУчСдТипСведЮЛ.КПП;
                            }
                        }
                    }

                    // Here the flag follows emptiness rather than b, so a buyer shown on a
                    // continuation copy is drawn unflagged.
                    AddFormTable(ref sectionPage, Params.TableParams, 358, p - 6, 12, inn1, string.IsNullOrEmpty(inn1));

                    AddText(sectionPage, 591, p - 3, "/", Params.BigTextStyle16);

                    AddFormTable(ref sectionPage, Params.TableParams, 604, p - 6, 9, kpp1, string.IsNullOrEmpty(kpp1));

                    // Footer
                    AddText(sectionPage, 58, 993, "1", Params.LessTextStyle6);
                    // Footnotes sit at fixed positions near the bottom and are repeated on every
                    // copy.
                    AddText(sectionPage, 65, 995, "Заполняется необходимое количество листов данного приложения.", Params.LessTextStyle8);
                    AddText(sectionPage, 58, 1007, "2", Params.LessTextStyle6);
                    AddText(sectionPage, 65, 1009, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
                    AddText(sectionPage, 58, 1021, "3", Params.LessTextStyle6);
                    AddText(sectionPage, 65, 1023, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);

                    // Увеличивем переменную для прогресса
                    PdfSection = Progress(PdfSection, 0);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors from this step carry a page-specific prefix before MakePdf wraps them
                // again.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Form-layout step drawing the continuation page of section 9 for one record. There is one
        /// copy per payment document, or one when there are none or page is null. Copy b shows
        /// payment document b; the intermediary appears on the first copy only, and currency and
        /// amounts repeat with the continuation flag on later copies.
        /// </summary>
        private bool ProcSection2(NDS_1_505.Файл nds, ФайлДокументКнигаПродКнПродСтр page, string признСвед9, string номКорр, string стПродБезНдс0, string стПродОсвВсКПр, string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18)
        {
            try
            {
                // Starting at 1 gives a record without payment documents its continuation page,
                // matching the base of two pages counted in CountPages.
                int col = 1;
                if (page != null && page.ДокПдтвОпл != null)
                {
                    col = page.ДокПдтвОпл.Count();
                }

                for (int b = 0; b < col; b++)
                {
                    var sectionPage = PdfSection.AddPage();
                    sectionPage.Height = Params.PageHeight;
                    sectionPage.Width = Params.PageWidth;
                    var canvas = sectionPage.AddCanvas(0, 0);
                    canvas.Pen = Params.LinePen;

                    // The page header matches ProcSection's apart from the background image, and
                    // shows the same page counter.
                    AddImage(sectionPage, Params.Images["s9p1_505"], 60, 18, 88.0f, true);

                    AddText(sectionPage, 209, 23, "ИНН", Params.NormalTextStyle);

                    string inn = string.Empty;
                    string kpp = string.Empty;
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var fl = nds.Документ.СвНП.Item as NDS_1_505.ФайлДокументСвНПНПФЛ;
                        if (fl != null)
                        {
                            inn = fl.ИННФЛ;
                        }
                        else
                        {
                            var ul = nds.Документ.СвНП.Item as NDS_1_505.ФайлДокументСвНПНПЮЛ;
                            if (ul != null)
                            {
                                inn = ul.ИННЮЛ;
                                kpp = ul.КПП;
                            }
                        }
                    }

                    AddFormTable(ref sectionPage, Params.TableParams, 245, 18, 12, inn, false);

                    AddText(sectionPage, 209, 53, "КПП", Params.NormalTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 245, 48, 9, kpp, false);

                    AddText(sectionPage, 420, 53, "Стр.", Params.NormalTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

                    // This heading replaces the section title of the first form page.
                    AddText(sectionPage, 546, 95, "Продолжение раздела 9 декларации", Params.NormalTextStyle10);

                    // Header 5, 6, 7, 8

                    AddText(sectionPage, 129, 122, "Показатели", Params.ItalicTextStyle);
                    AddText(sectionPage, 159, 141, "1", Params.ItalicTextStyle);
                    AddText(sectionPage, 302, 122, "Код строки", Params.ItalicTextStyle);
                    AddText(sectionPage, 328, 141, "2", Params.ItalicTextStyle);
                    AddText(sectionPage, 509, 122, "Значения показателей", Params.ItalicTextStyle);
                    AddText(sectionPage, 564, 141, "3", Params.ItalicTextStyle);

                    AddText(sectionPage, 19, 169, new string[] { "ИНН / КПП посредника (комиссионера, агента)" }, Params.NormalTextStyle);
                    AddText(sectionPage, 322, 168, "110", Params.NormalTextStyle);

                    string inn1 = string.Empty;
                    string kpp1 = string.Empty;
                    // The intermediary appears only on copy 0; later copies show empty, flagged
                    // INN and KPP fields.
                    if (page != null && page.СвПос != null && b == 0)
                    {
                        var inn2 = page.СвПос.Item as СвУчСдТипСведИП;
                        if (inn2 != null)
                        {
                            inn1 = inn2.ИННФЛ;
                        }
                        else
                        {
                            var ul = page.СвПос.Item as СвУчСдТипСведЮЛ;
                            if (ul != null)
                            {
                                inn1 = ul.ИННЮЛ;
                                kpp1 = ul.КПП;
                            }
                        }
                    }

                    AddFormTable(ref sectionPage, Params.TableParams, 358, 163, 12, inn1, string.IsNullOrEmpty(inn1));

                    AddText(sectionPage, 591, 164, "/", Params.BigTextStyle16);

                    AddFormTable(ref sectionPage, Params.TableParams, 604, 163, 9, kpp1, string.IsNullOrEmpty(kpp1));

                    //11 Документ

                    AddText(sectionPage, 19, 223, new string[] { "Номер документа, подтверждающего оплату" }, Params.NormalTextStyle);

                    AddText(sectionPage, 271, 222, "1", Params.LessTextStyle6);

                    AddText(sectionPage, 322, 222, "120", Params.NormalTextStyle);


                    // Number and date of payment document b. A null record, a missing list or an
                    // index past the list gives an empty string.
                    string payDocNumber = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty : page.ДокПдтвОпл.Count() > b ? Helper.GetPropValue<string>(page.ДокПдтвОпл[b], "НомДокПдтвОпл") ?? string.Empty : string.Empty;

                    string payDocDate = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty : page.ДокПдтвОпл.Count() > b ? Helper.GetPropValue<string>(page.ДокПдтвОпл[b], "ДатаДокПдтвОпл") : string.Empty;
                    // Numbers longer than 172 characters continue in the 40-cell field below, as
                    // for the corrective invoice number. An empty number flags both fields.
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 216, 22, payDocNumber.Length > 172 ? payDocNumber.Substring(0, 172) : payDocNumber, string.IsNullOrEmpty(payDocNumber), 1.0f, 6);

                    AddFormTable(ref sectionPage, Params.TableParams, 16, 250, 40, payDocNumber.Length > 172 ? payDocNumber.Substring(172) : string.Empty, string.IsNullOrEmpty(payDocNumber), 2.5f, 6);

                    // Date parts go into 2-, 2- and 4-cell fields, all flagged when the date is
                    // empty.
                    string[] payDocDateParts = payDocDate == null ? new string[0] : payDocDate.Split('.');

                    AddText(sectionPage, 19, 344, new string[] { "Дата документа, подтверждающего оплату" }, Params.NormalTextStyle);

                    AddText(sectionPage, 261, 342, "1", Params.LessTextStyle6);

                    AddText(sectionPage, 322, 343, "130", Params.NormalTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 358, 337, 2, payDocDateParts.Any() ? payDocDateParts[0] ?? string.Empty : string.Empty,
                        string.IsNullOrEmpty(payDocDate));

                    AddText(sectionPage, 404, 341, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 415, 337, 2,
                    payDocDateParts.Count() > 1 ? payDocDateParts[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(payDocDate));

                    AddText(sectionPage, 461, 341, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 472, 337, 4,
                    payDocDateParts.Count() > 2 ? payDocDateParts[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(payDocDate));

                    AddText(sectionPage, 19, 396, new string[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);

                    AddText(sectionPage, 322, 396, "140", Params.NormalTextStyle);

                    // Currency and every amount below are flagged on copies after the first, since
                    // they belong to the record rather than to one document.
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 398, 3, Helper.GetPropValue<string>(page, "ОКВ"), b > 0);

                    AddText(sectionPage, 19, 444, new string[] { "Стоимость продаж по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре", "(включая налог):" }, Params.NormalTextStyle);

                    AddText(sectionPage, 26, 495, "в валюте счета-фактуры", Params.NormalTextStyle);

                    AddText(sectionPage, 26, 548, "в рублях и копейках", Params.NormalTextStyle);

                    AddText(sectionPage, 322, 492, "150", Params.NormalTextStyle);

                    AddText(sectionPage, 322, 545, "160", Params.NormalTextStyle);

                    //------------150--------------
                    string stValut = page != null ? Helper.GetPropValue<string>(page, "СтоимПродСФВ") ?? string.Empty : string.Empty;


                    // Amounts split at the decimal point into a 17-cell whole part and a 2-cell
                    // fraction. Example: "1500.50" puts 1500 and 50 into the two fields. A value
                    // without a point leaves the fraction empty, and a missing value becomes an
                    // empty string above, whose split gives one empty part.
                    string[] прибИПеред = stValut == null ? new string[0] : stValut.Split('.');
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 487, 17,
                    прибИПеред.Any() ? прибИПеред[0] : string.Empty, b > 0);

                    AddText(sectionPage, 687, 491, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 698, 487, 2, прибИПеред.Count() > 1 ? прибИПеред[1] : string.Empty, b > 0);

                    //-----------160-------------------
                    string stRub = page != null ? Helper.GetPropValue<string>(page, "СтоимПродСФ") ?? string.Empty : string.Empty;


                    // Cost including tax in roubles, split the same way.
                    string[] приб2ИПеред2 = stRub == null ? new string[0] : stRub.Split('.');
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 540, 17,
                    приб2ИПеред2.Any() ? приб2ИПеред2[0] : string.Empty, b > 0);

                    AddText(sectionPage, 687, 544, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 698, 540, 2, приб2ИПеред2.Count() > 1 ? приб2ИПеред2[1] : string.Empty, b > 0);

                    AddText(sectionPage, 19, 594, new string[] { "Стоимость продаж, облагаемых налогом, по", "счету-фактуре, разница стоимости по", "корректировочному счету-фактуре (без налога) в", "рублях и копейках, по ставке:" }, Params.NormalTextStyle);

                    AddText(sectionPage, 26, 657, "18%", Params.NormalTextStyle);

                    AddText(sectionPage, 26, 710, "10%", Params.NormalTextStyle);

                    AddText(sectionPage, 26, 763, "0%", Params.NormalTextStyle);

                    AddText(sectionPage, 322, 656, "170", Params.NormalTextStyle);

                    AddText(sectionPage, 322, 709, "180", Params.NormalTextStyle);

                    AddText(sectionPage, 322, 762, "190", Params.NormalTextStyle);

                    //-----------170-------------------
                    string st18 = page != null ? Helper.GetPropValue<string>(page, "СтоимПродСФ18") ?? string.Empty : string.Empty;


                    // Taxable sales at the 18% rate, split the same way.
                    string[] приб3ИПеред3 = st18 == null ? new string[0] : st18.Split('.');
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 651, 17,
                    приб3ИПеред3.Any() ? приб3ИПеред3[0] : string.Empty, b > 0);

                    AddText(sectionPage, 687, 655, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 698, 651, 2, приб3ИПеред3.Count() > 1 ? приб3ИПеред3[1] : string.Empty, b > 0);

                    //-----------180-------------------
                    string st10 = page != null ? Helper.GetPropValue<string>(page, "СтоимПродСФ10") ?? string.Empty : string.Empty;

                    // Taxable sales at the 10% rate.
                    string[] приб4ИПеред4 = st10 == null ? new string[0] : st10.Split('.');
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 704, 17,
                    приб4ИПеред4.Any() ? приб4ИПеред4[0] : string.Empty, b > 0);

                    AddText(sectionPage, 687, 708, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 698, 704, 2, приб4ИПеред4.Count() > 1 ? приб4ИПеред4[1] : string.Empty, b > 0);

                    //-----------190-------------------
                    string stst0 = page != null ? Helper.GetPropValue<string>(page, "СтоимПродСФ0") ?? string.Empty : string.Empty;

                    // Taxable sales at the 0% rate.
                    string[] приб5ИПеред5 = stst0 == null ? new string[0] : stst0.Split('.');
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 756, 17,
                    приб5ИПеред5.Any() ? приб5ИПеред5[0] : string.Empty, b > 0);

                    AddText(sectionPage, 687, 760, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 698, 756, 2, приб5ИПеред5.Count() > 1 ? приб5ИПеред5[1] : string.Empty, b > 0);

                    AddText(sectionPage, 19, 811, new string[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре", "в рублях и копейках, по ставке:" }, Params.NormalTextStyle);

                    AddText(sectionPage, 26, 860, "18%", Params.NormalTextStyle);

                    AddText(sectionPage, 26, 913, "10%", Params.NormalTextStyle);

                    AddText(sectionPage, 322, 859, "200", Params.NormalTextStyle);

                    AddText(sectionPage, 322, 912, "210", Params.NormalTextStyle);

                    //-----------200-------------------
                    string st18нал = page != null ? Helper.GetPropValue<string>(page, "СумНДССФ18") ?? string.Empty : string.Empty;


                    // Tax at the 18% rate.
                    string[] приб6ИПеред6 = st18нал == null ? new string[0] : st18нал.Split('.');
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 854, 17,
                    приб6ИПеред6.Any() ? приб6ИПеред6[0] : string.Empty, b > 0);

                    AddText(sectionPage, 687, 858, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 698, 854, 2, приб6ИПеред6.Count() > 1 ? приб6ИПеред6[1] : string.Empty, b > 0);

                    //-----------210-------------------
                    string stNal10 = page != null ? Helper.GetPropValue<string>(page, "СумНДССФ10") ?? string.Empty : string.Empty;

                    // Tax at the 10% rate.
                    string[] приб7ИПеред7 = stNal10 == null ? new string[0] : stNal10.Split('.');
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 907, 17,
                    приб7ИПеред7.Any() ? приб7ИПеред7[0] : string.Empty, b > 0);

                    AddText(sectionPage, 687, 911, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 698, 907, 2, приб7ИПеред7.Count() > 1 ? приб7ИПеред7[1] : string.Empty, b > 0);

                    AddText(sectionPage, 19, 961, new string[] { "Стоимость продаж, освобождаемых от налога, по", "счету-фактуре, разница стоимости по", "корректировочному счету-фактуре в рублях и", "копейках" }, Params.NormalTextStyle);


                    AddText(sectionPage, 322, 965, "220", Params.NormalTextStyle);

                    //-----------220-------------------
                    string stNalOsvb = page != null ? Helper.GetPropValue<string>(page, "СтоимПродОсв") ?? string.Empty : string.Empty;

                    // Exempt sales, the last amount on the page.
                    string[] exemptParts = stNalOsvb == null ? new string[0] : stNalOsvb.Split('.');
                    AddFormTable(ref sectionPage, Params.TableParams, 358, 959, 17,
                    exemptParts.Any() ? exemptParts[0] : string.Empty, b > 0);

                    AddText(sectionPage, 687, 963, ".", Params.TitleTextStyle);

                    AddFormTable(ref sectionPage, Params.TableParams, 698, 959, 2, exemptParts.Count() > 1 ? exemptParts[1] : string.Empty, b > 0);

                    // Footer
                    AddText(sectionPage, 58, 1090, "1", Params.LessTextStyle6);

                    // Only one footnote applies here; it belongs to the payment-document fields.
                    AddText(sectionPage, 65, 1092, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);
                    // Увеличивем переменную для прогресса
                    PdfSection = Progress(PdfSection, 0);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors from this step carry a page-specific prefix before MakePdf wraps them
                // again.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 2: ", ex));
            }
        }

        /// <summary>
        /// Draws the closing totals page once, after all records in the form layout. Its values
        /// come only from the book-level totals read from КнигаПрод; the record argument is not
        /// used, and no field is flagged.
        /// </summary>
        private bool ProcSection3(NDS_1_505.Файл nds, ФайлДокументКнигаПродКнПродСтр page, string признСвед9, string номКорр, string стПродБезНдс0, string стПродОсвВсКПр, string сумНдсвсКПр10, string сумНдсвсКПр18, string стПродБезНдс10, string стПродБезНдс18)
        {
            try
            {
                // The page header matches the other form pages apart from the background image.
                var sectionPage = PdfSection.AddPage();
                sectionPage.Height = Params.PageHeight;
                sectionPage.Width = Params.PageWidth;
                var canvas = sectionPage.AddCanvas(0, 0);
                canvas.Pen = Params.LinePen;

                AddImage(sectionPage, Params.Images["s9p2_505"], 60, 18, 88.0f, true);

                AddText(sectionPage, 209, 23, "ИНН", Params.NormalTextStyle);

                string inn = string.Empty;
                string kpp = string.Empty;
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var fl = nds.Документ.СвНП.Item as NDS_1_505.ФайлДокументСвНПНПФЛ;
                    if (fl != null)
                    {
                        inn = fl.ИННФЛ;
                    }
                    else
                    {
                        var ul = nds.Документ.СвНП.Item as NDS_1_505.ФайлДокументСвНПНПЮЛ;
                        if (ul != null)
                        {
                            inn = ul.ИННЮЛ;
                            kpp = ul.КПП;
                        }
                    }
                }

                AddFormTable(ref sectionPage, Params.TableParams, 245, 18, 12, inn, false);

                AddText(sectionPage, 209, 53, "КПП", Params.NormalTextStyle);

                AddFormTable(ref sectionPage, Params.TableParams, 245, 48, 9, kpp, false);

                AddText(sectionPage, 420, 53, "Стр.", Params.NormalTextStyle);

                AddFormTable(ref sectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

                AddText(sectionPage, 546, 95, "Продолжение раздела 9 декларации", Params.NormalTextStyle10);

                // Header 5, 6, 7, 8

                AddText(sectionPage, 129, 122, "Показатели", Params.ItalicTextStyle);
                AddText(sectionPage, 159, 141, "1", Params.ItalicTextStyle);
                AddText(sectionPage, 302, 122, "Код строки", Params.ItalicTextStyle);
                AddText(sectionPage, 328, 141, "2", Params.ItalicTextStyle);
                AddText(sectionPage, 509, 122, "Значения показателей", Params.ItalicTextStyle);
                AddText(sectionPage, 564, 141, "3", Params.ItalicTextStyle);

                // Labels and code numbers for the totals are placed at fixed positions; the values
                // follow in the same whole-and-fraction fields as the per-record amounts.
                AddText(sectionPage, 19, 161,
                    new string[] { "Всего стоимость продаж по книге продаж (без", "налога) в рублях и копейках, по ставке:" }, Params.NormalTextStyle);

                AddText(sectionPage, 240, 174, "1", Params.LessTextStyle6);

                AddText(sectionPage, 26, 205, "18%", Params.NormalTextStyle);

                AddText(sectionPage, 26, 266, "10%", Params.NormalTextStyle);

                AddText(sectionPage, 26, 326, "0%", Params.NormalTextStyle);

                AddText(sectionPage, 322, 204, "230", Params.NormalTextStyle);

                AddText(sectionPage, 322, 265, "240", Params.NormalTextStyle);

                AddText(sectionPage, 322, 325, "250", Params.NormalTextStyle);



                // A null total becomes an empty string, whose split gives one empty part, so the
                // field draws empty. Example: "250000.00" gives 250000 and 00.
                String[] all18 = (стПродБезНдс18 ?? string.Empty).Split('.');
                AddFormTable(ref sectionPage, Params.TableParams, 358, 199, 17,
                all18.Any() ? all18[0] : string.Empty);

                AddText(sectionPage, 687, 203, ".", Params.TitleTextStyle);

                AddFormTable(ref sectionPage, Params.TableParams, 698, 199, 2, all18.Count() > 1 ? all18[1] : string.Empty);

                // Total taxable sales at the 10% rate.
                String[] all10 = (стПродБезНдс10 ?? string.Empty).Split('.');
                AddFormTable(ref sectionPage, Params.TableParams, 358, 259, 17,
                all10.Any() ? all10[0] : string.Empty);

                AddText(sectionPage, 687, 263, ".", Params.TitleTextStyle);


                AddFormTable(ref sectionPage, Params.TableParams, 698, 259, 2, all10.Count() > 1 ? all10[1] : string.Empty);

                // Total taxable sales at the 0% rate.
                String[] all0 = (стПродБезНдс0 ?? string.Empty).Split('.');
                AddFormTable(ref sectionPage, Params.TableParams, 358, 321, 17,
                all0.Any() ? all0[0] : string.Empty);

                AddText(sectionPage, 687, 325, ".", Params.TitleTextStyle);


                AddFormTable(ref sectionPage, Params.TableParams, 698, 321, 2, all0.Count() > 1 ? all0[1] : string.Empty);


                AddText(sectionPage, 19, 382, new string[] { "Всего сумма налога по книге продаж в рублях и", "копейках, по ставке:" }, Params.NormalTextStyle);

                AddText(sectionPage, 136, 396, "1", Params.LessTextStyle6);

                AddText(sectionPage, 26, 427, "18%", Params.NormalTextStyle);

                AddText(sectionPage, 26, 487, "10%", Params.NormalTextStyle);

                AddText(sectionPage, 322, 426, "260", Params.NormalTextStyle);

                AddText(sectionPage, 322, 486, "270", Params.NormalTextStyle);


                // Total tax at the 18% rate.
                String[] all1 = (сумНдсвсКПр18 ?? string.Empty).Split('.');
                AddFormTable(ref sectionPage, Params.TableParams, 358, 421, 17,
                all1.Any() ? all1[0] : string.Empty);

                AddText(sectionPage, 687, 425, ".", Params.TitleTextStyle);


                AddFormTable(ref sectionPage, Params.TableParams, 698, 421, 2, all1.Count() > 1 ? all1[1] : string.Empty);

                // Total tax at the 10% rate.
                String[] all2 = (сумНдсвсКПр10 ?? string.Empty).Split('.');
                AddFormTable(ref sectionPage, Params.TableParams, 358, 481, 17,
                all2.Any() ? all2[0] : string.Empty);

                AddText(sectionPage, 687, 485, ".", Params.TitleTextStyle);


                AddFormTable(ref sectionPage, Params.TableParams, 698, 481, 2, all2.Count() > 1 ? all2[1] : string.Empty);


                AddText(sectionPage, 19, 543,
                    new string[] { "Всего стоимость продаж, освобождаемых от", "налога, по книге продаж в рублях и копейках" }, Params.NormalTextStyle);

                AddText(sectionPage, 271, 556, "1", Params.LessTextStyle6);

                AddText(sectionPage, 322, 547, "280", Params.NormalTextStyle);



                // Total exempt sales.
                String[] всеСвоб = (стПродОсвВсКПр ?? string.Empty).Split('.');
                AddFormTable(ref sectionPage, Params.TableParams, 358, 541, 17,
                всеСвоб.Any() ? всеСвоб[0] : string.Empty);

                AddText(sectionPage, 687, 545, ".", Params.TitleTextStyle);


                AddFormTable(ref sectionPage, Params.TableParams, 698, 541, 2, всеСвоб.Count() > 1 ? всеСвоб[1] : string.Empty);



                // Footer
                AddText(sectionPage, 58, 1020, "1", Params.LessTextStyle6);

                // The footnote marks the totals as belonging to the last page.
                AddText(sectionPage, 65, 1022, "Указывается на последней странице.", Params.LessTextStyle8);
                // Увеличивем переменную для прогресса
                PdfSection = Progress(PdfSection , 0);
            
                return true;
            }
            catch (Exception ex)
            {
                // Errors from the totals page carry their own prefix before MakePdf wraps them
                // again.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9 страницы 3: ", ex));
            }
        }
    }
}
