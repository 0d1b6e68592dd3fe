/*
 * Builds Section 2 pages of a VAT return, where a tax agent reports tax payable, from a parsed
 * NDS_1.Файл. CountPages adds one page to Params.TotalPages for each СумУплНА entry, or a single
 * page when that list is absent. ProcSection draws one page for the entry it is given, or a form
 * with empty value cells when that entry is null. The INN, KPP and page-number header is built the
 * same way as in Section1, and each finished section passes through the Progress callback, whose
 * result is kept.
 */
using System;
using System.Globalization;
using System.Linq;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Раздел 2
    /// </summary>
    public class Section2 : SectionBase
    {
        public Section2(GlobalParams globalParams, Func<ISection, ISection> progress)
            : base(globalParams, progress)
        {

        }

        /// <summary>
        /// The page count follows the number of tax-agent entries. When НДС or its СумУплНА list is
        /// null, one page is counted for a blank form. A non-null but empty list adds zero pages.
        /// Example: three entries add 3 to TotalPages.
        /// </summary>
        public void CountPages(NDS_1.Файл nds)
        {
            try
            {
                if (Params.BlankPages || !IsBlankSection())
                {
                    if (nds.Документ.НДС != null && nds.Документ.НДС.СумУплНА != null)
                    {
                        Params.TotalPages += nds.Документ.НДС.СумУплНА.Count();
                    }
                    else
                    {
                        Params.TotalPages += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception, with its message built by
                // Helper.ProcException from this prefix and the caught exception.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 2: ", ex));
            }
        }

        /// <summary>
        /// node is a single tax-agent entry and may be null. Every value read from it is guarded
        /// and replaced by an empty string, so a null node still gets the full header and labels.
        /// Returns false without adding a page when the section is skipped.
        /// </summary>
        public bool ProcSection(ISection section, NDS_1.Файл nds, NDS_1.ФайлДокументНДССумУплНА node)
        {
            try
            {
                if (!Params.BlankPages && IsBlankSection())
                {
                    return false;
                }
                // Kept in the base field so the Progress call at the end can work on it and swap
                // it.
                PdfSection = section;
                var docPage = PdfSection.AddPage();
                docPage.Height = Params.PageHeight;
                docPage.Width = Params.PageWidth;

                var canvas = docPage.AddCanvas();
                canvas.Pen = Params.LinePen;

                // логотип
                AddImage(docPage, Params.Images[2], 60, 18, 88, true);

                AddText(docPage, 209, 23, "ИНН", Params.NormalTextStyle);
                var inn = string.Empty;
                var kpp = string.Empty;
                // These are the filer's own codes, chosen as in Section1: an individual gives only
                // an INN, an organisation gives INN and KPP, and anything else leaves both empty.
                // The seller's codes come from node further down.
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
                AddFormTable(ref docPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

                AddText(docPage,
                        0,
                        99,
                        new[] { "Раздел 2. Сумма налога, подлежащая уплате в бюджет,", "по данным налогового агента" },
                        Params.TitleTextStyle,
                        Infragistics.Documents.Reports.Report.TextAlignment.Center);

                // header table
                AddText(docPage, 152, 158, "Показатели", Params.ItalicTextStyle);
                AddText(docPage, 181, 176, "1", Params.ItalicTextStyle);

                AddText(docPage, 354, 152, "Код", Params.ItalicTextStyle);
                AddText(docPage, 344, 164, "строки", Params.ItalicTextStyle);
                AddText(docPage, 360, 176, "2", Params.ItalicTextStyle);

                AddText(docPage, 531, 158, "Значения показателей", Params.ItalicTextStyle);
                AddText(docPage, 587, 176, "3", Params.ItalicTextStyle);

                // item 1
                AddText(docPage, 30, 221, new[] { "КПП подразделения иностранной организации,", "состоящей на учете в налоговых органах" }, Params.NormalTextStyle);
                AddText(docPage, 353, 222, "010", Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 220, 9, node == null ? string.Empty : node.КППИно, false);
                
                // item 2
                AddText(docPage, 30, 276, "Наименование налогоплательщика - продавца", Params.NormalTextStyle);
                AddText(docPage, 353, 276, "020", Params.NormalTextStyle);

                // The seller's name and INN come from node.Item, which holds either an individual
                // or an organisation. For an individual, surname, given name and patronymic are
                // joined with CRLF, so "A", "B", "C" becomes "A\r\nB\r\nC". An organisation
                // contributes its name. With no item, or another type, both values stay empty.
                var ustprod = string.Empty;
                var innprod = string.Empty;
                if (node != null && node.Item != null)
                {
                    var sveduchprod = node.Item as NDS_1.ФайлДокументНДССумУплНАСведПродФЛ;
                    if (sveduchprod != null)
                    {
                        innprod = sveduchprod.ИННФЛПрод;
                        ustprod = sveduchprod.ФИОПрод.Фамилия;
                        ustprod += "\r\n" + sveduchprod.ФИОПрод.Имя;
                        ustprod += "\r\n" + sveduchprod.ФИОПрод.Отчество;
                    }
                    else
                    {
                        var sveduchprodul = node.Item as NDS_1.ФайлДокументНДССумУплНАСведПродЮЛ;
                        if (sveduchprodul != null)
                        {
                            innprod = sveduchprodul.ИННЮЛПрод;
                            ustprod = sveduchprodul.НаимПрод;
                        }
                    }
                }
                AddFormTable(ref docPage, Params.TableParams, 388, 269, 20, ustprod, false, 8);

                // item 3
                AddText(docPage, 30, 533, ("ИНН налогоплательщика - продавца"), Params.NormalTextStyle);
                AddText(docPage, 353, 533, ("030"), Params.NormalTextStyle);
                // Filled from the same branch that set the seller name, so name and INN always
                // describe the same seller.
                AddFormTable(ref docPage, Params.TableParams, 388, 526, 12, innprod, false);

                // item 4
                AddText(docPage, 30, 578, ("Код бюджетной классификации"), Params.NormalTextStyle);
                AddText(docPage, 353, 578, ("040"), Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 572, 20, node == null ? string.Empty : node.КБК, false);

                // item 5
                AddText(docPage, 30, 623, ("Код по ОКТМО"), Params.NormalTextStyle);
                AddText(docPage, 353, 623, ("050"), Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 617, 11, node == null ? string.Empty : node.ОКТМО, false);

                // item 6
                AddText(docPage, 30, 664, ("Сумма налога, подлежащая уплате в бюджет"), Params.NormalTextStyle);
                AddText(docPage, 353, 664, ("060"), Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 658, 14, node == null ? string.Empty : node.СумИсчисл, false);

                // item 7
                AddText(docPage, 30, 714, ("Код операции"), Params.NormalTextStyle);
                AddText(docPage, 353, 714, ("070"), Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 708, 7, node == null ? string.Empty : node.КодОпер, false);

                // item 8
                AddText(docPage, 30, 755, new[] { "Сумма налога, исчисленная при отгрузке товаров", "(выполнении работ, оказании услуг, передаче", "имущественных прав)" }, Params.NormalTextStyle);
                AddText(docPage, 353, 753, "080", Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 749, 14, node == null ? string.Empty : node.СумИсчислОтгр, false);

                // item 9
                AddText(docPage, 30, 818, new[] { "Сумма налога, исчисленная при получении оплаты,", "частичной оплаты в счет предстоящей отгрузки", "товаров (выполнения работ, оказания услуг,", "передачи имущественных прав)" }, Params.NormalTextStyle);
                AddText(docPage, 353, 820, "090", Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 816, 14, node == null ? string.Empty : node.СумИсчислОпл, false);

                // item 10
                AddText(docPage, 30, 895, new[] { "Сумма налога, исчисленная налоговым агентом с", "оплаты, частичной оплаты при отгрузке товаров", "(выполнении работ, оказании услуг, передаче", "имущественных прав) в счет этой оплаты,", "частичной оплаты"}, Params.NormalTextStyle);
                AddText(docPage, 353, 897, "100", Params.NormalTextStyle);
                AddFormTable(ref docPage, Params.TableParams, 388, 893, 14, node == null ? string.Empty : node.СумИсчислНА, false);

                // The section returned by the callback replaces PdfSection, so later work
                // continues on whatever Progress hands back.
                PdfSection = Progress(PdfSection);
                return true;
            }
            catch (Exception ex)
            {
                // Wraps failures the same way as CountPages, with a prefix naming section
                // processing.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 2: ", ex));
            }
        }
    }
}
