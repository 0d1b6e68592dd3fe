/*
 * Draws the single page of section 1 of the VAT return. It shows the taxpayer ИНН/КПП and page
 * number, the tax payable under points 5 and 1 of article 173 or refundable under point 2, the
 * investment partnership contract number and dates, and signature and date lines. All values come
 * from the already deserialized nds object by property path through Helper.GetPropValue; nothing
 * is read from the input stream. CountPages adds a page when BlankPages is set or
 * IsBlankSection returns false, as MakePdf always draws the page.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using NDS_1_505;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    public class Section1_505 : SectionBase
    {
        public Section1_505(Stream inputStream, GlobalParams globalParams, Func<Infragistics.Documents.Reports.Report.Section.ISection, int, Infragistics.Documents.Reports.Report.Section.ISection> progress, Infragistics.Documents.Reports.Report.Section.ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
            
        }

        /// <summary>
        /// Подсчет кол-ва страниц в разделе 1
        /// </summary>
        /// <returns></returns>
        public override bool CountPages(NDS_1_505.Файл nds, ref bool terminate)
        {
            try
            {
                // The page is counted when Params.BlankPages is set or
                // IsBlankSection returns false; in every other case TotalPages is left unchanged.
                if(Params.BlankPages || !IsBlankSection())
                    Params.TotalPages++;

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 1: ", ex));
            }
        }

        /// <summary>
        /// nds is dereferenced without a null check, so callers must pass a deserialized file; the
        /// terminate flag is not consulted here.
        /// </summary>
        public override bool MakePdf(NDS_1_505.Файл nds, ref bool terminate)
        {
            try
            {
                //Создаем страницу
                var pdf = PdfSection.AddPage();

                //выставляем ширину и высоту
                pdf.Height = Params.PageHeight;
                pdf.Width = Params.PageWidth;

                var bounds = pdf.AddCanvas(0, 0);
                bounds.Pen = Params.LinePen;

                //Первый штрих-код
                AddImage(pdf, Params.Images["s1p0_505"], 60, 18, 88f, true);
                AddText(pdf, 209, 23, "ИНН", Params.NormalTextStyle);

                string инн = string.Empty;
                string кпп = string.Empty;
                // ИНН comes from the natural-person or legal-entity variant of СвНП.Item; only the
                // legal-entity variant supplies a КПП, so for a natural person it stays empty.
                if (nds.Документ != null && nds.Документ.СвНП != null)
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
                AddFormTable(ref pdf, Params.TableParams, 245, 18, 12, инн);
                AddText(pdf, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 245, 48, 9, кпп);
                AddText(pdf, 420, 53, "Стр.", Params.NormalTextStyle);
                // The page number is not zero-padded here: page 2 is passed as 2 into the
                // three-cell table.
                AddFormTable(ref pdf, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                AddText(pdf, 0, 99, new string[]{"Раздел 1. Сумма налога,", "подлежащая уплате в бюджет (возмещению из бюджета),", "по данным налогоплательщика"}, Params.TitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);
                AddText(pdf, 150, 159, "Показатели", Params.ItalicTextStyle);
                AddText(pdf, 179, 174, "1", Params.ItalicTextStyle);
                AddText(pdf, 332, 159, "Код строки", Params.ItalicTextStyle);
                AddText(pdf, 358, 174, "2", Params.ItalicTextStyle);
                AddText(pdf, 529, 159, "Значения показателей", Params.ItalicTextStyle);
                AddText(pdf, 585, 174, "3", Params.ItalicTextStyle);

                AddText(pdf, 30, 250, "Код по ОКТМО", Params.NormalTextStyle);
                AddText(pdf, 353, 250, "010", Params.NormalTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 388, 248, 11, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.ОКТМО"));

                AddText(pdf, 30, 310, "Код бюджетной классификации", Params.NormalTextStyle);
                AddText(pdf, 353, 310, "020", Params.NormalTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 388, 308, 20, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.КБК"));


                AddText(pdf, 30, 371, new string[] { "Сумма налога, подлежащая уплате в бюджет в", "соответствии с пунктом 5 статьи 173 Налогового", "кодекса Российской Федерации" }, Params.NormalTextStyle);
                AddText(pdf, 353, 371, "030", Params.NormalTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 388, 369, 14, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1735"));

                bool is040 = false;
                try
                {
                    if(System.Convert.ToDouble(Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1731"), CultureInfo.InvariantCulture) >= 0)
                        is040 = true;

                }
                catch (Exception) { }
                AddText(pdf, 30, 449, new string[] { "Сумма налога, подлежащая уплате в бюджет в", "соответствии с пунктом 1 статьи 173 Налогового", "кодекса Российской Федерации" }, Params.NormalTextStyle);
                AddText(pdf, 30, 490, new string[] { "(величина разницы суммы строк 200 раздела 3, 130 раздела 4, 160", "раздела 6 и суммы строк 210 раздела 3, 120 раздела 4, 080", "раздела 5, 090 раздела 5, 170 раздела 6 >= 0)" }, Params.LessTextStyle);

                AddText(pdf, 353, 449, "040", Params.NormalTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 388, 447, 14, is040 ? Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1731") : string.Empty);

                AddText(pdf, 30, 559, new string[] { "Сумма налога, исчисленная к возмещению из", "бюджета в соответствии с пунктом 2 статьи 173", "Налогового кодекса Российской Федерации" }, Params.NormalTextStyle);
                AddText(pdf, 30, 600, new string[] { "(величина разницы суммы строк 200 раздела 3, 130 раздела 4, 160", "раздела 6 и суммы строк 210 раздела 3, 120 раздела 4, 080", "раздела 5, 090 раздела 5, 170 раздела 6 < 0)" }, Params.LessTextStyle);
                AddText(pdf, 353, 559, "050", Params.NormalTextStyle);
                var сумПУ1731 = Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1731");
                AddFormTable(ref pdf, Params.TableParams, 388, 557, 14, is040 ? string.Empty : сумПУ1731.StartsWith("-") ? сумПУ1731.Substring(1) : сумПУ1731);


                AddText(pdf, 30, 669, new string[] { "Регистрационный номер договора инвестиционного", "товарищества" }, Params.NormalTextStyle);
                AddText(pdf, 353, 669, "060", Params.NormalTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 388, 667, 10, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.НомДогИТ"));

                AddText(pdf, 30, 734, new string[] { "Дата начала действия договора инвестиционного", "товарищества" }, Params.NormalTextStyle);
                AddText(pdf, 353, 734, "070", Params.NormalTextStyle);
                DateTime dateContract;
                // If TryParse cannot read the value, dateContract stays at DateTime.MinValue,
                // which the next calls treat as no date and leave all cells empty. Otherwise the
                // day and month are zero-padded to two digits (5 becomes 05) and the year to four.
                // Parsing uses the current culture.
                DateTime.TryParse(Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.ДатаНачДогИТ"), out dateContract);
                AddFormTable(ref pdf, Params.TableParams, 388, 732, 2, dateContract != DateTime.MinValue ? dateContract.Day.ToString("00") : string.Empty);
                AddText(pdf, 434, 736, ".", Params.TitleTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 445, 732, 2, dateContract != DateTime.MinValue ? dateContract.Month.ToString("00") : string.Empty);
                AddText(pdf, 491, 736, ".", Params.TitleTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 502, 732, 4, dateContract != DateTime.MinValue ? dateContract.Year.ToString("0000") : string.Empty);

                AddText(pdf, 30, 799, new string[] { "Дата окончания действия договора", "инвестиционного товарищества" }, Params.NormalTextStyle);
                AddText(pdf, 353, 799, "080", Params.NormalTextStyle);
                DateTime dateEnd;
                // Same handling as the start date: an unparsable end date leaves all three tables
                // empty.
                DateTime.TryParse(Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.ДатаКонДогИТ"), out dateEnd);
                AddFormTable(ref pdf, Params.TableParams, 388, 797, 2, dateEnd != DateTime.MinValue ? dateEnd.Day.ToString("00") : string.Empty);
                AddText(pdf, 434, 801, ".", Params.TitleTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 445, 797, 2, dateEnd != DateTime.MinValue ? dateEnd.Month.ToString("00") : string.Empty);
                AddText(pdf, 491, 801, ".", Params.TitleTextStyle);
                AddFormTable(ref pdf, Params.TableParams, 502, 797, 4, dateEnd != DateTime.MinValue ? dateEnd.Year.ToString("0000") : string.Empty);

                AddText(pdf, 191, 1070, "Достоверность и полноту сведений, указанных на данной странице, подтверждаю:", Params.LessTextStyle8);
                // Signature line: pixel coordinates are converted to points and multiplied by
                // Params.SizeCoef, and both ends share y 1102, so the line is horizontal.
                bounds.DrawLine(Utilities.PixelsToPoints(188, true) * Params.SizeCoef,
                    Utilities.PixelsToPoints(1102, false) * Params.SizeCoef,
                    Utilities.PixelsToPoints(341, true) * Params.SizeCoef,
                    Utilities.PixelsToPoints(1102, false) * Params.SizeCoef);
                AddText(pdf, 351, 1085, "(подпись)", Params.LessTextStyle8);
                
                // Date line, drawn at the same height as the signature line and converted the same
                // way.
                bounds.DrawLine(Utilities.PixelsToPoints(453, true) * Params.SizeCoef, 
                    Utilities.PixelsToPoints(1102, false) * Params.SizeCoef, 
                    Utilities.PixelsToPoints(605, true) * Params.SizeCoef, 
                    Utilities.PixelsToPoints(1102, false) * Params.SizeCoef);
                AddText(pdf, 616, 1085, "(дата)", Params.LessTextStyle8);

                // Progress may return a different section object, so its result replaces
                // PdfSection.
                PdfSection = Progress(PdfSection, 0);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure while drawing is rethrown with a section-1 prefix through
                // Helper.ProcException.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 1: ", ex));
            }
        }
    }
}
