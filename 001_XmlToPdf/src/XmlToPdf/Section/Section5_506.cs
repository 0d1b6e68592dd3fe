/*
 * Renders section 5 of the VAT return from a deserialized NDS_1_506.Файл as pages of PdfSection,
 * each a fixed form with three operation blocks framed by a barcode at the top and black squares
 * at the bottom. CountPages runs first and adds the expected page count to the shared
 * Params.TotalPages. MakePdf walks every СумПер entry under НалВычПред0 and passes each to
 * ProcSection. ProcSection draws one page per three operations, rounded up, with at least one
 * page. Missing НалВычПред0 or СумПер data produces one page with the header and empty fields, and
 * after each page the Progress callback may replace PdfSection.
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
    /// Section 5 renderer for the NDS_1_506 schema; it draws through inherited helpers such as
    /// AddText, AddFormTable, AddBarcodeWithBlackSquares and AddBlackSquaresAtBottom.
    /// </summary>
    public class Section5_506 : SectionBase
    {
        /// <summary>
        /// Adds no state; all arguments go straight to SectionBase.
        /// </summary>
        public Section5_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {

        }

        /// <summary>
        /// Params.TotalPages grows when Params.BlankPages is true or IsBlankSection() is
        /// false; in every other case the method returns true without counting. terminate is not
        /// used.
        /// </summary>
        public override bool CountPages(NDS_1_506.Файл nds, ref bool terminate)
        {
            try
            {
                if (Params.BlankPages || !IsBlankSection())
                {
                    if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалВычПред0 != null && nds.Документ.НДС.НалВычПред0.СумПер != null)
                    {
                        foreach (ФайлДокументНДСНалВычПред0СумПер e in nds.Документ.НДС.НалВычПред0.СумПер)
                        {
                            // Pages per period are operations divided by three, rounded up: 8
                            // operations give Math.Ceiling(8 / 3.0) = 3. Without the double cast,
                            // 8 / 3 would give 2 and lose the last page. Zero operations still
                            // add one page, the empty page ProcSection draws.
                            Params.TotalPages += Math.Max(1, (int)Math.Ceiling((double)e.СумОпер5.Count() / 3));
                        }
                    }
                    else
                    {
                        // No СумПер data counts as one page, the single empty page MakePdf draws
                        // in that case.
                        Params.TotalPages += 1;
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                // Wraps any failure in a new Exception built only from the Helper.ProcException
                // message text.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 5: ", exc));
            }
        }

        public override bool MakePdf(NDS_1_506.Файл nds, ref bool terminate)
        {
            // If terminate is already set, nothing is drawn and false is returned.
            if (terminate)
            {
                return false;
            }

            string v8 = string.Empty;
            string v9 = string.Empty;

            if (nds.Документ != null && nds.Документ.НДС != null && nds.Документ.НДС.НалВычПред0 != null && nds.Документ.НДС.НалВычПред0.СумПер != null)
            {
                // Both totals are read once from НалВычПред0 by dotted path from the root object,
                // not per period.
                v8 = Helper.GetPropValue<string>(nds, "Документ.НДС.НалВычПред0.СумВозмПдтв");
                v9 = Helper.GetPropValue<string>(nds, "Документ.НДС.НалВычПред0.СумВозмНеПдтв");

                foreach (ФайлДокументНДСНалВычПред0СумПер e in nds.Документ.НДС.НалВычПред0.СумПер)
                {
                    ProcSection(nds, e, nds.Документ.НДС.НалВычПред0, v8, v9);
                    // After the first period they are cleared, so only that period can show the
                    // 080 and 090 amounts.
                    v8 = string.Empty;
                    v9 = string.Empty;
                }
            }
            else
            {
                // A null node and root make ProcSection draw a single page with empty data fields.
                ProcSection(nds, null, null, v8, v9);
            }
            return true;
        }

        /// <summary>
        /// Produces all pages of one period. node provides ОтчетГод, Период and СумОпер5, and
        /// rootNode is only checked for null. Changes to the v8 and v9 parameters stay inside this
        /// call.
        /// </summary>
        private bool ProcSection(NDS_1_506.Файл nds, ФайлДокументНДСНалВычПред0СумПер node, ФайлДокументНДСНалВычПред0 rootNode, string v8, string v9)
        {
            try
            {
                // showNum is an operation count and not a page count; zero operations or missing
                // nodes still give one page.
                int showNum = 1;
                if (rootNode != null && node != null)
                {
                    showNum = node.СумОпер5.Count();
                    if (showNum == 0)
                    {
                        showNum = 1;
                    }
                }

                // Each pass draws one page. i is also advanced in the body, three steps by the
                // inner loop and one back afterwards, so each page covers three operations.
                for (int i = 0; i < showNum; i++)
                {
                    ISectionPage page = PdfSection.AddPage();
                    page.Height = Params.PageHeight;
                    page.Width = Params.PageWidth;

                    ICanvas c = page.AddCanvas(0, 0);
                    c.Pen = Params.LinePen;

                    // The top-left barcode is drawn at (20, 18) by AddBarcodeWithBlackSquares. The
                    // ИНН, КПП and Стр. labels start at x = 229, with their boxes at 265 and 470.
                    AddBarcodeWithBlackSquares(page, Params.Images["s5p0_506"], 20, 18);
                    AddText(page, 229, 23, "ИНН", Params.NormalTextStyle);
                    string inn = string.Empty;
                    string kpp = string.Empty;
                    // СвНП.Item is one of two types. ФайлДокументСвНПНПФЛ supplies only ИННФЛ, and
                    // КПП stays empty. ФайлДокументСвНПНПЮЛ supplies ИННЮЛ and КПП, and any other
                    // or null Item leaves both empty.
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
                    AddFormTable(ref page, Params.TableParams, 265, 18, 12, inn);

                    AddText(page, 229, 53, "КПП", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 265, 48, 9, kpp);

                    AddText(page, 440, 53, "Стр.", Params.NormalTextStyle);
                    // "D3" pads the page number to at least three digits, so 7 prints "007" and 12
                    // prints "012"; numbers above 999 print in full.
                    AddFormTable(ref page, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));


                    AddText(page, 0, 99,
                        new[]
                        {
                            "Раздел 5. Расчет суммы налоговых вычетов по операциям по реализации товаров (работ, услуг),",
                            "обоснованность применения налоговой ставки 0 процентов по которым ранее документально подтверждена",
                            "(не подтверждена)"
                        }, Params.LessTitleTextStyle, TextAlignment.Center);

                    // This "1" links the title to footnote 1 at the bottom of the page.
                    AddText(page, 457, 129, "1", Params.BoldTextStyle6);

                    AddText(page, 236, 156, "Показатели", Params.LessTextStyle8);
                    AddText(page, 253, 172, "1", Params.LessTextStyle8);
                    AddText(page, 493, 156, "Код строки", Params.LessTextStyle8);
                    AddText(page, 517, 172, "2", Params.LessTextStyle8);
                    AddText(page, 590, 156, "Значения показателей", Params.LessTextStyle8);
                    AddText(page, 658, 172, "3", Params.LessTextStyle8);

                    AddText(page, 19, 196, new[] { "Отчетный год" }, Params.NormalTextStyle);
                    AddText(page, 510, 196, "010", Params.NormalTextStyle);
                    // Year and period rows come from node, so every page of one period repeats
                    // them.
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
                    // v8 holds a value only on the very first page of the first period.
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
                        // When i is past the end of СумОпер5 the box is left empty. With 4
                        // operations, page 2 fills block 0 with index 3 and leaves the other two
                        // blocks blank.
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

                        // Advances to the next operation, so the three blocks use indexes i, i+1
                        // and i+2.
                        i += 1;
                    }

                    // Compensates for the outer for's own increment. With 4 operations, page 1
                    // uses 0–2 and ends at i = 3, goes back to 2, and the for makes it 3. Page 2
                    // uses 3 and ends at 6, then 5, then 6, and 6 < 4 stops the loop after two
                    // pages, as CountPages expects.
                    i -= 1;

                    v8 = string.Empty;
                    v9 = string.Empty;

                    AddText(page, 58, 1078, "1", Params.LessTextStyle6);
                    AddText(page, 65, 1080, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);

                    AddText(page, 58, 1092, "2", Params.LessTextStyle6);
                    AddText(page, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    // The bottom black squares are added after all text, as the last drawing on
                    // the page before Progress may swap the section.
                    AddBlackSquaresAtBottom(page);

                    // The callback receives the section after every page, and whatever it returns
                    // becomes PdfSection for the next AddPage.
                    PdfSection = Progress(PdfSection, 0);
                }
                return true;
            }
            catch (Exception exc)
            {
                // Drawing errors are rethrown as a new Exception carrying only the
                // Helper.ProcException message.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 5: ", exc));
            }
        }
    }
}
