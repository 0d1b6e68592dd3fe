using System;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Globalization;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using TextAlignment = Infragistics.Documents.Reports.Report.TextAlignment;

using NDS_1;
using NDS_10;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Раздел Сведения из журнала учета выставленных счетов-фактур
    /// в отношении операций, осуществляемых в интересах другого лица на основе
    /// договоров комиссии, агентских договоров или на основе договоров транспортной экспедиции, отражаемых за истекший налоговый период
    /// </summary>
    public class Section10_504 : SectionBase
    {
        #region Constructor

        /// <summary>
        /// The stream, shared parameters, progress callback and optional section all go straight to
        /// SectionBase; this class adds no state of its own.
        /// </summary>
        public Section10_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {

        }
        #endregion


        #region Переопределенные методы

        /// <summary>
        /// Подсчет страниц, которые будут в разделе 10
        /// </summary>
        /// <param name="nds">Модель данных</param>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            // The count must match what MakePdf later draws, since the shared total is built from
            // it before any page exists.
            try
            {
                // Records whether at least one entry was seen, so that an empty section still has
                // its single blank page counted.
                var isHasData = false;
                using (var xr = XmlReader.Create(inputStream))
                {
                    // ReadToFollowing scans forward through the rest of the document in order, so
                    // each journal entry is found once, however deeply it is nested.
                    while (xr.ReadToFollowing("ЖУчВыстСчФСтр"))
                    {
                        isHasData = true;
                        // One main page per entry, matching the single ProcSection call that
                        // MakePdf makes for it.
                        Params.TotalPages++;
                        // ReadToDescendant looks only inside the current entry for the first
                        // СвПосрДеят, and ReadToNextSibling then finds the rest at the same level.
                        // An entry with three such records adds 1 + 3 = 4 pages. An entry with
                        // none adds its main page and the one default continuation page.
                        if (xr.ReadToDescendant("СвПосрДеят"))
                        {
                            Params.TotalPages++;
                            while (xr.ReadToNextSibling("СвПосрДеят"))
                            {
                                Params.TotalPages++;
                            }
                        }
                        else
                        {
                            Params.TotalPages++;
                        }
                    }
                }
                // Mirrors MakePdf, which draws one main page from a null entry when no entry was
                // found.
                if (!isHasData)
                {
                    Params.TotalPages++;
                }
                
                // Rewinds the stream so that MakePdf can read it again from the beginning. Without
                // this its reader would start at the end and find no entries at all.
                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception whose message Helper.ProcException
                // builds from this prefix and the original exception.
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 10: ", e));
            }
        }

        /// <summary>
        /// Создание страниц PDF для раздела 10
        /// </summary>
        /// <param name="nds">Модель данных</param>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            // Relies on CountPages having rewound the stream. Otherwise this reader would start
            // wherever the last read stopped.
            try
            {
                // Returns false before reading anything when terminate is already set. The same
                // check is repeated around each entry's pages below.
                if (terminate) return false;
                using (var xr = XmlReader.Create(inputStream))
                {
                    // Overriding the root name lets the serializer treat each ЖУчВыстСчФСтр
                    // subtree as a whole document of type ФайлДокументЖУчВыстСчФСтр.
                    var xRoot = new XmlRootAttribute
                    {
                        ElementName = "ЖУчВыстСчФСтр",
                        IsNullable = true
                    };
                    // Built once, outside the loop, and reused for every entry.
                    var xSerializerStr = Helper.GetSerializer(typeof(ФайлДокументЖУчВыстСчФСтр), xRoot);
                    // Must run before the entry loop. The reader only moves forward, and the
                    // entries come after the start of the Документ element, so its attributes
                    // can't be read once the loop has begun.
                    xr.ReadToFollowing("Документ");
                    var признСвед10 = xr.GetAttribute("ПризнСвед10");
                    var номКорр = xr.GetAttribute("НомКорр");
                    // True only for the first entry's main page; it is cleared once that entry's
                    // pages are drawn.
                    var firstPage = true;
                    var isHasData = false;
                    while (xr.ReadToFollowing("ЖУчВыстСчФСтр"))
                    {
                        // Set as soon as one entry is found, so the empty-section fallback below
                        // is skipped.
                        isHasData = true;
                        if (terminate) return false;
                        // ReadSubtree limits the serializer to the current entry. When that
                        // subtree is finished, the outer reader is left on the entry's end tag, so
                        // the next ReadToFollowing finds the following entry.
                        var сведСтр = (ФайлДокументЖУчВыстСчФСтр)xSerializerStr.Deserialize(xr.ReadSubtree());
                        // The main page comes first and its continuation pages follow, so each
                        // entry's pages stay together in the output and in the page numbering.
                        ProcSection(nds, сведСтр, признСвед10, номКорр, firstPage);
                        if (terminate) return false;
                        // Checked again between the two so that a stop request ends the section
                        // after a main page.
                        ProcSection2(nds, сведСтр);
                        firstPage = false;
                    }
                    // With no entries, one main page is drawn from a null entry so that the
                    // section still appears. No continuation page is drawn in this case, which
                    // matches the single page CountPages counted.
                    if (!isHasData)
                    {
                        ProcSection(nds, null, признСвед10, номКорр, firstPage);
                    }

                }
                // Reached only when every entry has been drawn without terminate being set.
                return true;

            }
            catch (InvalidOperationException ioex)
            {
                // XmlSerializer.Deserialize throws InvalidOperationException when an entry can't
                // be read into the model. That exception and XmlException are both reported as
                // NdsException with the book 10 file number; any other failure goes to the generic
                // wrapper below.
                throw new NdsException(5, ioex.Message);
            }
            catch (XmlException xex)
            {
                throw new NdsException(5, xex.Message);
            }
            catch (Exception e)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10: ", e));
            }
        }

        #region обработка данных

        /// <summary>
        /// Обработчик страницы сведений из журнала учета выставленных счетов-фактур, страница 1
        /// </summary>
        /// <param name="nds">Ндс</param>
        /// <param name="page">Строка журнала учета выставленных счетов-фактур</param>
        /// <param name="признСвед10">Признак сведений из журнала учета выставленных счетов-фактур</param>
        /// <param name="номКорр">Номер корректировки</param>
        /// <param name="firstPage">Это первая страница раздела</param>
        private bool ProcSection(Файл nds, ФайлДокументЖУчВыстСчФСтр page, string признСвед10, string номКорр, bool firstPage)
        {
            try
            {
                // Each call adds exactly one page to the current PdfSection and sizes it from the
                // shared parameters.
                ISectionPage pag = PdfSection.AddPage();
                pag.Height = Params.PageHeight;
                pag.Width = Params.PageWidth;
                IGraphics grp = pag.AddCanvas(0, 0);
                grp.Pen = Params.LinePen;

                // The form image keyed "page_21" heads the main page; continuation pages use
                // "page_22".
                AddImage(pag, Params.Images["page_21"], 60, 18, 88);

                AddText(pag, 209, 23, "ИНН", Params.NormalTextStyle);
                string inn = string.Empty, kpp = string.Empty;
                // The taxpayer's INN and KPP come from the parsed return, not from the entry. An
                // individual (ФЛ) has only an INN, so its KPP boxes stay empty, while a legal
                // entity (ЮЛ) fills both. A missing or other item leaves both empty.
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var fl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (fl != null)
                    {
                        inn = fl.ИННФЛ;
                    }
                    else
                    {
                        var ul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (ul != null)
                        {
                            inn = ul.ИННЮЛ;
                            kpp = ul.КПП;
                        }
                    }
                }
                // The fourth number is the cell count: 12 for INN here, 9 for KPP and 3 for the
                // page number.
                AddFormTable(ref pag, Params.TableParams, 245, 18, 12, inn);
                AddText(pag, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref pag, Params.TableParams, 245, 48, 9, kpp);
                AddText(pag, 420, 53, "Стр.", Params.NormalTextStyle);
                // The current page number is formatted with the invariant culture, so it always
                // comes out as plain digits in three cells.
                AddFormTable(ref pag, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                AddText(pag, 671, 101, "Индекс 0000100", Params.BoldTextStyle);

                AddText(pag, 0, 118,
                    new[]
                            {
                                "Раздел 10. Сведения из журнала учета выставленных счетов-фактур в отношении операций, осуществляемых в",
                                "интересах другого лица на основе договоров комиссии, агентских договоров или на основе договоров",
                                "транспортной экспедиции, отражаемых за истекший налоговый период"
                            },
                    Params.LessTitleTextStyle, TextAlignment.Center);

                // The superscript marker ties the section title to footnote 1 at the bottom of the
                // page.
                AddText(pag, 639, 149, "1", Params.BoldTextStyle6);

                AddText(pag, 129, 165, "Показатели", Params.ItalicTextStyle);
                AddText(pag, 159, 189, "1", Params.ItalicTextStyle);

                AddText(pag, 302, 165, "Код строки", Params.ItalicTextStyle);
                AddText(pag, 328, 189, "2", Params.ItalicTextStyle);

                AddText(pag, 509, 165, "Значения показателей", Params.ItalicTextStyle);
                AddText(pag, 564, 189, "3", Params.ItalicTextStyle);

                AddText(pag, 19, 203, new[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
                AddText(pag, 321, 211, "001", Params.NormalTextStyle);

                AddText(pag, 73, 217, "2", Params.LessTextStyle6);
                // Drawn on every main page. The extra argument is true for every page after the
                // first, the case that footnote 2 describes.
                AddFormTable(ref pag, Params.TableParams, 358, 201, 1, признСвед10, !firstPage);

                AddText(pag, 19, 259, new[] { "Порядковый номер" }, Params.NormalTextStyle);
                AddText(pag, 321, 259, "005", Params.NormalTextStyle);
                AddFormTable(ref pag, Params.TableParams, 358, 253, 12, Helper.GetPropValue<string>(page, "НомерПор"));

                // Dates are split on dots into day, month and year, so "dd.mm.yyyy" fills the 2-,
                // 2- and 4-cell boxes in turn. A missing date gives an empty array, and a value
                // with fewer parts leaves the later boxes empty rather than failing on the index.
                // Every date below follows the same pattern.
                var dataVyst = Helper.GetPropValue<string>(page, "ДатаВыст") == null
                                   ? new string[] { }
                                   : Helper.GetPropValue<string>(page, "ДатаВыст").Split('.');
                AddText(pag, 19, 304, "Дата выставления", Params.NormalTextStyle);
                AddText(pag, 321, 304, "010", Params.NormalTextStyle);
                AddFormTable(ref pag, Params.TableParams, 358, 298, 2, dataVyst.Any() ? dataVyst[0] : string.Empty);
                AddText(pag, 404, 302, ".", Params.TitleTextStyle);
                AddFormTable(ref pag, Params.TableParams, 415, 298, 2, dataVyst.Count() > 1 ? dataVyst[1] : string.Empty);
                AddText(pag, 461, 302, ".", Params.TitleTextStyle);
                AddFormTable(ref pag, Params.TableParams, 472, 298, 4, dataVyst.Count() > 2 ? dataVyst[2] : string.Empty);

                AddText(pag, 19, 350, new[] { "Код вида операции" }, Params.NormalTextStyle);
                AddText(pag, 321, 350, "020", Params.NormalTextStyle);
                // The operation codes are joined into the 20 cells, each followed by a space, so
                // "01" and "02" become "01 02 ", six characters. A null entry or a null code list
                // leaves the field empty.
                var кодВидОпер = string.Empty;
                if (page != null && page.КодВидОпер != null)
                {
                    for (int i = 0; i < page.КодВидОпер.Length; i++)
                    {
                        кодВидОпер += page.КодВидОпер[i] + " ";
                    }
                }
                AddFormTable(ref pag, Params.TableParams, 358, 343, 20, кодВидОпер);

                AddText(pag, 19, 395, new[] { "Номер счета-фактуры" }, Params.NormalTextStyle);
                AddText(pag, 321, 395, "030", Params.NormalTextStyle);
                // A missing number becomes an empty string, so the length checks below never see
                // null. The first 44 characters go into the 22-cell table beside the line and
                // anything after them into the 40-cell table underneath. A 50-character number
                // puts 44 above and 6 below.
                string номерСФ = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                AddFormTable(ref pag, Params.TableParams, 358, 389, 22, номерСФ.Length > 44 ? номерСФ.Substring(0, 44) : номерСФ, false, 1, 8);
                var номерCФStr2 = номерСФ.Length > 44 ? номерСФ.Substring(44) : string.Empty;
                AddFormTable(ref pag, Params.TableParams, 16, 423, 40, номерCФStr2, false, 6, 8);

                var dataCF = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');
                AddText(pag, 19, 584, "Дата счета-фактуры", Params.NormalTextStyle);
                AddText(pag, 321, 584, "040", Params.NormalTextStyle);
                AddFormTable(ref pag, Params.TableParams, 358, 578, 2, dataCF.Any() ? dataCF[0] : string.Empty);
                AddText(pag, 404, 582, ".", Params.TitleTextStyle);
                AddFormTable(ref pag, Params.TableParams, 415, 578, 2, dataCF.Count() > 1 ? dataCF[1] : string.Empty);
                AddText(pag, 461, 582, ".", Params.TitleTextStyle);
                AddFormTable(ref pag, Params.TableParams, 472, 578, 4, dataCF.Count() > 2 ? dataCF[2] : string.Empty);

                AddText(pag, 19, 630, new[] { "Номер исправления счета-фактуры" }, Params.NormalTextStyle);
                AddText(pag, 321, 630, "050", Params.NormalTextStyle);
                AddFormTable(ref pag, Params.TableParams, 358, 623, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"));

                var dataIspr = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null
                                   ? new string[] { }
                                   : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');
                AddText(pag, 19, 675, "Дата исправления счета-фактуры", Params.NormalTextStyle);
                AddText(pag, 321, 675, "060", Params.NormalTextStyle);
                AddFormTable(ref pag, Params.TableParams, 358, 669, 2, dataIspr.Any() ? dataIspr[0] : string.Empty);
                AddText(pag, 404, 673, ".", Params.TitleTextStyle);
                AddFormTable(ref pag, Params.TableParams, 415, 669, 2, dataIspr.Count() > 1 ? dataIspr[1] : string.Empty);
                AddText(pag, 461, 673, ".", Params.TitleTextStyle);
                AddFormTable(ref pag, Params.TableParams, 472, 669, 4, dataIspr.Count() > 2 ? dataIspr[2] : string.Empty);


                //"Номер корректировочного счета-фактуры"
                AddText(pag, 19, 720, new[] { "Номер корректировочного счета-фактуры" }, Params.NormalTextStyle);
                AddText(pag, 321, 720, "070", Params.NormalTextStyle);
                var номерКСФПрод = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                AddFormTable(ref pag, Params.TableParams, 358, 714, 22, номерКСФПрод.Length > 172 ? номерКСФПрод.Substring(0, 172) : номерКСФПрод, false, 1, 6);
                AddFormTable(ref pag, Params.TableParams, 16, 748, 40, номерКСФПрод.Length > 172 ? номерКСФПрод.Substring(172) : string.Empty, false, 2.5f, 6);

                var dataCKF = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');
                AddText(pag, 19, 834, "Дата корректировочного счета-фактуры", Params.NormalTextStyle);
                AddText(pag, 321, 834, "080", Params.NormalTextStyle);
                AddFormTable(ref pag, Params.TableParams, 358, 827, 2, dataCKF.Any() ? dataCKF[0] : string.Empty);
                AddText(pag, 404, 831, ".", Params.TitleTextStyle);
                AddFormTable(ref pag, Params.TableParams, 415, 827, 2, dataCKF.Count() > 1 ? dataCKF[1] : string.Empty);
                AddText(pag, 461, 831, ".", Params.TitleTextStyle);
                AddFormTable(ref pag, Params.TableParams, 472, 827, 4, dataCKF.Count() > 2 ? dataCKF[2] : string.Empty);

                AddText(pag, 19, 875, new[] { "Номер исправления корректировочного счета-", "фактуры" }, Params.NormalTextStyle);
                AddText(pag, 321, 881, "090", Params.NormalTextStyle);
                AddFormTable(ref pag, Params.TableParams, 358, 873, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"));

                var dataIsprKCF = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');
                AddText(pag, 19, 924, new[] { "Дата исправления корректировочного счета-", "фактуры" }, Params.NormalTextStyle);
                AddText(pag, 321, 931, "100", Params.NormalTextStyle);
                AddFormTable(ref pag, Params.TableParams, 358, 923, 2, dataIsprKCF.Any() ? dataIsprKCF[0] : string.Empty);
                AddText(pag, 404, 927, ".", Params.TitleTextStyle);
                AddFormTable(ref pag, Params.TableParams, 415, 923, 2, dataIsprKCF.Count() > 1 ? dataIsprKCF[1] : string.Empty);
                AddText(pag, 461, 927, ".", Params.TitleTextStyle);
                AddFormTable(ref pag, Params.TableParams, 472, 923, 4, dataIsprKCF.Count() > 2 ? dataIsprKCF[2] : string.Empty);

                AddText(pag, 19, 980, new[] { "ИНН / КПП покупателя" }, Params.NormalTextStyle);
                AddText(pag, 321, 979, "110", Params.NormalTextStyle);

                // The buyer is either an individual entrepreneur (СвУчСдТипСведИП) with only an
                // INN, or a legal entity (СвУчСдТипСведЮЛ) with both INN and KPP. A null entry, a
                // null buyer or any other item type leaves both empty.
                var innПокуп = string.Empty;
                var kppПокуп = string.Empty;
                if (page != null && page.СвПокуп != null)
                {
                    var fl = page.СвПокуп.Item as СвУчСдТипСведИП;
                    if (fl != null)
                    {
                        innПокуп = fl.ИННФЛ;
                    }
                    else
                    {
                        var ul = page.СвПокуп.Item as СвУчСдТипСведЮЛ;
                        if (ul != null)
                        {
                            innПокуп = ul.ИННЮЛ;
                            kppПокуп = ul.КПП;
                        }
                    }
                }

                // The last argument is true when the value is empty, so the INN and KPP boxes each
                // learn separately whether they have content. For an entrepreneur buyer only the
                // KPP call gets true.
                AddFormTable(ref pag, Params.TableParams, 358, 972, 12, innПокуп, string.IsNullOrEmpty(innПокуп));
                AddText(pag, 591, 973, "/", Params.BigTextStyle16);
                AddFormTable(ref pag, Params.TableParams, 604, 972, 9, kppПокуп, string.IsNullOrEmpty(kppПокуп));

                AddText(pag, 58, 1008, "1", Params.LessTextStyle6);
                AddText(pag, 65, 1010, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);

                AddText(pag, 58, 1022, "2", Params.LessTextStyle6);
                AddText(pag, 65, 1024, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);




                // The callback receives the section after every page, and whatever it returns
                // becomes PdfSection, so all later pages are added to that section.
                PdfSection = Progress(PdfSection, 0);

                return true;
            }
            catch (Exception e)
            {
                // The prefix tells a reader of the message that the failure happened on a main
                // page rather than a continuation page.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10 страницы 1: ", e));
            }
        }

        /// <summary>
        /// Обработчик страницы сведений из журнала учета выставленных счетов-фактур, страница 2
        /// </summary>
        private bool ProcSection2(Файл nds, ФайлДокументЖУчВыстСчФСтр page)
        {
            try
            {
                // Defaults to one, so an entry without СвПосрДеят records still gets one
                // continuation page. With records there is one page per record, in document order.
                var count = 1;
                if (page != null && page.СвПосрДеят != null)
                {
                    count = page.СвПосрДеят.Count();
                }
                for (int j = 0; j < count; j++)
                {
                    // The j-th record, or null when the entry or its record list is missing. Null
                    // only happens on the single default pass, and the page is then drawn without
                    // record values.
                    var сведПосрДеят = page == null || page.СвПосрДеят == null ? null : (page.СвПосрДеят.Count() > j ? page.СвПосрДеят[j] : null);
                    ISectionPage pag = PdfSection.AddPage();
                    pag.Height = Params.PageHeight;
                    pag.Width = Params.PageWidth;
                    IGraphics grp = pag.AddCanvas(0, 0);
                    grp.Pen = Params.LinePen;

                    // Same layout base as the main page but with the continuation image; the
                    // header block below repeats the main page's header.
                    AddImage(pag, Params.Images["page_22"], 60, 18, 88);

                    AddText(pag, 209, 23, "ИНН", Params.NormalTextStyle);
                    string inn = string.Empty, kpp = string.Empty;
                    // The taxpayer's INN and KPP are read again for each continuation page exactly
                    // as on the main page, so both kinds of page show the same values.
                    if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        var fl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (fl != null)
                        {
                            inn = fl.ИННФЛ;
                        }
                        else
                        {
                            var ul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (ul != null)
                            {
                                inn = ul.ИННЮЛ;
                                kpp = ul.КПП;
                            }
                        }
                    }
                    AddFormTable(ref pag, Params.TableParams, 245, 18, 12, inn);
                    AddText(pag, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref pag, Params.TableParams, 245, 48, 9, kpp);
                    AddText(pag, 420, 53, "Стр.", Params.NormalTextStyle);
                    // PageNumber is read from the shared parameters for each page, so continuation
                    // pages carry their own numbers in the same three cells.
                    AddFormTable(ref pag, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                    AddText(pag, 539, 111, "Продолжение раздела 10 декларации", Params.NormalTextStyle10);

                    AddText(pag, 0, 137,
                        new[] { "Сведения о посреднической деятельности, указываемые комиссионером (агентом),", "экспедитором, застройщиком" },
                        Params.NormalTextStyle10, TextAlignment.Center);

                    // Marker for footnote 1 at the bottom of this page, which concerns how many
                    // sheets one sequence number may use.
                    AddText(pag, 491, 153, "1", Params.BoldTextStyle6);

                    AddText(pag, 129, 179, "Показатели", Params.ItalicTextStyle);
                    AddText(pag, 159, 199, "1", Params.ItalicTextStyle);

                    AddText(pag, 302, 179, "Код строки", Params.ItalicTextStyle);
                    AddText(pag, 328, 199, "2", Params.ItalicTextStyle);

                    AddText(pag, 509, 179, "Значения показателей", Params.ItalicTextStyle);
                    AddText(pag, 564, 199, "3", Params.ItalicTextStyle);

                    AddText(pag, 19, 227, new[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);
                    AddText(pag, 322, 226, "120", Params.NormalTextStyle);

                    var innПрод = string.Empty;
                    var kppПрод = string.Empty;
                    // The seller is resolved by the same entrepreneur-or-legal-entity rule as the
                    // buyer on the main page, so an entrepreneur seller leaves the KPP boxes
                    // empty.
                    if (сведПосрДеят != null && сведПосрДеят.СвПрод != null)
                    {
                        var fl = сведПосрДеят.СвПрод.Item as СвУчСдТипСведИП;
                        if (fl != null)
                        {
                            innПрод = fl.ИННФЛ;
                        }
                        else
                        {
                            var ul = сведПосрДеят.СвПрод.Item as СвУчСдТипСведЮЛ;
                            if (ul != null)
                            {
                                innПрод = ul.ИННЮЛ;
                                kppПрод = ul.КПП;
                            }
                        }
                    }

                    AddFormTable(ref pag, Params.TableParams, 358, 220, 12, innПрод, string.IsNullOrEmpty(innПрод));
                    AddText(pag, 591, 221, "/", Params.BigTextStyle16);
                    AddFormTable(ref pag, Params.TableParams, 604, 220, 9, kppПрод, string.IsNullOrEmpty(kppПрод));

                    AddText(pag, 19, 287, new[] { "Номер счета-фактуры, полученного от продавца" }, Params.NormalTextStyle);
                    AddText(pag, 321, 287, "130", Params.NormalTextStyle);
                    // The invoice received from the seller is split like the issued invoice number
                    // on the main page: 44 characters in the 22-cell table, the rest in the
                    // 40-cell table below.
                    string номерSF = Helper.GetPropValue<string>(сведПосрДеят, "НомСчФОтПрод") ?? string.Empty;
                    AddFormTable(ref pag, Params.TableParams, 358, 281, 22, номерSF.Length > 44 ? номерSF.Substring(0, 44) : номерSF, false, 1, 8);
                    var номерCфStr2 = номерSF.Length > 44 ? номерSF.Substring(44) : string.Empty;
                    AddFormTable(ref pag, Params.TableParams, 16, 315, 40, номерCфStr2, false, 6, 8);

                    // The date from the seller is split on dots into day, month and year, exactly
                    // like the dates on the main page.
                    var dataCfpr = Helper.GetPropValue<string>(сведПосрДеят, "ДатаСчФОтПрод") == null
                                       ? new string[] { }
                                       : Helper.GetPropValue<string>(сведПосрДеят, "ДатаСчФОтПрод").Split('.');
                    AddText(pag, 19, 502, "Дата счета-фактуры, полученного от продавца", Params.NormalTextStyle);
                    AddText(pag, 321, 502, "140", Params.NormalTextStyle);
                    AddFormTable(ref pag, Params.TableParams, 358, 495, 2, dataCfpr.Any() ? dataCfpr[0] : string.Empty);
                    AddText(pag, 404, 499, ".", Params.TitleTextStyle);
                    AddFormTable(ref pag, Params.TableParams, 415, 495, 2, dataCfpr.Count() > 1 ? dataCfpr[1] : string.Empty);
                    AddText(pag, 461, 499, ".", Params.TitleTextStyle);
                    AddFormTable(ref pag, Params.TableParams, 472, 495, 4, dataCfpr.Count() > 2 ? dataCfpr[2] : string.Empty);

                    AddText(pag, 19, 562, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                    AddText(pag, 322, 562, "150", Params.NormalTextStyle);
                    AddFormTable(ref pag, Params.TableParams, 358, 556, 3, Helper.GetPropValue<string>(сведПосрДеят, "ОКВ"));

                    AddText(pag, 19, 618, new[] { "Стоимость товаров (работ, услуг),", "имущественных прав по счету-фактуре - всего" }, Params.NormalTextStyle);
                    AddText(pag, 322, 622, "160", Params.NormalTextStyle);
                    // Amounts are split on the dot into whole and fractional parts, so "1500.50"
                    // puts "1500" in the 17 cells and "50" in the 2 cells after the printed dot. A
                    // null record or value becomes empty and leaves both boxes blank. A value with
                    // no dot fills only the whole-part box.
                    var cтоимТовСчФВс = (сведПосрДеят != null ? Helper.GetPropValue<string>(сведПосрДеят, "СтоимТовСчФВс") : string.Empty) ?? string.Empty;
                    var stoimt = cтоимТовСчФВс == null ? new string[] { } : cтоимТовСчФВс.Split('.');
                    AddFormTable(ref pag, Params.TableParams, 358, 616, 17, stoimt.Any() ? stoimt[0] : string.Empty);
                    AddText(pag, 687, 620, ".", Params.TitleTextStyle);
                    AddFormTable(ref pag, Params.TableParams, 698, 616, 2, stoimt.Count() > 1 ? stoimt[1] : string.Empty);

                    AddText(pag, 19, 688, new[] { "В том числе сумма налога по счету-фактуре" }, Params.NormalTextStyle);
                    AddText(pag, 322, 687, "170", Params.NormalTextStyle);
                    var сумНДССчФ = (сведПосрДеят != null ? Helper.GetPropValue<string>(сведПосрДеят, "СумНДССчФ") : string.Empty) ?? string.Empty;
                    var summNds = сумНДССчФ == null ? new string[] { } : сумНДССчФ.Split('.');
                    AddFormTable(ref pag, Params.TableParams, 358, 681, 17, summNds.Any() ? summNds[0] : string.Empty);
                    AddText(pag, 687, 685, ".", Params.TitleTextStyle);
                    AddFormTable(ref pag, Params.TableParams, 698, 681, 2, summNds.Count() > 1 ? summNds[1] : string.Empty);

                    // The cost difference is shown as a separate decrease (180) and increase
                    // (190), each with its own whole and fractional boxes, filled independently
                    // from РазСтКСчФУм and РазСтКСчФУв.
                    AddText(pag, 19, 724, new[] { "Разница стоимости с учетом налога", "по корректировочному счету-фактуре:" }, Params.NormalTextStyle);
                    AddText(pag, 26, 762, "уменьшение", Params.NormalTextStyle);
                    AddText(pag, 26, 822, "увеличение", Params.NormalTextStyle);
                    AddText(pag, 322, 759, "180", Params.NormalTextStyle);
                    AddText(pag, 322, 820, "190", Params.NormalTextStyle);
                    var разСтКСчФУм = (сведПосрДеят != null ? Helper.GetPropValue<string>(сведПосрДеят, "РазСтКСчФУм") : string.Empty) ?? string.Empty;
                    var sKcfU = разСтКСчФУм == null ? new string[] { } : разСтКСчФУм.Split('.');
                    AddFormTable(ref pag, Params.TableParams, 358, 754, 17, sKcfU.Any() ? sKcfU[0] : string.Empty);
                    AddText(pag, 687, 759, ".", Params.TitleTextStyle);
                    AddFormTable(ref pag, Params.TableParams, 698, 754, 2, sKcfU.Count() > 1 ? sKcfU[1] : string.Empty);
                    var разСтКСчФУв = (сведПосрДеят != null ? Helper.GetPropValue<string>(сведПосрДеят, "РазСтКСчФУв") : string.Empty) ?? string.Empty;
                    var skcfUv = разСтКСчФУв == null ? new string[] { } : разСтКСчФУв.Split('.');
                    AddFormTable(ref pag, Params.TableParams, 358, 814, 17, skcfUv.Any() ? skcfUv[0] : string.Empty);
                    AddText(pag, 687, 819, ".", Params.TitleTextStyle);
                    AddFormTable(ref pag, Params.TableParams, 698, 814, 2, skcfUv.Count() > 1 ? skcfUv[1] : string.Empty);

                    // The tax difference likewise has a separate decrease (200) and increase
                    // (210), from РазНДСКСчФУм and РазНДСКСчФУв, split on the dot like the other
                    // amounts.
                    AddText(pag, 19, 857, new[] { "Разница налога по корректировочному", "счету-фактуре:" }, Params.NormalTextStyle);
                    AddText(pag, 26, 899, "уменьшение", Params.NormalTextStyle);
                    AddText(pag, 26, 959, "увеличение", Params.NormalTextStyle);
                    AddText(pag, 322, 896, "200", Params.NormalTextStyle);
                    AddText(pag, 322, 956, "210", Params.NormalTextStyle);
                    var разНДСКСчФУм = (сведПосрДеят != null ? Helper.GetPropValue<string>(сведПосрДеят, "РазНДСКСчФУм") : string.Empty) ?? string.Empty;
                    var sNKcfU = разНДСКСчФУм == null ? new string[] { } : разНДСКСчФУм.Split('.');
                    AddFormTable(ref pag, Params.TableParams, 358, 890, 17, sNKcfU.Any() ? sNKcfU[0] : string.Empty);
                    AddText(pag, 687, 894, ".", Params.TitleTextStyle);
                    AddFormTable(ref pag, Params.TableParams, 698, 890, 2, sNKcfU.Count() > 1 ? sNKcfU[1] : string.Empty);
                    var разНДСКСчФУв = (сведПосрДеят != null ? Helper.GetPropValue<string>(сведПосрДеят, "РазНДСКСчФУв") : string.Empty) ?? string.Empty;
                    var sNkcfUv = разНДСКСчФУв == null ? new string[] { } : разНДСКСчФУв.Split('.');
                    AddFormTable(ref pag, Params.TableParams, 358, 951, 17, sNkcfUv.Any() ? sNkcfUv[0] : string.Empty);
                    AddText(pag, 687, 955, ".", Params.TitleTextStyle);
                    AddFormTable(ref pag, Params.TableParams, 698, 951, 2, sNkcfUv.Count() > 1 ? sNkcfUv[1] : string.Empty);

                    // The footnote matches the marker placed beside the page heading.
                    AddText(pag, 58, 1019, "1", Params.LessTextStyle6);
                    AddText(pag, 65, 1021, "Заполняется необходимое количество листов для одной записи порядкового номера.", Params.LessTextStyle8);

                    // Called once per continuation page, as after each main page, so the callback
                    // sees every page drawn and may switch sections between them.
                    PdfSection = Progress(PdfSection, 0);
                }

                return true;
            }
            catch (Exception e)
            {
                // The prefix separates failures on continuation pages from failures on main pages
                // in the wrapped message.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 10 страницы 2: ", e));
            }
        }

        #endregion
        #endregion
    }
}
