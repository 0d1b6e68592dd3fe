/*
 * Builds PDF output for a VAT return held in up to eight source files. CreateReport picks a path
 * by form version. That path deserializes the main XML, or builds a stub holding only INN/KPP from
 * a file name, then queues the section renderers, has them all count pages, and has each draw into
 * the shared report section. Every section calls PageComplete after each page, which updates
 * progress and, through CheckNewReport, publishes the current report to the next output stream
 * once the page batch reaches the limit, then starts a fresh report. Finish must follow
 * CreateReport to publish leftover pages, and only the last queued section prints the signature.
 */
using System.Linq;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Utils;
using Pen = Infragistics.Documents.Reports.Graphics.Pen;
using Pens = Infragistics.Documents.Reports.Graphics.Pens;
using Brushes = Infragistics.Documents.Reports.Graphics.Brushes;
using Font = Infragistics.Documents.Reports.Graphics.Font;
using FontStyle = Infragistics.Documents.Reports.Graphics.FontStyle;
using ContentAlignment = Infragistics.Documents.Reports.Report.ContentAlignment;
using Style = Infragistics.Documents.Reports.Report.Text.Style;

using NDS_1;
using NDS_1_505;
using NDS_1_506;
using XmlToPdf.Helpers;
using XmlToPdf.Section;
using Image = Infragistics.Documents.Reports.Graphics.Image;
using Table = Infragistics.Documents.Reports.Report.Table.Table;
using TextAlignment = Infragistics.Documents.Reports.Report.TextAlignment;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace XmlToPdf
{
    /// <summary>
    /// Holds one in-progress Infragistics report at a time plus the GlobalParams read by every
    /// section. PageNumber and _fileNumber are set only in the constructor, so a second run on the
    /// same instance continues counting from where the first stopped.
    /// </summary>
    internal class Nds2015Report
    {
        /// <summary>
        /// Fonts, table geometry, page size, page counters and flags read by every section;
        /// readonly, so the object is replaced only in the constructor and afterwards only its
        /// properties change.
        /// </summary>
        readonly GlobalParams _params;
        /// <summary>
        /// Pages added to the current report since it was last published; CheckNewReport compares
        /// it with the limit and Finish compares it with zero. Section8 and Section9 renderers
        /// receive this same wrapper object through setPageBatch.
        /// </summary>
        Wrapper<int> _pageBatch;
        /// <summary>
        /// Number of output files announced so far; it is pre-incremented before each
        /// files-progress callback, so the first file is reported as 1.
        /// </summary>
        int _fileNumber;
        /// <summary>
        /// Report being filled; replaced by a new Report after each publish in CheckNewReport.
        /// </summary>
        private Report _report;
        /// <summary>
        /// Section of _report that pages go into; PageComplete returns it so callers pick up the
        /// replacement after a publish.
        /// </summary>
        private ISection _section;
        /// <summary>
        /// Called with page number, page limit, file number and file total to get the stream for
        /// the next PDF; a null result is treated as a disk-space failure.
        /// </summary>
        private readonly GetNextOutputStream _nextOutputStream;
        private readonly UpdateProgressFiles _updateProgressFiles;
        private readonly UpdateProgress _progress;
        /// <summary>
        /// Passed unchanged to PrintSign of the last drawn section.
        /// </summary>
        Dictionary<string, string> _signParams;

        /// <summary>
        /// Measures screen DPI to derive SizeCoef, builds the shared GlobalParams from it, loads
        /// every Bitmap resource as a compressed report image and opens the first report and its
        /// section.
        /// </summary>
        public Nds2015Report(int pagesPerPdf, bool blankPages, GetNextOutputStream nextOutputStream, UpdateProgressFiles updateProgressFiles, UpdateProgress progress, bool fc_new_vis_nds, string versForms, Dictionary<string, string> signParams)
        {
            _nextOutputStream = nextOutputStream;
            _updateProgressFiles = updateProgressFiles;
            _progress = progress;
            _pageBatch = new Wrapper<int>{Value = 0};
            _fileNumber = 0;

            // This first GlobalParams only carries SizeCoef into the initializer further down.
            _params = new GlobalParams();

            _signParams = signParams;

            var arial = Fonts.Arial;

            // The larger of the two screen DPI values, divided by 96 and floored at 1, becomes
            // SizeCoef: 120 and 96 give 1.25, while 72 gives 0.75, which is raised to 1.
            float dpiX;
            float dpiY;
            using (var bm = new Bitmap(100, 100))
            {
                using (var grfx = System.Drawing.Graphics.FromImage(bm))
                {
                    dpiX = grfx.DpiX;
                    dpiY = grfx.DpiY;
                }
            }
            _params.SizeCoef = dpiX >= dpiY ? dpiX : dpiY;
            _params.SizeCoef = _params.SizeCoef / 96;

            _params.SizeCoef = _params.SizeCoef < 1 ? 1 : _params.SizeCoef;

            Console.WriteLine(dpiX);
            Console.WriteLine(dpiY);
            Console.WriteLine(_params.SizeCoef);

            // The initializer reads _params.SizeCoef from the temporary object above, because the
            // right-hand side is fully evaluated before _params is replaced. SizeCoef is then
            // copied into the new object so sections still see it, and cell sizes, pen width and
            // page size all scale with it.
            _params = new GlobalParams
                {
                    TableParams =
                        new TableParams
                        {
                            CellAlignment = new ContentAlignment(Alignment.Center, Alignment.Bottom),
                            TableBorders = new Borders(new Pen(Pens.Black.Color, 0.5f, DashStyle.Solid)),
                            TextAlignment =
                                new TextAlignment(Alignment.Center, Alignment.Bottom),
                            CellWidth =
                                new FixedWidth(Utilities.PixelsToPoints(19, true) * _params.SizeCoef),
                            CellHeight =
                                new FixedHeight(Utilities.PixelsToPoints(24, false) * _params.SizeCoef),
                            TextStyle = new Style(new Font("Courier New", 16), Brushes.Black),
                        },
                    FileBuffer = new FileBuffer(Path.GetTempFileName()),

                    NormalTextStyle10 =
                        new Style(new Font(arial.Name, 10), Brushes.Black),
                    NormalTextStyle =
                        new Style(new Font(arial.Name, 9), Brushes.Black),
                    LessTextStyle8 =
                        new Style(new Font(arial.Name, 8), Brushes.Black),
                    LessTextStyle =
                        new Style(new Font(arial.Name, 7), Brushes.Black),
                    LessTextStyle6 =
                        new Style(new Font(arial.Name, 6), Brushes.Black),

                    BigTextStyle16 =
                        new Style(new Font(arial.Name, 16), Brushes.Black),

                    BoldTextStyle =
                        new Style(new Font(arial.Name, 9, FontStyle.Bold), Brushes.Black),
                    BoldTextStyle6 = new Style(new Font(arial.Name, 6, FontStyle.Bold), Brushes.Black),
                    BoldTextStyle8 = new Style(new Font(arial.Name, 8, FontStyle.Bold), Brushes.Black),

                    ItalicTextStyle =
                        new Style(new Font(arial.Name, 8, FontStyle.Italic), Brushes.Black),
                    ItalicTextStyle7 =
                        new Style(new Font(arial.Name, 7, FontStyle.Italic), Brushes.Black),

                    TitleTextStyle =
                        new Style(new Font(arial.Name, 11, FontStyle.Bold), Brushes.Black),
                    LessTitleTextStyle =
                        new Style(new Font(arial.Name, 10, FontStyle.Bold), Brushes.Black),

                    SmallTextStyle =
                        new Style(new Font(arial.Name, 5), Brushes.Black),
                    LinePen = new Pen(Infragistics.Documents.Reports.Graphics.Colors.Black, 0.5f * _params.SizeCoef),

                    PageNumber = 1,
                    PdfLimitPages = pagesPerPdf,
                    BlankPages = blankPages,

                    PageHeight =
                        Utilities.PixelsToPoints(1123, false) * _params.SizeCoef,
                    PageWidth =
                        Utilities.PixelsToPoints(794, true) * _params.SizeCoef,
                    TotalPages = 0,
                    SizeCoef = _params.SizeCoef,
                    isNewVisNds = fc_new_vis_nds,
                    versForm = versForms
                };

            // Collects every static, non-public Bitmap property of the resources class by
            // reflection, keyed by property name, for _params.Images.
            var imageList = new Dictionary<string, System.Drawing.Image>();
            var rm = typeof(Properties.Resources);
            var propInfos = rm.GetProperties(BindingFlags.NonPublic | BindingFlags.Static);
            foreach (var propertyInfo in propInfos)
            {
                // Only Bitmap-typed properties are taken; resources of any other type are skipped.
                if (propertyInfo.PropertyType == typeof(Bitmap))
                {
                    imageList.Add(propertyInfo.Name, (Bitmap)(propertyInfo.GetValue(rm, null)));
                }
            }

            // Create an instance of ImageList to store images
            _params.Images = CreateImageListEx(imageList, _params.FileBuffer);

            // The first report uses the temp-file buffer, and CheckNewReport reattaches the same
            // buffer to every replacement report.
            _report = new Report();
            if (_params.FileBuffer != null)
                _report.FileBuffer = _params.FileBuffer;
            _section = _report.AddSection();
        }

        ~Nds2015Report()
        {
            _params.Dispose();
        }

        /// <summary>
        /// Handles form version 5.04 and returns true on success, false once cancelled. Any failure is rethrown as a new
        /// exception whose message Helper.ProcException builds from a main-document error prefix
        /// and the original exception.
        /// </summary>
        private bool CreateReport504
        (ref bool terminate, List<ISourceFile> sortedSourceFiles, bool onlyFirstSection, bool procFirstSection)
        {
            try
            {
                NDS_1.Файл document = null;
                var list = new List<SectionBase>(); //Создаем список секций

                // The main XML is deserialized when the first file exists and either the first
                // sections are wanted or isNewVisNds is set. Otherwise, without isNewVisNds, a
                // stub carrying only INN/KPP from a file name is used instead; with isNewVisNds,
                // document stays null.
                if (sortedSourceFiles[0] != null &&
                    (procFirstSection || _params.isNewVisNds))
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(NDS_1.Файл));
                    using (Stream stream = sortedSourceFiles[0].CreateContentStream())
                        document = (NDS_1.Файл)serializer.Deserialize(stream);
                }
                else
                {
                    if (_params.isNewVisNds == false)
                        SetInnKpp504(sortedSourceFiles, out document);
                }

                if (procFirstSection)
                {
                    // These sections get no stream; they take their data from document, which is
                    // passed to CountPages and MakePdf.
                    list.Add(new Section0_504(null, _params, PageComplete));
                    list.Add(new Section1_504(null, _params, PageComplete));
                    list.Add(new Section2_504(null, _params, PageComplete));
                    list.Add(new Section3_504(null, _params, PageComplete));
                    list.Add(new Section4_504(null, _params, PageComplete));
                    list.Add(new Section5_504(null, _params, PageComplete));
                    list.Add(new Section6_504(null, _params, PageComplete));
                    list.Add(new Section7_504(null, _params, PageComplete));
                }

                // Cleared first so a date from an earlier call cannot remain when the path is
                // missing or the text does not parse.
                _params.DocumentDate = null;
                DateTime tempDt;
                if (DateTime.TryParse(Helper.GetPropValue<string>(document, "Документ.ДатаДок"),
                                      CultureInfo.GetCultureInfo("ru-RU"), DateTimeStyles.None, out tempDt))
                {
                    _params.DocumentDate = tempDt;
                }

                // Source file index 1 to 7 feeds one section each, in this order: 1 Section8, 2
                // Section81, 3 Section9, 4 Section91, 5 Section10, 6 Section11, 7 Section12. A
                // short list or a null entry skips that section, and onlyFirstSection skips all of
                // them.
                if (!onlyFirstSection && sortedSourceFiles.Count() > 1 && sortedSourceFiles[1] != null) {
                    list.Add(new Section8_504(sortedSourceFiles[1].CreateContentStream(), _params, PageComplete));

                    // Section8 and Section9 also receive the page-batch wrapper and the
                    // isNewVisNds flag.
                    Section8_504 a = list.Last() as Section8_504;
                    a.setPageBatch(_pageBatch);
                    a.setIsNewVisNds(_params.isNewVisNds);
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 2 && sortedSourceFiles[2] != null) {
                    list.Add(new Section81_504(sortedSourceFiles[2].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 3 && sortedSourceFiles[3] != null) {
                    list.Add(new Section9_504(sortedSourceFiles[3].CreateContentStream(), _params, PageComplete));

                    Section9_504 a = list.Last() as Section9_504;
                    a.setPageBatch(_pageBatch);
                    a.setIsNewVisNds(_params.isNewVisNds);
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 4 && sortedSourceFiles[4] != null) {
                    list.Add(new Section91_504(sortedSourceFiles[4].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 5 && sortedSourceFiles[5] != null) {
                    list.Add(new Section10_504(sortedSourceFiles[5].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 6 && sortedSourceFiles[6] != null) {
                    list.Add(new Section11_504(sortedSourceFiles[6].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 7 && sortedSourceFiles[7] != null) {
                    list.Add(new Section12_504(sortedSourceFiles[7].CreateContentStream(), _params, PageComplete));
                }

                // All sections count pages before any is drawn; setTotalPdfFiles then derives the
                // file total from _params.TotalPages, and the progress callbacks report that total
                // during drawing.
                foreach (SectionBase section in list) section.CountPages(document, ref terminate);
                setTotalPdfFiles();

                // Tracks the last section drawn; when the list is empty it stays null and no
                // signature is printed.
                SectionBase sectionBaseWithSign = null;

                foreach (SectionBase section in list)
                {
                    // The section is fetched again for each renderer because PageComplete may have
                    // published the report and created a new _section while the previous renderer
                    // was drawing.
                    section.setPdfSection(_section);
                    section.MakePdf(document, ref terminate);
                    sectionBaseWithSign = section;
                }

                // Подпись только последнего раздела
                if (sectionBaseWithSign != null)
                {
                    sectionBaseWithSign.PrintSign(_signParams);
                }
                return !terminate;
            }
            catch (Exception exp)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке основного документа: ", exp));
            }
        }

        /// <summary>
        /// Same flow as CreateReport504, using the NDS_1_505 document type and the _505 section
        /// classes.
        /// </summary>
        private bool CreateReport505
            (ref bool terminate, List<ISourceFile> sortedSourceFiles, bool onlyFirstSection, bool procFirstSection)
        {
            try
            {
                NDS_1_505.Файл document = null;
                var list = new List<SectionBase>(); //Создаем список секций

                // Same condition as in CreateReport504: the XML is read if the first file exists
                // and either procFirstSection or isNewVisNds is set, a filename stub is used if
                // neither flag is set, and document stays null otherwise.
                if (sortedSourceFiles[0] != null && (procFirstSection || _params.isNewVisNds))
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(NDS_1_505.Файл));
                    using (Stream stream = sortedSourceFiles[0].CreateContentStream())
                        document = (NDS_1_505.Файл)serializer.Deserialize(stream);
                }
                else
                {
                    if (_params.isNewVisNds == false)
                        SetInnKpp505(sortedSourceFiles, out document);
                }

                if (procFirstSection)
                {
                    list.Add(new Section0_505(null, _params, PageComplete));
                    list.Add(new Section1_505(null, _params, PageComplete));
                    list.Add(new Section2_505(null, _params, PageComplete));
                    list.Add(new Section3_505(null, _params, PageComplete));
                    list.Add(new Section4_505(null, _params, PageComplete));
                    list.Add(new Section5_505(null, _params, PageComplete));
                    list.Add(new Section6_505(null, _params, PageComplete));
                    list.Add(new Section7_505(null, _params, PageComplete));
                }

                _params.DocumentDate = null;
                DateTime tempDt;
                if (DateTime.TryParse(Helper.GetPropValue<string>(document, "Документ.ДатаДок"),
                                      CultureInfo.GetCultureInfo("ru-RU"), DateTimeStyles.None, out tempDt))
                {
                    _params.DocumentDate = tempDt;
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 1 && sortedSourceFiles[1] != null) {
                    list.Add(new Section8_505(sortedSourceFiles[1].CreateContentStream(), _params, PageComplete));
                    
                    // Only the Section8 and Section9 renderers are given the batch wrapper and the
                    // flag, as in the 5.04 path.
                    Section8_505 a = list.Last() as Section8_505;
                    a.setPageBatch(_pageBatch);
                    a.setIsNewVisNds(_params.isNewVisNds);
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 2 && sortedSourceFiles[2] != null) {
                    list.Add(new Section81_505(sortedSourceFiles[2].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 3 && sortedSourceFiles[3] != null) {
                    list.Add(new Section9_505(sortedSourceFiles[3].CreateContentStream(), _params, PageComplete));

                    Section9_505 a = list.Last() as Section9_505;
                    a.setPageBatch(_pageBatch);
                    a.setIsNewVisNds(_params.isNewVisNds);
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 4 && sortedSourceFiles[4] != null) {
                    list.Add(new Section91_505(sortedSourceFiles[4].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 5 && sortedSourceFiles[5] != null) {
                    list.Add(new Section10_505(sortedSourceFiles[5].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 6 && sortedSourceFiles[6] != null) {
                    list.Add(new Section11_505(sortedSourceFiles[6].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 7 && sortedSourceFiles[7] != null) {
                    list.Add(new Section12_505(sortedSourceFiles[7].CreateContentStream(), _params, PageComplete));
                }

                foreach (SectionBase section in list) section.CountPages(document, ref terminate);
                // The file total is computed only after every _505 section has counted its pages.
                setTotalPdfFiles();

                SectionBase sectionBaseWithSign = null;

                foreach (SectionBase section in list)
                {
                    section.setPdfSection(_section);
                    section.MakePdf(document, ref terminate);
                    sectionBaseWithSign = section;
                }

                // Подпись только последнего раздела
                if (sectionBaseWithSign != null)
                {
                    sectionBaseWithSign.PrintSign(_signParams);
                }
                return !terminate;
            }
            catch (Exception exp)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке основного документа: ", exp));
            }
        }


        /// <summary>
        /// Same flow as CreateReport504, using the NDS_1_506 document type and the _506 section
        /// classes.
        /// </summary>
        private bool CreateReport506
            (ref bool terminate, List<ISourceFile> sortedSourceFiles, bool onlyFirstSection, bool procFirstSection)
        {
            try
            {
                NDS_1_506.Файл document = null;
                var list = new List<SectionBase>(); //Создаем список секций

                if (sortedSourceFiles[0] != null && (procFirstSection || _params.isNewVisNds))
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(NDS_1_506.Файл));
                    using (Stream stream = sortedSourceFiles[0].CreateContentStream())
                        document = (NDS_1_506.Файл)serializer.Deserialize(stream);
                }
                else
                {
                    if (_params.isNewVisNds == false)
                        SetInnKpp506(sortedSourceFiles, out document);
                }

                if (procFirstSection)
                {
                    list.Add(new Section0_506(null, _params, PageComplete));
                    list.Add(new Section1_506(null, _params, PageComplete));
                    list.Add(new Section2_506(null, _params, PageComplete));
                    list.Add(new Section3_506(null, _params, PageComplete));
                    list.Add(new Section4_506(null, _params, PageComplete));
                    list.Add(new Section5_506(null, _params, PageComplete));
                    list.Add(new Section6_506(null, _params, PageComplete));
                    list.Add(new Section7_506(null, _params, PageComplete));
                }

                _params.DocumentDate = null;
                DateTime tempDt;
                if (DateTime.TryParse(Helper.GetPropValue<string>(document, "Документ.ДатаДок"),
                                      CultureInfo.GetCultureInfo("ru-RU"), DateTimeStyles.None, out tempDt))
                {
                    _params.DocumentDate = tempDt;
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 1 && sortedSourceFiles[1] != null) {
                    list.Add(new Section8_506(sortedSourceFiles[1].CreateContentStream(), _params, PageComplete));
                    // As in the other versions, the batch wrapper and the flag go to Section8 and
                    // Section9 only.
                    Section8_506 a = list.Last() as Section8_506;
                    a.setPageBatch(_pageBatch);
                    a.setIsNewVisNds(_params.isNewVisNds);
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 2 && sortedSourceFiles[2] != null) {
                    list.Add(new Section81_506(sortedSourceFiles[2].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 3 && sortedSourceFiles[3] != null) {
                    list.Add(new Section9_506(sortedSourceFiles[3].CreateContentStream(), _params, PageComplete));

                    Section9_506 a = list.Last() as Section9_506;
                    a.setPageBatch(_pageBatch);
                    a.setIsNewVisNds(_params.isNewVisNds);
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 4 && sortedSourceFiles[4] != null) {
                    list.Add(new Section91_506(sortedSourceFiles[4].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 5 && sortedSourceFiles[5] != null) {
                    list.Add(new Section10_506(sortedSourceFiles[5].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 6 && sortedSourceFiles[6] != null) {
                    list.Add(new Section11_506(sortedSourceFiles[6].CreateContentStream(), _params, PageComplete));
                }

                if (!onlyFirstSection && sortedSourceFiles.Count() > 7 && sortedSourceFiles[7] != null) {
                    list.Add(new Section12_506(sortedSourceFiles[7].CreateContentStream(), _params, PageComplete));
                }

                foreach (SectionBase section in list) section.CountPages(document, ref terminate);
                // The file total is computed only after every _506 section has counted its pages.
                setTotalPdfFiles();

                SectionBase sectionBaseWithSign = null;

                foreach (SectionBase section in list)
                {
                    section.setPdfSection(_section);
                    section.MakePdf(document, ref terminate);
                    sectionBaseWithSign = section;
                }

                // Подпись только последнего раздела
                if (sectionBaseWithSign != null)
                {
                    sectionBaseWithSign.PrintSign(_signParams);
                }
                return !terminate;
            }
            catch (Exception exp)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке основного документа: ", exp));
            }
        }

        /// <summary>
        /// Dispatches on the exact string in versForm; any value other than 5.04, 5.05 or 5.06
        /// draws nothing and returns true. Finish must still be called afterwards to publish the
        /// remaining pages.
        /// </summary>
        public bool CreateReport
            (ref bool terminate, List<ISourceFile> sortedSourceFiles, bool onlyFirstSection, bool procFirstSection)
        {
            try
            {
                if (_params.versForm == "5.04") 
                    return CreateReport504(ref terminate, sortedSourceFiles, onlyFirstSection, procFirstSection);
              
                if (_params.versForm == "5.05") 
                    return CreateReport505(ref terminate, sortedSourceFiles, onlyFirstSection, procFirstSection);
                
                if (_params.versForm == "5.06")
                    return CreateReport506(ref terminate, sortedSourceFiles, onlyFirstSection, procFirstSection);
                
                return true;
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Called by sections after each finished page. It reports progress with the number of the
        /// page just completed, advances PageNumber, and lets CheckNewReport publish if the batch
        /// is full. A positive coefLimitPages multiplies the batch limit for that check only.
        /// </summary>
        public ISection PageComplete(ISection section, int coefLimitPages = 0 /*Чтобы максимально сократить количество страниц*/)
        {
            _progress.Invoke(_params.PageNumber,_params.TotalPages);
            _params.PageNumber++;
            CheckNewReport(coefLimitPages);
            // Returns the field rather than the argument, so a caller holding a section of a
            // published report moves on to the new one.
            return _section; // reset section
        }
        /// <summary>
        /// Если кол-во страниц в pdf переваливает за необходимое значение,
        /// то сохраняем уже сформированную часть в файл.
        /// </summary>
        private void CheckNewReport(int coefLimitPages = 0)
        {
            // With PdfLimitPages 50 and coefLimitPages 2 the limit becomes 100; zero or a negative
            // value leaves it at 50.
            int pdfPagesLimit = _params.PdfLimitPages;
            if (coefLimitPages > 0)
                pdfPagesLimit *= coefLimitPages;

            // The batch counter is raised before the comparison, so the page just completed
            // counts: with a limit of 50, the 50th page triggers the publish.
            if (++_pageBatch.Value >= pdfPagesLimit)
            {
                // The file number is raised before both callbacks, and the stream callback
                // receives the unmultiplied PdfLimitPages.
                _updateProgressFiles.Invoke(++_fileNumber, _params.TotalPdfFiles);
                using (var stream = _nextOutputStream.Invoke(_params.PageNumber, _params.PdfLimitPages, _fileNumber, _params.TotalPdfFiles))
                {
                    // A null stream aborts with a disk-space message, and the pages stay in the
                    // current report.
                    if (stream == null)
                    {
                        throw new Exception("Не достаточно места на диске для сохранения документа.");
                    }
                    _report.Publish(stream, FileFormat.PDF);
                }
                // The old report is reset and its references dropped before GC.Collect so the
                // published report can be collected before the next one is built.
                _report.Reset();
                _section = null;
                _report = null;
                GC.Collect();

                // The new report reuses the same FileBuffer, and the batch restarts at zero.
                _report = new Report();
                if (_params.FileBuffer != null)
                    _report.FileBuffer = _params.FileBuffer;
                _section = _report.AddSection();
                _pageBatch.Value = 0;
            }
        }

        //http://infragistics.com/community/forums/p/23374/150797.aspx#150797
        /// <summary>
        /// The CreateImageListEx method accepts a dictionary of Image instances and returns a dictionary of ImageEx instances.
        /// ImageEx objects can be attached to a FileBuffer to conserve memory resources. 
        /// E.g. If a file buffer already exists as part of the report, then all ImageEx objects in the list gets attached to the file buffer:
        /// </summary>
        static Dictionary<string, Image> CreateImageListEx(Dictionary<string, System.Drawing.Image> imageListPages, FileBuffer fileBuffer)
        {
            // Each image is wrapped with Flate compression and attached to the file buffer when
            // one exists. TryGetValue with keys from the same dictionary always succeeds, so every
            // entry is copied.
            var imageListEx = new Dictionary<string, Image>(imageListPages.Count);
            foreach (string key in imageListPages.Keys)
            {
                System.Drawing.Image image = null;
                if (imageListPages.TryGetValue(key, out image))
                {
                    var imageEx = new Image(image)
                    {
                        Preferences = {Compressor = ImageCompressors.Flate}
                    };
                    if (fileBuffer != null) { imageEx.Attach(fileBuffer); }
                    imageListEx.Add(key, imageEx);
                }
            }
            return imageListEx;
        }

        /// <summary>
        /// Runs after CreateReport and publishes pages left in the current report as the final
        /// file. When the batch is empty nothing is published, but progress and the file counter
        /// are still reported once. Errors are rethrown with a completion-error prefix.
        /// </summary>
        public bool Finish()
        {
            try
            {
                // A non-zero batch means pages were added since the last publish in
                // CheckNewReport.
                if (_pageBatch.Value != 0)
                {
                    // The file number and files callback come before the stream request, as in
                    // CheckNewReport.
                    _updateProgressFiles.Invoke(++_fileNumber, _params.TotalPdfFiles);
                    using (var stream = _nextOutputStream.Invoke(_params.PageNumber, _params.PdfLimitPages, _fileNumber, _params.TotalPdfFiles))
                    {
                        if (stream == null)
                        {
                            throw new Exception("Не достаточно места на диске для сохранения документа.");
                        }
                        _report.Publish(stream, FileFormat.PDF);
                    }
                }
                else
                {
                    // PageNumber here is one past the last completed page, because PageComplete
                    // advances it after each page.
                    _progress.Invoke(_params.PageNumber, _params.TotalPages);
                    _updateProgressFiles.Invoke(++_fileNumber, _params.TotalPdfFiles);
                }
            }
            catch (Exception exp)
            {
                throw new Exception(Helper.ProcException("При завершении работы произошла ошибка: ", exp));
            }
            return true;
        }

        private void setTotalPdfFiles()
        {
            // Rounds up: 120 pages with a limit of 50 give 2.4, so 3 files; 100 pages give exactly
            // 2, and 0 pages give 0.
            _params.TotalPdfFiles = (int)Math.Ceiling(_params.TotalPages / (double)_params.PdfLimitPages);
        }

        /// <summary>
        /// Builds a minimal document holding only taxpayer identity. It uses the first non-null
        /// source file whose name splits on underscores into at least five parts, reads the fifth
        /// part, and throws if no file matches.
        /// </summary>
        private void SetInnKpp504(List<ISourceFile> sortedSourceFiles, out NDS_1.Файл nds1)
        {
            foreach (var sourceFile in sortedSourceFiles)
            {
                if (sourceFile != null)
                {
                    var mass = sourceFile.Filename.Split('_');
                    if (mass.Count() >= 5)
                    {
                        string inn;
                        string kpp = string.Empty;
                        // A fifth part of exactly 19 characters splits into its first 10
                        // characters for inn and the remaining 9 for kpp; any other length is used
                        // whole as inn, with kpp empty.
                        if (mass[4].Length == 19)
                        {
                            inn = mass[4].Substring(0, 10);
                            kpp = mass[4].Substring(10);
                        }
                        else
                        {
                            inn = mass[4];
                        }
                        nds1 = new NDS_1.Файл
                        {
                            Документ = new NDS_1.ФайлДокумент
                            {
                                СвНП = new NDS_1.ФайлДокументСвНП()
                            }
                        };
                        // An empty kpp selects the НПФЛ item holding ИННФЛ; otherwise the НПЮЛ
                        // item gets both ИННЮЛ and КПП.
                        if (kpp == string.Empty)
                        {
                            nds1.Документ.СвНП.Item = new NDS_1.ФайлДокументСвНПНПФЛ { ИННФЛ = inn };
                        }
                        else
                        {
                            nds1.Документ.СвНП.Item = new NDS_1.ФайлДокументСвНПНПЮЛ { ИННЮЛ = inn, КПП = kpp };
                        }
                        // Returns at the first usable file; later files are not examined.
                        return;
                    }
                }
            }
            // Reached only when every entry is null or has fewer than five name parts, including
            // when the list is empty.
            throw new Exception("Не удалось получить ИНН/КПП из имени файла.");
        }
        /// <summary>
        /// Same rules as SetInnKpp504, filling NDS_1_505 types.
        /// </summary>
        private void SetInnKpp505(List<ISourceFile> sortedSourceFiles, out NDS_1_505.Файл nds1)
        {
            foreach (var sourceFile in sortedSourceFiles)
            {
                if (sourceFile != null)
                {
                    var mass = sourceFile.Filename.Split('_');
                    if (mass.Count() >= 5)
                    {
                        string inn;
                        string kpp = string.Empty;
                        // Same 19-character rule: 10 characters for inn, the rest for kpp.
                        if (mass[4].Length == 19)
                        {
                            inn = mass[4].Substring(0, 10);
                            kpp = mass[4].Substring(10);
                        }
                        else
                        {
                            inn = mass[4];
                        }
                        nds1 = new NDS_1_505.Файл
                        {
                            Документ = new NDS_1_505.ФайлДокумент
                            {
                                СвНП = new NDS_1_505.ФайлДокументСвНП()
                            }
                        };
                        if (kpp == string.Empty)
                        {
                            nds1.Документ.СвНП.Item = new NDS_1_505.ФайлДокументСвНПНПФЛ { ИННФЛ = inn };
                        }
                        else
                        {
                            nds1.Документ.СвНП.Item = new NDS_1_505.ФайлДокументСвНПНПЮЛ { ИННЮЛ = inn, КПП = kpp };
                        }
                        return;
                    }
                }
            }
            throw new Exception("Не удалось получить ИНН/КПП из имени файла.");
        }
        /// <summary>
        /// Same rules as SetInnKpp504, filling NDS_1_506 types.
        /// </summary>
        private void SetInnKpp506(List<ISourceFile> sortedSourceFiles, out NDS_1_506.Файл nds1)
        {
            foreach (var sourceFile in sortedSourceFiles)
            {
                if (sourceFile != null)
                {
                    var mass = sourceFile.Filename.Split('_');
                    if (mass.Count() >= 5)
                    {
                        string inn;
                        string kpp = string.Empty;
                        if (mass[4].Length == 19)
                        {
                            inn = mass[4].Substring(0, 10);
                            kpp = mass[4].Substring(10);
                        }
                        else
                        {
                            inn = mass[4];
                        }
                        nds1 = new NDS_1_506.Файл
                        {
                            Документ = new NDS_1_506.ФайлДокумент
                            {
                                СвНП = new NDS_1_506.ФайлДокументСвНП()
                            }
                        };
                        if (kpp == string.Empty)
                        {
                            nds1.Документ.СвНП.Item = new NDS_1_506.ФайлДокументСвНПНПФЛ { ИННФЛ = inn };
                        }
                        else
                        {
                            nds1.Документ.СвНП.Item = new NDS_1_506.ФайлДокументСвНПНПЮЛ { ИННЮЛ = inn, КПП = kpp };
                        }
                        return;
                    }
                }
            }
            // Thrown when no non-null file name has at least five underscore-separated parts.
            throw new Exception("Не удалось получить ИНН/КПП из имени файла.");
        }

    }
}
