/*
 * Lays out the PDF pages for section 7 of the NDS_1 declaration. These pages hold a table of
 * ОперНеНал operations with up to 21 rows per page. CountPages adds to the shared
 * Params.TotalPages. ProcSection draws the header, the four-column table filled from consecutive
 * СумОпер7 items, and the ОплПостСв6Мес amount at the bottom. It follows the same page and index
 * pattern as the other section classes, and all layout and counters come from the shared Params
 * object.
 */
using System;
using System.Linq;
using System.Drawing;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Text;
using XmlToPdf.Helpers;
using Infragistics.Documents.Reports.Report.Table;
using Delimon.Win32.IO;

namespace XmlToPdf.Section
{
    public class Section7 : SectionBase
    {
        public Section7(GlobalParams globalParams, Func<Infragistics.Documents.Reports.Report.Section.ISection, Infragistics.Documents.Reports.Report.Section.ISection> progress)
            : base(globalParams, progress)
        {
        }

        /// <summary>
        /// Подстчет количества страниц
        /// </summary>
        /// <param name="nds"></param>
        public void CountPages(NDS_1.Файл nds)
        {
            // Errors are rethrown as a new Exception whose message comes from
            // Helper.ProcException, with a section 7 prefix.
            try
            {
                if (Params.BlankPages && !IsBlankSection())
                {
                    // Twenty-one rows fit on a page, matching the row loop in ProcSection. For
                    // example, 25 entries give ceil(25/21) = 2 pages. A missing СумОпер7 array
                    // counts as one page.
                    if (nds.Документ.НДС != null && nds.Документ.НДС.ОперНеНал != null && nds.Документ.НДС.ОперНеНал.СумОпер7 != null)
                        Params.TotalPages += (int)Math.Ceiling((double)nds.Документ.НДС.ОперНеНал.СумОпер7.Count() / 21);
                    else
                        Params.TotalPages += 1;
                }
            }
            catch (Exception exp)
            {
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 7: ", exp));
            }
        }

        /// <summary>
        /// Обработка раздела
        /// </summary>
        /// <param name="section"></param>
        /// <param name="nds"></param>
        /// <returns></returns>
        public bool ProcSection(Infragistics.Documents.Reports.Report.Section.ISection section, NDS_1.Файл nds, NDS_1.ФайлДокументНДСОперНеНалСумОпер7[] node, NDS_1.ФайлДокументНДСОперНеНал rootNode)
        {
            try
            {
                // Skipping only when blank pages are disabled and the section is blank. A false
                // return means nothing was added.
                if (!Params.BlankPages && IsBlankSection())
                    return false;

                PdfSection = section;

                // A null rootNode, a null node or an empty node each still yield one page of empty
                // rows.
                int count = 1;
                if (rootNode != null && node != null)
                {
                    count = node.Count();
                    if (count == 0)
                        count = 1;
                }

                int i;

                // i indexes the СумОпер7 entries and is shared with the row loop. Each page
                // consumes 21 entries, so the number of pages equals ceil(count/21).
                for (i = 0; i < count; i++)
                {
                    var page = PdfSection.AddPage();
                    page.Height = Params.PageHeight;
                    page.Width = Params.PageWidth;

                    var canvas = page.AddCanvas();
                    canvas.Pen = Params.LinePen;

                    //logo
                    //header
                    AddImage(page, Params.Images[9], 60, 18, 88, true);
                    AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);

                    // The INN and КПП come from the same СвНП lookup as the other sections. КПП
                    // stays empty unless Item is the ...НПЮЛ type.
                    string inn = string.Empty, kpp = string.Empty;
                    if (nds.Документ.СвНП != null)
                    {
                        var fl = (nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ);
                        if (fl != null)
                            inn = fl.ИННФЛ;
                        else
                        {
                            var ul = (nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ);
                            if (ul != null)
                            {
                                inn = ul.ИННЮЛ;
                                kpp = ul.КПП;
                            }
                        }
                    }

                    AddFormTable(ref page, Params.TableParams, 245, 18, 12, inn);
                    AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 245, 48, 9, kpp);
                    AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // end of header

                    AddText(page, 0, 90, new[] {
                        "Раздел 7. Операции, не подлежащие налогообложению (освобождаемые от налогообложения); операции, не",
                        "признаваемые объектом налогообложения; операции по реализации товаров (работ, услуг), местом реализации",
                        "которых не признается территория Российской Федерации; а также суммы оплаты, частичной оплаты в счет",
                        "предстоящих поставок товаров (выполнения работ, оказания услуг), длительность производственного цикла",
                        "изготовления которых составляет свыше шести месяцев" },
                        Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);

                    AddText(page, 51, 176, "Код операции", Params.LessTextStyle8);
                    AddText(page, 83, 212, "1", Params.LessTextStyle8);
                    AddText(page, 198, 176, "Стоимость реализованных", Params.LessTextStyle8);
                    AddText(page, 172, 188, "(переданных) товаров (работ, услуг),", Params.LessTextStyle8);
                    AddText(page, 215, 200, "без налога в рублях", Params.LessTextStyle8);
                    AddText(page, 262, 212, "2", Params.LessTextStyle8);
                    AddText(page, 384, 176, "Стоимость приобретенных товаров", Params.LessTextStyle8);
                    AddText(page, 398, 188, "(работ, услуг), не облагаемых", Params.LessTextStyle8);
                    AddText(page, 427, 200, "налогом, в рублях", Params.LessTextStyle8);
                    AddText(page, 469, 212, "3", Params.LessTextStyle8);
                    AddText(page, 597, 176, "Сумма налога по приобретенным", Params.LessTextStyle8);
                    AddText(page, 602, 188, "товарам (работам, услугам), не", Params.LessTextStyle8);
                    AddText(page, 605, 200, "подлежащая вычету, в рублях", Params.LessTextStyle8);
                    AddText(page, 677, 212, "4", Params.LessTextStyle8);

                    // Rows are spaced 36 units apart starting at y = 230. Row 20 therefore sits at
                    // 950, just above the bottom amount at 997.
                    for (int j = 0; j < 21; j++)
                    {
                        // Each cell reads entry i and falls back to empty when node is null or i
                        // is past the end. Missing entries on the last page therefore become blank
                        // rows.
                        AddFormTable(ref page, Params.TableParams, 12, 230 + j * 36, 7, node == null ? string.Empty : node.Count() > i ? node[i].GetPropValue<string>("КодОпер") : string.Empty);
                        AddFormTable(ref page, Params.TableParams, 169, 230 + j * 36, 10, node == null ? string.Empty : node.Count() > i ? node[i].GetPropValue<string>("СтРеалТов") : string.Empty);
                        AddFormTable(ref page, Params.TableParams, 377, 230 + j * 36, 10, node == null ? string.Empty : node.Count() > i ? node[i].GetPropValue<string>("СтПриобТов") : string.Empty);
                        AddFormTable(ref page, Params.TableParams, 585, 230 + j * 36, 10, node == null ? string.Empty : node.Count() > i ? node[i].GetPropValue<string>("НалНеВыч") : string.Empty);
                        // Moves to the next entry for the next row.
                        i++;
                    }

                    // Cancels the extra increment before the outer loop adds one. For example,
                    // with 25 entries the first page leaves i at 21, this makes 20, and the second
                    // page starts at entry 21.
                    i--;

                    // info text
                    AddText(page, 19, 999, new[] { "Сумма полученной оплаты, частичной оплаты в счет предстоящих поставок товаров (выполнения работ,",
                            "оказания услуг), длительность производственного цикла изготовления которых составляет свыше шести",
                            "месяцев, по перечню, определенному Правительством Российской Федерации, в рублях (код строки 010)" },
                            Params.LessTextStyle8);
                    // Unlike the section totals on the other pages, this amount is printed on
                    // every page whenever rootNode is present.
                    AddFormTable(ref page, Params.TableParams, 585, 997, 10, rootNode == null ? string.Empty : rootNode.GetPropValue<string>("ОплПостСв6Мес"));
                    // end of footer

                    PdfSection = Progress(PdfSection);
                }

                // Returns true once every page has been added.
                return true;
            }
            catch (Exception exp)
            {
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 7: ", exp));
            }
        }
    }
}
