/*
 * Stand-in for Infragistics.Documents.Reports.Report.Table of the outside report library: tables of
 * rows and cells with a header row, and the cell pattern. A cell holds texts, nested tables or
 * nothing (a dummy); sizes are worked out when the report is published (PdfRenderer).
 */
using System.Collections.Generic;
using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report.Table
{
    /// <summary>
    /// Named only by a using alias of the callers; tables are reached through ITable.
    /// </summary>
    public class Table
    {
    }

    public interface ITable
    {
        Width Width { set; }
        Height Height { get; set; }
        Borders Borders { get; set; }
        ITableHeader Header { get; }
        ITableRow AddRow();
    }

    /// <summary>
    /// A row on top of the table; with Repeat it is drawn again on every page a flowing table spans.
    /// </summary>
    public interface ITableHeader
    {
        Height Height { set; }
        bool Repeat { set; }
        ITableCell AddCell();
    }

    public interface ITableRow
    {
        Height Height { set; }
        ITableCell AddCell();
    }

    public interface ITableCell
    {
        Width Width { set; }
        Height Height { set; }
        IText AddText();
        void AddDummy();
        ITable AddTable();
    }

    /// <summary>
    /// Apply copies the content alignment, borders and paddings to a cell and leaves its size alone.
    /// </summary>
    public class TableCellPattern
    {
        public ContentAlignment Alignment { internal get; set; }
        public Borders Borders { internal get; set; }
        public Paddings Paddings { internal get; set; }

        public void Apply(ITableCell cell)
        {
            var tableCell = (TableCell)cell;
            tableCell.Alignment = Alignment;
            tableCell.Borders = Borders;
            tableCell.Paddings = Paddings;
        }
    }

    /// <summary>
    /// Borders is the outer border, drawn under the cells' own borders.
    /// </summary>
    internal class ReportTable : ITable
    {
        /// <summary>
        /// Top-left corner on the page for a positioned table; unused for flowing and nested ones.
        /// </summary>
        internal float X, Y;
        internal readonly TableRow HeaderRow = new TableRow();
        internal readonly List<TableRow> Rows = new List<TableRow>();

        public ReportTable()
        {
            Borders = new Borders(null);
            Height = AutoHeight.Instance;
        }

        public Width Width { internal get; set; }
        public Height Height { get; set; }
        public Borders Borders { get; set; }

        public ITableHeader Header
        {
            get { return HeaderRow; }
        }

        public ITableRow AddRow()
        {
            var row = new TableRow();
            Rows.Add(row);
            return row;
        }
    }

    internal class TableRow : ITableRow, ITableHeader
    {
        internal readonly List<TableCell> Cells = new List<TableCell>();

        public Height Height { internal get; set; }
        public bool Repeat { internal get; set; }

        public ITableCell AddCell()
        {
            var cell = new TableCell();
            Cells.Add(cell);
            return cell;
        }
    }

    internal class TableCell : ITableCell
    {
        /// <summary>
        /// TextItem and ReportTable items, top to bottom.
        /// </summary>
        internal readonly List<object> Content = new List<object>();
        internal ContentAlignment Alignment;
        internal Borders Borders;
        internal Paddings Paddings;

        public Width Width { internal get; set; }
        public Height Height { internal get; set; }

        public IText AddText()
        {
            var text = new TextItem();
            Content.Add(text);
            return text;
        }

        public void AddDummy()
        {
        }

        public ITable AddTable()
        {
            var table = new ReportTable();
            Content.Add(table);
            return table;
        }
    }
}
