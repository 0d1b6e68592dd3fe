/*
 * Draws the single summary page of section 1 for format 506 declarations: a barcode header, the
 * taxpayer's tax and registration numbers, the page number, the payable or refundable tax rows
 * 010–080 and signature lines. CountPages adds this page to the shared Params.TotalPages counter,
 * and MakePdf later appends the page to PdfSection. Both read the same Params object, which also
 * supplies page size, pens, text styles, images and the current page number. Values are pulled
 * from the deserialized Файл by dotted property paths through Helper.GetPropValue, and the sign of
 * one amount decides whether it prints under code 040 or 050.
 */
namespace XmlToPdf.Section
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Xml.Serialization;
    using Infragistics.Documents.Reports.Graphics;
    using Infragistics.Documents.Reports.Report;
    using Infragistics.Documents.Reports.Report.Section;
    using Infragistics.Win.UltraWinGrid.DocumentExport;
    using NDS_1_506;
    using XmlToPdf.Helpers;

    /// <summary>
    /// Вывод раздела 1.
    /// </summary>
    public class Section1_506 : SectionBase
    {
        /// <summary>
        /// Инициализация.
        /// </summary>
        /// <param name="inputStream">Входной поток xml.</param>
        /// <param name="globalParams">Входные параметры.</param>
        /// <param name="progress">Ход выполнения.</param>
        /// <param name="section">Секция.</param>
        public Section1_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Подстчет количества страниц документа.
        /// </summary>
        /// <param name="nds">Файл.</param>
        /// <param name="terminate">Флаг отмены построения отчета.</param>
        /// <returns>true/false.</returns>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // The page is added to the running total when Params.BlankPages is set or
                // IsBlankSection reports the section as not blank; otherwise the total is left
                // unchanged. The terminate flag is not read here.
                if (Params.BlankPages || !this.IsBlankSection())
                {
                    Params.TotalPages++;
                }

                // Returns true on every path that does not throw.
                return true;
            }
            catch (Exception e)
            {
                // Rethrown as a plain Exception whose message Helper.ProcException builds from
                // this prefix and the caught exception; the caught exception is not attached as
                // InnerException.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 1: ", e));
            }
        }

        /// <summary>
        /// Формирование секции PDF.
        /// </summary>
        /// <param name="nds">Файл.</param>
        /// <param name="terminate">Флаг отмены построения отчета.</param>
        /// <returns>true/false.</returns>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            try
            {
                // Each call appends a new page to PdfSection, sized from Params. The canvas at
                // origin 0,0 carries Params.LinePen, which draws the signature and date lines near
                // the bottom.
                var pdfPage = this.PdfSection.AddPage();
                pdfPage.Height = this.Params.PageHeight;
                pdfPage.Width = this.Params.PageWidth;
                var pageCanvas = pdfPage.AddCanvas(0, 0);
                pageCanvas.Pen = this.Params.LinePen;

                this.AddBarcodeWithBlackSquares(pdfPage, this.Params.Images["s1p0_506"], 20, 18);

                // инн
                this.AddText(pdfPage, 229, 23, "ИНН", this.Params.NormalTextStyle);
                // Both numbers stay empty when Документ or СвНП is null or the item is neither
                // type, so their cells print blank. An individual (ФЛ) supplies only an INN, so
                // КПП is filled only for an organisation (ЮЛ).
                string inn = string.Empty;
                string kpp = string.Empty;
                if (nds.Документ != null && nds.Документ.СвНП != null && nds.Документ.СвНП.Item is ФайлДокументСвНПНПФЛ)
                {
                    inn = ((ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item).ИННФЛ;
                }
                else if (nds.Документ != null && nds.Документ.СвНП != null && nds.Документ.СвНП.Item is ФайлДокументСвНПНПЮЛ)
                {
                    inn = ((ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).ИННЮЛ;
                    kpp = ((ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item).КПП;
                }

                // Cell counts match the field widths on the form: 12 for the INN here, 9 for the
                // КПП and 3 for the page number below.
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 265, 18, 12, inn);

                // кпп
                this.AddText(pdfPage, 229, 53, "КПП", this.Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 265, 48, 9, kpp);

                // стр
                this.AddText(pdfPage, 440, 53, "Стр.", this.Params.NormalTextStyle);
                // D3 pads the page number with zeros to fill all three cells, e.g. page 2 prints
                // as "002".
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 470, 48, 3, this.Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));

                // Раздел 1
                this.AddText(pdfPage, 0, 99, new[] { "Раздел 1. Сумма налога,", "подлежащая уплате в бюджет (возмещению из бюджета),", "по данным налогоплательщика" }, this.Params.TitleTextStyle, TextAlignment.Center);

                // показатели
                this.AddText(pdfPage, 150, 159, "Показатели", this.Params.ItalicTextStyle);
                this.AddText(pdfPage, 179, 174, "1", this.Params.ItalicTextStyle);

                // код строки
                this.AddText(pdfPage, 332, 159, "Код строки", this.Params.ItalicTextStyle);
                this.AddText(pdfPage, 358, 174, "2", this.Params.ItalicTextStyle);

                // значения показателей
                this.AddText(pdfPage, 529, 159, "Значения показателей", this.Params.ItalicTextStyle);
                this.AddText(pdfPage, 585, 174, "3", this.Params.ItalicTextStyle);

                // окмто
                this.AddText(pdfPage, 30, 250, "Код по ОКТМО", this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 250, "010", this.Params.NormalTextStyle);
                // Each row places its code at x 353 and its value cells at x 388, reading the
                // value from the XML by a dotted property path resolved by Helper.GetPropValue.
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 388, 248, 11, XmlToPdf.Helpers.Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.ОКТМО"));

                // бюджет
                this.AddText(pdfPage, 30, 310, "Код бюджетной классификации", this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 310, "020", this.Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 388, 308, 20, XmlToPdf.Helpers.Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.КБК"));

                // сумма к уплате
                this.AddText(pdfPage, 30, 371, new[] { "Сумма налога, подлежащая уплате в бюджет в", "соответствии с пунктом 5 статьи 173 Налогового", "кодекса Российской Федерации" }, this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 371, "030", this.Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 388, 369, 14, XmlToPdf.Helpers.Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1735"));

                // сумма
                var is040 = false;
                try
                {
                    if (Convert.ToDouble(XmlToPdf.Helpers.Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1731"), CultureInfo.InvariantCulture) >= 0)
                    {
                        is040 = true;
                    }
                }
                catch (Exception)
                {
                }

                this.AddText(pdfPage, 30, 449, new[] { "Сумма налога, подлежащая уплате в бюджет в", "соответствии с пунктом 1 статьи 173 Налогового", "кодекса Российской Федерации" }, this.Params.NormalTextStyle);
                this.AddText(pdfPage, 30, 490, new[] { "(величина разницы суммы строк 200 раздела 3, 130 раздела 4, 160", "раздела 6 и суммы строк 210 раздела 3, 120 раздела 4, 080", "раздела 5, 090 раздела 5, 170 раздела 6 >= 0)" }, this.Params.LessTextStyle);
                this.AddText(pdfPage, 353, 449, "040", this.Params.NormalTextStyle);
                // Exactly one of rows 040 and 050 receives the amount; the other row is printed as
                // empty cells.
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 388, 447, 14, is040 ? XmlToPdf.Helpers.Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1731") : string.Empty);

                // сумма
                this.AddText(pdfPage, 30, 559, new[] { "Сумма налога, исчисленная к возмещению из", "бюджета в соответствии с пунктом 2 статьи 173", "Налогового кодекса Российской Федерации" }, this.Params.NormalTextStyle);
                this.AddText(pdfPage, 30, 600, new[] { "(величина разницы суммы строк 200 раздела 3, 130 раздела 4, 160", "раздела 6 и суммы строк 210 раздела 3, 120 раздела 4, 080", "раздела 5, 090 раздела 5, 170 раздела 6 < 0)" }, this.Params.LessTextStyle);
                this.AddText(pdfPage, 353, 559, "050", this.Params.NormalTextStyle);
                var summ = XmlToPdf.Helpers.Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.СумПУ_1731");
                // For row 050 a leading minus sign is stripped, so "-1500" prints as "1500" and
                // the refund shows as a positive number; a value without a sign prints unchanged.
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 388, 557, 14, !is040 ? (summ.StartsWith("-") ? summ.Substring(1) : summ) : string.Empty);

                // регистр ном
                this.AddText(pdfPage, 30, 669, new[] { "Регистрационный номер договора инвестиционного", "товарищества" }, this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 669, "060", this.Params.NormalTextStyle);
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 388, 667, 10, XmlToPdf.Helpers.Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.НомДогИТ"));

                // дата начало
                this.AddText(pdfPage, 30, 734, new[] { "Дата начала действия договора инвестиционного", "товарищества" }, this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 734, "070", this.Params.NormalTextStyle);

                // DateTime.TryParse sets dt to DateTime.MinValue when parsing fails, so a missing
                // or unparsable date leaves the day, month and year cells blank instead of
                // printing the minimum date.
                DateTime dt = DateTime.MinValue;
                DateTime.TryParse(XmlToPdf.Helpers.Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.ДатаНачДогИТ"), out dt);
                // The date is split into a two-digit day, a two-digit month and a four-digit year,
                // each in its own cell group with dot separators, e.g. day 7 prints as "07".
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 388, 732, 2, dt == DateTime.MinValue ? string.Empty : dt.Day.ToString("00"));
                this.AddText(pdfPage, 434, 736, ".", this.Params.TitleTextStyle);
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 445, 732, 2, dt == DateTime.MinValue ? string.Empty : dt.Month.ToString("00"));
                this.AddText(pdfPage, 491, 736, ".", this.Params.TitleTextStyle);
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 502, 732, 4, dt == DateTime.MinValue ? string.Empty : dt.Year.ToString("0000"));

                // дата конец
                this.AddText(pdfPage, 30, 799, new[] { "Дата окончания действия договора", "инвестиционного товарищества" }, this.Params.NormalTextStyle);
                this.AddText(pdfPage, 353, 799, "080", this.Params.NormalTextStyle);

                // Same parsing and blank-on-failure rule as the start date, applied to
                // ДатаКонДогИТ for row 080.
                var de = DateTime.MinValue;
                DateTime.TryParse(XmlToPdf.Helpers.Helper.GetPropValue<string>(nds, "Документ.НДС.СумУплНП.ДатаКонДогИТ"), out de);
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 388, 797, 2, de == DateTime.MinValue ? string.Empty : de.Day.ToString("00"));
                this.AddText(pdfPage, 434, 801, ".", this.Params.TitleTextStyle);
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 445, 797, 2, de == DateTime.MinValue ? string.Empty : de.Month.ToString("00"));
                this.AddText(pdfPage, 491, 801, ".", this.Params.TitleTextStyle);
                this.AddFormTable(ref pdfPage, this.Params.TableParams, 502, 797, 4, de == DateTime.MinValue ? string.Empty : de.Year.ToString("0000"));

                // подтверждаю
                this.AddText(pdfPage, 191, 1070, "Достоверность и полноту сведений, указанных на данной странице, подтверждаю:", this.Params.LessTextStyle8);
                // The signature and date lines are drawn at pixel y 1102, converted to points by
                // Utilities.PixelsToPoints and scaled by Params.SizeCoef. The x range runs from
                // 188 to 341 for the signature and from 453 to 605 for the date.
                pageCanvas.DrawLine(Utilities.PixelsToPoints(188, true) * this.Params.SizeCoef, Utilities.PixelsToPoints(1102, false) * this.Params.SizeCoef, Utilities.PixelsToPoints(341, true) * this.Params.SizeCoef, Utilities.PixelsToPoints(1102, false) * this.Params.SizeCoef);
                this.AddText(pdfPage, 351, 1085, "(подпись)", this.Params.LessTextStyle8);
                pageCanvas.DrawLine(Utilities.PixelsToPoints(453, true) * this.Params.SizeCoef, Utilities.PixelsToPoints(1102, false) * this.Params.SizeCoef, Utilities.PixelsToPoints(605, true) * this.Params.SizeCoef, Utilities.PixelsToPoints(1102, false) * this.Params.SizeCoef);
                this.AddText(pdfPage, 616, 1085, "(дата)", this.Params.LessTextStyle8);

                // черные квадраты снизу
                this.AddBlackSquaresAtBottom(pdfPage);

                // выводим статусы
                this.PdfSection = this.Progress(this.PdfSection, 0);
                // By this point Progress has been given the section and its result stored back
                // into PdfSection, so any section it returns receives the following pages.
                return true;
            }
            catch (Exception e)
            {
                // Any failure while drawing is rewrapped with the section 1 prefix, in the same
                // way as in CountPages.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 1: ", e));
            }
        }
    }
}
