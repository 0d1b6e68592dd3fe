/*
 * Renders a controlled-deal notification, given as a ControlledDealFile, into one or more PDF
 * files with the Infragistics report library. Each form page is drawn by placing text, rows of
 * one-character cells, lines and a background image at fixed coordinates. CreateReport first
 * counts the pages it will produce. It then draws them in a fixed order: the first form page, the
 * payer's personal-data page, and for each deal entry its deal page, one page per subject data
 * item, and one page per participating organization and per participating individual. All page
 * methods share one GlobalParams object holding styles, images, the temporary file buffer, the
 * running page number and the precomputed totals. After each page that is actually added,
 * checkNewReport counts it and, once the per-file limit is reached, publishes the report to the
 * next output stream and starts a new one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Utils;

namespace XmlToPdf
{
    /// <summary>
    /// Holds no fields. All state for one run lives in the GlobalParams built by CreateReport and
    /// in the locals it passes by ref to checkNewReport, so separate CreateReport calls share
    /// nothing through this class.
    /// </summary>
    class ControlledDealsReport
    {
        /// <summary>
        /// Builds every page for controlledDeal and writes them as PDF files of at most PagesPerPDF
        /// pages each. terminate is read before each page is drawn; if it is true, the method
        /// returns false at once, and pages built since the last publish are not written. Progress
        /// receives the number of each drawn page and the page total. updateProgressFiles receives
        /// the 1-based index of the file about to be written and the file total. NextOutputStream
        /// supplies one stream per file, and that stream is disposed right after publishing.
        /// Returns true only after all pages are drawn and published.
        /// </summary>
        public bool CreateReport(ControlledDealFile controlledDeal, ref bool terminate, UpdateProgress Progress, GetNextOutputStream NextOutputStream, int PagesPerPDF, UpdateProgressFiles updateProgressFiles, bool blankPages)
        {
            // Only the family name of this font is used. Every style below builds its own Font of
            // that name at its own size and weight.
            var font = Fonts.Arial;
            // Path.GetTempFileName creates an empty temporary file that backs the shared
            // FileBuffer, and every report and image of the run is attached to this one buffer.
            // The document date is parsed with Russian culture rules, so a day-first dd.MM.yyyy
            // value reads the same on any machine. A value it cannot parse raises an exception
            // from this initializer. PageNumber starts at 1 because the first drawn page is page
            // one.
            var globalParams = new GlobalParams
            {
                TableParams = new TableParams
                {
                    CellAlignment = new ContentAlignment(Alignment.Center, Alignment.Bottom),
                    TableBorders = new Borders(new Pen(Pens.Black.Color) { Width = 0.5f }),
                    TextAlignment = new TextAlignment(Alignment.Center, Alignment.Bottom),
                    CellWidth = new FixedWidth(14),
                    CellHeight = new FixedHeight(15),
                    TextStyle = new Infragistics.Documents.Reports.Report.Text.Style(new Font(font.Name, 10), Brushes.Black)
                },
                FileBuffer = new FileBuffer(Path.GetTempFileName()),
                NormalTextStyle = new Infragistics.Documents.Reports.Report.Text.Style(new Font(font.Name, 9), Brushes.Black),
                LessTextStyle = new Infragistics.Documents.Reports.Report.Text.Style(new Font(font.Name, 8), Brushes.Black),
                BoldTextStyle = new Infragistics.Documents.Reports.Report.Text.Style(new Font(font.Name, 9, FontStyle.Bold), Brushes.Black),
                TitleTextStyle = new Infragistics.Documents.Reports.Report.Text.Style(new Font(font.Name, 11, FontStyle.Bold), Brushes.Black),
                LessTitleTextStyle = new Infragistics.Documents.Reports.Report.Text.Style(new Font(font.Name, 10, FontStyle.Bold), Brushes.Black),
                SmallTextStyle = new Infragistics.Documents.Reports.Report.Text.Style(new Font(font.Name, 5), Brushes.Black),
                LinePen = new Pen(Colors.Black, 0.5f),
                PageNumber = 1,
                PayerDetails = controlledDeal.Document.Payer,
                PdfLimitPages = PagesPerPDF,
                BlankPages = blankPages,
                DocumentDate = DateTime.Parse(controlledDeal.Document.Date, CultureInfo.GetCultureInfo("ru-RU"))
            };

            // Everything that uses the buffer runs inside this try, so the finally block closes it
            // whether the run completes, stops early on terminate, or throws.
            try
            {
                // The six embedded form backgrounds get keys 1 to 6 in list order. Each page
                // method looks up its own key: the first page uses 1 and the
                // individual-participant page uses 6. The order of this list must stay in step
                // with those lookups.
                globalParams.Images = createImageListEx(new List<System.Drawing.Image> { Properties.Resources._1110025_page1, Properties.Resources._1110025_page2, Properties.Resources._1110025_page3, Properties.Resources._1110025_page4, Properties.Resources._1110025_page5, Properties.Resources._1110025_page6 }, globalParams.FileBuffer);

                // TotalPages must be final before any page is drawn. The first page prints it, and
                // every progress call reports against it. The counting below mirrors the skip
                // checks that the page methods apply.
                globalParams.TotalPages = 1; // первый всегда создаётся
                // The payer's personal-data page is counted unless it would be blank.
                // checkSecondBlankPage reports blank when the payer has no individual data at all,
                // so for a payer without FlInfo this page is counted only when BlankPages is set.
                if (globalParams.BlankPages || !checkSecondBlankPage(controlledDeal))
                    ++globalParams.TotalPages;

                // Each deal entry adds its deal page, one page per subject data item across all of
                // its subjects, and its participant pages.
                foreach (var controlledDealInfo in controlledDeal.Document.Notification.Datas)
                {
                    // checkThirdBlankPage always returns false, so one deal page is counted for
                    // every entry whatever BlankPages holds.
                    if (globalParams.BlankPages || !checkThirdBlankPage(controlledDealInfo))
                        ++globalParams.TotalPages;

                    // checkFourthBlankPage always returns false, so every subject data item adds
                    // exactly one page. A subject with an empty SubjectDatas list adds none.
                    foreach (var controlledDealSubject in controlledDealInfo.Subjects)
                        foreach (var controlledDealSubjectData in controlledDealSubject.SubjectDatas)
                            if (globalParams.BlankPages || !checkFourthBlankPage(controlledDealInfo, controlledDealSubject, controlledDealSubjectData))
                                ++globalParams.TotalPages;

                    // The conditional operator binds looser than &&, so this reads as (no
                    // organizations and BlankPages) ? 1 : Count. An empty list adds one
                    // placeholder page only in blank-page mode and otherwise adds nothing, which
                    // matches the null-organization call in the drawing loop. Three organizations
                    // add 3 in either mode.
                    globalParams.TotalPages += controlledDealInfo.Organizations.Count == 0 && globalParams.BlankPages ? 1 : controlledDealInfo.Organizations.Count;
                    // Individual participants follow the same rule. The drawing loop adds one
                    // empty placeholder page under the same condition.
                    globalParams.TotalPages += controlledDealInfo.FLs.Count == 0 && globalParams.BlankPages ? 1 : controlledDealInfo.FLs.Count;
                }

                // The division is done in double so that a partly filled last file still counts.
                // For example, 7 pages with a limit of 3 give Ceiling(2.33) = 3 files.
                globalParams.TotalPdfFiles = (int)Math.Ceiling((double)globalParams.TotalPages / (double)globalParams.PdfLimitPages);
                // currentPage counts pages in the report being built and goes back to zero after
                // each publish. currentPdfFile counts the files already announced through
                // updateProgressFiles.
                var currentPage = 0;
                var currentPdfFile = 0;

                // report and section are passed by ref to checkNewReport, which replaces both
                // after each publish. Later page methods therefore always draw into the current
                // report.
                var report = new Report();
                // Attaching the run's buffer makes the report share the temporary file used by the
                // images. checkNewReport repeats this step for each replacement report.
                if (globalParams.FileBuffer != null)
                    report.FileBuffer = globalParams.FileBuffer;
                // All pages of one output file go into this single section. Each page method adds
                // its own page to it.
                var section = report.AddSection();

                //# Первый раздел

                if (terminate)
                    return false;
                // A page method returns true only when it actually added a page. Only then is the
                // page counted toward the file limit, so skipped blank pages never cause a split.
                if (procFirstSection(section, globalParams, controlledDeal, Progress))
                    checkNewReport(ref currentPage, globalParams, ref report, ref section, NextOutputStream, ref currentPdfFile, updateProgressFiles);

                //# Второй раздел

                if (terminate)
                    return false;
                // The payer's personal-data page follows the first page. It returns false when it
                // is skipped as blank.
                if (procSecondSection(section, globalParams, controlledDeal, Progress))
                    checkNewReport(ref currentPage, globalParams, ref report, ref section, NextOutputStream, ref currentPdfFile, updateProgressFiles);

                // The drawing order inside each deal entry must match the counting loop above.
                // Page numbers are assigned in drawing order, and TotalPages was fixed from that
                // count.
                foreach (var controlledDealInfo in controlledDeal.Document.Notification.Datas)
                {
                    //# Третий раздел

                    if (terminate)
                        return false;
                    // Every deal entry gets its deal page here, since the blank check for this
                    // page never skips.
                    if (procThirdSection(section, globalParams, controlledDealInfo, Progress))
                        checkNewReport(ref currentPage, globalParams, ref report, ref section, NextOutputStream, ref currentPdfFile, updateProgressFiles);

                    //# Четвертый раздел

                    foreach (var controlledDealSubject in controlledDealInfo.Subjects)
                        foreach (var controlledDealSubjectData in controlledDealSubject.SubjectDatas)
                        {
                            // terminate is checked before every subject data page, so a long list
                            // can be stopped between pages.
                            if (terminate)
                                return false;
                            // Each subject data item becomes its own page. It also carries its
                            // parent subject's type and the entry's deal number.
                            if (procFourthSection(section, globalParams, controlledDealInfo, controlledDealSubject, controlledDealSubjectData, Progress))
                                checkNewReport(ref currentPage, globalParams, ref report, ref section, NextOutputStream, ref currentPdfFile, updateProgressFiles);
                        }

                    //# Пятый раздел

                    foreach (var controlledDealPartOrganization in controlledDealInfo.Organizations)
                    {
                        if (terminate)
                            return false;
                        // Each organization of the entry gets one page, because
                        // checkFifthBlankPage never reports one as blank.
                        if (procFifthSection(section, globalParams, controlledDealInfo, controlledDealPartOrganization, Progress))
                            checkNewReport(ref currentPage, globalParams, ref report, ref section, NextOutputStream, ref currentPdfFile, updateProgressFiles);
                    }

                    // In blank-page mode, an entry with no organizations still gets one empty
                    // organization form, drawn by passing null. This is the page that the
                    // conditional in the counting loop adds.
                    if (globalParams.BlankPages && controlledDealInfo.Organizations.Count == 0)
                    {
                        if (terminate)
                            return false;
                        if (procFifthSection(section, globalParams, controlledDealInfo, null, Progress))
                            checkNewReport(ref currentPage, globalParams, ref report, ref section, NextOutputStream, ref currentPdfFile, updateProgressFiles);
                    }

                    //# Шестой раздел

                    foreach (var controlledDealPartFl in controlledDealInfo.FLs)
                    {
                        if (terminate)
                            return false;
                        // Each individual participant of the entry gets one page, in list order.
                        if (procSixthSection(section, globalParams, controlledDealInfo, controlledDealPartFl, Progress))
                            checkNewReport(ref currentPage, globalParams, ref report, ref section, NextOutputStream, ref currentPdfFile, updateProgressFiles);
                    }

                    // The placeholder rule for individuals: in blank-page mode, an empty list
                    // still produces one form with every participant field empty.
                    if (globalParams.BlankPages && controlledDealInfo.FLs.Count == 0)
                    {
                        if (terminate)
                            return false;
                        if (procSixthSection(section, globalParams, controlledDealInfo, null, Progress))
                            checkNewReport(ref currentPage, globalParams, ref report, ref section, NextOutputStream, ref currentPdfFile, updateProgressFiles);
                    }
                }

                // Pages left over after the last full file are published here as the final file.
                // If the page total is an exact multiple of the limit, checkNewReport has already
                // written the last file and left an empty report with currentPage at zero. For
                // example, 6 pages with a limit of 3 give exactly two files.
                if (currentPage != 0)
                {
                    // The file index is incremented before both calls, so numbering starts at 1
                    // and matches the indices used by checkNewReport.
                    updateProgressFiles(++currentPdfFile, globalParams.TotalPdfFiles);
                    // At this point PageNumber is already one past the last drawn page, because
                    // each page method increments it after drawing.
                    using (var stream = NextOutputStream(globalParams.PageNumber, globalParams.PdfLimitPages, currentPdfFile, globalParams.TotalPdfFiles))
                    {
                        report.Publish(stream, FileFormat.PDF);
                    }
                }
            }
            finally
            {
                // Dispose closes only the shared FileBuffer. The report objects themselves are
                // simply dropped.
                if (globalParams != null)
                    globalParams.Dispose();
            }
            // Reached only when every page was drawn and published without terminate being seen as
            // true.
            return true;
        }

        /// <summary>
        /// Called after each page that was actually added. It increments the per-file page count
        /// and, when the count reaches PdfLimitPages, publishes the current report as the next PDF.
        /// It then gives the caller a new report and section attached to the same FileBuffer and
        /// resets the count. For example, with a limit of 3 the third call writes pages 1 to 3, and
        /// the fourth page goes into the new report.
        /// </summary>
        void checkNewReport(ref int page, GlobalParams globalParams, ref Report report, ref ISection section,
            GetNextOutputStream nextOutputStream, ref int fileNumber, UpdateProgressFiles updateProgressFiles)
        {
            // The split is triggered by equality, and the count resets to zero after each publish.
            // So for a positive limit, the count reaches the limit exactly once per file.
            if (++page == globalParams.PdfLimitPages)
            {
                // updateProgressFiles hears about a file before it is written, using the file's
                // 1-based index.
                updateProgressFiles(++fileNumber, globalParams.TotalPdfFiles);
                // PageNumber passed here is the number of the next page to draw: after pages 1 to
                // 3 it is 4. The using block closes each output stream before the next report is
                // started.
                using (var stream = nextOutputStream(globalParams.PageNumber, globalParams.PdfLimitPages, fileNumber, globalParams.TotalPdfFiles))
                {
                    report.Publish(stream, FileFormat.PDF);
                }
                // The published report is cleared and all references to it are dropped. A
                // collection is then forced so the memory held by the finished file can be
                // reclaimed before the next one fills up.
                report.Reset();
                section = null;
                report = null;
                GC.Collect();
                // The replacement must get the shared buffer and a section before control returns.
                // The caller keeps drawing into the section it receives back through ref.
                report = new Report();
                if (globalParams.FileBuffer != null)
                    report.FileBuffer = globalParams.FileBuffer;
                section = report.AddSection();
                page = 0;
            }
        }

        /// <summary>
        /// Loads images from files named in filenameList and keys them by their 1-based position,
        /// as createImageListEx does. Relative names are resolved against the BarcodeFolder
        /// application setting. Each image uses Flate compression and is attached to fileBuffer
        /// when one is given.
        /// </summary>
        static Dictionary<int, Image> createImageList(List<string> filenameList, FileBuffer fileBuffer)
        {
            var images = new Dictionary<int, Image>(filenameList.Count);

            // A rooted setting is used as it stands. A relative one, such as Images, is combined
            // with the directory of the running assembly, giving the Images subfolder next to it.
            var folder = Path.IsPathRooted(System.Configuration.ConfigurationManager.AppSettings["BarcodeFolder"]) ?
                System.Configuration.ConfigurationManager.AppSettings["BarcodeFolder"] :
                Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), System.Configuration.ConfigurationManager.AppSettings["BarcodeFolder"]);

            // The loop counter starts at 1 to produce 1-based keys, and filenameList[i - 1] maps
            // it back to the 0-based list. Repeated file names still get distinct keys.
            for (int i = 1; i <= filenameList.Count; i++)
            {
                // Path.Combine discards the folder when a list entry is itself a rooted path, so
                // such entries are loaded from their own location.
                var image = new Image(Path.Combine(folder, filenameList[i - 1]));
                image.Preferences.Compressor = ImageCompressors.Flate;
                if (fileBuffer != null)
                    image.Attach(fileBuffer);
                images.Add(i, image);
            }
            return images;
        }

        /// <summary>
        /// Wraps in-memory System.Drawing images instead of reading files. It otherwise follows
        /// createImageList: 1-based keys in list order, Flate compression, and attachment to
        /// fileBuffer when given. An empty list yields an empty dictionary.
        /// </summary>
        static Dictionary<int, Image> createImageListEx(List<System.Drawing.Image> imageList, FileBuffer fileBuffer)
        {
            var images = new Dictionary<int, Image>(imageList.Count);
            // The counter runs from 1 to Count, so the key for imageList[0] is 1. The page methods
            // rely on this when they read Images[1] to Images[6].
            for (int i = 1; i <= imageList.Count; i++)
            {
                var image = new Image(imageList[i - 1]);
                // Flate is a lossless compressor, so the background images are stored in the PDF
                // without quality loss.
                image.Preferences.Compressor = ImageCompressors.Flate;
                // Attaching ties the image to the same temporary file that the reports use.
                if (fileBuffer != null)
                    image.Attach(fileBuffer);
                images.Add(i, image);
            }
            return images;
        }

        /// <summary>
        /// Places a text element at an absolute page position with the given style and returns it.
        /// Each array entry goes on its own line, joined by explicit line breaks, so { "a", "b" }
        /// renders as two lines. A null or empty array still adds an empty, styled element.
        /// Alignment is applied only when one is supplied; otherwise the library default remains.
        /// </summary>
        static IText addText(ISectionPage sectionPage, float left, float top, string[] content, Infragistics.Documents.Reports.Report.Text.Style style, TextAlignment alignment = null)
        {
            var textCtl = sectionPage.AddText(left, top);
            textCtl.Style = style;
            if (alignment != null)
                textCtl.Alignment = alignment;
            // The element is already placed and styled, so an empty call still occupies its
            // position on the page.
            if (content == null || content.Length == 0)
                return textCtl;
            // The first entry is added without a preceding break, so no blank line appears above
            // the text.
            textCtl.AddContent(content[0]);
            for (int i = 1; i < content.Length; i++)
            {
                textCtl.AddLineBreak();
                textCtl.AddContent(content[i]);
            }
            return textCtl;
        }

        /// <summary>
        /// Single-string form of addText. The string, null included, is wrapped in a one-element
        /// array and passed on.
        /// </summary>
        static IText addText(ISectionPage sectionPage, float left, float top, string content, Infragistics.Documents.Reports.Report.Text.Style style, TextAlignment alignment = null)
        {
            return addText(sectionPage, left, top, new string[] { content }, style, alignment);
        }

        /// <summary>
        /// Draws one bordered box of the given width and height and writes data into it as a single
        /// text run. It is used for values that do not fit the cell rows. Callers size the box to
        /// cover the rows it replaces; for example, 40 cells of width 14 give 560. Null, empty or
        /// whitespace data leaves the box empty.
        /// </summary>
        static void addFormSingle(ISectionPage sectionPage, TableParams tableParams, float left, float top, float width, float height, 
            string data = null) 
        {
            // The pattern carries the shared alignment and borders and is applied to the cell
            // after its size is set.
            var cellPattern = new TableCellPattern();
            cellPattern.Alignment = tableParams.CellAlignment;
            cellPattern.Borders = tableParams.TableBorders;

            var tableCtl = sectionPage.AddTable(left, top);
            // With automatic table and row sizing, the single fixed-size cell determines the
            // table's size.
            tableCtl.Width = AutoWidth.Instance;
            tableCtl.Height = AutoHeight.Instance;
            tableCtl.Borders = tableParams.TableBorders;

            var rowCtl = tableCtl.AddRow();
            rowCtl.Height = AutoHeight.Instance;

            var cellCtl = rowCtl.AddCell();
            // Unlike addFormTable, the cell size comes from the caller rather than from
            // TableParams.
            cellCtl.Width = new FixedWidth(width);
            cellCtl.Height = new FixedHeight(height);
            cellPattern.Apply(cellCtl);

            // Whitespace-only data counts as absent and gets a dummy element instead of text.
            if (!String.IsNullOrWhiteSpace(data))
            {
                var textCtl = cellCtl.AddText();
                textCtl.Alignment = tableParams.TextAlignment;
                textCtl.Style = tableParams.TextStyle;
                textCtl.AddContent(data);
            }
            else cellCtl.AddDummy();
        }

        /// <summary>
        /// Draws a single row of length bordered cells, each CellWidth by CellHeight from
        /// tableParams (14 by 15 as configured). It writes one character of data into each cell,
        /// starting from the left. At most length characters appear, and cells past the end of the
        /// data stay empty. For example, length 4 with data "12" gives 1, 2, empty, empty. Null or
        /// whitespace-only data leaves every cell empty.
        /// </summary>
        static void addFormTable(ref ISectionPage sectionPage, TableParams tableParams, float left, float top, int length, 
            string data = null)
        {
            var cellPattern = new TableCellPattern();
            cellPattern.Alignment = tableParams.CellAlignment;
            cellPattern.Borders = tableParams.TableBorders;

            // Each call builds a separate one-row table at the given position. Multi-row fields
            // are separate calls placed 20 points apart.
            var tableCtl = sectionPage.AddTable(left, top);
            tableCtl.Width = AutoWidth.Instance;
            tableCtl.Height = AutoHeight.Instance;
            tableCtl.Borders = tableParams.TableBorders;

            var rowCtl = tableCtl.AddRow();
            rowCtl.Height = AutoHeight.Instance;

            // Cells are created even when data is shorter or absent, so every field always shows
            // its full row of boxes.
            for (int i = 0; i < length; i++)
            {
                var cellCtl = rowCtl.AddCell();
                cellCtl.Width = tableParams.CellWidth;
                cellCtl.Height = tableParams.CellHeight;
                cellPattern.Apply(cellCtl);

                // A whitespace-only value is treated as absent, so not even its first character is
                // drawn. Otherwise each index below data.Length gets its character, including
                // inner spaces.
                if (!String.IsNullOrWhiteSpace(data) && i < data.Length) {
                    var textCtl = cellCtl.AddText();
                    textCtl.Alignment = tableParams.TextAlignment;
                    textCtl.Style = tableParams.TextStyle;
                    textCtl.AddContent(data[i].ToString());
                } 
                else cellCtl.AddDummy();
            }
        }

        /// <summary>
        /// Places an image with a fixed width at the given position and passes keepRatio to the
        /// image control. Every page method calls it once, at 40,20 with width 70, for its own
        /// background.
        /// </summary>
        static IImage addImage(ISectionPage sectionPage, Image image, float left, float top, float width, bool keepRatio = true)
        {
            var imageCtl = sectionPage.AddImage(image, left, top);
            imageCtl.KeepRatio = keepRatio;
            imageCtl.Width = new FixedWidth(width);
            return imageCtl;
        }

        /// <summary>
        /// Prepares text for a block of count rows of maxLength cells. It returns exactly count
        /// entries, padded with null, or returns null when the text fits neither layout; callers
        /// then draw one addFormSingle box instead. Word wrapping is tried first, then a hard split
        /// every maxLength characters. For example, 90 characters with maxLength 40 and count 2
        /// fail both, because the hard split needs 3 rows.
        /// </summary>
        static List<string> splitLines(string data, int maxLength, int count)
        {
            List<string> result;
            // Empty or whitespace text gives count nulls, so callers can index every row and draw
            // it empty.
            if (string.IsNullOrWhiteSpace(data))
            {
                result = new List<string>(count);
                for (int i = 0; i < count; i++)
                    result.Add(null);
                return result;
            }

            // Word wrapping is preferred because it keeps words whole on one row.
            result = splitLinesNormal(data, maxLength);
            if (result.Count <= count)
            {
                // Padding to exactly count entries lets callers index lines[0] through lines[count
                // - 1] without checks.
                for (int i = result.Count; i < count; i++)
                    result.Add(null);
                return result;
            }

            // The hard split fills every cell, so it can fit text that word wrapping cannot. For
            // example, "aaaaaa bbbbbb c" with maxLength 8 needs three wrapped rows but splits into
            // "aaaaaa b" and "bbbbb c".
            result = splitLinesSimple(data, maxLength);
            if (result.Count <= count)
            {
                for (int i = result.Count; i < count; i++)
                    result.Add(null);
                return result;
            }

            // Neither layout fits in count rows.
            return null;
        }

        /// <summary>
        /// Cuts data into consecutive chunks of maxLength characters, and the last chunk holds the
        /// remainder. The loop runs data.Length / maxLength + 1 times: 85 characters with maxLength
        /// 40 give 40, 40 and 5. When the length is an exact multiple, the final chunk has length
        /// zero, so 80 characters give 40, 40 and an empty string.
        /// </summary>
        static List<string> splitLinesSimple(string data, int maxLength)
        {
            var parts = new List<string>();
            for (int i = 0; i <= data.Length / maxLength; i++)
            {
                // A full chunk is taken while another full chunk would still leave characters
                // after it; otherwise the chunk takes the remaining length. For 80 characters at i
                // = 1, 40 + 40 < 80 is false, so the remaining 40 are taken.
                parts.Add(data.Substring(i * maxLength, i * maxLength + maxLength < data.Length ? maxLength : data.Length - (i * maxLength)));
            }
            return parts;
        }

        /// <summary>
        /// Greedy word wrap on single spaces. A word joins the current line while the line length
        /// plus one plus the word length stays within maxLength; otherwise the line is emitted and
        /// a new one begins. With maxLength 5, "ab cd ef" gives "ab cd" and "ef". A word longer
        /// than maxLength is never broken, so such a line exceeds maxLength.
        /// </summary>
        static List<string> splitLinesNormal(string data, int maxLength)
        {
            // Splitting on a single space keeps empty entries. "a  b" yields a, an empty word and
            // b, so the doubled space is carried into the line.
            var words = data.Split(' ');
            var baseList = new List<string>();
            var currentString = "";
            foreach (var word in words)
            {
                // The test runs before the word is added, so a line is closed as soon as the next
                // word would push it past maxLength. The separator space is counted even when the
                // line is still empty.
                if (currentString.Length > maxLength || currentString.Length + word.Length + 1 > maxLength)
                {
                    baseList.Add(currentString);
                    currentString = "";
                }
                // A separating space is inserted only between words, never at the start of a line.
                if (currentString.Length > 0)
                    currentString += " " + word;
                else
                    currentString += word;
            }
            // The last, partly filled line is emitted here, because the loop only emits a line
            // when the next word does not fit.
            if (currentString.Length > 0)
            {
                baseList.Add(currentString);
            }
            return baseList;
        }

        /// <summary>
        /// Shared look of every cell row and single box: border pen, cell and text alignment, fixed
        /// cell size, and text style. CreateReport fills one instance, and every page reads it
        /// through GlobalParams.
        /// </summary>
        class TableParams {
            public Borders TableBorders { get; set; }
            public ContentAlignment CellAlignment { get; set; }
            public TextAlignment TextAlignment { get; set; }
            public Width CellWidth { get; set; }
            public Height CellHeight { get; set; }
            public Infragistics.Documents.Reports.Report.Text.Style TextStyle { get; set; }
        }

        /// <summary>
        /// Per-run state shared by all page methods. Styles, pen, images and FileBuffer are set
        /// once. TotalPages and TotalPdfFiles are computed before drawing. PageNumber is printed in
        /// each page header and incremented after the page is drawn. Dispose closes the FileBuffer
        /// and nothing else.
        /// </summary>
        class GlobalParams : IDisposable {
            public TableParams TableParams { get; set; }
            public FileBuffer FileBuffer { get; set; }
            public Infragistics.Documents.Reports.Report.Text.Style NormalTextStyle { get; set; }
            public Infragistics.Documents.Reports.Report.Text.Style LessTextStyle { get; set; }
            public Infragistics.Documents.Reports.Report.Text.Style BoldTextStyle { get; set; }
            public Infragistics.Documents.Reports.Report.Text.Style TitleTextStyle { get; set; }
            public Infragistics.Documents.Reports.Report.Text.Style LessTitleTextStyle { get; set; }
            public Infragistics.Documents.Reports.Report.Text.Style SmallTextStyle { get; set; }
            /// <summary>
            /// Form backgrounds keyed 1 to 6, one per page method, in the order built by
            /// createImageListEx.
            /// </summary>
            public Dictionary<int, Image> Images { get; set; }
            public Pen LinePen { get; set; }
            /// <summary>
            /// Fixed before drawing. It is printed on the first page and passed to every progress
            /// call.
            /// </summary>
            public int TotalPages { get; set; }
            /// <summary>
            /// Number printed on the next page to be drawn. It is also passed to the output stream
            /// factory when a file is published.
            /// </summary>
            public int PageNumber { get; set; }
            /// <summary>
            /// Same object as the file's Document.Payer. It lets the deal-level pages print the
            /// payer header although they receive only one deal entry.
            /// </summary>
            public ControlledDealPayerDetails PayerDetails { get; set; }
            /// <summary>
            /// Maximum pages per output PDF. checkNewReport publishes when the current file reaches
            /// it.
            /// </summary>
            public int PdfLimitPages { get; set; }
            /// <summary>
            /// Derived once from TotalPages and PdfLimitPages. It is passed to both file-progress
            /// and output-stream callbacks.
            /// </summary>
            public int TotalPdfFiles { get; set; }
            /// <summary>
            /// When set, pages without data are still drawn and counted, and empty participant
            /// lists get one placeholder page each.
            /// </summary>
            public bool BlankPages { get; set; }
            /// <summary>
            /// Parsed once. It fills the date cells on the first page and is printed beside every
            /// signature line.
            /// </summary>
            public DateTime DocumentDate { get; set; }
            public void Dispose()
            {
                // The buffer is created in CreateReport, and closing it here ends its use for all
                // reports and images of the run.
                if (FileBuffer != null)
                    FileBuffer.Close();
            }
        }

        /// <summary>
        /// Draws the first form page. It contains the header with payer INN, KPP and page number,
        /// the form identification fields, the payer name, contact data and page count, the signer
        /// block on the left half, and an empty tax-office block on the right half. It reports
        /// progress and increments PageNumber. checkFirstBlankPage always returns false, so this
        /// page is drawn in every run.
        /// </summary>
        static bool procFirstSection(ISection section, GlobalParams globalParams, ControlledDealFile controlledDeal, UpdateProgress progress)
        {
            //# Skip blank page
            if (!globalParams.BlankPages && checkFirstBlankPage(controlledDeal))
                return false;

            // The page is added before any content. Coordinates below are absolute on the page,
            // except the canvas lines, which are relative to the canvas origin.
            var sectionPage = section.AddPage();

            //### Main image
            addImage(sectionPage, globalParams.Images[1], 40, 20, 70, true);

            //### Page header
            addText(sectionPage, 160, 22, "ИНН", globalParams.NormalTextStyle);
            // For an organization payer, the INN gets two leading zeros so that, for example, a
            // 10-character INN fills all 12 cells. An individual payer's INN is used as it stands.
            // Either UlInfo or FlInfo must be set, because FlInfo is read whenever UlInfo is null.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 20, length: 12,
                data: controlledDeal.Document.Payer.UlInfo != null ? ("00" + controlledDeal.Document.Payer.UlInfo.INN) : controlledDeal.Document.Payer.FlInfo.INN);

            addText(sectionPage, 160, 42, "КПП", globalParams.NormalTextStyle);
            // Only an organization payer has a KPP. For an individual payer, the empty string
            // leaves the nine cells blank.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 40, length: 9,
                data: controlledDeal.Document.Payer.UlInfo != null ? controlledDeal.Document.Payer.UlInfo.KPP : "");

            addText(sectionPage, 321, 42, "Стр.", globalParams.NormalTextStyle);
            // The row has at least five cells, and a number of six or more digits gets one cell
            // per digit. The "00000" format zero-pads, so page 7 shows as 00007, while 123456
            // fills six cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 344, top: 40,
                length: globalParams.PageNumber.ToString().Length >= 6 ? globalParams.PageNumber.ToString().Length : 5, data: globalParams.PageNumber.ToString("00000"));

            //### Page body
            addText(sectionPage, 220, 22, new[] { "Приложение №1 к Приказу ФНС России", "от 27.07.2012 № ММВ-7-13/524@" }, globalParams.SmallTextStyle, globalParams.TableParams.TextAlignment);
            // Fixed form code text with no data. Only the cell rows on this page carry values from
            // the document.
            addText(sectionPage, 470, 60, "Форма по КНД 1110025", globalParams.BoldTextStyle);
            addText(sectionPage, 180, 75, "Уведомление о контролируемых сделках", globalParams.TitleTextStyle);

            addText(sectionPage, 20, 92, "Номер корректировки", globalParams.NormalTextStyle);
            // Document fields such as CorrNumber are written exactly as given, left-aligned in the
            // cells, with no padding.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 130, top: 90, length: 3,
                data: controlledDeal.Document.CorrNumber);

            addText(sectionPage, 185, 92, "Представляется в налоговый орган (код)", globalParams.NormalTextStyle);
            // The tax-office code takes four cells; a longer value shows only its first four
            // characters.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 365, top: 90, length: 4,
                data: controlledDeal.Document.CodeNO);

            addText(sectionPage, 450, 92, "Отчетный год", globalParams.NormalTextStyle);
            // Year is taken as a string from the document and is not parsed, so it appears exactly
            // as stored.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 524, top: 90, length: 4,
                data: controlledDeal.Document.Year);

            addText(sectionPage, 20, 114, "по месту учета (код)", globalParams.NormalTextStyle);
            // Place code in three cells. Like the other codes, a shorter value leaves trailing
            // cells empty.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 130, top: 112, length: 3,
                data: controlledDeal.Document.Place);

            addText(sectionPage, 360, 115, "Код ОКАТО", globalParams.NormalTextStyle);
            // OKATO takes eleven cells from the payer details; it is shown for organization and
            // individual payers alike.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 426, top: 112, length: 11,
                data: controlledDeal.Document.Payer.OKATO);

            // An organization name is wrapped into four rows of 40 cells. An individual payer gets
            // last name, first name and patronymic on the first three rows, each unsplit, with an
            // empty fourth row.
            var lines = controlledDeal.Document.Payer.UlInfo != null
                ? splitLines(controlledDeal.Document.Payer.UlInfo.Name, 40, 4)
                : new List<string>
                {
                    controlledDeal.Document.Payer.FlInfo.FIO.LastName,
                    controlledDeal.Document.Payer.FlInfo.FIO.FirstName,
                    controlledDeal.Document.Payer.FlInfo.FIO.Patronymic,
                    null
                };
            // A null list can come only from splitLines, which is called only for an organization
            // payer. So UlInfo is non-null in the fallback, whose 560 by 75 box covers the same
            // area as the four rows.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 134, length: 40, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 154, length: 40, data: lines[1]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 174, length: 40, data: lines[2]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 194, length: 40, data: lines[3]);
            }
            else
                addFormSingle(sectionPage, globalParams.TableParams, 20, 134, 20 * 28, 75, controlledDeal.Document.Payer.UlInfo.Name);

            addText(sectionPage, 250, 210, "(налогоплательщик)", globalParams.NormalTextStyle);

            addText(sectionPage, 100, 230, "Код вида экономической деятельности по классификатору ОКВЭД", globalParams.NormalTextStyle);
            // The OKVED code fills eight cells and is printed for organization and individual
            // payers alike.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 390, top: 227, length: 8,
                data: controlledDeal.Document.Payer.OKVED);

            addText(sectionPage, 20, 250, new[] { "Форма реорганизации,", "ликвидация (код)" }, globalParams.NormalTextStyle);
            // The reorganization fields are filled only for an organization payer with ReorgInfo;
            // otherwise the empty string leaves them blank.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 120, top: 253, length: 1,
                data: controlledDeal.Document.Payer.UlInfo != null && controlledDeal.Document.Payer.UlInfo.ReorgInfo != null ? controlledDeal.Document.Payer.UlInfo.ReorgInfo.Form : "");

            addText(sectionPage, 170, 250, new[] { "ИНН/КПП реорганизованной", "организации" }, globalParams.NormalTextStyle);
            // The INN and KPP of the reorganized organization sit in two rows of 10 and 9 cells,
            // with a slash label drawn between them.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 300, top: 253, length: 10,
                data: controlledDeal.Document.Payer.UlInfo != null && controlledDeal.Document.Payer.UlInfo.ReorgInfo != null ? controlledDeal.Document.Payer.UlInfo.ReorgInfo.INN : "");
            addText(sectionPage, 446, 256, "/", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 454, top: 253, length: 9,
                data: controlledDeal.Document.Payer.UlInfo != null && controlledDeal.Document.Payer.UlInfo.ReorgInfo != null ? controlledDeal.Document.Payer.UlInfo.ReorgInfo.KPP : "");

            addText(sectionPage, 20, 283, "Номер контактного телефона", globalParams.NormalTextStyle);
            // The phone number goes into 20 cells one character at a time, so any separators in
            // the stored value take cells too.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 281, length: 20,
                data: controlledDeal.Document.Payer.Phone);

            addText(sectionPage, 20, 311, "E-mail", globalParams.NormalTextStyle);
            // E-mail gets 37 cells; characters beyond the 37th are not shown.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 62, top: 309, length: 37,
                data: controlledDeal.Document.Payer.Email);

            addText(sectionPage, 20, 339, "Данное уведомление составлено на", globalParams.NormalTextStyle);
            // The count field has five cells plus one per digit beyond five, and the label after
            // it moves 14 points, one cell width, per extra cell. For example, 42 pages give 2 - 5
            // = -3, clamped to 0, so five cells and the label at 255. 123456 pages give one extra
            // cell and the label at 269. Unlike the page number, the total is not zero-padded.
            var dataLength = globalParams.TotalPages.ToString().Length - 5;
            if (dataLength < 0)
                dataLength = 0;
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 180, top: 337, length: 5 + dataLength,
                data: globalParams.TotalPages.ToString());
            addText(sectionPage, 255 + dataLength * 14, 339, "страницах", globalParams.NormalTextStyle);

            addText(sectionPage, -172, 335, new[] { "с приложением копии", "документа  на" }, globalParams.NormalTextStyle, new TextAlignment(Alignment.Right));
            // No data is passed, so these three cells for the attachment sheet count are always
            // empty.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 450, top: 337, length: 3);
            addText(sectionPage, 500, 339, "листах", globalParams.NormalTextStyle);

            // Footnote marker 1, matching the first footnote at the bottom of the page.
            addText(sectionPage, 425, 345, "1", globalParams.SmallTextStyle);

            //### Main form: Part 1
            var canvas1 = sectionPage.AddCanvas(0, 365);
            // The canvas origin sits at page y 365, so canvas y values below are offsets from
            // there.
            canvas1.Pen = new Pen(Colors.Black, 0.5f);

            // Horizontal rule across the page at y 365, where the lower half of the form begins.
            canvas1.DrawLine(20, 0, 581, 0);
            // Vertical divider from page y 365 down to 761, separating the signer half on the left
            // from the tax-office half on the right.
            canvas1.DrawLine(310, 0, 310, 396);

            addText(sectionPage, -150, 375, new[] { "Достоверность и полноту сведений, указанных", "в настоящем уведомлении, подтверждаю:" }, globalParams.BoldTextStyle, globalParams.TableParams.TextAlignment);

            // SignerType gets a single cell, so only its first character appears.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 75, top: 400, length: 1,
                data: controlledDeal.Document.Signer.SignerType);

            // Footnote marker 1 is drawn beside the representative option and refers to the note
            // on the attached copy of authority.
            addText(sectionPage, 95, 397, new[] { "1 - налогоплательщик", "2 - представитель налогоплательщика" }, globalParams.NormalTextStyle);
            addText(sectionPage, 257, 407, "1", globalParams.SmallTextStyle);

            // The signer's name parts go on three rows of 20 cells. Without FIO, the empty strings
            // leave the rows blank.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 428, length: 20,
                data: controlledDeal.Document.Signer.FIO != null ? controlledDeal.Document.Signer.FIO.LastName : "");
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 448, length: 20,
                data: controlledDeal.Document.Signer.FIO != null ? controlledDeal.Document.Signer.FIO.FirstName : "");
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 468, length: 20,
                data: controlledDeal.Document.Signer.FIO != null ? controlledDeal.Document.Signer.FIO.Patronymic : "");

            addText(sectionPage, 80, 485, "(фамилия, имя, отчество  полностью)", globalParams.NormalTextStyle);
            // Footnote marker 2 refers to the note at the bottom that the patronymic is given only
            // when present.
            addText(sectionPage, 185, 485, "2", globalParams.SmallTextStyle);

            // The representative organization name is wrapped into eight rows of 20 cells. Without
            // a representative, all eight rows stay empty.
            lines = controlledDeal.Document.Signer.Representative != null
                ? splitLines(controlledDeal.Document.Signer.Representative.OrgName, 20, 8)
                : new List<string>
                {
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                };
            // A null list comes only from splitLines on the representative branch, so
            // Representative is non-null in the fallback box. That box spans the 280 by 155 area
            // of the eight rows.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 500, length: 20, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 520, length: 20, data: lines[1]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 540, length: 20, data: lines[2]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 560, length: 20, data: lines[3]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 580, length: 20, data: lines[4]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 600, length: 20, data: lines[5]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 620, length: 20, data: lines[6]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 640, length: 20, data: lines[7]);
            }
            else
                addFormSingle(sectionPage, tableParams: globalParams.TableParams, left: 20, top: 500, width: 280, height: 155,
                    data: controlledDeal.Document.Signer.Representative.OrgName);

            addText(sectionPage, 20, 657, "(наименование организации - представителя налогоплательщика)", globalParams.NormalTextStyle);

            addText(sectionPage, 20, 680, "Подпись", globalParams.NormalTextStyle);
            // Canvas y 325 is page y 690, just below the signature label drawn at 680.
            canvas1.DrawLine(65, 325, 125, 325);
            addText(sectionPage, 134, 680, "Дата", globalParams.NormalTextStyle);
            // The document date is split into day, month and year cells, zero-padded to 2, 2 and 4
            // digits, so the ninth day shows as 09.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 675, length: 2,
                data: globalParams.DocumentDate.Day.ToString("00"));
            // The dots between date parts are separate text elements in the larger title style,
            // placed in the gaps between the cell rows.
            addText(sectionPage, 194, 680, ".", globalParams.TitleTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 202, top: 675, length: 2,
                data: globalParams.DocumentDate.Month.ToString("00"));
            addText(sectionPage, 236, 680, ".", globalParams.TitleTextStyle);
            // A year below 1000 would be padded with zeros to four digits by the "0000" format.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 244, top: 675, length: 4,
                data: globalParams.DocumentDate.Year.ToString("0000"));

            addText(sectionPage, 88, 692, "МП", globalParams.NormalTextStyle);

            addText(sectionPage, -150, 705, new[] { "Наименование документа,", "подтверждающего полномочия представителя" }, globalParams.NormalTextStyle, globalParams.TableParams.TextAlignment);

            // The document name of the representative's authority is wrapped into two rows of 20
            // cells.
            lines = controlledDeal.Document.Signer.Representative != null
                ? splitLines(controlledDeal.Document.Signer.Representative.DocName, 20, 2)
                : new List<string>
                {
                    null,
                    null
                };
            // As above, null can come only from the representative branch, so the fallback box may
            // read Representative.DocName.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 725, length: 20, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 745, length: 20, data: lines[1]);
            }
            else
                addFormSingle(sectionPage, tableParams: globalParams.TableParams, left: 20, top: 725, width: 280, height: 35,
                    data: controlledDeal.Document.Signer.Representative.DocName);

            // From here on the right half is for the tax office to fill in by hand: every cell row
            // in it is drawn without data.
            addText(sectionPage, 150, 375, "Заполняется работником налогового органа", globalParams.BoldTextStyle, globalParams.TableParams.TextAlignment);
            addText(sectionPage, 150, 395, "Сведения о представлении уведомления", globalParams.NormalTextStyle, globalParams.TableParams.TextAlignment);
            addText(sectionPage, 350, 415, "Данное уведомление представлено (код)", globalParams.NormalTextStyle);
            // Empty two-cell row for the submission method code.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 540, top: 413, length: 2);

            addText(sectionPage, 320, 435, "на", globalParams.NormalTextStyle);
            // Empty five-cell row for the page count recorded by the tax office.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 335, top: 433, length: 5);
            addText(sectionPage, 415, 435, "страницах", globalParams.NormalTextStyle);

            addText(sectionPage, -200, 455, new[] { "с приложением копии", "документа на" }, globalParams.NormalTextStyle, new TextAlignment(Alignment.Right));
            // Empty three-cell row for the number of attached sheets.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 425, top: 458, length: 3);
            addText(sectionPage, 475, 460, "листах", globalParams.NormalTextStyle);

            addText(sectionPage, 320, 480, new[] { "Дата представления", "уведомления" }, globalParams.NormalTextStyle);
            // Empty date cells in the same 2, 2, 4 layout as the signer's date, with dot labels
            // between them.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 425, top: 483, length: 2);
            addText(sectionPage, 459, 488, ".", globalParams.TitleTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 467, top: 483, length: 2);
            addText(sectionPage, 501, 488, ".", globalParams.TitleTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 509, top: 483, length: 4);

            addText(sectionPage, 320, 508, new[] { "Зарегистрировано", "за №" }, globalParams.NormalTextStyle);
            // Empty 13-cell row for the registration number.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 411, top: 511, length: 13);

            // Canvas y 350 is page y 715, which puts both signature lines just above their labels
            // at 716 to 717.
            canvas1.DrawLine(320, 350, 470, 350);
            canvas1.DrawLine(490, 350, 590, 350);
            addText(sectionPage, 360, 717, "Фамилия, И. О.", globalParams.NormalTextStyle);
            addText(sectionPage, 422, 716, "2", globalParams.SmallTextStyle);
            addText(sectionPage, 520, 717, "Подпись", globalParams.NormalTextStyle);

            // The footnotes are small-text pairs: a marker at x 20 and its text at x 25, two
            // points lower.
            addText(sectionPage, 20, 763, "1", globalParams.SmallTextStyle);
            addText(sectionPage, 25, 765, "К уведомлению прилагается копия документа, подтверждающего полномочия", globalParams.SmallTextStyle);
            addText(sectionPage, 20, 773, "2", globalParams.SmallTextStyle);
            addText(sectionPage, 25, 775, "Отчество указывается при наличии", globalParams.SmallTextStyle);

            // Progress is reported with the number of the page just drawn, before the counter
            // moves on to the next page.
            progress(globalParams.PageNumber, globalParams.TotalPages);
            ++globalParams.PageNumber;
            return true;
        }

        /// <summary>
        /// Draws the personal-data page for an individual payer. It covers birth data, citizenship,
        /// identity document, taxpayer status, residence address, and a foreign address. Every
        /// value is guarded, so a missing FlInfo, FlData or nested part leaves its cells empty. In
        /// blank-page mode, the page is drawn even for an organization payer, with all these fields
        /// empty. It increments PageNumber after drawing.
        /// </summary>
        static bool procSecondSection(ISection section, GlobalParams globalParams, ControlledDealFile controlledDeal, UpdateProgress progress)
        {
            //# Skip blank page
            if (!globalParams.BlankPages && checkSecondBlankPage(controlledDeal))
                return false;

            // The page is added only after the blank check passes, so a skipped page leaves no
            // trace in the report.
            var sectionPage = section.AddPage();

            // The canvas sits at the page origin, so its coordinates are absolute. It uses the
            // shared 0.5-point black pen.
            var canvas2 = sectionPage.AddCanvas(0, 0);
            canvas2.Pen = globalParams.LinePen;

            //### Second part background
            addImage(sectionPage, globalParams.Images[2], 40, 20, 70, true);

            //### Page header
            addText(sectionPage, 160, 22, "ИНН", globalParams.NormalTextStyle);
            // Same header as the first page: the payer INN with two leading zeros for an
            // organization, and the KPP only for an organization.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 20, length: 12,
                data: controlledDeal.Document.Payer.UlInfo != null ? ("00" + controlledDeal.Document.Payer.UlInfo.INN) : controlledDeal.Document.Payer.FlInfo.INN);

            addText(sectionPage, 160, 42, "КПП", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 40, length: 9,
                data: controlledDeal.Document.Payer.UlInfo != null ? controlledDeal.Document.Payer.UlInfo.KPP : "");

            addText(sectionPage, 321, 42, "Стр.", globalParams.NormalTextStyle);
            // The page number uses the same minimum-five-cell, zero-padded layout as on every
            // page.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 344, top: 40,
                length: globalParams.PageNumber.ToString().Length >= 6 ? globalParams.PageNumber.ToString().Length : 5, data: globalParams.PageNumber.ToString("00000"));

            //### FL data
            addText(sectionPage, 30, 70, "Фамилия", globalParams.NormalTextStyle);

            // The lines after the surname and initials labels carry no data and are left to be
            // written by hand.
            canvas2.DrawLine(75, 80, 520, 80);

            addText(sectionPage, 525, 70, "И.", globalParams.NormalTextStyle);
            canvas2.DrawLine(535, 80, 545, 80);

            addText(sectionPage, 550, 70, "О.", globalParams.NormalTextStyle);
            canvas2.DrawLine(560, 80, 570, 80);
            // Footnote marker 1, pointing to the note that the patronymic is given only when
            // present.
            addText(sectionPage, 557, 68, "1", globalParams.SmallTextStyle);

            // Footnote marker 2 belongs to this heading and points to the second note about who
            // fills this part.
            addText(sectionPage, 20, 90, "Сведения о налогоплательщике ‒ физическом лице", globalParams.BoldTextStyle);
            addText(sectionPage, 255, 90, "2", globalParams.SmallTextStyle);

            addText(sectionPage, 20, 105, "Дата рождения", globalParams.NormalTextStyle);
            // BirthData is a string and is shown as stored in ten cells, one character per cell,
            // separators included.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 103, length: 10,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null ? controlledDeal.Document.Payer.FlInfo.FlData.BirthData : null);

            addText(sectionPage, 20, 126, "Место рождения", globalParams.NormalTextStyle);
            // Birthplace is wrapped into two rows of 33 cells. Without FlData, both rows stay
            // empty.
            var lines = controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null
                ? splitLines(controlledDeal.Document.Payer.FlInfo.FlData.BirthPlace, 33, 2)
                : new List<string>
                {
                    null,
                    null
                };
            // On fallback, a single 462 by 35 box (33 cells of 14) replaces both rows; it is
            // reached only when FlData exists.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 124, length: 33, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 144, length: 33, data: lines[1]);
            }
            else
                addFormSingle(sectionPage, globalParams.TableParams, 118, 124, 33 * 14, 35,
                    controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null ? controlledDeal.Document.Payer.FlInfo.FlData.BirthPlace : null);

            addText(sectionPage, 20, 167, "Наличие гражданства", globalParams.NormalTextStyle);
            // Citizenship gets one cell; the legend beside it lists the allowed codes.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 165, length: 1,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null ? controlledDeal.Document.Payer.FlInfo.FlData.Citizenship : null);

            addText(sectionPage, 138, 163, new[] { "1 - гражданин", "2 - лицо без гражданства" }, globalParams.NormalTextStyle);

            addText(sectionPage, 300, 163, new[] { "Код страны по классификатору", "ОКСМ (цифровой)" }, globalParams.NormalTextStyle);
            // The country code takes three cells, shown as given.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 440, top: 165, length: 3,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null ? controlledDeal.Document.Payer.FlInfo.FlData.OKSM : null);

            addText(sectionPage, 20, 188, "Сведения о документе, удостоверяющем личность:", globalParams.BoldTextStyle);
            addText(sectionPage, 20, 209, "Код вида документа", globalParams.NormalTextStyle);
            // Each field of the identity document is guarded on FlInfo, FlData and FlDocument, so
            // a missing document leaves all four of its fields empty.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 207, length: 2,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlDocument != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlDocument.DocTypeCode : null);

            addText(sectionPage, 20, 229, "Серия и номер", globalParams.NormalTextStyle);
            // Series and number share one row of 25 cells, spaces included.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 227, length: 25,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlDocument != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlDocument.SerialNumber : null);

            addText(sectionPage, 20, 249, "Наименование органа, выдавшего документ", globalParams.NormalTextStyle);
            // The issuing authority name is wrapped into two rows of 40 cells.
            lines = controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlDocument != null
                ? splitLines(controlledDeal.Document.Payer.FlInfo.FlData.FlDocument.Place, 40, 2)
                : new List<string>
                {
                    null,
                    null
                };
            // A null list here comes only from splitLines, which runs only when FlInfo, FlData and
            // FlDocument are all set. So the unguarded chain in the fallback box reads existing
            // objects.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 260, length: 40, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 280, length: 40, data: lines[1]);
            }
            else
                addFormSingle(sectionPage, globalParams.TableParams, 20, 260, 560, 35, controlledDeal.Document.Payer.FlInfo.FlData.FlDocument.Place);

            addText(sectionPage, 20, 303, "Дата выдачи", globalParams.NormalTextStyle);
            // The issue date is shown as its stored string in ten cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 301, length: 10,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlDocument != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlDocument.Date : null);

            addText(sectionPage, 20, 324, "Статус налогоплательщика", globalParams.BoldTextStyle);
            // Taxpayer status gets a single cell; the two-line legend beside it gives the codes.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 202, top: 322, length: 1,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null ? controlledDeal.Document.Payer.FlInfo.FlData.Status : null);

            addText(sectionPage, 222, 320, new[] { "1 - физическое лицо ‒ налоговый резидент Российской Федерации", "2 - физическое лицо, не являющееся налоговым резидентом Российской Федерации" }, globalParams.NormalTextStyle);

            addText(sectionPage, 20, 354, "Место жительства налогоплательщика", globalParams.BoldTextStyle);
            // The address type cell needs FlAddress; the address lines below additionally need its
            // Address object.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 202, top: 352, length: 1,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.AddressType : null);

            addText(sectionPage, 222, 346, new[] { "1 - адрес места жительства в Российской Федерации", "2 - адрес места пребывания в Российской Федерации", "(заполняется при отсутствии места жительства в Российской Федерации)" }, globalParams.NormalTextStyle);
            addText(sectionPage, 20, 384, "Почтовый индекс", globalParams.NormalTextStyle);
            // Postal index in six cells, guarded through every level down to Address.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 382, length: 6,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Index : null);

            addText(sectionPage, 450, 384, "Регион (код)", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 552, top: 382, length: 2,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.RegionCode : null);

            addText(sectionPage, 20, 404, "Район", globalParams.NormalTextStyle);
            // Area, city, settlement and street each get a 30-cell row; longer values show only
            // their first 30 characters.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 402, length: 30,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Area : null);

            addText(sectionPage, 20, 424, "Город", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 422, length: 30,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.City : null);

            addText(sectionPage, 20, 440, new[] { "Населенный пункт (село,", "поселок и т.д.)" }, globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 442, length: 30,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Settlement : null);

            addText(sectionPage, 20, 464, "Улица (проспект, переулок и т.д.)", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 462, length: 30,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Street : null);

            addText(sectionPage, 20, 484, "Номер дома (владения)", globalParams.NormalTextStyle);
            // Building, housing and apartment each take eight cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 482, length: 8,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Building : null);

            addText(sectionPage, 20, 504, "Номер корпуса (строения)", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 502, length: 8,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Housing : null);

            addText(sectionPage, 20, 524, "Номер квартиры", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 522, length: 8,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress != null && controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address != null ? controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Apartment : null);

            addText(sectionPage, 20, 554, "Адрес места жительства за пределами Российской Федерации", globalParams.BoldTextStyle);
            addText(sectionPage, 400, 550, new[] { "Код страны по классификатору", "ОКСМ (цифровой)" }, globalParams.NormalTextStyle);
            // The foreign country code needs only ForeignAddress, independent of the domestic
            // address.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 538, top: 552, length: 3,
                data: controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.ForeignAddress != null ? controlledDeal.Document.Payer.FlInfo.FlData.ForeignAddress.OKSM : null);
            // The foreign address is wrapped into four rows of 40 cells.
            lines = controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null && controlledDeal.Document.Payer.FlInfo.FlData.ForeignAddress != null
                ? splitLines(controlledDeal.Document.Payer.FlInfo.FlData.ForeignAddress.Address, 40, 4)
                : new List<string>
                {
                    null,
                    null,
                    null,
                    null
                };
            // The fallback box of 560 by 75 covers the four rows and is reached only when
            // ForeignAddress exists.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 572, length: 40, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 592, length: 40, data: lines[1]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 612, length: 40, data: lines[2]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 632, length: 40, data: lines[3]);
            }
            else
                addFormSingle(sectionPage, globalParams.TableParams, 20, 572, 560, 75,
                    controlledDeal.Document.Payer.FlInfo.FlData.ForeignAddress.Address);

            // Signature block shared by all later pages: signature and date lines at page y 779,
            // with the document date printed over the date line.
            addText(sectionPage, 120, 749, "Достоверность и полноту сведений, указанных на данной странице, подтверждаю:", globalParams.BoldTextStyle);
            canvas2.DrawLine(150, 779, 250, 779);
            addText(sectionPage, 255, 769, "(подпись)", globalParams.NormalTextStyle);
            canvas2.DrawLine(320, 779, 420, 779);
            addText(sectionPage, 425, 769, "(дата)", globalParams.NormalTextStyle);
            // The date is written into the text, so the date line is already filled while the
            // signature line stays blank.
            addText(sectionPage, 330, 769, globalParams.DocumentDate.ToString("dd.MM.yyyy"), globalParams.NormalTextStyle);

            // Footnote markers 1 and 2 form one two-line element, so they line up with the two
            // footnote lines drawn two points lower.
            addText(sectionPage, 25, 730, new[] { "1", "2" }, globalParams.SmallTextStyle);
            addText(sectionPage, 30, 732, new[] { "Отчество указывается при наличии", "Подраздел заполняется физическими лицами - резидентами Российской Федерации, не имеющими ИНН, и физическими лицами - нерезидентами Российской Федерации" }, globalParams.SmallTextStyle);

            // The page number advances so the next page prints the following number.
            ++globalParams.PageNumber;
            return true;
        }

        /// <summary>
        /// Draws the deal page for one deal entry. It shows the deal number, control reasons as
        /// one-cell codes, deal data codes with free-text comment boxes, and income and expense
        /// sums. Header data comes from GlobalParams.PayerDetails, because only the deal entry is
        /// passed in. A missing Reason, DealData or IncomeOutcome leaves its fields empty.
        /// </summary>
        static bool procThirdSection(ISection section, GlobalParams globalParams, ControlledDealInfo controlledDealInfo, UpdateProgress progress)
        {
            //# Skip blank page
            if (!globalParams.BlankPages && checkThirdBlankPage(controlledDealInfo))
                return false;

            var sectionPage = section.AddPage();

            var canvas3 = sectionPage.AddCanvas(0, 0);
            canvas3.Pen = globalParams.LinePen;

            //### Section background
            addImage(sectionPage, globalParams.Images[3], 40, 20, 70, true);

            //### Page header
            addText(sectionPage, 160, 22, "ИНН", globalParams.NormalTextStyle);
            // Same header rule as the first page, read from the stored payer details.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 20, length: 12,
                data: globalParams.PayerDetails.UlInfo != null ? "00" + globalParams.PayerDetails.UlInfo.INN : globalParams.PayerDetails.FlInfo.INN);

            addText(sectionPage, 160, 42, "КПП", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 40, length: 9,
                data: globalParams.PayerDetails.UlInfo != null ? globalParams.PayerDetails.UlInfo.KPP : "");

            addText(sectionPage, 321, 42, "Стр.", globalParams.NormalTextStyle);
            // The page number layout matches the other pages: at least five cells, zero-padded.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 344, top: 40,
                length: globalParams.PageNumber.ToString().Length >= 6 ? globalParams.PageNumber.ToString().Length : 5, data: globalParams.PageNumber.ToString("00000"));

            //### FL data
            addText(sectionPage, 30, 70, "Фамилия", globalParams.NormalTextStyle);

            // The surname and initials lines are left blank for handwriting, as on every following
            // page.
            canvas3.DrawLine(75, 80, 520, 80);

            addText(sectionPage, 525, 70, "И.", globalParams.NormalTextStyle);
            canvas3.DrawLine(535, 80, 545, 80);

            addText(sectionPage, 550, 70, "О.", globalParams.NormalTextStyle);
            canvas3.DrawLine(560, 80, 570, 80);
            addText(sectionPage, 557, 68, "1", globalParams.SmallTextStyle);

            // The section title uses the larger bold title style.
            addText(sectionPage, 80, 85, "Раздел 1А. Сведения о контролируемой сделке (группе однородных сделок)", globalParams.TitleTextStyle);

            addText(sectionPage, 30, 104, "Порядковый номер сделки по уведомлению", globalParams.NormalTextStyle);
            addText(sectionPage, 470, 104, "010", globalParams.NormalTextStyle);
            // Number is converted with ToString and written from the left into six cells, so deal
            // 12 shows 1, 2 and four empty cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 496, top: 102, length: 6,
                data: controlledDealInfo.Number.ToString());

            addText(sectionPage, 25, 120, new[] { "I. Основания для контроля сделки (группы однородных сделок) в соответствии со статьей 105.14 Налогового", "кодекса Российской Федерации (далее - Кодекс)" }, globalParams.BoldTextStyle);
            addText(sectionPage, 20, 145, "1 Взаимозависимость", globalParams.NormalTextStyle);
            addText(sectionPage, 111, 145, "2", globalParams.SmallTextStyle);
            addText(sectionPage, 150, 145, new[] { "0 - не взаимозависимы", "1 - взаимозависимость по Кодексу (пункт 2 статьи 105.1 Кодекса)", "2 - самостоятельное признание взаимозависимости (пункт 6 статьи 105.1 Кодекса)", "3 - взаимозависимость по решению суда (пункт 7 статьи 105.1 Кодекса)" }, globalParams.NormalTextStyle);

            addText(sectionPage, 540, 162, "100", globalParams.NormalTextStyle);
            // The interdependence code takes one cell; Reason being null leaves it empty.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 566, top: 160, length: 1,
                data: controlledDealInfo.Reason != null ? controlledDealInfo.Reason.Interdependence : null);

            addText(sectionPage, 20, 192, "2 Основания отнесения сделки к контролируемой согласно статье 105.14 Кодекса", globalParams.NormalTextStyle);

            addText(sectionPage, 30, 207, "121", globalParams.NormalTextStyle);
            // Codes 121 to 124 each get one cell at 44-point steps. A missing Reason or
            // Reason10514 leaves all four empty.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 50, top: 204, length: 1,
                data: controlledDealInfo.Reason != null && controlledDealInfo.Reason.Reason10514 != null ? controlledDealInfo.Reason.Reason10514.Reason121 : null);
            addText(sectionPage, 74, 207, "122", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 94, top: 204, length: 1,
                data: controlledDealInfo.Reason != null && controlledDealInfo.Reason.Reason10514 != null ? controlledDealInfo.Reason.Reason10514.Reason122 : null);
            addText(sectionPage, 118, 207, "123", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 138, top: 204, length: 1,
                data: controlledDealInfo.Reason != null && controlledDealInfo.Reason.Reason10514 != null ? controlledDealInfo.Reason.Reason10514.Reason123 : null);
            addText(sectionPage, 162, 207, "124", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 182, top: 204, length: 1,
                data: controlledDealInfo.Reason != null && controlledDealInfo.Reason.Reason10514 != null ? controlledDealInfo.Reason.Reason10514.Reason124 : null);

            addText(sectionPage, 450, 202, new[] { "0 - нет", "1 - да" }, globalParams.NormalTextStyle);

            addText(sectionPage, 20, 222, new[] { "3 Особенности отнесения сделки к контролируемой, если сделка совершена между взаимозависимыми лицами, местом", "регистрации, либо местом жительства, либо местом налогового резиденства всех сторон и выгодоприобретателем по", "которой является Российская Федерация, в соответствии со статьей 105.14 Кодекса" }, globalParams.NormalTextStyle);
            addText(sectionPage, 30, 257, "131", globalParams.NormalTextStyle);
            // Codes 131 to 135 follow the same pattern, read from Reason10514RF.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 50, top: 254, length: 1,
                data: controlledDealInfo.Reason != null && controlledDealInfo.Reason.Reason10514RF != null ? controlledDealInfo.Reason.Reason10514RF.Reason131 : null);
            addText(sectionPage, 74, 257, "132", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 94, top: 254, length: 1,
                data: controlledDealInfo.Reason != null && controlledDealInfo.Reason.Reason10514RF != null ? controlledDealInfo.Reason.Reason10514RF.Reason132 : null);
            addText(sectionPage, 118, 257, "133", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 138, top: 254, length: 1,
                data: controlledDealInfo.Reason != null && controlledDealInfo.Reason.Reason10514RF != null ? controlledDealInfo.Reason.Reason10514RF.Reason133 : null);
            addText(sectionPage, 162, 257, "134", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 182, top: 254, length: 1,
                data: controlledDealInfo.Reason != null && controlledDealInfo.Reason.Reason10514RF != null ? controlledDealInfo.Reason.Reason10514RF.Reason134 : null);
            addText(sectionPage, 206, 257, "135", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 226, top: 254, length: 1,
                data: controlledDealInfo.Reason != null && controlledDealInfo.Reason.Reason10514RF != null ? controlledDealInfo.Reason.Reason10514RF.Reason135 : null);
            addText(sectionPage, 450, 252, new[] { "0 - нет", "1 - да" }, globalParams.NormalTextStyle);

            addText(sectionPage, 25, 277, "II. Сведения о контролируемой сделке (группе однородных сделок)", globalParams.BoldTextStyle);
            addText(sectionPage, 20, 292, "1 Группа однородных сделок", globalParams.NormalTextStyle);
            addText(sectionPage, 450, 288, new[] { "0 - нет", "1 - да" }, globalParams.NormalTextStyle);
            addText(sectionPage, 510, 292, "200", globalParams.NormalTextStyle);
            // The group flag takes one cell; DealData being null leaves it and every deal field
            // below empty.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 566, top: 290, length: 1,
                data: controlledDealInfo.DealData != null ? controlledDealInfo.DealData.Group : null);

            addText(sectionPage, 20, 312, "2 Код наименования сделки", globalParams.NormalTextStyle);
            addText(sectionPage, 510, 312, "210", globalParams.NormalTextStyle);
            // Name and side codes each take three cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 538, top: 310, length: 3,
                data: controlledDealInfo.DealData != null ? controlledDealInfo.DealData.NameCode : null);

            addText(sectionPage, 20, 332, "2.1 Код стороны сделки, которой является налогоплательщик", globalParams.NormalTextStyle);
            addText(sectionPage, 510, 332, "211", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 538, top: 330, length: 3,
                data: controlledDealInfo.DealData != null ? controlledDealInfo.DealData.SideCode : null);

            addText(sectionPage, 20, 352, new[] { "3 Признак определения цены сделки с учетом особенностей, предусмотренных", "статьей 105.4 Кодекса (регулируемые цены)" }, globalParams.NormalTextStyle);
            addText(sectionPage, 450, 352, new[] { "0 - нет", "1 - да" }, globalParams.NormalTextStyle);
            addText(sectionPage, 510, 356, "220", globalParams.NormalTextStyle);
            // The price flag takes one cell, with its yes or no legend beside it.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 566, top: 354, length: 1,
                data: controlledDealInfo.DealData != null ? controlledDealInfo.DealData.PriceAttribute : null);

            addText(sectionPage, 20, 376, new[] { "3.1 Комментарии", "по пункту 3 настоящего раздела" }, globalParams.NormalTextStyle);
            addText(sectionPage, 180, 382, "220.1", globalParams.NormalTextStyle);
            // Comments go into a single 370 by 25 box rather than cells, so they are neither
            // wrapped nor cut at a cell count.
            addFormSingle(sectionPage, tableParams: globalParams.TableParams, left: 210, top: 376, width: 370, height: 25,
                data: controlledDealInfo.DealData != null ? controlledDealInfo.DealData.PriceAttributeComment : null);

            addText(sectionPage, 20, 409, "4 Код определения цены сделки", globalParams.NormalTextStyle);
            addText(sectionPage, 510, 409, "230", globalParams.NormalTextStyle);
            // Price code in one cell, followed by its own comment box.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 566, top: 407, length: 1,
                data: controlledDealInfo.DealData != null ? controlledDealInfo.DealData.PriceCode : null);

            addText(sectionPage, 20, 428, new[] { "4.1 Комментарии", "по пункту 4 настоящего раздела" }, globalParams.NormalTextStyle);
            addText(sectionPage, 180, 434, "230.1", globalParams.NormalTextStyle);
            addFormSingle(sectionPage, tableParams: globalParams.TableParams, left: 210, top: 428, width: 370, height: 25,
                data: controlledDealInfo.DealData != null ? controlledDealInfo.DealData.PriceCodeComment : null);

            addText(sectionPage, 20, 461, "5 Код методов ценообразования", globalParams.NormalTextStyle);
            addText(sectionPage, 158, 461, "2", globalParams.SmallTextStyle);
            addText(sectionPage, 510, 461, "240", globalParams.NormalTextStyle);
            // The pricing method code takes two cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 552, top: 459, length: 2,
                data: controlledDealInfo.DealData != null ? controlledDealInfo.DealData.PriceMethodCode : null);

            addText(sectionPage, 20, 480, new[] { "5.1 Комментарии", "по пункту 5 настоящего раздела" }, globalParams.NormalTextStyle);
            addText(sectionPage, 180, 486, "240.1", globalParams.NormalTextStyle);
            addFormSingle(sectionPage, tableParams: globalParams.TableParams, left: 210, top: 480, width: 370, height: 25,
                data: controlledDealInfo.DealData != null ? controlledDealInfo.DealData.PriceMethodCodeComment : null);

            addText(sectionPage, 20, 511, "6 Код источника информации, используемой налогоплательщиком", globalParams.NormalTextStyle);
            addText(sectionPage, 302, 511, "2", globalParams.SmallTextStyle);
            addText(sectionPage, 30, 526, "251", globalParams.NormalTextStyle);
            // Source codes 251 to 259 each get one cell at 44-point steps. Without SourceCode, all
            // nine stay empty.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 50, top: 523, length: 1,
                data: controlledDealInfo.DealData != null && controlledDealInfo.DealData.SourceCode != null ? controlledDealInfo.DealData.SourceCode.Source251 : null);
            addText(sectionPage, 74, 526, "252", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 94, top: 523, length: 1,
                data: controlledDealInfo.DealData != null && controlledDealInfo.DealData.SourceCode != null ? controlledDealInfo.DealData.SourceCode.Source252 : null);
            addText(sectionPage, 118, 526, "253", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 138, top: 523, length: 1,
                data: controlledDealInfo.DealData != null && controlledDealInfo.DealData.SourceCode != null ? controlledDealInfo.DealData.SourceCode.Source253 : null);
            addText(sectionPage, 162, 526, "254", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 182, top: 523, length: 1,
                data: controlledDealInfo.DealData != null && controlledDealInfo.DealData.SourceCode != null ? controlledDealInfo.DealData.SourceCode.Source254 : null);
            addText(sectionPage, 206, 526, "255", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 226, top: 523, length: 1,
                data: controlledDealInfo.DealData != null && controlledDealInfo.DealData.SourceCode != null ? controlledDealInfo.DealData.SourceCode.Source255 : null);
            addText(sectionPage, 250, 526, "256", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 270, top: 523, length: 1,
                data: controlledDealInfo.DealData != null && controlledDealInfo.DealData.SourceCode != null ? controlledDealInfo.DealData.SourceCode.Source256 : null);
            addText(sectionPage, 294, 526, "257", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 314, top: 523, length: 1,
                data: controlledDealInfo.DealData != null && controlledDealInfo.DealData.SourceCode != null ? controlledDealInfo.DealData.SourceCode.Source257 : null);
            addText(sectionPage, 338, 526, "258", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 358, top: 523, length: 1,
                data: controlledDealInfo.DealData != null && controlledDealInfo.DealData.SourceCode != null ? controlledDealInfo.DealData.SourceCode.Source258 : null);
            addText(sectionPage, 382, 526, "259", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 402, top: 523, length: 1,
                data: controlledDealInfo.DealData != null && controlledDealInfo.DealData.SourceCode != null ? controlledDealInfo.DealData.SourceCode.Source259 : null);
            addText(sectionPage, 450, 521, new[] { "0 - нет", "1 - да" }, globalParams.NormalTextStyle);

            addText(sectionPage, 20, 545, "7 Количество участников сделки", globalParams.NormalTextStyle);
            addText(sectionPage, 510, 545, "260", globalParams.NormalTextStyle);
            // Participants is converted only when DealData exists, and its text goes into three
            // cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 538, top: 543, length: 3,
                data: controlledDealInfo.DealData != null ? controlledDealInfo.DealData.Participants.ToString() : null);
            addText(sectionPage, 20, 564, new[] { "7.1 Комментарии", "по пункту 7 настоящего раздела" }, globalParams.NormalTextStyle);
            addText(sectionPage, 180, 570, "260.1", globalParams.NormalTextStyle);
            // The participant comment uses the same box layout as the other comments.
            addFormSingle(sectionPage, tableParams: globalParams.TableParams, left: 210, top: 564, width: 370, height: 25,
                data: controlledDealInfo.DealData != null ? controlledDealInfo.DealData.ParticipantsComment : null);

            addText(sectionPage, 25, 590, new[] { "III. Сумма полученных доходов и сумма произведенных расходов налогоплательщика по контролируемой сделке", "(группе однородных сделок)" }, globalParams.BoldTextStyle);
            addText(sectionPage, 20, 614, new[] { "1 Сумма доходов налогоплательщика по контролируемой сделке", "(группе однородных сделок) в рублях" }, globalParams.NormalTextStyle);
            addText(sectionPage, 350, 617, "300", globalParams.NormalTextStyle);
            // The sums are written in their default ToString form into 15 cells, so at most 15
            // characters appear.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 370, top: 614, length: 15,
                data: controlledDealInfo.IncomeOutcome != null ? controlledDealInfo.IncomeOutcome.IncomeSumm.ToString() : null);

            addText(sectionPage, 20, 637, new[] { "1.1 в том числе сумма доходов по сделкам, цены которых", "подлежат регулированию" }, globalParams.NormalTextStyle);
            addText(sectionPage, 350, 640, "301", globalParams.NormalTextStyle);
            // Each further sum follows the same rule and is empty when IncomeOutcome is missing.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 370, top: 637, length: 15,
                data: controlledDealInfo.IncomeOutcome != null ? controlledDealInfo.IncomeOutcome.IncomeRegSumm.ToString() : null);

            addText(sectionPage, 20, 660, new[] { "2 Сумма расходов (убытков) налогоплательщика по", "контролируемой сделке (группе однородных сделок) в рублях" }, globalParams.NormalTextStyle);
            addText(sectionPage, 350, 663, "310", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 370, top: 660, length: 15,
                data: controlledDealInfo.IncomeOutcome != null ? controlledDealInfo.IncomeOutcome.OutcomeSumm.ToString() : null);

            addText(sectionPage, 20, 683, new[] { "2.1 в том числе сумма расходов по сделкам, цены которых", "подлежат регулированию" }, globalParams.NormalTextStyle);
            addText(sectionPage, 350, 686, "311", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 370, top: 683, length: 15,
                data: controlledDealInfo.IncomeOutcome != null ? controlledDealInfo.IncomeOutcome.OutcomeRegSumm.ToString() : null);

            // Same signature block and date as on the other data pages.
            addText(sectionPage, 120, 749, "Достоверность и полноту сведений, указанных на данной странице, подтверждаю:", globalParams.BoldTextStyle);
            canvas3.DrawLine(150, 779, 250, 779);
            addText(sectionPage, 255, 769, "(подпись)", globalParams.NormalTextStyle);
            canvas3.DrawLine(320, 779, 420, 779);
            addText(sectionPage, 425, 769, "(дата)", globalParams.NormalTextStyle);
            addText(sectionPage, 330, 769, globalParams.DocumentDate.ToString("dd.MM.yyyy"), globalParams.NormalTextStyle);

            addText(sectionPage, 25, 730, new[] { "1", "2" }, globalParams.SmallTextStyle);
            addText(sectionPage, 30, 732, new[] { "Отчество указывается при наличии", "Справочно" }, globalParams.SmallTextStyle);

            // Reports the deal page, then advances the page number.
            progress(globalParams.PageNumber, globalParams.TotalPages);
            ++globalParams.PageNumber;
            return true;
        }

        /// <summary>
        /// Draws one page for a single subject data item of a deal. It shows the deal number, the
        /// subject type from its parent subject, the name, classification codes, contract details,
        /// origin, send and receive places, delivery and unit codes, quantity, prices and deal
        /// date. There is no placeholder path: CreateReport only ever calls it with items from its
        /// loops, so subject and subject data are never null there.
        /// </summary>
        static bool procFourthSection(ISection section, GlobalParams globalParams, ControlledDealInfo controlledDealInfo, ControlledDealSubject controlledDealSubject, ControlledDealSubjectData controlledDealSubjectData, UpdateProgress progress)
        {
            //# Skip blank page
            if (!globalParams.BlankPages && checkFourthBlankPage(controlledDealInfo, controlledDealSubject, controlledDealSubjectData))
                return false;

            var sectionPage = section.AddPage();

            var canvas4 = sectionPage.AddCanvas(0, 0);
            canvas4.Pen = globalParams.LinePen;

            //### Section background
            addImage(sectionPage, globalParams.Images[4], 40, 20, 70, true);

            //### Page header
            addText(sectionPage, 160, 22, "ИНН", globalParams.NormalTextStyle);
            // The header again comes from the stored payer details, as on the deal page.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 20, length: 12,
                data: globalParams.PayerDetails.UlInfo != null ? "00" + globalParams.PayerDetails.UlInfo.INN : globalParams.PayerDetails.FlInfo.INN);

            addText(sectionPage, 160, 42, "КПП", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 40, length: 9,
                data: globalParams.PayerDetails.UlInfo != null ? globalParams.PayerDetails.UlInfo.KPP : "");

            addText(sectionPage, 321, 42, "Стр.", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 344, top: 40,
                length: globalParams.PageNumber.ToString().Length >= 6 ? globalParams.PageNumber.ToString().Length : 5, data: globalParams.PageNumber.ToString("00000"));

            //### FL data
            addText(sectionPage, 30, 70, "Фамилия", globalParams.NormalTextStyle);

            canvas4.DrawLine(75, 80, 520, 80);

            addText(sectionPage, 525, 70, "И.", globalParams.NormalTextStyle);
            canvas4.DrawLine(535, 80, 545, 80);

            addText(sectionPage, 550, 70, "О.", globalParams.NormalTextStyle);
            canvas4.DrawLine(560, 80, 570, 80);
            addText(sectionPage, 557, 68, "1", globalParams.SmallTextStyle);

            addText(sectionPage, 110, 85, "Раздел 1Б. Сведения о предмете сделки (группы однородных сделок)", globalParams.TitleTextStyle);

            addText(sectionPage, 30, 100, "I. Общие сведения о предмете сделки (группы однородных сделок)", globalParams.BoldTextStyle);

            addText(sectionPage, 20, 115, "010 Порядковый номер сделки (из раздела 1А)", globalParams.NormalTextStyle);
            // The deal number repeats the number shown on the entry's deal page.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 220, top: 113, length: 6,
                data: controlledDealInfo.Number.ToString());

            addText(sectionPage, 320, 115, "020 Тип предмета сделки", globalParams.NormalTextStyle);
            // The subject type belongs to the parent subject, so all data items of one subject
            // show the same type.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 432, top: 113, length: 1,
                data: controlledDealSubject.SubjectType);
            addText(sectionPage, 450, 105, new[] { "1 - товар", "2 - работа, услуга", "3 - иной объект гражданских прав" }, globalParams.NormalTextStyle);

            addText(sectionPage, 30, 133, "II. Перечень предметов сделки (группы однородных сделок)", globalParams.BoldTextStyle);

            addText(sectionPage, 20, 148, "030 Наименование предмета сделки", globalParams.NormalTextStyle);
            // The subject name is wrapped into four rows of 38 cells, starting at x 38.
            var lines = splitLines(controlledDealSubjectData.Name, 38, 4);
            // On fallback, one 532 by 75 box (38 cells of 14) replaces the four rows.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 158, length: 38, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 178, length: 38, data: lines[1]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 198, length: 38, data: lines[2]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 218, length: 38, data: lines[3]);
            }
            else
                addFormSingle(sectionPage, globalParams.TableParams, 38, 158, 38 * 14, 75, controlledDealSubjectData.Name);

            addText(sectionPage, -224, 234, new[] { "Код предмета сделки", "(код по ТН ВЭД)" }, globalParams.NormalTextStyle, globalParams.TableParams.TextAlignment);
            addText(sectionPage, 20, 258, "040", globalParams.NormalTextStyle);
            // The three classification codes sit side by side in rows of 10, 6 and 8 cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 255, length: 10,
                data: controlledDealSubjectData.TNVED);
            addText(sectionPage, -45, 234, new[] { "Код предмета сделки", "(код по ОКП)" }, globalParams.NormalTextStyle, globalParams.TableParams.TextAlignment);
            addText(sectionPage, 200, 258, "043", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 220, top: 255, length: 6,
                data: controlledDealSubjectData.OKP);
            addText(sectionPage, 95, 234, new[] { "Код предмета сделки", "(код по ОКВЭД)" }, globalParams.NormalTextStyle, globalParams.TableParams.TextAlignment);
            addText(sectionPage, 326, 258, "045", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 346, top: 255, length: 8,
                data: controlledDealSubjectData.OKVED);
            addText(sectionPage, 236, 234, new[] { "Номер другого", "участника сделки" }, globalParams.NormalTextStyle, globalParams.TableParams.TextAlignment);
            addText(sectionPage, 494, 258, "050", globalParams.NormalTextStyle);
            // ParticipantNumber is converted with ToString and shown in four cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 514, top: 255, length: 4,
                data: controlledDealSubjectData.ParticipantNumber.ToString());

            addText(sectionPage, 20, 275, "060 Номер договора", globalParams.NormalTextStyle);
            // The contract number is wrapped into three rows of 38 cells; the fallback box is 55
            // high to cover them.
            lines = splitLines(controlledDealSubjectData.DogNumber, 38, 3);
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 285, length: 38, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 305, length: 38, data: lines[1]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 325, length: 38, data: lines[2]);
            }
            else
                addFormSingle(sectionPage, globalParams.TableParams, 38, 285, 38 * 14, 55, controlledDealSubjectData.DogNumber);

            addText(sectionPage, 38, 345, "Дата договора", globalParams.NormalTextStyle);
            addText(sectionPage, 20, 359, "065", globalParams.NormalTextStyle);
            // The contract date is shown as its stored string in ten cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 356, length: 10,
                data: controlledDealSubjectData.DogDate);

            addText(sectionPage, 20, 379, "070 Код страны происхождения предмета сделки по классификатору ОКСМ (цифровой)", globalParams.NormalTextStyle);
            // The origin country code takes three cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 402, top: 376, length: 3,
                data: controlledDealSubjectData.OKSM);

            addText(sectionPage, 20, 399, "080 Место отправки (погрузки) товара в соответствии с товаросопроводительными документами (заполняется только для товаров)", globalParams.NormalTextStyle);
            addText(sectionPage, 38, 409, new[] { "Код страны", "по классификатору ОКСМ (цифровой)" }, globalParams.NormalTextStyle);
            // A missing SendPlace leaves its country, region, city and settlement cells all empty.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 206, top: 413, length: 3,
                data: controlledDealSubjectData.SendPlace != null ? controlledDealSubjectData.SendPlace.OKSM : null);
            addText(sectionPage, 380, 416, "Регион (код)", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 444, top: 413, length: 2,
                data: controlledDealSubjectData.SendPlace != null ? controlledDealSubjectData.SendPlace.RegionCode : null);
            addText(sectionPage, 38, 437, "Город", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 150, top: 434, length: 30,
                data: controlledDealSubjectData.SendPlace != null ? controlledDealSubjectData.SendPlace.City : null);
            addText(sectionPage, 38, 450, new[] { "Населенный пункт (село,", "поселок и т.д)" }, globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 150, top: 454, length: 30,
                data: controlledDealSubjectData.SendPlace != null ? controlledDealSubjectData.SendPlace.Settlement : null);

            addText(sectionPage, 20, 477, "090 Место совершения сделки (адрес места доставки (разгрузки) товара; оказания услуг, работы; совершения сделки с иными", globalParams.NormalTextStyle);
            addText(sectionPage, 38, 487, "объектами гражданских прав)", globalParams.NormalTextStyle);
            addText(sectionPage, 38, 497, new[] { "Код страны", "по классификатору ОКСМ (цифровой)" }, globalParams.NormalTextStyle);
            // The receive place uses the same four fields and layout as the send place, 88 points
            // lower.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 206, top: 501, length: 3,
                data: controlledDealSubjectData.ReceivePlace != null ? controlledDealSubjectData.ReceivePlace.OKSM : null);
            addText(sectionPage, 380, 504, "Регион (код)", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 444, top: 501, length: 2,
                data: controlledDealSubjectData.ReceivePlace != null ? controlledDealSubjectData.ReceivePlace.RegionCode : null);
            addText(sectionPage, 38, 525, "Город", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 150, top: 522, length: 30,
                data: controlledDealSubjectData.ReceivePlace != null ? controlledDealSubjectData.ReceivePlace.City : null);
            addText(sectionPage, 38, 538, new[] { "Населенный пункт (село,", "поселок и т.д)" }, globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 150, top: 542, length: 30,
                data: controlledDealSubjectData.ReceivePlace != null ? controlledDealSubjectData.ReceivePlace.Settlement : null);

            addText(sectionPage, 38, 562, new[] { "Код условия поставки", "(заполняется только для товаров)" }, globalParams.NormalTextStyle);
            addText(sectionPage, 20, 586, "100", globalParams.NormalTextStyle);
            // The delivery condition code takes three cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 583, length: 3,
                data: controlledDealSubjectData.ShipmentCode);
            addText(sectionPage, 192, 572, "Код единицы измерения по ОКЕИ", globalParams.LessTextStyle);
            addText(sectionPage, 202, 586, "110", globalParams.NormalTextStyle);
            // The unit code takes three cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 220, top: 583, length: 3,
                data: controlledDealSubjectData.OKEI);
            addText(sectionPage, 360, 572, "Количество", globalParams.NormalTextStyle);
            addText(sectionPage, 342, 586, "120", globalParams.NormalTextStyle);
            // Quantity is written in its default ToString form into 15 cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 360, top: 583, length: 15,
                data: controlledDealSubjectData.Quantity.ToString());

            addText(sectionPage, 38, 606, "Цена (тариф) за единицу измерения без учета НДС, акцизов и пошлины, руб.", globalParams.LessTextStyle);
            addText(sectionPage, 20, 620, "130", globalParams.NormalTextStyle);
            // Unit price and total price each take 15 cells in their default ToString form.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 617, length: 15,
                data: controlledDealSubjectData.PriceSingle.ToString());
            addText(sectionPage, 360, 606, "Итого стоимость без учета НДС, акцизов и пошлины, руб.", globalParams.LessTextStyle);
            addText(sectionPage, 342, 620, "140", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 360, top: 617, length: 15,
                data: controlledDealSubjectData.PriceTotal.ToString());

            addText(sectionPage, 38, 640, "Дата совершения сделки (цифрами день, месяц, год)", globalParams.NormalTextStyle);
            addText(sectionPage, 20, 654, "150", globalParams.NormalTextStyle);
            // The deal date is shown as its stored string in ten cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 38, top: 651, length: 10,
                data: controlledDealSubjectData.DealDate);

            addText(sectionPage, 120, 749, "Достоверность и полноту сведений, указанных на данной странице, подтверждаю:", globalParams.BoldTextStyle);
            canvas4.DrawLine(150, 779, 250, 779);
            addText(sectionPage, 255, 769, "(подпись)", globalParams.NormalTextStyle);
            canvas4.DrawLine(320, 779, 420, 779);
            addText(sectionPage, 425, 769, "(дата)", globalParams.NormalTextStyle);
            // Same signature block as on the other data pages.
            addText(sectionPage, 330, 769, globalParams.DocumentDate.ToString("dd.MM.yyyy"), globalParams.NormalTextStyle);

            addText(sectionPage, 25, 740, "1", globalParams.SmallTextStyle);
            addText(sectionPage, 30, 742, "Отчество указывается при наличии", globalParams.SmallTextStyle);

            // Reports this subject data page, then advances the page number.
            progress(globalParams.PageNumber, globalParams.TotalPages);
            ++globalParams.PageNumber;
            return true;
        }

        /// <summary>
        /// Draws the organization participant page for one deal entry. With a null organization,
        /// which is the blank-page placeholder, every participant field is empty while the header
        /// and deal number still print. checkFifthBlankPage always returns false, so a page is
        /// drawn for every organization passed in.
        /// </summary>
        static bool procFifthSection(ISection section, GlobalParams globalParams, ControlledDealInfo controlledDealInfo, ControlledDealPartOrganization controlledDealPartOrganization, UpdateProgress progress)
        {
            //# Skip blank page
            if (!globalParams.BlankPages && checkFifthBlankPage(controlledDealInfo, controlledDealPartOrganization))
                return false;

            var sectionPage = section.AddPage();

            var canvas5 = sectionPage.AddCanvas(0, 0);
            canvas5.Pen = globalParams.LinePen;

            //### Section background
            addImage(sectionPage, globalParams.Images[5], 40, 20, 70, true);

            //### Page header
            addText(sectionPage, 160, 22, "ИНН", globalParams.NormalTextStyle);
            // Header from the stored payer details, as on the other deal-level pages.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 20, length: 12,
                data: globalParams.PayerDetails.UlInfo != null ? "00" + globalParams.PayerDetails.UlInfo.INN : globalParams.PayerDetails.FlInfo.INN);

            addText(sectionPage, 160, 42, "КПП", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 40, length: 9,
                data: globalParams.PayerDetails.UlInfo != null ? globalParams.PayerDetails.UlInfo.KPP : "");

            addText(sectionPage, 321, 42, "Стр.", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 344, top: 40,
                length: globalParams.PageNumber.ToString().Length >= 6 ? globalParams.PageNumber.ToString().Length : 5, data: globalParams.PageNumber.ToString("00000"));

            //### FL data
            addText(sectionPage, 30, 70, "Фамилия", globalParams.NormalTextStyle);

            canvas5.DrawLine(75, 80, 520, 80);

            addText(sectionPage, 525, 70, "И.", globalParams.NormalTextStyle);
            canvas5.DrawLine(535, 80, 545, 80);

            addText(sectionPage, 550, 70, "О.", globalParams.NormalTextStyle);
            canvas5.DrawLine(560, 80, 570, 80);
            addText(sectionPage, 557, 68, "1", globalParams.SmallTextStyle);

            addText(sectionPage, 20, 85, "Раздел 2. Сведения об организации - участнике контролируемой сделки (группы однородных сделок)", globalParams.TitleTextStyle);

            addText(sectionPage, 20, 103, "Порядковый номер сделки (из раздела 1А)", globalParams.NormalTextStyle);
            addText(sectionPage, 205, 103, "010", globalParams.NormalTextStyle);
            // The deal number ties this page to the entry's deal page.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 225, top: 100, length: 6,
                data: controlledDealInfo.Number.ToString());
            addText(sectionPage, 342, 98, new[] { "Порядковый номер участника сделки", "(из раздела 1Б)" }, globalParams.NormalTextStyle);
            addText(sectionPage, 504, 103, "015", globalParams.NormalTextStyle);
            // The participant number is empty on the placeholder page.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 524, top: 100, length: 4,
                data: controlledDealPartOrganization != null ? controlledDealPartOrganization.Number.ToString() : null);

            addText(sectionPage, 40, 120, "I. Сведения об организации", globalParams.BoldTextStyle);

            addText(sectionPage, 30, 143, "1", globalParams.NormalTextStyle);
            // The organization kind takes one cell, with the two-line legend beside it.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 40, top: 140, length: 1,
                data: controlledDealPartOrganization != null ? controlledDealPartOrganization.Attribute : null);
            addText(sectionPage, 70, 143, "020", globalParams.NormalTextStyle);
            addText(sectionPage, 90, 138, new[] { "1 - российская организация", "2 - иностранная организация" }, globalParams.NormalTextStyle);
            addText(sectionPage, 260, 143, "2 Код страны по классификатору ОКСМ (цифровой)", globalParams.NormalTextStyle);
            addText(sectionPage, 504, 143, "030", globalParams.NormalTextStyle);
            // The country code takes three cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 538, top: 140, length: 3,
                data: controlledDealPartOrganization != null ? controlledDealPartOrganization.OKSM : null);

            addText(sectionPage, 30, 173, "3 Наименование организации", globalParams.NormalTextStyle);
            addText(sectionPage, 270, 173, "040", globalParams.NormalTextStyle);
            // The organization name is wrapped into four rows of 40 cells. The placeholder gets
            // four empty rows.
            var lines = controlledDealPartOrganization != null
                ? splitLines(controlledDealPartOrganization.Name, 40, 4)
                : new List<string>
                {
                    null,
                    null,
                    null,
                    null
                };
            // A null list comes only from splitLines, which runs only for a non-null organization.
            // So the fallback box of 560 by 75 may read its Name.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 183, length: 40, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 203, length: 40, data: lines[1]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 223, length: 40, data: lines[2]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 243, length: 40, data: lines[3]);
            }
            else
                addFormSingle(sectionPage, globalParams.TableParams, 20, 183, 20 * 28, 75, controlledDealPartOrganization.Name);

            addText(sectionPage, 30, 266, "4 ИНН организации", globalParams.NormalTextStyle);
            addText(sectionPage, 270, 266, "050", globalParams.NormalTextStyle);
            // The organization INN takes ten cells, with no zero prefix here.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 300, top: 263, length: 10,
                data: controlledDealPartOrganization != null ? controlledDealPartOrganization.INN : null);
            addText(sectionPage, 30, 286, "5 КПП организации", globalParams.NormalTextStyle);
            addText(sectionPage, 270, 286, "060", globalParams.NormalTextStyle);
            // The organization KPP takes nine cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 300, top: 283, length: 9,
                data: controlledDealPartOrganization != null ? controlledDealPartOrganization.KPP : null);

            addText(sectionPage, 30, 306, "6 Регистрационный номер организации в", globalParams.NormalTextStyle);
            addText(sectionPage, 38, 316, "стране ее регистрации (инкорпорации)", globalParams.NormalTextStyle);
            addText(sectionPage, 270, 311, "070", globalParams.NormalTextStyle);
            // The foreign registration number spans two rows. The first shows its first 39
            // characters, because the cell count limits it.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 331, length: 39,
                data: controlledDealPartOrganization != null && controlledDealPartOrganization.RegNumberForeign != null ? controlledDealPartOrganization.RegNumberForeign : null);
            // The second row shows the remainder from index 39 in 11 cells. A 45-character number
            // therefore puts characters 39 to 44 into the first six cells.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 351, length: 11,
                data: controlledDealPartOrganization != null && controlledDealPartOrganization.RegNumberForeign != null && controlledDealPartOrganization.RegNumberForeign.Length > 39 ? controlledDealPartOrganization.RegNumberForeign.Substring(39) : null);

            addText(sectionPage, 30, 374, "7 Код налогоплательщика в стране регистрации", globalParams.NormalTextStyle);
            addText(sectionPage, 38, 384, "(инкорпорации) или его аналог (если имеется)", globalParams.NormalTextStyle);
            addText(sectionPage, 270, 379, "080", globalParams.NormalTextStyle);
            // The registration code follows the same two-row rule: the first 40 characters here,
            // and from index 40 onward in ten cells below.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 399, length: 40,
                data: controlledDealPartOrganization != null && controlledDealPartOrganization.RegCode != null ? controlledDealPartOrganization.RegCode : null);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 419, length: 10,
                data: controlledDealPartOrganization != null && controlledDealPartOrganization.RegCode != null && controlledDealPartOrganization.RegCode.Length > 40 ? controlledDealPartOrganization.RegCode.Substring(40) : null);

            addText(sectionPage, 30, 439, "8 Адрес (для иностранных организаций)", globalParams.NormalTextStyle);
            addText(sectionPage, 270, 439, "090", globalParams.NormalTextStyle);
            // The foreign address is wrapped into six rows of 40 cells.
            lines = controlledDealPartOrganization != null 
                ? splitLines(controlledDealPartOrganization.ForeignAddress, 40, 6) 
                : new List<string>
                {
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                };
            // On fallback, one 560 by 115 box is drawn for the address instead of the six rows.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 454, length: 40, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 474, length: 40, data: lines[1]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 494, length: 40, data: lines[2]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 514, length: 40, data: lines[3]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 534, length: 40, data: lines[4]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 554, length: 40, data: lines[5]);
            }
            else
                addFormSingle(sectionPage, globalParams.TableParams, 20, 554, 20 * 28, 115, controlledDealPartOrganization.ForeignAddress);

            addText(sectionPage, 120, 749, "Достоверность и полноту сведений, указанных на данной странице, подтверждаю:", globalParams.BoldTextStyle);
            canvas5.DrawLine(150, 779, 250, 779);
            addText(sectionPage, 255, 769, "(подпись)", globalParams.NormalTextStyle);
            canvas5.DrawLine(320, 779, 420, 779);
            addText(sectionPage, 425, 769, "(дата)", globalParams.NormalTextStyle);
            // Same signature block as on the other data pages.
            addText(sectionPage, 330, 769, globalParams.DocumentDate.ToString("dd.MM.yyyy"), globalParams.NormalTextStyle);

            addText(sectionPage, 25, 740, "1", globalParams.SmallTextStyle);
            addText(sectionPage, 30, 742, "Отчество указывается при наличии", globalParams.SmallTextStyle);

            // Reports this organization page, then advances the page number.
            progress(globalParams.PageNumber, globalParams.TotalPages);
            ++globalParams.PageNumber;
            return true;
        }

        /// <summary>
        /// Draws the individual participant page for one deal entry. It shows activity code, INN,
        /// name, personal data, identity document, domestic address and foreign address. A null
        /// participant, the blank-page placeholder, leaves every participant field empty.
        /// checkSixthBlankPage always returns false, so each individual passed in gets a page.
        /// </summary>
        static bool procSixthSection(ISection section, GlobalParams globalParams, ControlledDealInfo controlledDealInfo, ControlledDealPartFL controlledDealPartFl, UpdateProgress progress)
        {
            //# Skip blank page
            if (!globalParams.BlankPages && checkSixthBlankPage(controlledDealInfo, controlledDealPartFl))
                return false;

            var sectionPage = section.AddPage();

            var canvas6 = sectionPage.AddCanvas(0, 0);
            canvas6.Pen = globalParams.LinePen;

            //### Section background
            addImage(sectionPage, globalParams.Images[6], 40, 20, 70, true);

            //### Page header
            addText(sectionPage, 160, 22, "ИНН", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 20, length: 12,
                data: globalParams.PayerDetails.UlInfo != null ? "00" + globalParams.PayerDetails.UlInfo.INN : globalParams.PayerDetails.FlInfo.INN);

            addText(sectionPage, 160, 42, "КПП", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 190, top: 40, length: 9,
                data: globalParams.PayerDetails.UlInfo != null ? globalParams.PayerDetails.UlInfo.KPP : "");

            addText(sectionPage, 321, 42, "Стр.", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 344, top: 40,
                length: globalParams.PageNumber.ToString().Length >= 6 ? globalParams.PageNumber.ToString().Length : 5, data: globalParams.PageNumber.ToString("00000"));

            //### FL data
            addText(sectionPage, 30, 70, "Фамилия", globalParams.NormalTextStyle);

            canvas6.DrawLine(75, 80, 520, 80);

            addText(sectionPage, 525, 70, "И.", globalParams.NormalTextStyle);
            canvas6.DrawLine(535, 80, 545, 80);

            addText(sectionPage, 550, 70, "О.", globalParams.NormalTextStyle);
            canvas6.DrawLine(560, 80, 570, 80);
            addText(sectionPage, 557, 68, "1", globalParams.SmallTextStyle);

            addText(sectionPage, 20, 85, "Раздел 3. Сведения о физическом лице - участнике контролируемой сделки (группы однородных сделок)", globalParams.LessTitleTextStyle);

            addText(sectionPage, 20, 103, "Порядковый номер сделки (из раздела 1А)", globalParams.NormalTextStyle);
            addText(sectionPage, 205, 103, "010", globalParams.NormalTextStyle);
            // The deal number ties this page to the entry's deal page.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 225, top: 100, length: 6,
                data: controlledDealInfo.Number.ToString());
            addText(sectionPage, 342, 98, new[] { "Порядковый номер участника сделки", "(из раздела 1Б)" }, globalParams.NormalTextStyle);
            addText(sectionPage, 504, 103, "015", globalParams.NormalTextStyle);
            // The participant number is empty on the placeholder page.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 524, top: 100, length: 4,
                data: controlledDealPartFl != null ? controlledDealPartFl.Number.ToString() : null);

            addText(sectionPage, 30, 120, "I. Сведения о физическом лице", globalParams.BoldTextStyle);

            addText(sectionPage, 20, 137, "Код вида деятельности физического лица", globalParams.NormalTextStyle);
            addText(sectionPage, 205, 137, "020", globalParams.NormalTextStyle);
            // The activity code takes one cell.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 225, top: 135, length: 1,
                data: controlledDealPartFl != null ? controlledDealPartFl.WorkCode : null);

            addText(sectionPage, 20, 157, "ИНН", globalParams.NormalTextStyle);
            addText(sectionPage, 205, 157, "030", globalParams.NormalTextStyle);
            // The participant INN takes twelve cells, with no zero prefix.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 225, top: 155, length: 12,
                data: controlledDealPartFl != null ? controlledDealPartFl.INN : null);

            addText(sectionPage, 20, 177, "Фамилия", globalParams.NormalTextStyle);
            // Each name part gets its own 33-cell row and is not wrapped; longer values show only
            // 33 characters.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 175, length: 33,
                data: controlledDealPartFl != null && controlledDealPartFl.FIO != null ? controlledDealPartFl.FIO.LastName : null);

            addText(sectionPage, 20, 197, "Имя", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 195, length: 33,
                data: controlledDealPartFl != null && controlledDealPartFl.FIO != null ? controlledDealPartFl.FIO.FirstName : null);

            addText(sectionPage, 20, 217, "Отчество", globalParams.NormalTextStyle);
            addText(sectionPage, 59, 217, "1", globalParams.SmallTextStyle);
            // The patronymic row carries footnote marker 1, meaning it is given only when present.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 215, length: 33,
                data: controlledDealPartFl != null && controlledDealPartFl.FIO != null ? controlledDealPartFl.FIO.Patronymic : null);

            addText(sectionPage, 30, 237, "II. Дополнительные сведения о физическом лице", globalParams.BoldTextStyle);
            addText(sectionPage, 254, 237, "2", globalParams.SmallTextStyle);

            addText(sectionPage, 20, 255, "Дата рождения", globalParams.NormalTextStyle);
            // Birth date as stored, in ten cells, empty when FlData is missing.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 252, length: 10,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null ? controlledDealPartFl.FlData.BirthData : null);

            addText(sectionPage, 20, 275, "Место рождения", globalParams.NormalTextStyle);
            // Birthplace is wrapped into two rows of 33 cells.
            var lines = controlledDealPartFl != null && controlledDealPartFl.FlData != null
                ? splitLines(controlledDealPartFl.FlData.BirthPlace, 33, 2)
                : new List<string>
                {
                    null,
                    null
                };
            // A null list comes only from splitLines, which needs FlData, so the fallback box
            // reads FlData.BirthPlace without a further check.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 272, length: 33, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 292, length: 33, data: lines[1]);
            }
            else
                addFormSingle(sectionPage, globalParams.TableParams, 118, 272, 33 * 14, 35, controlledDealPartFl != null ? controlledDealPartFl.FlData.BirthPlace : null);

            addText(sectionPage, 20, 315, "Наличие гражданства", globalParams.NormalTextStyle);
            // Citizenship and country code follow the same layout as on the payer's personal-data
            // page, lower on the page.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 312, length: 1,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null ? controlledDealPartFl.FlData.Citizenship : null);
            addText(sectionPage, 138, 310, new[] { "1 - гражданин", "2 - лицо без гражданства" }, globalParams.NormalTextStyle);
            addText(sectionPage, 300, 310, new[] { "Код страны по классификатору", "ОКСМ (цифровой)" }, globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 440, top: 312, length: 3,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null ? controlledDealPartFl.FlData.OKSM : null);

            addText(sectionPage, 20, 329, "Сведения о документе, удостоверяющем личность", globalParams.BoldTextStyle);
            addText(sectionPage, 20, 345, "Код вида документа", globalParams.NormalTextStyle);
            // Document fields are guarded through FlData and FlDocument, so a missing document
            // leaves them empty.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 342, length: 2,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlDocument != null ? controlledDealPartFl.FlData.FlDocument.DocTypeCode : null);

            addText(sectionPage, 20, 365, "Серия и номер", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 362, length: 25,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlDocument != null ? controlledDealPartFl.FlData.FlDocument.SerialNumber : null);

            addText(sectionPage, 20, 378, "Наименование органа, выдавшего документ", globalParams.NormalTextStyle);
            // The issuing authority is wrapped into two rows of 40 cells.
            lines = controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlDocument != null
                ? splitLines(controlledDealPartFl.FlData.FlDocument.Place, 40, 2)
                : new List<string>
                {
                    null,
                    null
                };
            // A null list here implies the participant, FlData and FlDocument all exist, so the
            // fallback chain is reached with all three set.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 388, length: 40, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 408, length: 40, data: lines[1]);
            }
            else
                addFormSingle(sectionPage, globalParams.TableParams, 20, 388, 560, 35, controlledDealPartFl.FlData.FlDocument.Place);

            addText(sectionPage, 20, 431, "Дата выдачи", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 118, top: 428, length: 10,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlDocument != null ? controlledDealPartFl.FlData.FlDocument.Date : null);

            addText(sectionPage, 20, 454, "Место жительства", globalParams.BoldTextStyle);
            // The address type cell needs FlAddress; the fields below also need Address.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 451, length: 1,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlAddress != null ? controlledDealPartFl.FlData.FlAddress.AddressType : null);
            // The three-line legend uses the 8-point style so it fits beside the cell.
            addText(sectionPage, 180, 445, new[] { "1 - адрес места жительства в Российской Федерации", "2 - адрес места пребывания в Российской Федерации", "(заполняется при отсутствии места жительства в Российской Федерации)" }, globalParams.LessTextStyle);

            addText(sectionPage, 20, 478, "Почтовый индекс", globalParams.NormalTextStyle);
            // The postal index and region code share one line at the left and right edges.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 475, length: 6,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlAddress != null && controlledDealPartFl.FlData.FlAddress.Address != null ? controlledDealPartFl.FlData.FlAddress.Address.Index : null);
            addText(sectionPage, 495, 478, "Регион (код)", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 552, top: 475, length: 2,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlAddress != null && controlledDealPartFl.FlData.FlAddress.Address != null ? controlledDealPartFl.FlData.FlAddress.Address.RegionCode : null);

            addText(sectionPage, 20, 498, "Район", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 495, length: 30,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlAddress != null && controlledDealPartFl.FlData.FlAddress.Address != null ? controlledDealPartFl.FlData.FlAddress.Address.Area : null);

            addText(sectionPage, 20, 518, "Город", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 515, length: 30,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlAddress != null && controlledDealPartFl.FlData.FlAddress.Address != null ? controlledDealPartFl.FlData.FlAddress.Address.City : null);

            addText(sectionPage, 20, 538, "Улица (проспект, переулок и т.д.)", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 535, length: 30,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlAddress != null && controlledDealPartFl.FlData.FlAddress.Address != null ? controlledDealPartFl.FlData.FlAddress.Address.Street : null);

            addText(sectionPage, 20, 558, "Номер дома (владения)", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 555, length: 8,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlAddress != null && controlledDealPartFl.FlData.FlAddress.Address != null ? controlledDealPartFl.FlData.FlAddress.Address.Building : null);
            addText(sectionPage, 300, 558, "Номер корпуса (строения)", globalParams.NormalTextStyle);
            // Housing sits on the same line as the building number instead of on its own row.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 412, top: 555, length: 8,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlAddress != null && controlledDealPartFl.FlData.FlAddress.Address != null ? controlledDealPartFl.FlData.FlAddress.Address.Housing : null);

            addText(sectionPage, 20, 578, "Номер квартиры", globalParams.NormalTextStyle);
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 160, top: 575, length: 8,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.FlAddress != null && controlledDealPartFl.FlData.FlAddress.Address != null ? controlledDealPartFl.FlData.FlAddress.Address.Apartment : null);

            addText(sectionPage, 400, 572, new[] { "Код страны по классификатору", "ОКСМ (цифровой)" }, globalParams.NormalTextStyle);
            // The foreign country code is shown before the foreign address heading and needs only
            // ForeignAddress.
            addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 538, top: 575, length: 3,
                data: controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.ForeignAddress != null ? controlledDealPartFl.FlData.ForeignAddress.OKSM : null);

            addText(sectionPage, 20, 600, "Адрес места жительства за пределами Российской Федерации", globalParams.BoldTextStyle);
            // The foreign address is wrapped into four rows of 40 cells.
            lines = controlledDealPartFl != null && controlledDealPartFl.FlData != null && controlledDealPartFl.FlData.ForeignAddress != null 
                ? splitLines(controlledDealPartFl.FlData.ForeignAddress.Address, 40, 4) 
                : new List<string>
                {
                    null,
                    null,
                    null,
                    null
                };
            // The fallback box of 560 by 75 is reached only when ForeignAddress exists.
            if (lines != null)
            {
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 615, length: 40, data: lines[0]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 635, length: 40, data: lines[1]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 655, length: 40, data: lines[2]);
                addFormTable(ref sectionPage, tableParams: globalParams.TableParams, left: 20, top: 675, length: 40, data: lines[3]);
            }
            else
                addFormSingle(sectionPage, globalParams.TableParams, 20, 615, 560, 75,
                    controlledDealPartFl.FlData.ForeignAddress.Address);

            addText(sectionPage, 120, 749, "Достоверность и полноту сведений, указанных на данной странице, подтверждаю:", globalParams.BoldTextStyle);
            canvas6.DrawLine(150, 779, 250, 779);
            addText(sectionPage, 255, 769, "(подпись)", globalParams.NormalTextStyle);
            canvas6.DrawLine(320, 779, 420, 779);
            addText(sectionPage, 425, 769, "(дата)", globalParams.NormalTextStyle);
            addText(sectionPage, 330, 769, globalParams.DocumentDate.ToString("dd.MM.yyyy"), globalParams.NormalTextStyle);

            addText(sectionPage, 25, 730, new[] { "1", "2" }, globalParams.SmallTextStyle);
            addText(sectionPage, 30, 732, new[] { "Отчество указывается при наличии.", "Подраздел заполняется в отношении физических лиц - резидентов Российской Федерации, не имеющих ИНН, и физических лиц - нерезидентов Российской Федерации." }, globalParams.SmallTextStyle);

            // Reports this individual page, then advances the page number.
            progress(globalParams.PageNumber, globalParams.TotalPages);
            ++globalParams.PageNumber;
            return true;
        }

        /// <summary>
        /// Always reports the first page as having content, so it is never skipped and is always
        /// counted in TotalPages.
        /// </summary>
        static bool checkFirstBlankPage(ControlledDealFile controlledDeal)
        {
            return false;
        }

        /// <summary>
        /// Reports whether the payer's personal-data page would have no data. Without FlInfo or
        /// FlData it returns true. With FlData, it returns true only when birth date, birthplace,
        /// citizenship and country code are blank, the document is absent or all four of its fields
        /// are blank, status is blank, the address is absent or blank, and there is no foreign
        /// address object. For example, FlData with only Status set returns false.
        /// </summary>
        static bool checkSecondBlankPage(ControlledDealFile controlledDeal)
        {
            // Only a payer with FlData can have anything on this page; every other case falls
            // through to returning true.
            if (controlledDeal.Document.Payer.FlInfo != null && controlledDeal.Document.Payer.FlInfo.FlData != null)
            {
                // Blank means null, empty or whitespace, the same test that addFormTable uses to
                // leave cells empty.
                if (String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.BirthData) &&
                    String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.BirthPlace) &&
                    String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.Citizenship) &&
                    String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.OKSM))
                {
                    // The document counts as blank if it is absent or all four of its fields are
                    // blank.
                    if (controlledDeal.Document.Payer.FlInfo.FlData.FlDocument == null ||
                        (String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlDocument.DocTypeCode) &&
                         String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlDocument.SerialNumber) &&
                         String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlDocument.Place) &&
                         String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlDocument.Date)))
                    {

                        // The status is checked on its own before the addresses.
                        if (String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.Status))
                        {
                            // Because && binds tighter than ||, the address test reads: FlAddress
                            // is null, or (AddressType is blank and (Address is null or all nine
                            // address fields are blank)). Any ForeignAddress object, even one with
                            // empty fields, makes the page non-blank.
                            if ((controlledDeal.Document.Payer.FlInfo.FlData.FlAddress == null ||
                                String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.AddressType) &&
                                (controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address == null || 
                                (String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Index) &&
                                String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.RegionCode) &&
                                String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Area) &&
                                String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.City) &&
                                String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Settlement) &&
                                String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Street) && 
                                String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Building) &&
                                String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Housing) &&
                                String.IsNullOrWhiteSpace(controlledDeal.Document.Payer.FlInfo.FlData.FlAddress.Address.Apartment))))
                                && null == controlledDeal.Document.Payer.FlInfo.FlData.ForeignAddress)
                            {
                                // Every tested field is blank, so the page is skipped unless
                                // BlankPages is set.
                                return true;
                            }
                        }
                    }
                }
                // FlData exists and at least one tested field has content, so the page is drawn.
                return false;
            }
            // No individual data at all, for example for a payer given only UlInfo, so the page
            // counts as blank.
            return true;
        }

        /// <summary>
        /// Always false, so every deal entry gets its deal page, counted and drawn.
        /// </summary>
        static bool checkThirdBlankPage(ControlledDealInfo controlledDeal)
        {
            return false;
        }

        /// <summary>
        /// Always false, so every subject data item gets its page.
        /// </summary>
        static bool checkFourthBlankPage(ControlledDealInfo controlledDeal, ControlledDealSubject controlledDealSubject, ControlledDealSubjectData controlledDealSubjectData)
        {
            return false;
        }

        /// <summary>
        /// Always false, so every organization passed in gets its page, and the null placeholder is
        /// drawn whenever CreateReport requests it.
        /// </summary>
        static bool checkFifthBlankPage(ControlledDealInfo controlledDeal, ControlledDealPartOrganization controlledDealPartOrganization)
        {
            return false;
        }

        /// <summary>
        /// Always false, so every individual passed in gets its page, and the null placeholder is
        /// drawn whenever CreateReport requests it.
        /// </summary>
        static bool checkSixthBlankPage(ControlledDealInfo controlledDeal, ControlledDealPartFL controlledDealPartFl)
        {
            return false;
        }
    }
}
