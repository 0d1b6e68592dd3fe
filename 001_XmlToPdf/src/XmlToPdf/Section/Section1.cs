/*
 * Builds the page for Section 1 of a VAT return (tax payable or refundable, by the taxpayer's
 * figures) from a parsed NDS_1.Файл and adds it to a report section. CountPages adds this
 * section's page to the shared Params.TotalPages. ProcSection adds the page itself: it writes the
 * INN/KPP/page-number header, the rows coded 010 to 080 from nds.Документ.НДС.СумУплНП, and the
 * signature lines. Both methods apply the same test on Params.BlankPages and IsBlankSection, so a
 * page is counted exactly when ProcSection would draw it. ProcSection passes the finished section
 * to the Progress callback and keeps the section it returns.
 */
using System;
using System.Globalization;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Раздел 1
    /// </summary>
    public class Section1 : SectionBase
    {
        /// <summary>
        /// Only forwards the shared parameters and the progress callback to SectionBase; no state
        /// of its own is kept.
        /// </summary>
        public Section1(GlobalParams globalParams, Func<ISection, ISection> progress)
            : base(globalParams, progress)
        {

        }

        /// <summary>
        /// Adds exactly one page to the running total when blank pages are allowed or the section
        /// is not blank; the nds argument is not read. Keep this condition in step with the early
        /// return in ProcSection, or Params.TotalPages will disagree with the pages actually added.
        /// </summary>
        public void CountPages(NDS_1.Файл nds)
        {
            try
            {
                if (Params.BlankPages || !IsBlankSection())
                {
                    Params.TotalPages += 1;
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception, with a message built by
                // Helper.ProcException from this prefix and the caught exception.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 1: ", ex));
            }
        }

        /// <summary>
        /// Returns false and leaves the section untouched when the section is skipped; otherwise
        /// adds and fills one page and returns true.
        /// </summary>
        public bool ProcSection(ISection section, NDS_1.Файл nds)
        {
            try
            {
                if (!Params.BlankPages && IsBlankSection())
                {
                    return false;
                }
                // Stored in the base field so that the Progress call at the end works on this
                // section and can replace it.
                PdfSection = section;
                var docPage = PdfSection.AddPage();
                docPage.Height = Params.PageHeight;
                docPage.Width = Params.PageWidth;

                var canvas = docPage.AddCanvas();
                // The pen is set once here and is used by both signature lines drawn at the bottom
                // of the page.
                canvas.Pen = Params.LinePen;

                // логотип
                AddImage(docPage, Params.Images[1], 60, 18, 88, true);

                AddText(docPage, 209, 23, "ИНН", Params.NormalTextStyle);
                var inn = string.Empty;
                var kpp = string.Empty;
                // The taxpayer block holds either an individual, which gives only an INN, or an
                // organisation, which gives both INN and KPP. For an individual the KPP cells stay
                // empty. With no block, or with another item type, both stay empty.
                if (nds.Документ.СвНП != null)
                {
                    var svnpfl = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                    if (svnpfl != null)
                    {
                        inn = svnpfl.ИННФЛ;
                    }
                    else
                    {
                        var svnpul = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                        if (svnpul != null)
                        {
                            inn = svnpul.ИННЮЛ;
                            kpp = svnpul.КПП;
                        }
                    }
                }
                AddFormTable(ref docPage, Params.TableParams, 245, 18, 12, inn, false);

                AddText(docPage, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 245, 48, 9, kpp, false);

                AddText(docPage, 420, 53, "Стр.", Params.NormalTextStyle);
                // Params.PageNumber is only read here, not advanced, and is formatted with the
                // invariant culture.
                AddFormTable(ref docPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

                AddText(docPage,
                        0,
                        99,
                        new[] { "Раздел 1. Сумма налога,", "подлежащая уплате в бюджет (возмещению из бюджета),", "по данным налогоплательщика" },
                        Params.TitleTextStyle,
                        Infragistics.Documents.Reports.Report.TextAlignment.Center);

                // header table
                AddText(docPage, 150, 159, "Показатели", Params.ItalicTextStyle);
                AddText(docPage, 179, 174, "1", Params.ItalicTextStyle);

                AddText(docPage, 332, 159, "Код строки", Params.ItalicTextStyle);
                AddText(docPage, 358, 174, "2", Params.ItalicTextStyle);

                AddText(docPage, 529, 159, "Значения показателей", Params.ItalicTextStyle);
                AddText(docPage, 585, 174, "3", Params.ItalicTextStyle);

                // item 1
                AddText(docPage, 30, 250, ("Код по ОКТМО"), Params.NormalTextStyle);
                AddText(docPage, 353, 250, ("010"), Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 248, 11, nds.Документ.НДС.СумУплНП.ОКТМО, false);
                
                // item 2
                AddText(docPage, 30, 310, ("Код бюджетной классификации"), Params.NormalTextStyle);
                AddText(docPage, 353, 310, ("020"), Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 308, 20, nds.Документ.НДС.СумУплНП.КБК, false);

                // item 3
                AddText(docPage, 30, 371, new[] { "Сумма налога, подлежащая уплате в бюджет в", "соответствии с пунктом 5 статьи 173 Налогового", "кодекса Российской Федерации" }, Params.NormalTextStyle);
                AddText(docPage, 353, 371, ("030"), Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 369, 14, nds.Документ.НДС.СумУплНП.СумПУ_1735, false);

                // item 4
                var positive = false;
                try
                {
                    if (Convert.ToDouble(nds.Документ.НДС.СумУплНП.СумПУ_1731, CultureInfo.InvariantCulture) >= 0)
                    {
                        positive = true;
                    }
                }
                catch (Exception)
                {
                }
                AddText(docPage, 30, 449, new[] { "Сумма налога, подлежащая уплате в бюджет в", "соответствии с пунктом 1 статьи 173 Налогового", "кодекса Российской Федерации" }, Params.NormalTextStyle);
                AddText(docPage, 30, 490, new[] { "(величина разницы суммы строк 200 раздела 3, 130 раздела 4, 160", "раздела 6 и суммы строк 210 раздела 3, 120 раздела 4, 080", "раздела 5, 090 раздела 5, 170 раздела 6 >= 0)"}, Params.LessTextStyle);
                AddText(docPage, 353, 449, ("040"), Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 447, 14, positive ? nds.Документ.НДС.СумУплНП.СумПУ_1731 : string.Empty, false);

                // item 5
                AddText(docPage, 30, 559, new[] { "Сумма налога, исчисленная к возмещению из", "бюджета в соответствии с пунктом 2 статьи 173", "кодекса Российской Федерации" }, Params.NormalTextStyle);
                AddText(docPage, 30, 600, new[] { "(величина разницы суммы строк 200 раздела 3, 130 раздела 4, 160", "раздела 6 и суммы строк 210 раздела 3, 120 раздела 4, 080", "раздела 5, 090 раздела 5, 170 раздела 6 < 0)" }, Params.LessTextStyle);
                AddText(docPage, 353, 559, ("050"), Params.NormalTextStyle);
                // Row 050 shows the amount without its sign, so "-1500" becomes "1500", and text
                // with no leading minus is shown unchanged. StartsWith is reached only when
                // positive is false, which a null value never produces.
                AddFormTable(ref docPage, Params.TableParams, 388, 557, 14, !positive ? (nds.Документ.НДС.СумУплНП.СумПУ_1731.StartsWith("-") ? nds.Документ.НДС.СумУплНП.СумПУ_1731.Substring(1) : nds.Документ.НДС.СумУплНП.СумПУ_1731) : string.Empty, false);

                // item 6
                AddText(docPage, 30, 669, new[] { "Регистрационный номер договора инвестиционного", "товарищества" }, Params.NormalTextStyle);
                AddText(docPage, 353, 669, ("060"), Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 667, 10, nds.Документ.НДС.СумУплНП.НомДогИТ, false);

                // item 7
                AddText(docPage, 30, 734, new[] { "Дата начала действия договора инвестиционного", "товарищества" }, Params.NormalTextStyle);
                AddText(docPage, 353, 734, ("070"), Params.NormalTextStyle);
                DateTime start;
                // TryParse uses the current culture. When parsing fails, including for a null
                // string, start is DateTime.MinValue, and the three cells below test for that and
                // stay empty. A date parsed as 5 March 2015 fills them with "05", "03" and "2015".
                DateTime.TryParse(nds.Документ.НДС.СумУплНП.ДатаНачДогИТ, out start);
                AddFormTable(ref docPage, Params.TableParams, 388, 732, 2, start == DateTime.MinValue ? string.Empty : start.Day.ToString("00"), false);
                // Separator dots between the day, month and year cells.
                AddText(docPage, 434, 736, ".", Params.TitleTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 445, 732, 2, start == DateTime.MinValue ? string.Empty : start.Month.ToString("00"), false);
                AddText(docPage, 491, 736, ".", Params.TitleTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 502, 732, 4, start == DateTime.MinValue ? string.Empty : start.Year.ToString("0000"), false);

                // item 8
                AddText(docPage, 30, 799, new[] { "Дата окончания действия договора", "инвестиционного товарищества" }, Params.NormalTextStyle);
                AddText(docPage, 353, 799, ("080"), Params.NormalTextStyle);
                DateTime end;
                // The end date uses the same parsing and the same MinValue fallback as the start
                // date.
                DateTime.TryParse(nds.Документ.НДС.СумУплНП.ДатаКонДогИТ, out end);
                AddFormTable(ref docPage, Params.TableParams, 388, 797, 2, end == DateTime.MinValue ? string.Empty : end.Day.ToString("00"), false);
                AddText(docPage, 434, 801, ".", Params.TitleTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 445, 797, 2, end == DateTime.MinValue ? string.Empty : end.Month.ToString("00"), false);
                AddText(docPage, 491, 801, ".", Params.TitleTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 502, 797, 4, end == DateTime.MinValue ? string.Empty : end.Year.ToString("0000"), false);

                // Достоверность и полноту
                AddText(docPage, 191, 1070, ("Достоверность и полноту сведений, указанных на данной странице, подтверждаю:"), Params.LessTextStyle8);
                // Coordinates are given in pixels and converted to points; the flag is true for
                // each horizontal value and false for each vertical one. Both lines share one
                // vertical position, so the signature and date blanks sit side by side.
                canvas.DrawLine(Utilities.PixelsToPoints(188, true), Utilities.PixelsToPoints(1102, false), Utilities.PixelsToPoints(341, true), Utilities.PixelsToPoints(1102, false));
                AddText(docPage, 351, 1085, ("(подпись)"), Params.LessTextStyle8);    
                canvas.DrawLine(Utilities.PixelsToPoints(453, true), Utilities.PixelsToPoints(1102, false), Utilities.PixelsToPoints(605, true), Utilities.PixelsToPoints(1102, false));
                AddText(docPage, 616, 1085, ("(дата)"), Params.LessTextStyle8);   

                // The section returned by the callback replaces PdfSection, so later work uses
                // whatever Progress hands back.
                PdfSection = Progress(PdfSection);
                return true;
            }
            catch (Exception ex)
            {
                // Wraps failures the same way as CountPages, with a prefix naming section
                // processing.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 1: ", ex));
            }
        }
    }
}
