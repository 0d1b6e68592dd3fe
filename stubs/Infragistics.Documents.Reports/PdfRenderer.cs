/*
 * Part of the stand-in for the outside report library Infragistics.Documents.Reports: lays out and
 * draws a section into a PDF through PDFsharp, with fonts served from the DejaVu TTF files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Infragistics.Documents.Reports
{
    /// <summary>
    /// Positioned items are drawn at their points from the page's top-left corner; a positioned
    /// text is aligned and wrapped in a box one page wide from its x. Flowing texts and tables run
    /// down pages of the section's size within its margins; a table row is never split, and a
    /// header with Repeat starts every page of its table. Only flowing pages get page numbers.
    /// </summary>
    internal class PdfRenderer
    {
        private static readonly Style DefaultStyle = new Style(new Font("Arial", 10), Brushes.Black);

        private readonly PdfDocument _document = new PdfDocument();
        private readonly ReportSection _section;
        private readonly XGraphics _measure = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
        private readonly Dictionary<string, XFont> _fonts = new Dictionary<string, XFont>();
        /// <summary>
        /// The open flowing page, null when none is open; _y is the next free line on it.
        /// </summary>
        private XGraphics _flow;
        private double _y;
        private int _flowPages;

        static PdfRenderer()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
        }

        private PdfRenderer(ReportSection section)
        {
            _section = section;
        }

        internal static void Publish(ReportSection section, Stream stream)
        {
            var renderer = new PdfRenderer(section);
            foreach (var item in section.Items)
                renderer.Render(item);
            renderer.CloseFlowPage();
            renderer._document.Save(stream, false);
        }

        private void Render(object item)
        {
            var page = item as SectionPage;
            if (page != null)
            {
                CloseFlowPage();
                DrawPage(page);
                return;
            }
            if (_flow == null)
                NewFlowPage();
            var text = item as TextItem;
            if (text != null)
                FlowText(text);
            else
                FlowTable((ReportTable)item);
        }

        #region Pages

        private XGraphics AddPage(double width, double height)
        {
            var page = _document.AddPage();
            page.Width = XUnit.FromPoint(width);
            page.Height = XUnit.FromPoint(height);
            return XGraphics.FromPdfPage(page);
        }

        private void DrawPage(SectionPage page)
        {
            using (var g = AddPage(page.PageWidth, page.PageHeight))
            {
                foreach (var item in page.Items)
                {
                    switch (item)
                    {
                        case TextItem text:
                            DrawText(g, text, text.X, text.Y, page.PageWidth, Horizontal(text, null));
                            break;
                        case ReportTable table:
                            DrawTable(g, table, table.X, table.Y, AllRows(table), 0);
                            break;
                        case PlacedImage image:
                            var source = image.Image.Source;
                            var fixedWidth = image.Width as FixedWidth;
                            double width = fixedWidth != null ? fixedWidth.Value : source.Width * 72.0 / source.HorizontalResolution;
                            double height = image.KeepRatio ? width * source.Height / source.Width : source.Height * 72.0 / source.VerticalResolution;
                            g.DrawImage(image.Image.XImage, image.X, image.Y, width, height);
                            break;
                        case Canvas canvas:
                            foreach (var l in canvas.Lines)
                                g.DrawLine(ToXPen(l.Item1), canvas.X + l.Item2, canvas.Y + l.Item3, canvas.X + l.Item4, canvas.Y + l.Item5);
                            break;
                    }
                }
            }
        }

        private void NewFlowPage()
        {
            CloseFlowPage();
            var size = _section.PageSize;
            bool landscape = _section.Orientation == PageOrientation.Landscape;
            _flow = AddPage(landscape ? size.Height : size.Width, landscape ? size.Width : size.Height);
            _y = _section.PageMargins.Top;
            _flowPages++;

            var numbering = _section.PageNumbering;
            if (numbering.Template == null || numbering.SkipFirst && _flowPages == 1)
                return;
            var style = numbering.Style ?? DefaultStyle;
            var font = GetFont(style.Font);
            var margins = _section.PageMargins;
            double free = _flow.PageSize.Height - font.GetHeight();
            double y = Math.Min(Math.Max(free * Factor(numbering.Alignment.Vertical) + numbering.OffsetY, 0), free);
            DrawLine(_flow, numbering.Template.Replace("[Page #]", (numbering.First + _flowPages - 1).ToString()), font, style,
                margins.Left, y, _flow.PageSize.Width - margins.Left - margins.Right, numbering.Alignment.Horizontal);
        }

        private void CloseFlowPage()
        {
            if (_flow != null)
            {
                _flow.Dispose();
                _flow = null;
            }
        }

        private double FlowBottom
        {
            get { return _flow.PageSize.Height - _section.PageMargins.Bottom; }
        }

        private void FlowText(TextItem text)
        {
            var style = text.Style ?? DefaultStyle;
            var font = GetFont(style.Font);
            var margins = _section.PageMargins;
            double width = _flow.PageSize.Width - margins.Left - margins.Right;
            foreach (var line in Wrap(text.Content.ToString(), font, width))
            {
                if (_y + font.GetHeight() > FlowBottom && _y > margins.Top)
                    NewFlowPage();
                DrawLine(_flow, line, font, style, margins.Left, _y, width, Horizontal(text, null));
                _y += font.GetHeight();
            }
        }

        /// <summary>
        /// Rows go onto the page while they fit; the next page starts with the header when it
        /// repeats (or has not been drawn yet).
        /// </summary>
        private void FlowTable(ReportTable table)
        {
            var header = table.HeaderRow.Cells.Count > 0 ? table.HeaderRow : null;
            double left = _section.PageMargins.Left;
            var segment = new List<TableRow>();
            double height = 0;
            int bodyRows = 0;
            bool headerDrawn = false;
            if (header != null)
            {
                segment.Add(header);
                height = RowHeight(header);
            }
            foreach (var row in table.Rows)
            {
                double rowHeight = RowHeight(row);
                if (_y + height + rowHeight > FlowBottom && (bodyRows > 0 || _y > _section.PageMargins.Top))
                {
                    if (bodyRows > 0)
                    {
                        DrawTable(_flow, table, left, _y, segment, 0);
                        headerDrawn = true;
                    }
                    NewFlowPage();
                    segment.Clear();
                    height = 0;
                    bodyRows = 0;
                    if (header != null && (header.Repeat || !headerDrawn))
                    {
                        segment.Add(header);
                        height = RowHeight(header);
                    }
                }
                segment.Add(row);
                height += rowHeight;
                bodyRows++;
            }
            if (segment.Count > 0)
                DrawTable(_flow, table, left, _y, segment, 0);
            _y += height;
        }

        #endregion

        #region Tables

        private static List<TableRow> AllRows(ReportTable table)
        {
            var rows = new List<TableRow>();
            if (table.HeaderRow.Cells.Count > 0)
                rows.Add(table.HeaderRow);
            rows.AddRange(table.Rows);
            return rows;
        }

        private double TableWidth(ReportTable table)
        {
            return AllRows(table).Select(row => row.Cells.Sum(cell => CellWidth(cell))).DefaultIfEmpty(0).Max();
        }

        private double TableHeight(ReportTable table)
        {
            return AllRows(table).Sum(row => RowHeight(row));
        }

        private double CellWidth(TableCell cell)
        {
            var fixedWidth = cell.Width as FixedWidth;
            if (fixedWidth != null)
                return fixedWidth.Value;
            double width = 0;
            foreach (var content in cell.Content)
            {
                var table = content as ReportTable;
                if (table != null)
                    width = Math.Max(width, TableWidth(table));
                else
                {
                    var text = (TextItem)content;
                    var font = GetFont((text.Style ?? DefaultStyle).Font);
                    foreach (var line in Wrap(text.Content.ToString(), font, double.MaxValue))
                        width = Math.Max(width, Measure(line, font));
                }
            }
            return width + 2 * PaddingX(cell);
        }

        private double RowHeight(TableRow row)
        {
            var fixedHeight = row.Height as FixedHeight;
            if (fixedHeight != null)
                return fixedHeight.Value;
            return row.Cells.Select(cell => CellHeight(cell)).DefaultIfEmpty(0).Max();
        }

        private double CellHeight(TableCell cell)
        {
            var fixedHeight = cell.Height as FixedHeight;
            if (fixedHeight != null)
                return fixedHeight.Value;
            return ContentHeights(cell, CellWidth(cell)).Sum() + 2 * PaddingY(cell);
        }

        private List<double> ContentHeights(TableCell cell, double width)
        {
            var heights = new List<double>();
            foreach (var content in cell.Content)
            {
                var table = content as ReportTable;
                if (table != null)
                    heights.Add(TableHeight(table));
                else
                {
                    var text = (TextItem)content;
                    var font = GetFont((text.Style ?? DefaultStyle).Font);
                    heights.Add(Wrap(text.Content.ToString(), font, width - 2 * PaddingX(cell)).Count * font.GetHeight());
                }
            }
            return heights;
        }

        /// <summary>
        /// Draws rows from (x, y): the outer border first, then each cell with its borders. A table
        /// shorter than minHeight (nested in a taller cell) stretches its last row to fill it.
        /// </summary>
        private void DrawTable(XGraphics g, ReportTable table, double x, double y, List<TableRow> rows, double minHeight)
        {
            var heights = rows.Select(row => RowHeight(row)).ToList();
            if (heights.Count > 0 && heights.Sum() < minHeight)
                heights[heights.Count - 1] += minHeight - heights.Sum();
            DrawBorder(g, table.Borders.Pen, x, y, rows.Select(row => row.Cells.Sum(cell => CellWidth(cell))).DefaultIfEmpty(0).Max(), heights.Sum());
            for (int i = 0; i < rows.Count; i++)
            {
                double cellX = x;
                foreach (var cell in rows[i].Cells)
                {
                    double width = CellWidth(cell);
                    DrawCell(g, cell, cellX, y, width, heights[i]);
                    cellX += width;
                }
                y += heights[i];
            }
        }

        /// <summary>
        /// Texts are placed in the cell by their own vertical alignment or else the cell's; a cell
        /// holding a table starts at its top, and its last table fills the rest of the cell.
        /// </summary>
        private void DrawCell(XGraphics g, TableCell cell, double x, double y, double width, double height)
        {
            double paddingX = PaddingX(cell), paddingY = PaddingY(cell);
            var heights = ContentHeights(cell, width);
            double free = height - 2 * paddingY - heights.Sum();
            var firstText = cell.Content.OfType<TextItem>().FirstOrDefault();
            double top = y + paddingY;
            if (firstText != null && !cell.Content.OfType<ReportTable>().Any())
                top += Math.Max(free, 0) * Factor(firstText.Alignment != null && firstText.Alignment.Vertical.HasValue
                    ? firstText.Alignment.Vertical.Value
                    : cell.Alignment != null ? cell.Alignment.Vertical : Alignment.Near);
            for (int i = 0; i < cell.Content.Count; i++)
            {
                var table = cell.Content[i] as ReportTable;
                if (table != null)
                    DrawTable(g, table, x + paddingX, top, AllRows(table), i == cell.Content.Count - 1 ? heights[i] + Math.Max(free, 0) : 0);
                else
                {
                    var text = (TextItem)cell.Content[i];
                    DrawText(g, text, x + paddingX, top, width - 2 * paddingX, Horizontal(text, cell.Alignment));
                }
                top += heights[i];
            }
            DrawBorder(g, cell.Borders != null ? cell.Borders.Pen : null, x, y, width, height);
        }

        private static double PaddingX(TableCell cell)
        {
            return cell.Paddings != null ? cell.Paddings.Horizontal : 0;
        }

        private static double PaddingY(TableCell cell)
        {
            return cell.Paddings != null ? cell.Paddings.Vertical : 0;
        }

        private static void DrawBorder(XGraphics g, Pen pen, double x, double y, double width, double height)
        {
            if (pen != null)
                g.DrawRectangle(ToXPen(pen), x, y, width, height);
        }

        #endregion

        #region Text

        private XFont GetFont(Font font)
        {
            var key = font.Name + "|" + font.Size + "|" + font.Bold + "|" + font.Italic;
            XFont xFont;
            if (!_fonts.TryGetValue(key, out xFont))
            {
                var style = font.Bold ? (font.Italic ? XFontStyleEx.BoldItalic : XFontStyleEx.Bold)
                    : font.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular;
                xFont = new XFont(font.Name, font.Size, style, new XPdfFontOptions(PdfFontEncoding.Unicode));
                _fonts.Add(key, xFont);
            }
            return xFont;
        }

        private double Measure(string text, XFont font)
        {
            return text.Length == 0 ? 0 : _measure.MeasureString(text, font).Width;
        }

        /// <summary>
        /// Splits at "\n" and wraps at spaces to the width; a word wider than the width is broken
        /// between characters. A tab counts as four spaces.
        /// </summary>
        private List<string> Wrap(string text, XFont font, double width)
        {
            var lines = new List<string>();
            foreach (var paragraph in text.Replace("\t", "    ").Split('\n'))
            {
                var line = "";
                foreach (var word in paragraph.Split(' '))
                {
                    var candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && Measure(candidate, font) > width)
                    {
                        lines.Add(line);
                        candidate = word;
                    }
                    while (candidate.Length > 1 && Measure(candidate, font) > width)
                    {
                        int length = candidate.Length - 1;
                        while (length > 1 && Measure(candidate.Substring(0, length), font) > width)
                            length--;
                        lines.Add(candidate.Substring(0, length));
                        candidate = candidate.Substring(length);
                    }
                    line = candidate;
                }
                lines.Add(line);
            }
            return lines;
        }

        private static Alignment Horizontal(TextItem text, ContentAlignment cellAlignment)
        {
            if (text.Alignment != null)
                return text.Alignment.Horizontal;
            return cellAlignment != null ? cellAlignment.Horizontal : Alignment.Left;
        }

        /// <summary>
        /// 0 for the left or top, 0.5 for the centre, 1 for the right or bottom.
        /// </summary>
        private static double Factor(Alignment alignment)
        {
            switch (alignment)
            {
                case Alignment.Center:
                    return 0.5;
                case Alignment.Right:
                case Alignment.Bottom:
                case Alignment.Far:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Draws the text's lines, wrapped to the width, from (x, y) down.
        /// </summary>
        private void DrawText(XGraphics g, TextItem text, double x, double y, double width, Alignment alignment)
        {
            var style = text.Style ?? DefaultStyle;
            var font = GetFont(style.Font);
            foreach (var line in Wrap(text.Content.ToString(), font, width))
            {
                DrawLine(g, line, font, style, x, y, width, alignment);
                y += font.GetHeight();
            }
        }

        private void DrawLine(XGraphics g, string line, XFont font, Style style, double x, double y, double width, Alignment alignment)
        {
            if (line.Length == 0)
                return;
            var color = (style.Brush ?? Brushes.Black).Color;
            g.DrawString(line, font, new XSolidBrush(XColor.FromArgb(color.R, color.G, color.B)),
                x + (width - Measure(line, font)) * Factor(alignment), y, XStringFormats.TopLeft);
        }

        private static XPen ToXPen(Pen pen)
        {
            return new XPen(XColor.FromArgb(pen.Color.R, pen.Color.G, pen.Color.B), pen.Width)
            {
                DashStyle = pen.DashStyle == DashStyle.DashDotDot ? XDashStyle.DashDotDot : XDashStyle.Solid
            };
        }

        #endregion
    }

    /// <summary>
    /// Serves DejaVu Sans Mono for any family named like Courier and DejaVu Sans for all others,
    /// in the bold and oblique faces asked for. Both cover Cyrillic.
    /// </summary>
    internal class DejaVuFontResolver : IFontResolver
    {
        private const string Folder = "/usr/share/fonts/truetype/dejavu/";

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            // The family name is read only for the Courier test, so Arial or any other requested
            // font is drawn with DejaVu Sans here, whereas the Infragistics library draws text in
            // the named font itself.
            var face = familyName.IndexOf("Courier", StringComparison.OrdinalIgnoreCase) >= 0 ? "DejaVuSansMono" : "DejaVuSans";
            if (isBold || isItalic)
                face += "-" + (isBold ? "Bold" : "") + (isItalic ? "Oblique" : "");
            return new FontResolverInfo(face);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Folder + faceName + ".ttf");
        }
    }
}
