/*
 * Base class for report sections that draw text, boxed form fields and images at pixel positions
 * on Infragistics report pages, converting each position with Utilities.PixelsToPoints. The
 * constructor stores the shared GlobalParams and a progress callback for subclasses. Each
 * protected drawing helper adds one element to the ISectionPage it is given. AddFormTable sizes a
 * boxed cell from a per-character slot width and shrinks its Courier New font when the value
 * overflows. The SplitLines family cuts long values into lines for a form's fixed rows.
 */
namespace XmlToPdf.Section {
    using System;
    using System.Collections.Generic;
    using Infragistics.Documents.Reports.Document;
    using Infragistics.Documents.Reports.Document.Section;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using NDS_5;
    using NDS_5_01;
    using Infragistics.Documents.Reports.Report;
    using Infragistics.Documents.Reports.Report.Cell;
    using Infragistics.Documents.Reports.Report.Table;
    using Infragistics.Win.UltraWinGrid.DocumentExport;
    using Infragistics.Documents.Reports.Graphics;
    using Infragistics.Documents.Reports.Report.Text;
    using XmlToPdf.Helpers;
    using Infragistics.Documents.Reports.Report.Section;
    using Infragistics.Documents.Reports.Report.List;

    public class SectionBase {
        protected Infragistics.Documents.Reports.Report.Section.ISection PdfSection = null;
        protected XmlToPdf.Helpers.GlobalParams Params;
        protected Func<Infragistics.Documents.Reports.Report.Section.ISection, Infragistics.Documents.Reports.Report.Section.ISection> Progress;

        public SectionBase(Helpers.GlobalParams globalParams, Func<ISection, ISection> progress) {
            Params = globalParams;
            Progress = progress;
        }

        /// <summary>
        /// These three checks always report the section as not blank.
        /// </summary>
        protected bool IsBlankSection() {
            return false;
        }

        protected bool IsBlankSection1() {
            return false;
        }

        protected bool IsBlankSection2() {
            return false;
        }

        protected IText AddText(ISectionPage sectionPage, int left, int top, string[] content, Style style, TextAlignment alignment = null) {
            IText text = sectionPage.AddText(Utilities.PixelsToPoints(left, true), Utilities.PixelsToPoints(top, false));
            text.Style = style;
            if ((object)alignment != null)
                text.Alignment = alignment;
            // A null or empty array still yields a positioned, styled text element, just with no
            // content.
            if (content == null || content.Length == 0)
                return text;
            text.AddContent(content[0]);
            // Every element after the first starts on its own line, so {"a","b"} renders as a, a
            // line break, then b.
            for (int i = 1; i < content.Length; i++) {
                text.AddLineBreak();
                text.AddContent(content[i]);
            }
            return text;
        }

        protected IText AddText(ISectionPage sectionPage, int left, int top, string content, Style style, TextAlignment alignment = null) {
            return AddText(sectionPage, left, top, new [] {content}, style, alignment);
        }

        protected void AddFormSingle(ISectionPage sectionPage, Helpers.TableParams tableParams, int left, int top, int width, int height, string data = null) {
            TableCellPattern pattern1 = new TableCellPattern();
            pattern1.Alignment = tableParams.CellAlignment;
            pattern1.Borders = tableParams.TableBorders;
            ITable table = sectionPage.AddTable(Utilities.PixelsToPoints(left, true), Utilities.PixelsToPoints(top, false));
            table.Width = AutoWidth.Instance;
            table.Height = AutoHeight.Instance;
            // The outer table border is a thin white dotted pen; the cell's own borders come from
            // tableParams through the pattern applied below.
            table.Borders.All = new Border(new Pen(Pens.White.Color, 1f, DashStyle.Dot));
            ITableRow row = table.AddRow();
            row.Height = AutoHeight.Instance;
            ITableCell cell55 = row.AddCell();
            cell55.Width = new FixedWidth(Utilities.PixelsToPoints(width, true));
            cell55.Height = new FixedHeight(Utilities.PixelsToPoints(height, false));
            pattern1.Apply(cell55);
            // Blank or whitespace data gets a dummy element instead of text, so the cell keeps its
            // fixed size while empty.
            if (!string.IsNullOrWhiteSpace(data)) {
                IText text = cell55.AddText();
                text.Alignment = tableParams.TextAlignment;
                text.Style = tableParams.TextStyle;
                text.AddContent(data);
            } else {
                cell55.AddDummy();
            }
        }

        protected void AddFormTable(ref ISectionPage sectionPage, Helpers.TableParams tableParams, int left, int top, int length, string data = null, bool addMinus = false, float height = 1f, int fSize = 0) {
            // Heights below one are raised to one, so a cell is never shorter than one 24-pixel
            // row.
            if (height < 1f)
                height = 1f;
            TableCellPattern pattern1 = new TableCellPattern();
            pattern1.Alignment = tableParams.CellAlignment;
            pattern1.Borders = tableParams.TableBorders;

            ITable table = sectionPage.AddTable(Utilities.PixelsToPoints(left, true), Utilities.PixelsToPoints(top, false));
            table.Width = AutoWidth.Instance;
            table.Height = AutoHeight.Instance;
            table.Borders = new Borders(new Pen(Pens.White.Color, 0.1f, DashStyle.Solid));

            ITableRow row = table.AddRow();
            row.Height = AutoHeight.Instance;
            ITableCell cell = row.AddCell();
            // The width is 19 pixels per character slot and the height is 24 pixels per row;
            // length 10 with height 1.5 gives 190 by 36 pixels before conversion to points.
            cell.Width = new FixedWidth(Utilities.PixelsToPoints(19 * length, true));
            cell.Height = new FixedHeight(Utilities.PixelsToPoints(Convert.ToInt32(24 * height), false));
            pattern1.Apply(cell);
            double FontSize = 16;
            float PlusSize = 0;
            if (fSize != 0)
                FontSize = fSize;
            // Shrinking only starts when the text exceeds length times height slots. (data.Length
            // - length) / 5 is integer division. With length 10, height 1 and no fSize, 14
            // characters give 4/5 = 0, so the font drops by 1 to 15. Twenty characters give 10/5 =
            // 2, so it drops by 8 to 8. With an fSize and more than 10 characters, that size is
            // kept unchanged.
            if (data != null && data.Length > length * height) {
                if (data.Length > 10) {
                    if (fSize == 0)
                        PlusSize = (data.Length - length) / 5 * height < 1f ? 1 : 8;
                    else
                        FontSize = fSize;
                } else {
                    // Short values use a divisor of 3 and apply even when fSize is given. With
                    // length 5 and 7 characters, 2/3 = 0, so 16 drops by 3 to 13.
                    PlusSize = (data.Length - length) / 3 *height < 1f ? 3 : 8 ;
                }
            }
            FontSize -=  PlusSize;
            // When addMinus is true the cell stays empty even if data is present.
            if (!addMinus && !string.IsNullOrWhiteSpace(data))
            {
                IText text = cell.AddText();

                text.Alignment = tableParams.TextAlignment;
                // This ignores tableParams.TextStyle and always uses Courier New at the computed
                // size.
                text.Style = new Style(new Font("Courier New", (float)FontSize), Brushes.Black);
                text.AddContent(data);
            }
            else
            {
                cell.AddDummy();
            }
        }

        protected IImage AddImage(ISectionPage sectionPage, Image image, int left, int top, float width, bool keepRatio = true) {
            IImage image1 = sectionPage.AddImage(image, Utilities.PixelsToPoints(left, true), Utilities.PixelsToPoints(top, false));
            image1.KeepRatio = keepRatio;
            // Unlike left and top, width is handed to FixedWidth without the pixel conversion.
            image1.Width = new FixedWidth(width);
            return image1;
        }

        /// <summary>
        /// The result always has at least count entries, padded with nulls. Whitespace data gives
        /// count nulls. If the text needs more chunks than count, all chunks are returned. For
        /// example, "ABCDEFG" with maxLength 3 and count 4 gives ABC, DEF, G, null.
        /// </summary>
        protected List<String> SplitLines(string data, int maxLength, int count) {
            if (string.IsNullOrWhiteSpace(data)) {
                var list = new List<string>(count);
                for (int i = 0; i < count; i++)
                    list.Add(null);
                return list;
            }
            var result = SplitLinesSimple(data, maxLength);
            if (result.Count > count)
                return result;
            for (int i = result.Count; i < count; i++)
                result.Add(null);
            return result;
        }
        protected List<String> SplitLinesSimple(string data, int maxLength)
        {
            List<String> lines = new List<String>();
            // The i == 0 test always yields at least one chunk, so an empty string gives [""]. The
            // last chunk takes the remainder: 7 characters with maxLength 3 give 3, 3 and 1
            // character.
            for (int i = 0; i == 0 || i * maxLength < data.Length; i++)
                lines.Add(data.Substring(i * maxLength, i * maxLength + maxLength < data.Length ? maxLength : data.Length - i *maxLength));
            return lines;
        }

        protected List<String> SplitLinesNormal(string data, int maxLength)
        {
            // Wraps on single spaces. A word longer than maxLength is kept whole on its own line,
            // and empty data returns an empty list.
            string[] words = data.Split(new char[] { ' ' });
            List<string> lines = new List<string>();
            string newLine = "";
            foreach (string word in words)
            {
                // The current line is flushed when adding a space and the word would pass
                // maxLength. With "aa bb cc" and maxLength 5, "aa bb" fits exactly, and "cc" would
                // make 8, so it starts a new line.
                if (newLine.Length > 0 && (newLine.Length > maxLength || newLine.Length + word.Length + 1 > maxLength))
                {
                    lines.Add(newLine);
                    newLine = "";
                }
                if (newLine.Length > 0)
                {
                    newLine += " " + word;
                }
                else
                {
                    newLine += word;
                }
            }
            if (newLine.Length > 0)
            {
                lines.Add(newLine);
            }
            return lines;
        }
    }
}
