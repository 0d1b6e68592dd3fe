/*
 * Turns section 12 of the parsed return into form pages by streaming `inputStream` with
 * `XmlReader` rather than loading the whole file. `CountPages` must run first: it adds one page
 * per `ВыстСчФ_173.5` element to `Params.TotalPages` and rewinds the stream so `MakePdf` can read
 * it again from the start. `MakePdf` reads the `Документ` attributes once, deserializes each
 * invoice element on its own and passes it to `ProcSection`, which draws one fixed-layout page
 * into `PdfSection`. Both passes add exactly one blank page when there are no invoices, so the
 * page count and the pages drawn stay equal.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using XmlToPdf.Helpers;
using NDS_12;



namespace XmlToPdf.Section
{
    public class Section12_504 : SectionBase
    {  
        /// <summary>
        /// All state (input stream, shared parameters, progress callback, target section) is kept
        /// by the base class.
        /// </summary>
        public Section12_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }


        /// <summary>
        /// Only counts pages. It reads the stream to the end and leaves it rewound, so the stream
        /// must be seekable.
        /// </summary>
        public override bool CountPages(NDS_1.Файл nds, ref bool terminate)
        {
            try
            {
                var flag = false;
                using (var reader = XmlReader.Create(inputStream))
                {
                    // `ReadToFollowing` moves forward in document order to each next element with
                    // this name, so a file with three invoices adds 3 pages.
                    while (reader.ReadToFollowing(@"ВыстСчФ_173.5"))
                    {
                        flag = true;
                        Params.TotalPages++;
                    }
                }
                
                // An empty section still gets one page, matching the single `ProcSection(…, null,
                // …)` call in `MakePdf`.
                if (!flag)
                    Params.TotalPages++;

                // Without this rewind `MakePdf` would start at the end of the stream and draw
                // nothing.
                inputStream.Seek(0, SeekOrigin.Begin);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with a section-specific message prefix built by
                // `Helper.ProcException`.
                throw new Exception(Helper.ProcException(@"Ошибка при подсчете страниц по разделу 12: ", ex));
            }
        }
        
        
        public override bool MakePdf(NDS_1.Файл nds, ref bool terminate)
        {
            try
            {
                // Lets a caller that already asked to stop skip reading the stream at all.
                if (terminate)
                    return false;
                
                using (var reader = XmlReader.Create(inputStream))
                {   
                    // Lets the serializer accept `ВыстСчФ_173.5` as the root element of each
                    // subtree it is given.
                    var xmlroot = new XmlRootAttribute
                        {
                            ElementName = @"ВыстСчФ_173.5",
                            IsNullable = true
                        };
                    
                    var serializer = Helper.GetSerializer(typeof(ФайлДокументВыстСчФ_1735), xmlroot);
                    // The attributes are read once, from the first `Документ` element before any
                    // invoice. If that element is missing, the reader is at end of file and both
                    // values are null.
                    reader.ReadToFollowing(@"Документ");
                    var признСвед12 = reader.GetAttribute(@"ПризнСвед12");
                    var номКорр = reader.GetAttribute(@"НомКорр");
                    var firstPage = true;
                    var flag = false;
                    
                    while (reader.ReadToFollowing(@"ВыстСчФ_173.5"))
                    {
                        flag = true;
                        // The stop flag is checked before each invoice, so stopping leaves the
                        // pages already drawn in place and returns false.
                        if (terminate)
                            return false;
                        
                        // `ReadSubtree` limits the serializer to the current invoice element, so
                        // later invoices stay in the outer reader for the next `ReadToFollowing`.
                        var page = (ФайлДокументВыстСчФ_1735) serializer.Deserialize(reader.ReadSubtree());
                        ProcSection(nds, page, признСвед12, номКорр, firstPage);
                        // Only the first page receives the `firstPage` flag. All later pages are
                        // drawn as continuation sheets.
                        firstPage = false;
                    }

                    // No invoices found: one page is drawn with a null invoice, so every value
                    // field prints empty.
                    if (!flag)
                        ProcSection(nds, null, признСвед12, номКорр, true);
                }
                return true;
            }
            catch (InvalidOperationException ex)
            {
                // Serializer failures and malformed XML are both reported as `NdsException` code 7
                // with the original message. Other errors fall through to the generic wrapper
                // below.
                throw new NdsException(7, ex.Message);
            }
            catch (XmlException ex)
            {
                throw new NdsException(7, ex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException(@"Ошибка при обработке раздела 12: ", ex));
            }
        }



        /// <summary>
        /// Draws one complete page. `page` may be null (the empty-section case), and every value
        /// lookup copes with that by printing empty cells. `признСвед11` receives the `ПризнСвед12`
        /// attribute.
        /// </summary>
        private bool ProcSection(NDS_1.Файл nds, ФайлДокументВыстСчФ_1735 page, string признСвед11,
            string номКорр, bool firstPage)
        {
            try
            {
                // Each call appends a new page to the current `PdfSection`, sized from the shared
                // parameters.
                var pdfPage = PdfSection.AddPage();
                pdfPage.Height = Params.PageHeight;
                pdfPage.Width = Params.PageWidth;
                pdfPage.AddCanvas(0f, 0f).Pen = Params.LinePen;

                // Титульный бланк страницы
                AddImage(pdfPage, Params.Images["page_25"], 60, 18, 88, true);
                AddText(pdfPage, 209, 23, "ИНН", Params.NormalTextStyle);

                // ИНН
                var инн = string.Empty;
                // The filer's IDs come from the whole-file object. An individual has only an INN,
                // so KPP stays empty. A legal entity supplies both. Any other or missing filer
                // type leaves both fields empty.
                var кпп = string.Empty;
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var svNP = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                    if (svNP != null)
                    {
                        инн = svNP.ИННФЛ;
                    }
                    else
                    {
                        var svNpul = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                        if (svNpul != null)
                        {
                            инн = svNpul.ИННЮЛ;
                            кпп = svNpul.КПП;
                        }
                    }
                }
                // Arguments after the style table are x, y, number of cells and the text: 12 cells
                // for the INN, 9 for the KPP.
                AddFormTable(ref pdfPage, Params.TableParams, 245, 18, 12, инн);        
                AddText(pdfPage, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 245, 48, 9, кпп);
                AddText(pdfPage, 420, 53, "Стр.", Params.NormalTextStyle);               
                // The page number is printed into 3 cells.
                AddFormTable(ref pdfPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));        
                AddText(pdfPage, 671, 101, "Индекс 0000120", Params.BoldTextStyle);  
                AddText(pdfPage, 0, 118, new[]
                {
                    "Раздел 12. Сведения из счетов-фактур, выставленных лицами, указанными в пункте 5 статьи 173 Налогового",
                    "кодекса Российской Федерации"
                }, Params.LessTitleTextStyle, TextAlignment.Center);    
                              
                AddText(pdfPage, 504, 133, "1", Params.BoldTextStyle6);
                AddText(pdfPage, 129, 155, "Показатели", Params.ItalicTextStyle);
                AddText(pdfPage, 159, 172, "1", Params.ItalicTextStyle);
                AddText(pdfPage, 302, 155, "Код строки", Params.ItalicTextStyle);           
                AddText(pdfPage, 328, 172, "2", Params.ItalicTextStyle);
                AddText(pdfPage, 509, 155, "Значения показателей", Params.ItalicTextStyle);
                AddText(pdfPage, 564, 172, "3", Params.ItalicTextStyle);
                
                // Признак актуальности ранее представленных сведений
                AddText(pdfPage, 19, 196, new[] {"Признак актуальности ранее представленных","сведений"}, Params.NormalTextStyle);           
                AddText(pdfPage, 321, 203, "001", Params.NormalTextStyle);
                AddText(pdfPage, 73, 209, "2", Params.LessTextStyle6);
                // The extra flag is true for every page after the first, matching printed footnote
                // 2: the value goes on the first page only.
                AddFormTable(ref pdfPage, Params.TableParams, 358, 194, 1, признСвед11, !firstPage);
                
                // Номер насчета фактуры
                AddText(pdfPage, 19, 282, new[] { "Номер счета-фактуры" }, Params.NormalTextStyle);
                AddText(pdfPage, 321, 282, "020", Params.NormalTextStyle);
                // `page` can be null here. A missing number then becomes an empty string, which
                // keeps the `Length` checks below from throwing.
                var номСчФ = Helper.GetPropValue<string>(page, "НомСчФ") ?? string.Empty;
                // Long numbers are split across two rows: the first 44 characters go in the
                // 22-cell row and the rest in the 40-cell row below. A 50-character number puts 44
                // characters above and 6 below.
                AddFormTable(ref pdfPage, Params.TableParams, 358, 275, 22,
                    номСчФ.Length > 44 ? номСчФ.Substring(0, 44) : номСчФ, false, 1f, 8);
                var splitString = номСчФ.Length > 44 ? номСчФ.Substring(44) : string.Empty;
                AddFormTable(ref pdfPage, Params.TableParams, 16, 309, 40, splitString, false, 6f, 8);

                // Дата
                var точкиДата = (Helper.GetPropValue<string>(page, "ДатаСчФ") ?? string.Empty).Split('.');
                AddText(pdfPage, 19, 546, "Дата счета-фактуры", Params.NormalTextStyle);            
                AddText(pdfPage, 321, 546, "030", Params.NormalTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 358, 540, 2, точкиДата.Any() ? точкиДата[0] ?? string.Empty : string.Empty);
                AddText(pdfPage, 404, 544, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 415, 540, 2, точкиДата.Count() > 1 ? точкиДата[1] ?? string.Empty : string.Empty);
                AddText(pdfPage, 461, 544, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 472, 540, 4, точкиДата.Count() > 2 ? точкиДата[2] ?? string.Empty : string.Empty);     
                
                // ИНН/КПП покупателя
                AddText(pdfPage, 19, 607, new[] { "ИНН / КПП покупателя" }, Params.NormalTextStyle);
                AddText(pdfPage, 321, 606, "040", Params.NormalTextStyle);
                // Despite the names, these hold the buyer's IDs, taken from `СвПокуп`. An
                // individual buyer gives INN only, a legal-entity buyer gives INN and KPP.
                var innSeller = string.Empty;
                var kppSeller = string.Empty;
                if (page != null && page.СвПокуп != null)
                {
                    var svSel = page.СвПокуп.Item as СвУчСдТипСведИП;
                    if (svSel != null)
                    {
                        innSeller = svSel.ИННФЛ;
                    }
                    else
                    {
                        var svSelCompany = page.СвПокуп.Item as СвУчСдТипСведЮЛ;
                        if (svSelCompany != null)
                        {
                            innSeller = svSelCompany.ИННЮЛ;
                            kppSeller = svSelCompany.КПП;
                        }
                    }
                }
                // The final argument is true whenever the value is empty, so empty INN and KPP
                // cells are drawn in that alternate mode.
                AddFormTable(ref pdfPage, Params.TableParams, 358, 600, 12, innSeller, string.IsNullOrEmpty(innSeller));
                AddText(pdfPage, 591, 601, "/", Params.BigTextStyle16);            
                AddFormTable(ref pdfPage, Params.TableParams, 604, 600, 9, kppSeller, string.IsNullOrEmpty(kppSeller));      
                
                // Коды валюты
                AddText(pdfPage, 19, 667, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                AddText(pdfPage, 322, 667, "050", Params.NormalTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 358, 661, 3, Helper.GetPropValue<string>(page, "ОКВ"));

                // Стоимость 
                AddText(pdfPage, 19, 723, new[] { "Стоимость товаров (работ, услуг),", "имущественных прав без налога - всего" }, Params.NormalTextStyle);
                AddText(pdfPage, 322, 727, "060", Params.NormalTextStyle);
                // Each amount is split at the decimal point into an integer part (17 cells) and a
                // fraction (2 cells). For example, "1234.50" prints "1234" and "50", while "1000"
                // leaves the fraction cells empty.
                var стоимостьТовБезНал = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимТовБНалВс");
                var точкиСтоимостьТовБезНал = стоимостьТовБезНал == null ? new string[] {} : стоимостьТовБезНал.Split('.');
                AddFormTable(ref pdfPage, Params.TableParams, 358, 721, 17, точкиСтоимостьТовБезНал.Any() ? точкиСтоимостьТовБезНал[0] : string.Empty);
                AddText(pdfPage, 687, 725, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 698, 721, 2, точкиСтоимостьТовБезНал.Count() > 1 ? точкиСтоимостьТовБезНал[1] : string.Empty);
                
                // Налог
                AddText(pdfPage, 19, 792, new[] { "Сумма налога, предъявляемая покупателю" }, Params.NormalTextStyle);
                AddText(pdfPage, 322, 792, "070", Params.NormalTextStyle);
                var суммаНалПокуп = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СумНалПокуп");
                var точкиСсуммаНалПокуп = суммаНалПокуп == null ? new string[] { } : суммаНалПокуп.Split('.');
                AddFormTable(ref pdfPage, Params.TableParams, 358, 786, 17, точкиСсуммаНалПокуп.Any() ? точкиСсуммаНалПокуп[0] : string.Empty);
                AddText(pdfPage, 687, 790, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 698, 786, 2, точкиСсуммаНалПокуп.Count() > 1 ? точкиСсуммаНалПокуп[1] : string.Empty);
                
                // Стоимость с налогом
                AddText(pdfPage, 19, 848, new[] { "Стоимость товаров (работ, услуг),", "имущественных прав с налогом - всего" }, Params.NormalTextStyle);
                AddText(pdfPage, 322, 852, "080", Params.NormalTextStyle);
                // The same split is applied again, to the gross amount.
                var стоимостьТовСНал = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимТовСНалВс");
                var точкиСтоимостьТовСНал = стоимостьТовСНал == null ? new string[] { } : стоимостьТовСНал.Split('.');
                AddFormTable(ref pdfPage, Params.TableParams, 358, 847, 17, точкиСтоимостьТовСНал.Any() ? точкиСтоимостьТовСНал[0] : string.Empty);
                AddText(pdfPage, 687, 851, ".", Params.TitleTextStyle);
                AddFormTable(ref pdfPage, Params.TableParams, 698, 847, 2, точкиСтоимостьТовСНал.Count() > 1 ? точкиСтоимостьТовСНал[1] : string.Empty);
                
                // Снизу не обязательные сноски
                AddText(pdfPage, 58, 1008, "1", Params.LessTextStyle6);
                AddText(pdfPage, 65, 1010, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
                AddText(pdfPage, 58, 1022, "2", Params.LessTextStyle6);
                AddText(pdfPage, 65, 1024, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
        
                // Вызываем событие завершения формирования страницы
                PdfSection = Progress(PdfSection, 0);
                return true;
            }
            catch (Exception ex)
            {
                // The `ProcException` wrapper repeats the section-12 message prefix around errors
                // from drawing a single page.
                throw new Exception(Helper.ProcException(@"Ошибка при обработке раздела 12: ", ex));
            }
        }
    }
}
