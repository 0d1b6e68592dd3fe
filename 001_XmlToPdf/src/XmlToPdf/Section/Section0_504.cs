/*
 * Builds the single title page of the VAT return from the deserialized NDS_1.Файл and appends it
 * to the section's PDF output. CountPages reserves one page in the shared Params.TotalPages
 * counter, and MakePdf later prints that counter in the page-count boxes, so every section's
 * counting has to finish before this page is rendered. MakePdf pulls taxpayer, period and signer
 * values from nds.Документ, turning missing parts into empty strings. It places each value into
 * fixed-width cell tables at hard-coded positions, with the tax-office half left blank. It then
 * hands the section to the Progress callback.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using XmlToPdf.Helpers;
using Font = Infragistics.Documents.Reports.Graphics.Font;

namespace XmlToPdf.Section
{
    public class Section0_504 : SectionBase
    {
        public Section0_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
        }

        /// <summary>
        /// Adds exactly one page, because MakePdf always renders exactly one page.
        /// </summary>
        public override bool CountPages(NDS_1.Файл nds, ref bool terminate)
        {
            Params.TotalPages++;
            return true;
        }

        public override bool MakePdf(NDS_1.Файл nds, ref bool terminate)
        {
            try
            {
                // * Титульный лист

                ISectionPage page = PdfSection.AddPage();
                // Page size comes from the shared Params rather than a library default, so this
                // page matches the other sections' pages.
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;

                AddImage(page, Params.Images["page_1"], 60, 18, 88F);

                AddText(page, 209, 23, "ИНН");
                string innfl = string.Empty;
                string innul = string.Empty;
                bool isFl = true;
                // Picks the identifiers by the runtime type of СвНП.Item. For
                // ФайлДокументСвНПНПФЛ, isFl becomes false, innfl gets ИННФЛ and innul stays
                // empty, so the КПП boxes print blank. For ФайлДокументСвНПНПЮЛ, innfl gets ИННЮЛ
                // and innul gets КПП. If Документ or СвНП is null, or Item is neither type, both
                // stay empty and isFl stays true.
                if (nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var IfNpfl = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                    if (IfNpfl != null)
                    {
                        isFl = false;
                        innfl = IfNpfl.ИННФЛ;
                    }
                    else
                    {
                        var ifnpul = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                        if (ifnpul != null)
                        {
                            innfl = ifnpul.ИННЮЛ;
                            innul = ifnpul.КПП;
                        }
                    }
                }

                // ИНН row of 12 cells, followed by the 9-cell КПП row.
                AddFormTable(ref page, Params.TableParams, 245, 18, 12, innfl);
                AddText(page, 209, 53, "КПП");
                AddFormTable(ref page, Params.TableParams, 245, 48, 9, innul);
                AddText(page, 420, 53, "Стр.");
                // The page number goes into a 3-cell box; the invariant culture keeps the digits
                // culture-independent.
                AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));
                
                AddText(page, 624, 20, "Приложение № 1", Params.LessTextStyle);
                AddText(page, 613, 30, "к приказу ФНС России", Params.LessTextStyle);
                AddText(page, 564, 46, "от '' 29 '' октября 2014 г. № ММВ-7-3/558@", Params.LessTextStyle);

                AddText(page, 627, 80, "Форма по КНД 1151001", Params.BoldTextStyle);

                AddText(page, 0, 101, new[] { "Налоговая декларация", "по налогу на добавленную стоимость" }, Params.TitleTextStyle,
                    TextAlignment.Center);
                string nomKorr = string.Empty;
                string otchetGod = string.Empty;
                String kodNo = string.Empty;
                if (nds.Документ != null)
                {
                    // Null fields become empty strings, so their boxes render as empty cells
                    // instead of receiving null.
                    nomKorr = nds.Документ.НомКорр ?? string.Empty;
                    otchetGod = nds.Документ.ОтчетГод ?? string.Empty;
                    kodNo = nds.Документ.КодНО ?? string.Empty;
                }

                AddText(page, 30, 146, "Номер корректировки");
                AddFormTable(ref page, Params.TableParams, 162, 140, 3, nomKorr);
                AddText(page, 299, 146, "Налоговый период");
                AddText(page, 407, 146, "(код)", Params.LessTextStyle8);
                // The period and the "ПоМесту" code are read by property name through
                // Helper.GetPropValue rather than through typed member access.
                AddFormTable(ref page, Params.TableParams, 439, 140, 2, Helper.GetPropValue<string>(nds.Документ, "Период"));
                AddText(page, 611, 146, "Отчетный год");
                AddFormTable(ref page, Params.TableParams, 700, 140, 4, otchetGod);

                AddText(page, 30, 177, "Представляется в налоговый орган");
                AddText(page, 232, 177, "(код)", Params.LessTextStyle8);
                AddFormTable(ref page, Params.TableParams, 268, 170, 4, kodNo);
                AddText(page, 510, 177, "по месту нахождения (учета)");
                AddText(page, 675, 177, "(код)", Params.LessTextStyle8);
                AddFormTable(ref page, Params.TableParams, 719, 170, 3, Helper.GetPropValue<string>(nds.Документ, "ПоМесту"));


                // The name line reuses isFl from the ИНН step. When it is true, Item is cast to
                // the ЮЛ type and НаимОрг is used. Otherwise Фамилия, Имя and Отчество are joined
                // with single spaces, e.g. "Иванов Иван Иванович".
                var npul = nds.Документ == null ? null : nds.Документ.СвНП;
                var nazvNp = string.Empty;
                if (npul != null)
                {
                    if (isFl)
                        nazvNp = ((NDS_1.ФайлДокументСвНПНПЮЛ)npul.Item).НаимОрг;
                    else
                    {
                        nazvNp = ((NDS_1.ФайлДокументСвНПНПФЛ)npul.Item).ФИО == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПФЛ)npul.Item).ФИО.Фамилия;
                        if (((NDS_1.ФайлДокументСвНПНПФЛ)npul.Item).ФИО != null)
                        {
                            nazvNp += " " + ((NDS_1.ФайлДокументСвНПНПФЛ)npul.Item).ФИО.Имя;
                            nazvNp += " " + ((NDS_1.ФайлДокументСвНПНПФЛ)npul.Item).ФИО.Отчество;
                        }
                    }
                }

                // The name is spread over a 40-cell table; the extra false and 5F arguments are
                // passed through to AddFormTable.
                AddFormTable(ref page, Params.TableParams, 17, 201, 40, nazvNp, false, 5F);
                AddText(page, 346, 323, "(налогоплательщик)", Params.LessTextStyle8);
                AddText(page, 31, 347, "Код вида экономической деятельности по классификатору ОКВЭД");

                string[] okved;
                if (npul != null && npul.ОКВЭД != null)
                {
                    // ОКВЭД is split on dots, and each part fills its own 2-cell box. For example,
                    // "46.73.6" gives "46", "73" and "6", while "46.73" leaves the third box as
                    // two spaces.
                    okved = npul.ОКВЭД.Split('.');
                }
                else
                {
                    // A one-element array keeps okved[0] valid, so an absent code prints an empty
                    // first box and two-space placeholders in the other two.
                    okved = new[] { "" };
                }

                AddFormTable(ref page, Params.TableParams, 419, 341, 2, okved.Any() ? okved[0] : "  ", false);
                AddText(page, 465, 345, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 476, 341, 2, okved.Count() > 1 ? okved[1] : "  ", false);
                AddText(page, 522, 345, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 532, 341, 2, okved.Count() > 2 ? okved[2] : "  ", false);


                AddText(page, 30, 373, new[] { "Форма реорганизации", "(ликвидация)" }, Params.NormalTextStyle);
                AddText(page, 109, 389, "(код)", Params.LessTextStyle8);
                // The reorganization form, ИНН and КПП are filled only on the isFl path and only
                // when СвРеоргЮЛ is present; every other case yields empty boxes.
                AddFormTable(ref page, Params.TableParams, 162, 371, 1, !isFl ? string.Empty : npul == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПЮЛ)npul.Item).СвРеоргЮЛ == null ? string.Empty : Helper.GetPropValue<string>(((NDS_1.ФайлДокументСвНПНПЮЛ)npul.Item).СвРеоргЮЛ, "ФормРеорг"));

                AddText(page, 201, 373, new[] { "ИНН/КПП реорганизованной", "организации" }, Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 371, 10, !isFl ? string.Empty : npul == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПЮЛ)npul.Item).СвРеоргЮЛ == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПЮЛ)npul.Item).СвРеоргЮЛ.ИННЮЛ);
                AddText(page, 583, 373, "/", Params.BigTextStyle16);
                AddFormTable(ref page, Params.TableParams, 596, 371, 9, !isFl ? string.Empty : npul == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПЮЛ)npul.Item).СвРеоргЮЛ == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПЮЛ)npul.Item).СвРеоргЮЛ.КПП);

                AddText(page, 30, 412, "Номер контактного телефона", Params.NormalTextStyle);
                // The phone number gets 20 cells; a null Тлф or a missing СвНП prints empty.
                AddFormTable(ref page, Params.TableParams, 207, 406, 20, npul != null ? npul.Тлф ?? string.Empty : string.Empty);

                AddText(page, 30, 443, "На", Params.NormalTextStyle);
                // Widens the page-count box past 5 cells only when TotalPages has more digits, and
                // shifts the following text and table 19 units per extra cell. For example,
                // TotalPages 12 gives length 2, p = -3 clamped to 0, a 5-cell box, then p = 2 and
                // the text at 126 + 38 = 164. TotalPages 123456 gives p = 1, a 6-cell box, then p
                // = 3 and the text at 183.
                int p = Params.TotalPages.ToString(CultureInfo.InvariantCulture).Length - 5;
                if (p < 0)
                    p = 0;
                AddFormTable(ref page, Params.TableParams, 56, 436, p + 5, Params.TotalPages.ToString(CultureInfo.InvariantCulture));
                p += 2;
                AddText(page, 126 + p * 19, 443, "страницах с приложением подтверждающих документов или их копий на", Params.NormalTextStyle);
                // The attachment-sheet box is drawn without a value, so it is always empty.
                AddFormTable(ref page, Params.TableParams, 547 + p * 19, 436, 3);
                AddText(page, 627 + p * 19, 443, "листах", Params.NormalTextStyle);

                // The canvas is anchored 467 pixels down, converted to points and scaled by
                // SizeCoef. Every DrawLine below is therefore relative to that top edge, with x
                // values converted with true and y values with false.
                var canvas = page.AddCanvas(0 * Params.SizeCoef,
                    Utilities.PixelsToPoints(467, false) * Params.SizeCoef);

                canvas.Pen = new Pen(Colors.Black, 0.5F * Params.SizeCoef);
                // A horizontal rule runs across the page at the canvas top, separating the header
                // from the lower two columns.
                canvas.DrawLine(Utilities.PixelsToPoints(18, true) * Params.SizeCoef, Utilities.PixelsToPoints(0, false) * Params.SizeCoef, Utilities.PixelsToPoints(775, true) * Params.SizeCoef, Utilities.PixelsToPoints(0, false) * Params.SizeCoef);

                // A vertical divider at x 415 splits the signer column on the left from the
                // tax-office column on the right.
                canvas.DrawLine(Utilities.PixelsToPoints(415, true) * Params.SizeCoef, Utilities.PixelsToPoints(0, false) * Params.SizeCoef, Utilities.PixelsToPoints(415, true) * Params.SizeCoef, Utilities.PixelsToPoints(574, false) * Params.SizeCoef);

                AddText(page, 72, 470, "Достоверность и полноту сведений, указанных", Params.BoldTextStyle);
                AddText(page, 92, 483, "в настоящем уведомлении, подтверждаю:", Params.BoldTextStyle);

                // ПрПодп fills a single cell; the legend next to it lists the values 1 and 2.
                AddFormTable(ref page, Params.TableParams, 44, 503, 1, Helper.GetPropValue<string>(nds, "Документ.Подписант.ПрПодп"));
                AddText(page, 77, 505, new[] { "1 - налогоплательщик, налоговый агент", "2 - представитель налогоплательщика, налогового агента" }, Params.LessTextStyle);

                // The signer's surname, name and patronymic each get their own 20-cell row,
                // stacked 30 units apart.
                AddFormTable(ref page, Params.TableParams, 26, 533, 20, Helper.GetPropValue<string>(nds, "Документ.Подписант.ФИО.Фамилия"));
                AddFormTable(ref page, Params.TableParams, 26, 563, 20, Helper.GetPropValue<string>(nds, "Документ.Подписант.ФИО.Имя"));
                AddFormTable(ref page, Params.TableParams, 26, 593, 20, Helper.GetPropValue<string>(nds, "Документ.Подписант.ФИО.Отчество"));

                AddText(page, 129, 626, "(фамилия, имя, отчество  полностью)", Params.LessTextStyle);
                AddText(page, 240, 620, "*", Params.SmallTextStyle);

                var nazvText = Helper.GetPropValue<string>(nds, "Документ.Подписант.СвПред.НаимОрг");
                // The representative's organization rows are drawn only when GetPropValue returns
                // a non-null name.
                if (nazvText != null)
                    AddFormTable(ref page, Params.TableParams, 26, 645, 20, nazvText, false, 9F);

                AddText(page, 28, 888, "(наименование организации - представителя налогоплательщика, налогового агента)", Params.LessTextStyle);

                AddText(page, 19, 918, "Подпись");
                // The signature underline sits 463 pixels below the canvas top, between x 71 and
                // 171.
                canvas.DrawLine(Utilities.PixelsToPoints(71, true) * Params.SizeCoef, Utilities.PixelsToPoints(463, false) * Params.SizeCoef, Utilities.PixelsToPoints(171, true) * Params.SizeCoef, Utilities.PixelsToPoints(463, false) * Params.SizeCoef);

                AddText(page, 181, 918, "Дата");
                // The document date is split into zero-padded day, month and year boxes; for 5
                // March the boxes read "05" and "03". Without a date, all three stay empty.
                AddFormTable(ref page, Params.TableParams, 215, 907, 2, !Params.DocumentDate.HasValue ? string.Empty : Params.DocumentDate.Value.Day.ToString("00"));
                AddText(page, 260, 914, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 271, 907, 2, !Params.DocumentDate.HasValue ? string.Empty : Params.DocumentDate.Value.Month.ToString("00"));
                AddText(page, 317, 914, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 328, 907, 4, !Params.DocumentDate.HasValue ? string.Empty : Params.DocumentDate.Value.Year.ToString("0000"));

                AddText(page, 115, 938, "МП", Params.LessTextStyle);

                AddText(page, 141, 954, "Наименование документа,");
                AddText(page, 84, 970, "подтверждающего полномочия представителя");
                var docText = Helper.GetPropValue<string>(nds, "Документ.Подписант.СвПред.НаимДок");
                // The name of the document confirming the representative's authority goes into a
                // 20-cell table with 2F as the trailing argument.
                AddFormTable(ref page, Params.TableParams, 26, 987, 20, docText, false, 2F);

                // * право
                AddText(page, 462, 471, "Заполняется работником налогового органа", Params.BoldTextStyle);
                // The right column belongs to the tax office. Every AddFormTable here omits the
                // value argument, so all its boxes print empty.
                AddText(page, 484, 496, "Сведения о представлении декларации");

                AddText(page, 423, 533, "Данная декларация представлена");
                AddText(page, 622, 533, "(код)", Params.LessTextStyle8);
                AddFormTable(ref page, Params.TableParams, 649, 527, 2);

                AddText(page, 423, 575, "на");
                AddFormTable(ref page, Params.TableParams, 460, 569, 5);
                // Reuses the p offset computed for the left column's page-count box.
                AddText(page, 536 + p * 19, 575, "страницах");
                AddText(page, 423, 614, "с приложением подтверждающих документов");
                AddText(page, 423, 639, "или их копий на");
                AddFormTable(ref page, Params.TableParams, 528, 633, 3);
                AddText(page, 601, 639, "листах");

                AddText(page, 423, 676, new[] { "Дата представления", "декларации" });
                AddFormTable(ref page, Params.TableParams, 585, 674, 2);
                AddText(page, 631, 681, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 642, 674, 2);
                AddText(page, 688, 681, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 699, 674, 4);

                AddText(page, 423, 730, new[] { "Зарегистрирован", "за №" });
                AddFormTable(ref page, Params.TableParams, 528, 728, 13);

                // Two underlines at canvas y 541 mark the fields for the officer's name and
                // signature, which the labels below them caption.
                canvas.DrawLine(Utilities.PixelsToPoints(434, true) * Params.SizeCoef, Utilities.PixelsToPoints(541, false) * Params.SizeCoef, Utilities.PixelsToPoints(613, true) * Params.SizeCoef, Utilities.PixelsToPoints(541, false) * Params.SizeCoef);
                canvas.DrawLine(Utilities.PixelsToPoints(631, true) * Params.SizeCoef, Utilities.PixelsToPoints(541, false) * Params.SizeCoef, Utilities.PixelsToPoints(764, true) * Params.SizeCoef, Utilities.PixelsToPoints(541, false) * Params.SizeCoef);

                AddText(page, 486, 1015, "Фамилия, И. О.", Params.LessTextStyle);
                AddText(page, 552, 1010, "*", Params.SmallTextStyle);
                AddText(page, 679, 1015, "Подпись", Params.LessTextStyle);

                AddText(page, 51, 1080, "*", Params.SmallTextStyle);
                AddText(page, 57, 1085, "Отчество указывается при наличии", Params.LessTextStyle);


                // Progress gets the section and 0, and its return value replaces PdfSection, so
                // later sections continue on whatever section it hands back.
                PdfSection = Progress(PdfSection, 0);
                return true;
            }
            catch (Exception e)
            {
                // Any failure while building the page is rethrown as a plain Exception, with the
                // text built by Helper.ProcException from the Russian prefix and the caught
                // exception.
                throw new Exception(Helper.ProcException("Ошибка при первой страницы главного документа: ", e));
            }
        }
    }
}
