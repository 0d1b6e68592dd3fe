/*
 * Draws Section 4 of the return, which covers sales at the zero rate with confirmed documents,
 * onto printed form pages. CountPages and ProcSection use the same rule to size the section: the
 * larger of the КорНБВозврТов count, the КорНБИзмЦен count and the СумОпер4 count divided by four
 * and rounded up, with at least one page. CountPages adds that figure to Params.TotalPages.
 * ProcSection adds that many pages to PdfSection. Each page gets the taxpayer IDs, the page
 * number, four operation blocks, one entry from each correction list, and the totals, which are
 * filled only on page one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using NDS_1_506;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Раздел 4 декларации НДС
    /// </summary>
    public class Section4_506 : SectionBase
    {
		/// <summary>
		/// All arguments go straight to SectionBase; section is optional and defaults to null.
		/// </summary>
		public Section4_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
			: base(inputStream, globalParams, progress, section)
		{

		}

        /// <summary>
        /// Метод для подстчета количества страниц в разделе
        /// </summary>
        /// <param name="nds">Данные для документа</param>
        /// <param name="terminate">Ссылочный параметр терминатора</param>
        /// <returns>Возвращает флаг, true, если успешно, false - если возникли ошибки</returns>
		public override bool CountPages(Файл nds, ref bool terminate)
		{
			// Any failure inside is rethrown as a new Exception whose message Helper.ProcException
			// builds from a Russian prefix and the original exception.
			try
			{
                // Pages are added to the running total when Params.BlankPages is set or
                // IsBlankSection() returns false; otherwise the method returns true without
                // changing Params.TotalPages.
                if (Params.BlankPages || !IsBlankSection())
                {
                    // Starts at one, so a return with no НалПодтв0 data still reserves one page.
                    int pageCount = 1;

                    // One counter per source of rows; the section needs as many pages as the
                    // longest of them.
                    int pageCount1 = 0;
                    int pageCount2 = 0;
                    int pageCount3 = 0;

                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалПодтв0 != null)
                    {
                        if (nds.Документ.НДС.НалПодтв0.КорНБВозврТов != null)
                        {
                            pageCount1 = nds.Документ.НДС.НалПодтв0.КорНБВозврТов.Count();
                        }

                        if (nds.Документ.НДС.НалПодтв0.КорНБИзмЦен != null)
                        {
                            pageCount2 = nds.Документ.НДС.НалПодтв0.КорНБИзмЦен.Count();
                        }

                        if (nds.Документ.НДС.НалПодтв0.СумОпер4 != null)
                        {
                            // Operations fit four to a page, so 9 entries give Ceiling(9 / 4.0) =
                            // 3 pages and 8 entries give 2.
                            pageCount3 = (int)Math.Ceiling(nds.Документ.НДС.НалПодтв0.СумОпер4.Count() / 4.0);     // по 4 операции на лист
                        }

                        // Takes the largest of the three counts. For example, 2 returns, 1 price
                        // change and 9 operations give max(2, 1, 3) = 3 pages.
                        pageCount = pageCount1 > pageCount2 ? pageCount1 : pageCount2;
                        pageCount = pageCount3 > pageCount ? pageCount3 : pageCount;
                    }

                    // Protects the one-page minimum when every list is present but empty, since
                    // all three counts are then zero.
                    if (pageCount < 1)
                    {
                        pageCount = 1;
                    }

                    // Params.TotalPages is a running sum shared across sections, so each call adds
                    // this section's share to it.
                    Params.TotalPages += pageCount;
                }

			    return true;
			}
            catch (Exception ex)
			{
				throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 4: ", ex));
			}
		}

        /// <summary>
        /// Метод формирования PDF-версии листа
        /// </summary>
        /// <param name="nds">Данные для документа</param>
        /// <param name="terminate">Ссылочный параметр терминатора</param>
        /// <returns>Возвращает флаг, true, если все было сконвертировано, false - если не все</returns>
        public override bool MakePdf(Файл nds, ref bool terminate)
		{
			// A terminate flag that is already set skips drawing and reports that not everything
			// was converted.
			if (terminate)
            {
                return false;
            }

			// ProcSection either returns true or throws, so its result is not checked and reaching
			// the next line always means success.
			ProcSection(nds);
			
            return true;
		}

        /// <summary>
        /// Метод обработки раздела
        /// </summary>
        /// <param name="nds">Данные для документа</param>
        /// <returns>Возвращает флаг, true, если успешно, false - если возникли ошибки</returns>
		private bool ProcSection(Файл nds)
		{
		    try
            {
                // This must give the same number as CountPages; if the two rules drift apart,
                // Params.TotalPages will not match the pages drawn.
                int pageCount = 1;
                int pageCount1 = 0;
                int pageCount2 = 0;
                int pageCount3 = 0;

                if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалПодтв0 != null)
                {
                    if (nds.Документ.НДС.НалПодтв0.КорНБВозврТов != null)
                    {
                        pageCount1 = nds.Документ.НДС.НалПодтв0.КорНБВозврТов.Count();
                    }

                    if (nds.Документ.НДС.НалПодтв0.КорНБИзмЦен != null)
                    {
                        pageCount2 = nds.Документ.НДС.НалПодтв0.КорНБИзмЦен.Count();
                    }

                    if (nds.Документ.НДС.НалПодтв0.СумОпер4 != null)
                    {
                        pageCount3 = (int)Math.Ceiling(nds.Документ.НДС.НалПодтв0.СумОпер4.Count() / 4.0);     // по 4 операции на лист
                    }

                    pageCount = pageCount1 > pageCount2 ? pageCount1 : pageCount2;
                    pageCount = pageCount3 > pageCount ? pageCount3 : pageCount;
                }

                if (pageCount < 1)
                {
                    pageCount = 1;
                }

                // The operation index is declared outside the page loop so it carries over between
                // pages: page 0 prints rows 0–3, page 1 prints rows 4–7, and so on.
                int row = 0;
                for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
                {
                    // Every page is set up with the size from Params and a canvas that uses
                    // Params.LinePen before anything is drawn on it.
                    var pdfPage = PdfSection.AddPage();
                    pdfPage.Height = Params.PageHeight;
                    pdfPage.Width = Params.PageWidth;
                    pdfPage.AddCanvas(0, 0).Pen = Params.LinePen;

                    // Puts the s4p0_506 image at 20, 18 as the barcode at the page top;
                    // AddBlackSquaresAtBottom later completes the markers at the foot.
                    AddBarcodeWithBlackSquares(pdfPage, Params.Images["s4p0_506"], 20, 18);

                    AddText(pdfPage, 229, 23, "ИНН", Params.NormalTextStyle);

                    // The IDs stay empty when СвНП or its Item is missing, and the form cells are
                    // then drawn blank.
                    var inn = string.Empty;
                    var kpp = string.Empty;
                    if (nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        // If Item is ФайлДокументСвНПНПФЛ, only ИННФЛ is used and kpp stays empty;
                        // any other Item type leaves both values empty.
                        var npfl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (npfl != null)
                        {
                            inn = npfl.ИННФЛ;
                        }
                        else
                        {
                            var npyl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (npyl != null)
                            {
                                inn = npyl.ИННЮЛ;
                                kpp = npyl.КПП;
                            }
                        }
                    }
                    // The INN row has 12 cells and the KPP row has 9.
                    AddFormTable(ref pdfPage, Params.TableParams, 265, 18, 12, inn);

                    AddText(pdfPage, 229, 53, "КПП", Params.NormalTextStyle);

                    AddFormTable(ref pdfPage, Params.TableParams, 265, 48, 9, kpp);

                    AddText(pdfPage, 440, 53, "Стр.", Params.NormalTextStyle);
                    // The page number is padded to three digits with invariant culture, so 5
                    // prints as "005" across the 3 cells.
                    AddFormTable(ref pdfPage, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));

                    AddText(pdfPage, 0, 99, new[] { "Раздел 4. Расчет суммы налога по операциям по реализации товаров (работ, услуг), обоснованность", "применения налоговой ставки 0 процентов по которым документально подтверждена" }, 
                        Params.LessTitleTextStyle, TextAlignment.Center);

                    // The superscript "1" refers to footnote 1, printed at the bottom of the page.
                    AddText(pdfPage, 684, 114, "1", Params.BoldTextStyle6);
                    AddText(pdfPage, 236, 135, "Показатели", Params.LessTextStyle8);
                    AddText(pdfPage, 253, 150, "1", Params.LessTextStyle8);
                    AddText(pdfPage, 493, 135, "Код строки", Params.LessTextStyle8);
                    AddText(pdfPage, 517, 150, "2", Params.LessTextStyle8);
                    AddText(pdfPage, 590, 135, "Значения показателей", Params.LessTextStyle8);
                    AddText(pdfPage, 658, 150, "3", Params.LessTextStyle8);

                    var codeOper = nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБВозврТов == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБВозврТов.Count() <= pageIndex ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБВозврТов[pageIndex].КодОпер;
                    var value = nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБВозврТов == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБВозврТов.Count() <= pageIndex ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБВозврТов[pageIndex].НалБаза;
                    var deductionValue = nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБВозврТов == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБВозврТов.Count() <= pageIndex ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБВозврТов[pageIndex].НалВосст;
                    // The КорНБИзмЦен fields work the same way, one entry per page by pageIndex,
                    // independent of the other list.
                    var codeOperList = nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен.Count() <= pageIndex ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен[pageIndex].КодОпер;
                    var bigOrgValue = nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен.Count() <= pageIndex ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен[pageIndex].КорНалБазаУв;
                    var smallOrgValue = nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен == null ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен.Count() <= pageIndex ? string.Empty : nds.Документ.НДС.НалПодтв0.КорНБИзмЦен[pageIndex].КорНалБазаУм;

                    var sumToCompensate = string.Empty;
                    var sumToPay = string.Empty;

                    if (pageIndex == 0)
                    {
                        // The dotted path is read through Helper.GetPropValue, and a null result
                        // becomes an empty string on the next line.
                        var tmp = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумИсчислИтог");
                        tmp = tmp ?? string.Empty;
                        sumToCompensate = tmp.StartsWith("-") ? string.Empty : tmp;
                        sumToPay = tmp.StartsWith("-") ? tmp.Substring(1) : string.Empty;
                    }

                    AddText(pdfPage, 19, 822, new[] { "Код операции" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 822, "060", Params.NormalTextStyle);
                    // The code-of-operation cells are 7 wide and the amount cells are 12 wide
                    // throughout the form.
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 816, 7, codeOper);

                    AddText(pdfPage, 19, 853, new[] { "Налоговая база" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 853, "070", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 847, 12, value);

                    AddText(pdfPage, 19, 883, new[] { "Сумма налога, ранее принятая к вычету и подлежащая восстановлению" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 883, "080", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 877, 12, deductionValue);

                    AddText(pdfPage, 19, 913, new[] { "Код операции" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 913, "090", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 907, 7, codeOperList);

                    AddText(pdfPage, 19, 938,
                            new[] { "Сумма, на которую корректируется налоговая база при увеличении цены", "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 946, "100", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 937, 12, bigOrgValue);

                    AddText(pdfPage, 19, 974,
                            new[] { "Сумма, на которую корректируется налоговая база при уменьшении цены", "реализованных товаров (работ, услуг)" }, 
                            Params.NormalTextStyle);
                    AddText(pdfPage, 510, 982, "110", Params.NormalTextStyle);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 973, 12, smallOrgValue);

                    AddText(pdfPage, 19, 1016, new[] { "Итого сумма налога, исчисленная к возмещению по разделу 4" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 1016, "120", Params.NormalTextStyle);
                    AddText(pdfPage, 373, 1014, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 1010, 12, sumToCompensate);

                    AddText(pdfPage, 19, 1046, new[] { "Итого сумма налога, исчисленная к уплате по разделу 4" }, Params.NormalTextStyle);
                    AddText(pdfPage, 510, 1046, "130", Params.NormalTextStyle);
                    AddText(pdfPage, 339, 1045, "2", Params.LessTextStyle6);
                    AddFormTable(ref pdfPage, Params.TableParams, 547, 1039, 12, sumToPay);

                    // четыре операции на страницу
                    for (var groupIndex = 0; row < (pageIndex + 1) * 4; row++, groupIndex++)
                    {
                        // Each operation block is 162 points below the previous one. For example,
                        // groupIndex 3 puts the 010 label at 174 + 486 = 660.
                        AddText(pdfPage, 19, 174 + groupIndex * 162, new[] { "Код операции" }, Params.NormalTextStyle);
                        AddText(pdfPage, 510, 174 + groupIndex * 162, "010", Params.NormalTextStyle);
                        // When row is past the end of СумОпер4, as on the last page with 9
                        // operations where rows 9–11 are empty, blank cells are still drawn so the
                        // form keeps all four blocks.
                        AddFormTable(ref pdfPage, Params.TableParams, 547, 168 + groupIndex * 162, 7, nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() <= row ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4[row].КодОпер);

                        AddText(pdfPage, 19, 204 + groupIndex * 162, new[] { "Налоговая база" }, Params.NormalTextStyle);
                        AddText(pdfPage, 510, 204 + groupIndex * 162, "020", Params.NormalTextStyle);
                        AddFormTable(ref pdfPage, Params.TableParams, 547, 198 + groupIndex * 162, 12, nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() <= row ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4[row].НалБаза);

                        AddText(pdfPage, 19, 230 + groupIndex * 162, new[] { "Налоговые вычеты по операциям, обоснованность применения налоговой ставки", "0 процентов по которым документально подтверждена" }, Params.NormalTextStyle);
                        AddText(pdfPage, 510, 230 + groupIndex * 162, "030", Params.NormalTextStyle);
                        AddFormTable(ref pdfPage, Params.TableParams, 547, 228 + groupIndex * 162, 12, nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() <= row ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4[row].НалВычПод);

                        AddText(pdfPage, 19, 261 + groupIndex * 162, new[] { "Сумма налога, ранее исчисленная по операциям, обоснованность применения",
                            "налоговой ставки 0 процентов по которым ранее не была документально",
                            "подтверждена" }, Params.NormalTextStyle);
                        AddText(pdfPage, 510, 261 + groupIndex * 162, "040", Params.NormalTextStyle);
                        // The 040 cells start at 263, below their label at 261, because the label
                        // wraps onto three lines.
                        AddFormTable(ref pdfPage, Params.TableParams, 547, 263 + groupIndex * 162, 12, nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() <= row ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4[row].НалНеПод);

                        AddText(pdfPage, 19, 306 + groupIndex * 162, new[] { "Сумма налога, ранее принятая к вычету и подлежащая восстановлению" }, Params.NormalTextStyle);
                        AddText(pdfPage, 510, 306 + groupIndex * 162, "050", Params.NormalTextStyle);
                        AddFormTable(ref pdfPage, Params.TableParams, 547, 299 + groupIndex * 162, 12, nds.Документ == null ? string.Empty : nds.Документ.НДС == null ? string.Empty : nds.Документ.НДС.НалПодтв0 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4.Count() <= row ? string.Empty : nds.Документ.НДС.НалПодтв0.СумОпер4[row].НалВосст);
                    }

                    AddText(pdfPage, 58, 1078, "1", Params.LessTextStyle6);
                    AddText(pdfPage, 65, 1080, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
                    AddText(pdfPage, 58, 1092, "2", Params.LessTextStyle6);
                    AddText(pdfPage, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    // The bottom markers are added on every page, along with the two footnotes.
                    AddBlackSquaresAtBottom(pdfPage);

                    // Progress is called once per finished page with 0, and the section it returns
                    // replaces PdfSection before the next page is added.
                    PdfSection = Progress(PdfSection, 0);
                }
		    
                return true;
            }
            catch (Exception ex)
			{
				// The ProcException message names section 4 processing, unlike the page-count
				// message in CountPages, so logs show which step failed.
				throw new Exception(Helper.ProcException("Ошибка при обработке раздела 4: ", ex));
			}
        }
	}
}
