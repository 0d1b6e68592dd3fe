/*
 * Draws one section of a VAT return onto PDF form pages, reading the section's journal entries
 * from an XML input stream. CountPages scans the stream first and adds two pages to
 * Params.TotalPages for each ЖУчПолучСчФСтр element, or one page when there are none, then rewinds
 * the stream. MakePdf then reads the same stream from the start. It takes the ПризнСвед11 and
 * НомКорр attributes of Документ, deserializes each entry and draws its first page with
 * ProcSection and its second with ProcSection2. The inputStream, Params and PdfSection come from
 * SectionBase and are shared by all these methods, and the terminate flag is checked between pages
 * so a run can stop partway.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Section;
using NDS_1;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Формат 5.04
    /// </summary>
    public class Section11_504 : SectionBase
    {
        /// <summary>
        /// Passes the stream, global parameters, progress callback and optional existing section
        /// straight to SectionBase; no other setup happens here.
        /// </summary>
        public Section11_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Counts the pages that MakePdf will draw, so the two methods must agree: two pages per
        /// journal entry, and one blank first page when the journal is empty.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // Becomes true once at least one entry is found, and decides whether the
                // blank-page fallback below applies.
                var ifnextpage = false;
                // A separate reader walks the whole stream. Disposing it at the end of the using
                // block leaves the stream itself open, because XmlReader.Create does not close its
                // input by default, so the stream can still be rewound.
                using (var tmpreader = XmlReader.Create(inputStream))
                    while (tmpreader.ReadToFollowing("ЖУчПолучСчФСтр"))
                    {
                        ifnextpage = true;
                        // Each entry costs a first page and a continuation page; three entries
                        // give six pages.
                        Params.TotalPages += 2;
                    }
                // Matches MakePdf, which draws a single empty first page when no entry exists.
                if(!ifnextpage)
                    Params.TotalPages++;
                // The count consumed the stream, and MakePdf creates its reader at the stream's
                // current position, so without this rewind it would find no elements.
                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch(Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message is built by
                // Helper.ProcException from a section-specific prefix and the original exception.
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 11: ", ex));
            }
        }

        /// <summary>
        /// Returns false as soon as terminate is set; otherwise it draws all pages for the section
        /// and returns true.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            try
            {
                // Checked before any reading, so a run cancelled earlier adds no pages for this
                // section.
                if(terminate)
                    return false;

                using(var reader = XmlReader.Create(inputStream))
                {
                    // A custom root lets XmlSerializer accept a ЖУчПолучСчФСтр element as the
                    // document root, so each entry's subtree can be deserialized on its own.
                    var xRoot = new XmlRootAttribute();
                    xRoot.ElementName = "ЖУчПолучСчФСтр";
                    xRoot.IsNullable = true;
                    
                    // Built once and reused for every entry, instead of building a serializer on
                    // each loop pass.
                    var serializer = Helper.GetSerializer(typeof(NDS_11.ФайлДокументЖУчПолучСчФСтр), xRoot);

                    // Runs before the entry loop because Документ encloses the entries. Its two
                    // attributes are read once here and passed to every first page.
                    reader.ReadToFollowing("Документ");
                    var ПризнСвед11 = reader.GetAttribute("ПризнСвед11");
                    var НомКорр = reader.GetAttribute("НомКорр");

                    var firstPage = true;
                    var ifnextpage = false;

                    // ReadToFollowing moves forward through the document, so each entry is visited
                    // exactly once and in document order.
                    while(reader.ReadToFollowing("ЖУчПолучСчФСтр"))
                    {
                        ifnextpage = true;
                        if(terminate)
                            return false;
                        
                        // ReadSubtree limits the serializer to the current entry. When it
                        // finishes, the outer reader can go on to the next sibling entry.
                        var page = (NDS_11.ФайлДокументЖУчПолучСчФСтр)serializer.Deserialize(reader.ReadSubtree());

                        // terminate is checked again between the two pages of an entry, so a stop
                        // can leave an entry with only its first page drawn.
                        ProcSection(nds, page, ПризнСвед11, НомКорр, firstPage);
                        if(terminate)
                            return false;
                        
                        ProcSection2(nds, page);
                        firstPage = false;
                    }
                    // An empty journal still produces one first page carrying the taxpayer header
                    // and the document attributes, with all entry fields blank. No continuation
                    // page is drawn, which keeps the result at the single page CountPages counted.
                    if(!ifnextpage)
                        ProcSection(nds, null, ПризнСвед11, НомКорр, true);
                }

                return true;
            }
            catch(InvalidOperationException ex)
            {
                throw new NdsException(6, ex.Message);
            }
            catch(XmlException ex)
            {
                throw new NdsException(6, ex.Message);
            }
            catch(Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11: ", ex));
            }
        }

        #region Раздел 11

        /// <summary>
        /// Раздел 11 страница 1
        /// </summary>
        private bool ProcSection(Файл nds, NDS_11.ФайлДокументЖУчПолучСчФСтр page, 
            string признСвед11, string номКорр, bool firstPage)
        {
            try
            {
                // The new page takes its size from Params, and the canvas at the origin carries
                // the line pen used for drawing form borders.
                var newpage = PdfSection.AddPage();
                newpage.Height = Params.PageHeight;
                newpage.Width = Params.PageWidth;
                var g = newpage.AddCanvas(0, 0);
                ((IGraphics)g).Pen = Params.LinePen;

                #region Верхняя часть страницы

                AddImage(newpage, Params.Images["page_23"], 60, 18, 88, true);
                
                AddText(newpage, 209, 23, "ИНН", Params.NormalTextStyle); 

                var ИННП = string.Empty;
                var КПП = string.Empty; 

                // Taxpayer identity comes from the whole return, not the entry. An individual has
                // only an INN, so the KPP stays empty; a legal entity has both. Any other Item
                // type leaves both values empty.
                if(nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var СвНПФЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if(СвНПФЛ != null)
                        ИННП = СвНПФЛ.ИННФЛ;
                    else
                    {
                        var СвНПЮЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if(СвНПЮЛ != null)
                        {
                            ИННП = СвНПЮЛ.ИННЮЛ;
                            КПП = СвНПЮЛ.КПП;
                        }
                    }
                }

                // The INN gets 12 cells, the KPP 9 and the page number 3. The page number is
                // Params.PageNumber formatted with the invariant culture.
                AddFormTable(ref newpage, Params.TableParams, 245, 18, 12, ИННП);

                AddText(newpage, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref newpage, Params.TableParams, 245, 48, 9, КПП);
                AddText(newpage, 420, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref newpage, Params.TableParams, 453, 48, 3,
                    Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                AddText(newpage, 671, 101, "Индекс 0000110", Params.BoldTextStyle);

                AddText(newpage, 0, 118, new[] { "Раздел 11. Сведения из журнала учета полученных счетов-фактур в отношении операций, осуществляемых в",
                    "интересах другого лица на основе договоров комиссии, агентских договоров или на основе договоров",
                    "транспортной экспедиции, отражаемых за истекший налоговый период" },
                    Params.LessTitleTextStyle, TextAlignment.Center);

                AddText(newpage, 643, 148, "1", Params.BoldTextStyle6); 

                AddText(newpage, 129, 175, "Показатели", Params.ItalicTextStyle); 
                AddText(newpage, 159, 191, "1", Params.ItalicTextStyle); 
                AddText(newpage, 302, 175, "Код строки", Params.ItalicTextStyle); 
                AddText(newpage, 328, 191, "2", Params.ItalicTextStyle); 
                AddText(newpage, 509, 175, "Значения показателей", Params.ItalicTextStyle); 
                AddText(newpage, 564, 191, "3", Params.ItalicTextStyle); 

                AddText(newpage, 19, 214, new[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle); 
                AddText(newpage, 321, 222, "001", Params.NormalTextStyle); 
                AddText(newpage, 73, 228, "2", Params.LessTextStyle6); 
                // The last argument is true on every page except the first, in line with footnote
                // 2 drawn at the bottom of this page.
                AddFormTable(ref newpage, Params.TableParams, 358, 212, 1, признСвед11, !firstPage); 

                AddText(newpage, 19, 270, new[] { "Порядковый номер" }, Params.NormalTextStyle); 
                AddText(newpage, 321, 270, "005", Params.NormalTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 358, 264, 12, Helper.GetPropValue<string>(page, "НомерПор"));

                // Dates are split on '.' into three parts that go into 2-, 2- and 4-cell boxes. An
                // empty string splits into one empty element, so Any() is always true here and the
                // first box simply gets an empty value. A value without dots fills only the first
                // box.
                var sp_0 = (Helper.GetPropValue<string>(page, "ДатаПолуч") ?? string.Empty).Split('.');
                AddText(newpage, 19, 315, "Дата получения", Params.NormalTextStyle); 
                AddText(newpage, 321, 315, "010", Params.NormalTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 358, 309, 2, sp_0.Any() ? sp_0[0] : string.Empty); 

                AddText(newpage, 404, 313, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 415, 309, 2,
                    sp_0.Count() > 1 ? sp_0[1] : string.Empty); 
                AddText(newpage, 461, 313, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 472, 309, 4,
                    sp_0.Count() > 2 ? sp_0[2] : string.Empty); 

                AddText(newpage, 19, 361, new[] { "Код вида операции" }, Params.NormalTextStyle); 
                AddText(newpage, 321, 361, "020", Params.NormalTextStyle); 
                // Each code is added with a trailing space, so codes "01" and "13" become "01 13 "
                // in the 20-cell box. A null array leaves the box empty.
                var КодВидОпер_0 = string.Empty;
                if(page != null && page.КодВидОпер != null)
                    for(var i = 0; i < page.КодВидОпер.Length; i++)
                        КодВидОпер_0 += page.КодВидОпер[i] + " ";
                AddFormTable(ref newpage, Params.TableParams, 358, 354, 20, КодВидОпер_0); 

                AddText(newpage, 19, 395, new[] { "Номер счета-фактуры" }, Params.NormalTextStyle); 
                AddText(newpage, 321, 395, "030", Params.NormalTextStyle); 
                var НомСчФПрод = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
                AddFormTable(ref newpage, Params.TableParams, 358, 389, 22,
                    НомСчФПрод.Length > 44 ? НомСчФПрод.Substring(0, 44) : НомСчФПрод, false, 1, 8);
                var НомСчФПрод1 = НомСчФПрод.Length > 44 ? НомСчФПрод.Substring(44) : string.Empty;
                AddFormTable(ref newpage, Params.TableParams, 16, 423, 40, НомСчФПрод1, false, 6, 8);

                var sp_1 = (Helper.GetPropValue<string>(page, "ДатаСчФПрод") ?? string.Empty).Split('.');
                AddText(newpage, 19, 584, "Дата счета-фактуры", Params.NormalTextStyle); 
                AddText(newpage, 321, 584, "040", Params.NormalTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 358, 578, 2, sp_1.Any() ? sp_1[0] : string.Empty); 

                AddText(newpage, 404, 582, ".", Params.TitleTextStyle);
                AddFormTable(ref newpage, Params.TableParams, 415, 578, 2,
                    sp_1.Count() > 1 ? sp_1[1] : string.Empty); 
                AddText(newpage, 461, 582, ".", Params.TitleTextStyle);
                AddFormTable(ref newpage, Params.TableParams, 472, 578, 4,
                    sp_1.Count() > 2 ? sp_1[2] : string.Empty);

                AddText(newpage, 19, 630, new[] { "Номер исправления счета-фактуры" }, Params.NormalTextStyle); 
                AddText(newpage, 321, 630, "050", Params.NormalTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 358, 623, 3,
                    Helper.GetPropValue<string>(page, "НомИспрСчФ")); 

                var sp_2 = (Helper.GetPropValue<string>(page, "ДатаИспрСчФ") ?? string.Empty).Split('.');
                AddText(newpage, 19, 675, "Дата исправления счета-фактуры", Params.NormalTextStyle); 
                AddText(newpage, 321, 675, "060", Params.NormalTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 358, 669, 2, sp_2.Any() ? sp_2[0] : string.Empty); 

                AddText(newpage, 404, 673, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 415, 669, 2,
                    sp_2.Count() > 1 ? sp_2[1] : string.Empty); 
                AddText(newpage, 461, 673, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 472, 669, 4,
                     sp_2.Count() > 2 ? sp_2[2] : string.Empty); 

                AddText(newpage, 19, 720, new[] { "Номер корректировочного счета-фактуры" }, Params.NormalTextStyle); 
                AddText(newpage, 321, 720, "070", Params.NormalTextStyle); 
                var НомКСчФПрод = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
                AddFormTable(ref newpage, Params.TableParams, 358, 714, 22, НомКСчФПрод.Length > 172 ? НомКСчФПрод.Substring(0, 172) : НомКСчФПрод, 
                    false, 1, 6); 
                AddFormTable(ref newpage, Params.TableParams, 16, 748, 40, НомКСчФПрод.Length > 172 ? НомКСчФПрод.Substring(172) : string.Empty, false, 2.5f, 6);

                var sp_3 = (Helper.GetPropValue<string>(page, "ДатаКСчФПрод") ?? string.Empty).Split('.');
                AddText(newpage, 19, 834, "Дата корректировочного счета-фактуры", Params.NormalTextStyle); 
                AddText(newpage, 321, 834, "080", Params.NormalTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 358, 827, 2, sp_3.Any() ? sp_3[0] : string.Empty); 
        
                AddText(newpage, 404, 831, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 415, 827, 2,
                    sp_3.Count() > 1 ? sp_3[1] : string.Empty); 
                AddText(newpage, 461, 831, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 472, 827, 4,
                    sp_3.Count() > 2 ? sp_3[2] : string.Empty); 

                AddText(newpage, 19, 875, new[] { "Номер исправления корректировочного счета-", "фактуры" }, Params.NormalTextStyle); 
                AddText(newpage, 321, 881, "090", Params.NormalTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 358, 873, 3,
                    Helper.GetPropValue<string>(page, "НомИспрКСчФ")); 

                var sp_4 = (Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") ?? string.Empty).Split('.');
                AddText(newpage, 19, 924, new[] { "Дата исправления корректировочного счета-", "фактуры" }, Params.NormalTextStyle); 
                AddText(newpage, 321, 931, "100", Params.NormalTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 358, 923, 2, sp_4.Any() ? sp_4[0] : string.Empty); 
        
                AddText(newpage, 404, 927, ".", Params.TitleTextStyle);
                AddFormTable(ref newpage, Params.TableParams, 415, 923, 2,
                    sp_4.Count() > 1 ? sp_4[1] : string.Empty); 
                AddText(newpage, 461, 927, ".", Params.TitleTextStyle);
                AddFormTable(ref newpage, Params.TableParams, 472, 923, 4,
                    sp_4.Count() > 2 ? sp_4[2] : string.Empty); 

                AddText(newpage, 19, 980, new[] { "ИНН / КПП продавца" }, Params.NormalTextStyle); 
                AddText(newpage, 321, 979, "110", Params.NormalTextStyle); 
                // Seller identity follows the same individual or legal-entity rule as the taxpayer
                // header. For an individual seller only the INN is set, so the KPP box gets the
                // empty-value flag.
                var ИНННКПП = string.Empty; 
                var ИННКПП1 = string.Empty;
                if(page != null && page.СвПрод != null)
                {
                    var ИП = page.СвПрод.Item as NDS_11.СвУчСдТипСведИП;
                    if(ИП != null)
                        ИНННКПП = ИП.ИННФЛ;
                    else
                    {
                        var ЮЛ = page.СвПрод.Item as NDS_11.СвУчСдТипСведЮЛ;
                        if(ЮЛ != null)
                        {
                            ИНННКПП = ЮЛ.ИННЮЛ;
                            ИННКПП1 = ЮЛ.КПП;
                        }
                    }
                }
                // The flag argument is true exactly when the value is null or empty, so a missing
                // seller sets it on both boxes.
                AddFormTable(ref newpage, Params.TableParams, 358, 972, 12,
                    ИНННКПП, String.IsNullOrEmpty(ИНННКПП)); 
                AddText(newpage, 591, 973, "/", Params.BigTextStyle16); 
                AddFormTable(ref newpage, Params.TableParams, 604, 972, 9,
                    ИННКПП1, String.IsNullOrEmpty(ИННКПП1)); 

                AddText(newpage, 58, 1008, "1", Params.LessTextStyle6); 
                AddText(newpage, 65, 1010, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);

                AddText(newpage, 58, 1022, "2", Params.LessTextStyle6); 
                AddText(newpage, 65, 1024, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
            
                #endregion

                // The progress callback receives the current section and may return a different
                // one. Later pages are added to whatever section it returns, so this assignment
                // must stay after the page is finished.
                PdfSection = Progress(PdfSection, 0);
                return true;
            }
            catch(Exception ex)
            {
                // Wraps any drawing error with a page-specific prefix. MakePdf's general handler
                // then wraps it again.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11 страницы 1: ", ex));
            }
        }

        /// <summary>
        /// Раздел 11 страница 2
        /// </summary>
        private bool ProcSection2(Файл nds, NDS_11.ФайлДокументЖУчПолучСчФСтр page)
        {
            try
            {
                var newpage = PdfSection.AddPage();
                newpage.Height = Params.PageHeight;
                newpage.Width = Params.PageWidth;
                var g = newpage.AddCanvas(0, 0);
                ((IGraphics)g).Pen = Params.LinePen;

                #region Верхняя часть страницы

                // Uses the second form image. The taxpayer INN, KPP and page-number header below
                // repeats the first-page logic unchanged.
                AddImage(newpage, Params.Images["page_24"], 60, 18, 88, true);

                AddText(newpage, 209, 23, "ИНН", Params.NormalTextStyle); 

                var ИННП = string.Empty; 
                var КПП = string.Empty; 

                if(nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var СвНПФЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if(СвНПФЛ != null)
                        ИННП = СвНПФЛ.ИННФЛ;
                    else
                    {
                        var СвНПЮЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if(СвНПЮЛ != null)
                        {
                            ИННП = СвНПЮЛ.ИННЮЛ;
                            КПП = СвНПЮЛ.КПП;
                        }
                    }
                }
                AddFormTable(ref newpage, Params.TableParams, 245, 18, 12, ИННП);

                AddText(newpage, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref newpage, Params.TableParams, 245, 48, 9, КПП);
                AddText(newpage, 420, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref newpage, Params.TableParams, 453, 48, 3,
                    Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                AddText(newpage, 539, 111, "Продолжение раздела 11 декларации", Params.NormalTextStyle10);

                AddText(newpage, 0, 137, new[] { "Сведения о посреднической деятельности, указываемые комиссионером (агентом)" },
                    Params.NormalTextStyle10, TextAlignment.Center);

                AddText(newpage, 129, 175, "Показатели", Params.ItalicTextStyle); 
                AddText(newpage, 159, 194, "1", Params.ItalicTextStyle); 
                AddText(newpage, 302, 175, "Код строки", Params.ItalicTextStyle); 
                AddText(newpage, 328, 194, "2", Params.ItalicTextStyle); 
                AddText(newpage, 509, 175, "Значения показателей", Params.ItalicTextStyle); 
                AddText(newpage, 564, 194, "3", Params.ItalicTextStyle); 

                AddText(newpage, 19, 222, new[] { "ИНН / КПП субкомиссионера (субагента)" }, Params.NormalTextStyle); 
                AddText(newpage, 322, 221, "120", Params.NormalTextStyle); 
                // Subagent identity comes from СвКомис, using the same individual or legal-entity
                // rule as the seller on the first page.
                var ИННКПП_04 = string.Empty; 
                var КПП_04 = string.Empty;
                if(page != null && page.СвКомис != null)
                {
                    var ИП = page.СвКомис.Item as NDS_11.СвУчСдТипСведИП;
                    if(ИП != null)
                        ИННКПП_04 = ИП.ИННФЛ;
                    else
                    {
                        var ЮЛ = page.СвКомис.Item as NDS_11.СвУчСдТипСведЮЛ;
                        if(ЮЛ != null)
                        {
                            ИННКПП_04 = ЮЛ.ИННЮЛ;
                            КПП_04 = ЮЛ.КПП;
                        }
                    }
                }
                AddFormTable(ref newpage, Params.TableParams, 358, 216, 12, ИННКПП_04, string.IsNullOrEmpty(ИННКПП_04)); 
                AddText(newpage, 591, 217, "/", Params.BigTextStyle16); 
                AddFormTable(ref newpage, Params.TableParams, 604, 216, 9, КПП_04, string.IsNullOrEmpty(КПП_04)); 

                AddText(newpage, 19, 283, new[] { "Код вида сделки" }, Params.NormalTextStyle); 
                AddText(newpage, 321, 283, "130", Params.NormalTextStyle); 
                // Unlike the other fields, this one checks for a null page itself before calling
                // Helper.GetPropValue.
                AddFormTable(ref newpage, Params.TableParams, 358, 276, 1,
                    page == null ? string.Empty : Helper.GetPropValue<string>(page, "КодВидСд"));

                AddText(newpage, 19, 343, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle); 
                AddText(newpage, 322, 343, "140", Params.NormalTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 358, 337, 3, Helper.GetPropValue<string>(page, "ОКВ"));

                AddText(newpage, 19, 399, new[] { "Стоимость товаров (работ, услуг),",
                    "имущественных прав по счету-фактуре - всего" }, Params.NormalTextStyle); 
                AddText(newpage, 322, 403, "150", Params.NormalTextStyle); 
                // Amounts are split on '.' into an integer part of up to 17 cells and a 2-cell
                // fraction: "1500.50" gives "1500" and "50", and "1500" leaves the fraction box
                // empty. A null value becomes an empty array, so both boxes are blank.
                var СтоимТовСчФВс0 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимТовСчФВс");
                var sp_5 = СтоимТовСчФВс0 == null ? new string[0] : СтоимТовСчФВс0.Split('.');
                AddFormTable(ref newpage, Params.TableParams, 358, 397, 17, sp_5.Any() ? sp_5[0] : string.Empty); 
                AddText(newpage, 687, 401, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 698, 397, 2,
                    sp_5.Count() > 1 ? sp_5[1] : string.Empty);

                AddText(newpage, 19, 468, new[] { "В том числе сумма налога по счету-фактуре" }, Params.NormalTextStyle); 
                AddText(newpage, 322, 468, "160", Params.NormalTextStyle); 
                var СумНДССчФ0 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СумНДССчФ");
                var sp_6 = СумНДССчФ0 == null ? new string[0] : СумНДССчФ0.Split('.');
                AddFormTable(ref newpage, Params.TableParams, 358, 462, 17, sp_6.Any() ? sp_6[0] : string.Empty); 
                AddText(newpage, 687, 466, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 698, 462, 2,
                    sp_6.Count() > 1 ? sp_6[1] : string.Empty);

                AddText(newpage, 19, 524, new[] { "Разница стоимости с учетом налога", "корректиро-вочному счету-фактуре:" }, Params.NormalTextStyle); 
                AddText(newpage, 26, 562, "уменьшение", Params.NormalTextStyle); 
                AddText(newpage, 26, 622, "увеличение", Params.NormalTextStyle); 
                AddText(newpage, 322, 559, "170", Params.NormalTextStyle); 
                AddText(newpage, 322, 619, "180", Params.NormalTextStyle); 
                var РазСтКСчФУм0 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазСтКСчФУм");
                var sp_9 = РазСтКСчФУм0 == null ? new string[0] : РазСтКСчФУм0.Split('.');
                AddFormTable(ref newpage, Params.TableParams, 358, 553, 17, sp_9.Any() ? sp_9[0] : string.Empty); 
                AddText(newpage, 687, 557, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 698, 553, 2,
                    sp_9.Count() > 1 ? sp_9[1] : string.Empty);
                var РазСтКСчФУв0 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазСтКСчФУв");
                var sp_10 = РазСтКСчФУв0 == null ? new string[0] : РазСтКСчФУв0.Split('.');
                AddFormTable(ref newpage, Params.TableParams, 358, 614, 17, sp_10.Any() ? sp_10[0] : string.Empty); 
                AddText(newpage, 687, 618, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 698, 614, 2,
                    sp_10.Count() > 1 ? sp_10[1] : string.Empty);

                AddText(newpage, 19, 676, new[] { "Разница налога по корректировочному счету-", "фактуре:" }, Params.NormalTextStyle); 
                AddText(newpage, 26, 747, "уменьшение", Params.NormalTextStyle); 
                AddText(newpage, 26, 808, "увеличение", Params.NormalTextStyle); 
                AddText(newpage, 322, 745, "190", Params.NormalTextStyle); 
                AddText(newpage, 322, 805, "200", Params.NormalTextStyle); 
                var РазНДСКСчФУм0 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазНДСКСчФУм");
                var sp_13 = РазНДСКСчФУм0 == null ? new string[0] : РазНДСКСчФУм0.Split('.');
                AddFormTable(ref newpage, Params.TableParams, 358, 739, 17, sp_13.Any() ? sp_13[0] : string.Empty); 
                AddText(newpage, 687, 743, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 698, 739, 2, 
                    sp_13.Count() > 1 ? sp_13[1] : string.Empty);
                var РазНДСКСчФУв0 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазНДСКСчФУв");
                var sp_14 = РазНДСКСчФУв0 == null ? new string[0] : РазНДСКСчФУв0.Split('.');
                AddFormTable(ref newpage, Params.TableParams, 358, 800, 17, sp_14.Any() ? sp_14[0] : string.Empty); 
                AddText(newpage, 687, 804, ".", Params.TitleTextStyle); 
                AddFormTable(ref newpage, Params.TableParams, 698, 800, 2,
                    sp_14.Count() > 1 ? sp_14[1] : string.Empty);

                #endregion

                // Passes this page to the progress callback, as ProcSection does, and continues
                // with the section it returns.
                PdfSection = Progress(PdfSection, 0);
                return true;
            }
            catch(Exception ex)
            {
                // Wraps errors with a prefix for the continuation page, so a failure can be told
                // apart from one on the first page.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11 страницы 2: ", ex));
            }
        }

        #endregion
    }
}
