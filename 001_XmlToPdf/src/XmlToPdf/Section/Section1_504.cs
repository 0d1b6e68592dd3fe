using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using NDS_1;
using System;
using System.Globalization;
using System.IO;
using XmlToPdf.Helpers;

// ReSharper disable once CheckNamespace
namespace XmlToPdf.Section
{
    /// <summary>
    /// Раздел 1. Сумма НДС, подлурую к уплате в бюджет (возмещению из бюджета), по данным налогоплательщика (заполняется налогоплательщиком)
    /// </summary>
    public class Section1_504 : SectionBase
    {
        public Section1_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        { }

        #region Public Methods

        /// <summary>
        /// Adds exactly one page when Params.BlankPages is set or IsBlankSection() returns false,
        /// because MakePdf always draws a single page.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                if (Params.BlankPages || !IsBlankSection())
                {
                    Params.TotalPages++;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 1: ", ex));
            }
        }

        /// <summary>
        /// Unlike Section 2, this method ignores terminate and always draws its page; it returns
        /// true unless an exception is thrown.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            try
            {
                ISectionPage page = PdfSection.AddPage();
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;
                var panel = page.AddCanvas(0, 0);
                panel.Pen = Params.LinePen;

                AddImage(page, Params.Images["page_1"], 60, 18, 88, true);

                AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                string inn = string.Empty;
                string kpp = string.Empty;
                // Uses the same ФЛ/ЮЛ choice as Section 2: an ФЛ supplies only ИНН, an ЮЛ supplies
                // ИНН and КПП, and anything else leaves both blank.
                if (nds.Документ != null && nds.Документ.СвНП != null)
                {
                    ФайлДокументСвНПНПФЛ fl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (fl != null)
                    {
                        inn = fl.ИННФЛ;
                    }
                    else
                    {
                        ФайлДокументСвНПНПЮЛ ul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (ul != null)
                        {
                            inn = ul.ИННЮЛ;
                            kpp = ul.КПП;
                        }
                    }
                }
                AddFormTable(ref page, Params.TableParams, 245, 18, 12, inn, false, 1);
                
                AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 245, 48, 9, kpp, false, 1);

                AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));


                AddText(page, 0, 99, new[]{"Раздел 1. Сумма налога,", "подлежащая уплате в бюджет (возмещению из бюджета),", 
                    "по данным налогоплательщика"}, Params.TitleTextStyle, TextAlignment.Center);

                AddText(page, 150, 159, "Показатели", Params.ItalicTextStyle);
                AddText(page, 179, 174, "1", Params.ItalicTextStyle);
                AddText(page, 332, 159, "Код строки", Params.ItalicTextStyle);
                AddText(page, 358, 174, "2", Params.ItalicTextStyle);
                AddText(page, 529, 159, "Значения показателей", Params.ItalicTextStyle);
                AddText(page, 585, 174, "3", Params.ItalicTextStyle);

                AddText(page, 30, 250, "Код по ОКТМО", Params.NormalTextStyle);
                AddText(page, 353, 250, "010", Params.NormalTextStyle);
                // Values are looked up by dotted property path on the whole Файл object instead of
                // being navigated by hand, so no null checks along Документ.НДС.СумУплНП are
                // written here.
                AddFormTable(ref page, Params.TableParams, 388, 248, 11, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.ОКТМО"), false, 1);

                AddText(page, 30, 310, "Код бюджетной классификации", Params.NormalTextStyle);
                AddText(page, 353, 310, "020", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 308, 20, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.КБК"), false, 1);

                AddText(page, 30, 371, new[] { "Сумма налога, подлежащая уплате в бюджет в", "соответствии с пунктом 5 статьи 173 Налогового", "кодекса Российской Федерации" }, Params.NormalTextStyle);
                AddText(page, 353, 371, "030", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 369, 14, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1735"), false, 1);

                bool isPayment = false;
                try
                {
                    if (Convert.ToDouble(Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1731"), CultureInfo.InvariantCulture) >= 0)
                    {
                        isPayment = true;
                    }
                }
                catch (Exception)
                {
                }

                AddText(page, 30, 449, new[] { "Сумма налога, подлежащая уплате в бюджет в", "соответствии с пунктом 1 статьи 173 Налогового", "кодекса Российской Федерации" }, Params.NormalTextStyle);
                AddText(page, 30, 490, new[] { "(величина разницы суммы строк 200 раздела 3, 130 раздела 4, 160", "раздела 6 и суммы строк 210 раздела 3, 120 раздела 4, 080", "раздела 5, 090 раздела 5, 170 раздела 6 >= 0)" }, Params.LessTextStyle);
                AddText(page, 353, 449, "040", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 447, 14, isPayment ? Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1731") : string.Empty, false, 1);

                AddText(page, 30, 559, new[] { "Сумма налога, исчисленная к возмещению из", "бюджета в соответствии с пунктом 2 статьи 173", "кодекса Российской Федерации" }, Params.NormalTextStyle);
                AddText(page, 30, 600, new[] { "(величина разницы суммы строк 200 раздела 3, 130 раздела 4, 160", "раздела 6 и суммы строк 210 раздела 3, 120 раздела 4, 080", "раздела 5, 090 раздела 5, 170 раздела 6 < 0)" }, Params.LessTextStyle);
                AddText(page, 353, 559, "050", Params.NormalTextStyle);
                string sum1731 = Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1731");
                AddFormTable(ref page, Params.TableParams, 388, 557, 14, isPayment ? string.Empty : sum1731.StartsWith("-") ? sum1731.Substring(1) : sum1731, false, 1);

                AddText(page, 30, 669, new[] { "Регистрационный номер договора инвестиционного", "товарищества" }, Params.NormalTextStyle);
                AddText(page, 353, 669, "060", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 667, 10, Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.НомДогИТ"), false, 1);

                AddText(page, 30, 734, new[] { "Дата начала действия договора инвестиционного", "товарищества" }, Params.NormalTextStyle);
                AddText(page, 353, 734, "070", Params.NormalTextStyle);
                DateTime startDate;
                // If TryParse fails, startDate is left as DateTime.MinValue, and every date cell
                // below is then left empty.
                DateTime.TryParse(Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.ДатаНачДогИТ"), out startDate);
                // The date is split into two-digit day and month and four-digit year cells, with
                // dots drawn between them; for example, 7 March 2015 becomes "07", "03", "2015".
                AddFormTable(ref page, Params.TableParams, 388, 732, 2, startDate == DateTime.MinValue ? string.Empty : startDate.Day.ToString("00"), false, 1);
                AddText(page, 434, 736, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 445, 732, 2, startDate == DateTime.MinValue ? string.Empty : startDate.Month.ToString("00"), false, 1);
                AddText(page, 491, 736, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 502, 732, 4, startDate == DateTime.MinValue ? string.Empty : startDate.Year.ToString("0000"), false, 1);

                AddText(page, 30, 799, new[] { "Дата окончания действия договора", "инвестиционного товарищества" }, Params.NormalTextStyle);
                AddText(page, 353, 799, "080", Params.NormalTextStyle);
                DateTime endDate;
                // The end date follows the same rules: a failed parse leaves DateTime.MinValue,
                // which leaves the day, month and year cells empty.
                DateTime.TryParse(Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.ДатаКонДогИТ"), out endDate);
                AddFormTable(ref page, Params.TableParams, 388, 797, 2, endDate == DateTime.MinValue ? string.Empty : endDate.Day.ToString("00"), false, 1);
                AddText(page, 434, 801, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 445, 797, 2, endDate == DateTime.MinValue ? string.Empty : endDate.Month.ToString("00"), false, 1);
                AddText(page, 491, 801, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 502, 797, 4, endDate == DateTime.MinValue ? string.Empty : endDate.Year.ToString("0000"), false, 1);

                AddText(page, 191, 1070, "Достоверность и полноту сведений, указанных на данной странице, подтверждаю:", Params.LessTextStyle8);
                // Draws the signature underline from x 188 to 341 at y 1102 straight onto the
                // canvas, converting pixel positions to points and scaling them by
                // Params.SizeCoef; the date underline below does the same for x 453 to 605.
                panel.DrawLine(Utilities.PixelsToPoints(188, true) * Params.SizeCoef, Utilities.PixelsToPoints(1102, false) * Params.SizeCoef, Utilities.PixelsToPoints(341, true) * Params.SizeCoef, Utilities.PixelsToPoints(1102, false) * Params.SizeCoef);
                AddText(page, 351, 1085, "(подпись)", Params.LessTextStyle8);
                panel.DrawLine(Utilities.PixelsToPoints(453, true) * Params.SizeCoef, Utilities.PixelsToPoints(1102, false) * Params.SizeCoef, Utilities.PixelsToPoints(605, true) * Params.SizeCoef, Utilities.PixelsToPoints(1102, false) * Params.SizeCoef);
                AddText(page, 616, 1085, "(дата)", Params.LessTextStyle8);

                // PdfSection is replaced by whatever the Progress callback returns, which follows
                // the same convention as Section 2.
                PdfSection = Progress(PdfSection, 0);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure on the page is rethrown as a new exception with the "раздел 1"
                // prefix; only the message text from Helper.ProcException is kept.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 1: ", ex));
            }
        }

    #endregion
}
}
