using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Infragistics.Documents.Reports.Report;
using NDS_1;
using XmlToPdf.Helpers;
using Color = System.Drawing.Color;
using VPos = Infragistics.Documents.Reports.Report.Text.VerticalTextPosition;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Section renderer for section 5; Params, PdfSection, Progress and the AddText, AddFormTable
    /// and AddImage drawing helpers are not declared here and come from SectionBase.
    /// </summary>
    public class Section5_504 : SectionBase
    {
        /// <summary>
        /// Passes every argument to SectionBase unchanged; the target section is optional and
        /// defaults to null.
        /// </summary>
        public Section5_504(Stream inputStream, GlobalParams globalParams, Func<Infragistics.Documents.Reports.Report.Section.ISection, int, Infragistics.Documents.Reports.Report.Section.ISection> progress, Infragistics.Documents.Reports.Report.Section.ISection section = null) : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Changes Params.TotalPages when Params.BlankPages is set or IsBlankSection() is
        /// false; in every other case it leaves the total as it is and still returns true.
        /// </summary>
        public override bool CountPages(NDS_1.Файл nds, ref bool terminate)
        {
            try
            {
                if (Params.BlankPages || !IsBlankSection())
                {
                    // With no period data, one page is counted, matching the single empty page
                    // that MakePdf draws in that case.
                    if (nds.Документ == null || nds.Документ.НДС == null || nds.Документ.НДС.НалВычПред0 == null || nds.Документ.НДС.НалВычПред0.СумПер == null)
                    {
                        Params.TotalPages++;
                    }
                    else
                    {
                        foreach (var node in nds.Документ.НДС.НалВычПред0.СумПер)
                        {
                            // Each period adds one page per three operations, rounded up, and
                            // at least one page: 7 operations give Math.Ceiling(7 / 3.0) = 3
                            // pages. The double cast keeps the division from truncating, which
                            // would give 2.
                            Params.TotalPages += Math.Max(1, (int)Math.Ceiling(((double)node.СумОпер5.Count()) / 3));
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception whose message Helper.ProcException
                // builds from the section prefix and the caught exception.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 5: ", e));
            }
        }

        public override bool MakePdf(NDS_1.Файл nds, ref bool terminate)
        {
            // terminate is read only here, so a stop request takes effect only before any page of
            // this section is drawn.
            if (terminate)
            {
                return false;
            }
            string i17 = string.Empty;
            string i22 = string.Empty;
            if (nds.Документ == null || nds.Документ.НДС == null || nds.Документ.НДС.НалВычПред0 == null || nds.Документ.НДС.НалВычПред0.СумПер == null)
            {
                ProcSection(nds, null, null, i17, i22);
            }
            else
            {
                // Both totals are read from the НалВычПред0 root rather than from a period node,
                // because they apply to the whole section.
                i17 = Helper.GetPropValue<string>(nds, "Документ.НДС.НалВычПред0.СумВозмПдтв");
                i22 = Helper.GetPropValue<string>(nds, "Документ.НДС.НалВычПред0.СумВозмНеПдтв");
                foreach (var node in nds.Документ.НДС.НалВычПред0.СумПер)
                {
                    ProcSection(nds, node, nds.Документ.НДС.НалВычПред0, i17, i22);
                    // Clearing after the first period keeps the totals on the first page only;
                    // every later period prints empty 080 and 090 grids.
                    i17 = string.Empty;
                    i22 = string.Empty;
                }
            }
            return true;
        }

        private bool ProcSection(Файл nds, ФайлДокументНДСНалВычПред0СумПер node, ФайлДокументНДСНалВычПред0 rootNode, string i17, string i22)
        {
            try
            {
                // loopCount is the operation count, not the page count, because the loop below
                // moves j forward by three per page. A missing node or zero operations still
                // yields one page.
                var loopCount = 1;
                if (rootNode != null && node != null)
                {
                    loopCount = node.СумОпер5.Count();
                    if (loopCount == 0)
                    {
                        loopCount = 1;
                    }
                }
                for (var j = 0; j < loopCount; j++)
                {
                    var currentPage = PdfSection.AddPage();
                    currentPage.Height = Params.PageHeight;
                    currentPage.Width = Params.PageWidth;
                    var canvas = currentPage.AddCanvas(0, 0);
                    canvas.Pen = Params.LinePen;

                    AddImage(currentPage, Params.Images["page_7"], 60, 18, 88, true);

                    AddText(currentPage, 209, 23, "ИНН", Params.NormalTextStyle);

                    var i16 = string.Empty;
                    var i17_2 = string.Empty; // КПП
                    // СвНП.Item is checked against two types: ФайлДокументСвНПНПФЛ supplies only
                    // an INN, so the KPP grid stays empty, while ФайлДокументСвНПНПЮЛ supplies
                    // both values. Any other type leaves both grids empty.
                    if ((nds.Документ != null) && (nds.Документ.СвНП != null))
                    {
                        var nd = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
                        if (nd != null)
                        {
                            i16 = nd.ИННФЛ;
                        }
                        else
                        {
                            var ul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
                            if (ul != null)
                            {
                                i16 = ul.ИННЮЛ;
                                i17_2 = ul.КПП;
                            }
                        }
                    }
                    AddFormTable(ref currentPage, Params.TableParams, 245, 18, 12, i16);

                    AddText(currentPage, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref currentPage, Params.TableParams, 245, 48, 9, i17_2);

                    AddText(currentPage, 420, 53, "Стр.", Params.NormalTextStyle);
                    // The page number is formatted with the invariant culture; Params.PageNumber
                    // is never changed in this class.
                    AddFormTable(ref currentPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                    AddText(currentPage, 0, 99, new[] { "Раздел 5. Расчет суммы налоговых вычетов по операциям по реализации товаров (работ, услуг),",
                   "обоснованность применения налоговой ставки 0 процентов по которым ранее документально подтверждена",
                   "(не подтверждена)" },
                   Params.LessTitleTextStyle, TextAlignment.Center);

                    AddText(currentPage, 457, 129, "1", Params.BoldTextStyle6);
                    AddText(currentPage, 236, 156, "Показатели", Params.LessTextStyle8);
                    AddText(currentPage, 253, 172, "1", Params.LessTextStyle8);
                    AddText(currentPage, 493, 156, "Код строки", Params.LessTextStyle8);
                    AddText(currentPage, 517, 172, "2", Params.LessTextStyle8);
                    AddText(currentPage, 590, 156, "Значения показателей", Params.LessTextStyle8);
                    AddText(currentPage, 658, 172, "3", Params.LessTextStyle8);

                    AddText(currentPage, 19, 196, new[] { "Отчетный год" }, Params.NormalTextStyle);
                    AddText(currentPage, 510, 196, "010", Params.NormalTextStyle);
                    AddFormTable(ref currentPage, Params.TableParams, 547, 190, 4, Helper.GetPropValue<string>(node, "ОтчетГод"));

                    AddText(currentPage, 19, 229, new[] { "Налоговый период (код)" }, Params.NormalTextStyle);
                    AddText(currentPage, 510, 229, "020", Params.NormalTextStyle);
                    AddFormTable(ref currentPage, Params.TableParams, 547, 223, 2, node == null ? string.Empty : Helper.GetPropValue<string>(node, "Период"));

                    AddText(currentPage, 19, 934, new[] { "Сумма налога, принимаемая к вычету, по операциям, обоснованность применения",
           "налоговой ставки 0 процентов по которым документально подтверждена в",
           "предыдущих налоговых периодах, исчисленная к возмещению по разделу 5" },
           Params.NormalTextStyle);
                    AddText(currentPage, 510, 946, "080", Params.NormalTextStyle);
                    AddText(currentPage, 451, 961, "2", Params.LessTextStyle6);
                    // i17 is non-empty only on the first page of the first period, because both
                    // totals are cleared after each page and after each period.
                    AddFormTable(ref currentPage, Params.TableParams, 547, 940, 12, i17);

                    AddText(currentPage, 19, 984, new[] { "Сумма налога, принимаемая к вычету, по операциям, обоснованность применения",
                   "налоговой ставки 0 процентов по которым документально не подтверждена в",
                   "предыдущих налоговых периодах, исчисленная к возмещению по разделу 5" },
                   Params.NormalTextStyle);
                    AddText(currentPage, 510, 988, "090", Params.NormalTextStyle);
                    AddText(currentPage, 451, 1011, "2", Params.LessTextStyle6);
                    AddFormTable(ref currentPage, Params.TableParams, 547, 982, 12, i22);

                    // Draws three operation blocks per page, each 224 units below the last, so the
                    // blocks start at 274, 498 and 722 for i = 0, 1 and 2. j is incremented inside
                    // this loop, which makes each block show the next operation.
                    for (int i = 0; i < 3; i++)
                    {
                        AddText(currentPage, 19, 274 + (i * 224), new[] { "Код операции" }, Params.NormalTextStyle);
                        AddText(currentPage, 510, 274 + (i * 224), "030", Params.NormalTextStyle);
                        // Once j passes the end of СумОпер5 (for example j = 7 with seven
                        // operations), the block is drawn with empty grids instead of indexing out
                        // of range.
                        AddFormTable(ref currentPage, Params.TableParams, 547, 268 + (i * 224), 7, node == null ? string.Empty : node.СумОпер5.Count() > j ? Helper.GetPropValue<string>(node.СумОпер5[j], "КодОпер") : string.Empty);

                        AddText(currentPage, 19, 296 + (i * 224), new[] { "По операциям, обоснованность применения налоговой ставки 0 процентов по",
               "которым документально подтверждена в предыдущих налоговых периодах:" },
               Params.NormalTextStyle);

                        AddText(currentPage, 38, 331 + (i * 224), new[] { "Налоговая база" }, Params.NormalTextStyle);
                        AddText(currentPage, 510, 331 + (i * 224), "040", Params.NormalTextStyle);
                        AddFormTable(ref currentPage, Params.TableParams, 547, 325 + (i * 224), 12, node == null ? string.Empty : node.СумОпер5.Count() > j ? Helper.GetPropValue<string>(node.СумОпер5[j], "НалБазаПод") : string.Empty);

                        AddText(currentPage, 38, 363 + (i * 224), new[] { "Налоговые вычеты" }, Params.NormalTextStyle);
                        AddText(currentPage, 510, 363 + (i * 224), "050", Params.NormalTextStyle);
                        AddFormTable(ref currentPage, Params.TableParams, 547, 357 + (i * 224), 12, node == null ? string.Empty : node.СумОпер5.Count() > j ? Helper.GetPropValue<string>(node.СумОпер5[j], "НалВычПод") : string.Empty);

                        AddText(currentPage, 19, 385 + (i * 224), new[] { "По операциям, обоснованность применения налоговой ставки 0 процентов по",
               "которым документально не подтверждена в предыдущих налоговых периодах:" },
               Params.NormalTextStyle);

                        AddText(currentPage, 38, 421 + (i * 224), new[] { "Налоговая база" }, Params.NormalTextStyle);
                        AddText(currentPage, 510, 421 + (i * 224), "060", Params.NormalTextStyle);
                        AddFormTable(ref currentPage, Params.TableParams, 547, 415 + (i * 224), 12, node == null ? string.Empty : node.СумОпер5.Count() > j ? Helper.GetPropValue<string>(node.СумОпер5[j], "НалБазаНеПод") : string.Empty);

                        AddText(currentPage, 38, 453 + (i * 224), new[] { "Налоговые вычеты" }, Params.NormalTextStyle);
                        AddText(currentPage, 510, 453 + (i * 224), "070", Params.NormalTextStyle);
                        AddFormTable(ref currentPage, Params.TableParams, 547, 447 + (i * 224), 12, node == null ? string.Empty : node.СумОпер5.Count() > j ? Helper.GetPropValue<string>(node.СумОпер5[j], "НалВычНеПод") : string.Empty);
                        j++;
                    }
                    // Takes back the last inner increment so that the outer j++ lands on the next
                    // unused operation. With seven operations, page one ends the inner loop at j =
                    // 3, this makes it 2, and the outer loop makes it 3 again. Page three draws
                    // index 6 plus two empty blocks, and the loop then stops at j = 9.
                    j--;
                    // Clears only the local copies, so within this call the first page alone shows
                    // the 080 and 090 totals; MakePdf's own clearing handles later periods.
                    i17 = string.Empty;
                    i22 = string.Empty;
                    AddText(currentPage, 58, 1078, "1", Params.LessTextStyle6);
                    AddText(currentPage, 65, 1080, "Заполняется необходимое количество листов данного раздела", Params.LessTextStyle8);
                    AddText(currentPage, 58, 1092, "2", Params.LessTextStyle6);
                    AddText(currentPage, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
                    // Progress receives the section after each finished page, and its return value
                    // replaces PdfSection for all pages that follow.
                    PdfSection = Progress(PdfSection, 0);
                }
                return true;
            }
            catch (Exception e)
            {
                // Wraps any drawing failure the same way as CountPages, adding the section 5
                // processing prefix to the message.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 5: ", e));
            }
        }
    }
}
