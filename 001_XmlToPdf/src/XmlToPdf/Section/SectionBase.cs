/*
 * Base class for the PDF section builders, holding the target section, the shared GlobalParams and
 * the input stream that derived builders work on. Derived classes override the CountPages and
 * MakePdf overloads for each form schema; the base versions produce nothing and return false. The
 * layout helpers turn pixel coordinates into points with Utilities.PixelsToPoints and then scale
 * by Params.SizeCoef, while the Points variants take points and only scale. getPeriodNds reads the
 * period-code file to build start and end dates. PrintSign writes onto the last page already in
 * PdfSection, so it must run after the pages are built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using XmlToPdf.Helpers;

using System.Linq;
using System.Xml;

namespace XmlToPdf.Section
{
    public class SectionBase
    {
        /// <summary>
        /// Section that pages and flowing content go into; setPdfSection can replace it, and
        /// PrintSign reads its Content to find the last page.
        /// </summary>
        protected ISection PdfSection;
        /// <summary>
        /// Supplies SizeCoef, text and table styles, the line pen and the images that every helper
        /// below relies on.
        /// </summary>
        protected GlobalParams Params;
        protected Func<ISection, int, ISection> Progress;

        protected Stream inputStream;
        protected string pathPriznakFile;

        public SectionBase(Stream inputStreamIn, GlobalParams globalParams, 
            Func<ISection, int, ISection> progress, ISection section)
        {
            PdfSection = section;
            Params = globalParams;
            Progress = progress;
            inputStream = inputStreamIn;
            // Resolved against the application base directory rather than the working directory,
            // so the lookup does not depend on where the process was started.
            pathPriznakFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Formatcheck/Priznak.xml");
        }

        /// <summary>
        /// Returns start and end dates as dd.MM.yyyy strings. It finds the first номер_вер node
        /// whose вер equals versForm, then the признак whose призВер equals period; призВер3
        /// selects the kind of period and номерВер3 gives the month or quarter number. For a
        /// monthly code with номерВер3 "02" in a leap year the result is 01.02.&lt;year&gt; and
        /// 29.02.&lt;year&gt;. Any exception, such as a missing file, a missing attribute or a
        /// month outside 1..12, returns the placeholder pair.
        /// </summary>
        public string[] getPeriodNds(string period, string versForm, string year)
        {
            try
            {
                // Placeholders stay in place when nothing matches or the kind code is not
                // recognised.
                var result = new[] { "____________", "____________" };
                int yearRes;
                if (!int.TryParse(year, out yearRes))
                {
                    // A non-numeric year returns before the file is touched, because DaysInMonth
                    // below needs a numeric year.
                    return result;
                }
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, loading the file does not fetch external DTDs or entities.
                xDoc.XmlResolver = null;
                xDoc.Load(pathPriznakFile);
                foreach (XmlNode teVer in xDoc.SelectNodes("/версия/номер_вер"))
                {
                    if (teVer.Attributes["вер"].Value == versForm)
                    {
                        var nodelist3 = teVer.SelectNodes("признак");
                        if (nodelist3 == null)
                            break;
                        foreach (XmlNode n in nodelist3)
                        {
                            // A missing призВер attribute makes the indexer return null, and
                            // .Value then throws; the catch below turns that into placeholders.
                            if (n != null && n.Attributes["призВер"].Value == period)
                            {
                                var po = n.Attributes["призВер3"].Value;
                                var durationPeriod = n.Attributes["номерВер3"].Value;
                                // Kind codes per the branches: 1 month, 3 quarter, 6 half-year, 9
                                // nine months, 0 whole year.
                                if (po == "1")// месяц
                                {
                                    result[0] = "01." + durationPeriod + "." + year;
                                    // int.Parse accepts a leading zero, so "02" gives month 2,
                                    // while the string itself goes into the date as written.
                                    // DaysInMonth accounts for leap years and throws for a month
                                    // outside 1..12.
                                    result[1] = DateTime.DaysInMonth(yearRes, int.Parse(durationPeriod)) + "." + durationPeriod + "." + year;
                                    break;
                                }
                                else if (po == "3") //квартал
                                {
                                    // Quarter numbers 01 to 04 map to their first and last months;
                                    // for example, "03" gives 01.07.<year> to 30.09.<year>. Any
                                    // other value leaves the placeholders, but the search still
                                    // stops.
                                    if (durationPeriod == "01")
                                    {
                                        result[0] = "01.01." + year;
                                        result[1] = DateTime.DaysInMonth(yearRes, 3) + ".03." + year;
                                    }
                                    if (durationPeriod == "02")
                                    {
                                        result[0] = "01.04." + year;
                                        result[1] = DateTime.DaysInMonth(yearRes, 6) + ".06." + year;
                                    }
                                    if (durationPeriod == "03")
                                    {
                                        result[0] = "01.07." + year;
                                        result[1] = DateTime.DaysInMonth(yearRes, 9) + ".09." + year;
                                    }
                                    if (durationPeriod == "04")
                                    {
                                        result[0] = "01.10." + year;
                                        result[1] = DateTime.DaysInMonth(yearRes, 12) + ".12." + year;
                                    }
                                    break;
                                }
                                else if (po == "6") //полугодие
                                {
                                    // Half-year always starts on 1 January and ends on 30 June.
                                    result[0] = "01.01." + year;
                                    result[1] = DateTime.DaysInMonth(yearRes, 6) + ".06." + year;
                                    break;
                                }
                                else if (po == "9") //9 месяцев 
                                {
                                    result[0] = "01.01." + year;
                                    result[1] = DateTime.DaysInMonth(yearRes, 9) + ".09." + year;
                                    break;
                                }
                                else if (po == "0")
                                {
                                    result[0] = "01.01." + year;
                                    result[1] = DateTime.DaysInMonth(yearRes, 12) + ".12." + year;
                                    break;
                                }
                                // An unrecognised kind code ends the search with placeholders.
                                break;
                            }
                        }
                        // Only the first version node with a matching вер is searched, whether or
                        // not a period inside it matched.
                        break;
                    }
                }
                return result;
            }
            catch (Exception)
            {
                return new[] { "____________", "____________" };
            }
        }

        #region Virtual functions

        /// <summary>
        /// One CountPages/MakePdf pair per schema type. terminate is passed by reference so an
        /// override can read or set it; the base versions leave it untouched and return false.
        /// </summary>
        public virtual bool CountPages(NDS_1.Файл nds, ref bool terminate)
        {
            return false;
        }
        public virtual bool MakePdf(NDS_1.Файл nds, ref bool terminate)
        {
            return false;
        }

        public virtual bool CountPages(NDS_1_505.Файл nds, ref bool terminate)
        {
            return false;
        }
        public virtual bool MakePdf(NDS_1_505.Файл nds, ref bool terminate)
        {
            return false;
        }

        public virtual bool CountPages(NDS_1_506.Файл nds, ref bool terminate)
        {
            return false;
        }
        public virtual bool MakePdf(NDS_1_506.Файл nds, ref bool terminate)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Retargets later helpers that use PdfSection, including PrintSign, to the new section.
        /// </summary>
        public void setPdfSection(ISection section)
        {
            PdfSection = section;
        }

        /// <summary>
        /// All three IsBlankSection variants always return false here.
        /// </summary>
        protected bool IsBlankSection()
        {
            return false;
        }



        protected bool IsBlankSection1()
        {
            return false;
        }


        protected bool IsBlankSection2()
        {

            return false;
        }

        #region AddText

        /// <summary>
        /// Adds text that flows in the section instead of sitting at fixed coordinates. Each array
        /// element after the first is preceded by a line break. Null or empty content still adds a
        /// styled, empty text element, and alignment stays at the library default unless one is
        /// passed.
        /// </summary>
        protected IText AddText(ISection section, string[] content, Infragistics.Documents.Reports.Report.Text.Style style, TextAlignment alignment = null)
        {
            var text = section.AddText();
            text.Style = style;
            if (alignment != null)
            {
                text.Alignment = alignment;
            }
            if (content == null || content.Length == 0)
            {
                return text;
            }
            text.AddContent(content[0]);
            for (int i = 1; i < content.Length; i++)
            {
                text.AddLineBreak();
                text.AddContent(content[i]);
            }
            return text;
        }

        protected IText AddText(ISectionPage sectionPage, int left, int top, string[] content, Infragistics.Documents.Reports.Report.Text.Style style = null, TextAlignment alignment = null)
        {
            // x and y are converted separately (true for horizontal, false for vertical) and then
            // scaled by SizeCoef, so callers pass page-layout pixels.
            var text = sectionPage.AddText(Utilities.PixelsToPoints(left, true) * Params.SizeCoef, Utilities.PixelsToPoints(top, false) * Params.SizeCoef);
            text.Style = style ?? Params.NormalTextStyle;
            if (alignment != null)
            {
                text.Alignment = alignment;
            }
            if (content == null || content.Length == 0)
            {
                return text;
            }
            text.AddContent(content[0]);
            for (int i = 1; i < content.Length; i++)
            {
                text.AddLineBreak();
                text.AddContent(content[i]);
            }
            return text;
        }

        protected IText AddText(ISectionPage sectionPage, int left, int top, string content, Infragistics.Documents.Reports.Report.Text.Style style = null, TextAlignment alignment = null)
        {
            return AddText(sectionPage, left, top, new[] { content }, style, alignment);
        }

        /// <summary>
        /// Задает абсолютные координаты (левую грань и верхний край) для Text  
        /// </summary>
        protected IText AddTextPoints(ISectionPage sectionPage, int left, int top, string[] content, Infragistics.Documents.Reports.Report.Text.Style style, TextAlignment alignment = null)
        {
            // Coordinates are already in points here, so only SizeCoef is applied and no pixel
            // conversion happens.
            var text = sectionPage.AddText(left * Params.SizeCoef, top * Params.SizeCoef);
            text.Style = style;
            if (alignment != null)
            {
                text.Alignment = alignment;
            }
            if (content == null || content.Length == 0)
            {
                return text;
            }
            text.AddContent(content[0]);
            for (int i = 1; i < content.Length; i++)
            {
                text.AddLineBreak();
                text.AddContent(content[i]);
            }
            return text;
        }

        protected IText AddTextPoints(ISectionPage sectionPage, int left, int top, string content, Infragistics.Documents.Reports.Report.Text.Style style, TextAlignment alignment = null)
        {
            return AddTextPoints(sectionPage, left, top, new[] { content }, style, alignment);
        }
        #endregion

        protected IText AddText(ISection section, string content, Infragistics.Documents.Reports.Report.Text.Style style, TextAlignment alignment = null)
        {
            return AddText(section, new[] { content }, style, alignment);
        }

        #region AddForm

        /// <summary>
        /// Draws one fixed-size cell at a pixel position; width and height are also pixels,
        /// converted and scaled like the position. The outer table border is white dash-dot, so
        /// only the cell borders from tableParams show on a white page. Blank or whitespace data
        /// gets a dummy cell, which keeps the box drawn but empty.
        /// </summary>
        protected void AddFormSingle(ISectionPage sectionPage, TableParams tableParams, int left, int top, int width, int height, string data = null)
        {
            var tcPattern = new TableCellPattern
                        {
                            Alignment = tableParams.CellAlignment,
                            Borders = tableParams.TableBorders
                        };
            var tableEn = sectionPage.AddTable(Utilities.PixelsToPoints(left, true) * Params.SizeCoef, Utilities.PixelsToPoints(top, false) * Params.SizeCoef);
            tableEn.Width = AutoWidth.Instance;
            tableEn.Height = AutoHeight.Instance;
            //Границы таблицы
            tableEn.Borders.All = new Border(new Pen(Pens.White.Color, 1, DashStyle.DashDotDot));
            ITableRow rowEn = tableEn.AddRow();
            rowEn.Height = AutoHeight.Instance;
            ITableCell cell = rowEn.AddCell();
            cell.Width = new FixedWidth(Utilities.PixelsToPoints(width, true) * Params.SizeCoef);
            cell.Height = new FixedHeight(Utilities.PixelsToPoints(height, false) * Params.SizeCoef);
            tcPattern.Apply(cell);
            if (!string.IsNullOrWhiteSpace(data))
            {
                IText content = cell.AddText();
                content.Alignment = tableParams.TextAlignment;
                content.Style = tableParams.TextStyle;
                content.AddContent(data);
            }
            else
            {
                cell.AddDummy();
            }
        }
        /// <summary>
        /// Draws a character-box field 19 px wide per character (length) and 24 px tall per row
        /// (height, clamped to at least 1). The text uses fixed-width Courier New with a size taken
        /// from Params.TableParams or from fSize, not from tableParams.TextStyle. When addMinus is
        /// true the box is always left empty.
        /// </summary>
        protected void AddFormTable(ref ISectionPage sectionPage, TableParams tableParams, int left, int top, int length, string data = null, bool addMinus = false, float height = 1f, int fSize = 0)
        {
            if (height < 1)
                height = 1;
            var tcPattern = new TableCellPattern
            {
                Alignment = tableParams.CellAlignment,
                Borders = tableParams.TableBorders,
            };
            var tableEn = sectionPage.AddTable(Utilities.PixelsToPoints(left, true) * Params.SizeCoef, Utilities.PixelsToPoints(top, false) * Params.SizeCoef);
            tableEn.Width = AutoWidth.Instance;
            tableEn.Height = AutoHeight.Instance;
            ITableRow rowEn = tableEn.AddRow();
            rowEn.Height = AutoHeight.Instance;
            ITableCell cell = rowEn.AddCell();
            cell.Width = new FixedWidth(Utilities.PixelsToPoints(19 * length, true) * Params.SizeCoef);
            cell.Height = new FixedHeight(Utilities.PixelsToPoints(Convert.ToInt32(24 * height), false) * Params.SizeCoef);
            tcPattern.Apply(cell);
            double mainFontSize = Params.TableParams.TextStyle.Font.Size;
            float tmpMinus = 0;
            if (fSize != 0)
            {
                mainFontSize = fSize;
            }
            // Shrinks the font when data overflows length × height characters, using integer
            // division before multiplying by height. For example, with length 10, height 1 and 12
            // characters, (12-10)/5 = 0, so 1 pt is removed; with 20 characters, 10/5 = 2, so 8 pt
            // is removed. With 10 or fewer characters, length 5 and 7 characters, 2/3 = 0 removes
            // 3 pt. An explicit fSize with more than 10 characters keeps fSize unchanged.
            if (data != null && data.Length > (length * height))
            {
                if (data.Length > 10 && fSize == 0)
                    tmpMinus = ((data.Length - length) / 5 * height) < 1 ? 1 : 8;
                else if (data.Length > 10)
                {
                    mainFontSize = fSize;
                }
                else
                    tmpMinus = ((data.Length - length) / 3 * height) < 1 ? 3 : 8;
            }
            mainFontSize -= tmpMinus;
            if (!addMinus && !string.IsNullOrWhiteSpace(data))
            {
                IText content = cell.AddText();
                content.Alignment = tableParams.TextAlignment;
                content.Style = new Infragistics.Documents.Reports.Report.Text.Style(new Font("Courier New", (float)mainFontSize),
                    Brushes.Black);
                content.AddContent(data);
            }
            else
            {
                cell.AddDummy();
            }
        }
        /// <summary>
        /// Same as AddFormTable except that left and top are already points; cell width and height
        /// are still computed from pixels.
        /// </summary>
        protected void AddFormTablePoints(ref ISectionPage sectionPage, TableParams tableParams, int left, int top, int length, string data = null, bool addMinus = false, float height = 1f, int fSize = 0)
        {
            if (height < 1)
                height = 1;
            var tcPattern = new TableCellPattern
            {
                Alignment = tableParams.CellAlignment,
                Borders = tableParams.TableBorders,
            };
            var tableEn = sectionPage.AddTable(left * Params.SizeCoef, top * Params.SizeCoef);
            tableEn.Width = AutoWidth.Instance;
            tableEn.Height = AutoHeight.Instance;
            ITableRow rowEn = tableEn.AddRow();
            rowEn.Height = AutoHeight.Instance;
            ITableCell cell = rowEn.AddCell();
            cell.Width = new FixedWidth(Utilities.PixelsToPoints(19 * length, true) * Params.SizeCoef);
            cell.Height = new FixedHeight(Utilities.PixelsToPoints(Convert.ToInt32(24 * height), false) * Params.SizeCoef);
            tcPattern.Apply(cell);
            double mainFontSize = Params.TableParams.TextStyle.Font.Size;
            float tmpMinus = 0;
            if (fSize != 0)
            {
                mainFontSize = fSize;
            }
            if (data != null && data.Length > (length * height))
            {
                if (data.Length > 10 && fSize == 0)
                    tmpMinus = ((data.Length - length) / 5 * height) < 1 ? 1 : 8;
                else if (data.Length > 10)
                {
                    mainFontSize = fSize;
                }
                else
                    tmpMinus = ((data.Length - length) / 3 * height) < 1 ? 3 : 8;
            }
            mainFontSize -= tmpMinus;
            if (!addMinus && !string.IsNullOrWhiteSpace(data))
            {
                IText content = cell.AddText();
                content.Alignment = tableParams.TextAlignment;
                content.Style = new Infragistics.Documents.Reports.Report.Text.Style(new Font("Courier New", (float)mainFontSize),
                    Brushes.Black);
                content.AddContent(data);
            }
            else
            {
                cell.AddDummy();
            }
        }
        
        /// <summary>
        /// Adds a flowing table whose header is a nested table inside a single header cell,
        /// repeated at the top of every page the table spans. dataHeader and data must be non-null
        /// because their Count is read directly. Each row gets as many cells as its list has, so
        /// rows may differ in length.
        /// </summary>
        protected void AddTable(ref ISection section, TableParams tableParams, List<List<string>> data = null, List<List<string>> dataHeader = null, int fSize = 0)
        {
            var tcPattern = new TableCellPattern
            {
                Alignment = tableParams.CellAlignment,
                Borders = tableParams.TableBorders
            };

            var table = section.AddTable();
            table.Width = AutoWidth.Instance;
            table.Height = AutoHeight.Instance;

            ITableHeader tableHeader = table.Header;
            tableHeader.Height = AutoHeight.Instance;
            tableHeader.Repeat = true;
            double mainFontSize = Params.TableParams.TextStyle.Font.Size;
            if (fSize != 0)
            {
                mainFontSize = fSize;
            }
            var headerTable = tableHeader.AddCell().AddTable();
            headerTable.Width = AutoWidth.Instance;
            headerTable.Height = AutoHeight.Instance;
            // One bold font instance is shared by every header cell.
            var font = new Font("Courier New", (float)mainFontSize);
            font.Bold = true;
            for (int i = 0; i < dataHeader.Count; i++)
            {
                ITableRow rowHeader = headerTable.AddRow();
                rowHeader.Height = AutoHeight.Instance;
                for (int j = 0; j < dataHeader[i].Count; j++)
                {                    
                    ITableCell tableCell = rowHeader.AddCell();
                    tcPattern.Apply(tableCell);
                    IText content = tableCell.AddText();
                    content.Alignment = tableParams.TextAlignment;
                    content.Style = new Style(font, Brushes.Black);
                    content.AddContent(dataHeader[i][j]);
                }
            }
            //Данные таблицы
            for (int i = 0; i < data.Count; i++)
            {
                ITableRow row = table.AddRow();
                row.Height = AutoHeight.Instance;
                for (int j = 0; j < data[i].Count; j++)
                {
                    ITableCell tableCell = row.AddCell();
                    tcPattern.Apply(tableCell);
                    // Blank cells get a dummy so they still take their place and borders in the
                    // row.
                    if (!string.IsNullOrWhiteSpace(data[i][j]))
                    {
                        IText content = tableCell.AddText();
                        content.Alignment = tableParams.TextAlignment;
                        content.Style = new Infragistics.Documents.Reports.Report.Text.Style(new Font("Courier New", (float)mainFontSize),
                            Brushes.Black);
                        content.AddContent(data[i][j]);
                    }
                    else
                    {
                        tableCell.AddDummy();
                    }
                }
            }
        }

        #endregion

        #region AddImage

        /// <summary>
        /// The position is in pixels and is converted and scaled, but width goes to FixedWidth as
        /// given, with no conversion or SizeCoef. With keepRatio the height follows the width
        /// proportionally.
        /// </summary>
        protected IImage AddImage(ISectionPage sectionPage, Image image, int left, int top, 
            float width = 88, bool keepRatio = true)
        {
            var image1 = sectionPage.AddImage(image, Utilities.PixelsToPoints(left, true) * Params.SizeCoef, Utilities.PixelsToPoints(top, false) * Params.SizeCoef);
            image1.KeepRatio = keepRatio;
            image1.Width = new FixedWidth(width);
            return image1;
        }

        #endregion

        #region

        protected void DrawLine(ISectionPage sectionPage, int left, int top, int width)
        {
            // The canvas sits at the page origin, so the line coordinates below are page-absolute;
            // the line is horizontal from left to left+width at y = top.
            var canvas = sectionPage.AddCanvas(0, 0);
            canvas.Pen = Params.LinePen;
            canvas.DrawLine(Utilities.PixelsToPoints(left, true) * Params.SizeCoef, Utilities.PixelsToPoints(top, false) * Params.SizeCoef,
                Utilities.PixelsToPoints(left + width, true) * Params.SizeCoef, Utilities.PixelsToPoints(top, false) * Params.SizeCoef);
        }

        #endregion

        /// <summary>
        /// Draws the electronic-signature block at the bottom of the last page. signParams must
        /// hold the keys Organization, OwnerName, OwnerPosition and CertSerial; a missing key
        /// throws partway through and is swallowed, leaving whatever was already drawn. An empty
        /// dictionary draws nothing. Value x positions are offset to follow each bold label.
        /// </summary>
        public void PrintSign(Dictionary<string, string> signParams)
        {
            try
            {
                ISectionPage page = null;
                // Walks all content and keeps the last item; a non-page item makes the cast throw,
                // which the catch swallows.
                foreach (var pdfPage in PdfSection.Content)
                    page = (ISectionPage)pdfPage;
                if (page != null && signParams.Any())
                {
                    DrawLine(page, 19, 1040, 755);
                    AddText(page, 49, 1045, "Электронная подпись", Params.BoldTextStyle);
                    AddText(page, 49, 1060, signParams["Organization"], Params.NormalTextStyle);
                    AddText(page, 49, 1075, "Владелец сертификата:", Params.BoldTextStyle);
                    AddText(page, 49, 1090, "Должность владельца сертификата: ", Params.BoldTextStyle);
                    AddText(page, 49, 1105, "Серийный номер сертификата: ", Params.BoldTextStyle);

                    AddText(page, 197, 1075, signParams["OwnerName"], Params.NormalTextStyle);
                    AddText(page, 272, 1090, signParams["OwnerPosition"], Params.NormalTextStyle);
                    AddText(page, 240, 1105, signParams["CertSerial"], Params.NormalTextStyle);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Splits data into fixed-width chunks and pads with nulls up to count, so callers can
        /// index every line slot. For example, "ABCDEFG" with maxLength 3 and count 4 gives ABC,
        /// DEF, G, null. Blank input returns count nulls, and input needing more than count chunks
        /// is returned whole, not truncated.
        /// </summary>
        protected List<string> SplitLines(string data, int maxLength, int count)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                List<string> arrayEmpy = new List<string>(count);
                for (int i = 0; i < count; i++)
                {
                    arrayEmpy.Add(null);
                }
                return arrayEmpy;
            }
            else
            {
                List<string> array = SplitLinesSimple(data, maxLength);
                if (array.Count <= count)
                {
                    for (int i = array.Count; i < count; i++)
                    {
                        array.Add(null);
                    }
                    return array;
                }
                else
                    return array;
            }
        }

        /// <summary>
        /// Cuts data into chunks of maxLength, the last one shorter: "ABCDEFG" with maxLength 3
        /// gives ABC, DEF and G, and "ABCDEF" gives ABC and DEF. Empty data gives one empty chunk.
        /// </summary>
        protected List<string> SplitLinesSimple(string data, int maxLength)
        {
            List<string> array = new List<string>();
            for (int i = 0; i == 0 || i * maxLength < data.Length; i++)
            {
                array.Add(data.Substring(i * maxLength, i * maxLength + maxLength < data.Length ? maxLength : data.Length - i * maxLength));
            }
            return array;
        }

        /// <summary>
        /// Wraps on single spaces, flushing the current line when appending the next word and its
        /// joining space would exceed maxLength. For example, "aa bb cc" with maxLength 5 gives "aa
        /// bb" (2+2+1 = 5 fits) and then "cc" (5+2+1 = 8 does not). A word longer than maxLength is
        /// kept whole on its own line.
        /// </summary>
        protected List<string> SplitLinesNormal(string data, int maxLength)
        {
            string[] words = data.Split(' ');
            var result = new List<string>();
            var normalString = "";
            foreach (var word in words)
            {
                if (normalString.Length > 0 && (normalString.Length > maxLength || normalString.Length + word.Length + 1 > maxLength))
                {
                    result.Add(normalString);
                    normalString = "";
                }
                if (normalString.Length > 0)
                {
                    normalString = normalString + " " + word;
                }
                else
                {
                    normalString += word;
                }
            }
            if (normalString.Length > 0)
            {
                result.Add(normalString);
            }
            return result;
        }

        protected void AddBlackSquare(ISectionPage sectionPage, int left, int top)
        {
            // Uses the black_square entry of Params.Images at 15 pt wide, with its height set by
            // the kept ratio.
            AddImage(sectionPage, Params.Images["black_square"], left, top, 15);
        }

        protected void AddBlackSquaresAtBottom(ISectionPage sectionPage)
        {
            // Marker squares near the two bottom corners at pixel x 20 and 753, y 1085.
            AddBlackSquare(sectionPage, 20, 1085);
            AddBlackSquare(sectionPage, 753, 1085);
        }

        protected void AddBarcodeWithBlackSquares(ISectionPage sectionPage, Image barcode, int left = 20, int top = 18)
        {
            // Lays out a square, then the barcode 30 px to the right at 88 pt wide, then a second
            // square 158 px from left, all on the same top.
            AddBlackSquare(sectionPage, left, top);
            AddImage(sectionPage, barcode, left + 30, top, 88f);
            AddBlackSquare(sectionPage, left + 158, top);
        }
    }
}
