/*
 * Renders the purchase-ledger section of the declaration to PDF in one of two layouts, chosen by a
 * flag set before rendering. CountPages streams every КнПокСтр record, adds an expected page count
 * to Params.TotalPages, and rewinds the shared input stream. MakePdf then reads the same stream
 * forward, deserializing one record ahead so that each record knows whether it is the last. In the
 * form layout, each record yields one or more fixed-position first sheets (ProcSection) followed
 * by continuation sheets (ProcSection2). In the table layout, ProcSectionNew buffers one row per
 * record in a shared list. At the last record, or when an external page counter reaches a limit,
 * it writes a landscape purchase-book page whose table AddTableSection8 builds, then clears the
 * list.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using XmlToPdf;
using XmlToPdf.Helpers;
using NDS_1_505;
using NDS_8_505;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using System.Xml.Serialization;
using System.Globalization;
using Font = Infragistics.Documents.Reports.Graphics.Font;
#endregion

namespace XmlToPdf.Section
{
    /// <summary>
    /// Holds buffered table rows and two switches that must be set with setIsNewVisNds and
    /// setPageBatch after construction and before CountPages or MakePdf runs, since both read the
    /// layout flag.
    /// </summary>
    public class Section8_505 : SectionBase
    {
        /// <summary>
        /// Rows of the table layout, one list of 16 strings per record in column order.
        /// ProcSectionNew fills it and empties it after each flush, so rows live across calls only
        /// until the next flush.
        /// </summary>
        List<List<String>> _dataListTable;

        /// <summary>
        /// Fixed at 15 and used twice in the table layout: as the value passed to Progress for
        /// every record, and as the multiplier of Params.PdfLimitPages in the flush threshold. With
        /// PdfLimitPages at 100, a flush is forced once pageBatch reaches 1499.
        /// </summary>
        int _coefLimitPagesNewPrint;

        public Section8_505(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null) : base(inputStream, globalParams, progress, section)
        {
            _dataListTable = new List<List<string>>();
            _coefLimitPagesNewPrint = 15;

            // These defaults select the form layout with no batch counter; with pageBatch null,
            // the table layout flushes only at the last record.
            isNewVisNds = false;
            pageBatch = null;
        }

        /// <summary>
        /// True selects the single-table layout and false the multi-sheet form layout; CountPages
        /// and MakePdf both branch on it, so both must see the same value.
        /// </summary>
        bool isNewVisNds;

        /// <summary>
        /// Counter owned by the caller; this class only reads it, comparing it against the flush
        /// threshold in ProcSectionNew.
        /// </summary>
        Wrapper<int> pageBatch;

        public void setIsNewVisNds(bool a)
        {
            isNewVisNds = a;
        }

        public void setPageBatch(Wrapper<int> a)
        {
            pageBatch = a;
        }


        /// <summary>
        /// Adds one table whose repeated header holds a nested table with two rows: column titles,
        /// then the numbers 1 to 16. One body row follows per entry of data. Title, number and body
        /// cells all take their widths from the same list of 16 sizes, so each data row is expected
        /// to have at most 16 values. An fSize of zero keeps the font size from Params.TableParams,
        /// while any other value replaces it for header and body alike. data is read without a null
        /// check, so callers pass a list, possibly empty.
        /// </summary>
        private void AddTableSection8(ref ISection section, TableParams tableParams, List<List<String>> data = null, int fSize = 0)
        {
            var paddings = new Paddings(1, 0);
            var tableCellPattern = new TableCellPattern
            {
                Alignment = tableParams.CellAlignment,
                Borders = tableParams.TableBorders,
                Paddings = paddings
            };

            var table = section.AddTable();
            table.Width = AutoWidth.Instance;
            table.Height = AutoHeight.Instance;
            var tableHeader = table.Header;
            tableHeader.Height = AutoHeight.Instance;
            // Repeat makes the header print again on every page the table runs onto, so each page
            // of rows keeps its column titles and numbers.
            tableHeader.Repeat = true;

            double fS = Params.TableParams.TextStyle.Font.Size;

            // Example: ProcSectionNew passes 8, so header and body text use size 8 whatever the
            // table style says.
            if (fSize != 0)
            {
                fS = fSize;
            }

            // Titles and numbers sit in a single header cell that contains its own table, which
            // lets the intermediary title span two columns above its two subtitles.
            var tableInHeader = tableHeader.AddCell().AddTable();
            tableInHeader.Width = AutoWidth.Instance;
            tableInHeader.Height = AutoHeight.Instance;

            /*
            0 № п/п
            1 Код вида операции
            2 Номер и дата счета-фактуры продавца
            3 Номер и дата исправления счета-фактуры продавца
            4 Номер и дата корректировочного счета-фактуры продавца
            5 Номер и дата исправления корректировочного счета-фактуры продавца
            6 Номер и дата документа, подтверждающего уплату налога
            7 Дата принятия на учет  товаров (работ, услуг), имущественных прав
            8 Наименование продавца
            9 ИНН/КПП продавца
            10 Наименование посредника (комиссионера, агента)
            11 ИНН/КПП посредника (комиссионера, агента)
            12 Номер таможенной декларации
            13 Наименование и код валюты
            14 Стоимость покупок по счету-фактуре, разница стоимости по корректировочному счету-фактуре (включая НДС) в валюте счета-фактуры
            15 Сумма НДС по счету-фактуре, разница суммы НДС по корректировочному счету-фактуре, принимаемая к вычету в рублях и копейках */

            var headerCells = new List<string>();
            // Only the first ten titles (columns 1 to 10) go in this list. Columns 11 to 16 are
            // built one by one below because 11 and 12 share a spanning title.
            headerCells.Add("№ п/п");
            headerCells.Add("Код вида операции");
            headerCells.Add("Номер и дата счета-фактуры продавца");
            headerCells.Add("Номер и дата исправления счета-фактуры продавца");
            headerCells.Add("Номер и дата корректировочного счета-фактуры продавца");
            headerCells.Add("Номер и дата исправления корректировочного счета-фактуры продавца");
            headerCells.Add("Номер и дата документа, подтверждающего уплату налога");
            headerCells.Add("Дата принятия на учет  товаров (работ, услуг), имущественных прав");
            headerCells.Add("Наименование продавца");
            headerCells.Add("ИНН/КПП продавца");



            var headerCellDefSize = new List<float>();

            // Widths come from the page height less the top and bottom margins. The first two
            // columns get a half share of that span divided by 16, and the other fourteen get the
            // span divided by 15 each. With 800 units left after margins, columns 1 and 2 are 25
            // wide and the rest about 53.3, about 797 in total, just inside the 800.
            int columnCount = 16;
            for (int i = 0; i < columnCount; i++)
            {
                if (i == 0 || i == 1)
                {
                    headerCellDefSize.Add((section.PageSize.Height - (section.PageMargins.Bottom + section.PageMargins.Top)) / columnCount / 2);
                }
                else
                {
                    headerCellDefSize.Add((section.PageSize.Height - (section.PageMargins.Bottom + section.PageMargins.Top)) / (columnCount - 1));
                }
            }

            // One bold font is shared by every header cell; body cells get a fresh regular font of
            // the same size.
            var fontHeaderCells = new Font("Courier New", (System.Single)(fS));
            fontHeaderCells.Bold = true;

            var headerRow = tableInHeader.AddRow();
            headerRow.Height = AutoHeight.Instance;

            int headerCellNumber = 0;
            // Fills columns 1 to 10 with widths from indexes 0 to 9; afterwards headerCellNumber
            // is 10, the index of the first intermediary column.
            for (int i = 0; i < headerCells.Count; i++)
            {
                var cell = headerRow.AddCell();
                cell.Width = new FixedWidth(headerCellDefSize[i]);

                tableCellPattern.Apply(cell);
                var txt = cell.AddText();
                txt.Alignment = Params.TableParams.TextAlignment;

                txt.Style = new Style(fontHeaderCells, Brushes.Black);
                txt.AddContent(headerCells[i]);
            }

            headerCellNumber = headerCells.Count;

            // Spanning cell for columns 11 and 12. Its width is the sum of their two widths, and
            // inside it a two-row table puts the shared title above the two subtitles, each sized
            // to its own column.
            var cellx11_12 = headerRow.AddCell();
            cellx11_12.Width = new FixedWidth(headerCellDefSize[headerCellNumber] + headerCellDefSize[headerCellNumber + 1]);
            var innertable11_12 = cellx11_12.AddTable();
            innertable11_12.Height = tableInHeader.Height;
            innertable11_12.Width = AutoWidth.Instance;
            var innertable11_12_row1_cell1 = innertable11_12.AddRow().AddCell();
            tableCellPattern.Apply(innertable11_12_row1_cell1);
            var innertable11_12_row1_cell1_Txt = innertable11_12_row1_cell1.AddText();
            innertable11_12_row1_cell1_Txt.Alignment = Params.TableParams.TextAlignment;
            innertable11_12_row1_cell1_Txt.Style = new Style(fontHeaderCells, Brushes.Black);
            // The leading and trailing line breaks pad the shared title vertically, making its row
            // taller inside the spanning cell.
            innertable11_12_row1_cell1_Txt.AddContent("\n\n\n\n\n" + "Сведения о посреднике (комиссионере, агенте)" + "\n\n\n\n");

            innertable11_12_row1_cell1.Width = new FixedWidth(headerCellDefSize[headerCellNumber] + headerCellDefSize[headerCellNumber + 1]);
            var innertable11_12_row2 = innertable11_12.AddRow();

            var innertable11_12_row2_cell1 = innertable11_12_row2.AddCell();
            tableCellPattern.Apply(innertable11_12_row2_cell1);
            var innertable11_12_row2_cell1_Txt = innertable11_12_row2_cell1.AddText();
            innertable11_12_row2_cell1_Txt.Alignment = Params.TableParams.TextAlignment;
            innertable11_12_row2_cell1_Txt.Style = new Style(fontHeaderCells, Brushes.Black);
            innertable11_12_row2_cell1_Txt.AddContent("наименование посредника");
            innertable11_12_row2_cell1.Width = new FixedWidth(headerCellDefSize[headerCellNumber]);

            // Advancing the index here keeps later cells in step with the width list: subtitle two
            // takes index 11, then customs number 12, currency 13, cost 14 and tax amount 15.
            headerCellNumber++;
            var innertable11_12_row2_cell2 = innertable11_12_row2.AddCell();
            tableCellPattern.Apply(innertable11_12_row2_cell2);
            var innertable11_12_row2_cell2_Txt = innertable11_12_row2_cell2.AddText();
            innertable11_12_row2_cell2_Txt.Alignment = Params.TableParams.TextAlignment;
            innertable11_12_row2_cell2_Txt.Style = new Style(fontHeaderCells, Brushes.Black);
            innertable11_12_row2_cell2_Txt.AddContent("ИНН/КПП посредника");
            innertable11_12_row2_cell2.Width = new FixedWidth(headerCellDefSize[headerCellNumber]);

            headerCellNumber++;
            var cellx12 = headerRow.AddCell();
            tableCellPattern.Apply(cellx12);
            var txtx12 = cellx12.AddText();
            txtx12.Alignment = Params.TableParams.TextAlignment;
            txtx12.Style = new Style(fontHeaderCells, Brushes.Black);
            txtx12.AddContent("Номер таможенной декларации");
            cellx12.Width = new FixedWidth(headerCellDefSize[headerCellNumber]);

            headerCellNumber++;

            var cellx13 = headerRow.AddCell();
            tableCellPattern.Apply(cellx13);
            var txtx13 = cellx13.AddText();
            txtx13.Alignment = Params.TableParams.TextAlignment;
            txtx13.Style = new Style(fontHeaderCells, Brushes.Black);
            txtx13.AddContent("Наименование и код валюты");
            cellx13.Width = new FixedWidth(headerCellDefSize[headerCellNumber]);

            headerCellNumber++;

            var cellx15 = headerRow.AddCell();
            tableCellPattern.Apply(cellx15);
            var txtx15 = cellx15.AddText();
            txtx15.Alignment = Params.TableParams.TextAlignment;
            txtx15.Style = new Style(fontHeaderCells, Brushes.Black);
            txtx15.AddContent("Стоимость покупок по счету-фактуре, разница стоимости по корректировочному счету-фактуре (включая НДС) в валюте счета-фактуры");
            cellx15.Width = new FixedWidth(headerCellDefSize[headerCellNumber]);

            headerCellNumber++;
            var cellx16 = headerRow.AddCell();
            tableCellPattern.Apply(cellx16);
            var txtx16 = cellx16.AddText();
            txtx16.Alignment = Params.TableParams.TextAlignment;
            txtx16.Style = new Style(fontHeaderCells, Brushes.Black);
            txtx16.AddContent("Сумма НДС по счету-фактуре, разница суммы НДС по корректировочному счету-фактуре, принимаемая к вычету в рублях и копейках");
            cellx16.Width = new FixedWidth(headerCellDefSize[headerCellNumber]);

            // The second header row numbers the columns 1 to 16, taking each width by index i - 1.
            headerRow = tableInHeader.AddRow();
            headerRow.Height = AutoHeight.Instance;

            for (int i = 1; i <= columnCount; i++)
            {
                var cell = headerRow.AddCell();
                cell.Width = new FixedWidth(headerCellDefSize[i - 1]);
                tableCellPattern.Apply(cell);
                var txt = cell.AddText();
                txt.Alignment = tableParams.TextAlignment;

                txt.Style = new Style(fontHeaderCells, Brushes.Black);
                txt.AddContent(i.ToString());
            }

            // One table row per buffered record; cell j takes width j, which is why rows must not
            // exceed 16 values.
            for (int i = 0; i < data.Count; i++)
            {
                var row = table.AddRow();
                row.Height = AutoHeight.Instance;

                for (int j = 0; j < data[i].Count; j++)
                {
                    var cell = row.AddCell();
                    cell.Width = new FixedWidth(headerCellDefSize[j]);
                    tableCellPattern.Apply(cell);

                    // Blank or whitespace values get a dummy instead of text, so the row still has
                    // a cell in every column and each cell keeps the pattern's borders.
                    if (!string.IsNullOrWhiteSpace(data[i][j]))
                    {
                        var txt = cell.AddText();
                        txt.Alignment = tableParams.TextAlignment;

                        txt.Style = new Style(new Font("Courier New", (System.Single)(fS)), Brushes.Black);
                        txt.AddContent(data[i][j]);
                    }
                    else
                    {
                        cell.AddDummy();
                    }
                }
            }
        }

        /// <summary>
        /// Подсчет колв-ва страниц
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            // Adds to Params.TotalPages the number of pages MakePdf will draw for this section,
            // without drawing anything. Each КнПокСтр element is located with ReadToFollowing. In
            // the form layout it is deserialized to size its sheets; in the table layout only its
            // presence counts, one page per record. The stream is then rewound so MakePdf can read
            // it from the start.
            try
            {
                // The root override lets XmlSerializer accept a КнПокСтр subtree as a whole
                // document of the record type.
                var root = new XmlRootAttribute("КнПокСтр")
                {
                    IsNullable = true
                };
                var xSer = Helper.GetSerializer(typeof(ФайлДокументКнигаПокупКнПокСтр), root);

                // Stays false when the file has no records, in which case a single page is still
                // counted below.
                bool bPageExists = false;

                using (var reader = XmlReader.Create(inputStream))
                {
                    while (reader.ReadToFollowing("КнПокСтр"))
                    {
                        bPageExists = true;
                        if (!isNewVisNds)     // старая версия визуализации НДС
                        {
                            // Every record in the form layout gets at least one first sheet and
                            // one continuation sheet, hence 2. The counts below add only the
                            // sheets beyond these.
                            if (Params.TotalPages != 0)
                            {
                                Params.TotalPages += 2;
                            }
                            else
                            {
                                Params.TotalPages += 2;
                            }

                            var field = (ФайлДокументКнигаПокупКнПокСтр)xSer.Deserialize(reader.ReadSubtree());

                            int countPage1 = 0;
                            int count2 = 0;
                            if (field != null)
                            {
                                int count_1 = 0;
                                if (field.ДокПдтвУпл != null)
                                {
                                    count_1 = field.ДокПдтвУпл.Count();
                                }

                                int count_2 = 0;
                                if (field.ДатаУчТов != null)
                                {
                                    count_2 = field.ДатаУчТов.Count();
                                }

                                // Extra first sheets: ProcSection draws one per payment document
                                // or accounting date, whichever list is longer, so one less than
                                // that maximum is added. For example, 3 payment documents and 1
                                // date add 2 extra sheets.
                                countPage1 = (count_1 >= count_2) ? count_1 : count_2;
                                if (countPage1 > 0)
                                {
                                    countPage1--;
                                }

                                int count1 = 0;
                                if (field.СвПрод != null)
                                {
                                    count1 = field.СвПрод.Count();
                                }

                                if (field.РегНомТД != null)
                                {
                                    // Extra continuation sheets: ProcSection2 draws one per
                                    // seller, or one per nine customs declaration numbers if that
                                    // needs more. With 2 sellers and 20 declarations, ceiling(20 /
                                    // 9) = 3 beats 2, so 2 extra sheets are added. Together with
                                    // the example above, the record then counts 6 pages.
                                    if (Math.Ceiling(field.РегНомТД.Count() / 9f) > count1)
                                    {
                                        count1 = (int)Math.Ceiling(field.РегНомТД.Count() / 9f);
                                    }
                                }

                                count2 += count1;
                                if (count2 > 0)
                                {
                                    count2--;
                                }
                            }

                            Params.TotalPages += countPage1;
                            Params.TotalPages += count2;
                        }
                        else        // новая версия                         
                        {
                            // The table layout counts one page per record, whatever the record
                            // holds.
                            Params.TotalPages += 1;
                        }
                    }
                }

                // An empty ledger still yields one page: a blank first sheet in the form layout,
                // or the purchase-book header with an empty table in the table layout.
                if (!bPageExists)
                {
                    Params.TotalPages += 1;
                }

                // Rewinding requires a seekable stream. XmlReader.Create leaves a passed stream
                // open by default, so MakePdf can read it again.
                inputStream.Seek(0, SeekOrigin.Begin);

                return true;
            }
            catch (InvalidOperationException ex)
            {
                // Serializer and XML parse failures become NdsException with code 1, carrying the
                // original message. Any other exception is rethrown as a plain Exception whose
                // text Helper.ProcException builds from a section prefix and the inner exception.
                throw new NdsException(1, ex.Message);
            }
            catch (XmlException ex)
            {
                throw new NdsException(1, ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 8: ", ex));
            }
        }

        /// <summary>
        /// Генерация Pdf файла
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            // Draws the section from the current stream position, which CountPages leaves at the
            // start. Header attributes are read first because the reader only moves forward.
            // Records are then deserialized one ahead: while the current record is drawn, the next
            // already sits in pageNext, so bLastPage is known before drawing. Returns false as
            // soon as terminate is seen, keeping the pages drawn so far.
            try
            {
                // A cancellation raised before this call returns false with nothing drawn.
                if (terminate) return false;
                using (var reader = XmlReader.Create(inputStream))
                {
                    //Раздел 8. Сведения из книги покупок об операциях, отражаемых за истекший налоговый период
                    var root = new XmlRootAttribute("КнПокСтр")
                    {
                        IsNullable = true
                    };
                    var xSer = Helper.GetSerializer(typeof(ФайлДокументКнигаПокупКнПокСтр), root);

                    reader.ReadToFollowing("Документ");
                    // ПризнСвед8 and НомКорр come from attributes of the Документ element, and
                    // СумНДСВсКПк from КнигаПокуп; GetAttribute gives null for any attribute that
                    // is missing.
                    string признСвед8 = reader.GetAttribute("ПризнСвед8");
                    string номКорр = reader.GetAttribute("НомКорр");

                    reader.ReadToFollowing("КнигаПокуп");
                    string сумНдсвсКПк = reader.GetAttribute("СумНДСВсКПк");
                    bool bFirstPage = true;
                    bool bLastPage = false;
                    ФайлДокументКнигаПокупКнПокСтр pageNext = null;
                    // No record at all: the table layout still writes its header, empty table and
                    // signature lines because lastPage is true, while the form layout draws one
                    // blank first sheet.
                    if (!reader.ReadToFollowing("КнПокСтр"))
                    {
                        if (isNewVisNds)
                        {
                            ProcSectionNew(nds, page: null, признСвед8: признСвед8, номКорр: номКорр, сумНдсвсКПк: сумНдсвсКПк, lastPage: true);
                            return true;
                        }
                        else                // старая версия
                        {
                            ProcSection(nds, page: null, признСвед8: признСвед8, номКорр: номКорр, сумНдсвсКПк: сумНдсвсКПк, firstPage: true);
                        }

                        return true;
                    }
                    else
                    {
                        // The first record is read before the loop, and the look-ahead read right
                        // after it decides whether it is also the last.
                        var page = (ФайлДокументКнигаПокупКнПокСтр)xSer.Deserialize(reader.ReadSubtree());

                        if (reader.ReadToFollowing("КнПокСтр"))
                            pageNext = (ФайлДокументКнигаПокупКнПокСтр)xSer.Deserialize(reader.ReadSubtree());
                        else
                            bLastPage = true;

                        // Each pass draws page, moves pageNext into page and reads a new
                        // look-ahead; the loop ends after drawing the record for which no further
                        // КнПокСтр was found. With records A and B: A is drawn with bLastPage
                        // false, B moves in, no third is found so bLastPage turns true, B is drawn
                        // and the loop breaks.
                        while (true)
                        {
                            if (terminate)
                                return false;

                            if (isNewVisNds)
                            {
                                ProcSectionNew(nds, page: page, признСвед8: признСвед8, номКорр: номКорр, сумНдсвсКПк: сумНдсвсКПк, lastPage: bLastPage);
                            }
                            else
                            {
                                // In the form layout, all first sheets of a record come before its
                                // continuation sheets. bFirstPage is true only for the first
                                // record, so only the section's first sheet gets the unflagged
                                // ПризнСвед8 field.
                                ProcSection(nds, page: page, признСвед8: признСвед8, номКорр: номКорр, сумНдсвсКПк: сумНдсвсКПк, firstPage: bFirstPage);
                                if (terminate)
                                    return false;

                                // lastPage lets the final continuation sheet of the final record
                                // carry the ledger's total tax.
                                ProcSection2(nds, page: page, признСвед8: признСвед8, номКорр: номКорр, сумНдсвсКПк: сумНдсвсКПк, lastPage: bLastPage);
                                bFirstPage = false;
                            }

                            if (bLastPage)
                                break;

                            // The look-ahead record becomes current; a null pageNext is never
                            // reached here, because bLastPage would have ended the loop first.
                            page = pageNext;

                            if (reader.ReadToFollowing("КнПокСтр"))
                                pageNext = (ФайлДокументКнигаПокупКнПокСтр)xSer.Deserialize(reader.ReadSubtree());
                            else
                                bLastPage = true;
                        }
                    }
                }
                return true;
            }
            catch (InvalidOperationException ex)
            {
                throw new NdsException(1, ex.Message);
            }
            catch (XmlException ex)
            {
                throw new NdsException(1, ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8: ", ex));
            }
        }


        /// <summary>
        /// Разбор раздела 8, страницы с 1-ой
        /// </summary>
        private bool ProcSectionNew(Файл nds, ФайлДокументКнигаПокупКнПокСтр page, string признСвед8, string номКорр, string сумНдсвсКПк, bool lastPage)
        {
            // Handles one record in the table layout. It turns page into a 16-value row appended
            // to _dataListTable. If this is the last record or the batch counter has reached its
            // threshold, it writes the landscape purchase-book page with all buffered rows and
            // empties the buffer. A null page adds no row but can still trigger the write, which
            // is how an empty ledger gets its header. Progress is called once per call, whether or
            // not a flush happens.
            try
            {
                if (page != null)
                {
                    List<string> data = new List<string>();
                    // Values are added strictly in column order 1 to 16. AddTableSection8 places
                    // them by position, so inserting or dropping one shifts every later column.
                    data.Add(Helper.GetPropValue<string>(page, "НомерПор"));

                    string tempStr = "";
                    // Several operation codes are joined with "; " and no trailing separator, so
                    // codes A and B give "A; B".
                    if (page.КодВидОпер != null)
                    {
                        for (int j = 0; j < page.КодВидОпер.Count(); j++)
                        {
                            string str = page.КодВидОпер[j];
                            tempStr += str;
                            if (j != page.КодВидОпер.Count() - 1)
                                tempStr += "; ";
                        }
                    }
                    data.Add(tempStr);
                    tempStr = "";

                    // Number and date are joined with ", " only when the number is present. A
                    // missing number leaves just the date, and when both are missing the cell is
                    // an empty string, since concatenating null yields empty.
                    data.Add(Helper.GetPropValue<string>(page, "НомСчФПрод") + (Helper.GetPropValue<string>(page, "НомСчФПрод") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаСчФПрод"));
                    data.Add(Helper.GetPropValue<string>(page, "НомИспрСчФ") + (Helper.GetPropValue<string>(page, "НомИспрСчФ") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаИспрСчФ"));
                    data.Add(Helper.GetPropValue<string>(page, "НомКСчФПрод") + (Helper.GetPropValue<string>(page, "НомКСчФПрод") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаКСчФПрод"));
                    data.Add(Helper.GetPropValue<string>(page, "НомИспрКСчФ") + (Helper.GetPropValue<string>(page, "НомИспрКСчФ") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаИспрКСчФ"));


                    tempStr = "";
                    // Номер и дата документа, подтверждающего уплату налога
                    if (page.ДокПдтвУпл != null)
                    {
                        // Each payment document becomes "number, date", and the documents are
                        // joined with "; ", so two documents give "N1, D1; N2, D2".
                        for (int j = 0; j < page.ДокПдтвУпл.Count(); j++)
                        {
                            string tempStr1 = Helper.GetPropValue<string>(page.ДокПдтвУпл[j], "НомДокПдтвУпл");
                            string tempStr2 = Helper.GetPropValue<string>(page.ДокПдтвУпл[j], "ДатаДокПдтвУпл");
                            tempStr += tempStr1 + (tempStr1 != null ? ", " : "") + tempStr2;
                            if (j != page.ДокПдтвУпл.Count() - 1)
                                tempStr += "; ";
                        }
                    }
                    data.Add(tempStr);
                    tempStr = "";

                    // Дата принятия на учет  товаров (работ, услуг), имущественных прав
                    if (page.ДатаУчТов != null)
                    {
                        // All accounting dates share one cell, joined with "; ", whereas the form
                        // layout puts one per sheet.
                        for (int j = 0; j < page.ДатаУчТов.Count(); j++)
                        {
                            string str = page.ДатаУчТов[j];
                            tempStr += str;
                            if (j != page.ДатаУчТов.Count() - 1)
                                tempStr += "; ";
                        }
                    }
                    data.Add(tempStr);

                    // Наименование продавца
                    data.Add("");
                    // Column 9 (seller name) is left empty, and column 10 joins each seller's
                    // INN/KPP with "; ". An individual seller has no KPP, so its entry ends in a
                    // bare slash ("INN/"); a seller of neither type gives just "/".
                    tempStr = "";
                    if (page.СвПрод != null)
                    {
                        for (int j = 0; j < page.СвПрод.Count(); j++)
                        {
                            string ИНН = "";
                            string КПП = "";
                            if (page.СвПрод[j].Item is СвУчСдТипСведИП)
                            {
                                ИНН = (page.СвПрод[j].Item as СвУчСдТипСведИП).ИННФЛ;
                            }
                            else if (page.СвПрод[j].Item is СвУчСдТипСведЮЛ)
                            {
                                var temp = page.СвПрод[j].Item as СвУчСдТипСведЮЛ;
                                ИНН = temp.ИННЮЛ;
                                КПП = temp.КПП;
                            }
                            tempStr += ИНН + "/" + КПП;
                            if (j != page.СвПрод.Count() - 1)
                                tempStr += "; ";
                        }
                    }
                    data.Add(tempStr);

                    // Наименование посредника (комиссионера, агента)                                      
                    data.Add("");


                    // Column 11 (intermediary name) was added empty just above. Column 12 holds
                    // the single intermediary's INN/KPP, formed the same way as a seller's, or is
                    // empty when there is no intermediary.
                    tempStr = "";
                    if (page.СвПос != null)
                    {
                        string ИНН = "";
                        string КПП = "";
                        if (page.СвПос.Item is СвУчСдТипСведИП)
                        {
                            ИНН = (page.СвПос.Item as СвУчСдТипСведИП).ИННФЛ;
                        }
                        else if (page.СвПос.Item is СвУчСдТипСведЮЛ)
                        {
                            var temp = (page.СвПос.Item as СвУчСдТипСведЮЛ);
                            ИНН = temp.ИННЮЛ;
                            КПП = temp.КПП;
                        }
                        tempStr += ИНН + "/" + КПП;
                    }
                    data.Add(tempStr);

                    tempStr = "";
                    // Customs declaration numbers go into one cell joined with "; ", unlike the
                    // form layout, which spreads them nine to a sheet.
                    if (page.РегНомТД != null)
                    {
                        for (int j = 0; j < page.РегНомТД.Count(); j++)
                        {
                            string str = page.РегНомТД[j];
                            tempStr += str;
                            if (j != page.РегНомТД.Count() - 1)
                                tempStr += "; ";
                        }
                    }
                    data.Add(tempStr);

                    tempStr = "";
                    // Columns 14 to 16 hold the currency code, purchase cost and deductible tax,
                    // copied as strings without reformatting.
                    data.Add(Helper.GetPropValue<string>(page, "ОКВ"));
                    data.Add(Helper.GetPropValue<string>(page, "СтоимПокупВ"));
                    data.Add(Helper.GetPropValue<string>(page, "СумНДСВыч"));

                    // The row is only buffered; nothing reaches the PDF until the flush below.
                    _dataListTable.Add(data);
                }

                // Flush when this is the last record or the caller's counter is at least
                // PdfLimitPages × 15 − 1; with pageBatch null, only the last record flushes. For
                // example, PdfLimitPages of 10 gives a threshold of 149.
                if (lastPage || (pageBatch != null && pageBatch.Value >= Params.PdfLimitPages * _coefLimitPagesNewPrint - 1))
                {
                    string[] temp;
                    string Name = "";
                    string Inn = string.Empty;
                    string Kpp = string.Empty;

                    // Underscore runs are printed when the period or year is missing, leaving
                    // blanks to fill by hand.
                    string startPer = "____________";
                    string endPer = "____________";

                    // getPeriodNds receives the period code, the format tag "5.05" and the year;
                    // its first two results are printed as the start and end of the period.
                    if (nds != null && nds.Документ != null && nds.Документ.Период != null && nds.Документ.ОтчетГод != null)
                    {
                        temp = getPeriodNds(nds.Документ.Период, "5.05", nds.Документ.ОтчетГод);
                        startPer = temp[0];
                        endPer = temp[1];
                    }

                    // Buyer name and IDs come from the taxpayer block. An individual gives the
                    // three parts of ФИО joined by spaces, a personal INN and no KPP; an
                    // organisation gives НаимОрг, INN and KPP.
                    if (nds != null)
                    {
                        if (nds.Документ != null && nds.Документ.СвНП != null)
                        {
                            var item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                            if (item != null)
                            {
                                Inn = item.ИННФЛ;
                                Name = item.ФИО.Фамилия + " " + item.ФИО.Имя + " " + item.ФИО.Отчество;
                            }
                            else
                            {
                                var item1 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                                if (item1 != null)
                                {
                                    Inn = item1.ИННЮЛ;
                                    Kpp = item1.КПП;
                                    Name = item1.НаимОрг;
                                }
                            }
                        }

                    }

                    // Each flush resets the section to landscape with 19-unit margins and numbers
                    // its pages "Стр. N" from 1 at the top right. These margins also feed the
                    // column widths that AddTableSection8 computes.
                    PdfSection.PageOrientation = PageOrientation.Landscape;
                    PdfSection.PageSize = new PageSize(Params.PageWidth, Params.PageHeight);
                    var pageMargins = new Margins(19, 19, 19, 19);
                    PdfSection.PageMargins = pageMargins;
                    PageNumbering pageNumbering = PdfSection.PageNumbering;
                    pageNumbering.First = 1;
                    pageNumbering.SkipFirst = false;
                    pageNumbering.Style = Params.LessTextStyle;
                    pageNumbering.Alignment.Horizontal = Alignment.Far;
                    pageNumbering.Alignment.Vertical = Alignment.Near;
                    pageNumbering.OffsetY = -6;
                    pageNumbering.Template = @"Стр. [Page #]";

                    AddText(PdfSection, new string[] { "Приложение № 4 к постановлению Правительства Российской Федерации от 26 декабря 2011 г. № 1137\n" +
        "(в редакции постановления Правительства Российской Федерации от 30 июля 2014 г. № 735)" }, Params.LessTextStyle, TextAlignment.Right);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);

                    AddText(PdfSection, new string[] { "Книга покупок" }, Params.LessTitleTextStyle, TextAlignment.Center);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);

                    AddText(PdfSection, "Покупатель: " + Name, Params.NormalTextStyle);
                    AddText(PdfSection, "Идентификационный номер и код причины постановки на учет налогоплательщика-покупателя: " + Inn + "/" + Kpp, Params.NormalTextStyle);
                    AddText(PdfSection, "Покупка за период: c " + startPer + " по " + endPer, Params.NormalTextStyle);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);

                    // The table is drawn at font size 8 rather than the table style's own size.
                    AddTableSection8(ref PdfSection, Params.TableParams, _dataListTable, 8);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);

                    AddText(PdfSection, "\n", Params.NormalTextStyle);
                    // The signature lines are aligned only by tabs and spaces embedded in the
                    // text.
                    AddText(PdfSection, "Руководитель организации или иное уполномоченное лицо            \t\t    ______________      ____________________________________________________________", Params.NormalTextStyle);
                    AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)", Params.NormalTextStyle);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);

                    AddText(PdfSection, "Индивидуальный предприниматель\t\t\t\t\t    ______________      ____________________________________________________________", Params.NormalTextStyle);
                    AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)", Params.NormalTextStyle);
                    AddText(PdfSection, "\n", Params.NormalTextStyle);

                    AddText(PdfSection, "Реквизиты свидетельства о государственной регистрации индивидуального предпринимателя     ______________________________________________________________________", Params.NormalTextStyle);

                    // Emptying the buffer makes the next batch start a fresh table, so rows
                    // already written are not repeated.
                    _dataListTable.Clear();
                }

                // Progress gets 15 for every record in this layout and may hand back a different
                // section, so PdfSection is reassigned and later output goes to whatever it
                // returns.
                PdfSection = Progress.Invoke(PdfSection, _coefLimitPagesNewPrint);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8", ex));
            }
        }


        /// <summary>
        /// Разбор раздела 8, страницы с 1-ой старая версия
        /// </summary>
        private bool ProcSection(Файл nds, ФайлДокументКнигаПокупКнПокСтр page, string признСвед8, string номКорр, string сумНдсвсКПк, bool firstPage)
        {
            // Draws the first form sheet of one record as many times as needed: one sheet per
            // payment document or accounting date, whichever list is longer, and at least one.
            // Sheet k shows the k-th payment document and the k-th accounting date. Fields that do
            // not vary by sheet are drawn on every sheet, with AddFormTable's flag argument true
            // from the second sheet on. A null page draws one sheet of empty values.
            try
            {
                int countPage = 1;
                if (page != null)
                {
                    int count_1 = 0;
                    if (page.ДокПдтвУпл != null)
                    {
                        count_1 = page.ДокПдтвУпл.Count();
                    }

                    int count_2 = 0;
                    if (page.ДатаУчТов != null)
                    {
                        count_2 = page.ДатаУчТов.Count();
                    }

                    // With 3 payment documents and 1 accounting date, 3 sheets are drawn, and
                    // sheets 2 and 3 have no accounting date.
                    countPage = (count_1 >= count_2) ? count_1 : count_2;

                    if (countPage == 0)
                    {
                        countPage = 1;
                    }
                }

                for (int k = 0; k < countPage; k++)
                {
                    ISectionPage page1 = PdfSection.AddPage();
                    page1.Height = Params.PageHeight;
                    page1.Width = Params.PageWidth;

                    var cnv = page1.AddCanvas(0, 0);
                    cnv.Pen = Params.LinePen;

                    // Each sheet is its own page, drawn at fixed coordinates on top of the image
                    // stored under "s8p0_505".
                    AddImage(page1, Params.Images["s8p0_505"], 60, 18, 88);

                    AddText(page1, 209, 23, "ИНН", Params.NormalTextStyle);

                    // The taxpayer's INN and KPP are looked up again for every sheet; an
                    // individual leaves KPP empty.
                    string inn = string.Empty;
                    string kpp = string.Empty;
                    if (nds != null)
                    {
                        if (nds.Документ != null && nds.Документ.СвНП != null)
                        {
                            var item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                            if (item != null)
                            {
                                inn = item.ИННФЛ;
                            }
                            else
                            {
                                var item1 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                                if (item1 != null)
                                {
                                    inn = item1.ИННЮЛ;
                                    kpp = item1.КПП;
                                }
                            }
                        }

                    }
                    AddFormTable(ref page1, Params.TableParams, 245, 18, 12, inn, false, 1, 0);
                    AddText(page1, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 245, 48, 9, kpp, false, 1, 0);
                    AddText(page1, 420, 53, "Стр.", Params.NormalTextStyle);
                    // Params.PageNumber is printed with the invariant culture into 3 cells;
                    // nothing in this class advances it.
                    AddFormTable(ref page1, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false, 1, 0);

                    AddText(page1, 671, 107, "Индекс 0000080", Params.BoldTextStyle);
                    AddText(page1, 0, 136, new string[] { "Раздел 8. Сведения из книги покупок об операциях, отражаемых за истекший налоговый период" }, Params.LessTitleTextStyle, TextAlignment.Center);
                    AddText(page1, 725, 135, "1", Params.BoldTextStyle6);

                    AddText(page1, 129, 165, "Показатели", Params.ItalicTextStyle);
                    AddText(page1, 159, 185, "1", Params.ItalicTextStyle);
                    AddText(page1, 302, 165, "Код строки", Params.ItalicTextStyle);
                    AddText(page1, 328, 185, "2", Params.ItalicTextStyle);
                    AddText(page1, 509, 165, "Значения показателей", Params.ItalicTextStyle);
                    AddText(page1, 564, 185, "3", Params.ItalicTextStyle);

                    AddText(page1, 19, 208, new string[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);

                    AddText(page1, 321, 216, "001", Params.NormalTextStyle);
                    AddText(page1, 73, 222, "2", Params.LessTextStyle6);
                    // ПризнСвед8 gets flag false only while firstPage is true. Setting firstPage
                    // false right after means later sheets of the same record also pass true,
                    // matching the footnote that the value is given on the first page only.
                    AddFormTable(ref page1, Params.TableParams, 358, 207, 1, признСвед8, !firstPage, 1, 0);
                    firstPage = false;
                    AddText(page1, 19, 253, new string[] { "Порядковый номер" }, Params.NormalTextStyle);
                    AddText(page1, 321, 253, "005", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 246, 12, Helper.GetPropValue<string>(page, "НомерПор"), false, 1, 0);

                    AddText(page1, 19, 287, new string[] { "Код вида операции" }, Params.NormalTextStyle);
                    AddText(page1, 321, 287, "010", Params.NormalTextStyle);
                    // Operation codes are joined with single spaces, leaving a trailing space, and
                    // then go into 20 cells.
                    string код_вида_опер = string.Empty;
                    if (page != null)
                    {
                        if (page.КодВидОпер != null)
                        {
                            for (int i = 0; i < page.КодВидОпер.Length; i++)
                            {
                                код_вида_опер = код_вида_опер + page.КодВидОпер[i] + " ";
                            }
                        }
                    }
                    AddFormTable(ref page1, Params.TableParams, 358, 280, 20, код_вида_опер, k > 0, 1, 0);

                    AddText(page1, 19, 321, new string[] { "Номер счета-фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page1, 321, 321, "020", Params.NormalTextStyle);

                    // For the seller invoice number, the first 22 characters go into the row's 22
                    // cells and any rest into the 40-wide block below. A 30-character number puts
                    // 22 in the row and 8 in the block.
                    string номСчФПрод = Helper.GetPropValue<string>(page, "НомСчФПрод");
                    номСчФПрод = номСчФПрод ?? string.Empty;
                    AddFormTable(ref page1, Params.TableParams, 358, 314, 22, номСчФПрод.Length > 22 ? номСчФПрод.Substring(0, 22) : номСчФПрод, k > 0, 1, 0);
                    var номСчФПрод1 = номСчФПрод.Length > 22 ? номСчФПрод.Substring(22) : string.Empty;
                    AddFormTable(ref page1, Params.TableParams, 16, 349, 40, номСчФПрод1, k > 0, 5);

                    // Dates are split on '.' and the parts go to 2, 2 and 4 cells, so a value
                    // shaped dd.mm.yyyy fills day, month and year. Missing parts become empty
                    // strings, and a null date gives an empty array and three empty fields.
                    var датаСчФПрод = Helper.GetPropValue<string>(page, "ДатаСчФПрод") != null
                        ? Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.') : new string[] { };

                    AddText(page1, 19, 489, "Дата счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(page1, 321, 489, "030", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 483, 2, датаСчФПрод.Any() ? датаСчФПрод[0] ?? string.Empty : string.Empty, k > 0, 1, 0);
                    AddText(page1, 404, 487, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 483, 2, датаСчФПрод.Count() > 1 ? датаСчФПрод[1] ?? string.Empty : string.Empty, k > 0, 1, 0);
                    AddText(page1, 461, 487, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 483, 4, датаСчФПрод.Count() > 2 ? датаСчФПрод[2] ?? string.Empty : string.Empty, k > 0, 1, 0);

                    AddText(page1, 19, 523, new string[] { "Номер исправления счета-фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page1, 321, 523, "040", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 517, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), k > 0, 1, 0);

                    var датаИспрСчФ = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") != null
                        ? Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.') : new string[] { };
                    AddText(page1, 19, 557, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(page1, 321, 557, "050", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 551, 2, датаИспрСчФ.Any() ? датаИспрСчФ[0] ?? string.Empty : string.Empty, k > 0, 1, 0);
                    AddText(page1, 404, 555, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 551, 2, датаИспрСчФ.Count() > 1 ? датаИспрСчФ[1] ?? string.Empty : string.Empty, k > 0, 1, 0);
                    AddText(page1, 461, 555, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 551, 4, датаИспрСчФ.Count() > 2 ? датаИспрСчФ[2] ?? string.Empty : string.Empty, k > 0, 1, 0);

                    AddText(page1, 19, 586, new string[] { "Номер корректировочного счета-фактуры", "продавца" }, Params.NormalTextStyle);

                    AddText(page1, 321, 593, "060", Params.NormalTextStyle);
                    // The correction invoice number is split at 172 characters, between the
                    // 22-cell field and the 40-wide block below it.
                    string номКСчФПрод = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                    AddFormTable(ref page1, Params.TableParams, 358, 585, 22, номКСчФПрод.Length > 172 ? номКСчФПрод.Substring(0, 172) : номКСчФПрод, k > 0, 1, 6);
                    AddFormTable(ref page1, Params.TableParams, 16, 619, 40, номКСчФПрод.Length > 172 ? номКСчФПрод.Substring(172) : string.Empty, k > 0, 2.5f, 6);
                    var датаКСчФПрод = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") != null
                        ? Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.') : new string[] { };

                    AddText(page1, 19, 694, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);
                    AddText(page1, 321, 694, "070", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 687, 2, датаКСчФПрод.Any() ? датаКСчФПрод[0] ?? string.Empty : string.Empty, k > 0, 1, 0);
                    AddText(page1, 404, 691, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 687, 2, датаКСчФПрод.Count() > 1 ? датаКСчФПрод[1] ?? string.Empty : string.Empty, k > 0, 1, 0);
                    AddText(page1, 461, 691, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 687, 4, датаКСчФПрод.Count() > 2 ? датаКСчФПрод[2] ?? string.Empty : string.Empty, k > 0, 1, 0);

                    AddText(page1, 19, 723, new string[] { "Номер исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page1, 321, 730, "080", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 721, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), k > 0, 1, 0);

                    var датаИспрКСчФ = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") != null
                        ? Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.') : new string[] { };
                    AddText(page1, 19, 761, new string[] { "Дата исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
                    AddText(page1, 321, 768, "090", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 358, 760, 2, датаИспрКСчФ.Any() ? датаИспрКСчФ[0] ?? string.Empty : string.Empty, k > 0, 1, 0);
                    AddText(page1, 404, 764, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 760, 2, датаИспрКСчФ.Count() > 1 ? датаИспрКСчФ[1] ?? string.Empty : string.Empty, k > 0, 1, 0);
                    AddText(page1, 461, 764, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 760, 4, датаИспрКСчФ.Count() > 2 ? датаИспрКСчФ[2] ?? string.Empty : string.Empty, k > 0, 1, 0);

                    AddText(page1, 19, 800, new string[] { "Номер документа, подтверждающего уплату", "налога" }, Params.NormalTextStyle);
                    AddText(page1, 58, 813, "3", Params.LessTextStyle6);
                    AddText(page1, 321, 807, "100", Params.NormalTextStyle);

                    // Picks the k-th payment document's number, or empty when page or the list is
                    // missing or the list has no k-th entry. This is what leaves later sheets
                    // blank here when the accounting-date list is the longer one.
                    string номДокПдтвУпл = page == null
                      ? string.Empty
                      : page.ДокПдтвУпл == null
                          ? string.Empty
                          : page.ДокПдтвУпл.Count() > k
                              ? (Helper.GetPropValue<string>(page.ДокПдтвУпл[k], "НомДокПдтвУпл") ?? string.Empty)
                              : string.Empty;

                    string датаДокПдтв = page == null
                      ? string.Empty
                      : page.ДокПдтвУпл == null
                          ? string.Empty
                          : page.ДокПдтвУпл.Count() > k
                              ? Helper.GetPropValue<string>(page.ДокПдтвУпл[k], "ДатаДокПдтвУпл")
                              : string.Empty;

                    // For these per-sheet fields the flag follows whether the sheet's own value is
                    // empty, not k. So even a first sheet without a payment document passes true.
                    AddFormTable(ref page1, Params.TableParams, 358, 798, 22, номДокПдтвУпл.Length > 172 ? номДокПдтвУпл.Substring(0, 172) : номДокПдтвУпл, string.IsNullOrEmpty(номДокПдтвУпл), 1, 6);
                    AddFormTable(ref page1, Params.TableParams, 16, 834, 40, номДокПдтвУпл.Length > 172 ? номДокПдтвУпл.Substring(172) : string.Empty, string.IsNullOrEmpty(номДокПдтвУпл), 2.5f, 6);
                    var датаДокПдтвУпл = датаДокПдтв == null
                      ? new string[] { }
                      : датаДокПдтв.Split('.');

                    AddText(page1, 19, 909, new string[] { "Дата документа, подтверждающего уплату налога" }, Params.NormalTextStyle);
                    AddText(page1, 302, 908, "3", Params.LessTextStyle6);
                    AddText(page1, 321, 909, "110", Params.NormalTextStyle);

                    AddFormTable(ref page1, Params.TableParams, 358, 902, 2, датаДокПдтвУпл.Any() ? датаДокПдтвУпл[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДокПдтв), 1, 0);
                    AddText(page1, 404, 906, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 902, 2, датаДокПдтвУпл.Count() > 1 ? датаДокПдтвУпл[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДокПдтв), 1, 0);
                    AddText(page1, 461, 906, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 902, 4, датаДокПдтвУпл.Count() > 2 ? датаДокПдтвУпл[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДокПдтв), 1, 0);

                    // The accounting date for sheet k is chosen the same way as the payment
                    // document, and it is empty once k passes the end of its list.
                    string датаПринНаУчет = page == null
                      ? string.Empty
                      : page.ДатаУчТов == null
                          ? string.Empty
                          : page.ДатаУчТов.Count() > k
                              ? page.ДатаУчТов[k]
                              : string.Empty;

                    var датаПринНаУчет1 = датаПринНаУчет == null
                      ? new string[] { }
                      : датаПринНаУчет.Split('.');

                    AddText(page1, 19, 938, new string[] { "Дата принятия на учет товаров (работ, услуг),", "имущественных прав" }, Params.NormalTextStyle);
                    AddText(page1, 140, 951, "3", Params.LessTextStyle6);
                    AddText(page1, 321, 945, "120", Params.NormalTextStyle);

                    AddFormTable(ref page1, Params.TableParams, 358, 936, 2, датаПринНаУчет1.Any() ? датаПринНаУчет1[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаПринНаУчет), 1, 0);
                    AddText(page1, 404, 940, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 415, 936, 2, датаПринНаУчет1.Count() > 1 ? датаПринНаУчет1[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаПринНаУчет), 1, 0);
                    AddText(page1, 461, 940, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 472, 936, 4, датаПринНаУчет1.Count() > 2 ? датаПринНаУчет1[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаПринНаУчет), 1, 0);

                    // The numbered footnotes at the foot of the sheet match the small superscript
                    // digits placed next to the labels above.
                    AddText(page1, 58, 993, "1", Params.LessTextStyle6);
                    AddText(page1, 65, 995, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
                    AddText(page1, 58, 1007, "2", Params.LessTextStyle6);
                    AddText(page1, 65, 1009, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
                    AddText(page1, 58, 1021, "3", Params.LessTextStyle6);
                    AddText(page1, 65, 1023, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);

                    // Progress is told 0 after each sheet and may return a new section, which then
                    // receives the next sheet.
                    PdfSection = Progress.Invoke(PdfSection, 0);
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Разбор раздела 8, страницы со 2-ой старая версия
        /// </summary>
        private bool ProcSection2(Файл nds, ФайлДокументКнигаПокупКнПокСтр page, string признСвед8, string номКорр, string сумНдсвсКПк, bool lastPage)
        {
            // Draws the continuation sheets of one record: one per seller, or one per nine customs
            // declaration numbers if that needs more, and one sheet for a null page. Sheet i shows
            // seller i, the intermediary only on sheet 0, declaration rows 9i to 9i+8, and the
            // amounts. The ledger total is filled only on the record's final sheet when lastPage
            // is true.
            try
            {
                int countPage = 1;

                if (page != null)
                {
                    // Without a seller list, count1 starts at 1, so a record with neither sellers
                    // nor declarations still gets one sheet.
                    int count1 = 1;
                    if (page.СвПрод != null)
                    {
                        count1 = page.СвПрод.Count();
                    }

                    int count2 = 0;
                    if (page.РегНомТД != null)
                    {
                        count2 = page.РегНомТД.Count();
                    }

                    // Example: 2 sellers and 20 declarations give ceiling(20 / 9) = 3, more than
                    // 2, so 3 sheets are drawn. The third has no seller and shows only
                    // declarations 19 and 20.
                    if (Math.Ceiling(count2 / 9f) > count1)
                    {
                        count1 = (int)Math.Ceiling(count2 / 9f);
                    }

                    countPage = count1;
                }


                // rowNumber is declared outside the sheet loop so it carries on from sheet to
                // sheet instead of restarting at 0.
                int rowNumber = 0;
                for (int i = 0; i < countPage; i++)
                {
                    ISectionPage page1 = PdfSection.AddPage();
                    page1.Height = Params.PageHeight;
                    page1.Width = Params.PageWidth;

                    var cnv = page1.AddCanvas(0, 0);
                    cnv.Pen = Params.LinePen;

                    // The continuation sheets use the image stored under "s8p1_505" and the same
                    // INN, KPP and page-number header as the first sheets.
                    AddImage(page1, Params.Images["s8p1_505"], 60, 18, 88);

                    AddText(page1, 209, 23, "ИНН", Params.NormalTextStyle);
                    string inn = string.Empty;
                    string kpp = string.Empty;
                    if (nds != null)
                    {
                        if (nds.Документ != null && nds.Документ.СвНП != null)
                        {
                            var item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                            if (item != null)
                            {
                                inn = item.ИННФЛ;
                            }
                            else
                            {
                                var item1 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                                if (item1 != null)
                                {
                                    inn = item1.ИННЮЛ;
                                    kpp = item1.КПП;
                                }
                            }
                        }

                    }
                    AddFormTable(ref page1, Params.TableParams, 245, 18, 12, inn, false, 1, 0);
                    AddText(page1, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 245, 48, 9, kpp, false, 1, 0);
                    AddText(page1, 420, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false, 1, 0);

                    AddText(page1, 546, 95, "Продолжение раздела 8 декларации", Params.NormalTextStyle10);

                    AddText(page1, 129, 141, "Показатели", Params.ItalicTextStyle);
                    AddText(page1, 159, 164, "1", Params.ItalicTextStyle);
                    AddText(page1, 302, 141, "Код строки", Params.ItalicTextStyle);
                    AddText(page1, 328, 164, "2", Params.ItalicTextStyle);
                    AddText(page1, 509, 141, "Значения показателей", Params.ItalicTextStyle);
                    AddText(page1, 564, 164, "3", Params.ItalicTextStyle);

                    AddText(page1, 19, 198, new string[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);
                    AddText(page1, 322, 197, "130", Params.NormalTextStyle);
                    AddText(page1, 137, 197, "1", Params.LessTextStyle6);

                    string инн_фл = string.Empty;
                    string кпп = string.Empty;

                    // Sheet i shows seller i; sheets past the end of the seller list get empty INN
                    // and KPP.
                    if (page != null && page.СвПрод != null && page.СвПрод.Count() > i)
                    {
                        var item = page.СвПрод[i].Item as СвУчСдТипСведИП;
                        if (item != null)
                        {
                            инн_фл = item.ИННФЛ;
                        }
                        else
                        {
                            var item1 = page.СвПрод[i].Item as СвУчСдТипСведЮЛ;
                            if (item1 != null)
                            {
                                инн_фл = item1.ИННЮЛ;
                                кпп = item1.КПП;
                            }
                        }
                    }

                    // The flags on INN and KPP follow emptiness, so an individual seller's empty
                    // KPP field is flagged while its INN is not.
                    AddFormTable(ref page1, Params.TableParams, 358, 191, 12, инн_фл, string.IsNullOrEmpty(инн_фл), 1, 0);
                    AddText(page1, 591, 192, "/", Params.BigTextStyle16);
                    AddFormTable(ref page1, Params.TableParams, 604, 191, 9, кпп, string.IsNullOrEmpty(кпп), 1, 0);

                    AddText(page1, 19, 262, new string[] { "ИНН / КПП посредника (комиссионера, агента,", "экспедитора, застройщика)" }, Params.NormalTextStyle);
                    AddText(page1, 322, 266, "140", Params.NormalTextStyle);

                    string инн_фл1 = string.Empty;
                    string кпп1 = string.Empty;

                    // The single intermediary is drawn on sheet 0 only; later sheets get empty
                    // values with their flags set.
                    if (page != null && page.СвПос != null && i == 0)
                    {
                        var item = page.СвПос.Item as СвУчСдТипСведИП;
                        if (item != null)
                        {
                            инн_фл1 = item.ИННФЛ;
                        }
                        else
                        {
                            var item1 = page.СвПос.Item as СвУчСдТипСведЮЛ;
                            if (item1 != null)
                            {
                                инн_фл1 = item1.ИННЮЛ;
                                кпп1 = item1.КПП;
                            }
                        }
                    }

                    AddFormTable(ref page1, Params.TableParams, 358, 260, 12, инн_фл1, string.IsNullOrEmpty(инн_фл1), 1, 0);
                    AddText(page1, 591, 261, "/", Params.BigTextStyle16);
                    AddFormTable(ref page1, Params.TableParams, 604, 260, 9, кпп1, string.IsNullOrEmpty(кпп1), 1, 0);


                    // Declarations take nine label-plus-field rows per sheet, each 50 units tall
                    // starting at y = 325, with the field placed 20 below its label. After nine
                    // rows defY is 775, and the +20 below gives 795 for the currency line, then
                    // 835 for cost, 895 for tax and 955 for the total.
                    int defY = 325;
                    var регНомТД = page == null ? null : page.РегНомТД;
                    // The loop runs until rowNumber reaches (i + 1) × 9, so sheet 1 draws rows 9
                    // to 17 whatever rowNumber held before, as long as sheet 0 left it at 9.
                    for (; rowNumber < (i + 1) * 9; rowNumber++)
                    {
                        AddText(page1, 19, defY, new string[] { "Регистрационный номер таможенной декларации" }, Params.NormalTextStyle);
                        AddText(page1, 322, defY, "150", Params.NormalTextStyle);

                        defY += 20;
                        // The flag is always false here, so unused declaration rows are drawn as
                        // plain empty fields.
                        AddFormTable(ref page1, Params.TableParams, 19, defY, 27, регНомТД == null ? string.Empty : регНомТД.Count() > rowNumber ? регНомТД[rowNumber] : string.Empty, false, 1, 0);

                        defY += 30;
                    }
                    defY += 20;

                    AddText(page1, 19, defY, new string[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                    AddText(page1, 322, defY, "160", Params.NormalTextStyle);
                    // Currency, cost and tax are filled only on the record's first continuation
                    // sheet; sheets after it pass flag true.
                    AddFormTable(ref page1, Params.TableParams, 358, defY - 6, 3, Helper.GetPropValue<string>(page, "ОКВ"), (i > 0), 1, 0);

                    defY += 40;

                    AddText(page1, 19, defY, new string[] { "Стоимость покупок по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре", "(включая налог), в валюте счета-фактуры" }, Params.NormalTextStyle);
                    AddText(page1, 322, defY, "170", Params.NormalTextStyle);
                    // Amounts are split at '.': the integer part goes to 17 cells and the next
                    // part to 2. A value without a point fills only the first field, and a missing
                    // value gives an empty first field.
                    var стоимПок = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимПокупВ") ?? string.Empty;
                    var стоимПок1 = стоимПок == null ? new string[] { } : стоимПок.Split('.');
                    AddFormTable(ref page1, Params.TableParams, 358, defY - 6, 17, стоимПок1.Any() ? стоимПок1[0] : string.Empty, (i > 0), 1, 0);
                    AddText(page1, 687, defY, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 698, defY - 6, 2, стоимПок1.Count() > 1 ? стоимПок1[1] : string.Empty, (i > 0), 1, 0);

                    defY += 60;
                    AddText(page1, 19, defY, new string[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре,", "принимаемая к вычету, в рублях и копейках" }, Params.NormalTextStyle);
                    AddText(page1, 322, defY, "180", Params.NormalTextStyle);
                    var сумНДСВыч = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СумНДСВыч") ?? string.Empty;
                    var сумНДСВыч1 = сумНДСВыч == null ? new string[] { } : сумНДСВыч.Split('.');
                    AddFormTable(ref page1, Params.TableParams, 358, defY - 6, 17, сумНДСВыч1.Any() ? сумНДСВыч1[0] : string.Empty, (i > 0), 1, 0);
                    AddText(page1, 687, defY, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 698, defY - 6, 2, сумНДСВыч1.Count() > 1 ? сумНДСВыч1[1] : string.Empty, (i > 0), 1, 0);

                    defY += 60;
                    AddText(page1, 19, defY, new string[] { "Сумма налога всего по книге покупок в рублях и", "копейках" }, Params.NormalTextStyle);
                    AddText(page1, 69, defY + 14, "2", Params.LessTextStyle6);
                    AddText(page1, 322, defY, "190", Params.NormalTextStyle);
                    var сумНдсвсКПк1 = сумНдсвсКПк ?? string.Empty;
                    var расхР30 = сумНдсвсКПк1 == null ? new string[] { } : сумНдсвсКПк1.Split('.');
                    // The ledger total gets flag false only on the last sheet of the last record,
                    // matching the footnote that it is given on the last page only; every other
                    // sheet passes true. The non-short-circuit & evaluates both sides, which makes
                    // no difference with plain booleans.
                    AddFormTable(ref page1, Params.TableParams, 358, defY - 6, 17, расхР30.Any() ? расхР30[0] : string.Empty, ((i == countPage - 1) & lastPage) ? false : true, 1, 0);
                    AddText(page1, 687, defY, ".", Params.TitleTextStyle);
                    AddFormTable(ref page1, Params.TableParams, 698, defY - 6, 2, расхР30.Count() > 1 ? расхР30[1] : string.Empty, ((i == countPage - 1) & lastPage) ? false : true, 1, 0);

                    // These footnotes explain the superscript 1 beside the seller label and the 2
                    // beside the total label above.
                    AddText(page1, 58, 1010, "1", Params.LessTextStyle6);
                    AddText(page1, 65, 1012, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);
                    AddText(page1, 58, 1024, "2", Params.LessTextStyle6);
                    AddText(page1, 65, 1026, "Указывается на последней странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    // As on the first sheets, Progress gets 0 per sheet, and its returned section
                    // receives the next sheet.
                    PdfSection = Progress.Invoke(PdfSection, 0);
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8 страницы 2: ", ex));
            }
        }
    }
}
