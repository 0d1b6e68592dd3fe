/*
 * Stand-in for Infragistics.Documents.Reports.Report of the outside report library: the report with
 * its one section, the sizes, alignments, borders, margins and paddings, page numbering, and the
 * image and canvas items of a page. Publish writes a PDF of everything added (PdfRenderer).
 */
using System.IO;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report
{
    public class Report
    {
        private ReportSection _section;

        /// <summary>
        /// The PDF is written straight to the caller's stream, so the buffer is not used.
        /// </summary>
        public FileBuffer FileBuffer
        {
            set { }
        }

        public ISection AddSection()
        {
            _section = new ReportSection();
            return _section;
        }

        public void Publish(Stream stream, FileFormat format)
        {
            PdfRenderer.Publish(_section, stream);
        }

        public void Reset()
        {
            _section = null;
        }
    }

    public enum FileFormat
    {
        PDF
    }

    /// <summary>
    /// Horizontally Near is Left and Far is Right; vertically Near is the top and Far the bottom.
    /// </summary>
    public enum Alignment
    {
        Left,
        Center,
        Right,
        Bottom,
        Near,
        Far
    }

    /// <summary>
    /// Where the content sits in a table cell; also the alignment of the page numbers.
    /// </summary>
    public class ContentAlignment
    {
        public ContentAlignment(Alignment horizontal, Alignment vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public Alignment Horizontal { internal get; set; }
        public Alignment Vertical { internal get; set; }
    }

    /// <summary>
    /// Horizontal alignment of the lines; the vertical one, when given, places the text in its cell.
    /// </summary>
    public class TextAlignment
    {
        public static readonly TextAlignment Center = new TextAlignment(Alignment.Center);
        public static readonly TextAlignment Right = new TextAlignment(Alignment.Right);

        internal readonly Alignment Horizontal;
        internal readonly Alignment? Vertical;

        public TextAlignment(Alignment horizontal)
        {
            Horizontal = horizontal;
        }

        public TextAlignment(Alignment horizontal, Alignment vertical) : this(horizontal)
        {
            Vertical = vertical;
        }
    }

    public class Border
    {
        internal readonly Pen Pen;

        public Border(Pen pen)
        {
            Pen = pen;
        }
    }

    /// <summary>
    /// One pen for all four sides; no pen draws no border.
    /// </summary>
    public class Borders
    {
        internal Pen Pen;

        public Borders(Pen pen)
        {
            Pen = pen;
        }

        public Border All
        {
            set { Pen = value.Pen; }
        }
    }

    public abstract class Width
    {
        internal Width()
        {
        }
    }

    public class FixedWidth : Width
    {
        internal readonly float Value;

        public FixedWidth(float value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// As wide as the content: a table the widest of its rows, a row the sum of its cells.
    /// </summary>
    public class AutoWidth : Width
    {
        public static readonly AutoWidth Instance = new AutoWidth();

        private AutoWidth()
        {
        }
    }

    public abstract class Height
    {
        internal Height()
        {
        }
    }

    public class FixedHeight : Height
    {
        internal readonly float Value;

        public FixedHeight(float value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// As tall as the content: a row as tall as its tallest cell.
    /// </summary>
    public class AutoHeight : Height
    {
        public static readonly AutoHeight Instance = new AutoHeight();

        private AutoHeight()
        {
        }
    }

    public class Margins
    {
        internal readonly float Left, Right;

        public Margins(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Top { get; private set; }
        public float Bottom { get; private set; }
    }

    public class Paddings
    {
        internal readonly float Horizontal, Vertical;

        public Paddings(float horizontal, float vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }
    }

    /// <summary>
    /// The size as set; a landscape section swaps the sides only when its pages are drawn.
    /// </summary>
    public class PageSize
    {
        internal readonly float Width;

        public PageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Height { get; private set; }
    }

    public enum PageOrientation
    {
        Landscape = 1
    }

    /// <summary>
    /// Numbers the pages of flowing content: Template with "[Page #]" replaced by the number, in
    /// Style, placed on the page at Alignment and moved down by OffsetY (up when negative).
    /// </summary>
    public class PageNumbering
    {
        internal PageNumbering()
        {
            Alignment = new ContentAlignment(global::Infragistics.Documents.Reports.Report.Alignment.Center,
                global::Infragistics.Documents.Reports.Report.Alignment.Bottom);
        }

        public int First { internal get; set; }
        public bool SkipFirst { internal get; set; }
        public Style Style { internal get; set; }
        public float OffsetY { internal get; set; }
        public string Template { internal get; set; }
        public ContentAlignment Alignment { get; private set; }
    }

    public interface IImage
    {
        bool KeepRatio { set; }
        Width Width { set; }
    }

    /// <summary>
    /// Line coordinates are relative to the canvas origin on the page.
    /// </summary>
    public interface ICanvas : IGraphics
    {
        void DrawLine(float x1, float y1, float x2, float y2);
    }
}

namespace Infragistics.Documents.Reports.Report.Index
{
    /// <summary>
    /// The callers import this namespace but use nothing in it; a type is needed for it to exist.
    /// </summary>
    internal static class Placeholder
    {
    }
}
