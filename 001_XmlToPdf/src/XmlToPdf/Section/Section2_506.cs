/*
 * For each record in НДС.СумУплНА, ProcSection adds one page, or a single page with empty value
 * cells when that list is null or has no items. The page shows the taxpayer's header identifiers,
 * static labels and line codes, and that record's values. CountPages adds to the shared
 * Params.TotalPages, while MakePdf drives the drawing. Neither keeps state of its own: page size,
 * styles, table settings, images and the page number all come from Params, and pages go into the
 * inherited PdfSection.
 */
using System;
using System.Linq;
using XmlToPdf.Helpers;

using NDS_1_506;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Table;
using System.IO;
using System.Globalization;

namespace XmlToPdf.Section
{
    public class Section2_506 : SectionBase
    {
        public Section2_506(Stream inputStream, GlobalParams globalParams, Func<Infragistics.Documents.Reports.Report.Section.ISection, int, Infragistics.Documents.Reports.Report.Section.ISection> progress, Infragistics.Documents.Reports.Report.Section.ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {

        }

        /// <summary>
        /// Adds this section's page count to Params.TotalPages when Params.BlankPages is
        /// set or IsBlankSection() is false; otherwise the total is left untouched. With three
        /// records in СумУплНА, the total grows by 3. When any link in the Документ.НДС.СумУплНА
        /// chain is null, it grows by 1, matching the single page MakePdf draws in that case. It
        /// always returns true unless an exception is rethrown.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                if (Params.BlankPages || !IsBlankSection())
                {
                    if ((nds.Документ != null) && (nds.Документ.НДС != null) && (nds.Документ.НДС.СумУплНА != null) && (nds.Документ.НДС.СумУплНА.Count() > 0))
                        Params.TotalPages += nds.Документ.НДС.СумУплНА.Count();
                    else
                        Params.TotalPages++;
                }
                return true;
            }
            catch (Exception exp)
            {
                // The original exception goes only to Helper.ProcException to build the message,
                // so the new Exception has no InnerException; callers see just the prefixed text.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 2: ", exp));
            }
        }

        /// <summary>
        /// The terminate flag is checked once on entry, so a run stops before any page of this
        /// section is drawn but not between records. Every null link from Документ down to СумУплНА
        /// is tested before Count(), and a null or empty list both fall through to ProcSection with
        /// a null node.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            if (terminate)
                return false;

            if ((nds.Документ != null) && (nds.Документ.НДС != null) && (nds.Документ.НДС.СумУплНА != null) && (nds.Документ.НДС.СумУплНА.Count() > 0))
                foreach (ФайлДокументНДССумУплНА node in nds.Документ.НДС.СумУплНА)
                    ProcSection(nds, node);
            else
                ProcSection(nds, null);
            return true;
        }

        /// <summary>
        /// Draws one complete page. The node is null only for the blank page, and every value
        /// lookup below guards against that by substituting String.Empty. It returns true or
        /// throws; the result is not used by MakePdf.
        /// </summary>
        private bool ProcSection(Файл nds, ФайлДокументНДССумУплНА node)
        {
            try
            {
                // Each call adds a new page to PdfSection as it currently stands, which may be a
                // different section object after an earlier call reassigned it from Progress.
                Infragistics.Documents.Reports.Report.Section.ISectionPage page = PdfSection.AddPage();

                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;
                page.AddCanvas(0, 0).Pen = Params.LinePen;

                AddBarcodeWithBlackSquares(page, Params.Images["s2p0_506"], 20, 18);

                //Строки заголовка

                //1-я строка
                AddText(page, 229, 23, "ИНН", Params.NormalTextStyle);

                // Both start empty so the header cells stay blank when Документ or СвНП is
                // missing, or when СвНП.Item is neither of the two types tested below.
                String INN = String.Empty;
                String KPP = String.Empty;

                if ((nds.Документ != null) && (nds.Документ.СвНП != null))
                {
                    // СвНП.Item holds either an ФайлДокументСвНПНПФЛ or an ФайлДокументСвНПНПЮЛ.
                    // Only the ЮЛ branch supplies КПП, so for ФЛ the KPP cell is always empty.
                    ФайлДокументСвНПНПФЛ ФЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                    if (ФЛ != null)
                    {
                        INN = ФЛ.ИННФЛ;
                    }
                    else
                    {
                        ФайлДокументСвНПНПЮЛ ЮЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                        if (ЮЛ != null)
                        {
                            INN = ЮЛ.ИННЮЛ;
                            KPP = ЮЛ.КПП;
                        }
                    }
                }

                AddFormTable(ref page, Params.TableParams, 265, 18, 12, INN, false);

                //2-я строка
                AddText(page, 229, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 265, 48, 9, KPP, false);
                AddText(page, 440, 53, "Стр.", Params.NormalTextStyle);
                // The page number is zero-padded to three digits with the invariant culture, so
                // page 7 prints as "007". Values of 1000 or more print with all their digits.
                AddFormTable(ref page, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture), false);

                //Заголовок
                AddText(page, 0, 99, new string[] { "Раздел 2. Сумма налога, подлежащая уплате в бюджет,",
                                                    "по данным налогового агента"}, Params.TitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);

                //Строка.
                AddText(page, 152, 158, "Показатели", Params.ItalicTextStyle);
                AddText(page, 181, 176, "1", Params.ItalicTextStyle);
                AddText(page, 354, 152, "Код", Params.ItalicTextStyle);
                AddText(page, 344, 164, "строки", Params.ItalicTextStyle);
                AddText(page, 360, 176, "2", Params.ItalicTextStyle);
                AddText(page, 531, 158, "Значения показателей", Params.ItalicTextStyle);
                AddText(page, 587, 176, "3", Params.ItalicTextStyle);

                //Строка
                AddText(page, 30, 221, new string[] { "КПП подразделения иностранной организации,",
                                                      "состоящей на учете в налоговых органах"}, Params.NormalTextStyle);
                AddText(page, 353, 222, "010", Params.NormalTextStyle);
                // This lookup and all the later value lookups on node use the same pattern: on the
                // blank page the cell is drawn with String.Empty instead of dereferencing a null
                // node.
                AddFormTable(ref page, Params.TableParams, 388, 220, 9, (node == null) ? String.Empty : node.КППИно, false);

                //Строки
                AddText(page, 30, 276, "Наименование налогоплательщика - продавца", Params.NormalTextStyle);
                AddText(page, 353, 276, "020", Params.NormalTextStyle);
                //values
                String naim = String.Empty;
                String innProd = String.Empty;
                if ((node != null) && (node.Item != null))
                {
                    ФайлДокументНДССумУплНАСведПродФЛ НПФЛ = node.Item as ФайлДокументНДССумУплНАСведПродФЛ;
                    if (НПФЛ != null)
                    {
                        innProd = НПФЛ.ИННФЛПрод;
                        // For ФЛ, the name is Фамилия, Имя and Отчество joined by "\r\n", so each
                        // part sits on its own line. A null part is concatenated as an empty
                        // string, leaving an empty line instead of failing.
                        naim = НПФЛ.ФИОПрод.Фамилия;
                        naim = naim + "\r\n" + НПФЛ.ФИОПрод.Имя;
                        naim = naim + "\r\n" + НПФЛ.ФИОПрод.Отчество;
                    }
                    else
                    {
                        ФайлДокументНДССумУплНАСведПродЮЛ НПЮЛ = node.Item as ФайлДокументНДССумУплНАСведПродЮЛ;
                        if (НПЮЛ != null)
                        {
                            innProd = НПЮЛ.ИННЮЛПрод;
                            naim = НПЮЛ.НаимПрод;
                        }
                    }

                }
                // The extra trailing argument appears only here, where the seller name may span
                // several lines. The other value cells all use the shorter overload.
                AddFormTable(ref page, Params.TableParams, 388, 269, 20, naim, false, 8);

                //Строка
                AddText(page, 30, 533, "ИНН налогоплательщика - продавца", Params.NormalTextStyle);
                AddText(page, 353, 533, "030", Params.NormalTextStyle);
                //values
                AddFormTable(ref page, Params.TableParams, 388, 526, 12, innProd, false);

                //Строка
                AddText(page, 30, 578, "Код бюджетной классификации", Params.NormalTextStyle);
                AddText(page, 353, 578, "040", Params.NormalTextStyle);
                //values
                AddFormTable(ref page, Params.TableParams, 388, 572, 20, (node == null) ? String.Empty : node.КБК, false);

                //Строка
                AddText(page, 30, 623, "Код по ОКТМО", Params.NormalTextStyle);
                AddText(page, 353, 623, "050", Params.NormalTextStyle);
                //values
                AddFormTable(ref page, Params.TableParams, 388, 617, 11, (node == null) ? String.Empty : node.ОКТМО, false);

                //Строка
                AddText(page, 30, 664, "Сумма налога, подлежащая уплате в бюджет", Params.NormalTextStyle);
                AddText(page, 353, 664, "060", Params.NormalTextStyle);
                //values
                AddFormTable(ref page, Params.TableParams, 388, 658, 14, (node == null) ? String.Empty : node.СумИсчисл, false);

                //Строка
                AddText(page, 30, 714, "Код операции", Params.NormalTextStyle);
                AddText(page, 353, 714, "070", Params.NormalTextStyle);
                //values
                AddFormTable(ref page, Params.TableParams, 388, 708, 7, (node == null) ? String.Empty : node.КодОпер, false);

                //Строка
                AddText(page, 30, 755, new string[] {"Сумма налога, исчисленная при отгрузке товаров",
                                                    "(выполнении работ, оказании услуг, передаче",
                                                    "имущественных прав)"}, Params.NormalTextStyle);
                AddText(page, 353, 753, "080", Params.NormalTextStyle);
                //values
                AddFormTable(ref page, Params.TableParams, 388, 749, 14, (node == null) ? String.Empty : node.СумИсчислОтгр, false);

                //Строка
                AddText(page, 30, 818, new string[] {"Сумма налога, исчисленная при получении оплаты,",
                                                    "частичной оплаты в счет предстоящей отгрузки",
                                                    "товаров (выполнения работ, оказания услуг,",
                                                    "передачи имущественных прав)"}, Params.NormalTextStyle);
                AddText(page, 353, 820, "090", Params.NormalTextStyle);
                //values
                AddFormTable(ref page, Params.TableParams, 388, 816, 14, (node == null) ? String.Empty : node.СумИсчислОпл, false);

                //Строка
                AddText(page, 30, 895, new string[] {"Сумма налога, исчисленная налоговым агентом с",
                                                    "оплаты, частичной оплаты при отгрузке товаров",
                                                    "(выполнении работ, оказании услуг, передаче",
                                                    "имущественных прав) в счет этой оплаты,",
                                                    "частичной оплаты"}, Params.NormalTextStyle);
                AddText(page, 353, 897, "100", Params.NormalTextStyle);
                //values
                AddFormTable(ref page, Params.TableParams, 388, 893, 14, (node == null) ? String.Empty : node.СумИсчислНА, false);

                // Drawn after every field, as the last content on the page, just before Progress
                // is called.
                AddBlackSquaresAtBottom(page);

                //В конце обработки раздела срабатывает визуализатор прогресса.
                //PdfSection - здесь может быть записана любая ссылка, сторого определенного типа.
                PdfSection = Progress(PdfSection, 0);
                return true;
            }
            catch (Exception exp)
            {
                // As in CountPages, the rethrown Exception carries only the text from
                // Helper.ProcException and no InnerException.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 2: ", exp));
            }
        }
    }
}
