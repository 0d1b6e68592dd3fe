using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using NDS_1;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Section class for the operations list. The constructor passes the stream, shared parameters,
    /// progress callback and optional existing section straight to SectionBase.
    /// </summary>
    public class Section7_504 : SectionBase
    {
        #region Public methods  -------------------------------------------------------------------

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public Section7_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }
        /// <summary>
        /// Подсчёт количества страниц в разделе
        /// </summary>
        /// <param name="nds">Класс файлового пакета</param>
        /// <param name="terminate">Флаг остановки</param>
        /// <returns>Истина - если ошибок нет, иначе - ложь</returns>
        public override bool CountPages(Файл nds, ref bool terminate)
        {
            try
            {
                // Pages are counted when blank pages are enabled or this section is not
                // itself blank.
                if (Params.BlankPages || !IsBlankSection())
                {
                    // Counts one page per 21 records, rounded up: 21 records give 1 page and 22
                    // give 2. Without a СумОпер7 list, or with an empty one, one page is counted,
                    // which matches the single empty page ProcSection draws in that case.
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.ОперНеНал != null &&
                        nds.Документ.НДС.ОперНеНал.СумОпер7 != null)
                        Params.TotalPages += Math.Max(1, (int) Math.Ceiling((double)
                            nds.Документ.НДС.ОперНеНал.СумОпер7.Count() / 21));
                    else
                        Params.TotalPages += 1;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the section name added, so this method either
                // returns true or throws.
                throw new Exception(Helpers.Helper.ProcException("Ошибка при подстчете количества страниц раздела 7: ",
                    ex));
            }
        }

        /// <summary>
        /// Формирование pdf-документа раздела
        /// </summary>
        /// <param name="nds">Класс файлового пакета</param>
        /// <param name="terminate">Флаг остановки</param>
        /// <returns>Истина - если ошибок нет, иначе - ложь</returns>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            // If a stop was requested before rendering, no page is added and false is returned.
            if (terminate)
                return false;
            // The records and their parent are passed only when the whole chain down to СумОпер7
            // exists. Otherwise both are null and ProcSection draws one page of empty boxes.
            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.ОперНеНал != null &&
                nds.Документ.НДС.ОперНеНал.СумОпер7 != null)
                ProcSection(nds, nds.Документ.НДС.ОперНеНал.СумОпер7, nds.Документ.НДС.ОперНеНал);
            else
                ProcSection(nds, null, null);
            return true;
        }
        #endregion

        #region Private methods  ------------------------------------------------------------------

        private bool ProcSection(Файл nds, ФайлДокументНДСОперНеНалСумОпер7[] node, ФайлДокументНДСОперНеНал rootNode)
        {
            try
            {
                // count is the number of records, but never less than one, so an empty or missing
                // list still produces one page.
                int count = 1;
                if (rootNode != null && node != null)
                {
                    count = node.Count();
                    if (count == 0)
                        count = 1;
                }
                // i is the index of the next record to print. The inner row loop advances it, so
                // this loop runs once per page, not once per record.
                for (int i = 0; i < count; i++)
                {
                    ISectionPage pg = PdfSection.AddPage();
                    pg.Height = Params.PageHeight;
                    pg.Width = Params.PageWidth;
                    ICanvas canvas = pg.AddCanvas(0, 0);
                    canvas.Pen = Params.LinePen;

                    # region Page header ----------------------------------------------------------
                    // The form image for this page goes in first, then the ИНН, КПП and
                    // page-number labels and boxes are placed beside it.
                    AddImage(pg, Params.Images["page_9"], 60, 18, 88, true);
                    AddText(pg, 209, 23, "ИНН", Params.NormalTextStyle);
                    string inn = string.Empty;
                    string kpp = string.Empty;
                    // ИНН is taken from the individual taxpayer element when that is present.
                    // Otherwise ИНН and КПП come from the organisation element. For an individual,
                    // or when СвНП is missing, the КПП boxes stay empty.
                    if (nds.Документ != null && nds.Документ.СвНП != null)
                    {
                        //ФАЙЛ.Документ.СвНП[0].НПФЛ
                        ФайлДокументСвНПНПФЛ np = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (np != null)
                        {
                            inn = np.ИННФЛ;
                        }
                        else
                        {
                            //ФАЙЛ.Документ.СвНП.НПЮЛ
                            ФайлДокументСвНПНПЮЛ nu = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (nu != null)
                            {
                                inn = nu.ИННЮЛ;
                                kpp = nu.КПП;
                            }
                        }
                    }
                    // The boxes are 12 for ИНН, 9 for КПП and 3 for the page number.
                    AddFormTable(ref pg, Params.TableParams, 245, 18, 12, inn, false);
                    AddText(pg, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref pg, Params.TableParams, 245, 48, 9, kpp, false);
                    AddText(pg, 420, 53, "Стр.", Params.NormalTextStyle);
                    // Invariant culture keeps the page number as plain digits whatever the system
                    // locale is.
                    AddFormTable(ref pg, Params.TableParams, 453, 48, 3,
                        Params.PageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture), false);
                    #endregion

                    # region Page content  --------------------------------------------------------

                    // Centred five-line section title, drawn across the full page width from x 0.
                    AddText(pg, 0, 90,
                        new [] { "Раздел 7. Операции, не подлежащие налогообложению (освобождаемые от налогообложения); операции, не",
                            "признаваемые объектом налогообложения; операции по реализации товаров (работ, услуг), местом реализации",
                            "которых не признается территория Российской Федерации; а также суммы оплаты, частичной оплаты в счет",
                            "предстоящих поставок товаров (выполнения работ, оказания услуг), длительность производственного цикла",
                            "изготовления которых составляет свыше шести месяцев" }, Params.LessTitleTextStyle,
                        TextAlignment.Center);

                    // Column captions with their numbers 1 to 4. Each x offset centres its caption
                    // line over its column.
                    AddText(pg, 51, 176, "Код операции", Params.LessTextStyle8);
                    AddText(pg, 83, 212, "1", Params.LessTextStyle8);
                    AddText(pg, 198, 176, "Стоимость реализованных", Params.LessTextStyle8);
                    AddText(pg, 172, 188, "(переданных) товаров (работ, услуг),", Params.LessTextStyle8);
                    AddText(pg, 215, 200, "без налога в рублях", Params.LessTextStyle8);
                    AddText(pg, 262, 212, "2", Params.LessTextStyle8);
                    AddText(pg, 384, 176, "Стоимость приобретенных товаров", Params.LessTextStyle8);
                    AddText(pg, 398, 188, "(работ, услуг), не облагаемых", Params.LessTextStyle8);
                    AddText(pg, 427, 200, "налогом, в рублях", Params.LessTextStyle8);
                    AddText(pg, 469, 212, "3", Params.LessTextStyle8);
                    AddText(pg, 597, 176, "Сумма налога по приобретенным", Params.LessTextStyle8);
                    AddText(pg, 602, 188, "товарам (работам, услугам), не", Params.LessTextStyle8);
                    AddText(pg, 605, 200, "подлежащая вычету, в рублях", Params.LessTextStyle8);
                    AddText(pg, 677, 212, "4", Params.LessTextStyle8);

                    // Draws 21 rows, each 36 units below the last, starting at y 230. Row j shows
                    // record i; once i passes the last record, the boxes are drawn empty, so every
                    // page shows the full grid.
                    for (int j = 0; j < 21; j++)
                    {
                        // The operation code gets 7 boxes and each amount column gets 10. Each box
                        // group sits at the x of its column.
                        AddFormTable(ref pg, Params.TableParams, 12, 230 + j * 36, 7,
                            node == null ? string.Empty : (node.Count() > i ? Helpers.Helper.GetPropValue<string>(node[i], "КодОпер") : string.Empty), false);
                        AddFormTable(ref pg, Params.TableParams, 169, 230 + j * 36, 10,
                            node == null ? string.Empty : (node.Count() > i ? Helpers.Helper.GetPropValue<string>(node[i], "СтРеалТов") : string.Empty), false);
                        AddFormTable(ref pg, Params.TableParams, 377, 230 + j * 36, 10,
                            node == null ? string.Empty : (node.Count() > i ? Helpers.Helper.GetPropValue<string>(node[i], "СтПриобТов") : string.Empty), false);
                        AddFormTable(ref pg, Params.TableParams, 585, 230 + j * 36, 10,
                            node == null ? string.Empty : (node.Count() > i ? Helpers.Helper.GetPropValue<string>(node[i], "НалНеВыч") : string.Empty), false);
                        // Moves to the next record for the next row.
                        i++;
                    }

                    // Undoes the last increment, so the outer loop's i++ lands on the first record
                    // not yet printed. With 30 records, page one prints 0–20 and i ends at 21. It
                    // drops to 20, and the outer loop raises it to 21. Page two prints 21–29 and
                    // twelve empty rows, and i ends at 42, drops to 41, then rises to 42. The loop
                    // stops after 2 pages.
                    i--;
                    AddText(pg, 19, 999,
                        new [] { "Сумма полученной оплаты, частичной оплаты в счет предстоящих поставок товаров (выполнения работ,",
                            "оказания услуг), длительность производственного цикла изготовления которых составляет свыше шести",
                            "месяцев, по перечню, определенному Правительством Российской Федерации, в рублях (код строки 010)" },
                        Params.LessTextStyle8);
                    AddFormTable(ref pg, Params.TableParams, 585, 997,  10,
                        rootNode == null ? string.Empty : Helpers.Helper.GetPropValue<string>(rootNode, "ОплПостСв6Мес"), false);

                    # endregion

                    // The section returned by Progress replaces PdfSection, so the next page is
                    // added to whatever the callback returns.
                    PdfSection = Progress(PdfSection, 0);
                }
                // Reached only after every page is drawn; MakePdf ignores this value.
                return true;
            }
            catch (Exception ex)
            {
                // Same rethrow as in CountPages. MakePdf does not catch it, so it reaches the
                // caller.
                throw new Exception(Helpers.Helper.ProcException("Ошибка при обработке раздела 7: ", ex));
            }
        }
        #endregion
    }
}
