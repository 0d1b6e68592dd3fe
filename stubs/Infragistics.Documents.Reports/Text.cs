/*
 * Stand-in for Infragistics.Documents.Reports.Report.Text of the outside report library: text
 * styles and text items. A text keeps its content with "\n" for each line break; the layout is
 * done when the report is published (PdfRenderer).
 */
using System.Text;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Text
{
    public class Style
    {
        internal readonly Brush Brush;

        public Style(Font font, Brush brush)
        {
            Font = font;
            Brush = brush;
        }

        public Font Font { get; private set; }
    }

    public interface IText
    {
        Style Style { set; }
        TextAlignment Alignment { set; }
        void AddContent(string text);
        void AddLineBreak();
    }

    /// <summary>
    /// Named only by a using alias of the callers.
    /// </summary>
    public enum VerticalTextPosition
    {
    }

    internal class TextItem : IText
    {
        /// <summary>
        /// Top-left corner on the page for a positioned text; unused for flowing text and text in
        /// a cell.
        /// </summary>
        internal float X, Y;
        internal readonly StringBuilder Content = new StringBuilder();

        public Style Style { internal get; set; }
        public TextAlignment Alignment { internal get; set; }

        public void AddContent(string text)
        {
            Content.Append(text);
        }

        public void AddLineBreak()
        {
            Content.Append('\n');
        }
    }
}
