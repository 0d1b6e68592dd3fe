/*
 * Renders section 5 of the VAT return from a deserialized NDS_1_505.Файл as pages of PdfSection,
 * each a fixed form with three operation blocks. CountPages runs first and adds the section's
 * expected page count to the shared Params.TotalPages. MakePdf then walks every СумПер entry under
 * НалВычПред0 and hands each one to ProcSection. ProcSection draws one page per three operations
 * of that entry, rounded up, and always at least one page. When НалВычПред0 or its СумПер list is
 * missing, a single page with the header and empty fields is drawn, and after each page the
 * Progress callback may replace PdfSection.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using NDS_1_505;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Section 5 renderer for the NDS_1_505 schema; all drawing goes through the inherited helpers
    /// AddText, AddFormTable and AddImage and the inherited Params and PdfSection members.
    /// </summary>
    public class Section5_505 : SectionBase
    {
        /// <summary>
        /// Holds no state of its own; every argument is passed unchanged to SectionBase.
        /// </summary>
        public Section5_505(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {

        }

        /// <summary>
        /// Changes Params.TotalPages when Params.BlankPages is set or IsBlankSection() is
        /// false; otherwise it leaves the total alone and still returns true. The terminate flag is
        /// neither read nor written here.
        /// </summary>
        public override bool CountPages(NDS_1_505.Файл nds, ref bool terminate)
        {
            try
            {
                if (Params.BlankPages || !IsBlankSection())
                {
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалВычПред0 != null && nds.Документ.НДС.НалВычПред0.СумПер != null)
                    {
                        foreach (ФайлДокументНДСНалВычПред0СумПер e in nds.Документ.НДС.НалВычПред0.СумПер)
                        {
                            // One page per three operations, rounded up: 7 operations give
                            // Math.Ceiling(7 / 3.0) = 3 pages and 3 give 1. The cast to double
                            // matters, because integer division 7 / 3 = 2 would drop the partial
                            // last page. A period with no operations still adds 1, the page ProcSection draws.
                            Params.TotalPages += Math.Max(1, (int)Math.Ceiling((double)e.СумОпер5.Count() / 3));
                        }
                    }
                    else
                    {
                        // With no СумПер data one page is counted, the same single empty page
                        // MakePdf draws in that case.
                        Params.TotalPages += 1;
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                // Any failure is rethrown as a new Exception whose message comes from
                // Helper.ProcException; the new exception is built from that text alone, with no
                // InnerException.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 5: ", exc));
            }
        }

        public override bool MakePdf(NDS_1_505.Файл nds, ref bool terminate)
        {
            // A set terminate flag stops the method before any page is drawn and returns false.
            if (terminate)
            {
                return false;
            }

            string v8 = string.Empty;
            string v9 = string.Empty;

            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалВычПред0 != null && nds.Документ.НДС.НалВычПред0.СумПер != null)
            {
                // GetPropValue follows the dotted path from the root Файл object. The two totals
                // sit once under НалВычПред0, not under each period.
                v8 = Helper.GetPropValue<string>(nds, "Документ.НДС.НалВычПред0.СумВозмПдтв");
                v9 = Helper.GetPropValue<string>(nds, "Документ.НДС.НалВычПред0.СумВозмНеПдтв");

                foreach (ФайлДокументНДСНалВычПред0СумПер e in nds.Документ.НДС.НалВычПред0.СумПер)
                {
                    ProcSection(nds, e, nds.Документ.НДС.НалВычПред0, v8, v9);
                    // Clearing after the first call means only the first period receives the 080
                    // and 090 amounts; every later period is drawn with empty strings there.
                    v8 = string.Empty;
                    v9 = string.Empty;
                }
            }
            else
            {
                // Null node and root make ProcSection draw exactly one page with all data fields
                // empty.
                ProcSection(nds, null, null, v8, v9);
            }
            return true;
        }

        /// <summary>
        /// Draws every page for one period node. rootNode is only tested for null, while node
        /// supplies ОтчетГод, Период and the СумОпер5 list. v8 and v9 are local copies, so clearing
        /// them inside changes only later pages of this call.
        /// </summary>
        private bool ProcSection(NDS_1_505.Файл nds, ФайлДокументНДСНалВычПред0СумПер node, ФайлДокументНДСНалВычПред0 rootNode, string v8, string v9)
        {
            try
            {
                // showNum counts operations, not pages; the loop below moves i by three per page.
                // Zero operations, or a null node or root, still yield one page.
                int showNum = 1;
                if (rootNode != null && node != null)
                {
                    showNum = node.СумОпер5.Count();
                    if (showNum == 0)
                    {
                        showNum = 1;
                    }
                }

                // One iteration per page. The counter i is also changed inside the body, by the
                // inner loop and the i -= 1 after it, so each page consumes three operation
                // indexes.
                for (int i = 0; i < showNum; i++)
                {
                    ISectionPage page = PdfSection.AddPage();
                    page.Height = Params.PageHeight;
                    page.Width = Params.PageWidth;

                    ICanvas c = page.AddCanvas(0, 0);
                    c.Pen = Params.LinePen;

                    AddImage(page, Params.Images["s5p0_505"], 60, 18, 88);
                    AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                    string inn = string.Empty;
                    string kpp = string.Empty;
                    // СвНП.Item holds one of two taxpayer types. For ФайлДокументСвНПНПФЛ only
                    // ИННФЛ is taken and КПП stays empty, and for ФайлДокументСвНПНПЮЛ both ИННЮЛ
                    // and КПП are filled. Any other or missing Item leaves both boxes empty.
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
                    AddFormTable(ref page, Params.TableParams, 245, 18, 12, inn);

                    AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 245, 48, 9, kpp);

                    AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                    // Params.PageNumber is printed in the invariant default format, so 4 prints
                    // "4"; this method reads it but never changes it.
                    AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                    AddText(page, 0, 99,
                        new[]
                        {
                            "Раздел 5. Расчет суммы налоговых вычетов по операциям по реализации товаров (работ, услуг),",
                            "обоснованность применения налоговой ставки 0 процентов по которым ранее документально подтверждена",
                            "(не подтверждена)"
                        }, Params.LessTitleTextStyle, TextAlignment.Center);

                    // The superscript "1" beside the title points to footnote 1 drawn at the
                    // bottom of the page.
                    AddText(page, 457, 129, "1", Params.BoldTextStyle6);

                    AddText(page, 236, 156, "Показатели", Params.LessTextStyle8);
                    AddText(page, 253, 172, "1", Params.LessTextStyle8);
                    AddText(page, 493, 156, "Код строки", Params.LessTextStyle8);
                    AddText(page, 517, 172, "2", Params.LessTextStyle8);
                    AddText(page, 590, 156, "Значения показателей", Params.LessTextStyle8);
                    AddText(page, 658, 172, "3", Params.LessTextStyle8);

                    AddText(page, 19, 196, new[] { "Отчетный год" }, Params.NormalTextStyle);
                    AddText(page, 510, 196, "010", Params.NormalTextStyle);
                    // Rows 010 and 020 come from the period node, so every page of the same period
                    // repeats the same year and period code.
                    AddFormTable(ref page, Params.TableParams, 547, 190, 4, Helper.GetPropValue<string>(node, "ОтчетГод"));

                    AddText(page, 19, 229, new[] { "Налоговый период (код)" }, Params.NormalTextStyle);
                    AddText(page, 510, 229, "020", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 223, 2, node != null ? Helper.GetPropValue<string>(node, "Период") : string.Empty);

                    AddText(page, 19, 934,
                        new[]
                        {
                            "Сумма налога, принимаемая к вычету, по операциям, обоснованность применения",
                            "налоговой ставки 0 процентов по которым документально подтверждена в",
                            "предыдущих налоговых периодах, исчисленная к возмещению по разделу 5"
                        }, Params.NormalTextStyle);
                    AddText(page, 510, 946, "080", Params.NormalTextStyle);
                    AddText(page, 451, 961, "2", Params.LessTextStyle6);
                    // v8 is non-empty only on the first page of the first period, because it is
                    // cleared after each page and after each MakePdf call.
                    AddFormTable(ref page, Params.TableParams, 547, 940, 12, v8);

                    AddText(page, 19, 984,
                        new[]
                        {
                            "Сумма налога, принимаемая к вычету, по операциям, обоснованность применения",
                            "налоговой ставки 0 процентов по которым документально не подтверждена в",
                            "предыдущих налоговых периодах, исчисленная к возмещению по разделу 5"
                        }, Params.NormalTextStyle);
                    AddText(page, 510, 988, "090", Params.NormalTextStyle);
                    AddText(page, 451, 1011, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 982, 12, v9);

                    for (int j = 0; j < 3; j++)
                    {
                        AddText(page, 19, 274 + j * 224, new[] { "Код операции" }, Params.NormalTextStyle);
                        AddText(page, 510, 274 + j * 224, "030", Params.NormalTextStyle);
                        // An index past the end of СумОпер5 prints an empty box. With 7 operations
                        // the last page shows index 6 in block 0 and leaves blocks 1 and 2 blank.
                        AddFormTable(ref page, Params.TableParams, 547, 268 + j * 224, 7,
                            node != null && node.СумОпер5.Count() > i ? Helper.GetPropValue<string>(node.СумОпер5[i], "КодОпер") : string.Empty);

                        AddText(page, 19, 296 + j * 224,
                            new[]
                            {
                                "По операциям, обоснованность применения налоговой ставки 0 процентов по",
                                "которым документально подтверждена в предыдущих налоговых периодах:"
                            }, Params.NormalTextStyle);
                        AddText(page, 38, 331 + j * 224, new[] { "Налоговая база" }, Params.NormalTextStyle);
                        AddText(page, 510, 331 + j * 224, "040", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 325 + j * 224, 12,
                            node != null && node.СумОпер5.Count() > i ? Helper.GetPropValue<string>(node.СумОпер5[i], "НалБазаПод") : string.Empty);

                        AddText(page, 38, 363 + j * 224, new[] { "Налоговые вычеты" }, Params.NormalTextStyle);
                        AddText(page, 510, 363 + j * 224, "050", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 357 + j * 224, 12,
                            node != null && node.СумОпер5.Count() > i ? Helper.GetPropValue<string>(node.СумОпер5[i], "НалВычПод") : string.Empty);

                        AddText(page, 19, 385 + j * 224,
                            new[]
                            {
                                "По операциям, обоснованность применения налоговой ставки 0 процентов по",
                                "которым документально не подтверждена в предыдущих налоговых периодах:"
                            }, Params.NormalTextStyle);
                        AddText(page, 38, 421 + j * 224, new[] { "Налоговая база" }, Params.NormalTextStyle);
                        AddText(page, 510, 421 + j * 224, "060", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 415 + j * 224, 12,
                            node != null && node.СумОпер5.Count() > i ? Helper.GetPropValue<string>(node.СумОпер5[i], "НалБазаНеПод") : string.Empty);

                        AddText(page, 38, 453 + j * 224, new[] { "Налоговые вычеты" }, Params.NormalTextStyle);
                        AddText(page, 510, 453 + j * 224, "070", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 447 + j * 224, 12,
                            node != null && node.СумОпер5.Count() > i ? Helper.GetPropValue<string>(node.СумОпер5[i], "НалВычНеПод") : string.Empty);

                        // Moves to the next operation for the next block, so after three blocks i
                        // has grown by 3.
                        i += 1;
                    }

                    // Takes back one step because the outer for adds 1 again. With 7 operations,
                    // page 1 uses 0–2 and ends at i = 3, steps back to 2, and the for makes it 3.
                    // Page 2 uses 3–5, and page 3 uses 6 and ends at 9, where 9 < 7 fails. That
                    // gives three pages, matching CountPages.
                    i -= 1;

                    v8 = string.Empty;
                    v9 = string.Empty;

                    AddText(page, 58, 1078, "1", Params.LessTextStyle6);
                    AddText(page, 65, 1080, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);

                    AddText(page, 58, 1092, "2", Params.LessTextStyle6);
                    AddText(page, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    // The callback gets the section after each finished page, and its return value
                    // replaces PdfSection, so the next AddPage goes to whatever section it
                    // returns.
                    PdfSection = Progress(PdfSection, 0);
                }
                return true;
            }
            catch (Exception exc)
            {
                // Errors from drawing are rethrown as a new Exception that carries only the
                // Helper.ProcException text.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 5: ", exc));
            }
        }
    }
}
