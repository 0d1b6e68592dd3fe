/*
 * Draws one PDF page of section 12 of the VAT return for a single invoice record, placing every
 * label and boxed field at fixed coordinates. The taxpayer's ИНН/КПП are read from the file-level
 * document, while the invoice number, date, buyer and amounts come from the page record. Before
 * rendering starts, CountPages must be called with the same settings so TotalPages agrees with the
 * pages ProcSection actually adds. Each rendered page is passed to Progress, and failures are
 * rethrown with a section-12 prefix.
 */
using System.Linq;
using XmlToPdf.Helpers;

namespace XmlToPdf.Section
{
  using Infragistics.Documents.Reports.Report;
  using Infragistics.Documents.Reports.Report.Section;
  using NDS_1;
  using NDS_12;
  using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Globalization;
  using XmlToPdf.Helpers;

  /// <summary>
  ///   Основной класс формирования страницы для печати.
  /// </summary>
  public class Section12 : SectionBase
  {
    #region Constructor

    /// <summary>
    ///   Создание раздела 12.
    /// </summary>
    /// <param name="globalParams">Глобальные настройки</param>
    /// <param name="progress">Функция - обработчик событий во время создания страниц</param>
    public Section12(GlobalParams globalParams, Func<ISection, ISection> progress) : base(globalParams, progress)
    {
    }

    #endregion

    /// <summary>
    /// Uses the same test as the early return in ProcSection, so the page is counted exactly when
    /// it will be drawn.
    /// </summary>
    public void CountPages(Файл nds)
    {
      if (Params.BlankPages || !IsBlankSection())
      {
        Params.TotalPages += 1;
      }
    }

    #region Public methods

    /// <summary>
    ///   Обрабатываем раздел.
    /// </summary>
    /// <param name="nds"></param>
    /// <param name="section"></param>
    /// <param name="page"></param>
    /// <param name="признСвед11"></param>
    /// <param name="номКорр"></param>
    /// <param name="firstPage"></param>
    public bool ProcSection(Файл nds, ISection section,
      ФайлДокументВыстСчФ_1735 page, string признСвед11, string номКорр, bool firstPage)
    {
      // Returns false when the page is skipped, or true after a page has been added and passed to
      // Progress.
      try
      {
        // Skips the page when blank pages are not wanted and the section has no data; no page is
        // added to the section.
        if (!Params.BlankPages && IsBlankSection())
        {
          return false;
        }

        // The section passed in becomes the target for AddPage, and it is replaced below by
        // whatever Progress returns.
        PdfSection = section;
        ISectionPage sectPage12 = this.PdfSection.AddPage();
        sectPage12.Height = Params.PageHeight;
        sectPage12.Width = Params.PageWidth;
        ICanvas Canvas12 = sectPage12.AddCanvas(0, 0);
        Canvas12.Pen = this.Params.LinePen;

        AddImage(sectPage12, Params.Images[25], 60, 18, 88F);

        AddText(sectPage12, 209, 23, "ИНН");

        string _ИННЮЛ = string.Empty,
          _КПП = string.Empty;
        // An individual taxpayer has only an ИНН, so its КПП stays empty; a legal entity supplies
        // both. If СвНП is null, both boxes stay empty.
        if (nds.Документ.СвНП != null)
        {
          if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПФЛ)
          {
            _ИННЮЛ = (nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ).ИННФЛ;
          }
          else
          {
            if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПЮЛ)
            {
              _ИННЮЛ = (nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ).ИННЮЛ;
              _КПП = (nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ).КПП;
            }
          }
        }
        AddFormTable(ref sectPage12, Params.TableParams, 245, 18, 12, _ИННЮЛ);

        AddText(sectPage12, 209, 53, "КПП");
        AddFormTable(ref sectPage12, Params.TableParams, 245, 48, 09, _КПП);

        AddText(sectPage12, 420, 53, "Стр.");
        // The current page number is printed in invariant culture into a three-cell box.
        AddFormTable(ref sectPage12, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

        AddText(sectPage12, 671, 101, "Индекс 0000120", Params.BoldTextStyle);
        AddText(sectPage12, 0, 118, new[]
          {"Раздел 12. Сведения из счетов-фактур, выставленных лицами, указанными в пункте 5 статьи 173 Налогового",
            "кодекса Российской Федерации"}, Params.LessTitleTextStyle, TextAlignment.Center);

        AddText(sectPage12, 504, 133, "1", Params.BoldTextStyle6);

        AddText(sectPage12, 129, 155, "Показатели", Params.ItalicTextStyle);
        AddText(sectPage12, 159, 172, "1", Params.ItalicTextStyle);
        AddText(sectPage12, 302, 155, "Код строки", Params.ItalicTextStyle);
        AddText(sectPage12, 328, 172, "2", Params.ItalicTextStyle);
        AddText(sectPage12, 509, 155, "Значения показателей", Params.ItalicTextStyle);
        AddText(sectPage12, 564, 172, "3", Params.ItalicTextStyle);

        AddText(sectPage12, 19, 196, new[] {"Признак актуальности ранее представленных", "сведений"});
        AddText(sectPage12, 321, 203, "001");
        AddText(sectPage12, 73, 209, "2", Params.LessTextStyle6);

        AddFormTable(ref sectPage12, Params.TableParams, 358, 194, 1, признСвед11, !firstPage);

        AddText(sectPage12, 19, 282, new[] {"Номер счета-фактуры"});
        AddText(sectPage12, 321, 282, "020");

        // A missing number becomes an empty string, so the Length checks below are safe.
        string номерСчетаФактуры = Helper.GetPropValue<string>(page, "НомСчФ") ?? string.Empty;
        AddFormTable(ref sectPage12, Params.TableParams, 358, 275, 22, номерСчетаФактуры.Length > 44 ? номерСчетаФактуры.Substring(0, 44) : номерСчетаФактуры,
          false, 1, 8);

        string остатокНомераСчетаФактуры = номерСчетаФактуры.Length > 44 ? номерСчетаФактуры.Substring(44) : string.Empty;
        AddFormTable(ref sectPage12, Params.TableParams, 16, 309, 40, остатокНомераСчетаФактуры, false, 6, 8);

        // Splits a dd.mm.yyyy value into day, month and year. A missing date gives an empty array,
        // and the Count checks then leave all three boxes blank. A value with no dots puts the
        // whole string into the day box.
        string[] датыСчетаФактуры = Helper.GetPropValue<string>(page, "ДатаСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаСчФ").Split('.');
        AddText(sectPage12, 19, 546, "Дата счета-фактуры");
        AddText(sectPage12, 321, 546, "030");

        AddFormTable(ref sectPage12, Params.TableParams, 358, 540, 2, датыСчетаФактуры.Any() ? датыСчетаФактуры[0] ?? string.Empty : string.Empty);
        AddText(sectPage12, 404, 544, ".", Params.TitleTextStyle);
        AddFormTable(ref sectPage12, Params.TableParams, 415, 540, 2, датыСчетаФактуры.Count() > 1 ? датыСчетаФактуры[1] ?? string.Empty : string.Empty);
        AddText(sectPage12, 461, 544, ".", Params.TitleTextStyle);
        AddFormTable(ref sectPage12, Params.TableParams, 472, 540, 04, датыСчетаФактуры.Count() > 2 ? датыСчетаФактуры[2] ?? string.Empty : string.Empty);

        AddText(sectPage12, 19, 607, new[] {"ИНН / КПП покупателя"});
        AddText(sectPage12, 321, 606, "040");

        string _ИННЮЛп = string.Empty, _КППп = string.Empty;
        // The buyer may be an individual entrepreneur, who has only an ИНН, or a legal entity with
        // ИНН and КПП. Any other item type leaves both values empty.
        if (page != null && page.СвПокуп != null)
        {
          if (page.СвПокуп.Item is СвУчСдТипСведИП)
            _ИННЮЛп = (page.СвПокуп.Item as СвУчСдТипСведИП).ИННФЛ;
          else if (page.СвПокуп.Item is СвУчСдТипСведЮЛ)
          {
            _ИННЮЛп = (page.СвПокуп.Item as СвУчСдТипСведЮЛ).ИННЮЛ;
            _КППп = (page.СвПокуп.Item as СвУчСдТипСведЮЛ).КПП;
          }
        }
        // The flag passed here is true when the value is empty, for both the ИНН and the КПП box.
        AddFormTable(ref sectPage12, Params.TableParams, 358, 600, 12, _ИННЮЛп, string.IsNullOrEmpty(_ИННЮЛп));
        AddText(sectPage12, 591, 601, "/", Params.BigTextStyle16);
        AddFormTable(ref sectPage12, Params.TableParams, 604, 600, 09, _КППп, string.IsNullOrEmpty(_КППп));

        AddText(sectPage12, 19, 667, new[] {"Код валюты по ОКВ"});
        AddText(sectPage12, 322, 667, "050");

        AddFormTable(ref sectPage12, Params.TableParams, 358, 661, 03, Helper.GetPropValue<string>(page, "ОКВ"));

        AddText(sectPage12, 19, 723, new[] {"Стоимость товаров (работ, услуг),", "имущественных прав без налога - всего"});
        AddText(sectPage12, 322, 727, "060");

        // Invariant culture guarantees '.' as the decimal separator for the split. For example,
        // 1234.50 gives "1234" in the 17-cell box and "50" in the 2-cell box. A value with no
        // fractional digits gives one part, so the kopeck box stays empty. If page is null, the
        // empty string splits into a single empty part.
        string стоимостьБЕЗуплКосв = page == null ? string.Empty : Helper.GetPropValue<decimal>(page, "СтоимТовБНалВс").ToString(CultureInfo.InvariantCulture);
        string[] _стоимостьБЕЗуплКосв = стоимостьБЕЗуплКосв.Split('.');

        AddFormTable(ref sectPage12, Params.TableParams, 358, 721, 17 ,_стоимостьБЕЗуплКосв.Any() ? _стоимостьБЕЗуплКосв[0] : string.Empty);
        AddText(sectPage12, 687, 725, ".", Params.TitleTextStyle);
        AddFormTable(ref sectPage12, Params.TableParams, 698, 721, 02 , _стоимостьБЕЗуплКосв.Count() > 1 ? _стоимостьБЕЗуплКосв[1] : string.Empty);

        AddText(sectPage12, 19, 792, new[] {"Сумма налога, предъявляемая покупателю"});
        AddText(sectPage12, 322, 792, "070");

        string суммаНалПокуп = page == null ? string.Empty : Helper.GetPropValue<decimal>(page, "СумНалПокуп").ToString(CultureInfo.InvariantCulture);
        string[] _суммаНалПокуп = суммаНалПокуп.Split('.');
        AddFormTable(ref sectPage12, Params.TableParams, 358, 786, 17, _суммаНалПокуп.Any() ? _суммаНалПокуп[0] : string.Empty);
        AddText(sectPage12, 687, 790, ".", Params.TitleTextStyle);
        AddFormTable(ref sectPage12, Params.TableParams, 698, 786, 02, _суммаНалПокуп.Count() > 1 ? _суммаНалПокуп[1] : string.Empty);

        AddText(sectPage12, 19, 848, new[] {"Стоимость товаров (работ, услуг),", "имущественных прав с налогом - всего"});
        AddText(sectPage12, 322, 852, "080");

        string стоимостьСуплКосв = page == null ? string.Empty : Helper.GetPropValue<decimal>(page, "СтоимТовСНалВс").ToString(CultureInfo.InvariantCulture);
        string[] _стоимостьСуплКосв = стоимостьСуплКосв.Split('.');
        AddFormTable(ref sectPage12, Params.TableParams, 358, 847, 17, _стоимостьСуплКосв.Any() ? _стоимостьСуплКосв[0] : string.Empty);
        AddText(sectPage12, 687, 851, ".", Params.TitleTextStyle);
        AddFormTable(ref sectPage12, Params.TableParams, 698, 847, 02, _стоимостьСуплКосв.Count() > 1 ? _стоимостьСуплКосв[1] : string.Empty);

        AddText(sectPage12, 58, 1078, "1", Params.LessTextStyle6);
        AddText(sectPage12, 65, 1080, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
        AddText(sectPage12, 58, 1092, "2", Params.LessTextStyle6);
        AddText(sectPage12, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

        // Progress receives the finished section and may return a different instance, which
        // replaces PdfSection.
        PdfSection = Progress(PdfSection);
        return true;
      }
      catch (Exception ex)
      {
        // Any failure on this page is rethrown as a plain Exception whose message carries the
        // section-12 prefix and the text produced by Helper.ProcException.
        throw new Exception(Helper.ProcException("Ошибка при обработке раздела 12: ", ex));
      }
    }

    #endregion
  }
}
