/*
 * Turns section 12 of the return into one PDF page per invoice element, reading the shared input
 * stream twice. CountPages makes a first forward pass that only counts ВыстСчФ_173.5 elements and
 * then rewinds the stream. MakePdf makes a second pass: it reads the section's Документ attributes
 * once, then deserializes each invoice element on its own and hands it to ProcSection, which draws
 * and fills one page. When no invoice is present, both passes still account for exactly one page,
 * rendered blank. Both passes return false early when the terminate flag is already set.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using XmlToPdf.Helpers;
using NDS_1_505;
using NDS_8_505;
using NDS_9_505;
using NDS_12_505;

namespace XmlToPdf.Section {
  public class Section12_505 : SectionBase {
    public Section12_505(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress,
      ISection section = null) : base(inputStream, globalParams, progress, section) {
    }

    /// <summary>
    /// Adds to the running Params.TotalPages total rather than resetting it: three invoice elements
    /// add 3, and none adds 1 for the blank page MakePdf still draws.
    /// </summary>
    public override bool CountPages(Файл nds, ref bool terminate) {
      try {
        var b = false;
        using (var xReader = XmlReader.Create(inputStream)) {
          while (xReader.ReadToFollowing("ВыстСчФ_173.5")) {
            b = true;
            Params.TotalPages++;
          }
        }
        if (!b) {
          Params.TotalPages++;
        }
        // The reader has consumed the stream, so it must be rewound or MakePdf would find nothing;
        // a reader made with default settings leaves the stream open, so the seek is still
        // possible.
        inputStream.Seek(0, SeekOrigin.Begin);
        return true;
      }
      catch (Exception ex) {
        // Every failure is rethrown with a message that names section 12.
        throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 12: ", ex));
      }
    }

    public override bool MakePdf(Файл nds, ref bool terminate) {
      try {
        if (terminate) {
          return false;
        }
        using (var xReader = XmlReader.Create(inputStream)) {
          // Overriding the root lets the serializer treat each ВыстСчФ_173.5 element as a whole
          // ФайлДокументВыстСчФ_1735 document, so invoices are read one at a time instead of
          // loading the entire file.
          var xmlRoot = new XmlRootAttribute {ElementName = "ВыстСчФ_173.5", IsNullable = true};
          var xmlSerializer = Helper.GetSerializer(typeof (ФайлДокументВыстСчФ_1735), xmlRoot);

          // The reader only moves forward, so the Документ attributes must be read here, before
          // the loop passes that element.
          xReader.ReadToFollowing("Документ");
          var признСвед12 = xReader.GetAttribute("ПризнСвед12");
          var номКорр = xReader.GetAttribute("НомКорр");

          // Only the first page gets the field 001 value; the footnote printed on each page says
          // later pages get a dash instead.
          var firstPage = true;
          var b = false;
          while (xReader.ReadToFollowing("ВыстСчФ_173.5")) {
            b = true;
            if (terminate) {
              return false;
            }

            // ReadSubtree limits the deserializer to this one element, and the following
            // ReadToFollowing call then resumes after it.
            var page = (ФайлДокументВыстСчФ_1735) xmlSerializer.Deserialize(xReader.ReadSubtree());
            ProcSection(nds, page, признСвед12, номКорр, firstPage);
            firstPage = false;
          }
          // Draws a single blank page with a null invoice, matching the one page CountPages added
          // for this case.
          if (!b) {
            ProcSection(nds, null, признСвед12, номКорр, true);
          }
        }
        return true;
      }
      catch (InvalidOperationException ex) {
        // XmlSerializer reports XML that does not fit the target type as
        // InvalidOperationException, so both this and malformed XML map to NdsException code 7.
        throw new NdsException(7, ex.Message);
      }
      catch (XmlException ex) {
        throw new NdsException(7, ex.Message);
      }
      catch (Exception ex) {
        throw new Exception(Helper.ProcException("Ошибка при обработке раздела 12: ", ex));
      }
    }

/// <summary>
/// Draws one complete form page at fixed coordinates; page is null for the blank page, and the
/// argument passed as признСвед11 is the section's ПризнСвед12 attribute.
/// </summary>
private bool ProcSection(Файл nds, ФайлДокументВыстСчФ_1735 page, string признСвед11, string номКорр,
      bool firstPage) {
      try {
        var pdfPage = PdfSection.AddPage();
        pdfPage.Height = Params.PageHeight;
        pdfPage.Width = Params.PageWidth;
        pdfPage.AddCanvas(0, 0).Pen = Params.LinePen;

        AddImage(pdfPage, Params.Images["s12p0_505"], 60, 18, 88f);
        AddText(pdfPage, 209, 23, "ИНН", Params.NormalTextStyle);

        // The taxpayer's IDs come from the whole-file object: an individual yields only an INN, so
        // the KPP stays empty, and an unknown or missing taxpayer leaves both cells blank.
        string инн_505 = string.Empty, кпп_505 = string.Empty;
        if (nds != null && nds.Документ != null && nds.Документ.СвНП != null) {
          var fl = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
          if (fl != null) {
            инн_505 = fl.ИННФЛ;
          } else {
            var ul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
            if (ul != null) {
              инн_505 = ul.ИННЮЛ;
              кпп_505 = ul.КПП;
            }
          }
        }
        AddFormTable(ref pdfPage, Params.TableParams, 245, 18, 12, инн_505);
        AddText(pdfPage, 209, 53, "КПП", Params.NormalTextStyle);
        AddFormTable(ref pdfPage, Params.TableParams, 245, 48, 9, кпп_505);
        AddText(pdfPage, 420, 53, "Стр.", Params.NormalTextStyle);
        // Params.PageNumber is written into three cells; nothing in this method changes it.
        AddFormTable(ref pdfPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));
        AddText(pdfPage, 671, 101, "Индекс 0000120", Params.BoldTextStyle);

        AddText(pdfPage, 0, 118, 
            new [] { "Раздел 12. Сведения из счетов-фактур, выставленных лицами, " +
                "указанными в пункте 5 статьи 173 Налогового", "кодекса Российской Федерации" }, 
            Params.LessTitleTextStyle, TextAlignment.Center);

        AddText(pdfPage, 504, 133, "1", Params.BoldTextStyle6);
        AddText(pdfPage, 129, 155, "Показатели", Params.ItalicTextStyle);
        AddText(pdfPage, 159, 172, "1", Params.ItalicTextStyle);
        AddText(pdfPage, 302, 155, "Код строки", Params.ItalicTextStyle);
        AddText(pdfPage, 328, 172, "2", Params.ItalicTextStyle);
        AddText(pdfPage, 509, 155, "Значения показателей", Params.ItalicTextStyle);
        AddText(pdfPage, 564, 172, "3", Params.ItalicTextStyle);

        AddText(pdfPage, 19, 196, new [] { "Признак актуальности ранее представленных", "сведений" }, Params.NormalTextStyle);
        AddText(pdfPage, 321, 203, "001", Params.NormalTextStyle);
        AddText(pdfPage, 73, 209, "2", Params.LessTextStyle6);
        AddFormTable(ref pdfPage, Params.TableParams, 358, 194, 1, признСвед11, !firstPage);

        AddText(pdfPage, 19, 282, new [] { "Номер счета-фактуры"}, Params.NormalTextStyle);
        AddText(pdfPage, 321, 282, "020", Params.NormalTextStyle);

        var номСчФ = Helper.GetPropValue<string>(page, "НомСчФ") ?? string.Empty;
        AddFormTable(ref pdfPage, Params.TableParams, 358, 275, 22, номСчФ.Length > 44 ? номСчФ.Substring(0, 44) : номСчФ, fSize: 8);
        var продолжениеНомера = номСчФ.Length > 44 ? номСчФ.Substring(44) : string.Empty;           
        AddFormTable(ref pdfPage, Params.TableParams, 16, 309, 40, продолжениеНомера, height: 6, fSize: 8);

        // The date is split on dots into day, month and year, and any missing part leaves its
        // cells empty. GetPropValue is called once for the null check and again for the split.
        string[] датаСчФ = Helper.GetPropValue<string>(page, "ДатаСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаСчФ").Split('.');
        AddText(pdfPage, 19, 546, "Дата счета-фактуры", Params.NormalTextStyle);
        AddText(pdfPage, 321, 546, "030", Params.NormalTextStyle);
        AddFormTable(ref pdfPage, Params.TableParams, 358, 540, 2, датаСчФ.Any() ? датаСчФ[0] : string.Empty);
        AddText(pdfPage, 404, 544, ".", Params.TitleTextStyle);
        AddFormTable(ref pdfPage, Params.TableParams, 415, 540, 2, датаСчФ.Count() > 1 ? датаСчФ[1] : string.Empty);
        AddText(pdfPage, 461, 544, ".", Params.TitleTextStyle);
        AddFormTable(ref pdfPage, Params.TableParams, 472, 540, 4, датаСчФ.Count() > 2 ? датаСчФ[2] : string.Empty);

        AddText(pdfPage, 19, 607, new [] {"ИНН / КПП покупателя"}, Params.NormalTextStyle);
        AddText(pdfPage, 321, 606, "040", Params.NormalTextStyle);

        // A buyer that is an individual entrepreneur yields only an INN, and a legal entity yields
        // both an INN and a KPP. An absent buyer or a null page leaves both values empty.
        string инн_5_12 = string.Empty, кпп_5_12 = string.Empty;
        if (page != null && page.СвПокуп != null) {
          var fl = page.СвПокуп.Item as NDS_12_505.СвУчСдТипСведИП;
          if (fl != null) {
            инн_5_12 = fl.ИННФЛ;
          } else {
            var ul = page.СвПокуп.Item as NDS_12_505.СвУчСдТипСведЮЛ;
            if (ul != null) {
              инн_5_12 = ul.ИННЮЛ;
              кпп_5_12 = ul.КПП;
            }
          }
        }
        // The last argument is true when the value is empty, for both the INN and the KPP tables.
        AddFormTable(ref pdfPage, Params.TableParams, 358, 600, 12, инн_5_12, string.IsNullOrEmpty(инн_5_12));
        AddText(pdfPage, 591, 601, "/", Params.BigTextStyle16);
        AddFormTable(ref pdfPage, Params.TableParams, 604, 600, 9, кпп_5_12, string.IsNullOrEmpty(кпп_5_12));

        AddText(pdfPage, 19, 667, new [] {"Код валюты по ОКВ"}, Params.NormalTextStyle);
        AddText(pdfPage, 322, 667, "050", Params.NormalTextStyle);
        AddFormTable(ref pdfPage, Params.TableParams, 358, 661, 3, Helper.GetPropValue<string>(page, "ОКВ"));

        AddText(pdfPage, 19, 723, new [] {"Стоимость товаров (работ, услуг),", "имущественных прав без налога - всего" }, Params.NormalTextStyle);
        AddText(pdfPage, 322, 727, "060", Params.NormalTextStyle);

        // Amounts are split at the decimal point: the integer part fills 17 cells and the fraction
        // fills 2, so "1500.50" gives "1500" and "50", while "1500" leaves the fraction cells
        // empty.
        var стоимТовБНалВс = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимТовБНалВс");
        // The ?. and ?? guard against a missing property, so a null value becomes an empty array
        // and every cell stays blank.
        var val60 = стоимТовБНалВс?.Split('.') ?? new string[0];
        AddFormTable(ref pdfPage, Params.TableParams, 358, 721, 17, val60.Any() ? val60[0] : string.Empty);
        AddText(pdfPage, 687, 725, ".", Params.TitleTextStyle);
        AddFormTable(ref pdfPage, Params.TableParams, 698, 721, 2, val60.Count() > 1 ? val60[1] : string.Empty);

        AddText(pdfPage, 19, 792, new[] { "Сумма налога, предъявляемая покупателю" }, Params.NormalTextStyle);
        AddText(pdfPage, 322, 792, "070", Params.NormalTextStyle);

        var суммаНалогаПредъявляемаяПокупателю = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СумНалПокуп");
        var val70 = суммаНалогаПредъявляемаяПокупателю?.Split('.') ?? new string[0];
        AddFormTable(ref pdfPage, Params.TableParams, 358, 786, 17, val70.Any() ? val70[0] : string.Empty);
        AddText(pdfPage, 687, 790, ".", Params.TitleTextStyle);
        AddFormTable(ref pdfPage, Params.TableParams, 698, 786, 2, val70.Count() > 1 ? val70[1] : string.Empty);

        AddText(pdfPage, 19, 848, new[] { "Стоимость товаров (работ, услуг),", "имущественных прав с налогом - всего" }, Params.NormalTextStyle);
        AddText(pdfPage, 322, 852, "080", Params.NormalTextStyle);
        var стоимТовСНалВсНо080 = page == null ? string.Empty : Helper.GetPropValue<string>(page, "СтоимТовСНалВс");
        var val080 = стоимТовСНалВсНо080?.Split('.') ?? new string[0];
        AddFormTable(ref pdfPage, Params.TableParams, 358, 847, 17, val080.Any() ? val080[0] : string.Empty);
        AddText(pdfPage, 687, 851, ".", Params.TitleTextStyle);
        AddFormTable(ref pdfPage, Params.TableParams, 698, 847, 2, val080.Count() > 1 ? val080[1] : string.Empty);

        AddText(pdfPage, 58, 978, "1", Params.LessTextStyle6);
        AddText(pdfPage, 65, 980, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
        AddText(pdfPage, 58, 992, "2", Params.LessTextStyle6);
        AddText(pdfPage, 65, 994, "Указывается на первой странице, на остальных - ставится прочерк.",
         Params.LessTextStyle8);

        // Calls the progress callback after each finished page; the section it returns replaces
        // PdfSection, so any later page is added to whatever section the callback gives back.
        PdfSection = Progress(PdfSection, 0);
        return true;
      }
      catch (Exception ex) {
        // A failure while drawing is rethrown with the section message. The catch in MakePdf that
        // ends in Exception then wraps it again.
        throw new Exception(Helper.ProcException("Ошибка при обработке раздела 12: ", ex));
      }
    }
  }
}
