/*
 * Renders section 12 of the VAT return as one PDF page per ВыстСчФ_173.5 invoice element, or one
 * blank page if the file has none. CountPages must run first: it scans the shared input stream,
 * adds one page per invoice to Params.TotalPages, and rewinds the stream. MakePdf then reads the
 * same stream from the start. It takes the ПризнСвед12 and НомКорр attributes from the Документ
 * element once and deserializes each invoice element in turn. It hands each invoice to
 * ProcSection, which draws the header, taxpayer ИНН/КПП, invoice fields and footnotes on a new
 * page and reports progress.
 */
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using XmlToPdf.Helpers;
using NDS_1_506;
using NDS_12_506;

namespace XmlToPdf.Section
{
    public class Section12_506 : SectionBase
    {
        public Section12_506(Stream inputStream, GlobalParams globalParams, Func<Infragistics.Documents.Reports.Report.Section.ISection, int, Infragistics.Documents.Reports.Report.Section.ISection> progress, Infragistics.Documents.Reports.Report.Section.ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
            
        }

        /// <summary>
        /// Подсчет кол-ва страниц в разделе 12
        /// </summary>
        /// <param name="terminate"></param>
        /// <returns></returns>
        public override bool CountPages(NDS_1_506.Файл nds, ref bool terminate)
        {
            try
            {
                // is12 records whether any invoice element was found; when there is none the
                // section still takes one page, which MakePdf later draws with a null invoice.
                bool is12 = false;
                using (XmlReader xReader = XmlReader.Create(inputStream))
                {
                    // ReadToFollowing only moves forward through the whole document, so each
                    // ВыстСчФ_173.5 element adds exactly one page; three elements give three
                    // pages.
                    while (xReader.ReadToFollowing("ВыстСчФ_173.5"))
                    {
                        is12 = true;
                        Params.TotalPages++;
                    }
                }

                if (!is12)
                    Params.TotalPages++;

                // Rewinding is required because MakePdf opens a new reader on the same stream; an
                // XmlReader created from a Stream without settings does not close that stream when
                // disposed, so the Seek still works here.
                inputStream.Seek(0, SeekOrigin.Begin);

                return true;
            }
            catch (Exception ex)
            {
                // Any counting failure is rethrown as a plain Exception whose message is built by
                // Helper.ProcException from this prefix and the original exception.
                throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 12: ", ex));
            }
        }

        /// <summary>
        /// Создание pdf документа для раздела 12
        /// </summary>
        /// <param name="terminate"></param>
        /// <returns></returns>
        public override bool MakePdf(NDS_1_506.Файл nds, ref bool terminate)
        {
            try
            {
                // Returns before any page is drawn if cancellation was already requested; the loop
                // below checks the flag again before every invoice.
                if (terminate) return false;

                using (XmlReader xReader = XmlReader.Create(inputStream))
                {
                    // The serializer is given an explicit root named ВыстСчФ_173.5 so that each
                    // invoice element can be deserialized on its own as ФайлДокументВыстСчФ_1735.
                    XmlRootAttribute root = new XmlRootAttribute();
                    root.ElementName = "ВыстСчФ_173.5";
                    root.IsNullable = true;
                    XmlSerializer ser = Helper.GetSerializer(typeof(ФайлДокументВыстСчФ_1735), root);

                    // The attributes are read from the Документ element before the invoice loop,
                    // because the reader only moves forward and cannot return to them later.
                    xReader.ReadToFollowing("Документ");
                    string признСвед11 = xReader.GetAttribute("ПризнСвед12");
                    string номКорр = xReader.GetAttribute("НомКорр");

                    // firstPage is true only for the first invoice, so ProcSection can draw field
                    // 001 differently on every later page.
                    bool firstPage = true;
                    bool isSection = false;
                    while (xReader.ReadToFollowing("ВыстСчФ_173.5")) //ищем все блоки
                    {
                        isSection = true;
                        if (terminate)
                            return false;

                        // ReadSubtree limits the serializer to the current invoice element, and
                        // the outer reader then continues searching for the next ВыстСчФ_173.5.
                        ФайлДокументВыстСчФ_1735 h = (ФайлДокументВыстСчФ_1735)ser.Deserialize(xReader.ReadSubtree());

                        ProcSection(nds, h, признСвед11, номКорр, firstPage);

                        firstPage = false;
                    }

                    // With no invoices, one page is still drawn with a null invoice and firstPage
                    // true, matching the single page counted by CountPages.
                    if (!isSection)
                        ProcSection(nds, null, признСвед11, номКорр, true);
                }

                return true;
            }
            catch (InvalidOperationException ex)
            {
                // XmlSerializer reports deserialization errors as InvalidOperationException and
                // malformed XML surfaces as XmlException; both become NdsException with code 7 and
                // the original message.
                throw new NdsException(7, ex.Message);
            }
            catch (XmlException ex)
            {
                throw new NdsException(7, ex.Message);
            }
            catch (Exception ex)
            {
                // Every other failure is wrapped with a section-12 prefix through
                // Helper.ProcException.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 12: ", ex));
            }
        }

        /// <summary>
        /// Обработка раздела 12
        /// </summary>
        /// <returns></returns>
        private bool ProcSection(NDS_1_506.Файл nds, ФайлДокументВыстСчФ_1735 page, string признСвед11, string номКорр, bool firstPage)
        {
            // Draws one page for one invoice; page is null for the blank page, and nds is checked
            // for null before the taxpayer block is read.
            try
            {
                //Создаем страницу
                var pdf = PdfSection.AddPage();

                //выставляем ширину и высоту
                pdf.Height = Params.PageHeight;
                pdf.Width = Params.PageWidth;

                // Create a new canvas (drawing area) for the page
                var bounds = pdf.AddCanvas(0, 0);
                bounds.Pen = Params.LinePen;

                //Первый штрих-код
                AddBarcodeWithBlackSquares(pdf, Params.Images["s12p0_506"], 20, 18);
                AddText(pdf, 229, 23, "ИНН", Params.NormalTextStyle);

                string инн = string.Empty;
                string кпп = string.Empty;
                // ИНН comes from the natural-person or legal-entity variant of СвНП.Item; only the
                // legal-entity variant carries a КПП, so for a natural person КПП stays empty.
                if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
                {
                    ФайлДокументСвНПНПФЛ нп_фл = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (нп_фл != null)
                        инн = нп_фл.ИННФЛ;
                    else 
                    {
                        ФайлДокументСвНПНПЮЛ нп_юл = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (нп_юл != null)
                        {
                            инн = нп_юл.ИННЮЛ;
                            кпп = нп_юл.КПП;
                        }
                    }
                }
                    
                AddFormTable(ref pdf, Params.TableParams, 265, 18, 12, инн);
                AddText(pdf, 229, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 265, 48, 9, кпп);
                AddText(pdf, 440, 53, "Стр.", Params.NormalTextStyle);
                // The page number is zero-padded to fill the three cells, so page 7 prints as 007.
                AddFormTable(ref pdf, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture)); 

                AddText(pdf, 671, 101, "Индекс 0000120", Params.BoldTextStyle);

                AddText(pdf, 0, 118, new string[]{"Раздел 12. Сведения из счетов-фактур, выставленных лицами, указанными в пункте 5 статьи 173 Налогового", "кодекса Российской Федерации"}, Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);
                AddText(pdf, 504, 133, "1", Params.BoldTextStyle6);

                AddText(pdf, 129, 155, "Показатели", Params.ItalicTextStyle);
                AddText(pdf, 159, 172, "1", Params.ItalicTextStyle);
                AddText(pdf, 302, 155, "Код строки", Params.ItalicTextStyle);
                AddText(pdf, 328, 172, "2", Params.ItalicTextStyle);
                AddText(pdf, 509, 155, "Значения показателей", Params.ItalicTextStyle);
                AddText(pdf, 564, 172, "3", Params.ItalicTextStyle);

                AddText(pdf, 19, 196, new string[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
                AddText(pdf, 321, 203, "001", Params.NormalTextStyle);
                AddText(pdf, 73, 209, "2", Params.LessTextStyle6);

                // The last argument is true on every page after the first; footnote 2 printed
                // below states this value is given on the first page and a dash on the others.
                AddFormTable(ref pdf, Params.TableParams, 358, 194, 1, признСвед11, !firstPage);

                AddText(pdf, 19, 282, new string[] { "Номер счета-фактуры" }, Params.NormalTextStyle);
                AddText(pdf, 321, 282, "020", Params.NormalTextStyle);
                string номСчФ = Helper.GetPropValue<string>(page, "НомСчФ") ?? string.Empty;
                AddFormTable(ref pdf, Params.TableParams, 358, 275, 22, номСчФ.Length > 44 ? номСчФ.Substring(0, 44) : номСчФ);

                string номСчФ_ = номСчФ.Length > 44 ? номСчФ.Substring(44) : string.Empty;
                AddFormTable(ref pdf, Params.TableParams, 16, 309, 40, номСчФ_, false, 6f);

                // ДатаСчФ is split on dots into day, month and year parts, and each table is
                // filled only if its part exists; a value without dots fills only the day table
                // and a missing value leaves all three empty.
                var датаСчФ = Helper.GetPropValue<string>(page, "ДатаСчФ") == null ? new string[] { } : Helper.GetPropValue<string>(page, "ДатаСчФ").Split('.');
                AddText(pdf, 19, 546, "Дата счета-фактуры", Params.NormalTextStyle);
                AddText(pdf, 321, 546, "030", Params.NormalTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 358, 540, 2, датаСчФ.Any() ? датаСчФ[0] ?? string.Empty : string.Empty);
                AddText(pdf, 404, 544, ".", Params.TitleTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 415, 540, 2, датаСчФ.Count() > 1 ? датаСчФ[1] ?? string.Empty:string.Empty);
                AddText(pdf, 461, 544, ".", Params.TitleTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 472, 540, 4, датаСчФ.Count() > 2 ? датаСчФ[2] ?? string.Empty : string.Empty);

                AddText(pdf, 19, 607, new string[] { "ИНН / КПП покупателя" }, Params.NormalTextStyle);
                AddText(pdf, 321, 606, "040", Params.NormalTextStyle);

                var инн_ = string.Empty;
                var кпп_ = string.Empty;
                // The buyer is read the same way as the taxpayer: an individual entrepreneur gives
                // only an ИНН, a legal entity gives ИНН and КПП, and anything else leaves both
                // empty.
                if (page != null && page.СвПокуп != null)
                {
                    СвУчСдТипСведИП инн_fl = page.СвПокуп.Item as СвУчСдТипСведИП;
                    if (инн_fl != null)
                        инн_ = инн_fl.ИННФЛ;
                    else 
                    {
                        СвУчСдТипСведЮЛ инн_yl = page.СвПокуп.Item as СвУчСдТипСведЮЛ;
                        if (инн_yl != null)
                        {
                            инн_ = инн_yl.ИННЮЛ;
                            кпп_ = инн_yl.КПП;
                        }
                    }
                }
                // The last argument is true whenever the value is empty, for example the КПП of an
                // individual entrepreneur.
                AddFormTable(ref pdf, Params.TableParams, 358, 600, 12, инн_, string.IsNullOrEmpty(инн_));
                AddText(pdf, 591, 601, "/", Params.BigTextStyle16);
                AddFormTable(ref pdf, Params.TableParams, 604, 600, 9, кпп_, string.IsNullOrEmpty(кпп_));

                AddText(pdf, 19, 667, new string[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
                AddText(pdf, 322, 667, "050", Params.NormalTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 358, 661, 3, Helper.GetPropValue<string>(page, "ОКВ"));

                AddText(pdf, 19, 723, new string[] { "Стоимость товаров (работ, услуг),", "имущественных прав без налога - всего" }, Params.NormalTextStyle);
                AddText(pdf, 322, 727, "060", Params.NormalTextStyle);
                // Amounts are split on the decimal point into a 17-cell whole part and a 2-cell
                // fraction: 1500.25 gives 1500 and 25, while 1500 gives 1500 and empty fraction
                // cells. With a null invoice both parts are empty.
                var стоимТовБНалВс = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимТовБНалВс");
                var стоТБНВ = стоимТовБНалВс == null ? new string[] { } : стоимТовБНалВс.Split('.');
                AddFormTable(ref pdf, Params.TableParams, 358, 721, 17, стоТБНВ.Any() ? стоТБНВ[0] : string.Empty);
                AddText(pdf, 687, 725, ".", Params.TitleTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 698, 721, 2, стоТБНВ.Count() > 1 ? стоТБНВ[1] : string.Empty);

                AddText(pdf, 19, 792, new string[] { "Сумма налога, предъявляемая покупателю" }, Params.NormalTextStyle);
                AddText(pdf, 322, 792, "070", Params.NormalTextStyle);
                var сумНалПокуп = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СумНалПокуп");
                var сумНП = сумНалПокуп == null ? new string[] { } : сумНалПокуп.Split('.');
                AddFormTable(ref pdf, Params.TableParams, 358, 786, 17, сумНП.Any() ? сумНП[0] : string.Empty);
                AddText(pdf, 687, 790, ".", Params.TitleTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 698, 786, 2, сумНП.Count() > 1 ? сумНП[1] : string.Empty);

                AddText(pdf, 19, 848, new string[] { "Стоимость товаров (работ, услуг),", "имущественных прав с налогом - всего" }, Params.NormalTextStyle);
                AddText(pdf, 322, 852, "080", Params.NormalTextStyle);
                var стоимТовСНалВс = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимТовСНалВс");
                var стоТСНВ = стоимТовСНалВс == null ? new string[] { } : стоимТовСНалВс.Split('.');
                AddFormTable(ref pdf, Params.TableParams, 358, 847, 17, стоТСНВ.Any() ? стоТСНВ[0] : string.Empty);
                AddText(pdf, 687, 851, ".", Params.TitleTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 698, 847, 2, стоТСНВ.Count() > 1 ? стоТСНВ[1] : string.Empty);


                // Footnote texts matching the superscript marks 1 and 2 drawn beside the section
                // title and field 001.
                AddText(pdf, 58, 978, "1", Params.LessTextStyle6);
                AddText(pdf, 65, 980, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);

                AddText(pdf, 58, 992, "2", Params.LessTextStyle6);
                AddText(pdf, 65, 994, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                AddBlackSquaresAtBottom(pdf);
                // Progress may return a different section object, so its result replaces
                // PdfSection before the next page is added.
                PdfSection = Progress(PdfSection, 0);

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 12: ", ex));
            }
        } 
    }
}
