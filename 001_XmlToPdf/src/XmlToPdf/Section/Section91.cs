/*
 * Draws the PDF pages of appendix 1 to section 9 of the declaration, which holds data from
 * additional sales-book sheets, onto a report section supplied by the caller. ProcSection draws
 * the opening sheet with the sales-book totals. ProcSection2 draws one sheet per buyer,
 * ProcSection3 one sheet per payment document, and ProcSection4 a single sheet with the appendix
 * grand totals. Each method draws the same header (background image, taxpayer INN/KPP,
 * Params.PageNumber). It then hands PdfSection to the Progress callback after every page and keeps
 * the section that callback returns. The methods share only the inherited Params and PdfSection,
 * and each one first replaces PdfSection with its own section argument. Money amounts are split at
 * '.' into a 17-cell ruble part and a 2-cell kopeck part; dates are split into day, month and year
 * cells.
 */
using System;
using System.Linq;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Section;
using Infragistics.Documents.Reports.Report.Table;
using NDS_1;
using NDS_91;
using XmlToPdf.Helpers;
using System.Globalization;

namespace XmlToPdf.Section
{
	/// <summary>
	/// Declares no fields of its own. Layout settings, styles, images and the page counters all
	/// live in the inherited Params, and form data arrives only through the method arguments.
	/// </summary>
	public class Section91 : SectionBase
	{
		/// <summary>
		/// Both arguments go unchanged to SectionBase. The progress callback is invoked after each
		/// page is drawn, and its result becomes the section that further drawing uses.
		/// </summary>
		public Section91(GlobalParams globalParams, Func<ISection, ISection> progress)
			: base(globalParams, progress) { }

		/// <summary>
		/// Adds one page to Params.TotalPages when this appendix would be drawn. It uses the same
		/// test as the Proc methods: blank pages are requested, or IsBlankSection reports that the
		/// section is not blank.
		/// </summary>
		public void CountPages(Файл nds)
		{
			if (Params.BlankPages || !IsBlankSection())
				Params.TotalPages += 1;
		}

		/// <summary>
		/// Draws the opening sheet: the relevance flag in row 001 and the sales-book totals by rate
		/// in rows 020 to 070, all taken from the string arguments. firstPage is negated and passed
		/// as the trailing flag of every value table, so that flag is set on every call except the
		/// first. This matches the printed footnote that these values are given on the first page
		/// only. The method returns true after adding exactly one page.
		/// </summary>
		public bool ProcSection(Файл nds, ISection section, ФайлДокументКнигаПродДЛКнПродДЛСтр page, 
			string признСвед91, string номКорр, 
			string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18, string стПродОсвП1Р9Вс, 
			string сумНдсвсП1Р910, string стПродВсП1Р90, string сумНдсвсП1Р918, string итСтПродКПр10, 
			string итСтПродОсвКПр, string итСтПродКПр18, string стПродВсП1Р910, string стПродВсП1Р918,
			bool firstPage)
		{
			try
			{
				// This check runs before PdfSection is assigned, so a skipped call returns false
				// and leaves PdfSection and the section argument untouched.
				if (!Params.BlankPages && IsBlankSection()) return false;

				PdfSection = section;
				// Page height and width come from Params, so every sheet of every section gets the
				// same page size.
				var pdfPage = PdfSection.AddPage();
				pdfPage.Height = Params.PageHeight;
				pdfPage.Width = Params.PageWidth;

				var canvas = pdfPage.AddCanvas();
				canvas.Pen = Params.LinePen;

				// Background image for this sheet. The four Proc methods use indices 17, 18, 19
				// and 20, so Params.Images must hold at least 21 entries.
				AddImage(pdfPage, Params.Images[17], 60, 18, 88);
				AddText(pdfPage, 209, 23, "ИНН", Params.NormalTextStyle);

				// Taxpayer identification. An individual (НПФЛ) supplies only an INN, and KPP
				// stays empty. A legal entity (НПЮЛ) supplies both. If СвНП is null or holds
				// neither type, empty strings are passed for both.
				var inn = string.Empty;
				var kpp = string.Empty;
				if (nds.Документ.СвНП != null)
				{
					var инННказ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
					if (инННказ != null) inn = инННказ.ИННФЛ;
					else
					{
						var инННказЮЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
						if (инННказЮЛ != null)
						{
							inn = инННказЮЛ.ИННЮЛ;
							kpp = инННказЮЛ.КПП;
						}
					}
				}
				// Header cell counts: 12 for the INN, 9 for the KPP and 3 for the page number.
				AddFormTable(ref pdfPage, Params.TableParams, 245, 18, 12, inn);
				AddText(pdfPage, 209, 53, "КПП", Params.NormalTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 245, 48, 9, kpp);

				AddText(pdfPage, 420, 53, "Стр.", Params.NormalTextStyle);
				// Params.PageNumber is only read here. InvariantCulture keeps its text free of
				// culture-specific formatting.
				AddFormTable(ref pdfPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

				AddText(pdfPage, 671, 101, "Индекс 0000091", Params.BoldTextStyle);

				AddText(pdfPage, 534, 122, "Приложение 1 к разделу 9 декларации", Params.NormalTextStyle10);
				AddText(pdfPage, 0, 153, new[] { "Сведения из дополнительных листов книги продаж" },
						Params.LessTitleTextStyle, TextAlignment.Center);
				AddText(pdfPage, 579, 152, "1", Params.BoldTextStyle6);

				AddText(pdfPage, 129, 182, "Показатели", Params.ItalicTextStyle);
				AddText(pdfPage, 159, 202, "1", Params.ItalicTextStyle);
				AddText(pdfPage, 302, 182, "Код строки", Params.ItalicTextStyle);
				AddText(pdfPage, 328, 202, "2", Params.ItalicTextStyle);
				AddText(pdfPage, 509, 182, "Значения показателей", Params.ItalicTextStyle);
				AddText(pdfPage, 564, 202, "3", Params.ItalicTextStyle);

				AddText(pdfPage, 19, 244, new[] {
							"Признак актуальности ранее представленных",
							"сведений"
						}, Params.NormalTextStyle);
				AddText(pdfPage, 321, 248, "001", Params.NormalTextStyle);
				AddText(pdfPage, 73, 258, "2", Params.LessTextStyle6);
				// Row 001 is a single cell and carries the not-first-page flag like the amounts
				// below it.
				AddFormTable(ref pdfPage, Params.TableParams, 358, 242, 1, признСвед91, !firstPage);

				AddText(pdfPage, 19, 303, new[] { "Итоговая стоимость продаж по книге продаж (без", "налога) в рублях и копейках , по ставке:" }, Params.NormalTextStyle);
				AddText(pdfPage, 176, 316, "2", Params.LessTextStyle6);

				AddText(pdfPage, 26, 366, "18%", Params.NormalTextStyle);
				AddText(pdfPage, 26, 419, "10%", Params.NormalTextStyle);
				AddText(pdfPage, 26, 472, "0%", Params.NormalTextStyle);
				AddText(pdfPage, 322, 366, "020", Params.NormalTextStyle);
				AddText(pdfPage, 322, 419, "030", Params.NormalTextStyle);
				AddText(pdfPage, 322, 472, "040", Params.NormalTextStyle);

				// Each amount is split on '.'. For example, "12345.67" gives "12345" for the 17
				// ruble cells and "67" for the 2 kopeck cells, while "12345" leaves the kopeck
				// cells empty. A null argument becomes "", which splits into one empty element, so
				// both parts are empty. Rows 020, 030 and 040 take the 18%, 10% and 0% sales
				// totals; rows 050 and 060 take the 18% and 10% tax totals.
				var s = (итСтПродКПр18 ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 360, 17, s.Any() ? s[0] : string.Empty, !firstPage);
				AddText(pdfPage, 687, 364, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 360, 2, s.Count() > 1 ? s[1] : string.Empty, !firstPage);
				s = (итСтПродКПр10 ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 413, 17, s.Any() ? s[0] : string.Empty, !firstPage);
				AddText(pdfPage, 687, 417, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 413, 2, s.Count() > 1 ? s[1] : string.Empty, !firstPage);
				s = (итСтПродКПр0 ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 466, 17, s.Any() ? s[0] : string.Empty, !firstPage);
				AddText(pdfPage, 687, 470, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 466, 2, s.Count() > 1 ? s[1] : string.Empty, !firstPage);

				AddText(pdfPage, 19, 528, new[] { "Итоговая сумма налога по книге продаж в рублях", "и копейках , по ставке:" }, Params.NormalTextStyle);
				AddText(pdfPage, 80, 541, "2", Params.LessTextStyle6);

				AddText(pdfPage, 26, 591, "18%", Params.NormalTextStyle);
				AddText(pdfPage, 26, 644, "10%", Params.NormalTextStyle);
				AddText(pdfPage, 322, 590, "050", Params.NormalTextStyle);
				AddText(pdfPage, 322, 643, "060", Params.NormalTextStyle);

				s = (сумНдситКПр18 ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 585, 17, s.Any() ? s[0] : string.Empty, !firstPage);
				AddText(pdfPage, 687, 589, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 585, 2, s.Count() > 1 ? s[1] : string.Empty, !firstPage);
				s = (сумНдситКПр10 ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 638, 17, s.Any() ? s[0] : string.Empty, !firstPage);
				AddText(pdfPage, 687, 642, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 638, 2, s.Count() > 1 ? s[1] : string.Empty, !firstPage);

				AddText(pdfPage, 19, 700, new[] { "Итоговая стоимость продаж, освобождаемых от", "налога, по книге продаж в рублях и копейках" }, Params.NormalTextStyle);
				AddText(pdfPage, 271, 713, "2", Params.LessTextStyle6);

				AddText(pdfPage, 322, 704, "070", Params.NormalTextStyle);

				// Row 070 takes the exempt-sales total and uses the same ruble/kopeck split.
				s = (итСтПродОсвКПр ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 698, 17, s.Any() ? s[0] : string.Empty, !firstPage);
				AddText(pdfPage, 687, 702, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 698, 2, s.Count() > 1 ? s[1] : string.Empty, !firstPage);

				AddText(pdfPage, 58, 1070, "1", Params.LessTextStyle6);
				AddText(pdfPage, 65, 1072, "Заполняется необходимое количество листов данного приложения.", Params.LessTextStyle8);
				AddText(pdfPage, 58, 1084, "2", Params.LessTextStyle6);
				AddText(pdfPage, 65, 1086, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

				// Progress receives the finished section, and its return value replaces
				// PdfSection. Any later drawing through PdfSection goes to whatever section the
				// callback returned.
				PdfSection = Progress(PdfSection);

				return true;
			}
			catch (Exception ex)
			{
				// Any failure is rethrown as a plain Exception. Its message is built by
				// Helper.ProcException from a prefix naming section 9.1, sheet 1, together with
				// the caught exception; ex itself is not passed to the new exception's
				// constructor.
				throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 1: ", ex));
			}
		}

		/// <summary>
		/// Draws the buyer sheets, rows 080 to 180. Invoice data come from page and are identical
		/// on every page of one call: order number, operation codes, and the invoice, correction
		/// and corrective-invoice numbers and dates. Only the buyer INN/KPP in row 180 changes with
		/// the loop index. Returns false when skipped and true otherwise.
		/// </summary>
		public bool ProcSection2(Файл nds, ISection section, ФайлДокументКнигаПродДЛКнПродДЛСтр page,
			string признСвед91, string номКорр, 
			string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18, string стПродОсвП1Р9Вс,
			string сумНдсвсП1Р910, string стПродВсП1Р90, string сумНдсвсП1Р918, string итСтПродКПр10, 
			string итСтПродОсвКПр, string итСтПродКПр18, string стПродВсП1Р910, string стПродВсП1Р918)
		{
			try
			{
				if (!Params.BlankPages && IsBlankSection()) return false;

				PdfSection = section;

				// Page count: one page per element of page.СвПокуп, or one page when page or that
				// array is null. For example, three buyers give pages for i = 0, 1 and 2. An empty
				// array gives count 0, so no page is added, yet true is still returned.
				var count = 1;
				if (page != null && page.СвПокуп != null) count = page.СвПокуп.Count();

				for (var i = 0; i < count; i++)
				{
					var pdfPage = PdfSection.AddPage();
					pdfPage.Height = Params.PageHeight;
					pdfPage.Width = Params.PageWidth;

					var canvas = pdfPage.AddCanvas();
					canvas.Pen = Params.LinePen;

					// Index 18 selects this sheet's background image.
					AddImage(pdfPage, Params.Images[18], 60, 18, 88);
					AddText(pdfPage, 209, 23, "ИНН", Params.NormalTextStyle);

					var inn = string.Empty;
					var kpp = string.Empty;
					if (nds.Документ.СвНП != null)
					{
						var инННказ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
						if (инННказ != null) inn = инННказ.ИННФЛ;
						else
						{
							var инННказЮЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
							if (инННказЮЛ != null)
							{
								inn = инННказЮЛ.ИННЮЛ;
								kpp = инННказЮЛ.КПП;
							}
						}
					}
					AddFormTable(ref pdfPage, Params.TableParams, 245, 18, 12, inn);
					AddText(pdfPage, 209, 53, "КПП", Params.NormalTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 245, 48, 9, kpp);
					AddText(pdfPage, 420, 53, "Стр.", Params.NormalTextStyle);
					// This method never changes Params.PageNumber, so each loop page prints
					// whatever value the field holds when that page is drawn.
					AddFormTable(ref pdfPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

					AddText(pdfPage, 425, 111, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);
					AddText(pdfPage, 764, 110, "1", Params.LessTextStyle6);

					AddText(pdfPage, 129, 141, "Показатели", Params.ItalicTextStyle);
					AddText(pdfPage, 159, 160, "1", Params.ItalicTextStyle);
					AddText(pdfPage, 302, 141, "Код строки", Params.ItalicTextStyle);
					AddText(pdfPage, 328, 160, "2", Params.ItalicTextStyle);
					AddText(pdfPage, 509, 141, "Значения показателей", Params.ItalicTextStyle);
					AddText(pdfPage, 564, 160, "3", Params.ItalicTextStyle);

					AddText(pdfPage, 19, 188, new[] {
							"Порядковый номер"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 321, 188, "080", Params.NormalTextStyle);
					// Row 080 gets no flag argument. Rows 090 to 170 below pass i > 0, so those
					// rows are flagged on every page after the first.
					AddFormTable(ref pdfPage, Params.TableParams, 358, 182, 12, Helper.GetPropValue<string>(page, "НомерПор"));

					AddText(pdfPage, 19, 241, new[] {
							"Код вида операции"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 321, 241, "090", Params.NormalTextStyle);
					// Each operation code is converted to its XML enum attribute text, and every
					// value is followed by one space. Two codes therefore produce the first value,
					// a space, the second value and a trailing space, all drawn into 20 cells.
					// With no page or no codes, the text stays empty.
					var s = string.Empty;
					if (page != null && page.КодВидОпер != null)
						for (var j = 0; j < page.КодВидОпер.Length; j++)
							s += Helper.GetXmlEnumAttributeValueFromEnum(page.КодВидОпер[j]) + " ";
					AddFormTable(ref pdfPage, Params.TableParams, 358, 235, 20, s, i > 0);

					AddText(pdfPage, 19, 294, new[] {
							"Номер счета-фактуры продавца"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 321, 294, "100", Params.NormalTextStyle);
					// The seller invoice number in row 100 is split at 44 characters. The first 44
					// go to the 22-cell table beside the code, and the rest go to the 40-cell
					// table below at x 16. A 50-character number is split 44 + 6, and a number of
					// 44 characters or fewer leaves the lower table empty. A null value is treated
					// as "".
					s = Helper.GetPropValue<string>(page, "НомСчФПрод") ?? string.Empty;
					AddFormTable(ref pdfPage, Params.TableParams, 358, 288, 22, s.Length > 44 ? s.Substring(0, 44) : s, i > 0, 1, 8);
					var s1 = s.Length > 44 ? s.Substring(44) : string.Empty;
					AddFormTable(ref pdfPage, Params.TableParams, 16, 322, 40, s1, i > 0, 6, 8);

					// Dates are split on '.' into day (2 cells), month (2 cells) and year (4
					// cells). Text without dots lands whole in the day cells, leaving month and
					// year empty. A null value becomes "", so all three parts are empty. Rows 130,
					// 150 and 170 repeat this pattern.
					var d = (Helper.GetPropValue<string>(page, "ДатаСчФПрод") ?? string.Empty).Split('.');
					AddText(pdfPage, 19, 551, "Дата счета-фактуры продавца", Params.NormalTextStyle);
					AddText(pdfPage, 321, 551, "110", Params.NormalTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 358, 545, 2, d.Any() ? (d[0] ?? string.Empty) : string.Empty, i > 0);
					AddText(pdfPage, 404, 549, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 415, 545, 2, d.Count() > 1 ? (d[1] ?? string.Empty) : string.Empty, i > 0);
					AddText(pdfPage, 461, 549, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 472, 545, 4, d.Count() > 2 ? (d[2] ?? string.Empty) : string.Empty, i > 0);

					AddText(pdfPage, 19, 604, new[] {
							"Номер исправления счета-фактуры продавца"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 321, 604, "120", Params.NormalTextStyle);
					// Row 120 prints the invoice correction number in three cells, read by
					// property name like the other invoice fields.
					AddFormTable(ref pdfPage, Params.TableParams, 358, 598, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), i > 0);

					d = (Helper.GetPropValue<string>(page, "ДатаИспрСчФ") ?? string.Empty).Split('.');
					AddText(pdfPage, 19, 657, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);
					AddText(pdfPage, 321, 657, "130", Params.NormalTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 358, 650, 2, d.Any() ? (d[0] ?? string.Empty) : string.Empty, i > 0);
					AddText(pdfPage, 404, 654, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 415, 650, 2, d.Count() > 1 ? (d[1] ?? string.Empty) : string.Empty, i > 0);
					AddText(pdfPage, 461, 654, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 472, 650, 4, d.Count() > 2 ? (d[2] ?? string.Empty) : string.Empty, i > 0);

					AddText(pdfPage, 19, 705, new[] {
							"Номер корректировочного счета-фактуры",
							"продавца"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 321, 712, "140", Params.NormalTextStyle);
					// Row 140 splits the corrective invoice number at 172 characters instead of
					// 44. The first 172 characters go beside the code, and any remainder goes to
					// the 40-cell table at y 738.
					s = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
					AddFormTable(ref pdfPage, Params.TableParams, 358, 703, 22, s.Length > 172 ? s.Substring(0, 172) : s, i > 0, 1, 6);
					AddFormTable(ref pdfPage, Params.TableParams, 16, 738, 40, s.Length > 172 ? s.Substring(172) : string.Empty, i > 0, 2.5f, 6);

					d = (Helper.GetPropValue<string>(page, "ДатаКСчФПрод") ?? string.Empty).Split('.');
					AddText(pdfPage, 19, 831, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);
					AddText(pdfPage, 321, 831, "150", Params.NormalTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 358, 825, 2, d.Any() ? (d[0] ?? string.Empty) : string.Empty, i > 0);
					AddText(pdfPage, 404, 829, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 415, 825, 2, d.Count() > 1 ? (d[1] ?? string.Empty) : string.Empty, i > 0);
					AddText(pdfPage, 461, 829, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 472, 825, 4, d.Count() > 2 ? (d[2] ?? string.Empty) : string.Empty, i > 0);

					AddText(pdfPage, 19, 880, new[] {
							"Номер исправления корректировочного счета-",
							"фактуры продавца"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 321, 886, "160", Params.NormalTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 358, 878, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), i > 0);

					d = (Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") ?? string.Empty).Split('.');
					AddText(pdfPage, 19, 937, new[] {
							"Дата исправления корректировочного счета-",
							"фактуры продавца"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 321, 944, "170", Params.NormalTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 358, 935, 2, d.Any() ? (d[0] ?? string.Empty) : string.Empty, i > 0);
					AddText(pdfPage, 404, 939, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 415, 935, 2, d.Count() > 1 ? (d[1] ?? string.Empty) : string.Empty, i > 0);
					AddText(pdfPage, 461, 939, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 472, 935, 4, d.Count() > 2 ? (d[2] ?? string.Empty) : string.Empty, i > 0);

					AddText(pdfPage, 19, 999, new[] {
							"ИНН / КПП покупателя"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 321, 999, "180", Params.NormalTextStyle);
					AddText(pdfPage, 147, 998, "2", Params.LessTextStyle6);

					// The buyer for this page is СвПокуп[i]. The Count() > i test also covers the
					// single fallback page drawn when the array is null. An individual
					// entrepreneur (СведИП) supplies only an INN; a legal entity (СведЮЛ) supplies
					// an INN and a KPP.
					inn = string.Empty;
					kpp = string.Empty;
					if (page != null && page.СвПокуп != null && page.СвПокуп.Count() > i)
					{
						var фл = page.СвПокуп[i].Item as СвУчСдТипСведИП;
						if (фл != null) inn = фл.ИННФЛ;
						else
						{
							var юл = page.СвПокуп[i].Item as СвУчСдТипСведЮЛ;
							if (юл != null)
							{
								inn = юл.ИННЮЛ;
								kpp = юл.КПП;
							}
						}
					}
					// In row 180 the flag follows the data rather than the page index. It is set
					// whenever the INN or KPP is null or empty, for example on the KPP of every
					// individual-entrepreneur buyer.
					AddFormTable(ref pdfPage, Params.TableParams, 358, 992, 12, inn, string.IsNullOrEmpty(inn));
					AddText(pdfPage, 591, 993, "/", Params.BigTextStyle16);
					AddFormTable(ref pdfPage, Params.TableParams, 604, 992, 9, kpp, string.IsNullOrEmpty(kpp));

					AddText(pdfPage, 58, 1070, "1", Params.LessTextStyle6);
					AddText(pdfPage, 65, 1072, "Заполняется необходимое количество листов со строками 080 - 300.", Params.LessTextStyle8);
					AddText(pdfPage, 58, 1084, "2", Params.LessTextStyle6);
					AddText(pdfPage, 65, 1086, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);

					// Progress runs once per loop page, so the next iteration adds its page to the
					// section returned by the callback.
					PdfSection = Progress(PdfSection);
				}

				return true;
			}
			catch (Exception ex)
			{
				// Same wrapping as sheet 1, with a prefix naming sheet 2.
				throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 2: ", ex));
			}
		}

		/// <summary>
		/// Draws the payment-document sheets, rows 190 to 300. Row 190 (intermediary INN/KPP) is
		/// filled only on the first page. Rows 200 and 210 come from the i-th payment document and
		/// are flagged when empty. The currency code and the amounts come from page, are the same
		/// on every page, and are flagged on every page after the first.
		/// </summary>
		public bool ProcSection3(Файл nds, ISection section, ФайлДокументКнигаПродДЛКнПродДЛСтр page,
			string признСвед91, string номКорр, 
			string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18, string стПродОсвП1Р9Вс,
			string сумНдсвсП1Р910, string стПродВсП1Р90, string сумНдсвсП1Р918, string итСтПродКПр10, 
			string итСтПродОсвКПр, string итСтПродКПр18, string стПродВсП1Р910, string стПродВсП1Р918)
		{
			try
			{
				if (!Params.BlankPages && IsBlankSection()) return false;

				PdfSection = section;

				var count = 1;
				// One page per element of page.ДокПдтвОпл, or one page when page or the array is
				// null. An empty array draws no page but still returns true.
				if (page != null && page.ДокПдтвОпл != null) count = page.ДокПдтвОпл.Count();

				for (var i = 0; i < count; i++)
				{
					var pdfPage = PdfSection.AddPage();
					pdfPage.Height = Params.PageHeight;
					pdfPage.Width = Params.PageWidth;

					var canvas = pdfPage.AddCanvas();
					canvas.Pen = Params.LinePen;

					// Index 19 selects this sheet's background image.
					AddImage(pdfPage, Params.Images[19], 60, 18, 88);
					AddText(pdfPage, 209, 23, "ИНН", Params.NormalTextStyle);

					var inn = string.Empty;
					var kpp = string.Empty;
					if (nds.Документ.СвНП != null)
					{
						var инННказ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
						if (инННказ != null) inn = инННказ.ИННФЛ;
						else
						{
							var инННказЮЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
							if (инННказЮЛ != null)
							{
								inn = инННказЮЛ.ИННЮЛ;
								kpp = инННказЮЛ.КПП;
							}
						}
					}
					AddFormTable(ref pdfPage, Params.TableParams, 245, 18, 12, inn);
					AddText(pdfPage, 209, 53, "КПП", Params.NormalTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 245, 48, 9, kpp);
					AddText(pdfPage, 420, 53, "Стр.", Params.NormalTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

					AddText(pdfPage, 438, 95, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);

					AddText(pdfPage, 129, 125, "Показатели", Params.ItalicTextStyle);
					AddText(pdfPage, 159, 145, "1", Params.ItalicTextStyle);
					AddText(pdfPage, 302, 125, "Код строки", Params.ItalicTextStyle);
					AddText(pdfPage, 328, 145, "2", Params.ItalicTextStyle);
					AddText(pdfPage, 509, 125, "Значения показателей", Params.ItalicTextStyle);
					AddText(pdfPage, 564, 145, "3", Params.ItalicTextStyle);

					AddText(pdfPage, 19, 173, new[] {
							"ИНН / КПП посредника (комиссионера, агента)"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 322, 172, "190", Params.NormalTextStyle);

					inn = string.Empty;
					kpp = string.Empty;
					// The i == 0 test leaves inn and kpp empty on later pages, so the
					// IsNullOrEmpty flags below are set on those pages.
					if (page != null && page.СвПос != null && i == 0)
					{
						var фл = page.СвПос.Item as СвУчСдТипСведИП;
						if (фл != null) inn = фл.ИННФЛ;
						else
						{
							var юл = page.СвПос.Item as СвУчСдТипСведЮЛ;
							if (юл != null)
							{
								inn = юл.ИННЮЛ;
								kpp = юл.КПП;
							}
						}
					}
					AddFormTable(ref pdfPage, Params.TableParams, 358, 167, 12, inn, string.IsNullOrEmpty(inn));
					AddText(pdfPage, 591, 171, "/", Params.BigTextStyle16);
					AddFormTable(ref pdfPage, Params.TableParams, 604, 167, 9, kpp, string.IsNullOrEmpty(kpp));

					AddText(pdfPage, 19, 227, new[] { "Номер документа, подтверждающего оплату" }, Params.NormalTextStyle);
					AddText(pdfPage, 271, 225, "1", Params.LessTextStyle6);
					AddText(pdfPage, 322, 226, "200", Params.NormalTextStyle);

					// Number and date of the i-th payment document. With no page, no array or too
					// few entries, both stay empty. The number uses the same 172-character split
					// as row 140, and both of its tables are flagged when the number is null or
					// empty.
					var s = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty :
						page.ДокПдтвОпл.Count() > i ? Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "НомДокПдтвОпл") : string.Empty;
					var d = page == null ? string.Empty : page.ДокПдтвОпл == null ? string.Empty :
						page.ДокПдтвОпл.Count() > i ? Helper.GetPropValue<string>(page.ДокПдтвОпл[i], "ДатаДокПдтвОпл") : string.Empty;
					AddFormTable(ref pdfPage, Params.TableParams, 358, 220, 22, s.Length > 172 ? s.Substring(0, 172) : s, string.IsNullOrEmpty(s), 1, 6);
					AddFormTable(ref pdfPage, Params.TableParams, 16, 254, 40, s.Length > 172 ? s.Substring(172) : string.Empty, string.IsNullOrEmpty(s), 2.5f, 6);

					// The date is split into day, month and year as in ProcSection2. All three
					// parts are flagged whenever the date text is empty, whatever the page index.
					var name = d.Split('.');
					AddText(pdfPage, 19, 348, new[] { "Дата документа, подтверждающего оплату" }, Params.NormalTextStyle);
					AddText(pdfPage, 261, 346, "1", Params.LessTextStyle6);
					AddText(pdfPage, 322, 347, "210", Params.NormalTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 358, 341, 2, name.Any() ? name[0] : string.Empty, string.IsNullOrEmpty(d));
					AddText(pdfPage, 404, 345, ".", Params.TitleTextStyle);
					// ReSharper disable PossibleNullReferenceException
					AddFormTable(ref pdfPage, Params.TableParams, 415, 341, 2, name.Count() > 1 ? name[1] : string.Empty, string.IsNullOrEmpty(d));
					AddText(pdfPage, 461, 345, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 472, 341, 4, name.Count() > 2 ? name[2] : string.Empty, string.IsNullOrEmpty(d));

					AddText(pdfPage, 19, 400, new[] { "Код валюты по ОКВ" }, Params.NormalTextStyle);
					AddText(pdfPage, 322, 400, "220", Params.NormalTextStyle);
					// The currency code in row 220 is read from page, so it is identical on every
					// page, and it gets three cells.
					AddFormTable(ref pdfPage, Params.TableParams, 358, 393, 3, Helper.GetPropValue<string>(page, "ОКВ"), i > 0);

					AddText(pdfPage, 19, 448, new[] {
							"Стоимость продаж по счету-фактуре, разница",
							"стоимости по корректировочному счету-фактуре",
							"(включая налог):"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 26, 499, "в валюте счета-фактуры", Params.NormalTextStyle);
					AddText(pdfPage, 26, 552, "в рублях и копейках", Params.NormalTextStyle);
					AddText(pdfPage, 322, 496, "230", Params.NormalTextStyle);
					AddText(pdfPage, 322, 549, "240", Params.NormalTextStyle);

					// Amounts are decimals read from page and formatted with InvariantCulture, so
					// the separator is always the '.' that the following Split relies on. For
					// example, 1500.50m gives "1500" and "50", while 1500m gives "1500" and an
					// empty kopeck part. With no page, the text is empty and both parts are empty.
					s = ((page == null) ? string.Empty : Helper.GetPropValue<decimal>(page, "СтоимПродСФВ")
						.ToString(CultureInfo.InvariantCulture)) ?? string.Empty;
					var s1 = s.Split('.');
					AddFormTable(ref pdfPage, Params.TableParams, 358, 491, 17, s1.Any() ? s1[0] : string.Empty, i > 0);
					AddText(pdfPage, 687, 495, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 698, 491, 2, s1.Count() > 1 ? s1[1] : string.Empty, i > 0);
					s = ((page == null) ? string.Empty : Helper.GetPropValue<decimal>(page, "СтоимПродСФ")
						.ToString(CultureInfo.InvariantCulture)) ?? string.Empty;
					s1 = s.Split('.');
					AddFormTable(ref pdfPage, Params.TableParams, 358, 544, 17, s1.Any() ? s1[0] : string.Empty, i > 0);
					AddText(pdfPage, 687, 548, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 698, 544, 2, s1.Count() > 1 ? s1[1] : string.Empty, i > 0);

					AddText(pdfPage, 19, 598, new[] {
							"Стоимость продаж, облагаемых налогом, по",
							"счету-фактуре, разница стоимости по",
							"корректировочному счету-фактуре (без налога) в",
							"рублях и копейках, по ставке:"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 26, 661, "18%", Params.NormalTextStyle);
					AddText(pdfPage, 26, 714, "10%", Params.NormalTextStyle);
					AddText(pdfPage, 26, 767, "0%", Params.NormalTextStyle);
					AddText(pdfPage, 322, 660, "250", Params.NormalTextStyle);
					AddText(pdfPage, 322, 713, "260", Params.NormalTextStyle);
					AddText(pdfPage, 322, 766, "270", Params.NormalTextStyle);

					// Rows 250, 260 and 270 take the 18%, 10% and 0% taxable sales; rows 280 and
					// 290 take the 18% and 10% tax; row 300 takes the exempt sales. All use the
					// same conversion.
					s = ((page == null) ? string.Empty : Helper.GetPropValue<decimal>(page, "СтоимПродСФ18")
						.ToString(CultureInfo.InvariantCulture)) ?? string.Empty;
					s1 = s.Split('.');
					AddFormTable(ref pdfPage, Params.TableParams, 358, 654, 17, s1.Any() ? s1[0] : string.Empty, i > 0);
					AddText(pdfPage, 687, 659, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 698, 654, 2, s1.Count() > 1 ? s1[1] : string.Empty, i > 0);
					s = ((page == null) ? string.Empty : Helper.GetPropValue<decimal>(page, "СтоимПродСФ10")
						.ToString(CultureInfo.InvariantCulture)) ?? string.Empty;
					s1 = s.Split('.');
					AddFormTable(ref pdfPage, Params.TableParams, 358, 708, 17, s1.Any() ? s1[0] : string.Empty, i > 0);
					AddText(pdfPage, 687, 712, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 698, 708, 2, s1.Count() > 1 ? s1[1] : string.Empty, i > 0);
					s = ((page == null) ? string.Empty : Helper.GetPropValue<decimal>(page, "СтоимПродСФ0")
						.ToString(CultureInfo.InvariantCulture)) ?? string.Empty;
					s1 = s.Split('.');
					AddFormTable(ref pdfPage, Params.TableParams, 358, 760, 17, s1.Any() ? s1[0] : string.Empty, i > 0);
					AddText(pdfPage, 687, 764, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 698, 760, 2, s1.Count() > 1 ? s1[1] : string.Empty, i > 0);

					AddText(pdfPage, 19, 815, new[] {
							"Сумма налога по счету-фактуре, разница суммы",
							"налога по корректировочному счету-фактуре",
							"в рублях и копейках, по ставке:"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 26, 864, "18%", Params.NormalTextStyle);
					AddText(pdfPage, 26, 917, "10%", Params.NormalTextStyle);
					AddText(pdfPage, 322, 863, "280", Params.NormalTextStyle);
					AddText(pdfPage, 322, 916, "290", Params.NormalTextStyle);
					s = ((page == null) ? string.Empty : Helper.GetPropValue<decimal>(page, "СумНДССФ18")
						.ToString(CultureInfo.InvariantCulture)) ?? string.Empty;
					s1 = s.Split('.');
					AddFormTable(ref pdfPage, Params.TableParams, 358, 858, 17, s1.Any() ? s1[0] : string.Empty, i > 0);
					AddText(pdfPage, 687, 862, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 698, 858, 2, s1.Count() > 1 ? s1[1] : string.Empty, i > 0);
					s = ((page == null) ? string.Empty : Helper.GetPropValue<decimal>(page, "СумНДССФ10")
						.ToString(CultureInfo.InvariantCulture)) ?? string.Empty;
					s1 = s.Split('.');
					AddFormTable(ref pdfPage, Params.TableParams, 358, 911, 17, s1.Any() ? s1[0] : string.Empty, i > 0);
					AddText(pdfPage, 687, 915, ".", Params.TitleTextStyle);
					AddFormTable(ref pdfPage, Params.TableParams, 698, 911, 2, s1.Count() > 1 ? s1[1] : string.Empty, i > 0);

					AddText(pdfPage, 19, 965, new[] {
							"Стоимость продаж, освобождаемых от налога, по",
							"счету-фактуре, разница стоимости по",
							"корректировочному счету-фактуре в рублях и",
							"копейках"
						}, Params.NormalTextStyle);
					AddText(pdfPage, 322, 969, "300", Params.NormalTextStyle);
					s = ((page == null) ? string.Empty : Helper.GetPropValue<decimal>(page, "СтоимПродОсв")
						.ToString(CultureInfo.InvariantCulture)) ?? string.Empty;
					s1 = s.Split('.');
					AddFormTable(ref pdfPage, Params.TableParams, 358, 963, 17, s1.Any() ? s1[0] : string.Empty, i > 0);
					AddText(pdfPage, 687, 967, ".", Params.TitleTextStyle);
					// ReSharper restore PossibleNullReferenceException
					AddFormTable(ref pdfPage, Params.TableParams, 698, 963, 2, s1.Count() > 1 ? s1[1] : string.Empty, i > 0);

					AddText(pdfPage, 58, 1090, "1", Params.LessTextStyle6);
					AddText(pdfPage, 65, 1092, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);

					// Progress runs once per loop page, exactly as on the buyer sheets.
					PdfSection = Progress(PdfSection);
				}

				return true;
			}
			catch (Exception ex)
			{
				// Same wrapping as sheet 1, with a prefix naming sheet 3.
				throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 3: ", ex));
			}
		}

		/// <summary>
		/// Draws the single closing sheet with the appendix totals, rows 310 to 360, from the
		/// string arguments. Unlike the other sheets, its value tables get no trailing flag
		/// argument, so AddFormTable's default for that parameter applies. Returns false when
		/// skipped and true after adding exactly one page.
		/// </summary>
		public bool ProcSection4(Файл nds, ISection section, ФайлДокументКнигаПродДЛКнПродДЛСтр page,
			string признСвед91, string номКорр, 
			string сумНдситКПр10, string итСтПродКПр0, string сумНдситКПр18, string стПродОсвП1Р9Вс, 
			string сумНдсвсП1Р910, string стПродВсП1Р90, string сумНдсвсП1Р918, string итСтПродКПр10, 
			string итСтПродОсвКПр, string итСтПродКПр18, string стПродВсП1Р910, string стПродВсП1Р918)
		{
			try
			{
				if (!Params.BlankPages && IsBlankSection()) return false;

				PdfSection = section;

				var pdfPage = PdfSection.AddPage();
				pdfPage.Height = Params.PageHeight;
				pdfPage.Width = Params.PageWidth;

				var canvas = pdfPage.AddCanvas();
				canvas.Pen = Params.LinePen;

				// Index 20 selects this sheet's background image.
				AddImage(pdfPage, Params.Images[20], 60, 18, 88);
				AddText(pdfPage, 209, 23, "ИНН", Params.NormalTextStyle);

				var inn = string.Empty;
				var kpp = string.Empty;
				if (nds.Документ.СвНП != null)
				{
					var инННказ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
					if (инННказ != null) inn = инННказ.ИННФЛ;
					else
					{
						var инННказЮЛ = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
						if (инННказЮЛ != null)
						{
							inn = инННказЮЛ.ИННЮЛ;
							kpp = инННказЮЛ.КПП;
						}
					}
				}
				AddFormTable(ref pdfPage, Params.TableParams, 245, 18, 12, inn);
				AddText(pdfPage, 209, 53, "КПП", Params.NormalTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 245, 48, 9, kpp);
				AddText(pdfPage, 420, 53, "Стр.", Params.NormalTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture));

				AddText(pdfPage, 438, 95, "Приложение 1 к разделу 9 декларации (продолжение)", Params.NormalTextStyle10);

				AddText(pdfPage, 129, 122, "Показатели", Params.ItalicTextStyle);
				AddText(pdfPage, 159, 141, "1", Params.ItalicTextStyle);
				AddText(pdfPage, 302, 122, "Код строки", Params.ItalicTextStyle);
				AddText(pdfPage, 328, 141, "2", Params.ItalicTextStyle);
				AddText(pdfPage, 509, 122, "Значения показателей", Params.ItalicTextStyle);
				AddText(pdfPage, 564, 141, "3", Params.ItalicTextStyle);

				AddText(pdfPage, 19, 161, new[] { "Всего стоимость продаж по Приложению 1 к",
						"разделу 9 (без налога) в рублях и копейках, по",
						"ставке:" }, Params.NormalTextStyle);
				AddText(pdfPage, 62, 186, "1", Params.LessTextStyle6);

				AddText(pdfPage, 26, 205, "18%", Params.NormalTextStyle);
				AddText(pdfPage, 26, 266, "10%", Params.NormalTextStyle);
				AddText(pdfPage, 26, 326, "0%", Params.NormalTextStyle);
				AddText(pdfPage, 322, 204, "310", Params.NormalTextStyle);
				AddText(pdfPage, 322, 265, "320", Params.NormalTextStyle);
				AddText(pdfPage, 322, 325, "330", Params.NormalTextStyle);

				// Same ruble/kopeck split as on the opening sheet. Rows 310, 320 and 330 take the
				// 18%, 10% and 0% sales totals of the appendix; a null argument gives empty cells.
				var s = (стПродВсП1Р918 ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 199, 17, s.Any() ? s[0] : string.Empty);
				AddText(pdfPage, 687, 203, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 199, 2, s.Count() > 1 ? s[1] : string.Empty);
				s = (стПродВсП1Р910 ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 259, 17, s.Any() ? s[0] : string.Empty);
				AddText(pdfPage, 687, 263, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 259, 2, s.Count() > 1 ? s[1] : string.Empty);
				s = (стПродВсП1Р90 ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 321, 17, s.Any() ? s[0] : string.Empty);
				AddText(pdfPage, 687, 325, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 321, 2, s.Count() > 1 ? s[1] : string.Empty);

				AddText(pdfPage, 19, 382, new[] { "Всего сумма налога по Приложению 1 к разделу 9",
						"в рублях и копейках, по ставке:" }, Params.NormalTextStyle);
				AddText(pdfPage, 197, 394, "1", Params.LessTextStyle6);

				AddText(pdfPage, 26, 427, "18%", Params.NormalTextStyle);
				AddText(pdfPage, 26, 487, "10%", Params.NormalTextStyle);
				AddText(pdfPage, 322, 426, "340", Params.NormalTextStyle);
				AddText(pdfPage, 322, 486, "350", Params.NormalTextStyle);

				// Rows 340 and 350 take the 18% and 10% tax totals, and row 360 below takes the
				// exempt-sales total.
				s = (сумНдсвсП1Р918 ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 421, 17, s.Any() ? s[0] : string.Empty);
				AddText(pdfPage, 687, 425, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 421, 2, s.Count() > 1 ? s[1] : string.Empty);
				s = (сумНдсвсП1Р910 ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 481, 17, s.Any() ? s[0] : string.Empty);
				AddText(pdfPage, 687, 485, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 481, 2, s.Count() > 1 ? s[1] : string.Empty);

				AddText(pdfPage, 19, 543, new[] { "Всего стоимость продаж, освобождаемых от",
						"налога, по Приложению 1 к разделу 9 в рублях и",
						"копейках" }, Params.NormalTextStyle);
				AddText(pdfPage, 70, 568, "1", Params.LessTextStyle6);

				AddText(pdfPage, 322, 547, "360", Params.NormalTextStyle);

				s = (стПродОсвП1Р9Вс ?? string.Empty).Split('.');
				AddFormTable(ref pdfPage, Params.TableParams, 358, 541, 17, s.Any() ? s[0] : string.Empty);
				AddText(pdfPage, 687, 545, ".", Params.TitleTextStyle);
				AddFormTable(ref pdfPage, Params.TableParams, 698, 541, 2, s.Count() > 1 ? s[1] : string.Empty);

				AddText(pdfPage, 58, 1070, "1", Params.LessTextStyle6);
				AddText(pdfPage, 65, 1072, "Указывается на последней странице.", Params.LessTextStyle8);

				// Progress runs once, for the only page of this sheet.
				PdfSection = Progress(PdfSection);

				return true;
			}
			catch (Exception ex)
			{
				// Same wrapping as sheet 1, with a prefix naming sheet 4.
				throw new Exception(Helper.ProcException("Ошибка при обработке раздела 9.1 страницы 4: ", ex));
			}
		}
	}
}
