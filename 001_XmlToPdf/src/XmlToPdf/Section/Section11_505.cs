/*
 * Renders the section-11 part of a VAT return, read from an XML stream, as form pages. Each
 * journal entry element ЖУчПолучСчФСтр is deserialized and drawn as a pair of pages: the first
 * holds invoice numbers, dates and seller identifiers, and the second holds intermediary, currency
 * and amount fields. CountPages must run first, because it scans the same stream, adds two pages
 * per entry (or one when there are none) to Params.TotalPages, and then rewinds the stream.
 * MakePdf reads the Документ attributes once, then calls ProcSection and ProcSection2 for each
 * entry, checking the terminate flag between steps. Both page builders append to the inherited
 * PdfSection and report through the inherited progress callback.
 */
#region using...

using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Xml.Serialization;
using System.Globalization;
using XmlToPdf.Helpers;
using NDS_1_505;
using NDS_11_505;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Table;

#endregion

namespace XmlToPdf.Section
{
  /// <summary>
  /// Section-11 renderer on top of SectionBase; the stream, Params, PdfSection and Progress it uses
  /// all come from the base class.
  /// </summary>
  public class Section11_505 : SectionBase
  {
    #region public ...

    /// <summary>
    /// Passes every argument to SectionBase unchanged; the stream given here is read twice, first
    /// by CountPages and then by MakePdf.
    /// </summary>
    public Section11_505(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null)
      : base(inputStream, globalParams, progress, section)
    {
    }

    /// <summary>
    /// Counts pages without building anything, so the total is known before drawing starts; it
    /// returns true or throws, and it leaves the stream rewound for MakePdf.
    /// </summary>
    public override bool CountPages(Файл nds, ref bool terminate)
    {
      try
      {
        // Records whether any entry was seen, so an empty section still reserves its single blank
        // page.
        var firstPage = false;
        using (var reader = XmlReader.Create(inputStream))
        {
          // Each match is one journal entry and ReadToFollowing only moves forward, so every entry
          // in the document is counted once: three entries add 6 pages, none adds the 1 below.
          while (reader.ReadToFollowing("ЖУчПолучСчФСтр"))
          {
            firstPage = true;
            Params.TotalPages += 2;
          }
        }

        if (!firstPage)
          Params.TotalPages++;

        // Rewinding lets MakePdf read the stream again from the start. If counting throws, this
        // line is skipped and the stream stays where the failure left it.
        inputStream.Seek(0, SeekOrigin.Begin);
        return true;
      }
      catch (Exception ex)
      {
        // Any failure, malformed XML included, is rethrown as a plain Exception whose message
        // Helper.ProcException builds from this prefix and the cause.
        throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 11: ", ex));
      }
    }

    /// <summary>
    /// Returns false as soon as terminate is seen set: at the start, before each entry, or between
    /// an entry's two pages. Pages already added stay in PdfSection. Returns true once every entry
    /// is drawn.
    /// </summary>
    public override bool MakePdf(Файл nds, ref bool terminate)
    {
      try
      {
        if (terminate)
          return false;

        // Reads from the stream's current position, so it relies on CountPages having rewound it.
        using (var reader = XmlReader.Create(inputStream))
        {
          // Overriding the root name lets the serializer treat each ЖУчПолучСчФСтр element as the
          // root of a ФайлДокументЖУчПолучСчФСтр. Entries are then deserialized one at a time
          // rather than by loading the whole file.
          var xmlRoot = new XmlRootAttribute
          {
            ElementName = "ЖУчПолучСчФСтр",
            IsNullable = true
          };
          var serializer = Helper.GetSerializer(typeof(ФайлДокументЖУчПолучСчФСтр), xmlRoot);

          // Attributes come from the first Документ element only and are reused on every page. If
          // no such element exists, the reader reaches the end, GetAttribute gives null for both,
          // and the loop below finds no entries.
          reader.ReadToFollowing("Документ");
          var признСвед11 = reader.GetAttribute("ПризнСвед11");
          var номКорр = reader.GetAttribute("НомКорр");

          // firstPage is true only while the first entry is drawn. hasData tells whether any entry
          // was found, so the blank-form case is handled after the loop.
          bool firstPage = true;
          var hasData = false;
          while (reader.ReadToFollowing("ЖУчПолучСчФСтр"))
          {
            hasData = true;
            // Checked per entry so a cancel request stops before the next pair of pages is
            // started.
            if (terminate)
              return false;

            // ReadSubtree limits the serializer to the current entry element, so the outer reader
            // can carry on to the next one.
            var page = (ФайлДокументЖУчПолучСчФСтр)serializer.Deserialize(reader.ReadSubtree());

            // Page one of the pair must come before page two, because each call appends its page
            // to PdfSection in call order.
            ProcSection(nds, page, признСвед11, номКорр, firstPage);

            // A cancel between the two calls leaves the entry with only its first page.
            if (terminate)
              return false;

            ProcSection2(nds, page);
            firstPage = false;
          }
          // With no entries, only the first page is drawn, with a null entry so every value field
          // stays empty. This is the single page CountPages reserved for that case.
          if (!hasData)
            ProcSection(nds, null, признСвед11, номКорр, true);
        }

        return true;
      }
      catch (InvalidOperationException ex)
      {
        // Serializer failures (InvalidOperationException) and XML syntax errors both become
        // NdsException with code 6, keeping the original message.
        throw new NdsException(6, ex.Message);
      }
      catch (XmlException ex)
      {
        throw new NdsException(6, ex.Message);
      }
      catch (Exception ex)
      {
        // Everything else is wrapped with this prefix. That includes failures inside ProcSection
        // and ProcSection2, which arrive already wrapped as plain Exception and so never reach the
        // two clauses above.
        throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11: ", ex));
      }
    }

    #endregion

    #region private ...
    /// <summary>
    /// Draws the first page of an entry: header, title and rows 001 to 110. page is null for the
    /// blank form; it is still handed to Helper.GetPropValue, and the null checks below leave the
    /// array and party fields empty. Always returns true, or rethrows with a page-one prefix.
    /// </summary>
    private bool ProcSection(Файл nds, ФайлДокументЖУчПолучСчФСтр page, string признСвед11, string номКорр, bool firstPage)
    {
      try
      {
        // Each page is sized from Params and gets a canvas with the shared line pen before
        // anything is placed on it.
        var sectionPage = PdfSection.AddPage();
        sectionPage.Height = Params.PageHeight;
        sectionPage.Width = Params.PageWidth;

        var can = sectionPage.AddCanvas(0, 0);
        can.Pen = Params.LinePen;

        // The image keyed s11p0_505 is used on first pages; ProcSection2 uses s11p1_505.
        AddImage(sectionPage, Params.Images["s11p0_505"], 60, 18, 88, true);

        AddText(sectionPage, 209, 23, "ИНН", Params.NormalTextStyle);
        // The taxpayer's ИНН and КПП come from the whole return, not from the entry. An individual
        // (НПФЛ) gives only ИНН and leaves КПП empty, a legal entity (НПЮЛ) gives both, and any
        // other or missing item leaves both empty. Page two repeats this lookup.
        string инн = string.Empty, кпп = string.Empty;
        if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
        {
          if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПФЛ)
          {
            var item = (ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item;
            инн = item.ИННФЛ;
          }
          else if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПЮЛ)
          {
            var item = (ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item;
            инн = item.ИННЮЛ;
            кпп = item.КПП;
          }
        }
        AddFormTable(ref sectionPage, Params.TableParams, 245, 18, 12, инн, false);
        AddText(sectionPage, 209, 53, "КПП", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 245, 48, 9, кпп, false);

        AddText(sectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
        // The page number is written as invariant-culture digits into three cells; this method
        // reads Params.PageNumber but never changes it.
        AddFormTable(ref sectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

        AddText(sectionPage, 671, 101, "Индекс 0000110", Params.BoldTextStyle);

        // Text: титульник
        AddText(sectionPage, 0, 118, new[]
                          {
                            "Раздел 11. Сведения из журнала учета полученных счетов-фактур в отношении операций, осуществляемых в",
                            "интересах другого лица на основе договоров комиссии, агентских договоров или на основе договоров",
                            "транспортной экспедиции, отражаемых за истекший налоговый период"
                          },
                Params.LessTitleTextStyle,
                alignment: TextAlignment.Center);
        AddText(sectionPage, 643, 148, "1", Params.BoldTextStyle6);

        // Text: показатели
        AddText(sectionPage, 129, 175, "Показатели", Params.ItalicTextStyle);
        AddText(sectionPage, 159, 191, "1", Params.ItalicTextStyle);

        // Text: строки
        AddText(sectionPage, 302, 175, "Код строки", Params.ItalicTextStyle);
        AddText(sectionPage, 328, 191, "2", Params.ItalicTextStyle);

        // Text: значения
        AddText(sectionPage, 509, 175, "Значения показателей", Params.ItalicTextStyle);
        AddText(sectionPage, 564, 191, "3", Params.ItalicTextStyle);

        AddText(sectionPage, 19, 214, new[]
                                    {
                                      "Признак актуальности ранее представленных",
                                      "сведений"
                                    }, Params.NormalTextStyle);
        AddText(sectionPage, 321, 222, "001", Params.NormalTextStyle);
        AddText(sectionPage, 73, 228, "2", Params.LessTextStyle6);
        // Row 001 gets the ПризнСвед11 attribute on every page. The last argument is true for
        // every entry but the first, the same flag rows 110 and 120 set when their value is empty,
        // in line with footnote 2, which asks for a dash after the first page.
        AddFormTable(ref sectionPage, Params.TableParams, 358, 212, 1, признСвед11, !firstPage);

        AddText(sectionPage, 19, 270, new[]
                                    {
                                      "Порядковый номер"
                                    }, Params.NormalTextStyle);
        AddText(sectionPage, 321, 270, "005", Params.NormalTextStyle);
        // Row 005 takes the entry's НомерПор through the reflective helper, with page passed even
        // when null.
        AddFormTable(ref sectionPage, Params.TableParams, 358, 264, 12, Helper.GetPropValue<string>(page, "НомерПор"), false);

        //020
        var y = 315;
        AddText(sectionPage, 19, y, new[]
                                    {
                                      "Код вида операции"
                                    }, Params.NormalTextStyle);
        AddText(sectionPage, 321, y, "020", Params.NormalTextStyle);
        // Each operation code is followed by one space, so codes 01 and 02 become "01 02 " in the
        // 20-cell field; a null array leaves it empty.
        var видОпер = string.Empty;
        if (page != null && page.КодВидОпер != null)
        {
          for (var i = 0; i < page.КодВидОпер.Length; i++)
          {
            видОпер = видОпер + page.КодВидОпер[i] + " ";
          }
        }
        AddFormTable(ref sectionPage, Params.TableParams, 358, y - 6, 20, видОпер, false);
        //030
        y += 50;
        AddText(sectionPage, 19, y, new[]
                                {
                                  "Номер счета-фактуры"
                                }, Params.NormalTextStyle);
        AddText(sectionPage, 321, y, "030", Params.NormalTextStyle);

        // The invoice number splits at 44 characters. A 50-character value puts characters 0 to 43
        // in the row-030 field and the last 6 in the 40-cell continuation strip below at x 16. A
        // value of 44 characters or fewer leaves the strip empty.
        var str = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
        AddFormTable(ref sectionPage, Params.TableParams, 358, y - 6, 22, str.Length > 44 ? str.Substring(0, 44) : str, false, fSize: 8);
        var str1 = str.Length > 44 ? str.Substring(44) : string.Empty;
        AddFormTable(ref sectionPage, Params.TableParams, 16, y + 37, 40, str1, false, height: 5, fSize: 8);
        //040
        var ДатаСчФПрод = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null
                            ? new string[0]
                            : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');
        // y is reset to an absolute 550 instead of stepped, clearing the continuation strip drawn
        // under row 030 at 365 + 37 = 402.
        y = 550;
        AddText(sectionPage, 19, y, "Дата счета-фактуры", Params.NormalTextStyle);
        AddText(sectionPage, 321, y, "040", Params.NormalTextStyle);
        // Dates split on dots into day, month and year for 2, 2 and 4 cells. A dd.mm.yyyy value
        // fills all three, a value without dots fills only the day field, and a null value leaves
        // all three empty. Rows 060, 080 and 100 repeat this pattern.
        AddFormTable(ref sectionPage, Params.TableParams, 358, y - 6, 2, ДатаСчФПрод.Any() ? ДатаСчФПрод[0] ?? string.Empty : string.Empty, false);
        AddText(sectionPage, 404, y - 2, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 415, y - 6, 2, ДатаСчФПрод.Count() > 1 ? ДатаСчФПрод[1] ?? string.Empty : string.Empty, false);
        AddText(sectionPage, 461, y - 2, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 472, y - 6, 4, ДатаСчФПрод.Count() > 2 ? ДатаСчФПрод[2] ?? string.Empty : string.Empty, false);
        //050
        y += 50;
        AddText(sectionPage, 19, y, new[]
                                    {
                                      "Номер исправления счета-фактуры"
                                    }, Params.NormalTextStyle);
        AddText(sectionPage, 321, y, "050", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, y - 6, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), false);
        //060
        var ДатаИспрСчФ = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null
                            ? new string[0]
                            : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');
        y += 50;
        AddText(sectionPage, 19, y, "Дата исправления счета-фактуры", Params.NormalTextStyle);
        AddText(sectionPage, 321, y, "060", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, y - 6, 2, ДатаИспрСчФ.Any() ? ДатаИспрСчФ[0] ?? string.Empty : string.Empty, false);
        AddText(sectionPage, 404, y - 2, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 415, y - 6, 2, ДатаИспрСчФ.Count() > 1 ? ДатаИспрСчФ[1] ?? string.Empty : string.Empty, false);
        AddText(sectionPage, 461, y - 2, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 472, y - 6, 4, ДатаИспрСчФ.Count() > 2 ? ДатаИспрСчФ[2] ?? string.Empty : string.Empty, false);
        //070
        y += 50;
        AddText(sectionPage, 19, y, new[]
                                    {
                                      "Номер корректировочного счета-фактуры"
                                    }, Params.NormalTextStyle);
        AddText(sectionPage, 321, y, "070", Params.NormalTextStyle);
        // The adjustment invoice number splits at 172 characters instead: a 180-character value
        // gives 172 to the row-070 field and the last 8 to the strip at y + 36.
        var s = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
        AddFormTable(ref sectionPage, Params.TableParams, 358, y - 6, 22, s.Length > 172 ? s.Substring(0, 172) : s, false, fSize: 6);
        AddFormTable(ref sectionPage, Params.TableParams, 16, y + 36, 40, s.Length > 172 ? s.Substring(172) : string.Empty, false, height: 2.5f, fSize: 6);
        //080
        var ДатаКСчФПрод = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null
                             ? new string[0]
                             : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');
        // Another absolute y: row 070 sits at 700, its strip at 736, so 820 clears it. Rows 090,
        // 100 and 110 then step by 50 to 870, 920 and 970.
        y = 820;
        AddText(sectionPage, 19, y, "Дата корректировочного счета-фактуры", Params.NormalTextStyle);
        AddText(sectionPage, 321, y, "080", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, y - 6, 2, ДатаКСчФПрод.Any() ? ДатаКСчФПрод[0] ?? string.Empty : string.Empty, false);
        AddText(sectionPage, 404, y - 2, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 415, y - 6, 2, ДатаКСчФПрод.Count() > 1 ? ДатаКСчФПрод[1] ?? string.Empty : string.Empty, false);
        AddText(sectionPage, 461, y - 2, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 472, y - 6, 4, ДатаКСчФПрод.Count() > 2 ? ДатаКСчФПрод[2] ?? string.Empty : string.Empty, false);
        //090
        y += 50;
        AddText(sectionPage, 19, y, new[]
                                    {
                                      "Номер исправления корректировочного счета-",
                                      "фактуры"
                                    }, Params.NormalTextStyle);
        AddText(sectionPage, 321, y, "090", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, y - 6, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), false);
        //100
        var ДатаИспрКСчФ = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null
                             ? new string[0]
                             : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');
        y += 50;
        AddText(sectionPage, 19, y, new[]
                                    {
                                      "Дата исправления корректировочного счета-",
                                      "фактуры"
                                    }, Params.NormalTextStyle);
        AddText(sectionPage, 321, y, "100", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, y - 6, 2, ДатаИспрКСчФ.Any() ? ДатаИспрКСчФ[0] ?? string.Empty : string.Empty, false);
        AddText(sectionPage, 404, y - 2, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 415, y - 6, 2, ДатаИспрКСчФ.Count() > 1 ? ДатаИспрКСчФ[1] ?? string.Empty : string.Empty, false);
        AddText(sectionPage, 461, y - 2, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 472, y - 6, 4, ДатаИспрКСчФ.Count() > 2 ? ДатаИспрКСчФ[2] ?? string.Empty : string.Empty, false);
        //110
        y += 50;
        AddText(sectionPage, 19, y, new[]
                                    {
                                      "ИНН / КПП продавца"
                                    }, Params.NormalTextStyle);
        AddText(sectionPage, 321, y, "110", Params.NormalTextStyle);
        // The header variables are cleared and reused for the seller. A sole proprietor (СведИП)
        // supplies only ИНН, a legal entity (СведЮЛ) supplies both, and otherwise both stay empty.
        инн = string.Empty;
        кпп = string.Empty;
        if (page != null && page.СвПрод != null)
        {
          if (page.СвПрод.Item is СвУчСдТипСведИП)
          {
            var item = (СвУчСдТипСведИП)page.СвПрод.Item;
            инн = item.ИННФЛ;
          }
          else if (page.СвПрод.Item is СвУчСдТипСведЮЛ)
          {
            var item = (СвУчСдТипСведЮЛ)page.СвПрод.Item;
            инн = item.ИННЮЛ;
            кпп = item.КПП;
          }
        }
        // The last argument is true whenever the value is empty, so for a proprietor seller the
        // КПП field gets the flag while the ИНН field does not.
        AddFormTable(ref sectionPage, Params.TableParams, 358, y - 6, 12, инн, string.IsNullOrEmpty(инн));
        AddText(sectionPage, 591, y - 2, "/", Params.BigTextStyle16);
        AddFormTable(ref sectionPage, Params.TableParams, 604, y - 6, 9, кпп, string.IsNullOrEmpty(кпп));

        // Text: сноска
        AddText(sectionPage, 58, 1008, "1", Params.LessTextStyle6);
        // The footnotes explain the superscript 1 drawn beside the title and the superscript 2
        // drawn beside row 001.
        AddText(sectionPage, 65, 1010, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);

        AddText(sectionPage, 58, 1022, "2", Params.LessTextStyle6);
        AddText(sectionPage, 65, 1024, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

        // Progress is called with PdfSection and 0 once the page is complete. The section it
        // returns replaces PdfSection, so later pages go to whatever it hands back.
        PdfSection = Progress(PdfSection, 0);

        return true;
      }
      catch (Exception ex)
      {
        // Any failure while drawing is wrapped with a page-one prefix; MakePdf then wraps it again
        // with its own.
        throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11 страницы 1: ", ex));
      }
    }

    /// <summary>
    /// Draws the second page of an entry: the repeated header and rows 120 to 200 about the
    /// sub-agent and amounts. MakePdf calls it only for real entries, right after ProcSection for
    /// the same entry. Returns true or rethrows with a page-two prefix.
    /// </summary>
    private bool ProcSection2(Файл nds, ФайлДокументЖУчПолучСчФСтр page)
    {
      try
      {
        var sectionPage = PdfSection.AddPage();
        sectionPage.Height = Params.PageHeight;
        sectionPage.Width = Params.PageWidth;

        var can = sectionPage.AddCanvas(0, 0);
        can.Pen = Params.LinePen;

        // The continuation page uses the image keyed s11p1_505.
        AddImage(sectionPage, Params.Images["s11p1_505"], 60, 18, 88, true);

        AddText(sectionPage, 209, 23, "ИНН", Params.NormalTextStyle);
        // Same taxpayer ИНН/КПП lookup as page one, so both pages of a pair carry identical
        // headers.
        string инн = string.Empty, кпп = string.Empty;
        if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
        {
          if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПФЛ)
          {
            var item = (ФайлДокументСвНПНПФЛ)nds.Документ.СвНП.Item;
            инн = item.ИННФЛ;
          }
          else if (nds.Документ.СвНП.Item is ФайлДокументСвНПНПЮЛ)
          {
            var item = (ФайлДокументСвНПНПЮЛ)nds.Документ.СвНП.Item;
            инн = item.ИННЮЛ;
            кпп = item.КПП;
          }
        }
        AddFormTable(ref sectionPage, Params.TableParams, 245, 18, 12, инн, false);
        AddText(sectionPage, 209, 53, "КПП", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 245, 48, 9, кпп, false);

        AddText(sectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
        // The page number is read from Params.PageNumber again; whatever changed it after page one
        // decides the number shown here.
        AddFormTable(ref sectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);
        // Text: продолжение раздела 11
        AddText(sectionPage, 539, 111, "Продолжение раздела 11 декларации", Params.NormalTextStyle10);

        // Text: сведения о посреднической деятельности
        AddText(sectionPage, 0, 137, new[]
                          {
                            "Сведения о посреднической деятельности, указываемые комиссионером (агентом)"
                          },
                Params.NormalTextStyle10,
                alignment: TextAlignment.Center);

        // Text: показатели
        AddText(sectionPage, 129, 175, "Показатели", Params.ItalicTextStyle);
        AddText(sectionPage, 159, 194, "1", Params.ItalicTextStyle);

        // Text: строки
        AddText(sectionPage, 302, 175, "Код строки", Params.ItalicTextStyle);
        AddText(sectionPage, 328, 194, "2", Params.ItalicTextStyle);

        // Text: значения
        AddText(sectionPage, 509, 175, "Значения показателей", Params.ItalicTextStyle);
        AddText(sectionPage, 564, 194, "3", Params.ItalicTextStyle);

        //120
        AddText(sectionPage, 19, 222, new[]
                                {
                                  "ИНН / КПП субкомиссионера (субагента)"
                                }, Params.NormalTextStyle);
        AddText(sectionPage, 322, 221, "120", Params.NormalTextStyle);
        // Row 120 applies the seller rules to СвКомис: СведИП yields only ИНН, СведЮЛ yields ИНН
        // and КПП, and empty values set the flag argument.
        инн = string.Empty;
        кпп = string.Empty;
        if (page != null && page.СвКомис != null)
        {
          if (page.СвКомис.Item is СвУчСдТипСведИП)
          {
            var item = (СвУчСдТипСведИП)page.СвКомис.Item;
            инн = item.ИННФЛ;
          }
          else if (page.СвКомис.Item is СвУчСдТипСведЮЛ)
          {
            var item = (СвУчСдТипСведЮЛ)page.СвКомис.Item;
            инн = item.ИННЮЛ;
            кпп = item.КПП;
          }
        }
        AddFormTable(ref sectionPage, Params.TableParams, 358, 216, 12, инн, string.IsNullOrEmpty(инн));
        AddText(sectionPage, 591, 217, "/", Params.BigTextStyle16);
        AddFormTable(ref sectionPage, Params.TableParams, 604, 216, 9, кпп, string.IsNullOrEmpty(кпп));

        //130
        AddText(sectionPage, 19, 283, new[]
                                  {
                                    "Код вида сделки"
                                  }, Params.NormalTextStyle);
        AddText(sectionPage, 321, 283, "130", Params.NormalTextStyle);
        // Row 130 puts КодВидСд into a single cell, empty when there is no entry.
        AddFormTable(ref sectionPage, Params.TableParams, 358, 276, 1, page == null ? string.Empty : Helper.GetPropValue<string>(page, "КодВидСд"), false);
        //140
        AddText(sectionPage, 19, 343, new[]
                                  {
                                    "Код валюты по ОКВ"
                                  }, Params.NormalTextStyle);
        AddText(sectionPage, 322, 343, "140", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, 337, 3, Helper.GetPropValue<string>(page, "ОКВ"), false);

        //150
        var str = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимТовСчФВс");
        // Amounts split on the decimal point into a 17-cell whole part and a 2-cell fraction.
        // "1234.50" gives 1234 and 50, "1234" gives 1234 and an empty fraction, and a null value
        // leaves both empty. With more than one dot, only the first two parts are shown. Rows 160
        // to 200 use the same pattern.
        var strValue = str == null ? new string[0] : str.Split('.');
        AddText(sectionPage, 19, 399, new[]
                                  {
                                    "Стоимость товаров (работ, услуг),",
                                    "имущественных прав по счету-фактуре - всего"
                                  }, Params.NormalTextStyle);
        AddText(sectionPage, 322, 403, "150", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, 397, 17, strValue.Any() ? strValue[0] : string.Empty, false);
        AddText(sectionPage, 687, 401, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 397, 2, strValue.Count() > 1 ? strValue[1] : string.Empty, false);

        //160
        var сумНДС = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СумНДССчФ");
        var сумНДСValue = сумНДС == null ? new string[0] : сумНДС.Split('.');
        AddText(sectionPage, 19, 468, new[]
                                  {
                                    "В том числе сумма налога по счету-фактуре"
                                  }, Params.NormalTextStyle);
        AddText(sectionPage, 322, 468, "160", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, 462, 17, сумНДСValue.Any() ? сумНДСValue[0] : string.Empty, false);
        AddText(sectionPage, 687, 466, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 462, 2, сумНДСValue.Count() > 1 ? сумНДСValue[1] : string.Empty, false);

        //170
        var рСтКСчФУм = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазСтКСчФУм");
        var рСтКСчФУмValue = рСтКСчФУм == null ? new string[0] : рСтКСчФУм.Split('.');
        AddText(sectionPage, 19, 524, new[]
                                  {
                                    "Разница стоимости с учетом налога по",
                                    "корректировочному счету-фактуре:"
                                  }, Params.NormalTextStyle);
        // Rows 170 and 180 share one caption: 170 is the decrease (уменьшение) from РазСтКСчФУм,
        // and 180 is the increase (увеличение) from РазСтКСчФУв.
        AddText(sectionPage, 26, 562, "уменьшение", Params.NormalTextStyle);
        AddText(sectionPage, 26, 622, "увеличение", Params.NormalTextStyle);
        AddText(sectionPage, 322, 559, "170", Params.NormalTextStyle);
        AddText(sectionPage, 322, 619, "180", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, 553, 17, рСтКСчФУмValue.Any() ? рСтКСчФУмValue[0] : string.Empty, false);
        AddText(sectionPage, 687, 557, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 553, 2, рСтКСчФУмValue.Count() > 1 ? рСтКСчФУмValue[1] : string.Empty, false);

        // The increase value is read and split separately, so either row can be filled while the
        // other stays empty.
        var рСтКСчФув = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазСтКСчФУв");
        var рСтКСчФувValue = рСтКСчФув == null ? new string[0] : рСтКСчФув.Split('.');
        AddFormTable(ref sectionPage, Params.TableParams, 358, 614, 17, рСтКСчФувValue.Any() ? рСтКСчФувValue[0] : string.Empty, false);
        AddText(sectionPage, 687, 618, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 614, 2, рСтКСчФувValue.Count() > 1 ? рСтКСчФувValue[1] : string.Empty, false);

        //190
        var рНДСКСчФУм = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазНДСКСчФУм");
        var рНДСКСчФУмValue = рНДСКСчФУм == null ? new string[0] : рНДСКСчФУм.Split('.');
        AddText(sectionPage, 19, 676, new[]
                                  {
                                    "Разница налога по корректировочному счету-",
                                    "фактуре:"
                                  }, Params.NormalTextStyle);
        // Rows 190 and 200 repeat the decrease/increase pair for the tax difference, from
        // РазНДСКСчФУм and РазНДСКСчФУв.
        AddText(sectionPage, 26, 747, "уменьшение", Params.NormalTextStyle);
        AddText(sectionPage, 26, 808, "увеличение", Params.NormalTextStyle);
        AddText(sectionPage, 322, 745, "190", Params.NormalTextStyle);
        AddText(sectionPage, 322, 805, "200", Params.NormalTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 358, 739, 17, рНДСКСчФУмValue.Any() ? рНДСКСчФУмValue[0] : string.Empty, false);
        AddText(sectionPage, 687, 743, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 739, 2, рНДСКСчФУмValue.Count() > 1 ? рНДСКСчФУмValue[1] : string.Empty, false);

        var рНДСКСчФув = page == null ? string.Empty : Helper.GetPropValue<string>(page, "РазНДСКСчФУв");
        var рНДСКСчФувValue = рНДСКСчФув == null ? new string[0] : рНДСКСчФув.Split('.');
        AddFormTable(ref sectionPage, Params.TableParams, 358, 800, 17, рНДСКСчФувValue.Any() ? рНДСКСчФувValue[0] : string.Empty, false);
        AddText(sectionPage, 687, 804, ".", Params.TitleTextStyle);
        AddFormTable(ref sectionPage, Params.TableParams, 698, 800, 2, рНДСКСчФувValue.Count() > 1 ? рНДСКСчФувValue[1] : string.Empty, false);

        // As on page one, progress is reported after the page is complete, and the returned
        // section replaces PdfSection.
        PdfSection = Progress(PdfSection, 0);

        return true;
      }
      catch (Exception ex)
      {
        // Any failure while drawing is wrapped with a page-two prefix; MakePdf then wraps it again
        // with its own.
        throw new Exception(Helper.ProcException("Ошибка при обработке раздела 11 страницы 2: ", ex));
      }
    }

    #endregion
  }
}
