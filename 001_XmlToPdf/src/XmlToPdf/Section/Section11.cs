/*
 * Renders section 11 of the declaration onto fixed-size PDF pages drawn at absolute coordinates.
 * This section covers the journal of received invoices for operations carried out for another
 * party under commission, agency or forwarding contracts. CountPages adds to Params.TotalPages.
 * ProcSection and ProcSection2 each add one page for a single journal entry: the first shows the
 * taxpayer header, the entry's number, dates, invoice numbers and seller, and the second shows the
 * sub-commissioner, deal code, currency and amounts. All three methods use the same gate: when
 * Params.BlankPages is off and IsBlankSection reports the section blank, nothing is counted or
 * drawn. Each rendering method stores the given section in PdfSection before drawing and replaces
 * it with the result of Progress afterwards.
 */
namespace XmlToPdf.Section
{
  using System;
  using System.Globalization;
  using System.Linq;
  using Helpers;
  using Infragistics.Documents.Reports.Report;

  // ReSharper disable once InconsistentNaming
  /// <summary>
  /// Реализация класса раздела 11
  /// </summary>
  public class Section11 : SectionBase
  {
    /// <summary>
    /// Конструктор класса
    /// </summary>
    /// <param name="globalParams">Глобальные параметры отчета</param>
    /// <param name="progress">Метод события выполнение процесса</param>
    public Section11(GlobalParams globalParams, Func<Infragistics.Documents.Reports.Report.Section.ISection, Infragistics.Documents.Reports.Report.Section.ISection> progress)
      : base(globalParams, progress)
    {
    }

    /// <summary>
    /// Посчитать количество страниц в отчете
    /// </summary>
    /// <param name="nds">Хмл файл для разбора</param>
    // ReSharper disable once InconsistentNaming
    public void CountPages(NDS_1.Файл nds)
    {
      // Counts one page per call, under the same condition ProcSection and ProcSection2 use to
      // skip drawing. With BlankPages on, every call counts; with it off, only a non-blank section
      // counts.
      if (Params.BlankPages || !IsBlankSection())
      {
        Params.TotalPages++;
      }
    }

    /// <summary>
    /// Подготовка параметров для обработки раздела - страница 1
    /// </summary>
    /// <param name="nds">Данные из хмл файла</param>
    /// <param name="section">Объект для работы с отчетами</param>
    /// <param name="page">версия для печати для сведенй из журнала учета полученных счетов-фактур в отношении операций энергетической деятельности ФайлДокументЖурнУчПолСчфЭнерг</param>
    /// <param name="признСвед11">Признак актуальности ранее представленных сведений</param>
    /// <param name="номКорр">Номер корректировки</param>
    /// <param name="firstPage">Признак первой страницы</param>
    /// <returns>true - если отработал нормально</returns>
    public bool ProcSection(NDS_1.Файл nds, Infragistics.Documents.Reports.Report.Section.ISection section, NDS_11.ФайлДокументЖУчПолучСчФСтр page, string признСвед11, string номКорр, bool firstPage)
    {
      // ReSharper disable once InconsistentNaming
      NDS_1.ФайлДокументСвНПНПФЛ свНПфл = null;
      // ReSharper disable once InconsistentNaming
      NDS_1.ФайлДокументСвНПНПЮЛ свНПюл = null;

      // Any exception raised while drawing is caught at the end and rethrown with a prefix naming
      // section 11, page 1.
      try
      {
        // Returning false here leaves the section untouched: no page is added and Progress is not
        // called. This matches the case in which CountPages adds nothing.
        if (!Params.BlankPages && IsBlankSection())
        {
          return false;
        }

        // Stores the caller's section as the current target. The new page is added to it, and the
        // same object is later handed to Progress.
        PdfSection = section;
        var sectionPage = PdfSection.AddPage();
        // Page size comes from Params, and every coordinate below is an absolute position on a
        // page of that size.
        sectionPage.Height = Params.PageHeight;
        sectionPage.Width = Params.PageWidth;
        var canvas = sectionPage.AddCanvas(0, 0);
        canvas.Pen = Params.LinePen;

        // Params.Images[23] is the header image for this first page; ProcSection2 uses index 24.
        AddImage(sectionPage, Params.Images[23], 60, 18, 88, true);
        AddText(sectionPage, 209, 23, "ИНН", Params.NormalTextStyle);

        var инн = string.Empty;
        var кпп = string.Empty;
        // Taxpayer identity comes from the file header, not from the journal entry. An individual
        // (ФЛ) gives only ИНН and leaves КПП empty; an organisation (ЮЛ) gives both. If СвНП is
        // missing or holds another type, both stay empty and the grids are drawn blank.
        if (nds.Документ.СвНП != null)
        {
          свНПфл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
          if (свНПфл != null)
          {
            инн = свНПфл.ИННФЛ;
          }
          else
          {
            свНПюл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
            if (свНПюл != null)
            {
              инн = свНПюл.ИННЮЛ;
              кпп = свНПюл.КПП;
            }
          }
        }

        // ИНН is drawn into a 12-cell grid and КПП into a 9-cell grid, matching the lengths of
        // those codes for an organisation.
        AddFormTable(ref sectionPage, Params.TableParams, 245, 18, 12, инн, false);
        AddText(sectionPage, 209, 53, "КПП", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 245, 48, 9, кпп, false);

        AddText(sectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
        // Params.PageNumber is only read here, not advanced, and is printed with the invariant
        // culture into 3 cells.
        AddFormTable(ref sectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

        // Form index and section title; the title is centred across the page starting from x = 0.
        AddText(sectionPage, 671, 101, "Индекс 0000110", Params.BoldTextStyle);
        AddText(sectionPage, 0, 118, new[]
        {
          "Раздел 11. Сведения из журнала учета полученных счетов-фактур в отношении операций, осуществляемых в",
          "интересах другого лица на основе договоров комиссии, агентских договоров или на основе договоров",
          "транспортной экспедиции, отражаемых за истекший налоговый период"
        }, Params.LessTitleTextStyle, TextAlignment.Center);

        AddText(sectionPage, 643, 148, "1", Params.BoldTextStyle6);

        // Column headers for indicators, row codes and values, each with its column number
        // underneath.
        AddText(sectionPage, 129, 175, "Показатели", Params.ItalicTextStyle);
        AddText(sectionPage, 159, 191, "1", Params.ItalicTextStyle);
        AddText(sectionPage, 302, 175, "Код строки", Params.ItalicTextStyle);
        AddText(sectionPage, 328, 191, "2", Params.ItalicTextStyle);
        AddText(sectionPage, 509, 175, "Значения показателей", Params.ItalicTextStyle);
        AddText(sectionPage, 564, 191, "3", Params.ItalicTextStyle);

        AddText(sectionPage, 19, 214, new[]
        {
          "Признак актуальности ранее представленных",
          "сведений"
        }, Params.NormalTextStyle);

        AddText(sectionPage, 321, 222, "001", Params.NormalTextStyle);
        AddText(sectionPage, 73, 228, "2", Params.LessTextStyle6);
        // The final argument is !firstPage, so the flag is set on every page except the first.
        // This follows footnote 2 at the bottom of the page, which says this value is given only
        // on the first page.
        AddFormTable(ref sectionPage, Params.TableParams, 358, 212, 1, признСвед11, !firstPage);

        AddText(sectionPage, 19, 270, new[]
        {
          "Порядковый номер"
        }, Params.NormalTextStyle);

        AddText(sectionPage, 321, 270, "005", Params.NormalTextStyle);
        // Entry fields are read through Helper.GetPropValue by the property name given as a
        // string, so each literal has to match a property of the NDS_11 entry type.
        AddFormTable(ref sectionPage, Params.TableParams, 358, 264, 12, Helper.GetPropValue<string>(page, "НомерПор"), false);

        // Dates are split on '.', so "05.03.2021" yields 05, 03 and 2021 for the 2-, 2- and 4-cell
        // grids. A missing value yields an empty array and all three grids stay blank. The Count
        // checks below stop a shorter string such as "05.03" from indexing past the end; in that
        // case the year is left blank.
        var дп = Helper.GetPropValue<string>(page, "ДатаПолуч") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаПолуч").Split('.');
        AddText(sectionPage, 19, 315, "Дата получения", Params.NormalTextStyle);
        AddText(sectionPage, 321, 315, "010", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, 309, 2, !дп.Any() ? string.Empty : дп[0] ?? string.Empty, false);
        AddText(sectionPage, 404, 313, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 415, 309, 2, дп.Count() <= 1 ? string.Empty : дп[1] ?? string.Empty, false);
        AddText(sectionPage, 461, 313, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 472, 309, 4, дп.Count() <= 2 ? string.Empty : дп[2] ?? string.Empty, false);

        AddText(sectionPage, 19, 361, new[]
        {
          "Код вида операции"
        }, Params.NormalTextStyle);
        AddText(sectionPage, 321, 361, "020", Params.NormalTextStyle);

        // Each operation-type code is converted to its XML enum text and followed by a space, so
        // codes 01 and 02 become "01 02 " in the 20-cell grid. A null page or a null code array
        // leaves the grid empty.
        var кво = string.Empty;
        if (page != null && page.КодВидОпер != null)
        {
          for (var i = 0; i < page.КодВидОпер.Length; i++)
          {
            кво = кво + page.КодВидОпер[i].GetXmlEnumAttributeValueFromEnum<NDS_11.ФайлДокументЖУчПолучСчФСтрКодВидОпер>() + " ";
          }
        }

        AddFormTable(ref sectionPage, Params.TableParams, 358, 354, 20, кво, false);

        AddText(sectionPage, 19, 395, new[]
        {
          "Номер счета-фактуры"
        }, Params.NormalTextStyle);
        AddText(sectionPage, 321, 395, "030", Params.NormalTextStyle);

        // The invoice number is split at 44 characters. The first 44 fill the grid beside row code
        // 030, and any remainder goes to the 40-cell grid below it. For a 50-character number, the
        // first 44 go up and the last 6 go below. A missing number becomes an empty string, so the
        // Length checks are safe.
        var spvp = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
        AddFormTable(ref sectionPage, Params.TableParams, 358, 389, 22, spvp.Length > 44 ? spvp.Substring(0, 44) : spvp, false, 1, 8);
        AddFormTable(ref sectionPage, Params.TableParams, 16, 423, 40, spvp.Length > 44 ? spvp.Substring(44) : string.Empty, false, 6, 8);

        // Invoice date, split into day, month and year the same way as the receipt date.
        var dsf = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');
        AddText(sectionPage, 19, 644, "Дата счета-фактуры", Params.NormalTextStyle);
        AddText(sectionPage, 321, 644, "040", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, 638, 2, !dsf.Any() ? string.Empty : dsf[0] ?? string.Empty, false);
        AddText(sectionPage, 404, 642, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 415, 638, 2, dsf.Count() <= 1 ? string.Empty : dsf[1] ?? string.Empty, false);
        AddText(sectionPage, 461, 642, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 472, 638, 4, dsf.Count() <= 2 ? string.Empty : dsf[2] ?? string.Empty, false);

        AddText(sectionPage, 19, 690, new[]
        {
          "Номер исправления счета-фактуры"
        }, Params.NormalTextStyle);
        AddText(sectionPage, 321, 690, "050", Params.NormalTextStyle);
        // The correction number of the invoice fills 3 cells; the date of that correction follows
        // with the same three-part split.
        AddFormTable(ref sectionPage, Params.TableParams, 358, 683, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), false);

        var дис = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');
        AddText(sectionPage, 19, 735, "Дата исправления счета-фактуры", Params.NormalTextStyle);
        AddText(sectionPage, 321, 735, "060", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, 729, 2, !дис.Any() ? string.Empty : дис[0] ?? string.Empty, false);
        AddText(sectionPage, 404, 733, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 415, 729, 2, дис.Count() <= 1 ? string.Empty : дис[1] ?? string.Empty, false);
        AddText(sectionPage, 461, 733, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 472, 729, 4, дис.Count() <= 2 ? string.Empty : дис[2] ?? string.Empty, false);

        AddText(sectionPage, 19, 780, new[]
        {
          "Номер корректировочного счета-фактуры"
        }, Params.NormalTextStyle);
        AddText(sectionPage, 321, 780, "070", Params.NormalTextStyle);

        // The corrective invoice number is split at 172 characters instead of 44. For a
        // 200-character number, 172 go beside row code 070 and the remaining 28 go to the grid
        // below.
        var nksfp = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
        AddFormTable(ref sectionPage, Params.TableParams, 358, 774, 22, nksfp.Length > 172 ? nksfp.Substring(0, 172) : nksfp, false, 1, 6);
        AddFormTable(ref sectionPage, Params.TableParams, 16, 808, 40, nksfp.Length > 172 ? nksfp.Substring(172) : string.Empty, false, 2.5f, 6);

        // Corrective invoice date and its correction number and date repeat the date and 3-cell
        // patterns used above.
        var dksf = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');
        AddText(sectionPage, 19, 894, "Дата корректировочного счета-фактуры", Params.NormalTextStyle);
        AddText(sectionPage, 321, 894, "080", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, 887, 2, !dksf.Any() ? string.Empty : dksf[0] ?? string.Empty, false);
        AddText(sectionPage, 404, 891, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 415, 887, 2, dksf.Count() <= 1 ? string.Empty : dksf[1] ?? string.Empty, false);
        AddText(sectionPage, 461, 891, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 472, 887, 4, dksf.Count() <= 2 ? string.Empty : dksf[2] ?? string.Empty, false);

        AddText(sectionPage, 19, 935, new[]
        {
          "Номер исправления корректировочного счета-",
          "фактуры"
        }, Params.NormalTextStyle);

        AddText(sectionPage, 321, 941, "090", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, 933, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), false);

        var dics = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');
        AddText(sectionPage, 19, 984, new[]
        {
          "Дата исправления корректировочного счета-",
          "фактуры"
        }, Params.NormalTextStyle);

        AddText(sectionPage, 321, 991, "100", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, 983, 2, !dics.Any() ? string.Empty: dics[0] ?? string.Empty, false);
        AddText(sectionPage, 404, 987, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 415, 983, 2, dics.Count() <= 1 ? string.Empty : dics[1] ?? string.Empty, false);
        AddText(sectionPage, 461, 987, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 472, 983, 4, dics.Count() <= 2 ? string.Empty : dics[2] ?? string.Empty, false);

        AddText(sectionPage, 19, 1040, new[]
        {
          "ИНН / КПП продавца"
        }, Params.NormalTextStyle);

        AddText(sectionPage, 321, 1039, "110", Params.NormalTextStyle);
        // Seller identity comes from the entry's СвПрод: an ИП gives only ИНН, and a ЮЛ gives ИНН
        // and КПП. Each grid receives string.IsNullOrEmpty of its own value as the final flag. For
        // an ИП seller, the КПП grid therefore gets the flag set and the ИНН grid does not.
        var ипп = string.Empty;
        var югм = string.Empty;
        if (page != null && page.СвПрод != null)
        {
          var ип = page.СвПрод.Item as NDS_11.СвУчСдТипСведИП;
          if (ип != null)
          {
            ипп = ип.ИННФЛ;
          }
          else
          {
            var юл = page.СвПрод.Item as NDS_11.СвУчСдТипСведЮЛ;
            if (юл != null)
            {
              ипп = юл.ИННЮЛ;
              югм = юл.КПП;
            }
          }
        }

        AddFormTable(ref sectionPage, Params.TableParams, 358, 1032, 12, ипп, string.IsNullOrEmpty(ипп));
        AddText(sectionPage, 591, 1033, "/", Params.BigTextStyle16);
        AddFormTable(ref sectionPage, Params.TableParams, 604, 1032, 9, югм, string.IsNullOrEmpty(югм));

        // Footnote marks 1 and 2 belong to the section title and to row code 001. Note 2 states
        // the first-page-only rule applied to row 001.
        AddText(sectionPage, 58, 1078, "1", Params.LessTextStyle6);
        AddText(sectionPage, 65, 1080, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
        AddText(sectionPage, 58, 1092, "2", Params.LessTextStyle6);
        AddText(sectionPage, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

        // Progress receives the section after the page is complete. Its return value replaces
        // PdfSection, so whatever it returns becomes the current section.
        PdfSection = Progress(PdfSection);

        return true;
      }
      catch (Exception ex)
      {
        // The caught exception is passed to Helper.ProcException with a prefix naming section 11,
        // page 1. The resulting text becomes the message of a new general Exception, which is the
        // type callers catch.
        throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11 страницы 1: ", ex));
      }
    }

    /// <summary>
    /// Подготовка параметров для обработки раздела - страница 2
    /// </summary>
    /// <param name="nds">Данные из хмл файла</param>
    /// <param name="section">Объект для работы с отчетами</param>
    /// <param name="page">Версия для печати для сведений из журнала учета полученных счетов-фактур ФайлДокументЖУчПолучСчФСтр</param>
    /// <returns>true - если отработал нормально</returns>
    public bool ProcSection2(NDS_1.Файл nds, Infragistics.Documents.Reports.Report.Section.ISection section, NDS_11.ФайлДокументЖУчПолучСчФСтр page)
    {
      // ReSharper disable once InconsistentNaming
      NDS_1.ФайлДокументСвНПНПФЛ свНПфл = null;
      // ReSharper disable once InconsistentNaming
      NDS_1.ФайлДокументСвНПНПЮЛ свНПюл = null;

      // Follows the same order as ProcSection: blank check, page setup and header, then the fields
      // of the second page of one entry.
      try
      {
        // Same skip rule as on page 1: no page is added and Progress is not called.
        if (!Params.BlankPages && IsBlankSection())
        {
          return false;
        }

        PdfSection = section;
        var sectionPage = PdfSection.AddPage();
        sectionPage.Height = Params.PageHeight;
        sectionPage.Width = Params.PageWidth;
        var canvas = sectionPage.AddCanvas(0, 0);
        canvas.Pen = Params.LinePen;

        // Params.Images[24] is the header image for this continuation page.
        AddImage(sectionPage, Params.Images[24], 60, 18, 88, true);
        AddText(sectionPage, 209, 23, "ИНН", Params.NormalTextStyle);

        var инн = string.Empty;
        var кпп = string.Empty;
        // The header repeats the taxpayer ИНН and КПП from the file's СвНП using the same ФЛ/ЮЛ
        // rule as page 1.
        if (nds.Документ.СвНП != null)
        {
          свНПфл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПФЛ;
          if (свНПфл != null)
          {
            инн = свНПфл.ИННФЛ;
          }
          else
          {
            свНПюл = nds.Документ.СвНП.Item as NDS_1.ФайлДокументСвНПНПЮЛ;
            if (свНПюл != null)
            {
              инн = свНПюл.ИННЮЛ;
              кпп = свНПюл.КПП;
            }
          }
        }

        AddFormTable(ref sectionPage, Params.TableParams, 245, 18, 12, инн, false);
        AddText(sectionPage, 209, 53, "КПП", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 245, 48, 9, кпп, false);

        AddText(sectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

        // Continuation heading and subtitle, drawn in place of the section title from page 1.
        AddText(sectionPage, 539, 111, "Продолжение раздела 11 декларации", Params.NormalTextStyle10);
        AddText(sectionPage, 0, 137, new[]
        {
          "Сведения о посреднической деятельности, указываемые комиссионером (агентом)"
        }, Params.NormalTextStyle10, TextAlignment.Center);

        AddText(sectionPage, 129, 175, "Показатели", Params.ItalicTextStyle);
        AddText(sectionPage, 159, 194, "1", Params.ItalicTextStyle);
        AddText(sectionPage, 302, 175, "Код строки", Params.ItalicTextStyle);
        AddText(sectionPage, 328, 194, "2", Params.ItalicTextStyle);
        AddText(sectionPage, 509, 175, "Значения показателей", Params.ItalicTextStyle);
        AddText(sectionPage, 564, 194, "3", Params.ItalicTextStyle);
        
        AddText(sectionPage, 19, 222, new[]
        {
          "ИНН / КПП субкомиссионера (субагента)"
        }, Params.NormalTextStyle);
        AddText(sectionPage, 322, 221, "120", Params.NormalTextStyle);

        var инн2 = string.Empty;
        var кпп2 = string.Empty;
        // The sub-commissioner comes from СвКомис and follows the same ИП/ЮЛ rule and empty-value
        // flags as the seller on page 1.
        if (page != null && page.СвКомис != null)
        {
          var свУчСдТипСведИП = page.СвКомис.Item as NDS_11.СвУчСдТипСведИП;
          if (свУчСдТипСведИП != null)
          {
            инн2 = свУчСдТипСведИП.ИННФЛ;
          }
          else
          {
            var свУчСдТипСведЮЛ = page.СвКомис.Item as NDS_11.СвУчСдТипСведЮЛ;
            if (свУчСдТипСведЮЛ != null)
            {
              инн2 = свУчСдТипСведЮЛ.ИННЮЛ;
              кпп2 = свУчСдТипСведЮЛ.КПП;
            }
          }
        }

        AddFormTable(ref sectionPage, Params.TableParams, 358, 216, 12, инн2, string.IsNullOrEmpty(инн2));
        AddText(sectionPage, 591, 217, "/", Params.BigTextStyle16);
        AddFormTable(ref sectionPage, Params.TableParams, 604, 216, 9, кпп2, string.IsNullOrEmpty(кпп2));

        AddText(sectionPage, 19, 283, new[]
        {
          "Код вида сделки"
        }, Params.NormalTextStyle);

        AddText(sectionPage, 321, 283, "130", Params.NormalTextStyle);
        // The deal-type code is converted from its enum to XML text for a single cell; a null page
        // prints nothing.
        AddFormTable(ref sectionPage, Params.TableParams, 358, 276, 1, page == null ? string.Empty : page.КодВидСд.GetXmlEnumAttributeValueFromEnum<NDS_11.ФайлДокументЖУчПолучСчФСтрКодВидСд>(), false);

        AddText(sectionPage, 19, 343, new[]
        {
          "Код валюты по ОКВ"
        }, Params.NormalTextStyle);

        AddText(sectionPage, 322, 343, "140", Params.NormalTextStyle);
        // The currency code ОКВ fills 3 cells.
        AddFormTable(ref sectionPage, Params.TableParams, 358, 337, 3, Helper.GetPropValue<string>(page, "ОКВ"), false);

        AddText(sectionPage, 19, 399, new[]
        {
          "Стоимость товаров (работ, услуг),",
          "имущественных прав по счету-фактуре - всего"
        }, Params.NormalTextStyle);

        AddText(sectionPage, 322, 403, "150", Params.NormalTextStyle);
        // Amounts are formatted with the invariant culture, so the decimal separator is '.', then
        // split into a whole part of 17 cells and a fraction of 2 cells. Decimal formatting keeps
        // the value's scale: 1234.50 gives "1234" and "50", 1234.5 gives "1234" and "5", and 100
        // gives "100" with an empty fraction. With a null page, the text is empty and Split
        // returns one empty element, so both grids stay blank.
        var стоимСчФВс = page != null
          ? Helper.GetPropValue<decimal>(page, "СтоимТовСчФВс").ToString(CultureInfo.InvariantCulture)
          : string.Empty;

        var спч = стоимСчФВс.Split('.');
        AddFormTable(ref sectionPage, Params.TableParams, 358, 397, 17, спч.Any() ? спч[0] : string.Empty, false);
        AddText(sectionPage, 687, 401, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 397, 2, спч.Count() > 1 ? спч[1] : string.Empty, false);

        AddText(sectionPage, 19, 468, new[]
        {
          "В том числе сумма налога по счету-фактуре"
        }, Params.NormalTextStyle);

        AddText(sectionPage, 322, 468, "160", Params.NormalTextStyle);
        // The tax amount on the invoice is split into whole part and fraction the same way.
        var сумНдсСчФ = page != null
          ? Helper.GetPropValue<decimal>(page, "СумНДССчФ").ToString(CultureInfo.InvariantCulture)
          : string.Empty;

        var snench = сумНдсСчФ.Split('.');
        AddFormTable(ref sectionPage, Params.TableParams, 358, 462, 17, snench.Any() ? snench[0] : string.Empty, false);
        AddText(sectionPage, 687, 466, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 462, 2, snench.Count() > 1 ? snench[1] : string.Empty, false);

        AddText(sectionPage, 19, 524, new[]
        {
          "Разница стоимости с учетом налога",
          "корректиро-вочному счету-фактуре:"
        }, Params.NormalTextStyle);

        AddText(sectionPage, 26, 562, "уменьшение", Params.NormalTextStyle);
        AddText(sectionPage, 26, 622, "увеличение", Params.NormalTextStyle);
        AddText(sectionPage, 322, 559, "170", Params.NormalTextStyle);
        AddText(sectionPage, 322, 619, "180", Params.NormalTextStyle);
        // The decrease (row code 170) and increase (row code 180) in cost are two separate values.
        // Each has its own pair of whole and fraction grids.
        var разСтКСчФУм = page != null ? Helper.GetPropValue<decimal>(page, "РазСтКСчФУм").ToString(CultureInfo.InvariantCulture)
          : string.Empty;

        var pkchum = разСтКСчФУм.Split('.');
        AddFormTable(ref sectionPage, Params.TableParams, 358, 553, 17, pkchum.Any() ? pkchum[0] : string.Empty, false);
        AddText(sectionPage, 687, 557, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 553, 2, pkchum.Count() > 1 ? pkchum[1] : string.Empty, false);

        var разСтКСчФУв = page != null ? Helper.GetPropValue<decimal>(page, "РазСтКСчФУв").ToString(CultureInfo.InvariantCulture)
          : string.Empty;

        var pkchuv = разСтКСчФУв.Split('.');
        AddFormTable(ref sectionPage, Params.TableParams, 358, 614, 17, pkchuv.Any() ? pkchuv[0] : string.Empty, false);
        AddText(sectionPage, 687, 618, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 614, 2, pkchuv.Count() > 1 ? pkchuv[1] : string.Empty, false);

        AddText(sectionPage, 19, 676, new[]
        {
          "Разница налога по корректировочному счету-",
          "фактуре:"
        }, Params.NormalTextStyle);

        AddText(sectionPage, 26, 747, "уменьшение", Params.NormalTextStyle);
        AddText(sectionPage, 26, 808, "увеличение", Params.NormalTextStyle);
        AddText(sectionPage, 322, 745, "190", Params.NormalTextStyle);
        AddText(sectionPage, 322, 805, "200", Params.NormalTextStyle);

        // The tax decrease (row code 190) and increase (row code 200) follow the same split. Here
        // the null-page test is written the other way round, with the same outcome.
        var разНДСКСчФУм = page == null ? string.Empty : Helper.GetPropValue<decimal>(page, "РазНДСКСчФУм").ToString(CultureInfo.InvariantCulture);
        var знчум = разНДСКСчФУм.Split('.');
        AddFormTable(ref sectionPage, Params.TableParams, 358, 739, 17, знчум.Any() ? знчум[0] : string.Empty, false);
        AddText(sectionPage, 687, 743, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 739, 2, знчум.Count() > 1 ? знчум[1] : string.Empty, false);

        var разНДСКСчФУв = page == null ? string.Empty : Helper.GetPropValue<decimal>(page, "РазНДСКСчФУв").ToString(CultureInfo.InvariantCulture);
        var знчув = разНДСКСчФУв.Split('.');
        AddFormTable(ref sectionPage, Params.TableParams, 358, 800, 17, знчув.Any() ? знчув[0] : string.Empty, false);
        AddText(sectionPage, 687, 804, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 800, 2, знчув.Count() > 1 ? знчув[1] : string.Empty, false);
        
        // As on page 1, the section returned by Progress becomes the current PdfSection.
        PdfSection = Progress(PdfSection);

        return true;
      }
      catch (Exception ex)
      {
        // Failures on this page are rethrown with a prefix naming section 11, page 2, so the two
        // pages can be told apart in the message.
        throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11 страницы 2: ", ex));
      }
    }
  }
}
