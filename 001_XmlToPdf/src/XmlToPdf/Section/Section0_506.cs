/*
 * Renders the single title page of the VAT return onto an Infragistics report section. The
 * constructor passes the input stream, the shared GlobalParams and the progress callback to
 * SectionBase. CountPages adds this page to Params.TotalPages, and MakePdf draws labels, cell
 * tables, lines and barcode images at fixed coordinates. Values come from the deserialized Файл
 * object, either through typed properties with null guards or through GetPropValue with dotted
 * property paths. The page count printed on the page is read from Params.TotalPages while drawing,
 * so counting has to finish before MakePdf runs. After drawing, the section is sent through the
 * progress callback and replaced by what it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Pdf;
using Infragistics.Documents.Reports.Graphics;
using Entities = NDS_1_506;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Section;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;
using XmlToPdf.Helpers;
using PdfSharp.Drawing;
using PDFProperty = System.Collections.Generic.Dictionary<string, PdfSharp.Drawing.XImage>;
using System.Globalization;
using Infragistics.Win.UltraWinGrid.DocumentExport;

namespace XmlToPdf.Section
{
    public class Section0_506 : SectionBase
    {

        #region Конструкторы

        /// <summary>
        /// All arguments go unchanged to SectionBase, and the optional section may be left null.
        /// </summary>
        public Section0_506(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
            : base(inputStream, globalParams, progress, section)
        { }

        #endregion

        #region Override

        /// <summary>
        /// Посчитать кол-во страниц в документе
        /// Только для главного листа
        /// </summary>
        /// <param name="nds"></param>
        /// <param name="terminate"></param>
        /// <returns></returns>
        public override bool CountPages(Entities.Файл nds, ref bool terminate)
        {
            // Always adds exactly one page and returns true, whatever nds contains, because the
            // title page is one sheet; terminate is never changed.
            Params.TotalPages++;
            return true;
        }

        /// <summary>
        /// Формирование pdf документа для титульного листа
        /// </summary>
        /// <param name="nds"></param>
        /// <param name="terminate"></param>
        /// <returns></returns>
        public override bool MakePdf(Entities.Файл nds, ref bool terminate)
        {
            try
            {
                // Page size is set right after the page is created, so every coordinate below is
                // laid out against the configured width and height.
                ISectionPage page = PdfSection.AddPage();
                page.Height = Params.PageHeight;
                page.Width = Params.PageWidth;

                AddBarcodeWithBlackSquares(page, Params.Images["s0p0_506"], 20, 18);
                AddText(page, 229, 23, "ИНН", Params.NormalTextStyle);

                var uinn = String.Empty;
                var ukpp = String.Empty;
                // ul starts true and becomes false only when the taxpayer item is an individual
                // (НПФЛ). It stays true when СвНП is missing or holds a legal entity, and later
                // branches use it to choose the cast and to blank the reorganisation fields.
                var ul = true;
                if (nds.Документ != null && nds.Документ.СвНП != null)
                {
                    var item = nds.Документ.СвНП.Item as Entities.ФайлДокументСвНПНПФЛ;
                    if (item != null)
                    {
                        ul = false;
                        uinn = item.ИННФЛ;
                    }
                    else
                    {
                        // A legal entity supplies both INN and KPP; an individual has no KPP, so
                        // ukpp stays empty in that case.
                        var jitem = nds.Документ.СвНП.Item as Entities.ФайлДокументСвНПНПЮЛ;
                        if (jitem != null)
                        {
                            uinn = jitem.ИННЮЛ;
                            ukpp = jitem.КПП;
                        }
                    }
                }

                // The count argument matches the field width, for example 12 cells for the INN and
                // 9 for the KPP.
                AddFormTable(ref page, Params.TableParams, 265, 18, 12, uinn);
                
                AddText(page, 229, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 265, 48, 9, ukpp);
                
                AddText(page, 440, 53, "Стр.", Params.NormalTextStyle);
                // D3 pads the page number to three digits, so page 1 is drawn as 001 and fills all
                // three cells.
                AddFormTable(ref page, Params.TableParams, 470, 48, 3, Params.PageNumber.ToString("D3", CultureInfo.InvariantCulture));

                AddText(page, 627, 80, "Форма по КНД 1151001", Params.BoldTextStyle);

                AddText(page, 0, 101, new[] { "Налоговая декларация", "по налогу на добавленную стоимость" }, Params.TitleTextStyle, TextAlignment.Center);

                var popr = String.Empty;
                var year = String.Empty;
                var kodno = String.Empty;
                if (nds.Документ != null)
                {
                    // Missing values become empty strings, so their cells are drawn blank instead
                    // of receiving null.
                    popr = nds.Документ.НомКорр ?? String.Empty;
                    year = nds.Документ.ОтчетГод ?? String.Empty;
                    kodno = nds.Документ.КодНО ?? String.Empty;
                }

                AddText(page, 30, 146, "Номер корректировки", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 162, 140, 3, popr);

                AddText(page, 299, 146, "Налоговый период", Params.NormalTextStyle);
                AddText(page, 407, 146, "(код)", Params.LessTextStyle8);
                // Период and ПоМесту are read by property name through GetPropValue rather than by
                // direct property access.
                AddFormTable(ref page, Params.TableParams, 439, 140, 2, nds.Документ.GetPropValue<string>("Период"));

                AddText(page, 611, 146, "Отчетный год", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 700, 140, 4, year);

                AddText(page, 30, 177, "Представляется в налоговый орган", Params.NormalTextStyle);
                AddText(page, 232, 177, "(код)", Params.LessTextStyle8);
                AddFormTable(ref page, Params.TableParams, 268, 170, 4, kodno);

                AddText(page, 510, 177, "по месту нахождения (учета)", Params.NormalTextStyle);
                AddText(page, 675, 177, "(код)", Params.LessTextStyle8);
                AddFormTable(ref page, Params.TableParams, 719, 170, 3, nds.Документ.GetPropValue<string>("ПоМесту"));

                var svnp = nds.Документ == null ? null : nds.Документ.СвНП;
                var name = String.Empty;
                if (svnp != null)
                {
                    if (ul)
                    {
                        name = ((Entities.ФайлДокументСвНПНПЮЛ)svnp.Item).НаимОрг;
                    }
                    else
                    {
                        // An individual's name is built from surname, first name and patronymic
                        // joined by single spaces, so "A", "B" and "C" give "A B C".
                        name = ((Entities.ФайлДокументСвНПНПФЛ)svnp.Item).ФИО == null ? String.Empty : ((Entities.ФайлДокументСвНПНПФЛ)svnp.Item).ФИО.Фамилия;
                        if (((Entities.ФайлДокументСвНПНПФЛ)svnp.Item).ФИО != null)
                        {
                            name = name + " " + ((Entities.ФайлДокументСвНПНПФЛ)svnp.Item).ФИО.Имя;
                            name = name + " " + ((Entities.ФайлДокументСвНПНПФЛ)svnp.Item).ФИО.Отчество;
                        }
                    }
                }
                // The same 40-cell field holds the organisation name for legal entities and the
                // joined full name for individuals.
                AddFormTable(ref page, Params.TableParams, 17, 201, 40, name, height: 5);

                AddText(page, 346, 323, "(налогоплательщик)", Params.LessTextStyle8);

                AddText(page, 31, 347, "Код вида экономической деятельности по классификатору ОКВЭД", Params.NormalTextStyle);

                string[] okved;
                if (svnp != null && svnp.ОКВЭД != null)
                {
                    // The OKVED code is split on dots into up to three groups, each shown in its
                    // own two-cell field. For example, "46.19.1" gives "46", "19" and "1", while
                    // "46.19" leaves the third field filled with two spaces.
                    okved = svnp.ОКВЭД.Split(new char[] { '.' });
                }
                else
                {
                    okved = new[] { "" };
                }
                // okved always has at least one element, because the else branch supplies a single
                // empty string. Groups beyond those present are replaced by two spaces.
                AddFormTable(ref page, Params.TableParams, 419, 341, 2, okved.Any() ? okved[0] : "  ");
                AddText(page, 465, 345, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 476, 341, 2, okved.Count() > 1 ? okved[1] : "  ");
                AddText(page, 522, 345, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 532, 341, 2, okved.Count() > 2 ? okved[2] : "  ");

                AddText(page, 30, 373, new[] { "Форма реорганизации", "(ликвидация)" }, Params.NormalTextStyle);
                AddText(page, 109, 389, "(код)", Params.LessTextStyle8);
                // Reorganisation form, INN and KPP are read only for a legal entity whose
                // СвРеоргЮЛ is present. An individual, a missing СвНП or missing reorganisation
                // data all produce empty cells in these three fields.
                AddFormTable(ref page, Params.TableParams, 162, 371, 1,
                    !ul
                        ? String.Empty
                        : svnp == null
                            ? String.Empty
                            : ((Entities.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ == null
                                ? String.Empty
                                : ((Entities.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ.GetPropValue<string>("ФормРеорг"));

                AddText(page, 201, 373, new[] { "ИНН/КПП реорганизованной", "организации" }, Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 388, 371, 10,
                    !ul
                        ? String.Empty
                        : svnp == null
                            ? String.Empty
                            : ((Entities.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ == null
                                ? String.Empty
                                : ((Entities.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ.ИННЮЛ);
                AddText(page, 583, 373, "/", Params.BigTextStyle16);
                AddFormTable(ref page, Params.TableParams, 596, 371, 9,
                    !ul
                        ? String.Empty
                        : svnp == null
                            ? String.Empty
                            : ((Entities.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ == null
                                ? String.Empty
                                : ((Entities.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ.КПП);

                AddText(page, 30, 412, "Номер контактного телефона", Params.NormalTextStyle);
                // Both a missing СвНП and a null phone give an empty 20-cell field.
                AddFormTable(ref page, Params.TableParams, 207, 406, 20, svnp == null ? String.Empty : svnp.Тлф ?? String.Empty);

                AddText(page, 30, 443, "На", Params.NormalTextStyle);
                // xcoef is the number of digits in the total page count beyond five, clamped at
                // zero, so the field has at least 5 cells and grows for longer counts. For
                // example, 12 pages has length 2, giving xcoef 0 and 5 cells, while 123456 pages
                // gives xcoef 1 and 6 cells.
                var xcoef = Params.TotalPages.ToString(CultureInfo.InvariantCulture).Length - 5;
                if (xcoef < 0)
                    xcoef = 0;
                AddFormTable(ref page, Params.TableParams, 56, 436, xcoef + 5, Params.TotalPages.ToString(CultureInfo.InvariantCulture));

                // After adding 2, xcoef times 19 is the horizontal shift for the text and cells
                // that follow. A clamped value of 0 moves them right by 38, and a value of 1 moves
                // them by 57.
                xcoef += 2;
                AddText(page, 126 + xcoef * 19, 443, "страницах с приложением подтверждающих документов или их копий на", Params.NormalTextStyle);
                // A table with no value draws empty cells, here for the number of sheets.
                AddFormTable(ref page, Params.TableParams, 547 + xcoef * 19, 436, 3);
                AddText(page, 627 + xcoef * 19, 443, "листах", Params.NormalTextStyle);

                //разделительные линии
                var canvas = page.AddCanvas(0, Utilities.PixelsToPoints(467, isHorizontal: false)*Params.SizeCoef);
                canvas.Pen = new Infragistics.Documents.Reports.Graphics.Pen(Colors.Black, 0.5f*Params.SizeCoef);
                // A horizontal divider runs across the page, and a vertical one splits the lower
                // part into the signatory block on the left and the tax office block on the right.
                canvas.DrawLine(Utilities.PixelsToPoints(18, isHorizontal: true)*Params.SizeCoef, Utilities.PixelsToPoints(0, isHorizontal: false)*Params.SizeCoef,
                    Utilities.PixelsToPoints(775, isHorizontal: true) * Params.SizeCoef, Utilities.PixelsToPoints(0, isHorizontal: false) * Params.SizeCoef);
                canvas.DrawLine(Utilities.PixelsToPoints(415, isHorizontal: true) * Params.SizeCoef, Utilities.PixelsToPoints(0, isHorizontal: false) * Params.SizeCoef,
                    Utilities.PixelsToPoints(415, isHorizontal: true) * Params.SizeCoef, Utilities.PixelsToPoints(574, isHorizontal: false) * Params.SizeCoef);


                AddText(page, 72, 470, "Достоверность и полноту сведений, указанных", Params.BoldTextStyle);
                AddText(page, 92, 483, "в настоящей декларации, подтверждаю:", Params.BoldTextStyle);
                // GetPropValue receives the full dotted path from the root object, so the signer
                // fields are read here without explicit null checks.
                AddFormTable(ref page, Params.TableParams, 44, 503, 1, nds.GetPropValue<string>("Документ.Подписант.ПрПодп"));

                AddText(page, 77, 505, new[] { "1 - налогоплательщик, налоговый агент", "2 - представитель налогоплательщика, налогового агента" }, Params.LessTextStyle);

                AddFormTable(ref page, Params.TableParams, 26, 533, 20, nds.GetPropValue<string>("Документ.Подписант.ФИО.Фамилия"));
                AddFormTable(ref page, Params.TableParams, 26, 563, 20, nds.GetPropValue<string>("Документ.Подписант.ФИО.Имя"));
                AddFormTable(ref page, Params.TableParams, 26, 593, 20, nds.GetPropValue<string>("Документ.Подписант.ФИО.Отчество"));

                AddText(page, 129, 626, "(фамилия, имя, отчество  полностью)", Params.LessTextStyle);
                AddText(page, 240, 620, "*", Params.SmallTextStyle);

                var spred = nds.GetPropValue<string>("Документ.Подписант.СвПред.НаимОрг");
                AddFormTable(ref page, Params.TableParams, 26, 645, 20, spred == null ? String.Empty : spred, height: 9);
                
                AddText(page, 28, 888, "(наименование организации - представителя налогоплательщика, налогового агента)", Params.LessTextStyle);


                AddText(page, 19, 918, "Подпись", Params.NormalTextStyle);
                // The signature line is on the same canvas as the dividers, so its y of 463 is
                // counted from the canvas top, which puts it level with the "Подпись" label.
                canvas.DrawLine(Utilities.PixelsToPoints(71, isHorizontal: true) * Params.SizeCoef, Utilities.PixelsToPoints(463, isHorizontal: false) * Params.SizeCoef,
                    Utilities.PixelsToPoints(171, isHorizontal: true) * Params.SizeCoef, Utilities.PixelsToPoints(463, isHorizontal: false) * Params.SizeCoef);


                AddText(page, 181, 918, "Дата", Params.NormalTextStyle);
                // The date comes from Params.DocumentDate, not from the XML. With no value all
                // eight date cells stay empty; otherwise day and month are padded to two digits
                // and the year to four, so 5 March is drawn as 05 and 03.
                AddFormTable(ref page, Params.TableParams, 215, 907, 2,
                    !Params.DocumentDate.HasValue ? String.Empty
                    : Params.DocumentDate.Value.Day.ToString("00"));
                AddText(page, 260, 914, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 271, 907, 2,
                    !Params.DocumentDate.HasValue ? String.Empty
                    : Params.DocumentDate.Value.Month.ToString("00"));
                AddText(page, 317, 914, ".", Params.TitleTextStyle);
                AddFormTable(ref page, Params.TableParams, 328, 907, 4,
                    !Params.DocumentDate.HasValue ? String.Empty
                    : Params.DocumentDate.Value.Year.ToString("0000"));


                AddText(page, 115, 938, "МП", Params.LessTextStyle);

                AddText(page, 141, 954, "Наименование документа,", Params.NormalTextStyle);
                AddText(page, 84, 970, "подтверждающего полномочия представителя", Params.NormalTextStyle);
                var snamedok = nds.GetPropValue<string>("Документ.Подписант.СвПред.НаимДок");
                AddFormTable(ref page, Params.TableParams, 26, 987, 20, snamedok, height: 2);

                //блок налогового органа
                AddText(page, 462, 471, "Заполняется работником налогового органа", Params.BoldTextStyle);

                AddText(page, 484, 496, "Сведения о представлении декларации", Params.NormalTextStyle);
                AddText(page, 423, 533, "Данная декларация представлена", Params.NormalTextStyle);
                AddText(page, 622, 533, "(код)", Params.LessTextStyle8);
                // From here the tax office block draws only labels and empty cells for its staff
                // to fill in, and no return data is used.
                AddFormTable(ref page, Params.TableParams, 649, 527, 2);

                AddText(page, 423, 575, "на", Params.NormalTextStyle);
                AddFormTable(ref page, Params.TableParams, 460, 569, 5);
                // The label after this fixed 5-cell table still moves by xcoef * 19, the same
                // offset used on the taxpayer side.
                AddText(page, 536 + xcoef * 19, 575, "страницах", Params.NormalTextStyle);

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
                
                //горизонтальные линии
                canvas.DrawLine(Utilities.PixelsToPoints(434, isHorizontal: true) * Params.SizeCoef, Utilities.PixelsToPoints(541, isHorizontal: false) * Params.SizeCoef,
                    Utilities.PixelsToPoints(613, isHorizontal: true) * Params.SizeCoef, Utilities.PixelsToPoints(541, isHorizontal: false) * Params.SizeCoef);
                // Measured from the canvas offset, these two lines sit just above the "Фамилия, И.
                // О." and "Подпись" captions of the tax office block.
                canvas.DrawLine(Utilities.PixelsToPoints(631, isHorizontal: true) * Params.SizeCoef, Utilities.PixelsToPoints(541, isHorizontal: false) * Params.SizeCoef,
                    Utilities.PixelsToPoints(764, isHorizontal: true) * Params.SizeCoef, Utilities.PixelsToPoints(541, isHorizontal: false) * Params.SizeCoef);

                AddText(page, 486, 1015, "Фамилия, И. О.", Params.LessTextStyle);
                AddText(page, 552, 1010, "*", Params.SmallTextStyle);
                AddText(page, 679, 1015, "Подпись", Params.LessTextStyle);

                AddText(page, 51, 1080, "*", Params.SmallTextStyle);
                AddText(page, 57, 1085, "Отчество указывается при наличии.", Params.LessTextStyle);

                // The bottom markers are added last, then the section is replaced by whatever
                // Progress returns for it with step 0.
                AddBlackSquaresAtBottom(page);
                PdfSection = Progress(PdfSection, 0);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure while building the page is rethrown as a plain Exception, whose
                // message Helper.ProcException builds from the Russian prefix and the original
                // exception.
                throw new Exception(Helper.ProcException("Ошибка при первой страницы главного документа: ", ex));
            }
        }

        #endregion

    }
}
