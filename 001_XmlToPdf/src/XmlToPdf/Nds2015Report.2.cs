/*
 * Turns a deserialized Файл object and separate XML streams into Infragistics reports, and writes
 * them out as PDF files of at most PdfLimitPages pages each. CreateReport counts the pages of
 * sections 0–7, derives the number of files from the page total, and then draws those sections.
 * Each CountPagesSection method adds the pages of one section from 8 to 12 and rewinds its stream.
 * Each ProcSection method later reads that same stream row by row and hands every row to a section
 * object. Every section object calls PageComplete when a page ends; that advances the shared page
 * counter, reports progress and, once a batch is full, publishes the report and starts a new one.
 * Call order: CountPagesSection methods before CreateReport so their pages reach the file count,
 * CreateReport before any ProcSection method because they use its _nds1, and Finish last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Utils;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using NDS_1;
using NDS_10;
using NDS_11;
using NDS_12;
using NDS_8;
using NDS_81;
using NDS_9;
using NDS_91;
using XmlToPdf.Helpers;
using XmlToPdf.Section;
using XmlToPdf.Properties;

namespace XmlToPdf
{
    /// <summary>
    /// Only one report is open at a time: _report and _section are replaced after each published
    /// batch, while _params lives for the whole run and is handed to every section object.
    /// </summary>
    internal class Nds2015Report
    {
        /// <summary>
        /// Holds the page counter, page totals, file limit, text styles, table settings, page
        /// images and the file buffer used throughout the run.
        /// </summary>
        private readonly GlobalParams _params;
        /// <summary>
        /// Counts pages finished since the last publish; it is reset to 0 after each publish, which
        /// is how Finish knows whether unpublished pages remain.
        /// </summary>
        private int _pageBatch;
        /// <summary>
        /// Counts published files; it is increased just before each stream is requested, so the
        /// first file is number 1.
        /// </summary>
        private int _fileNumber;
        /// <summary>
        /// The report and section now receiving pages; CheckNewReport replaces both after each
        /// publish, which is why PageComplete hands _section back to its caller.
        /// </summary>
        private Report _report;
        private ISection _section;
        /// <summary>
        /// Set by CreateReport and passed to every later ProcSection call, so CreateReport must run
        /// before any of ProcSection8 to ProcSection12.
        /// </summary>
        private Файл _nds1;
        /// <summary>
        /// Called once per published file with the current page number, the page limit, the file
        /// number and the expected file count; a null result is turned into an exception.
        /// </summary>
        private readonly GetNextOutputStream _nextOutputStream;
        private readonly UpdateProgressFiles _updateProgressFiles;
        /// <summary>
        /// Receives the page number after each finished page together with the expected page total.
        /// </summary>
        private readonly UpdateProgress _progress;

        /// <summary>
        /// pagesPerPdf becomes PdfLimitPages, the batch size at which CheckNewReport publishes a
        /// file; blankPages is only stored in the shared parameters, where the section objects can
        /// read it.
        /// </summary>
        public Nds2015Report(int pagesPerPdf, bool blankPages, GetNextOutputStream nextOutputStream, UpdateProgressFiles updateProgressFiles, UpdateProgress progress)
        {
            _nextOutputStream = nextOutputStream;
            _updateProgressFiles = updateProgressFiles;
            _progress = progress;
            _pageBatch = 0;
            _fileNumber = 0;

            // Only this font's name is used; each style below builds its own Font from the name at
            // a fixed size and weight.
            var font = Infragistics.Documents.Reports.Graphics.Fonts.Arial;

            // Path.GetTempFileName creates an empty temporary file on disk that backs the
            // FileBuffer, and the same buffer is later attached to every Report and every page
            // image. PageNumber starts at 1 and TotalPages at 0; the counting methods then raise
            // TotalPages.
            _params = new GlobalParams
            {
                #region Table

                TableParams = new TableParams
                {
                    CellAlignment = new ContentAlignment(Alignment.Center, Alignment.Middle),
                    TableBorders = new Borders(new Pen(Pens.Black.Color, 1f, DashStyle.Solid)),
                    TextAlignment = new TextAlignment(Alignment.Center, Alignment.Middle),
                    CellWidth = new FixedWidth(Utilities.PixelsToPoints(19)),
                    CellHeight = new FixedHeight(Utilities.PixelsToPoints(24,false)),
                    TextStyle = new Style(new Infragistics.Documents.Reports.Graphics.Font("Courier New", 16f), Brushes.Black)
                },

                #endregion

                #region Text Styles

                FileBuffer = new FileBuffer(Path.GetTempFileName()),
                NormalTextStyle10 = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 10f), Brushes.Black),
                NormalTextStyle = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 9f), Brushes.Black),
                LessTextStyle8 = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 8f), Brushes.Black),
                LessTextStyle = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 7f), Brushes.Black),
                LessTextStyle6 = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 6f), Brushes.Black),
                BigTextStyle16 = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 16f), Brushes.Black),

                BoldTextStyle = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 9f, FontStyle.Bold), Brushes.Black),
                BoldTextStyle6 = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 6f, FontStyle.Bold), Brushes.Black),
                BoldTextStyle8 = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 8f, FontStyle.Bold), Brushes.Black),

                ItalicTextStyle = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 8f, FontStyle.Italic), Brushes.Black),
                ItalicTextStyle7 = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 7f, FontStyle.Italic), Brushes.Black),

                TitleTextStyle = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 11f, FontStyle.Bold), Brushes.Black),
                LessTitleTextStyle = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 10f, FontStyle.Bold), Brushes.Black),

                SmallTextStyle = new Style(new Infragistics.Documents.Reports.Graphics.Font(font.Name, 5f), Brushes.Black),

                #endregion

                #region Params

                LinePen = new Pen(Colors.Black, 0.5f),
                PageNumber = 1,
                PdfLimitPages = pagesPerPdf,
                BlankPages = blankPages,
                PageHeight = Utilities.PixelsToPoints(1123, false),
                PageWidth = Utilities.PixelsToPoints(794),
                TotalPages = 0

                #endregion

            };

            // Images are keyed by their position in this list, so page_1 gets key 0 and page_26
            // gets key 25.
            _params.Images = CreateImageListEx(new List<System.Drawing.Image>
            {
                Resources.page_1, Resources.page_2, Resources.page_3, Resources.page_4, Resources.page_5,
                Resources.page_6, Resources.page_7, Resources.page_8, Resources.page_9, Resources.page_10,
                Resources.page_11, Resources.page_12, Resources.page_13, Resources.page_14, Resources.page_15,
                Resources.page_16, Resources.page_17, Resources.page_18, Resources.page_19, Resources.page_20,
                Resources.page_21, Resources.page_22, Resources.page_23, Resources.page_24, Resources.page_25,
                Resources.page_26
            },_params.FileBuffer);

            // The first report and section are created here so that PageComplete always has a
            // current target; CheckNewReport repeats these same three steps after every publish.
            _report = new Report();
            if (_params.FileBuffer != null) _report.FileBuffer = _params.FileBuffer;
            _section = _report.AddSection();
        }

        ~Nds2015Report()
        {
        }

        /// <summary>
        /// Returns true once sections 0 to 7 are all drawn, and false as soon as terminate is found
        /// set. Any exception is rethrown as a new Exception whose message comes from
        /// Helper.ProcException, with no inner exception attached.
        /// </summary>
        public bool CreateReport(Файл nds1, ref bool terminate)
        {
            try
            {
                _nds1 = nds1;
                // _nds1 is stored first so that the later ProcSection calls can use it.
                // DateTime.Parse uses the ru-RU culture, so ДатаДок is read day first whatever the
                // current culture; a failed parse surfaces through the catch below.
                _params.DocumentDate = DateTime.Parse(_nds1.Документ.ДатаДок, CultureInfo.GetCultureInfo("ru-RU"));

                #region Sections

                // All eight section objects share _params and the PageComplete callback, so every
                // finished page advances the same counter, whichever section drew it.
                Section.Section0 section0 = new Section.Section0(_params, PageComplete);
                Section.Section1 section1 = new Section.Section1(_params, PageComplete);
                Section.Section2 section2 = new Section.Section2(_params, PageComplete);
                Section3 section3 = new Section3(_params, PageComplete);
                Section4 section4 = new Section4(_params, PageComplete);
                Section5 section5 = new Section5(_params, PageComplete);
                Section6 section6 = new Section6(_params, PageComplete);
                Section7 section7 = new Section7(_params, PageComplete);

                #endregion

                #region Count Pages

                // Counting for all eight sections runs before any drawing, because the next line
                // turns _params.TotalPages into the file count.
                section0.CountPages(_nds1);
                section1.CountPages(_nds1);
                section2.CountPages(_nds1);
                section3.CountPages(_nds1);
                section4.CountPages(_nds1);
                section5.CountPages(_nds1);
                section6.CountPages(_nds1);
                section7.CountPages(_nds1);

                // The division rounds up, so a partial last batch still counts as a file: 120
                // pages with a limit of 50 gives 2.4, which becomes 3 files. Pages added by
                // CountPagesSection calls made after this point are not included.
                _params.TotalPdfFiles = (int)Math.Ceiling((double)_params.TotalPages / _params.PdfLimitPages);

                // terminate is only read between steps, so a step that has already started
                // finishes before the flag is seen.
                if (terminate) { return false; } ;

                #endregion

                #region Create Report

                section0.ProcSection(_section, _nds1);
                if (terminate) { return false; } ;

                section1.ProcSection(_section, _nds1);
                if (terminate) { return false; } ;

                // Section 2 is drawn once for each СумУплНА entry. When НДС or СумУплНА is
                // missing, or the list is empty, it is still drawn once with null, so the section
                // always appears.
                if (_nds1.Документ.НДС != null && _nds1.Документ.НДС.СумУплНА != null && _nds1.Документ.НДС.СумУплНА.Any())
                {
                    foreach (var sumu in _nds1.Документ.НДС.СумУплНА)
                    {
                        section2.ProcSection(_section, _nds1, sumu);
                    }
                }
                else
                {
                    section2.ProcSection(_section, _nds1, null);
                }
                if (terminate) { return false; } ;

                section3.ProcSection(_section, _nds1);
                if (terminate) { return false; } ;

                // Same rule for ProcSection1: one call per СумВосУпл entry, or one call with null
                // when any link in the НДС.СумУпл164.СумВосУпл chain is missing or empty.
                if (_nds1.Документ.НДС != null && _nds1.Документ.НДС.СумУпл164 != null && _nds1.Документ.НДС.СумУпл164.СумВосУпл != null && _nds1.Документ.НДС.СумУпл164.СумВосУпл.Any())
                {
                    foreach (var woh in _nds1.Документ.НДС.СумУпл164.СумВосУпл)
                    {
                        section3.ProcSection1(_section, _nds1, woh);
                    }
                }
                else
                {
                    section3.ProcSection1(_section, _nds1, null);
                }
                if (terminate) { return false; } ;

                // Unlike the loops above, ProcSection2 receives the whole СумВычИн collection in a
                // single call, or null when it is missing or empty.
                if (_nds1.Документ.НДС != null && _nds1.Документ.НДС.СумУпл164 != null && _nds1.Документ.НДС.СумУпл164.СумВычИн != null && _nds1.Документ.НДС.СумУпл164.СумВычИн.Any())
                {
                    section3.ProcSection2(_section, _nds1, _nds1.Документ.НДС.СумУпл164.СумВычИн);
                }
                else
                {
                    section3.ProcSection2(_section, _nds1, null);
                }
                if (terminate) { return false; } ;

                section4.ProcSection(_section, _nds1);
                if (terminate) { return false; } ;


                {
                    // These two values are passed only with the first СумПер entry and are cleared
                    // after each call. With three entries, the first call gets both values read
                    // from НалВычПред0, and the second and third calls get String.Empty.
                    var sumVozmPdtv = String.Empty;
                    var sumVozmNePdtv = String.Empty;

                    if (_nds1.Документ.НДС != null && _nds1.Документ.НДС.НалВычПред0 != null && _nds1.Документ.НДС.НалВычПред0.СумПер != null)
                    {
                        sumVozmPdtv = Helper.GetPropValue<string>(_nds1, "Документ.НДС.НалВычПред0.СумВозмПдтв");
                        sumVozmNePdtv = Helper.GetPropValue<string>(_nds1, "Документ.НДС.НалВычПред0.СумВозмНеПдтв");
                        foreach (var sPered in _nds1.Документ.НДС.НалВычПред0.СумПер)
                        {
                            section5.ProcSection(_section, _nds1, sPered, _nds1.Документ.НДС.НалВычПред0, sumVozmPdtv,
                                sumVozmNePdtv);
                            sumVozmPdtv = String.Empty;
                            sumVozmNePdtv = String.Empty;
                        }
                    }
                    else
                    {
                        // When НДС, НалВычПред0 or its СумПер is missing, section 5 is drawn once
                        // with null data and the still-empty strings.
                        section5.ProcSection(_section, _nds1, null, null, sumVozmPdtv, sumVozmNePdtv);
                    }
                    if (terminate) { return false; } ;

                    // Section 6 receives the СумОпер6 collection and its НалНеПодтв0 parent in one
                    // call, or nulls in one call when either is missing.
                    if (_nds1.Документ.НДС != null && _nds1.Документ.НДС.НалНеПодтв0 != null &&
                        _nds1.Документ.НДС.НалНеПодтв0.СумОпер6 != null)
                    {
                        section6.ProcSection(_section, _nds1, _nds1.Документ.НДС.НалНеПодтв0.СумОпер6,
                            _nds1.Документ.НДС.НалНеПодтв0);
                    }
                    else
                    {
                        section6.ProcSection(_section, _nds1, null, null);
                    }
                    if (terminate) { return false; } ;

                    // Section 7 follows the same pattern as section 6, using the ОперНеНал parent
                    // and its СумОпер7 collection.
                    if (_nds1.Документ.НДС != null && _nds1.Документ.НДС.ОперНеНал != null &&
                        _nds1.Документ.НДС.ОперНеНал.СумОпер7 != null)
                    {
                        section7.ProcSection(_section, _nds1, _nds1.Документ.НДС.ОперНеНал.СумОпер7,
                            _nds1.Документ.НДС.ОперНеНал);
                    }
                    else
                    {
                        section7.ProcSection(_section, _nds1, null, null);
                    }

                    // true is returned right after section 7; terminate is not read again after
                    // the section 6 check.
                    return true;
                }

                #endregion

            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке основного документа: ", ex));
            }
        }

        /// <summary>
        /// Callback handed to every section object. Each finished page increases PageNumber,
        /// reports progress and may publish the batch. The returned section is the one that later
        /// pages must go to, because after a publish it belongs to a new report.
        /// </summary>
        public ISection PageComplete(ISection section)
        {
            // PageNumber starts at 1, so when the first page finishes it becomes 2 and progress is
            // reported as 2 of TotalPages.
            _params.PageNumber += 1;

            _progress(_params.PageNumber, _params.TotalPages);

            // The batch check runs after progress is reported, so the progress callback fires for
            // the page that completes a batch before that batch is published.
            CheckNewReport();
            return _section;
        }

        /// <summary>
        /// Publishes the current report once it holds PdfLimitPages pages, then starts an empty
        /// report on the same FileBuffer. With a limit of 50, the 50th, 100th and 150th finished
        /// pages each cause a publish.
        /// </summary>
        private void CheckNewReport()
        {
            _pageBatch++;

            // Testing for equality is enough because _pageBatch grows by exactly one per call and
            // returns to 0 right after each publish.
            if (_pageBatch == _params.PdfLimitPages)
            {
                _updateProgressFiles(++_fileNumber, _params.TotalPdfFiles);
                // The using block disposes the stream right after publishing. The page number
                // passed here is already one past the batch's last page, because PageComplete
                // increased it first.
                using (var outputStream = _nextOutputStream(_params.PageNumber, _params.PdfLimitPages, _fileNumber, _params.TotalPdfFiles))
                {
                    if (outputStream == null)
                    {
                        throw new Exception("Не достаточно места на диске для сохранения документа.");
                    }
                    _report.Publish(outputStream, Infragistics.Documents.Reports.Report.FileFormat.PDF);
                }
                // The published report is reset and its references dropped. A new report,
                // reattached to the shared FileBuffer, and a new section take its place, and
                // PageComplete returns that new section.
                _report.Reset();
                _section = null;
                _report = null;
                System.GC.Collect();
                _report = new Report();
                if (_params.FileBuffer != null) _report.FileBuffer = _params.FileBuffer;
                _section = _report.AddSection();
                // Restarting the count here is what lets Finish tell whether any pages are still
                // unpublished.
                _pageBatch = 0;
            }
        }

        /// <summary>
        /// Converts each System.Drawing image to a report image keyed by its list index, sets Flate
        /// compression and attaches it to fileBuffer when one is given; an empty list gives an
        /// empty dictionary.
        /// </summary>
        private static Dictionary<int, global::Infragistics.Documents.Reports.Graphics.Image> CreateImageListEx(
            List<System.Drawing.Image> imageList, FileBuffer fileBuffer)
        {
            Dictionary<int, global::Infragistics.Documents.Reports.Graphics.Image> images =
                new Dictionary<int, global::Infragistics.Documents.Reports.Graphics.Image>(imageList.Count);
            for (int i = 0; i < imageList.Count; i++)
            {
                var img = new global::Infragistics.Documents.Reports.Graphics.Image(imageList[i]);
                img.Preferences.Compressor = ImageCompressors.Flate;
                if (fileBuffer != null) img.Attach(fileBuffer);

                images.Add(i, img);
            }

            return images;
        }

        #region CountPages

        /// <summary>
        /// Adds section 8's pages to TotalPages by streaming every КнПокСтр row and deserializing
        /// each on its own, then rewinds inputStream so that ProcSection8 can read it from the
        /// start.
        /// </summary>
        public bool CountPagesSection8(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    
                    // The root attribute names the row element, so XmlSerializer accepts a subtree
                    // that starts at КнПокСтр rather than at the document root.
                    var rootSale = new System.Xml.Serialization.XmlRootAttribute
                    {
                        ElementName = "КнПокСтр",
                        IsNullable = true
                    };
                    XmlSerializer oSer = new XmlSerializer(typeof (ФайлДокументКнигаПокупКнПокСтр),rootSale);
                    // ReadSubtree limits the serializer to the current row, and ReadToFollowing
                    // then finds the next row, so rows are read one at a time without loading the
                    // whole file.
                    while (reader.ReadToFollowing("КнПокСтр"))
                    {
                        if (terminate) { return false; }
                        // Every row counts 2 pages before its lists are looked at; a row with none
                        // of the lists counts exactly 2.
                        _params.TotalPages += 2;

                        var sale = (ФайлДокументКнигаПокупКнПокСтр) oSer.Deserialize(reader.ReadSubtree());
                        var s = 0;

                        var st = 0;

                        if (sale != null)
                        {
                            var s1 = 0;
                            if (sale.ДокПдтвУпл != null)
                                s1 = sale.ДокПдтвУпл.Count();

                            var s2 = 0;
                            if (sale.ДатаУчТов != null)
                                s2 = sale.ДатаУчТов.Count();

                            // Only entries beyond the first add a page, and of ДокПдтвУпл and
                            // ДатаУчТов only the longer list counts. Example: 3 ДокПдтвУпл, 1
                            // ДатаУчТов and 2 СвПрод give s = 2 and st = 1, so the row counts 2 +
                            // 2 + 1 = 5 pages.
                            s = s1 >= s2 ? s1 : s2;
                            if (s>0) s--;

                            if (sale.СвПрод != null)
                                st += sale.СвПрод.Count();
                            if (st > 0) st--;
                        }

                        _params.TotalPages += s + st;    
                    }
                }

                // XmlReader.Create on a Stream leaves the stream open when the reader is disposed,
                // so this rewind lets the same stream be read again; the stream must be seekable.
                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 8: ", ex));
            }
        }

        /// <summary>
        /// Counts КнПокДЛСтр rows exactly as CountPagesSection8 counts КнПокСтр rows: 2 pages per
        /// row, plus extra ДокПдтвУпл or ДатаУчТов entries from whichever list is longer, plus
        /// extra СвПрод entries.
        /// </summary>
        public bool CountPagesSection81(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    var rootSale = new System.Xml.Serialization.XmlRootAttribute
                    {
                        ElementName = "КнПокДЛСтр",
                        IsNullable = true
                    };
                    XmlSerializer oSer = new XmlSerializer(typeof (ФайлДокументКнигаПокупДЛКнПокДЛСтр), rootSale);

                    while (reader.ReadToFollowing("КнПокДЛСтр"))
                    {
                        if (terminate) { return false; }
                        _params.TotalPages += 2;

                        var sale = (ФайлДокументКнигаПокупДЛКнПокДЛСтр) oSer.Deserialize(reader.ReadSubtree());
                        var s = 0;
                        var st = 0;

                        if (sale != null)
                        {
                            var s1 = 0;
                            if (sale.ДокПдтвУпл != null)
                                s1 = sale.ДокПдтвУпл.Count();

                            var s2 = 0;
                            if (sale.ДатаУчТов != null)
                                s2 = sale.ДатаУчТов.Count();

                            s = s1 >= s2 ? s1 : s2;
                            if (s > 0) s--;

                            if (sale.СвПрод != null)
                                st += sale.СвПрод.Count();
                            if (st > 0) st--;
                        }

                        _params.TotalPages += s + st;
                    }
                }

                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 8.1: ", ex));
            }
        }

        /// <summary>
        /// Counts 2 pages per КнПродСтр row, plus one for each СвПокуп entry beyond the first and
        /// one for each ДокПдтвОпл entry beyond the first, then one more page for the section as a
        /// whole.
        /// </summary>
        public bool CountPagesSection9(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    var rootSale = new System.Xml.Serialization.XmlRootAttribute
                    {
                        ElementName = "КнПродСтр",
                        IsNullable = true
                    };
                    XmlSerializer oSer = new XmlSerializer(typeof (ФайлДокументКнигаПродКнПродСтр), rootSale);

                    while (reader.ReadToFollowing("КнПродСтр"))
                    {
                        if (terminate) { return false; }
                        _params.TotalPages += 2;

                        var sale = (ФайлДокументКнигаПродКнПродСтр) oSer.Deserialize(reader.ReadSubtree());
                        var np = 0;
                        var pd = 0;

                        if (sale != null)
                        {
                            if (sale.СвПокуп != null)
                                np += sale.СвПокуп.Count();
                            // A row with 3 СвПокуп and 2 ДокПдтвОпл adds 2 + 2 + 1 = 5 pages.
                            if (np > 0) np--;

                            if (sale.ДокПдтвОпл != null)
                                pd += sale.ДокПдтвОпл.Count();
                            if (pd > 0) pd--;
                        }

                        _params.TotalPages += np + pd;
                    }
                }

                // This page is added once per call even when there are no rows, so an empty
                // section 9 still counts 1 page.
                _params.TotalPages += 1;

                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 9: ", ex));
            }
        }

        /// <summary>
        /// Works like CountPagesSection9, but each КнПродДЛСтр row starts at 3 pages instead of 2;
        /// extra СвПокуп and ДокПдтвОпл entries and the single closing page are counted the same
        /// way.
        /// </summary>
        public bool CountPagesSection91(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    var rootSale = new System.Xml.Serialization.XmlRootAttribute
                    {
                        ElementName = "КнПродДЛСтр",
                        IsNullable = true
                    };
                    XmlSerializer oSer = new XmlSerializer(typeof (ФайлДокументКнигаПродДЛКнПродДЛСтр), rootSale);

                    while (reader.ReadToFollowing("КнПродДЛСтр"))
                    {
                        if (terminate) { return false; }
                        _params.TotalPages += 3;

                        var sale = (ФайлДокументКнигаПродДЛКнПродДЛСтр) oSer.Deserialize(reader.ReadSubtree());
                        var np = 0;
                        var pd = 0;

                        if (sale != null)
                        {
                            if (sale.СвПокуп != null)
                                np += sale.СвПокуп.Count();
                            if (np > 0) np--;

                            if (sale.ДокПдтвОпл != null)
                                pd += sale.ДокПдтвОпл.Count();
                            if (pd > 0) pd--;
                        }

                        _params.TotalPages += np + pd;
                    }
                }

                // Two rows with one СвПокуп and one ДокПдтвОпл each give 3 + 3 + 1 = 7 pages.
                _params.TotalPages += 1;

                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 9.1: ", ex));
            }
        }

        /// <summary>
        /// Counts without deserializing: one page per ЖУчВыстСчФСтр row, plus one page for the
        /// first СвПосрДеят found inside the row and one for each СвПосрДеят sibling after it.
        /// </summary>
        public bool CountPagesSection10(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    while (reader.ReadToFollowing("ЖУчВыстСчФСтр"))
                    {
                        if (terminate) { return false; }
                        _params.TotalPages += 1;

                        // ReadToDescendant only searches inside the current row. If it finds
                        // nothing, the reader stops at the row's end and the outer loop moves on.
                        // A row with three sibling СвПосрДеят elements counts 1 + 1 + 2 = 4 pages.
                        if (reader.ReadToDescendant("СвПосрДеят"))
                        {
                            _params.TotalPages += 1;

                            while (reader.ReadToNextSibling("СвПосрДеят"))
                            {
                                _params.TotalPages += 1;
                            }
                        }
                    }
                }

                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 10: ", ex));
            }
        }

        /// <summary>
        /// Counts a flat 2 pages per ЖУчПолучСчФСтр row, whatever the row contains.
        /// </summary>
        public bool CountPagesSection11(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    while (reader.ReadToFollowing("ЖУчПолучСчФСтр"))
                    {
                        if (terminate) { return false; }
                        _params.TotalPages += 2;
                    }
                }

                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 11: ", ex));
            }
        }

        /// <summary>
        /// Counts one page per ВыстСчФ_173.5 element; a dot is allowed in XML element names, so
        /// ReadToFollowing matches the name as written.
        /// </summary>
        public bool CountPagesSection12(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(inputStream))
                {
                    while (reader.ReadToFollowing("ВыстСчФ_173.5"))
                    {
                        if (terminate) { return false; }
                        _params.TotalPages += 1;
                    }
                }

                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 12: ", ex));
            }
        }

        #endregion

        #region Finish

        /// <summary>
        /// Publishes the pages drawn since the last publish as the final file. With a limit of 50
        /// and 120 pages, files 1 and 2 come from CheckNewReport and this call writes file 3 with
        /// 20 pages. With exactly 100 pages, _pageBatch is 0 here and nothing more is written.
        /// </summary>
        public bool Finish()
        {
            try
            {
                if (_pageBatch != 0)
                {
                    // The file number and stream request follow the same steps as CheckNewReport,
                    // including the exception when the stream is null.
                    _updateProgressFiles(++_fileNumber, _params.TotalPdfFiles);
                    using (var outputStream = _nextOutputStream(_params.PageNumber, _params.PdfLimitPages, _fileNumber, _params.TotalPdfFiles))
                    {
                        if (outputStream == null)
                        {
                            throw new Exception("Не достаточно места на диске для сохранения документа.");
                        }
                        _report.Publish(outputStream, Infragistics.Documents.Reports.Report.FileFormat.PDF);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("При завершении работы произошла ошибка: ", ex));
            }

            return true;
        }

        #endregion

        #region Sectins

        #region Section 8

        /// <summary>
        /// Draws section 8 by streaming КнПокСтр rows and passing each row to a Section8 object
        /// twice: through ProcSection with the first-row flag, then through ProcSection2 with the
        /// last-row flag. One row is read ahead so that the last row is known before it is drawn.
        /// </summary>
        public bool ProcSection8(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (var reader = XmlReader.Create(inputStream))
                {
                    System.Xml.Serialization.XmlRootAttribute rootSale = new System.Xml.Serialization.XmlRootAttribute();
                    rootSale.ElementName = "КнПокСтр";
                    rootSale.IsNullable = true;
                    XmlSerializer ser = new XmlSerializer(typeof (ФайлДокументКнигаПокупКнПокСтр), rootSale);

                    // The reader only moves forward, so the Документ attributes and then the
                    // КнигаПокуп total must be taken before the first row; they are passed
                    // unchanged with every row.
                    reader.ReadToFollowing("Документ");
                    string pr8 = reader.GetAttribute("ПризнСвед8");
                    string nk = reader.GetAttribute("НомКорр");

                    reader.ReadToFollowing("КнигаПокуп");
                    string nds = reader.GetAttribute("СумНДСВсКПк");
                    Section.Section8 section = new Section.Section8(_params, PageComplete);

                    var iFirst = true;
                    ФайлДокументКнигаПокупКнПокСтр oItem = null;
                    ФайлДокументКнигаПокупКнПокСтр oItemNext = null;
                    var bIsLast = false;

                    // With no rows the method returns true without drawing anything, so section 8
                    // adds no pages.
                    if (!reader.ReadToFollowing("КнПокСтр"))
                    {
                        return true;
                    }
                    oItem = (ФайлДокументКнигаПокупКнПокСтр)ser.Deserialize(reader.ReadSubtree());

                    // The second row is read ahead here; if there is none, the only row is both
                    // the first and the last.
                    if (reader.ReadToFollowing("КнПокСтр"))
                    {
                        oItemNext =
                            (ФайлДокументКнигаПокупКнПокСтр) ser.Deserialize(reader.ReadSubtree());
                    }
                    else
                    {
                        bIsLast = true;
                    }

                    // Trace for rows A and B: A is drawn with iFirst true and bIsLast false, then
                    // B becomes current. No third row is found, so bIsLast is set, and B is drawn
                    // with iFirst false and bIsLast true before the loop ends.
                    while (true)
                    {
                        if (terminate) { return false; }
                        section.ProcSection(_nds1, _section, oItem, pr8, nk, nds, iFirst);
                        section.ProcSection2(_nds1, _section, oItem, pr8, nk, nds, bIsLast);
                        iFirst = false;
                        if (bIsLast)
                        {
                            break;
                        }
                        else
                        {
                            oItem = oItemNext;
                            if (reader.ReadToFollowing("КнПокСтр"))
                            {
                                oItemNext =
                                    (ФайлДокументКнигаПокупКнПокСтр) ser.Deserialize(reader.ReadSubtree());
                            }
                            else
                            {
                                bIsLast = true;
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8: ", ex));
            }
        }

        #endregion

        #region Section 8_1

        /// <summary>
        /// Uses the same look-ahead loop as ProcSection8 for КнПокДЛСтр rows. The КнигаПокупДЛ
        /// totals СумНДСИтКПк and СумНДСИтП1Р8 are passed to both calls for every row.
        /// </summary>
        public bool ProcSection81(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (var reader = XmlReader.Create(inputStream))
                {
                    System.Xml.Serialization.XmlRootAttribute rootSale = new System.Xml.Serialization.XmlRootAttribute();
                    rootSale.ElementName = "КнПокДЛСтр";
                    rootSale.IsNullable = true;
                    XmlSerializer ser = new XmlSerializer(typeof (ФайлДокументКнигаПокупДЛКнПокДЛСтр), rootSale);

                    // Attributes are read in document order, Документ before КнигаПокупДЛ, because
                    // the reader cannot go back.
                    reader.ReadToFollowing("Документ");
                    string pr81 = reader.GetAttribute("ПризнСвед81");
                    string nk = reader.GetAttribute("НомКорр");

                    reader.ReadToFollowing("КнигаПокупДЛ");
                    string nds = reader.GetAttribute("СумНДСИтКПк");
                    string nds81 = reader.GetAttribute("СумНДСИтП1Р8");
                    Section.Section81 section = new Section.Section81(_params, PageComplete);

                    var iFirst = true;
                    ФайлДокументКнигаПокупДЛКнПокДЛСтр oItem = null;
                    ФайлДокументКнигаПокупДЛКнПокДЛСтр oItemNext = null;
                    var bIsLast = false;


                    // As in section 8, a stream without rows ends the method at once and draws
                    // nothing.
                    if (!reader.ReadToFollowing("КнПокДЛСтр"))
                    {
                        return true;
                    }
                    oItem = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)ser.Deserialize(reader.ReadSubtree());

                    if (reader.ReadToFollowing("КнПокДЛСтр"))
                    {
                        oItemNext = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)ser.Deserialize(reader.ReadSubtree());
                    }
                    else
                    {
                        bIsLast = true;
                    }

                    while (true)
                    {
                        if (terminate) { return false; }
                        section.ProcSection(_nds1, _section, oItem, pr81, nk, nds, nds81, iFirst);
                        section.ProcSection2(_nds1, _section, oItem, pr81, nk, nds, nds81, bIsLast);
                        iFirst = false;
                        if (bIsLast)
                        {
                            break;
                        }
                        else
                        {
                            oItem = oItemNext;
                            if (reader.ReadToFollowing("КнПокДЛСтр"))
                            {
                                oItemNext = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)ser.Deserialize(reader.ReadSubtree());
                            }
                            else
                            {
                                bIsLast = true;
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8.1: ", ex));
            }
        }

        #endregion

        #region Section 9
        
        /// <summary>
        /// Draws section 9 without look-ahead: each КнПродСтр row goes through ProcSection and
        /// ProcSection2, and ProcSection3 runs once after the loop.
        /// </summary>
        public bool ProcSection9(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (var reader = XmlReader.Create(inputStream))
                {
                    System.Xml.Serialization.XmlRootAttribute rootSale = new System.Xml.Serialization.XmlRootAttribute();
                    rootSale.ElementName = "КнПродСтр";
                    rootSale.IsNullable = true;
                    XmlSerializer ser = new XmlSerializer(typeof (ФайлДокументКнигаПродКнПродСтр), rootSale);

                    // Two Документ attributes, then six КнигаПрод attributes, are read before the
                    // rows and passed unchanged to every call.
                    reader.ReadToFollowing("Документ");
                    string pr9 = reader.GetAttribute("ПризнСвед9");
                    string nk = reader.GetAttribute("НомКорр");

                    reader.ReadToFollowing("КнигаПрод");
                    string sumNDS0 = reader.GetAttribute("СтПродБезНДС0");
                    string sumNDS0_9 = reader.GetAttribute("СтПродОсвВсКПр");
                    string sumNDS10 = reader.GetAttribute("СумНДСВсКПр10");
                    string sumNDS18 = reader.GetAttribute("СумНДСВсКПр18");
                    string stProdBe10 = reader.GetAttribute("СтПродБезНДС10");
                    string stProdBe18 = reader.GetAttribute("СтПродБезНДС18");

                    Section.Section9 section = new Section.Section9(_params, PageComplete);
                    ФайлДокументКнигаПродКнПродСтр item = null;

                    var ifirst = true;

                    // ifirst is true only for the first row drawn.
                    while (reader.ReadToFollowing("КнПродСтр"))
                    {
                        if (terminate) { return false; }
                        item = (ФайлДокументКнигаПродКнПродСтр) ser.Deserialize(reader.ReadSubtree());

                        section.ProcSection(_nds1, _section, item, pr9, nk,
                            sumNDS0, sumNDS0_9, sumNDS10, sumNDS18, stProdBe10, stProdBe18,
                            ifirst);
                        section.ProcSection2(_nds1, _section, item, pr9, nk,
                            sumNDS0, sumNDS0_9, sumNDS10, sumNDS18, stProdBe10, stProdBe18
                            );
                        ifirst = false;
                    }

                    // item holds the last row drawn, or null when the section had no rows;
                    // ProcSection3 is called either way.
                    section.ProcSection3(_nds1, _section, item, pr9, nk,
                            sumNDS0, sumNDS0_9, sumNDS10, sumNDS18, stProdBe10, stProdBe18
                            );
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9: ", ex));
            }
        }

        #endregion

        #region Section 9_1

        /// <summary>
        /// Works like ProcSection9 for КнПродДЛСтр rows, but each row goes through three calls and
        /// ProcSection4 runs once after the loop. Twelve КнигаПродДЛ attributes are passed
        /// unchanged to every call.
        /// </summary>
        public bool ProcSection91(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (var reader = XmlReader.Create(inputStream))
                {
                    System.Xml.Serialization.XmlRootAttribute rootSale = new System.Xml.Serialization.XmlRootAttribute();
                    rootSale.ElementName = "КнПродДЛСтр";
                    rootSale.IsNullable = true;
                    XmlSerializer ser = new XmlSerializer(typeof (ФайлДокументКнигаПродДЛКнПродДЛСтр), rootSale);

                    reader.ReadToFollowing("Документ");
                    string pr9 = reader.GetAttribute("ПризнСвед91");
                    string nk = reader.GetAttribute("НомКорр");

                    // All twelve attributes must be taken while the reader is on КнигаПродДЛ,
                    // since the rows come after it.
                    reader.ReadToFollowing("КнигаПродДЛ");

                    string sumNDS0 = reader.GetAttribute("СумНДСИтКПр10");
                    string sumNDS0_9 = reader.GetAttribute("ИтСтПродКПр0");
                    string sumNDS10 = reader.GetAttribute("СумНДСИтКПр18");
                    string sumNDS18 = reader.GetAttribute("СтПродОсвП1Р9Вс");
                    string stProdBe10 = reader.GetAttribute("СумНДСВсП1Р9_10");
                    string stProdBe18 = reader.GetAttribute("СтПродВсП1Р9_0");
                    string sumNDS9_8 = reader.GetAttribute("СумНДСВсП1Р9_18");
                    string sumS00_9 = reader.GetAttribute("ИтСтПродКПр10");
                    string sumS10_9 = reader.GetAttribute("ИтСтПродОсвКПр");
                    string sumS18_9 = reader.GetAttribute("ИтСтПродКПр18");
                    string sumS10 = reader.GetAttribute("СтПродВсП1Р9_10");
                    string sumS18 = reader.GetAttribute("СтПродВсП1Р9_18");

                    var section = new Section.Section91(_params, PageComplete);
                    ФайлДокументКнигаПродДЛКнПродДЛСтр item = null;
                    var ifirst = true;

                    while (reader.ReadToFollowing("КнПродДЛСтр"))
                    {
                        if (terminate) { return false; }
                        item = (ФайлДокументКнигаПродДЛКнПродДЛСтр) ser.Deserialize(reader.ReadSubtree());

                        section.ProcSection(_nds1, _section, item, pr9, nk,
                            sumNDS0, sumNDS0_9, sumNDS10, sumNDS18, stProdBe10, stProdBe18, sumNDS9_8,
                            sumS00_9, sumS10_9, sumS18_9, sumS10, sumS18,
                            ifirst);
                        section.ProcSection2(_nds1, _section, item, pr9, nk,
                            sumNDS0, sumNDS0_9, sumNDS10, sumNDS18, stProdBe10, stProdBe18, sumNDS9_8,
                            sumS00_9, sumS10_9, sumS18_9, sumS10, sumS18
                            );
                        section.ProcSection3(_nds1, _section, item, pr9, nk,
                            sumNDS0, sumNDS0_9, sumNDS10, sumNDS18, stProdBe10, stProdBe18, sumNDS9_8,
                            sumS00_9, sumS10_9, sumS18_9, sumS10, sumS18
                            );
                        ifirst = false;
                    }

                    // As in ProcSection9, item is the last row drawn, or null when there were
                    // none.
                    section.ProcSection4(_nds1, _section, item, pr9, nk,
                        sumNDS0, sumNDS0_9, sumNDS10, sumNDS18, stProdBe10, stProdBe18, sumNDS9_8,
                        sumS00_9, sumS10_9, sumS18_9, sumS10, sumS18
                        );
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1: ", ex));
            }
        }

        #endregion

        #region Section 10

        /// <summary>
        /// Draws section 10: each ЖУчВыстСчФСтр row is deserialized on its own, passed to
        /// ProcSection with the first-row flag, and then to ProcSection2.
        /// </summary>
        public bool ProcSection10(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (var reader = XmlReader.Create(inputStream))
                {
                    System.Xml.Serialization.XmlRootAttribute rootSale = new System.Xml.Serialization.XmlRootAttribute();
                    rootSale.ElementName = "ЖУчВыстСчФСтр";
                    rootSale.IsNullable = true;
                    XmlSerializer ser = new XmlSerializer(typeof (ФайлДокументЖУчВыстСчФСтр), rootSale);

                    // Only the Документ attributes are read; no book-level totals are taken for
                    // this section.
                    reader.ReadToFollowing("Документ");
                    string prDoc = reader.GetAttribute("ПризнСвед10");
                    string nomKor = reader.GetAttribute("НомКорр");

                    var section = new Section.Section10(_params, PageComplete);
                    var ifirst = true;

                    while (reader.ReadToFollowing("ЖУчВыстСчФСтр"))
                    {
                        if (terminate) { return false; }
                        var item = (ФайлДокументЖУчВыстСчФСтр) ser.Deserialize(reader.ReadSubtree());
                        section.ProcSection(_nds1, _section, item, prDoc, nomKor, ifirst);
                        section.ProcSection2(_nds1, _section, item);
                        ifirst = false;
                    }

                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10: ", ex));
            }
        }

        #endregion

        #region Section 11

        /// <summary>
        /// Uses the same per-row pattern as ProcSection10, for ЖУчПолучСчФСтр rows.
        /// </summary>
        public bool ProcSection11(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (var reader = XmlReader.Create(inputStream))
                {
                    System.Xml.Serialization.XmlRootAttribute rootSale = new System.Xml.Serialization.XmlRootAttribute();
                    rootSale.ElementName = "ЖУчПолучСчФСтр";
                    rootSale.IsNullable = true;
                    XmlSerializer ser = new XmlSerializer(typeof (ФайлДокументЖУчПолучСчФСтр), rootSale);

                    reader.ReadToFollowing("Документ");
                    string prDoc = reader.GetAttribute("ПризнСвед11");
                    string nomKor = reader.GetAttribute("НомКорр");

                    var section = new Section.Section11(_params, PageComplete);
                    var ifirst = true;

                    // With no rows the loop body never runs and the section draws nothing.
                    while (reader.ReadToFollowing("ЖУчПолучСчФСтр"))
                    {
                        if (terminate) { return false; }
                        var item = (ФайлДокументЖУчПолучСчФСтр)ser.Deserialize(reader.ReadSubtree());

                        section.ProcSection(_nds1, _section, item, prDoc, nomKor, ifirst);
                        section.ProcSection2(_nds1, _section, item);
                        ifirst = false;
                    }

                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11: ", ex));
            }
        }

        #endregion

        #region Section 12 

        /// <summary>
        /// Draws section 12 with a single ProcSection call per ВыстСчФ_173.5 element and no second
        /// call per row.
        /// </summary>
        public bool ProcSection12(Stream inputStream, ref bool terminate)
        {
            try
            {
                using (var reader = XmlReader.Create(inputStream))
                {
                    System.Xml.Serialization.XmlRootAttribute rootSale = new System.Xml.Serialization.XmlRootAttribute();
                    rootSale.ElementName = "ВыстСчФ_173.5";
                    rootSale.IsNullable = true;
                    // The type name has no dot while the element name does, so the root attribute
                    // is what ties the serializer to ВыстСчФ_173.5.
                    XmlSerializer ser = new XmlSerializer(typeof (ФайлДокументВыстСчФ_1735), rootSale);

                    reader.ReadToFollowing("Документ");
                    string prDoc = reader.GetAttribute("ПризнСвед12");
                    string nomKor = reader.GetAttribute("НомКорр");

                    var section = new Section.Section12(_params, PageComplete);
                    var ifirst = true;

                    while (reader.ReadToFollowing("ВыстСчФ_173.5"))
                    {
                        if (terminate) { return false; }
                        var item = (ФайлДокументВыстСчФ_1735)ser.Deserialize(reader.ReadSubtree());

                        section.ProcSection(_nds1, _section, item, prDoc, nomKor, ifirst);
                        ifirst = false;
                    }
                    
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 12: ", ex));
            }
        }

        #endregion

        #endregion

    }
}
