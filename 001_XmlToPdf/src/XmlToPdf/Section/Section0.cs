/*
 * Draws one page of a fixed tax form with Infragistics report graphics. Labels go at fixed pixel
 * positions, and boxed cell tables are filled from the deserialized NDS_1.Файл document.
 * CountPages only adds one to Params.TotalPages. ProcSection prints that total in the page-count
 * box, so every CountPages call must finish before ProcSection runs if the box is to show the
 * final count. ProcSection adds a single page to the given section, hands the section to the
 * Progress callback, and keeps whatever the callback returns as PdfSection.
 */
using System;
using System.Linq;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
    public class Section0 : SectionBase
    {
        public Section0(GlobalParams globalParams, Func<ISection, ISection> progress) :
            base(globalParams, progress)
        {
        }


        /// <summary>
        /// Counts this section as one page, whatever the document holds; nds is not read.
        /// </summary>
        public void CountPages(NDS_1.Файл nds)
        {
            Params.TotalPages++;
        }

        /// <summary>
        /// Returns false without adding a page when blank pages are disabled and IsBlankSection
        /// reports a blank section. Otherwise it renders the page and returns true.
        /// </summary>
        public bool ProcSection(ISection section, NDS_1.Файл nds)
        {
            try
            {
                if (!Params.BlankPages && IsBlankSection()) return false;
                PdfSection = section;
                var gr = PdfSection.AddPage();
                gr.Height = Params.PageHeight;
                gr.Width = Params.PageWidth;
                // Only the first entry of Params.Images is used, for the header image.
                AddImage(gr, Params.Images[0], 60, 18, 88, true);
                AddText(gr, 209, 23, "ИНН", Params.NormalTextStyle);
                string inn = string.Empty;
                string kpp = string.Empty;
                // True unless the taxpayer item is the individual (НПФЛ) type. It also stays true
                // when СвНП is null, so later code that reads organisation-only data checks svnp
                // for null separately.
                bool PuNp = true;
                if (nds.Документ.СвНП != null)
                {
                    var np2 = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
                    if (np2 != null)
                    {
                        PuNp = false;
                        inn = np2.ИННФЛ;
                    }
                    else
                    {
                        var np1 = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
                        if (np1 != null)
                        {
                            inn = np1.ИННЮЛ;
                            kpp = np1.КПП;
                        }
                    }
                }
                // Each AddFormTable call takes an x, a y and a cell count. Here the ИНН goes into
                // 12 cells and the КПП into 9. For an individual, kpp stays empty and its 9 cells
                // print blank.
                AddFormTable(ref gr, Params.TableParams, 245, 18, 12, inn);
                AddText(gr, 209, 53, "КПП", Params.NormalTextStyle);
                AddFormTable(ref gr, Params.TableParams, 245, 48, 9, kpp);
                AddText(gr, 420, 53, "Стр.", Params.NormalTextStyle);
                AddFormTable(ref gr, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString());

                AddText(gr, 624, 20, "Приложение № 1", Params.LessTextStyle);
                AddText(gr, 613, 30, "к приказу ФНС России", Params.LessTextStyle);
                AddText(gr, 564, 46, "от '' 29 '' октября 2014 г. № ММВ-7-3/558@", Params.LessTextStyle);
                AddText(gr, 627, 80, "Форма по КНД 1151001", Params.BoldTextStyle);
                AddText(gr, 0, 101, new[] { "Налоговая декларация", "по налогу на добавленную стоимость" }, Params.TitleTextStyle, TextAlignment.Center);
                string корр = string.Empty;
                string год = string.Empty;
                string number = string.Empty;
                if (nds.Документ != null)
                {
                    корр = nds.Документ.НомКорр ?? string.Empty;
                    год = nds.Документ.ОтчетГод ?? string.Empty;
                    number = nds.Документ.КодНО ?? string.Empty;
                }
                AddText(gr, 30, 146, "Номер корректировки", Params.NormalTextStyle);
                AddFormTable(ref gr, Params.TableParams, 162, 140, 3, корр);
                AddText(gr, 299, 146, "Налоговый период", Params.NormalTextStyle);
                AddText(gr, 407, 146, "(код)", Params.LessTextStyle8);
                // The period enum is turned into its XML code; its values are two digits, such as
                // "21", which fits the 2 cells. ПоМесту (three digits) and ПрПодп ("1" or "2")
                // below follow the same pattern with 3 and 1 cells.
                AddFormTable(ref gr, Params.TableParams, 439, 140, 2, nds.Документ.Период.GetXmlEnumAttributeValueFromEnum());
                AddText(gr, 611, 146, "Отчетный год", Params.NormalTextStyle);
                AddFormTable(ref gr, Params.TableParams, 700, 140, 4, год);
                AddText(gr, 30, 177, "Представляется в налоговый орган", Params.NormalTextStyle);
                AddText(gr, 232, 177, "(код)", Params.LessTextStyle8);
                AddFormTable(ref gr, Params.TableParams, 268, 170, 4, number);
                AddText(gr, 510, 177, "по месту нахождения (учета)", Params.NormalTextStyle);
                AddText(gr, 675, 177, "(код)", Params.LessTextStyle8);
                AddFormTable(ref gr, Params.TableParams, 719, 170, 3, nds.Документ.ПоМесту.GetXmlEnumAttributeValueFromEnum());
                var svnp = nds.Документ.СвНП;
                var Наим = string.Empty;
                if (svnp != null)
                {
                    if (PuNp)
                    {
                        var np1 = (NDS_1.ФайлДокументСвНПНПЮЛ)svnp.Item;
                        Наим = np1.НаимОрг;
                    }
                    else
                    {
                        var np2 = (NDS_1.ФайлДокументСвНПНПФЛ)svnp.Item;
                        // The name is built as surname, space, first name, space, patronymic. When
                        // Отчество is null the concatenation adds nothing, leaving a trailing
                        // space.
                        Наим = np2.ФИО == null ? string.Empty : np2.ФИО.Фамилия;
                        if (np2.ФИО != null)
                        {
                            Наим += " " + np2.ФИО.Имя;
                            Наим += " " + np2.ФИО.Отчество;
                        }
                    }

                }
                // The taxpayer name gets 40 cells; unlike most calls, it passes two extra
                // arguments, false and 5.
                AddFormTable(ref gr, Params.TableParams, 17, 201, 40, Наим, false, 5);
                AddText(gr, 346, 323, "(налогоплательщик)", Params.LessTextStyle8);
                AddText(gr, 31, 347, "Код вида экономической деятельности по классификатору ОКВЭД", Params.NormalTextStyle);
                // ОКВЭД is split on dots into up to three two-cell groups. For example, "47.11"
                // gives ["47", "11"], so the third group gets "  ". Without ОКВЭД the array is
                // [""], so the first group receives an empty string rather than the blank pair.
                var окведCode = svnp != null && svnp.ОКВЭД != null ? svnp.ОКВЭД.ToString().Split('.') : new[] {""};
                AddFormTable(ref gr, Params.TableParams, 419, 341, 2, окведCode.Any() ? окведCode[0] : "  ");
                AddText(gr, 465, 345, ".", Params.TitleTextStyle);
                AddFormTable(ref gr, Params.TableParams, 476, 341, 2, окведCode.Count() > 1 ? окведCode[1] : "  ");
                AddText(gr, 522, 345, ".", Params.TitleTextStyle);
                AddFormTable(ref gr, Params.TableParams, 532, 341, 2, окведCode.Count() > 2 ? окведCode[2] : "  ");
                AddText(gr, 30, 373, new[] { "Форма реорганизации", "(ликвидация)" }, Params.NormalTextStyle);
                AddText(gr, 109, 389, "(код)", Params.LessTextStyle8);
                // Reorganisation form, ИНН and КПП print only for an organisation with СвРеоргЮЛ
                // present; the ternary chain yields an empty string for an individual, a missing
                // СвНП or a missing СвРеоргЮЛ.
                AddFormTable(ref gr, Params.TableParams, 162, 371, 1, !PuNp ? String.Empty : svnp == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ.ФормРеорг.GetXmlEnumAttributeValueFromEnum());
                AddText(gr, 201, 373, new[] { "ИНН/КПП реорганизованной", "организации" }, Params.NormalTextStyle);
                AddFormTable(ref gr, Params.TableParams, 388, 371, 10, !PuNp ? String.Empty : svnp == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ.ИННЮЛ);
                AddText(gr, 583, 373, "/", Params.BigTextStyle16);
                AddFormTable(ref gr, Params.TableParams, 596, 371, 9, !PuNp ? String.Empty : svnp == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ == null ? string.Empty : ((NDS_1.ФайлДокументСвНПНПЮЛ)svnp.Item).СвРеоргЮЛ.КПП);
                AddText(gr, 30, 412, "Номер контактного телефона", Params.NormalTextStyle);
                AddFormTable(ref gr, Params.TableParams, 207, 406, 20, svnp == null ? string.Empty : svnp.Тлф ?? string.Empty);
                AddText(gr, 30, 443, "На", Params.NormalTextStyle);
                // The page-count box has at least 5 cells and grows by one per digit beyond five.
                // For TotalPages 123 the length is 3, and 3 − 5 clamps to 0, giving 5 cells. For
                // 123456, olen is 1, giving 6 cells.
                var olen = (Params.TotalPages.ToString()).Length - 5;
                if (olen < 0) olen = 0;
                AddFormTable(ref gr, Params.TableParams, 56, 436, 5 + olen, Params.TotalPages.ToString());
                // After adding 2, olen × 19 shifts the text and the tables to the right of the
                // box. For 123 the following text starts at 126 + 2 × 19 = 164; for 123456 it
                // starts at 126 + 3 × 19 = 183. The same offset is reused for "страницах" on the
                // right-hand side.
                olen += 2;
                AddText(gr, 126 + olen * 19, 443, "страницах с приложением подтверждающих документов или их копий на", Params.NormalTextStyle);
                AddFormTable(ref gr, Params.TableParams, 547 + olen * 19, 436, 3);
                AddText(gr, 627 + olen * 19, 443, "листах", Params.NormalTextStyle);
                // The canvas origin is at y = 467 pixels, and every DrawLine on it is relative to
                // that point. The first line is a horizontal rule across the page. The second is a
                // vertical divider at x = 415, running 574 pixels down, which separates the signer
                // block on the left from the block on the right.
                var lines = gr.AddCanvas(0, 467.PixelsToPoints(false));
                lines.Pen = new Infragistics.Documents.Reports.Graphics.Pen(Colors.Black, 0.5F);
                lines.DrawLine(18.PixelsToPoints(true), 0.PixelsToPoints(false), 775.PixelsToPoints(true), 0.PixelsToPoints(false));
                lines.DrawLine(415.PixelsToPoints(true), 0.PixelsToPoints(false), 415.PixelsToPoints(true), 574.PixelsToPoints(false));
                AddText(gr, 72, 470, "Достоверность и полноту сведений, указанных", Params.BoldTextStyle);
                AddText(gr, 92, 483, "в настоящем уведомлении, подтверждаю:", Params.BoldTextStyle);
                AddFormTable(ref gr, Params.TableParams, 44, 503, 1, nds.Документ.Подписант.ПрПодп.GetXmlEnumAttributeValueFromEnum());
                AddText(gr, 77, 505, new[] { "1 - налогоплательщик, налоговый агент", "2 - представитель налогоплательщика, налогового агента" }, Params.LessTextStyle);
                // Surname, first name and patronymic of the signer are read by dotted property
                // path into three 20-cell rows at y = 533, 563 and 593.
                AddFormTable(ref gr, Params.TableParams, 26, 533, 20, nds.GetPropValue<string>("Документ.Подписант.ФИО.Фамилия"));
                AddFormTable(ref gr, Params.TableParams, 26, 563, 20, nds.GetPropValue<string>("Документ.Подписант.ФИО.Имя"));
                AddFormTable(ref gr, Params.TableParams, 26, 593, 20, nds.GetPropValue<string>("Документ.Подписант.ФИО.Отчество"));
                AddText(gr, 129, 626, "(фамилия, имя, отчество  полностью)", Params.LessTextStyle);
                AddText(gr, 240, 620, "*", Params.SmallTextStyle);
                // The representative organisation name is looked up only when СвПред exists. A
                // null result skips the table entirely, while the empty default still draws empty
                // cells.
                var prf = string.Empty;
                if (nds.Документ.Подписант.СвПред != null)
                    prf = nds.GetPropValue<string>("Документ.Подписант.СвПред.НаимОрг");
                if (prf != null)
                    AddFormTable(ref gr, Params.TableParams, 26, 645, 20, prf, false, 9);
                AddText(gr, 28, 888, "(наименование организации - представителя налогоплательщика, налогового агента)", Params.LessTextStyle);
                AddText(gr, 19, 918, "Подпись", Params.NormalTextStyle);
                // Relative to the canvas origin, y = 463 lands at about 930 pixels, just under the
                // "Подпись" label at 918. This draws the signature line.
                lines.DrawLine(71.PixelsToPoints(true), 463.PixelsToPoints(false), 171.PixelsToPoints(true), 463.PixelsToPoints(false));
                AddText(gr, 181, 918, "Дата", Params.NormalTextStyle);
                // DocumentDate is split into zero-padded parts. For example, 5 March gives "05"
                // and "03", and the year uses four cells.
                AddFormTable(ref gr, Params.TableParams, 215, 907, 2, Params.DocumentDate.Day.ToString("00"));
                AddText(gr, 260, 914, ".", Params.TitleTextStyle);
                AddFormTable(ref gr, Params.TableParams, 271, 907, 2, Params.DocumentDate.Month.ToString("00"));
                AddText(gr, 317, 914, ".", Params.TitleTextStyle);
                AddFormTable(ref gr, Params.TableParams, 328, 907, 4, Params.DocumentDate.Year.ToString("0000"));
                AddText(gr, 115, 938, "МП", Params.LessTextStyle);
                AddText(gr, 141, 954, "Наименование документа,", Params.NormalTextStyle);
                AddText(gr, 84, 970, "подтверждающего полномочия представителя", Params.NormalTextStyle);
                var prok = string.Empty;
                if (nds.Документ.Подписант.СвПред != null)
                    prok = nds.Документ.Подписант.СвПред.НаимДок;
                // The representative's authority document gets a 20-cell table; when СвПред is
                // missing, it is drawn with an empty string.
                AddFormTable(ref gr, Params.TableParams, 26, 987, 20, prok, false, 2);

                AddText(gr, 462, 471, "Заполняется работником налогового органа", Params.BoldTextStyle);
                AddText(gr, 484, 496, "Сведения о представлении декларации", Params.NormalTextStyle);
                AddText(gr, 423, 533, "Данная декларация представлена", Params.NormalTextStyle);
                AddText(gr, 622, 533, "(код)", Params.LessTextStyle8);
                // The cells on the right are drawn with no value, so they stay empty on the
                // printed page.
                AddFormTable(ref gr, Params.TableParams, 649, 527, 2);
                AddText(gr, 423, 575, "на", Params.NormalTextStyle);
                AddFormTable(ref gr, Params.TableParams, 460, 569, 5);
                AddText(gr, 536 + olen * 19, 575, "страницах", Params.NormalTextStyle);
                AddText(gr, 423, 614, "с приложением подтверждающих документов", Params.NormalTextStyle);
                AddText(gr, 423, 639, "или их копий на", Params.NormalTextStyle);
                AddFormTable(ref gr, Params.TableParams, 528, 633, 3);
                AddText(gr, 601, 639, "листах", Params.NormalTextStyle);
                AddText(gr, 423, 676, new[] { "Дата представления", "декларации" }, Params.NormalTextStyle);
                AddFormTable(ref gr, Params.TableParams, 585, 674, 2);
                AddText(gr, 631, 681, ".", Params.TitleTextStyle);
                AddFormTable(ref gr, Params.TableParams, 642, 674, 2);
                AddText(gr, 688, 681, ".", Params.TitleTextStyle);
                AddFormTable(ref gr, Params.TableParams, 699, 674, 4);

                AddText(gr, 423, 730, new[] { "Зарегистрирован", "за №" }, Params.NormalTextStyle);
                AddFormTable(ref gr, Params.TableParams, 528, 728, 13);

                // Two more lines are drawn on the canvas, over the "Фамилия, И. О." and "Подпись"
                // captions below them.
                lines.DrawLine(434.PixelsToPoints(true), 541.PixelsToPoints(false), 613.PixelsToPoints(true), 541.PixelsToPoints(false));
                lines.DrawLine(631.PixelsToPoints(true), 541.PixelsToPoints(false), 764.PixelsToPoints(true), 541.PixelsToPoints(false));
                AddText(gr, 486, 1015, "Фамилия, И. О.", Params.LessTextStyle);
                AddText(gr, 552, 1010, "*", Params.SmallTextStyle);
                AddText(gr, 679, 1015, "Подпись", Params.LessTextStyle);
                AddText(gr, 51, 1080, "*", Params.SmallTextStyle);
                AddText(gr, 57, 1085, "Отчество указывается при наличии", Params.LessTextStyle);
                // The callback's return value replaces PdfSection, so the callback decides which
                // section later work uses.
                PdfSection = Progress(PdfSection);
            }
            catch (Exception ex)
            {
                // Any failure during drawing is rethrown as a plain Exception whose message
                // Helper.ProcException builds from this prefix and the caught exception.
                throw new Exception(Helper.ProcException("Ошибка при первой страницы главного документа: ", ex));
            }
            return true;
        }
    }
}
