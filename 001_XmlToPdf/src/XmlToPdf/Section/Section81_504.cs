/*
 * Converts the purchase-book appendix sheets of a VAT return, read as XML from inputStream, into
 * form pages in PdfSection. CountPages must run first: it reads every КнПокДЛСтр element, adds the
 * number of pages each will need to Params.TotalPages, and rewinds the stream so that MakePdf can
 * read it again from the start. MakePdf reads the header attributes, then walks the sheets with
 * one sheet of lookahead. For each sheet it calls ProcSection for the invoice pages and
 * ProcSection2 for the seller pages. Both draw the same taxpayer header and hand each finished
 * page to Progress.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Section;
using XmlToPdf.Helpers;
using NDS_1;
using NDS_81;

namespace XmlToPdf.Section
{
  /// <summary>
  /// 1 Приложение № 1 к разделу 8
  /// </summary>
  public class Section81_504 : SectionBase
  {

    public Section81_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, 
      ISection section = null)
      : base(inputStream, globalParams, progress, section)
    {
    }

    /// <summary>
    /// Page count per sheet is 2 + (max(payment docs, acceptance dates) - 1) + (sellers - 1), with
    /// each minus-one skipped when its count is zero. This matches what ProcSection and
    /// ProcSection2 draw: each draws at least one page. Example: 3 payment docs, 1 date and 2
    /// sellers give 2 + 2 + 1 = 5 pages.
    /// </summary>
    public override bool CountPages(Файл nds, ref bool terminate)
    {
      try
      {
        // The root override lets XmlSerializer deserialize a single КнПокДЛСтр subtree as the
        // sheet type, not as a whole file.
        XmlRootAttribute xRoot = new XmlRootAttribute { ElementName = "КнПокДЛСтр", IsNullable = true };
        var ser = Helper.GetSerializer(typeof(ФайлДокументКнигаПокупДЛКнПокДЛСтр), xRoot);
        // Stays false when the file has no sheets at all, so that case can be counted separately.
        var first = false;
        using (XmlReader xReader = XmlReader.Create(inputStream))
        {
          while (xReader.ReadToFollowing("КнПокДЛСтр"))
          {
            first = true;
            // These two are the minimum one ProcSection page and one ProcSection2 page every sheet
            // produces.
            Params.TotalPages += 2;
            var page = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)ser.Deserialize(xReader.ReadSubtree());
            var pages = 0;
            var items = 0;
            if (page != null)
            {
              var dok = 0;
              if (page.ДокПдтвУпл != null)
                dok = page.ДокПдтвУпл.Count();
              var date = 0;
              if (page.ДатаУчТов != null)
                date = page.ДатаУчТов.Count();
              // ProcSection prints one payment document and one acceptance date per page, so the
              // longer list sets its page count.
              pages = dok >= date ? dok : date;
              // The first of those pages is already inside the two added above.
              if (pages > 0) pages--;

              if (page.СвПрод != null)
                items += page.СвПрод.Count();
              // One ProcSection2 page per seller, with the first already counted in the base two.
              if (items > 0) items--;
            }
            Params.TotalPages += pages + items;
          }
        }
        // With no sheets, MakePdf still draws one empty first page through ProcSection, and
        // nothing else.
        if (!first) Params.TotalPages++;
        // Rewinds the shared stream, which MakePdf then re-reads from the beginning; without this
        // its reader would start at the end and find nothing.
        inputStream.Seek(0, SeekOrigin.Begin);
        return true;
      }
      catch (InvalidOperationException e)
      {
        throw new NdsException(2, e.Message);
      }
      catch (XmlException e)
      {
        throw new NdsException(2, e.Message);
      }
      catch (Exception e)
      {
        throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 8.1: ", e));
      }
    }

    /// <summary>
    /// Returns false as soon as terminate is set, leaving the pages already added in PdfSection.
    /// Errors from ProcSection and ProcSection2 arrive as plain Exception and are wrapped again by
    /// the last catch.
    /// </summary>
    public override bool MakePdf(Файл nds, ref bool terminate)
    {
      try
      {
        if (terminate) return false;
        using (XmlReader xReader = XmlReader.Create(inputStream))
        {
          XmlRootAttribute xRoot = new XmlRootAttribute { ElementName = "КнПокДЛСтр", IsNullable = true };
          var ser = Helper.GetSerializer(typeof(ФайлДокументКнигаПокупДЛКнПокДЛСтр), xRoot);

          // The reader only moves forward, so Документ has to be read before КнигаПокупДЛ. Any
          // attribute that is absent comes back as null, and the drawing code turns null into
          // blanks.
          xReader.ReadToFollowing("Документ");
          var признСвед8 = xReader.GetAttribute("ПризнСвед81");
          var номКорр = xReader.GetAttribute("НомКорр");

          xReader.ReadToFollowing("КнигаПокупДЛ");
          var сумНдсвсКПк = xReader.GetAttribute("СумНДСИтКПк");
          var сумНдситП1Р8 = xReader.GetAttribute("СумНДСИтП1Р8");

          // firstPage is true only for the first sheet; lastPage becomes true once no further
          // sheet follows the current one.
          var firstPage = true;
          var lastPage = false;
          ФайлДокументКнигаПокупДЛКнПокДЛСтр next = null;
          if (!xReader.ReadToFollowing("КнПокДЛСтр"))
          {
            ProcSection(nds, null, признСвед8, номКорр, сумНдсвсКПк, сумНдситП1Р8, true);
            return true;
          }
          var page = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)ser.Deserialize(xReader.ReadSubtree());
          if (xReader.ReadToFollowing("КнПокДЛСтр"))
            next = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)ser.Deserialize(xReader.ReadSubtree());
          else
            lastPage = true;
          while (true)
          {
            if (terminate) return false;
            // Each sheet yields its invoice pages followed by its seller pages, so the two kinds
            // alternate sheet by sheet in the output.
            ProcSection(nds, page, признСвед8, номКорр, сумНдсвсКПк, сумНдситП1Р8, firstPage);
            if (terminate) return false;
            ProcSection2(nds, page, признСвед8, номКорр, сумНдсвсКПк, сумНдситП1Р8, lastPage);
            firstPage = false;
            if (lastPage) break;
            // Moves the lookahead sheet into place, then tries to fetch the one after it.
            page = next;
            if (xReader.ReadToFollowing("КнПокДЛСтр"))
              next = (ФайлДокументКнигаПокупДЛКнПокДЛСтр)ser.Deserialize(xReader.ReadSubtree());
            else
              lastPage = true;
          }
        }
        return true;
      }
      catch (InvalidOperationException e)
      {
        throw new NdsException(2, e.Message);
      }
      catch (XmlException e)
      {
        throw new NdsException(2, e.Message);
      }
      catch (Exception e)
      {
        throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8.1: ", e));
      }
    }

    /// <summary>
    /// Draws max(payment documents, acceptance dates) pages for one sheet, or one page when both
    /// lists are empty or page is null. Page i shows payment document i and acceptance date i. The
    /// invoice fields are filled only on page 0; later pages pass true as the flag.
    /// </summary>
    private bool ProcSection(Файл nds, ФайлДокументКнигаПокупДЛКнПокДЛСтр page, string признСвед8, 
      string номКорр, string сумНдсвсКПк, string сумНдситП1Р8, bool firstPage)
    {
      try
      {
        var pages = 1;
        if (page != null)
        {
          var dok = 0;
          if (page.ДокПдтвУпл != null)
            dok = page.ДокПдтвУпл.Count();
          var date = 0;
          if (page.ДатаУчТов != null)
            date = page.ДатаУчТов.Count();
          pages = dok >= date ? dok : date;
          // A sheet with neither list still needs one page for its invoice numbers.
          if (pages == 0) pages = 1;
        }
        for (var i = 0; i < pages; i++)
        {
          var sectionPage = PdfSection.AddPage();
          sectionPage.Height = Params.PageHeight;
          sectionPage.Width = Params.PageWidth;
          sectionPage.AddCanvas(0, 0).Pen = Params.LinePen;
          AddImage(sectionPage, Params.Images["page_12"], 60, 18, 88);
          AddText(sectionPage, 209, 23, "ИНН", Params.NormalTextStyle);
          // An individual taxpayer (НПФЛ) supplies only an INN. A legal entity (НПЮЛ) supplies
          // both an INN and a KPP. Any other case leaves both blank.
          string inn = string.Empty, kpp = string.Empty;
          if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
          {
            var item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
            if (item != null)
              inn = item.ИННФЛ;
            else
            {
              var item2 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
              if (item2 != null)
              {
                inn = item2.ИННЮЛ;
                kpp = item2.КПП;
              }
            }
          }
          AddFormTable(ref sectionPage, Params.TableParams, 245, 18, 12, inn, false);
          AddText(sectionPage, 209, 53, "КПП", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 245, 48, 9, kpp, false);
          AddText(sectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);
          AddText(sectionPage, 671, 101, "Индекс 0000081", Params.BoldTextStyle);
          AddText(sectionPage, 534, 118, "Приложение 1 к разделу 8 декларации", Params.NormalTextStyle10);
          AddText(sectionPage, 0, 137, new[] { "Сведения из дополнительных листов книги покупок" }, Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);
          AddText(sectionPage, 577, 137, "1", Params.BoldTextStyle6);
          AddText(sectionPage, 129, 159, "Показатели", Params.ItalicTextStyle);
          AddText(sectionPage, 159, 175, "1", Params.ItalicTextStyle);
          AddText(sectionPage, 302, 159, "Код строки", Params.ItalicTextStyle);
          AddText(sectionPage, 328, 175, "2", Params.ItalicTextStyle);
          AddText(sectionPage, 509, 159, "Значения показателей", Params.ItalicTextStyle);
          AddText(sectionPage, 564, 175, "3", Params.ItalicTextStyle);
          AddText(sectionPage, 19, 192, new[] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
          AddText(sectionPage, 321, 198, "001", Params.NormalTextStyle);
          AddText(sectionPage, 73, 205, "2", Params.LessTextStyle6);
          AddFormTable(ref sectionPage, Params.TableParams, 358, 190, 1, признСвед8, !firstPage);
          AddText(sectionPage, 19, 224, new[] { "Итоговая сумма налога по книге покупок в рублях", "и копейках" }, Params.NormalTextStyle);
          AddText(sectionPage, 321, 235, "005", Params.NormalTextStyle);
          AddText(sectionPage, 80, 238, "2", Params.LessTextStyle6);
          // The amount is split at the decimal point: "12345.67" puts "12345" into the 17 ruble
          // cells and "67" into the 2 kopeck cells. With no point, the kopeck part is blank.
          var array = (сумНдсвсКПк ?? string.Empty).Split('.');
          AddFormTable(ref sectionPage, Params.TableParams, 358, 229, 17, array.Any() ? array[0] : string.Empty, !firstPage);
          AddText(sectionPage, 687, 233, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 698, 229, 2, array.Count() > 1 ? array[1] : string.Empty, !firstPage);
          // Resetting the local copy makes later pages of this same sheet also count as not first;
          // the caller's variable is separate and is cleared in MakePdf.
          firstPage = false;
          AddText(sectionPage, 19, 266, new[] { "Порядковый номер" }, Params.NormalTextStyle);
          AddText(sectionPage, 321, 269, "008", Params.NormalTextStyle);
          // GetPropValue reads the property by name from page, which may be null on the empty
          // first page.
          AddFormTable(ref sectionPage, Params.TableParams, 358, 263, 12, Helper.GetPropValue<string>(page, "НомерПор"), false);
          AddText(sectionPage, 19, 304, new[] { "Код вида операции" }, Params.NormalTextStyle);
          AddText(sectionPage, 321, 303, "010", Params.NormalTextStyle);
          var buffer = string.Empty;
          // The operation codes are joined with a trailing space each: codes "01" and "02" become
          // "01 02 " for the 20 cells.
          if (page != null && page.КодВидОпер != null)
          {
            for (var j = 0; j < page.КодВидОпер.Length; j++)
              buffer += page.КодВидОпер[j] + " ";
          }
          // Sheet-level fields pass i > 0, so they are filled on the first page of each sheet and
          // get the flag on its extra pages.
          AddFormTable(ref sectionPage, Params.TableParams, 358, 297, 20, buffer, i > 0);
          AddText(sectionPage, 19, 337, new[] { "Номер счета-фактуры продавца" }, Params.NormalTextStyle);
          AddText(sectionPage, 321, 337, "020", Params.NormalTextStyle);
          var field = Helper.GetPropValue<string>(page, "НомСчФПрод");
          field = field ?? string.Empty;
          // The first 44 characters of the invoice number go into the table beside code 020, and
          // any rest goes into the 40-cell table below it; a 50-character number splits into 44
          // and 6.
          AddFormTable(ref sectionPage, Params.TableParams, 358, 331, 22, field.Length > 44 ? field.Substring(0, 44) : field, 
            i > 0, 1, 8);
          var tabl3 = field.Length > 44 ? field.Substring(44) : string.Empty;
          AddFormTable(ref sectionPage, Params.TableParams, 16, 365, 40, tabl3, i > 0, 5, 8);
          // Dates are split at dots into day, month and year for cells of width 2, 2 and 4; a
          // missing part leaves its cells blank.
          var array2 = (Helper.GetPropValue<string>(page, "ДатаСчФПрод") ?? string.Empty).Split('.');
          AddText(sectionPage, 19, 501, "Дата счета-фактуры продавца", Params.NormalTextStyle);
          AddText(sectionPage, 321, 501, "030", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 358, 494, 2, array2.Any() ? (array2[0] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 404, 498, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 415, 494, 2, array2.Count() > 1 ? (array2[1] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 461, 498, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 472, 494, 4, array2.Count() > 2 ? (array2[2] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 19, 540, new[] { "Номер исправления счета-фактуры продавца" }, Params.NormalTextStyle);
          AddText(sectionPage, 321, 540, "040", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 358, 533, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), i > 0);
          var array3 = (Helper.GetPropValue<string>(page, "ДатаИспрСчФ") ?? string.Empty).Split('.');
          AddText(sectionPage, 19, 574, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);
          AddText(sectionPage, 321, 574, "050", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 358, 567, 2, array3.Any() ? (array3[0] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 404, 571, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 415, 567, 2, array3.Count() > 1 ? (array3[1] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 461, 571, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 472, 567, 4, array3.Count() > 2 ? (array3[2] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 19, 603, new[] { "Номер корректировочного счета-фактуры", "продавца" }, Params.NormalTextStyle);
          AddText(sectionPage, 321, 607, "060", Params.NormalTextStyle);
          var num1 = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
          // The corrective invoice number is cut at 172 characters instead of 44, and the
          // remainder goes to the wide table at 16,640.
          AddFormTable(ref sectionPage, Params.TableParams, 358, 601, 22, num1.Length > 172 ? num1.Substring(0, 172) : num1, i > 0, 1, 6);
          AddFormTable(ref sectionPage, Params.TableParams, 16, 640, 40, num1.Length > 172 ? num1.Substring(172) : string.Empty, 
            i > 0, 2.5f, 6);
          var array4 = (Helper.GetPropValue<string>(page, "ДатаКСчФПрод") ?? string.Empty).Split('.');
          AddText(sectionPage, 19, 714, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);
          AddText(sectionPage, 321, 714, "070", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 358, 708, 2, array4.Any() ? (array4[0] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 404, 712, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 415, 708, 2, array4.Count() > 1 ? (array4[1] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 461, 712, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 472, 708, 4, array4.Count() > 2 ? (array4[2] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 19, 743, new[] { "Номер исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
          AddText(sectionPage, 321, 750, "080", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 358, 742, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), i > 0);
          var array5 = (Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") ?? string.Empty).Split('.');
          AddText(sectionPage, 19, 782, new[] { "Дата исправления корректировочного счета-", "фактуры продавца" }, Params.NormalTextStyle);
          AddText(sectionPage, 321, 790, "090", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 358, 780, 2, array5.Any() ? (array5[0] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 404, 784, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 415, 780, 2, array5.Count() > 1 ? (array5[1] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 461, 784, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 472, 780, 4, array5.Count() > 2 ? (array5[2] ?? string.Empty) : string.Empty, i > 0);
          AddText(sectionPage, 19, 820, new[] { "Номер документа, подтверждающего уплату", "налога" }, Params.NormalTextStyle);
          AddText(sectionPage, 58, 834, "3", Params.LessTextStyle6);
          AddText(sectionPage, 321, 828, "100", Params.NormalTextStyle);
          // Payment document i belongs to page i. When the sheet has fewer documents than pages,
          // both the number and the date are empty, and that emptiness sets the flag on fields 100
          // and 110.
          var numDoc = page == null ? string.Empty : page.ДокПдтвУпл == null || page.ДокПдтвУпл.Count() <= i ? string.Empty : (Helper.GetPropValue<string>(page.ДокПдтвУпл[i], "НомДокПдтвУпл") ?? string.Empty);
          var dateDoc = page == null ? string.Empty : page.ДокПдтвУпл == null || page.ДокПдтвУпл.Count() <= i ? string.Empty : Helper.GetPropValue<string>(page.ДокПдтвУпл[i], "ДатаДокПдтвУпл");
          AddFormTable(ref sectionPage, Params.TableParams, 358, 818, 22, numDoc.Length > 44 ? numDoc.Substring(0, 44) : numDoc, string.IsNullOrEmpty(numDoc), 1, 6);
          AddFormTable(ref sectionPage, Params.TableParams, 16, 858, 40, numDoc.Length > 44 ? numDoc.Substring(44) : string.Empty, 
            string.IsNullOrEmpty(numDoc), 2.5f, 6);
          // dateDoc can be null when the document has no date property value, so this guard is
          // needed as well as the emptiness test.
          var array6 = dateDoc == null ? new string[0] : dateDoc.Split('.');
          AddText(sectionPage, 19, 933, new[] { "Дата документа, подтверждающего уплату налога" }, Params.NormalTextStyle);
          AddText(sectionPage, 302, 932, "3", Params.LessTextStyle6);
          AddText(sectionPage, 321, 933, "110", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 358, 926, 2, array6.Any() ? (array6[0] ?? string.Empty) : string.Empty, string.IsNullOrEmpty(dateDoc));
          AddText(sectionPage, 404, 930, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 415, 926, 2, array6.Count() > 1 ? (array6[1] ?? string.Empty) : string.Empty, string.IsNullOrEmpty(dateDoc));
          AddText(sectionPage, 461, 930, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 472, 926, 4, array6.Count() > 2 ? (array6[2] ?? string.Empty) : string.Empty, 
            string.IsNullOrEmpty(dateDoc));
          // Acceptance date i belongs to page i, in the same way as the payment documents, and
          // field 120 gets the flag when the date is missing.
          var strDateUst = page == null ? string.Empty : page.ДатаУчТов == null || page.ДатаУчТов.Count() <= i ? string.Empty : page.ДатаУчТов[i];
          var date = strDateUst == null ? new string[0] : strDateUst.Split('.');
          AddText(sectionPage, 19, 962, new[] { "Дата принятия на учет товаров (работ, услуг),", "имущественных прав" }, Params.NormalTextStyle);
          AddText(sectionPage, 140, 976, "3", Params.LessTextStyle6);
          AddText(sectionPage, 321, 970, "120", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 358, 960, 2, date.Any() ? (date[0] ?? string.Empty) : string.Empty, string.IsNullOrEmpty(strDateUst));
          AddText(sectionPage, 404, 964, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 415, 960, 2, date.Count() > 1 ? (date[1] ?? string.Empty) : string.Empty, string.IsNullOrEmpty(strDateUst));
          AddText(sectionPage, 461, 964, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 472, 960, 4, date.Count() > 2 ? (date[2] ?? string.Empty) : string.Empty, 
            string.IsNullOrEmpty(strDateUst));
          AddText(sectionPage, 58, 993, "1", Params.LessTextStyle6);
          AddText(sectionPage, 65, 995, "Заполняется необходимое количество листов данного приложения.", Params.LessTextStyle8);
          AddText(sectionPage, 58, 1007, "2", Params.LessTextStyle6);
          AddText(sectionPage, 65, 1009, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
          AddText(sectionPage, 58, 1021, "3", Params.LessTextStyle6);
          AddText(sectionPage, 65, 1023, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);
          // Progress takes the finished page and returns the section that the next page is added
          // to, so the result has to be stored back.
          PdfSection = Progress(PdfSection, 0);
        }
        return true;
      }
      catch (Exception e)
      {
        throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8.1 страницы 1: ", e));
      }
    }

    private bool ProcSection2(Файл nds, ФайлДокументКнигаПокупДЛКнПокДЛСтр page, string признСвед8,
      string номКорр, string сумНдсвсКПк, string сумНдситП1Р8, bool lastPage)
    {
      try
      {
        // The count comes from СвПрод alone, so the first seller page always exists even with no
        // sellers; CountPages relies on that.
        var pages = 1;
        if (page != null && page.СвПрод != null)
          pages = page.СвПрод.Count();
        for (var i = 0; i < pages; i++)
        {
          var sectionPage = PdfSection.AddPage();
          sectionPage.Height = Params.PageHeight;
          sectionPage.Width = Params.PageWidth;
          sectionPage.AddCanvas(0, 0).Pen = Params.LinePen;
          AddImage(sectionPage, Params.Images["page_13"], 60, 18, 88);
          AddText(sectionPage, 209, 23, "ИНН", Params.NormalTextStyle);
          string inn = string.Empty, kpp = string.Empty;
          if (nds != null && nds.Документ != null && nds.Документ.СвНП != null)
          {
            var item = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
            if (item != null)
              inn = item.ИННФЛ;
            else
            {
              var item2 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
              if (item2 != null)
              {
                inn = item2.ИННЮЛ;
                kpp = item2.КПП;
              }
            }
          }
          AddFormTable(ref sectionPage, Params.TableParams, 245, 18, 12, inn, false);
          AddText(sectionPage, 209, 53, "КПП", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 245, 48, 9, kpp, false);
          AddText(sectionPage, 420, 53, "Стр.", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);
          AddText(sectionPage, 438, 95, "Приложение 1 к разделу 8 декларации (продолжение)", Params.NormalTextStyle10);
          AddText(sectionPage, 129, 141, "Показатели", Params.ItalicTextStyle);
          AddText(sectionPage, 159, 164, "1", Params.ItalicTextStyle);
          AddText(sectionPage, 302, 141, "Код строки", Params.ItalicTextStyle);
          AddText(sectionPage, 328, 164, "2", Params.ItalicTextStyle);
          AddText(sectionPage, 509, 141, "Значения показателей", Params.ItalicTextStyle);
          AddText(sectionPage, 564, 164, "3", Params.ItalicTextStyle);
          AddText(sectionPage, 19, 238, new[] { "ИНН / КПП продавца" }, Params.NormalTextStyle);
          AddText(sectionPage, 322, 237, "130", Params.NormalTextStyle);
          AddText(sectionPage, 137, 237, "1", Params.LessTextStyle6);
          var INNprod = string.Empty;
          var KPPprod = string.Empty;
          // A seller entry is either an individual entrepreneur (СведИП) with an INN only, or an
          // organisation (СведЮЛ) with an INN and a KPP. Blank INN or KPP cells get the flag.
          if (page != null && page.СвПрод != null && page.СвПрод.Count() > i)
          {
            var item = page.СвПрод[i].Item as СвУчСдТипСведИП;
            if (item != null)
              INNprod = item.ИННФЛ;
            else
            {
              var item2 = page.СвПрод[i].Item as СвУчСдТипСведЮЛ;
              if (item2 != null)
              {
                INNprod = item2.ИННЮЛ;
                KPPprod = item2.КПП;
              }
            }
          }
          AddFormTable(ref sectionPage, Params.TableParams, 358, 231, 12, INNprod, string.IsNullOrEmpty(INNprod));
          AddText(sectionPage, 591, 232, "/", Params.BigTextStyle16);
          AddFormTable(ref sectionPage, Params.TableParams, 604, 231, 9, KPPprod, string.IsNullOrEmpty(KPPprod));
          AddText(sectionPage, 19, 312, new[] { "ИНН / КПП посредника (комиссионера, агента,", "экспедитора, застройщика)" }, Params.NormalTextStyle);
          AddText(sectionPage, 322, 316, "140", Params.NormalTextStyle);
          var INNpos = string.Empty;
          var KPPpos = string.Empty;
          // The intermediary belongs to the whole sheet and is filled only on the first seller
          // page; later pages leave it empty, so it gets the flag.
          if (page != null && page.СвПос != null && i == 0)
          {
            var item = page.СвПос.Item as СвУчСдТипСведИП;
            if (item != null)
              INNpos = item.ИННФЛ;
            else
            {
              var item2 = page.СвПос.Item as СвУчСдТипСведЮЛ;
              if (item2 != null)
              {
                INNpos = item2.ИННЮЛ;
                KPPpos = item2.КПП;
              }
            }
          }
          AddFormTable(ref sectionPage, Params.TableParams, 358, 310, 12, INNpos, string.IsNullOrEmpty(INNpos));
          AddText(sectionPage, 591, 311, "/", Params.BigTextStyle16);
          AddFormTable(ref sectionPage, Params.TableParams, 604, 310, 9, KPPpos, string.IsNullOrEmpty(KPPpos));
          AddText(sectionPage, 19, 400, new[] { "Номер таможенной декларации" }, Params.NormalTextStyle);
          AddText(sectionPage, 322, 400, "150", Params.NormalTextStyle);
          var TD = Helper.GetPropValue<string>(page, "НомТД") ?? string.Empty;
          // The customs declaration number is split at 44 characters, like the invoice number on
          // the first page: 44 go beside code 150 and the rest go to the wide table below.
          AddFormTable(ref sectionPage, Params.TableParams, 358, 394, 22, TD.Length > 44 ? TD.Substring(0, 44) : TD, i > 0, 1, 8);
          var TD2 = TD.Length > 44 ? TD.Substring(44) : string.Empty;
          AddFormTable(ref sectionPage, Params.TableParams, 16, 428, 40, TD2, i > 0, 6, 8);
          AddText(sectionPage, 19, 634, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
          AddText(sectionPage, 322, 634, "160", Params.NormalTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 358, 627, 3, Helper.GetPropValue<string>(page, "ОКВ"), i > 0);
          AddText(sectionPage, 19, 709, new[] { "Стоимость покупок по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре",
            "(включая налог), в валюте счета-фактуры" }, Params.NormalTextStyle);
          AddText(sectionPage, 322, 712, "170", Params.NormalTextStyle);
          var СтоимПокупВ = page != null
            ? Helper.GetPropValue<string>(page, "СтоимПокупВ") ?? string.Empty
            : string.Empty;
          var array = (СтоимПокупВ ?? string.Empty).Split('.');
          AddFormTable(ref sectionPage, Params.TableParams, 358, 707, 17, array.Any() ? array[0] : string.Empty, i > 0);
          AddText(sectionPage, 687, 711, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 698, 707, 2, array.Count() > 1 ? array[1] : string.Empty, i > 0);
          AddText(sectionPage, 19, 806, new[] { "Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре,",
            "принимаемая к вычету, в рублях и копейках"}, Params.NormalTextStyle);
          AddText(sectionPage, 322, 810, "180", Params.NormalTextStyle);
          var СумНДС = page != null
            ? Helper.GetPropValue<string>(page, "СумНДС") ?? string.Empty
            : string.Empty;
          var array2 = (СумНДС ?? string.Empty).Split('.');
          AddFormTable(ref sectionPage, Params.TableParams, 358, 804, 17, array2.Any() ? array2[0] : string.Empty, i > 0);
          AddText(sectionPage, 687, 808, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 698, 804, 2, array2.Count() > 1 ? array2[1] : string.Empty, i > 0);
          AddText(sectionPage, 19, 903, new[] { "Сумма налога всего по Приложению 1 к разделу 8", "в рублях и копейках" }, Params.NormalTextStyle);
          AddText(sectionPage, 132, 917, "2", Params.LessTextStyle6);
          AddText(sectionPage, 322, 907, "190", Params.NormalTextStyle);
          var array3 = (сумНдситП1Р8 ?? string.Empty).Split('.');
          // The appendix total is filled only when this is the last seller page (i == pages - 1)
          // of the last sheet. Example: with two sheets, the second having three sellers, only its
          // page i = 2 gets the value and every other page gets the flag.
          AddFormTable(ref sectionPage, Params.TableParams, 358, 901, 17, array3.Any() ? array3[0] : string.Empty, !(i == pages - 1 && lastPage));
          AddText(sectionPage, 687, 905, ".", Params.TitleTextStyle);
          AddFormTable(ref sectionPage, Params.TableParams, 698, 901, 2, array3.Count() > 1 ? array3[1] : string.Empty, !(i == pages - 1 && lastPage));
          AddText(sectionPage, 58, 970, "1", Params.LessTextStyle6);
          AddText(sectionPage, 65, 972, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);
          AddText(sectionPage, 58, 984, "2", Params.LessTextStyle6);
          AddText(sectionPage, 65, 986, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
          // Each seller page is passed to Progress as soon as it is complete, the same as in
          // ProcSection.
          PdfSection = Progress(PdfSection, 0);
        }
        return true;
      }
      catch (Exception e)
      {
        throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8.1 страницы 2: ", e));
      }
    }
  }
}
