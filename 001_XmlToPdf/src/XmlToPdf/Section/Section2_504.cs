using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using NDS_1;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using XmlToPdf.Helpers;

// ReSharper disable once CheckNamespace
namespace XmlToPdf.Section
{
    /// <summary>
    /// Раздел 2. Сумма НДС, подлурую к уплате в бюджет по данным налогового агента (заполняется налоговым агентом)
    /// </summary>
    public class Section2_504 : SectionBase
    {
        public Section2_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        { }

        #region Public Methods

        /// <summary>
        /// Adds to Params.TotalPages when Params.BlankPages is set or IsBlankSection()
        /// returns false; otherwise the total is left unchanged.
        /// </summary>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                if (Params.BlankPages || !IsBlankSection())
                {
                    // Counts one page per СумУплНА entry, matching the loop in MakePdf; for
                    // example, three entries add 3 to TotalPages.
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУплНА != null && nds.Документ.НДС.СумУплНА.Any())
                    {
                        Params.TotalPages += nds.Документ.НДС.СумУплНА.Count();
                    }
                    else
                    {
                        // With no СумУплНА entries, MakePdf still draws one page with blank
                        // values, so one page is counted for it.
                        Params.TotalPages++;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 2: ", ex));
            }
        }

        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            // A caller that has already set terminate gets false back, and no page is added.
            if (terminate) return false;
            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.СумУплНА != null && nds.Документ.НДС.СумУплНА.Any())
            {
                foreach (ФайлДокументНДССумУплНА sumUplNa in nds.Документ.НДС.СумУплНА)
                {
                    ProcSection(nds, sumUplNa);
                }
            }
            else
            {
                // A null node makes ProcSection leave every line from 010 to 100 empty, while the
                // header is still filled in.
                ProcSection(nds, null);
            }

            return true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds one full page on PdfSection from a single СумУплНА entry, or from null for a
        /// blank form, and always returns true when it does not throw.
        /// </summary>
        private bool ProcSection(Файл nds, ФайлДокументНДССумУплНА node)
        {
            try
            {
                ISectionPage page = PdfSection.AddPage();
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;
                var panel = page.AddCanvas(0, 0);
                panel.Pen = Params.LinePen;

                AddImage(page, Params.Images["page_2"], 60, 18, 88, true);

                AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                string inn = string.Empty;
                string kpp = string.Empty;
                // СвНП.Item holds either an ФЛ or an ЮЛ object: ФЛ supplies only ИНН and leaves
                // КПП empty, ЮЛ supplies both, and any other item leaves both cells blank.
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
                // The ИНН goes into 12 character cells placed to the right of the label; the КПП
                // on the next line gets 9 cells.
                AddFormTable(ref page, Params.TableParams, 245, 18, 12, inn, false, 1);

                AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 245, 48, 9, kpp, false, 1);

                AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                // The page number is written with the invariant culture into 3 cells, so page 7 is
                // written as "7" with no culture-specific formatting.
                AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));


                AddText(page, 0, 99, new[]{"Раздел 2. Сумма налога, подлежащая уплате в бюджет,", 
                    "по данным налогового агента"}, Params.TitleTextStyle, TextAlignment.Center);

                AddText(page, 152, 158, "Показатели", Params.ItalicTextStyle);
                AddText(page, 181, 176, "1", Params.ItalicTextStyle);
                AddText(page, 354, 152, "Код", Params.ItalicTextStyle);
                AddText(page, 344, 164, "строки", Params.ItalicTextStyle);
                AddText(page, 360, 176, "2", Params.ItalicTextStyle);
                AddText(page, 531, 158, "Значения показателей", Params.ItalicTextStyle);
                AddText(page, 587, 176, "3", Params.ItalicTextStyle);

                AddText(page, 30, 221, new[] { "КПП подразделения иностранной организации,", "состоящей на учете в налоговых органах" }, Params.NormalTextStyle);
                AddText(page, 353, 222, "010", Params.NormalTextStyle);
                // Each value below is read from the current node and replaced by an empty string
                // when the page is blank, so the cells are drawn empty.
                AddFormTable(ref page, Params.TableParams, 388, 220, 9, node == null ? string.Empty : node.КППИно, false, 1);

                AddText(page, 30, 276, "Наименование налогоплательщика - продавца", Params.NormalTextStyle);
                AddText(page, 353, 276, "020", Params.NormalTextStyle);
                string sellerName = string.Empty;
                string sellerInn = string.Empty;
                // The seller is either an ФЛ, which gives the ИНН plus the surname, first name and
                // patronymic, or an ЮЛ, which gives the ИНН and the organisation name; any other
                // item leaves both empty.
                if (node != null && node.Item != null)
                {
                    ФайлДокументНДССумУплНАСведПродФЛ sellerFl = node.Item as ФайлДокументНДССумУплНАСведПродФЛ;
                    if (sellerFl != null)
                    {
                        sellerInn = sellerFl.ИННФЛПрод;
                        sellerName = sellerFl.ФИОПрод.Фамилия;
                        // The name parts are joined with "\r\n", so a person's name is passed on
                        // as three lines: surname, first name, patronymic.
                        sellerName = sellerName + "\r\n" + sellerFl.ФИОПрод.Имя;
                        sellerName = sellerName + "\r\n" + sellerFl.ФИОПрод.Отчество;
                    }
                    else
                    {
                        ФайлДокументНДССумУплНАСведПродЮЛ sellerUl = node.Item as ФайлДокументНДССумУплНАСведПродЮЛ;
                        if (sellerUl != null)
                        {
                            sellerInn = sellerUl.ИННЮЛПрод;
                            sellerName = sellerUl.НаимПрод;
                        }
                    }
                }
                AddFormTable(ref page, Params.TableParams, 388, 269, 20, sellerName, false, 8);

                AddText(page, 30, 533, "ИНН налогоплательщика - продавца", Params.NormalTextStyle);
                AddText(page, 353, 533, "030", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 526, 12, sellerInn, false, 1);

                AddText(page, 30, 578, "Код бюджетной классификации", Params.NormalTextStyle);
                AddText(page, 353, 578, "040", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 572, 20, node == null ? string.Empty : node.КБК, false, 1);

                AddText(page, 30, 623, "Код по ОКТМО", Params.NormalTextStyle);
                AddText(page, 353, 623, "050", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 617, 11, node == null ? string.Empty : node.ОКТМО, false, 1);

                AddText(page, 30, 664, "Сумма налога, подлежащая уплате в бюджет", Params.NormalTextStyle);
                AddText(page, 353, 664, "060", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 658, 14, node == null ? string.Empty : node.СумИсчисл, false, 1);

                AddText(page, 30, 714, "Код операции", Params.NormalTextStyle);
                AddText(page, 353, 714, "070", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 708, 7, node == null ? string.Empty : node.КодОпер, false, 1);

                AddText(page, 30, 755, new[] { "Сумма налога, исчисленная при отгрузке товаров", "(выполнении работ, оказании услуг, передаче", "имущественных прав)" }, Params.NormalTextStyle);
                AddText(page, 353, 753, "080", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 749, 14, node == null ? string.Empty : node.СумИсчислОтгр, false, 1);

                AddText(page, 30, 818, new[] { "Сумма налога, исчисленная при получении оплаты,", "частичной оплаты в счет предстоящей отгрузки", "товаров (выполнения работ, оказания услуг,", "передачи имущественных прав)" }, Params.NormalTextStyle);
                AddText(page, 353, 820, "090", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 816, 14, node == null ? string.Empty : node.СумИсчислОпл, false, 1);

                AddText(page, 30, 895, new[] { "Сумма налога, исчисленная налоговым агентом с", "оплаты, частичной оплаты при отгрузке товаров", "(выполнении работ, оказании услуг, передаче", "имущественных прав) в счет этой оплаты,", "частичной оплаты" }, Params.NormalTextStyle);
                AddText(page, 353, 897, "100", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 893, 14, node == null ? string.Empty : node.СумИсчислНА, false, 1);

                // The callback's result replaces PdfSection, so any page added later goes to the
                // section that Progress returns.
                PdfSection = Progress(PdfSection, 0);

                return true;
            }
            catch (Exception ex)
            {
                // Only the message text built by Helper.ProcException is carried on; the original
                // exception is not attached as an inner exception.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 2: ", ex));
            }
        }

        #endregion
    }
}
