/*
 * Draws the first page of the VAT declaration onto a report section, placing each value from the
 * deserialized declaration into a row of character cells at fixed page positions. A counting pass
 * through CountPages adds one to Params.TotalPages for this page. MakePdf then creates the page
 * and prints that total, so all sections must be counted before any is drawn. Taxpayer data comes
 * from either the individual or the legal-entity branch of СвНП, and the section reports progress
 * once the page is complete.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using NDS_1_505;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    /// <summary>
    /// Produces exactly one page, so the counting step and the drawing step each account for a
    /// single page.
    /// </summary>
    public class Section0_505 : SectionBase
    {
        public Section0_505(Stream inputStream, GlobalParams globalParams,
            Func<ISection, int, ISection> progress,
            ISection section = null)
            : base(inputStream, globalParams, progress, section)
        {
            
        }

        /// <summary>
        /// Counts the one page this section draws; it always succeeds and leaves terminate
        /// untouched.
        /// </summary>
        public override bool CountPages(Файл nds,  ref bool terminate)
        {
            Params.TotalPages++;
            return true;
        }

        /// <summary>
        /// Builds the page top to bottom: header with ИНН, КПП and page number, then period codes,
        /// taxpayer name, ОКВЭД, reorganization, phone and page count. Below these come the
        /// signatory column on the left and the tax-office column on the right.
        /// </summary>
        public override bool MakePdf(Файл nds, ref bool terminate)
        {
            try
            {
                // Height and width come from Params, so every page in the section shares one size.
                var page = PdfSection.AddPage();
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;
                

                //Левый верхний колонтитул - ИНН и счетчик
                AddImage(page, Params.Images["s0p0_505"], 60, 18, 88);
                AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
                var inn = string.Empty;
                var kpp = string.Empty;
                // isYL stays true unless СвНП holds an individual. For an individual only ИНН is
                // filled and КПП stays empty, while a legal entity supplies both.
                var isYL = true;
                var item = nds.Документ?.СвНП?.Item as ФайлДокументСвНПНПФЛ;
                if (item != null)
                {
                    isYL = false;
                    inn = item.ИННФЛ;
                }
                else
                {
                    var ntp = nds.Документ?.СвНП?.Item as ФайлДокументСвНПНПЮЛ;
                    if (ntp != null)
                    {
                        inn = ntp.ИННЮЛ;
                        kpp = ntp.КПП;
                    }
                }

                // ИНН gets 12 cells and КПП 9; both print as empty strings when СвНП is missing.
                AddFormTable(ref page, Params.TableParams, 245, 18, 12, inn, false);

                AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 245, 48, 9, kpp, false);

                AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
                // The page number is formatted with invariant culture into three cells.
                AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);
                //Конец левого верхнего колонтитула

                //Правый верхний колонтитул - номер формы
                AddText(page, 627, 80, "Форма по КНД 1151001", Params.BoldTextStyle);
                //Конец правого верхнего колонтитула

                //Заголовок
                AddText(page, 0, 101, new[] { "Налоговая декларация", "по налогу на добавленную стоимость" }, Params.TitleTextStyle, TextAlignment.Center);
                //Конец заголовка

                //Блок страницы с полями ввода - период
                var korrecType = string.Empty;
                var reportYear = string.Empty;
                var placeType = string.Empty;
                // Without a Документ all three period fields stay empty, and a null property is
                // also replaced by an empty string.
                if (nds.Документ != null)
                {
                    korrecType = nds.Документ.НомКорр ?? string.Empty;
                    reportYear = nds.Документ.ОтчетГод ?? string.Empty;
                    placeType = nds.Документ.КодНО ?? string.Empty;
                }
                AddText(page, 30, 146, "Номер корректировки", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 162, 140, 3, korrecType);

                AddText(page, 299, 146, "Налоговый период", Params.NormalTextStyle);
                AddText(page, 407, 146, "(код)", Params.LessTextStyle8);
                // Период and ПоМесту are read by property name through Helper.GetPropValue rather
                // than through typed properties.
                AddFormTable(ref page, Params.TableParams, 439, 140, 2, Helper.GetPropValue<string>(nds.Документ, "Период"));

                AddText(page, 611, 146, "Отчетный год", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 700, 140, 4, reportYear);

                AddText(page, 30, 177, "Представляется в налоговый орган", Params.NormalTextStyle);
                AddText(page, 232, 177, "(код)", Params.LessTextStyle8);
                AddFormTable(ref page, Params.TableParams, 268, 170, 4, placeType);

                AddText(page, 510, 177, "по месту нахождения (учета)", Params.NormalTextStyle);
                AddText(page, 675, 177, "(код)", Params.LessTextStyle8);
                AddFormTable(ref page, Params.TableParams, 719, 170, 3, Helper.GetPropValue<string>(nds.Документ, "ПоМесту"));
                //Конец блока страницы с полями ввода - период

                //Блок страницы с полями ввода - Название
                var nalPl = nds.Документ?.СвНП;
                var naimOrg = string.Empty;
                if (nalPl != null)
                {
                    // Uses isYL from the header step: true takes the organization name, false
                    // builds the individual's full name.
                    if (isYL)
                    {
                        naimOrg = ((ФайлДокументСвНПНПЮЛ)nalPl.Item).НаимОрг;
                    }
                    else
                    {
                        // Surname, first name and patronymic are joined by single spaces. A
                        // missing part still leaves its separator, so a surname alone prints as
                        // the surname followed by two spaces, and a null ФИО gives two spaces.
                        naimOrg = ((ФайлДокументСвНПНПФЛ)nalPl.Item).ФИО == null ? string.Empty : ((ФайлДокументСвНПНПФЛ)nalPl.Item).ФИО.Фамилия;
                        naimOrg = naimOrg + " " + ((ФайлДокументСвНПНПФЛ)nalPl.Item).ФИО?.Имя;
                        naimOrg = naimOrg + " " + ((ФайлДокументСвНПНПФЛ)nalPl.Item).ФИО?.Отчество;
                    }
                }
                AddFormTable(ref page, Params.TableParams, 17, 201, 40, naimOrg, false, 5f);
                AddText(page, 346, 323, "(налогоплательщик)", Params.LessTextStyle8);
                //Конец блока страницы с полями ввода - Название

                //Блок страницы с полями ввода - ОКВЭД
                AddText(page, 31, 347, "Код вида экономической деятельности по классификатору ОКВЭД", Params.NormalTextStyle);
                string[] aOkved;
                // ОКВЭД is split on dots into up to three groups, e.g. 46.73.6 gives 46, 73 and 6.
                // A missing group prints as two spaces, and a null code leaves the first group
                // empty.
                if (nalPl != null && nalPl.ОКВЭД != null)
                    aOkved = nalPl.ОКВЭД.Split('.');
                else
                    aOkved = new[] { "" };
                AddFormTable(ref page, Params.TableParams, 419, 341, 2, aOkved.Any() ? aOkved[0] : "  ");
                AddText(page, 465, 345, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 476, 341, 2, aOkved.Count() > 1 ? aOkved[1] : "  ");
                AddText(page, 522, 345, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 532, 341, 2, aOkved.Count() > 2 ? aOkved[2] : "  ");
                //Конец блока страницы с полями ввода - ОКВЭД

                //Блок страницы с полями ввода - Реорганизация
                AddText(page, 30, 373, new[] { "Форма реорганизации", "(ликвидация)" }, Params.NormalTextStyle);
                AddText(page, 109, 389, "(код)", Params.LessTextStyle8);
                // Reorganization data is shown only for a legal entity that has СвРеоргЮЛ;
                // otherwise the form code, ИНН and КПП cells are empty.
                AddFormTable(ref page, Params.TableParams, 162, 371, 1, !isYL ? string.Empty : nalPl == null ? string.Empty : ((ФайлДокументСвНПНПЮЛ)nalPl.Item).СвРеоргЮЛ == null ? string.Empty : Helper.GetPropValue<string>(((ФайлДокументСвНПНПЮЛ)nalPl.Item).СвРеоргЮЛ, "ФормРеорг"));

                AddText(page, 201, 373, new[] { "ИНН/КПП реорганизованной", "организации" }, Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 371, 10, !isYL ? string.Empty : nalPl == null ? string.Empty : ((ФайлДокументСвНПНПЮЛ)nalPl.Item).СвРеоргЮЛ == null ? string.Empty : ((ФайлДокументСвНПНПЮЛ)nalPl.Item).СвРеоргЮЛ.ИННЮЛ);
                AddText(page, 583, 373, "/", Params.BigTextStyle16);
                AddFormTable(ref page, Params.TableParams, 596, 371, 9, !isYL ? string.Empty : nalPl == null ? string.Empty : ((ФайлДокументСвНПНПЮЛ)nalPl.Item).СвРеоргЮЛ == null ? string.Empty : ((ФайлДокументСвНПНПЮЛ)nalPl.Item).СвРеоргЮЛ.КПП);
                //Конец блока страницы с полями ввода - Реорганизация

                //Блок страницы с полями ввода - Телефон
                AddText(page, 30, 412, "Номер контактного телефона", Params.NormalTextStyle);
                // The phone takes 20 cells and is empty when СвНП or Тлф is null.
                AddFormTable(ref page, Params.TableParams, 207, 406, 20, nalPl?.Тлф ?? string.Empty, false);
                //Конец блока страницы с полями ввода - Телефон

                //Блок страницы с полями ввода - Количество страниц
                AddText(page, 30, 443, "На", Params.NormalTextStyle);
                // The page-count field has 5 cells and widens by one cell for each digit beyond
                // five. widthValue then gains 2, and later items on the line shift right by
                // widthValue * 19. For 12 pages the length is 2, so widthValue is 0 (5 cells) and
                // becomes 2, a 38 shift. For 123456 pages it is 1 (6 cells) and becomes 3, a 57
                // shift.
                var widthValue = Params.TotalPages.ToString(CultureInfo.InvariantCulture).Length - 5;
                if (widthValue < 0)
                    widthValue = 0;
                AddFormTable(ref page, Params.TableParams, 56, 436, 5 + widthValue, Params.TotalPages.ToString(CultureInfo.InvariantCulture), false);
                widthValue += 2;
                AddText(page, 126 + widthValue * 19, 443, "страницах с приложением подтверждающих документов или их копий на", Params.NormalTextStyle);
                // The cells for the number of attached sheets are drawn empty.
                AddFormTable(ref page, Params.TableParams, 547 + widthValue * 19, 436, 3, null);
                AddText(page, 627 + widthValue * 19, 443, "листах", Params.NormalTextStyle);
                //Конец блока страницы с полями ввода - Количество страниц

                //Блок страницы с линиями
                var sCanvas = page.AddCanvas(0, Params.SizeCoef * Utilities.PixelsToPoints(467, false));
                sCanvas.Pen = new Pen(Colors.Black, Params.SizeCoef * 0.5f);
                // A full-width rule separates the upper fields from the lower block, and the
                // vertical line at x 415 splits that block into the signatory column (left) and
                // the tax-office column (right).
                sCanvas.DrawLine(Params.SizeCoef * Utilities.PixelsToPoints(18, true),
                    Params.SizeCoef * Utilities.PixelsToPoints(0, false),
                    Params.SizeCoef * Utilities.PixelsToPoints(775, true),
                    Params.SizeCoef * Utilities.PixelsToPoints(0, false));
                sCanvas.DrawLine(Params.SizeCoef * Utilities.PixelsToPoints(415, true),
                    Params.SizeCoef * Utilities.PixelsToPoints(0, false),
                    Params.SizeCoef * Utilities.PixelsToPoints(415, true),
                    Params.SizeCoef * Utilities.PixelsToPoints(574, false));
                AddText(page, 72, 470, "Достоверность и полноту сведений, указанных", Params.BoldTextStyle);
                AddText(page, 92, 483, "в настоящей декларации, подтверждаю:", Params.BoldTextStyle);
                // Signatory values are looked up by dotted property path from the root object.
                // ПрПодп fills one cell, a 1 or 2 code explained by the legend beside it, and
                // surname, first name and patronymic each fill a 20-cell row.
                AddFormTable(ref page, Params.TableParams, 44, 503, 1, Helper.GetPropValue<string>(nds, "Документ.Подписант.ПрПодп"), false);
                AddText(page, 77, 505, new[] { "1 - налогоплательщик, налоговый агент", "2 - представитель налогоплательщика, налогового агента" }, Params.LessTextStyle);
                AddFormTable(ref page, Params.TableParams, 26, 533, 20, Helper.GetPropValue<string>(nds, "Документ.Подписант.ФИО.Фамилия"), false);
                AddFormTable(ref page, Params.TableParams, 26, 563, 20, Helper.GetPropValue<string>(nds, "Документ.Подписант.ФИО.Имя"), false);
                AddFormTable(ref page, Params.TableParams, 26, 593, 20, Helper.GetPropValue<string>(nds, "Документ.Подписант.ФИО.Отчество"), false);
                AddText(page, 129, 626, "(фамилия, имя, отчество  полностью)", Params.LessTextStyle);
                AddText(page, 240, 620, "*", Params.SmallTextStyle);
                var nameOrga = Helper.GetPropValue<string>(nds, "Документ.Подписант.СвПред.НаимОрг");
                // The representative organization's name is replaced by an empty string when the
                // lookup returns null.
                AddFormTable(ref page, Params.TableParams, 26, 645, 20, nameOrga ?? string.Empty, false, 9f);
                AddText(page, 28, 888, "(наименование организации - представителя налогоплательщика, налогового агента)", Params.LessTextStyle);
                AddText(page, 19, 918, "Подпись", Params.NormalTextStyle);
                // Signature line beside the Подпись label, at canvas-relative y 463.
                sCanvas.DrawLine(Params.SizeCoef * Utilities.PixelsToPoints(71, true),
                    Params.SizeCoef * Utilities.PixelsToPoints(463, false),
                    Params.SizeCoef * Utilities.PixelsToPoints(171, true),
                    Params.SizeCoef * Utilities.PixelsToPoints(463, false));
                AddText(page, 181, 918, "Дата", Params.NormalTextStyle);
                // The date cells come from Params.DocumentDate as a two-digit day, a two-digit
                // month and a four-digit year, e.g. day 5 prints 05; with no date all three stay
                // empty.
                AddFormTable(ref page, Params.TableParams, 215, 907, 2, !Params.DocumentDate.HasValue ? string.Empty : Params.DocumentDate.Value.Day.ToString("00"), false);
                AddText(page, 260, 914, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 271, 907, 2, !Params.DocumentDate.HasValue ? string.Empty : Params.DocumentDate.Value.Month.ToString("00"), false);
                AddText(page, 317, 914, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 328, 907, 4, !Params.DocumentDate.HasValue ? string.Empty : Params.DocumentDate.Value.Year.ToString("0000"), false);

                AddText(page, 115, 938, "МП", Params.LessTextStyle);
                AddText(page, 141, 954, "Наименование документа,", Params.NormalTextStyle);
                AddText(page, 84, 970, "подтверждающего полномочия представителя", Params.NormalTextStyle);
                var namedoc = Helper.GetPropValue<string>(nds, "Документ.Подписант.СвПред.НаимДок");
                // НаимДок of the representative fills 20-cell rows in the same way as the
                // organization name above.
                AddFormTable(ref page, Params.TableParams, 26, 987, 20, namedoc, false, 2f);

                AddText(page, 462, 471, "Заполняется работником налогового органа", Params.BoldTextStyle);
                AddText(page, 484, 496, "Сведения о представлении декларации", Params.NormalTextStyle);
                AddText(page, 423, 533, "Данная декларация представлена", Params.NormalTextStyle);
                AddText(page, 622, 533, "(код)", Params.LessTextStyle8);
                // The right-column cells get no value: they stay empty for the tax office to fill
                // in.
                AddFormTable(ref page, Params.TableParams, 649, 527, 2);
                AddText(page, 423, 575, "на", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 460, 569, 5);
                // Uses the same widthValue shift as the page-count line, so its position moves
                // with the digit count of TotalPages.
                AddText(page, 536 + widthValue * 19, 575, "страницах", Params.NormalTextStyle);
                AddText(page, 423, 614, "с приложением подтверждающих документов", Params.NormalTextStyle);
                AddText(page, 423, 639, "или их копий на", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 528, 633, 3);
                AddText(page, 601, 639, "листах", Params.NormalTextStyle);
                AddText(page, 423, 676, new[] { "Дата представления", "декларации" }, Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 585, 674, 2);
                AddText(page, 631, 681, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 642, 674, 2);
                AddText(page, 688, 681, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 699, 674, 4);
                AddText(page, 423, 730, new[] { "Зарегистрирован", "за №" }, Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 528, 728, 13);
                // Two short lines at canvas y 541 sit above the office worker's name and signature
                // labels.
                sCanvas.DrawLine(Params.SizeCoef * Utilities.PixelsToPoints(434, true),
                    Params.SizeCoef * Utilities.PixelsToPoints(541, false),
                    Params.SizeCoef * Utilities.PixelsToPoints(613, true),
                    Params.SizeCoef * Utilities.PixelsToPoints(541, false));
                sCanvas.DrawLine(Params.SizeCoef * Utilities.PixelsToPoints(631, true),
                    Params.SizeCoef * Utilities.PixelsToPoints(541, false),
                    Params.SizeCoef * Utilities.PixelsToPoints(764, true),
                    Params.SizeCoef * Utilities.PixelsToPoints(541, false));
                AddText(page, 486, 1015, "Фамилия, И. О.", Params.LessTextStyle);
                AddText(page, 552, 1010, "*", Params.SmallTextStyle);
                AddText(page, 679, 1015, "Подпись", Params.LessTextStyle);
                //Конец блока страницы с линиями

                //Сноска под страницей
                AddText(page, 51, 1080, "*", Params.SmallTextStyle);
                AddText(page, 57, 1085, "Отчество указывается при наличии", Params.LessTextStyle);
                //Конец сноски

                PdfSection = Progress(PdfSection, 0);
            }
            catch (Exception exception)
            {
                // Any drawing failure is rethrown as a plain Exception whose message
                // Helper.ProcException builds from a first-page prefix and the original exception.
                throw new Exception(Helper.ProcException("Ошибка при первой страницы главного документа: ", exception));
            }

            return true;
        }
    }
}
