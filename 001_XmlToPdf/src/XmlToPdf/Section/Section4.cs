/*
 * Renders section 4 of the NDS tax return as PDF pages and counts how many pages it will need.
 * CountPages adds to the shared Params.TotalPages, and ProcSection adds the pages to the ISection
 * it is given, so the two must agree: one page when there are no СумОпер4 entries, otherwise one
 * page per four entries. Each page repeats the INN/KPP header and draws four blocks of operation
 * rows filled from СумОпер4. The fixed rows 060–130 carry values only on the first page. After
 * every page the progress delegate from the constructor is applied to the section, and its result
 * is used for the following pages.
 */
namespace XmlToPdf.Section
{
    using Infragistics.Documents.Reports.Report;
    using Infragistics.Documents.Reports.Report.Section;
    using System;
    using System.Globalization;
    using System.Linq;
    using XmlToPdf.Helpers;

    /// <summary>
    /// Section 4 of the return; AddText, AddFormTable, Params, PdfSection and Progress come from
    /// SectionBase.
    /// </summary>
    public class Section4 : SectionBase
    {
        /// <summary>
        /// The progress delegate is handed to the base class, which exposes it as Progress;
        /// ProcSection calls it once per page.
        /// </summary>
        public Section4(GlobalParams globalParams, Func<ISection, ISection> progress) : base(globalParams, progress)
        {    
        }

        /// <summary>
        /// Adds this section's page count to Params.TotalPages; the figure must stay equal to the
        /// number of pages ProcSection creates for the same nds.
        /// </summary>
        public void CountPages(NDS_1.Файл nds)
        {
            try
            {
                // Same skip rule as ProcSection: a blank section adds no pages unless
                // Params.BlankPages asks for blank pages to be printed.
                if (Params.BlankPages || !IsBlankSection())
                {
                    if (nds.Документ.НДС != null && nds.Документ.НДС.НалПодтв0 != null && nds.Документ.НДС.НалПодтв0.СумОпер4 != null)
                    {
                        // Four operation entries fit on a page, so 6 entries give ceil(6 / 4.0) =
                        // 2 pages; an empty array gives 0, lifted to 1 by Math.Max, matching the
                        // single empty page ProcSection draws.
                        Params.TotalPages += Math.Max(1, (int)Math.Ceiling(nds.Документ.НДС.НалПодтв0.СумОпер4.Count() / 4.0));
                    }
                    else
                    {
                        // With no НДС, НалПодтв0 or СумОпер4 the section still takes one page of
                        // empty fields.
                        Params.TotalPages += 1;
                    }

                }
            }
            catch (Exception ex)
            {
                // The rethrown exception carries only the text Helper.ProcException builds from
                // this prefix and ex, with no inner exception.
                throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 4: ", ex));
            }
        }

        /// <summary>
        /// Draws the section pages into section and returns true, or returns false without touching
        /// section when a blank section is skipped.
        /// </summary>
        public bool ProcSection (ISection section, NDS_1.Файл nds)
        {
            try
            {
                if (!Params.BlankPages && IsBlankSection())
                {
                    return false;
                }
                // Kept in the base-class field because each Progress call's return value replaces
                // it and receives the following pages.
                PdfSection = section;
                // parLength is the number of СумОпер4 entries, at least 1, so the loop below
                // always draws at least one page.
                int parLength = 1;
                if (nds.Документ.НДС != null && nds.Документ.НДС.НалПодтв0 != null && nds.Документ.НДС.НалПодтв0.СумОпер4 != null)
                {
                    parLength = nds.Документ.НДС.НалПодтв0.СумОпер4.Count();
                    if (parLength == 0)
                    {
                        parLength = 1;
                    }
                }
                // par is the index of the first entry on the current page. The inner loop advances
                // it by four, the decrement after that loop takes one back, and this loop's
                // increment adds one, so par steps 0, 4, 8. With 6 entries, page one shows 0–3 and
                // par ends at 4. Page two shows 4 and 5 plus two empty blocks, par ends at 8 and
                // the loop stops, giving the two pages CountPages counted.
                for (int par = 0; par < parLength; par++)
                {
                    // Every page gets its size from Params and a canvas whose pen is the shared
                    // line pen.
                    var page = PdfSection.AddPage();
                    page.Height = Params.PageHeight;
                    page.Width = Params.PageWidth;
                    var canvas = page.AddCanvas(0, 0);
                    canvas.Pen = Params.LinePen;
                    AddImage(page, Params.Images[6], 60, 18, 88f, true);
                    AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);

                    // Both stay empty when СвНП is missing or its Item is neither of the types
                    // below.
                    string inn = string.Empty;
                    string kpp = string.Empty;
                    if (nds.Документ.СвНП != null)
                    {
                        // An individual taxpayer supplies only an INN, so the KPP cells stay
                        // empty; a legal entity supplies both INN and KPP.
                        var fl = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                        if (fl != null)
                        {
                            inn = fl.ИННФЛ;
                        }
                        else
                        {
                            var ul = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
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
                    // Params.PageNumber is printed as read here; this method does not change it.
                    AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

                    AddText(page, 0, 99, new string[] { "Раздел 4. Расчет суммы налога по операциям по реализации товаров (работ, услуг), обоснованность",
                        "применения налоговой ставки 0 процентов по которым документально подтверждена" }, Params.LessTitleTextStyle, TextAlignment.Center);

                    // Footnote marker "1", explained by the note at the bottom of the page.
                    AddText(page, 684, 114, "1", Params.BoldTextStyle6);

                    AddText(page, 236, 135, "Показатели", Params.LessTextStyle8);
                    AddText(page, 253, 150, "1", Params.LessTextStyle8);

                    AddText(page, 493, 135, "Код строки", Params.LessTextStyle8);
                    AddText(page, 517, 150, "2", Params.LessTextStyle8);

                    AddText(page, 590, 135, "Значения показателей", Params.LessTextStyle8);
                    AddText(page, 658, 150, "3", Params.LessTextStyle8);

                    // Values for rows 070, 080, 100, 110, 120 and 130; they stay empty on every
                    // page after the first.
                    string НалБазаМНЕ = string.Empty;
                    string НалВосстМНЕ = string.Empty;
                    string КорНалБазаУвМНЕ = string.Empty;
                    string КорНалБазаУмМНЕ = string.Empty;
                    string СумИсчислИтогМНЕ = string.Empty;
                    string СумИтогКИ = string.Empty;
                    // par is 0 only on the first page, so the totals are read once; footnote 2
                    // says they belong on the first page only.
                    if (par == 0)
                    {
                        // Read by dotted property path through Helper.GetPropValue, so the path
                        // strings must match the NDS_1 property names.
                        НалБазаМНЕ = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумОпер1010447.НалБаза");
                        НалВосстМНЕ = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумОпер1010447.НалВосст");
                        КорНалБазаУвМНЕ = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумОпер1010448.КорНалБазаУв");
                        КорНалБазаУмМНЕ = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумОпер1010448.КорНалБазаУм");
                        СумИсчислИтогМНЕ = Helper.GetPropValue<string>(nds, "Документ.НДС.НалПодтв0.СумИсчислИтог");
                        // A missing total becomes empty so the StartsWith checks below can run.
                        СумИсчислИтогМНЕ = СумИсчислИтогМНЕ ?? string.Empty;
                        // The total's sign chooses its row. "-1500" puts "1500" into row 120 and
                        // leaves row 130 empty, while "1500" goes to row 130 and leaves row 120
                        // empty. This line must run before the next one, which clears a negative
                        // value.
                        СумИтогКИ = СумИсчислИтогМНЕ.StartsWith("-") ? СумИсчислИтогМНЕ.Substring(1) : string.Empty;
                        СумИсчислИтогМНЕ = СумИсчислИтогМНЕ.StartsWith("-") ? string.Empty : СумИсчислИтогМНЕ;
                    }
                    AddText(page, 19, 822, new string[] { "Код операции" }, Params.NormalTextStyle);
                    AddText(page, 510, 822, "060", Params.NormalTextStyle);
                    // Operation codes for rows 060 and 090 are fixed text, not taken from nds.
                    AddFormTable(ref page, Params.TableParams, 547, 816, 7, "1010447");

                    AddText(page, 19, 853, new string[] { "Налоговая база" }, Params.NormalTextStyle);
                    AddText(page, 510, 853, "070", Params.NormalTextStyle);
                    // Footnote marker "2" after the label, pointing to the note at the bottom of
                    // the page.
                    AddText(page, 112, 852, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 847, 12, НалБазаМНЕ);

                    AddText(page, 19, 883, new string[] { "Сумма налога, ранее принятая к вычету и подлежащая восстановлению" }, Params.NormalTextStyle);
                    AddText(page, 510, 883, "080", Params.NormalTextStyle);
                    AddText(page, 430, 882, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 877, 12, НалВосстМНЕ);

                    AddText(page, 19, 913, new string[] { "Код операции" }, Params.NormalTextStyle);
                    AddText(page, 510, 913, "090", Params.NormalTextStyle);
                    AddFormTable(ref page, Params.TableParams, 547, 907, 7, "1010448");


                    AddText(page, 19, 938, new string[] { "Сумма, на которую корректируется налоговая база при увеличении цены",
                         "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle);
                    AddText(page, 510, 946, "100", Params.NormalTextStyle);
                    AddText(page, 238, 952, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 937, 12, КорНалБазаУвМНЕ);

                    AddText(page, 19, 974, new string[] { "Сумма, на которую корректируется налоговая база при уменьшении цены",
                         "реализованных товаров (работ, услуг)" }, Params.NormalTextStyle);
                    AddText(page, 510, 982, "110", Params.NormalTextStyle);
                    AddText(page, 238, 988, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 973, 12, КорНалБазаУмМНЕ);

                    AddText(page, 19, 1016, new string[] { "Итого сумма налога, исчисленная к возмещению по разделу 4" }, Params.NormalTextStyle);
                    AddText(page, 510, 1016, "120", Params.NormalTextStyle);
                    AddText(page, 373, 1014, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 1010, 12, СумИтогКИ);

                    AddText(page, 19, 1046, new string[] { "Итого сумма налога, исчисленная к уплате по разделу 4" }, Params.NormalTextStyle);
                    AddText(page, 510, 1046, "130", Params.NormalTextStyle);
                    AddText(page, 339, 1045, "2", Params.LessTextStyle6);
                    AddFormTable(ref page, Params.TableParams, 547, 1039, 12, СумИсчислИтогМНЕ);

                    // Four blocks per page, each 162 units below the last, so block i starts at y
                    // = 174 + 162·i; the last block's final field starts at 785, above row 060 at
                    // 816.
                    for (int i = 0; i < 4; i++)
                    {
                        AddText(page, 19, 174 + i * 162, new string[] { "Код операции" }, Params.NormalTextStyle);
                        AddText(page, 510, 174 + i * 162, "010", Params.NormalTextStyle);
                        // Each field walks the null chain of НДС, НалПодтв0 and СумОпер4 and
                        // checks Count() > par. Blocks past the end of the array, such as blocks 6
                        // and 7 with six entries, therefore print empty instead of indexing out of
                        // range.
                        AddFormTable(ref page, Params.TableParams, 547, 168 + i * 162, 7,
                            nds.Документ.НДС == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0 == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > par ?
                            nds.Документ.НДС.НалПодтв0.СумОпер4[par].КодОпер : string.Empty);

                        AddText(page, 19, 204 + i * 162, new string[] { "Налоговая база" }, Params.NormalTextStyle);
                        AddText(page, 510, 204 + i * 162, "020", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 198 + i * 162, 12,
                            nds.Документ.НДС == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0 == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > par ?
                            nds.Документ.НДС.НалПодтв0.СумОпер4[par].НалБаза : string.Empty);

                        AddText(page, 19, 230 + i * 162,
                            new string[] { "Налоговые вычеты по операциям, обоснованность применения налоговой ставки",
                        "0 процентов по которым документально подтверждена" }, Params.NormalTextStyle);
                        AddText(page, 510, 230 + i * 162, "030", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 228 + i * 162, 12,
                            nds.Документ.НДС == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0 == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > par ?
                            nds.Документ.НДС.НалПодтв0.СумОпер4[par].НалВычПод : string.Empty);

                        AddText(page, 19, 261 + i * 162,
                            new string[] { "Сумма налога, ранее исчисленная по операциям, обоснованность применения",
                        "налоговой ставки 0 процентов по которым ранее не была документально", "подтверждена" }, Params.NormalTextStyle);
                        AddText(page, 510, 261 + i * 162, "040", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 263 + i * 162, 12,
                            nds.Документ.НДС == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0 == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > par ?
                            nds.Документ.НДС.НалПодтв0.СумОпер4[par].НалНеПод : string.Empty);

                        AddText(page, 19, 306 + i * 162,
                            new string[] { "Сумма налога, ранее принятая к вычету и подлежащая восстановлению" }, Params.NormalTextStyle);
                        AddText(page, 510, 306 + i * 162, "050", Params.NormalTextStyle);
                        AddFormTable(ref page, Params.TableParams, 547, 299 + i * 162, 12,
                            nds.Документ.НДС == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0 == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0.СумОпер4 == null ? string.Empty :
                            nds.Документ.НДС.НалПодтв0.СумОпер4.Count() > par ?
                            nds.Документ.НДС.НалПодтв0.СумОпер4[par].НалВосст : string.Empty);
                        // Moves to the next entry for the next block; this is how the page
                        // advances through СумОпер4.
                        par++;
                    }
                    // Undoes one step so the outer loop's par++ lands exactly on the first entry
                    // of the next page.
                    par--;

                    AddText(page, 58, 1078, "1", Params.LessTextStyle6);
                    AddText(page, 65, 1080, "Заполняется необходимое количество листов данного раздела", Params.LessTextStyle8);

                    AddText(page, 58, 1092, "2", Params.LessTextStyle6);
                    AddText(page, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

                    // Hands the section with the finished page to the progress delegate and
                    // continues with whatever section it returns.
                    PdfSection = Progress(PdfSection);
                }
                // Reached only after at least one page has been drawn.
                return true;
            }
            catch (Exception ex)
            {
                // Same wrapping as in CountPages, with this method's message prefix.
                throw new Exception(Helper.ProcException("Ошибка при обработке раздела 4: ", ex));
            }
        }
    }
}
