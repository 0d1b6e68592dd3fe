/*
 * Renders the purchase-book part of a VAT return from an XML stream into PDF, either as
 * fixed-layout tax-form pages or as one landscape table. CountPages must run first: it walks every
 * КнПокСтр entry, adds to Params.TotalPages, and rewinds the stream so MakePdf can read it again.
 * MakePdf reads the document-level attributes, then streams the entries one at a time, reading one
 * ahead so it knows which entry is last. isNewVisNds must be set the same way before both calls,
 * because it picks the mode for each. In form mode every entry yields ProcSection pages followed
 * by ProcSection2 pages; in table mode ProcSectionNew buffers rows in _dataListTable and prints
 * them through AddTableSection8 when the last entry arrives or pageBatch reaches its limit.
 */
namespace XmlToPdf.Section {
	using Infragistics.Documents.Reports.Graphics;
	using Infragistics.Documents.Reports.Report;
	using Infragistics.Documents.Reports.Report.Section;
	using Infragistics.Documents.Reports.Report.Table;
	using Infragistics.Documents.Reports.Report.Text;
	using NDS_1;
	using NDS_8;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Xml;
	using System.Xml.Serialization;
	using XmlToPdf.Helpers;

	public class Section8_504 : SectionBase {
		/// <summary>
		/// Table-mode row buffer: one 16-string list per purchase entry, in column order, filled by
		/// ProcSectionNew and cleared after each flush.
		/// </summary>
		private List<List<string>> _dataListTable;
		/// <summary>
		/// Table-mode multiplier, passed to Progress for every buffered entry and scaled by
		/// Params.PdfLimitPages to give the pageBatch flush threshold.
		/// </summary>
		private int _coefLimitPagesNewPrint = 15;
		/// <summary>
		/// False produces form pages and true produces the table, in both CountPages and MakePdf; a
		/// different value between the two calls makes the counted total disagree with the printed
		/// pages.
		/// </summary>
		private bool isNewVisNds = false;
		/// <summary>
		/// Counter supplied from outside; this class only reads it, and while it is null, table
		/// rows are flushed only at the last entry.
		/// </summary>
		Wrapper<int> pageBatch;

		public Section8_504(Stream inputStream, GlobalParams globalParams, Func<ISection, int, ISection> progress, ISection section = null) : base(inputStream, globalParams, progress, section) {
			_dataListTable = new List<List<string>>();
		}
		public void setIsNewVisNds(bool a) {
			this.isNewVisNds = a;
		}
		public void setPageBatch(Wrapper<int> a) {
			pageBatch = a;
		}

		/// <summary>
		/// Appends one table to the section, with a repeating header that holds two nested header
		/// rows, then adds one body row per data list. Each list is expected to hold 16 strings in
		/// the order ProcSectionNew builds them, because cell widths are looked up in columnLength
		/// by index; data must be non-null, since it is iterated. An fSize of 0 keeps the font size
		/// from Params.TableParams; any other value overrides it for header and body.
		/// </summary>
		private void AddTableSection8(ref ISection section, TableParams tableParams, List<List<string>> data = null, int fSize = 0) {
			Paddings paddings = new Paddings(1, 0);
			TableCellPattern cellPattern = new TableCellPattern {
				Alignment = tableParams.CellAlignment,
				Borders = tableParams.TableBorders,
				Paddings = paddings
			};

			var table = section.AddTable();
			table.Width = AutoWidth.Instance;
			table.Height = AutoHeight.Instance;
			var tableHeader = table.Header;
			tableHeader.Height = AutoHeight.Instance;
			// Repeat makes the header rows print again at the top of every page the table
			// continues onto.
			tableHeader.Repeat = true;

			double fSizeCell = Params.TableParams.TextStyle.Font.Size;
			if (fSize != 0) {
				fSizeCell = fSize;
			}

			// The header holds a single cell containing its own table, so the intermediary group
			// can span two columns with two sub-cells under a shared title.
			var tableMain = tableHeader.AddCell().AddTable();
			tableMain.Width = AutoWidth.Instance;
			tableMain.Height = AutoHeight.Instance;

			List<string> header = new List<string>();

			header.Add(@"№ п/п");
			header.Add(@"Код вида операции");
			header.Add(@"Номер и дата счета-фактуры продавца");
			header.Add(@"Номер и дата исправления счета-фактуры продавца");
			header.Add(@"Номер и дата корректировочного счета-фактуры продавца");
			header.Add(@"Номер и дата исправления корректировочного счета-фактуры продавца");
			header.Add(@"Номер и дата документа, подтверждающего уплату налога");
			header.Add(@"Дата принятия на учет  товаров (работ, услуг), имущественных прав");
			header.Add(@"Наименование продавца");
			header.Add(@"ИНН/КПП продавца");

			List<float> columnLength = new List<float>();
			// Sixteen widths are carved from the page height less the top and bottom margins: the
			// first two columns get 1/32 of it each, and the other fourteen get 1/15 each. For 480
			// units that is 15, 15 and fourteen times 32, 478 in all, so the columns fit just
			// inside the space.
			int cntColumnsHeader = 16;
			for (int i = 0; i < cntColumnsHeader; i++) {
				if (i == 0 || i == 1) {
					columnLength.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / cntColumnsHeader / 2);
				}
				else {
					columnLength.Add((section.PageSize.Height - section.PageMargins.Bottom - section.PageMargins.Top) / (cntColumnsHeader - 1));
				}
			}

			// The bold font is used for all header cells; body cells get a regular font of the
			// same size.
			Font fontTmp = new Font("Courier New", (float) fSizeCell);
			fontTmp.Bold = true;

			//=====================================================
			var tableRowMainHeader = tableMain.AddRow();
			tableRowMainHeader.Height = AutoHeight.Instance;
			int ind = 0;
			// Columns 1 to 10 take one header cell each, sized from columnLength[0] to
			// columnLength[9].
			for (int j = 0; j < header.Count; j++) {
				var cell = tableRowMainHeader.AddCell();
				cell.Width = new FixedWidth(columnLength[j]);
				cellPattern.Apply(cell);
				IText text = cell.AddText();
				text.Alignment = Params.TableParams.TextAlignment;
				text.Style = new Style(fontTmp, Brushes.Black);
				text.AddContent(header[j]);
			}
			// ind now points at index 10, and the intermediary cell is as wide as indexes 10 and
			// 11 together.
			ind = header.Count;
			var cellTmp = tableRowMainHeader.AddCell();
			cellTmp.Width = new FixedWidth(columnLength[ind] + columnLength[ind + 1]);

			var tmpTable = cellTmp.AddTable();
			tmpTable.Height = tableMain.Height;
			tmpTable.Width = AutoWidth.Instance;
			var tmpCellH = tmpTable.AddRow().AddCell();
			cellPattern.Apply(tmpCellH);

			IText textTmpH = tmpCellH.AddText();
			textTmpH.Alignment = Params.TableParams.TextAlignment;
			textTmpH.Style = new Style(fontTmp, Brushes.Black);
			// The blank lines around the title add height to the group title cell above its two
			// sub-cells.
			textTmpH.AddContent("\n\n\n\n\nСведения о посреднике (комиссионере, агенте)\n\n\n\n");
			tmpCellH.Width = new FixedWidth(columnLength[ind] + columnLength[ind + 1]);

			var tmpTableRow = tmpTable.AddRow();
			var cellTmp2 = tmpTableRow.AddCell();
			cellPattern.Apply(cellTmp2);

			IText textTmp2 = cellTmp2.AddText();
			textTmp2.Alignment = Params.TableParams.TextAlignment;
			textTmp2.Style = new Style(fontTmp, Brushes.Black);
			textTmp2.AddContent("наименование посредника");
			cellTmp2.Width = new FixedWidth(columnLength[ind]);
			// Each ind++ advances one column: after the two sub-cells ind reaches 12, and the four
			// cells that follow take indexes 12 to 15; the last cell does not advance it.
			ind++;

			cellTmp2 = tmpTableRow.AddCell();
			cellPattern.Apply(cellTmp2);

			textTmp2 = cellTmp2.AddText();
			textTmp2.Alignment = Params.TableParams.TextAlignment;
			textTmp2.Style = new Style(fontTmp, Brushes.Black);
			textTmp2.AddContent("ИНН/КПП посредника");
			cellTmp2.Width = new FixedWidth(columnLength[ind]);
			ind++;

			//=====================================================

			cellTmp = tableRowMainHeader.AddCell();
			cellPattern.Apply(cellTmp);

			textTmp2 = cellTmp.AddText();
			textTmp2.Alignment = Params.TableParams.TextAlignment;
			textTmp2.Style = new Style(fontTmp, Brushes.Black);
			textTmp2.AddContent("Номер таможенной декларации");
			cellTmp.Width = new FixedWidth(columnLength[ind]);
			ind++;

			cellTmp = tableRowMainHeader.AddCell();
			cellPattern.Apply(cellTmp);

			textTmp2 = cellTmp.AddText();
			textTmp2.Alignment = Params.TableParams.TextAlignment;
			textTmp2.Style = new Style(fontTmp, Brushes.Black);
			textTmp2.AddContent("Наименование и код валюты");
			cellTmp.Width = new FixedWidth(columnLength[ind]);
			ind++;

			cellTmp = tableRowMainHeader.AddCell();
			cellPattern.Apply(cellTmp);

			textTmp2 = cellTmp.AddText();
			textTmp2.Alignment = Params.TableParams.TextAlignment;
			textTmp2.Style = new Style(fontTmp, Brushes.Black);
			textTmp2.AddContent(@"Стоимость покупок по счету-фактуре, разница стоимости по корректировочному счету-фактуре (включая НДС) в валюте счета-фактуры");
			cellTmp.Width = new FixedWidth(columnLength[ind]);
			ind++;

			cellTmp = tableRowMainHeader.AddCell();
			cellPattern.Apply(cellTmp);

			textTmp2 = cellTmp.AddText();
			textTmp2.Alignment = Params.TableParams.TextAlignment;
			textTmp2.Style = new Style(fontTmp, Brushes.Black);
			textTmp2.AddContent(@"Сумма НДС по счету-фактуре, разница суммы НДС по корректировочному счету-фактуре, принимаемая к вычету в рублях и копейках");
			cellTmp.Width = new FixedWidth(columnLength[ind]);

			//=============================================================
			tableRowMainHeader = tableMain.AddRow();
			tableRowMainHeader.Height = AutoHeight.Instance;
			// The second header row numbers the columns 1 to 16, looking up each width at j - 1.
			for (int j = 1; j <= cntColumnsHeader; j++) {
				var cell = tableRowMainHeader.AddCell();
				cell.Width = new FixedWidth(columnLength[j - 1]);
				cellPattern.Apply(cell);
				IText text = cell.AddText();
				text.Alignment = tableParams.TextAlignment;
				text.Style = new Style(fontTmp, Brushes.Black);
				text.AddContent(j.ToString());
			}

			//=============================================================

			for (int i = 0; i < data.Count; i++) {
				// Body rows go into the outer table below the repeating header cell; a row longer
				// than 16 entries would index past columnLength.
				var tableRow = table.AddRow();
				tableRow.Height = AutoHeight.Instance;
				for (int j = 0; j < data[i].Count; j++) {
					var cell = tableRow.AddCell();
					cell.Width = new FixedWidth(columnLength[j]);
					cellPattern.Apply(cell);

					// Null, empty or whitespace values get a dummy element instead of a text item;
					// the cell keeps its fixed width either way, so the columns stay aligned.
					if (!string.IsNullOrWhiteSpace(data[i][j])) {
						IText text = cell.AddText();
						text.Alignment = tableParams.TextAlignment;
						text.Style = new Style(new Font("Courier New", (float) fSizeCell), Brushes.Black);
						text.AddContent(data[i][j]);
					}
					else {
						cell.AddDummy();
					}
				}
			}
		}

		/// <summary>
		/// Подсчитывает количество страниц раздела
		/// </summary>
		/// <returns><c>true</c> если подсчет выполнен.</returns>
		public override bool CountPages(NDS_1.Файл nds, ref bool terminate) {
			try {
				// The serializer is rooted at КнПокСтр, so each entry can be deserialized on its
				// own from a subtree reader without loading the whole document.
				var root = new XmlRootAttribute {
					ElementName = "КнПокСтр",
					IsNullable = true
				};
				var serializer = Helper.GetSerializer(typeof(ФайлДокументКнигаПокупКнПокСтр), root);

				bool isData = false;
				// By default XmlReader.Create does not close the stream when the reader is
				// disposed, which lets the Seek below rewind it.
				using (var reader = XmlReader.Create(this.inputStream)) {
					while (reader.ReadToFollowing("КнПокСтр")) {
						isData = true;
						// In form mode each entry costs at least one ProcSection page plus one
						// ProcSection2 page. It then costs one more page for every payment
						// document or acceptance date beyond the first, whichever list is longer,
						// and one more for every seller beyond the first. Example: 3 documents, 1
						// date and 2 sellers give 2 + 2 + 1 = 5 pages.
						if (!isNewVisNds)
						{
							Params.TotalPages += 2;
							var page = (ФайлДокументКнигаПокупКнПокСтр) serializer.Deserialize(reader.ReadSubtree());
							int pageDocCount = 0;
							int pageSellerCount = 0;
							if (page != null) {
								int docCount = 0;
								if (page.ДокПдтвУпл != null) {
									docCount = page.ДокПдтвУпл.Count();
								}

								int dateCount = 0;
								if (page.ДатаУчТов != null) {
									dateCount = page.ДатаУчТов.Count();
								}

								pageDocCount = (docCount >= dateCount) ? docCount : dateCount;
								if (pageDocCount > 0) {
									pageDocCount--;
								}

								if (page.СвПрод != null) {
									pageSellerCount += page.СвПрод.Count();
								}

								if (pageSellerCount > 0) {
									pageSellerCount--;
								}
							}

							Params.TotalPages += pageDocCount + pageSellerCount;
						}
						else
						{
							// Table mode adds one to the total per entry and skips deserializing
							// it.
							Params.TotalPages += 1;
						}
					}
				}

				// A section with no entries still prints one page, either an empty form page or an
				// empty table, so it counts as one.
				if (!isData) {
					Params.TotalPages++;
				}

				// Rewinds for MakePdf, which reads the same stream from its start; MakePdf does
				// not rewind it itself.
				inputStream.Seek(0, SeekOrigin.Begin);

				return true;
			}
			catch (InvalidOperationException e) {
				// Malformed XML, and deserialization failures (which XmlSerializer reports as
				// InvalidOperationException), become NdsException with code 1; any other error is
				// rewrapped with a section-specific prefix.
				throw new NdsException(1, e.Message);
			}
			catch (XmlException e) {
				throw new NdsException(1, e.Message);
			}
			catch (Exception e) {
				throw new Exception(Helper.ProcException("Ошибка при подсчете страниц по разделу 8: ", e));
			}
		}

		/// <summary>
		/// Выполняет обработку информации
		/// </summary>
		/// <returns><c>true</c> если обработка успешная, иначе, <c>false</c>.</returns>
		public override bool MakePdf(NDS_1.Файл nds, ref bool terminate) {
			try {
				// A cancellation set before the call returns before anything is read.
				if (terminate) {
					return false;
				}
				using (var reader = XmlReader.Create(this.inputStream))

				{
					var root = new XmlRootAttribute {
						ElementName = "КнПокСтр",
						IsNullable = true
					};
					var serializer = Helper.GetSerializer(typeof(ФайлДокументКнигаПокупКнПокСтр), root);

					// The attributes are taken in document order with a forward-only reader:
					// ПризнСвед8 and НомКорр from Документ, then the book total СумНДСВсКПк from
					// КнигаПокуп, all before the first КнПокСтр. The XML must place them in that
					// order.
					reader.ReadToFollowing("Документ");
					string признСвед8 = reader.GetAttribute("ПризнСвед8");
					string номКорр = reader.GetAttribute("НомКорр");
					reader.ReadToFollowing("КнигаПокуп");
					string сумНДСВсКПк = reader.GetAttribute("СумНДСВсКПк");

					// isFirst is true only for the section's very first entry; isLastPage becomes
					// true once no further КнПокСтр follows the current entry.
					bool isFirst = true;
					bool isLastPage = false;
					ФайлДокументКнигаПокупКнПокСтр page = null;
					ФайлДокументКнигаПокупКнПокСтр nextPage = null;
					// With no entries, one page is still produced: a headed empty table in table
					// mode, or a single ProcSection page with firstPage true in form mode (with no
					// ProcSection2 page). This matches the one page CountPages adds.
					if (!reader.ReadToFollowing("КнПокСтр")) {
						if (isNewVisNds) {
							ProcSectionNew(nds, null, признСвед8, номКорр, сумНДСВсКПк, true);
							return true;
						}
						ProcSection(nds, null, признСвед8, номКорр, сумНДСВсКПк, true);
						return true;
					}
					else {
						// Reads one entry ahead so that the current entry knows whether it is
						// last; when there is a single entry, isLastPage is set at once.
						page = (ФайлДокументКнигаПокупКнПокСтр) serializer.Deserialize(reader.ReadSubtree());
						if (reader.ReadToFollowing("КнПокСтр")) {
							nextPage = (ФайлДокументКнигаПокупКнПокСтр) serializer.Deserialize(reader.ReadSubtree());
						}
						else {
							isLastPage = true;
						}
					}

					// Each pass prints the current entry, stops after the last one, then shifts
					// nextPage into page and reads the following entry. With entries A, B and C, A
					// prints with isLastPage false, B with false, and C with true, which ends the
					// loop.
					while (true) {
						if (terminate) {
							return false;
						}
						if (isNewVisNds)
						{
							ProcSectionNew(nds, page, признСвед8, номКорр, сумНДСВсКПк, isLastPage);
						}
						else
						{
							// In form mode, ProcSection prints before ProcSection2 for the same
							// entry, and terminate is checked again between them, so a cancel
							// stops before the entry's second half.
							ProcSection(nds, page, признСвед8, номКорр, сумНДСВсКПк, isFirst);
							if (terminate)
							{
								return false;
							}

							ProcSection2(nds, page, признСвед8, номКорр, сумНДСВсКПк, isLastPage);
							isFirst = false;
						}
						if (isLastPage) {
							break;
						}

						page = nextPage;
						if (reader.ReadToFollowing("КнПокСтр")) {
							nextPage = (ФайлДокументКнигаПокупКнПокСтр) serializer.Deserialize(reader.ReadSubtree());
						}
						else {
							isLastPage = true;
						}
					}
				}

				return true;
			}
			catch (InvalidOperationException e) {
				// Uses the same error mapping as CountPages.
				throw new NdsException(1, e.Message);
			}
			catch (XmlException e) {
				throw new NdsException(1, e.Message);
			}
			catch (Exception e) {
				throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8: ", e));
			}
		}

		/// <summary>
		/// Формирует книгу покупок в виде таблицы
		/// </summary>
		private bool ProcSectionNew(NDS_1.Файл nds, ФайлДокументКнигаПокупКнПокСтр page, string признСвед8, string номКорр, string сумНдсвсКПк, bool lastPage) {
			try {
				// page is null only when the section has no entries; no row is added then, but the
				// table is still printed because lastPage is true.
				if (page != null)
				{
					// The row is built in the exact order of the 16 header columns, one Add per
					// column index, so inserting or removing an Add shifts every later column.
					List<string> data = new List<string>();

					//
					//Номер по порядку
					//
					data.Add(Helper.GetPropValue<string>(page, "НомерПор"));
					//
					//Код вида операции
					//
					string val = "";
					// Several operation codes are joined with "; ", so codes 01 and 02 give "01;
					// 02"; with no codes the cell stays empty.
					if (page.КодВидОпер != null) {
						for (int j = 0; j < page.КодВидОпер.Count(); j++) {
							string valElem = page.КодВидОпер[j];
							val += valElem;
							if (j != (page.КодВидОпер.Count() - 1)) {
								val += "; ";
							}
						}
					}
					data.Add(val);
					// Each number-and-date pair below is written as "number, date", with the comma
					// only when a number is present: "15" and "01.02.2015" give "15, 01.02.2015",
					// and a missing number gives just the date.
					val = "";
					//
					//Номер и дата счета-фактуры продавца
					//
					data.Add(Helper.GetPropValue<string>(page, "НомСчФПрод") + (Helper.GetPropValue<string>(page, "НомСчФПрод") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаСчФПрод"));
					//
					//Номер и дата исправления счета-фактуры продавца
					//
					data.Add(Helper.GetPropValue<string>(page, "НомИспрСчФ") + (Helper.GetPropValue<string>(page, "НомИспрСчФ") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаИспрСчФ"));
					//
					//Номер и дата корректировочного счета-фактуры продавца
					//
					data.Add(Helper.GetPropValue<string>(page, "НомКСчФПрод") + (Helper.GetPropValue<string>(page, "НомКСчФПрод") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаКСчФПрод"));
					//
					//Номер и дата исправления корректировочного счета-фактуры продавца
					//
					data.Add(Helper.GetPropValue<string>(page, "НомИспрКСчФ") + (Helper.GetPropValue<string>(page, "НомИспрКСчФ") != null ? ", " : "") + Helper.GetPropValue<string>(page, "ДатаИспрКСчФ"));
					//
					//Номер и дата документа, подтверждающего уплату налога
					//
					val = "";
					if (page.ДокПдтвУпл != null) {
						for (int j = 0; j < page.ДокПдтвУпл.Count(); j++) {
							var номДокПдтвУпл = Helper.GetPropValue<string>(page.ДокПдтвУпл[j], "НомДокПдтвУпл");
							var датаДокПдтвУпл = Helper.GetPropValue<string>(page.ДокПдтвУпл[j], "ДатаДокПдтвУпл");

							// Each payment document is written the same way as the invoice pairs,
							// with documents separated by "; ".
							val += номДокПдтвУпл + (номДокПдтвУпл != null ? ", " : "") + датаДокПдтвУпл;
							if (j != (page.ДокПдтвУпл.Count() - 1)) {
								val += "; ";
							}
						}
					}
					data.Add(val);
					val = "";
					//
					//Дата принятия на учет товаров (работ,услуг), имущественных прав
					//
					if (page.ДатаУчТов != null) {
						for (int j = 0; j < page.ДатаУчТов.Count(); j++) {
							val += page.ДатаУчТов[j];
							if (j != (page.ДатаУчТов.Count() - 1)) {
								val += "; ";
							}
						}
					}
					data.Add(val);
					//
					//Сведения о продавце
					//
					data.Add("");
					// The seller-name column stays empty, and the next column lists each seller as
					// INN/KPP joined by "; ". A СвУчСдТипСведИП item gives ИННФЛ with an empty
					// KPP, as in "123456789012/"; a СвУчСдТипСведЮЛ item gives both, as in
					// "1234567890/123456789"; any other item gives just "/".
					val = "";
					if (page.СвПрод != null) {
						for (int j = 0; j < page.СвПрод.Count(); j++) {
							string inn = "";
							string kpp = "";
							var ul = page.СвПрод[j].Item as СвУчСдТипСведИП;
							if (ul != null) {
								inn = ul.ИННФЛ;
							}
							else {
								var ip = page.СвПрод[j].Item as СвУчСдТипСведЮЛ;
								if (ip != null) {
									inn = ip.ИННЮЛ;
									kpp = ip.КПП;
								}
							}
							val += inn + "/" + kpp;
							if (j != (page.СвПрод.Count() - 1)) {
								val += "; ";
							}
						}
					}
					data.Add(val);
					//
					//Сведения о посреднике
					//
					data.Add("");
					// The intermediary-name column stays empty, and INN/KPP is built as for
					// sellers from the single СвПос item; with no СвПос the cell is empty rather
					// than "/".
					val = "";
					if (page.СвПос != null) {
						string inn = "";
						string kpp = "";
						var ul = page.СвПос.Item as СвУчСдТипСведИП;
						if (ul != null) {
							inn = ul.ИННФЛ;
						}
						else {
							var ip = page.СвПос.Item as СвУчСдТипСведЮЛ;
							if (ip != null) {
								inn = ip.ИННЮЛ;
								kpp = ip.КПП;
							}
						}
						val += inn + "/" + kpp;
					}
					data.Add(val);
					val = "";
					//
					//Номер таможенной декларации
					//
					data.Add(Helper.GetPropValue<string>(page, "НомТД"));
					//
					//Код валюты
					//
					data.Add(Helper.GetPropValue<string>(page, "ОКВ"));
					//
					//стоимость покупок по счету-фактуре, разница стоимости по корректировочному счету-фактуре (включая НДС) в валюте счета-фактуры
					//
					data.Add(Helper.GetPropValue<string>(page, "СтоимПокупВ"));
					//
					//сумма НДС по счету-фактуре, разница суммы НДС по корректировочному счету-фактуре, принимаемая к вычету в рублях и копейках
					//
					data.Add(Helper.GetPropValue<string>(page, "СумНДСВыч"));

					// Rows accumulate across calls, at most one per call, until the flush below.
					_dataListTable.Add(data);
				}

				// Flushes when this is the last entry, or when the external pageBatch value
				// reaches Params.PdfLimitPages × 15 − 1, so a limit of 10 gives 149. With
				// pageBatch null, only the last entry flushes and the whole book becomes one
				// table.
				if (lastPage || (pageBatch != null && pageBatch.Value >= Params.PdfLimitPages * _coefLimitPagesNewPrint - 1))
				{
					string name = "";
					string inn = string.Empty;
					string kpp = string.Empty;
					// Runs of underscores print as blanks when the period or the year is missing.
					string periodStart = "____________";
					string periodEnd = "____________";

					//
					//Наименование и ИНН|КПП НП и период регистрации
					//
					if (nds != null && nds.Документ != null && nds.Документ.Период != null && nds.Документ.ОтчетГод != null) {
						// getPeriodNds returns the period's start and end as a two-element array
						// for the given period code and year.
						string[] res = getPeriodNds(nds.Документ.Период, "5.04", nds.Документ.ОтчетГод);
						periodStart = res[0];
						periodEnd = res[1];
					}

					//
					//Сведения НП
					//
					if (nds != null && nds.Документ != null && nds.Документ.СвНП != null) {
						// A ФЛ taxpayer has no KPP and is named by surname, first name and
						// patronymic; a ЮЛ taxpayer supplies INN, KPP and the organisation name.
						// Any other item leaves name, inn and kpp empty.
						var ip = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
						if (ip != null) {
							inn = ip.ИННФЛ;
							name = ip.ФИО.Фамилия + " " + ip.ФИО.Имя + " " + ip.ФИО.Отчество;
						}
						else {
							var ul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
							if (ul != null) {
								inn = ul.ИННЮЛ;
								kpp = ul.КПП;
								name = ul.НаимОрг;
							}
						}
					}
					// Page setup runs on every flush, so each batch applies the same landscape
					// layout and numbering to the current PdfSection.
					PdfSection.PageOrientation = PageOrientation.Landscape;
					PdfSection.PageSize = new PageSize(Params.PageWidth, Params.PageHeight);
					Margins PageMargins = new Margins(19, 19, 19, 19);
					PdfSection.PageMargins = PageMargins;
					PageNumbering PageNumbers = PdfSection.PageNumbering;
					PageNumbers.First = 1;
					PageNumbers.SkipFirst = false;
					PageNumbers.Style = Params.LessTextStyle;
					PageNumbers.Alignment.Horizontal = Alignment.Center;
					PageNumbers.Alignment.Vertical = Alignment.Bottom;
					PageNumbers.OffsetY = -6;
					// Table pages are numbered by the section's own numbering, starting at 1, not
					// by Params.PageNumber as on the form pages.
					PageNumbers.Template = @"Стр. [Page #]";
					AddText(PdfSection, new[] {"Приложение № 4 к постановлению Правительства Российской Федерации от 26 декабря 2011 г. № 1137\n(в редакции постановления Правительства Российской Федерации от 30 июля 2014 г. № 735)"}, Params.LessTextStyle, TextAlignment.Right);
					base.AddText(PdfSection, "\n", Params.NormalTextStyle);
					AddText(PdfSection, new[] {@"Книга покупок"}, Params.LessTitleTextStyle, TextAlignment.Center);
					base.AddText(PdfSection, "\n", Params.NormalTextStyle);
					base.AddText(PdfSection, "Покупатель: " + name, Params.NormalTextStyle);
					base.AddText(PdfSection, "Идентификационный номер и код причины постановки на учет налогоплательщика-покупателя: " + inn + "/" + kpp, Params.NormalTextStyle);
					base.AddText(PdfSection, "Покупка за период: c " + periodStart + " по " + periodEnd, Params.NormalTextStyle);
					base.AddText(PdfSection, "\n", Params.NormalTextStyle);

					// Passes a font size of 8 to override the default table font for the whole
					// book table.
					AddTableSection8(ref PdfSection, Params.TableParams, _dataListTable, 8);

					base.AddText(PdfSection, "\n", Params.NormalTextStyle);
					base.AddText(PdfSection, "\n", Params.NormalTextStyle);
					base.AddText(PdfSection, "Руководитель организации или иное уполномоченное лицо            \t\t    ______________      ____________________________________________________________", Params.NormalTextStyle);
					base.AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)", Params.NormalTextStyle);
					base.AddText(PdfSection, "\n", Params.NormalTextStyle);
					base.AddText(PdfSection, "Индивидуальный предприниматель\t\t\t\t\t    ______________      ____________________________________________________________", Params.NormalTextStyle);
					base.AddText(PdfSection, "\t\t\t\t\t\t\t\t\t          (подпись)   \t\t\t\t(ф.и.о.)", Params.NormalTextStyle);
					base.AddText(PdfSection, "\n", Params.NormalTextStyle);
					base.AddText(PdfSection, "Реквизиты свидетельства о государственной регистрации индивидуального предпринимателя     ______________________________________________________________________", Params.NormalTextStyle);
					
					// Clearing the buffer after printing starts the next batch empty; without it,
					// the next flush would print these rows again.
					_dataListTable.Clear();

				}

				// Progress is called once per entry, whether or not a flush happened; the section
				// it returns replaces PdfSection, so later output goes to that section.
				PdfSection = Progress(PdfSection, _coefLimitPagesNewPrint);

				return true;
			}
			catch (Exception e) {
				// Any failure here, including one from AddTableSection8, is rewrapped with the
				// section prefix, and MakePdf's own catch wraps it once more.
				throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8", e));
			}
		}

		/// <summary>
		/// Формирует отчет (1 страница)
		/// </summary>
		private bool ProcSection(NDS_1.Файл nds, ФайлДокументКнигаПокупКнПокСтр page, string признСвед8, string номКорр, string сумНдсвсКПк, bool firstPage) {
			try {

				// One page is printed per payment document or acceptance date, whichever list is
				// longer, with a minimum of one; 2 documents and 3 dates give 3 pages. CountPages
				// relies on the same rule.
				int sectionCount = 1;
				if (page != null) {
					int docCount = 0;
					if (page.ДокПдтвУпл != null) {
						docCount = page.ДокПдтвУпл.Count();
					}

					int dateCount = 0;
					if (page.ДатаУчТов != null) {
						dateCount = page.ДатаУчТов.Count();
					}

					sectionCount = (docCount >= dateCount) ? docCount : dateCount;
					if (sectionCount == 0) {
						sectionCount = 1;
					}
				}

				for (int section = 0; section < sectionCount; section++) {
					// Every page is laid out in absolute coordinates over the form image, so
					// moving a field means moving its label, line code and cell grid together.
					ISectionPage pageNew = PdfSection.AddPage();
					pageNew.Height = Params.PageHeight;
					pageNew.Width = Params.PageWidth;
					IGraphics graph = pageNew.AddCanvas(0, 0);
					graph.Pen = Params.LinePen;

					AddImage(pageNew, Params.Images["page_10"], 60, 18, 88.0f);

					base.AddText(pageNew, 209, 23, "ИНН", Params.NormalTextStyle); //НП/ИНН
					// The taxpayer INN and KPP repeat on every page; a ФЛ taxpayer leaves the KPP
					// grid empty.
					string inn = string.Empty;
					string kpp = string.Empty;
					if (nds != null && nds.Документ != null && nds.Документ.СвНП != null) {
						var ip = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
						if (ip != null) {
							inn = ip.ИННФЛ;
						}
						else {
							var ul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
							if (ul != null) {
								inn = ul.ИННЮЛ;
								kpp = ul.КПП;
							}
						}
					}
					AddFormTable(ref pageNew, Params.TableParams, 245, 18, 12, inn, false);
					base.AddText(pageNew, 209, 53, "КПП", Params.NormalTextStyle); //КПП
					AddFormTable(ref pageNew, Params.TableParams, 245, 48, 9, kpp, false);

					base.AddText(pageNew, 420, 53, "Стр.", Params.NormalTextStyle); //Стр.
					// The page-number grid shows Params.PageNumber as it stands when this page is
					// built.
					AddFormTable(ref pageNew, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

					base.AddText(pageNew, 671, 107, "Индекс 0000080", Params.BoldTextStyle);
					AddText(pageNew, 0, 136, new[] {"Раздел 8. Сведения из книги покупок об операциях, отражаемых за истекший налоговый период"}, Params.LessTitleTextStyle, TextAlignment.Center);
					base.AddText(pageNew, 725, 135, "1", Params.BoldTextStyle6);
					base.AddText(pageNew, 129, 165, "Показатели", Params.ItalicTextStyle);
					base.AddText(pageNew, 159, 185, "1", Params.ItalicTextStyle);

					base.AddText(pageNew, 302, 165, "Код строки", Params.ItalicTextStyle);
					base.AddText(pageNew, 328, 185, "2", Params.ItalicTextStyle);

					base.AddText(pageNew, 509, 165, "Значения показателей", Params.ItalicTextStyle);
					base.AddText(pageNew, 564, 185, "3", Params.ItalicTextStyle);

					AddText(pageNew, 19, 208, new[] {"Признак актуальности ранее представленных", "сведений"}, Params.NormalTextStyle);
					base.AddText(pageNew, 321, 216, "001", Params.NormalTextStyle);
					base.AddText(pageNew, 73, 222, "2", Params.LessTextStyle6);
					// The last argument is true on every page except the section's very first,
					// because MakePdf passes firstPage true only for the first entry and the flag
					// is cleared after that entry's first page. Printed footnote 2 states the same
					// rule.
					AddFormTable(ref pageNew, Params.TableParams, 358, 207, 1, признСвед8, !firstPage);
					firstPage = false;

					AddText(pageNew, 19, 253, new[] {"Порядковый номер"}, Params.NormalTextStyle);
					base.AddText(pageNew, 321, 253, "005", Params.NormalTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 358, 246, 12, Helper.GetPropValue<string>(page, "НомерПор"), false);

					AddText(pageNew, 19, 287, new[] {"Код вида операции"}, Params.NormalTextStyle);
					base.AddText(pageNew, 321, 287, "010", Params.NormalTextStyle);
					string codeOperations = string.Empty;
					if (page != null && page.КодВидОпер != null) {
						for (int index = 0; index < page.КодВидОпер.Length; index++) {
							// Each code is followed by a space, so two codes give "01 02 ".
							codeOperations += page.КодВидОпер[index] + " ";
						}
					}
					// Fields 010 to 090 belong to the entry as a whole, so they carry the flag
					// only on the entry's extra pages (section > 0).
					AddFormTable(ref pageNew, Params.TableParams, 358, 280, 20, codeOperations, section > 0);

					AddText(pageNew, 19, 321, new[] {"Номер счета-фактуры продавца"}, Params.NormalTextStyle);
					base.AddText(pageNew, 321, 321, "020", Params.NormalTextStyle);
					var номСчФПрод = Helper.GetPropValue<string>(page, "НомСчФПрод");
					номСчФПрод = номСчФПрод ?? string.Empty;
					// A seller invoice number longer than 44 characters is split: the first 44 go
					// into the 22-cell grid and the rest into the 40-cell grid below it, so a
					// 50-character number gives 44 and 6.
					AddFormTable(ref pageNew, Params.TableParams, 358, 314, 22, номСчФПрод.Length > 44 ? номСчФПрод.Substring(0, 44) : номСчФПрод, section > 0, 1, 8);
					var номСчФПрод2 = номСчФПрод.Length > 44 ? номСчФПрод.Substring(44) : string.Empty;
					AddFormTable(ref pageNew, Params.TableParams, 16, 349, 40, номСчФПрод2, section > 0, 6f, 8);

					// Dates are split on '.' into day, month and year grids of 2, 2 and 4 cells,
					// so "05.03.2015" gives "05", "03" and "2015". Missing parts leave their grid
					// blank, and a date with no dots goes entirely into the day grid.
					string[] datePr = Helper.GetPropValue<string>(page, "ДатаСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаСчФПрод").Split('.');

					base.AddText(pageNew, 19, 509, "Дата счета-фактуры продавца", Params.NormalTextStyle);
					base.AddText(pageNew, 321, 509, "030", Params.NormalTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 358, 503, 2, datePr.Any() ? datePr[0] ?? string.Empty : string.Empty, section > 0);
					base.AddText(pageNew, 404, 507, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 415, 503, 2, datePr.Count() > 1 ? datePr[1] ?? string.Empty : string.Empty, section > 0);
					base.AddText(pageNew, 461, 507, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 472, 503, 4, datePr.Count() > 2 ? datePr[2] ?? string.Empty : string.Empty, section > 0);

					AddText(pageNew, 19, 543, new[] {"Номер исправления счета-фактуры продавца"}, Params.NormalTextStyle);
					base.AddText(pageNew, 321, 543, "040", Params.NormalTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 358, 537, 3, Helper.GetPropValue<string>(page, "НомИспрСчФ"), section > 0);

					string[] dateDocPr = Helper.GetPropValue<string>(page, "ДатаИспрСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрСчФ").Split('.');

					base.AddText(pageNew, 19, 577, "Дата исправления счета-фактуры продавца", Params.NormalTextStyle);
					base.AddText(pageNew, 321, 577, "050", Params.NormalTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 358, 571, 2, dateDocPr.Any() ? dateDocPr[0] ?? string.Empty : string.Empty, section > 0);
					base.AddText(pageNew, 404, 575, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 415, 571, 2, dateDocPr.Count() > 1 ? dateDocPr[1] ?? string.Empty : string.Empty, section > 0);
					base.AddText(pageNew, 461, 575, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 472, 571, 4, dateDocPr.Count() > 2 ? dateDocPr[2] ?? string.Empty : string.Empty, section > 0);

					AddText(pageNew, 19, 606, new[] {"Номер корректировочного счета-фактуры", "продавца"}, Params.NormalTextStyle);
					base.AddText(pageNew, 321, 613, "060", Params.NormalTextStyle);

					var номКСчФПрод = Helper.GetPropValue<string>(page, "НомКСчФПрод") ?? string.Empty;
					// The corrective invoice number is split across the upper and lower grids at
					// 172 characters instead of 44.
					AddFormTable(ref pageNew, Params.TableParams, 358, 605, 22, номКСчФПрод.Length > 172 ? номКСчФПрод.Substring(0, 172) : номКСчФПрод, section > 0, 1, 6);
					AddFormTable(ref pageNew, Params.TableParams, 16, 639, 40, номКСчФПрод.Length > 172 ? номКСчФПрод.Substring(172) : string.Empty, section > 0, 2.5f, 6);
					string[] datePrI = Helper.GetPropValue<string>(page, "ДатаКСчФПрод") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаКСчФПрод").Split('.');

					base.AddText(pageNew, 19, 714, "Дата корректировочного счета-фактуры продавца", Params.NormalTextStyle);
					base.AddText(pageNew, 321, 714, "070", Params.NormalTextStyle);

					AddFormTable(ref pageNew, Params.TableParams, 358, 707, 2, datePrI.Any() ? datePrI[0] ?? string.Empty : string.Empty, section > 0);
					base.AddText(pageNew, 404, 711, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 415, 707, 2, datePrI.Count() > 1 ? datePrI[1] ?? string.Empty : string.Empty, section > 0);
					base.AddText(pageNew, 461, 711, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 472, 707, 4, datePrI.Count() > 2 ? datePrI[2] ?? string.Empty : string.Empty, section > 0);

					AddText(pageNew, 19, 743, new[] {"Номер исправления корректировочного счета-", "фактуры продавца"}, Params.NormalTextStyle);
					base.AddText(pageNew, 321, 750, "080", Params.NormalTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 358, 741, 3, Helper.GetPropValue<string>(page, "НомИспрКСчФ"), section > 0);

					string[] dateIspr = Helper.GetPropValue<string>(page, "ДатаИспрКСчФ") == null ? new string[0] : Helper.GetPropValue<string>(page, "ДатаИспрКСчФ").Split('.');

					AddText(pageNew, 19, 781, new[] {"Дата исправления корректировочного счета-", "фактуры продавца"}, Params.NormalTextStyle);
					base.AddText(pageNew, 321, 788, "090", Params.NormalTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 358, 780, 2, dateIspr.Any() ? dateIspr[0] ?? string.Empty : string.Empty, section > 0);
					base.AddText(pageNew, 404, 784, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 415, 780, 2, dateIspr.Count() > 1 ? dateIspr[1] ?? string.Empty : string.Empty, section > 0);
					base.AddText(pageNew, 461, 784, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 472, 780, 4, dateIspr.Count() > 2 ? dateIspr[2] ?? string.Empty : string.Empty, section > 0);

					AddText(pageNew, 19, 820, new[] {"Номер документа, подтверждающего уплату", "налога"}, Params.NormalTextStyle);
					base.AddText(pageNew, 58, 833, "3", Params.LessTextStyle6);
					base.AddText(pageNew, 321, 827, "100", Params.NormalTextStyle);

					// Fields 100 to 120 take the list item at this page's index, so page k shows
					// payment document k and acceptance date k. A shorter list leaves its fields
					// empty and flagged on the remaining pages: with 3 documents and 1 date, pages
					// 2 and 3 show documents only.
					string номДокументаПодтверждающегоУплату = page == null ? string.Empty : page.ДокПдтвУпл == null ? string.Empty : page.ДокПдтвУпл.Count() > section ? Helper.GetPropValue<string>(page.ДокПдтвУпл[section], "НомДокПдтвУпл") ?? string.Empty : string.Empty;
					string датаДокументаПодтверждающегоУплату = page == null ? string.Empty : page.ДокПдтвУпл == null ? string.Empty : page.ДокПдтвУпл.Count() > section ? Helper.GetPropValue<string>(page.ДокПдтвУпл[section], "ДатаДокПдтвУпл") : string.Empty;

					AddFormTable(ref pageNew, Params.TableParams, 358, 818, 22, номДокументаПодтверждающегоУплату.Length > 172 ? номДокументаПодтверждающегоУплату.Substring(0, 172) : номДокументаПодтверждающегоУплату, string.IsNullOrEmpty(номДокументаПодтверждающегоУплату), 1, 6);
					AddFormTable(ref pageNew, Params.TableParams, 16, 854, 40, номДокументаПодтверждающегоУплату.Length > 172 ? номДокументаПодтверждающегоУплату.Substring(172) : string.Empty, string.IsNullOrEmpty(номДокументаПодтверждающегоУплату), 2.5f, 6);
					string[] датаДокументаПодтверждающегоУплатуDate = датаДокументаПодтверждающегоУплату == null ? new string[0] : датаДокументаПодтверждающегоУплату.Split('.');

					AddText(pageNew, 19, 929, new[] {"Дата документа, подтверждающего уплату налога"}, Params.NormalTextStyle);
					base.AddText(pageNew, 302, 928, "3", Params.LessTextStyle6);
					base.AddText(pageNew, 321, 929, "110", Params.NormalTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 358, 922, 2, датаДокументаПодтверждающегоУплатуDate.Any() ? датаДокументаПодтверждающегоУплатуDate[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДокументаПодтверждающегоУплату));
					base.AddText(pageNew, 404, 926, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 415, 922, 2, датаДокументаПодтверждающегоУплатуDate.Count() > 1 ? датаДокументаПодтверждающегоУплатуDate[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДокументаПодтверждающегоУплату));
					base.AddText(pageNew, 461, 926, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 472, 922, 4, датаДокументаПодтверждающегоУплатуDate.Count() > 2 ? датаДокументаПодтверждающегоУплатуDate[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаДокументаПодтверждающегоУплату));

					string датаПринятияНаУчет = page == null ? string.Empty : page.ДатаУчТов == null ? string.Empty : page.ДатаУчТов.Count() > section ? page.ДатаУчТов[section] : string.Empty;
					string[] датаПринятияНаУчетDate = датаПринятияНаУчет == null ? new string[0] : датаПринятияНаУчет.Split('.');

					AddText(pageNew, 19, 958, new[] {"Дата принятия на учет товаров (работ, услуг),", "имущественных прав"}, Params.NormalTextStyle);
					base.AddText(pageNew, 140, 971, "3", Params.LessTextStyle6);
					base.AddText(pageNew, 321, 965, "120", Params.NormalTextStyle);

					AddFormTable(ref pageNew, Params.TableParams, 358, 956, 2, датаПринятияНаУчетDate.Any() ? датаПринятияНаУчетDate[0] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаПринятияНаУчет));
					base.AddText(pageNew, 404, 960, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 415, 956, 2, датаПринятияНаУчетDate.Count() > 1 ? датаПринятияНаУчетDate[1] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаПринятияНаУчет));
					base.AddText(pageNew, 461, 960, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 472, 956, 4, датаПринятияНаУчетDate.Count() > 2 ? датаПринятияНаУчетDate[2] ?? string.Empty : string.Empty, string.IsNullOrEmpty(датаПринятияНаУчет));

					//
					//Футер
					//
					base.AddText(pageNew, 58, 993, "1", Params.LessTextStyle6);
					// Footnotes 1 to 3 explain the superscript markers printed beside the section
					// title, field 001, and fields 100 to 120.
					base.AddText(pageNew, 65, 995, "Заполняется необходимое количество листов данного раздела.", Params.LessTextStyle8);
					base.AddText(pageNew, 58, 1007, "2", Params.LessTextStyle6);
					base.AddText(pageNew, 65, 1009, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
					base.AddText(pageNew, 58, 1021, "3", Params.LessTextStyle6);
					base.AddText(pageNew, 65, 1023, "Заполняется необходимое количество листов с указанными показателями.", Params.LessTextStyle8);

					// Progress runs after every page with 0, and the section it returns replaces
					// PdfSection before the next page is added.
					PdfSection = Progress(PdfSection, 0);
				}

				return true;
			}
			catch (Exception e) {
				throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8 страницы 1: ", e));
			}
		}

		/// <summary>
		/// Формирует отчет (2 страница)
		/// </summary>
		private bool ProcSection2(NDS_1.Файл nds, ФайлДокументКнигаПокупКнПокСтр page, string признСвед8, string номКорр, string сумНдсвсКПк, bool lastPage) {
			try {
				// One page is printed per seller, or a single page when there is no page or seller
				// list; each extra page repeats the entry's other fields, flagged.
				int sectionCount = 1;
				if (page != null && page.СвПрод != null) {
					sectionCount = page.СвПрод.Count();
				}

				for (int section = 0; section < sectionCount; section++) {
					ISectionPage pageNew = PdfSection.AddPage();
					pageNew.Height = Params.PageHeight;
					pageNew.Width = Params.PageWidth;
					IGraphics graph = pageNew.AddCanvas(0, 0);
					graph.Pen = Params.LinePen;

					AddImage(pageNew, Params.Images["page_11"], 60, 18, 88.0f);

					base.AddText(pageNew, 209, 23, "ИНН", Params.NormalTextStyle); //НП/ИНН
					string inn = string.Empty;
					string kpp = string.Empty;
					if (nds != null && nds.Документ != null && nds.Документ.СвНП != null) {
						var ip = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
						if (ip != null) {
							inn = ip.ИННФЛ;
						}
						else {
							var ul = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
							if (ul != null) {
								inn = ul.ИННЮЛ;
								kpp = ul.КПП;
							}
						}
					}
					AddFormTable(ref pageNew, Params.TableParams, 245, 18, 12, inn, false);

					base.AddText(pageNew, 209, 53, "КПП", Params.NormalTextStyle); //КПП
					AddFormTable(ref pageNew, Params.TableParams, 245, 48, 9, kpp, false);

					base.AddText(pageNew, 420, 53, "Стр.", Params.NormalTextStyle); //Стр.
					AddFormTable(ref pageNew, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(CultureInfo.InvariantCulture), false);

					base.AddText(pageNew, 546, 95, "Продолжение раздела 8 декларации", Params.NormalTextStyle10);

					base.AddText(pageNew, 129, 141, "Показатели", Params.ItalicTextStyle);
					base.AddText(pageNew, 159, 164, "1", Params.ItalicTextStyle);
					base.AddText(pageNew, 302, 141, "Код строки", Params.ItalicTextStyle);
					base.AddText(pageNew, 328, 164, "2", Params.ItalicTextStyle);
					base.AddText(pageNew, 509, 141, "Значения показателей", Params.ItalicTextStyle);
					base.AddText(pageNew, 564, 164, "3", Params.ItalicTextStyle);

					AddText(pageNew, 19, 238, new[] {"ИНН / КПП продавца"}, Params.NormalTextStyle);
					base.AddText(pageNew, 322, 237, "130", Params.NormalTextStyle);
					base.AddText(pageNew, 137, 237, "1", Params.LessTextStyle6);
					string innsel = string.Empty;
					string kppsel = string.Empty;
					// Page k shows seller k. Each grid is flagged when its INN or KPP is empty, so
					// a СвУчСдТипСведИП seller always gets a flagged KPP grid.
					if (page != null && page.СвПрод != null && page.СвПрод.Count() > section) {
						var ul = page.СвПрод[section].Item as СвУчСдТипСведИП;
						if (ul != null) {
							innsel = ul.ИННФЛ;
						}
						else {
							var ip = page.СвПрод[section].Item as СвУчСдТипСведЮЛ;
							if (ip != null) {
								innsel = ip.ИННЮЛ;
								kppsel = ip.КПП;
							}
						}
					}
					AddFormTable(ref pageNew, Params.TableParams, 358, 231, 12, innsel, string.IsNullOrEmpty(innsel));
					base.AddText(pageNew, 591, 232, "/", Params.BigTextStyle16);
					AddFormTable(ref pageNew, Params.TableParams, 604, 231, 9, kppsel, string.IsNullOrEmpty(kppsel));

					AddText(pageNew, 19, 312, new[] {"ИНН / КПП посредника (комиссионера, агента,", "экспедитора, застройщика)"}, Params.NormalTextStyle);
					base.AddText(pageNew, 322, 316, "140", Params.NormalTextStyle);
					string innsel2 = string.Empty;
					string kppsel2 = string.Empty;
					// The intermediary is shown only on the entry's first seller page.
					if (page != null && page.СвПос != null && section == 0) {
						var ul = page.СвПос.Item as СвУчСдТипСведИП;
						if (ul != null) {
							innsel2 = ul.ИННФЛ;
						}
						else {
							var ip = page.СвПос.Item as СвУчСдТипСведЮЛ;
							if (ip != null) {
								innsel2 = ip.ИННЮЛ;
								kppsel2 = ip.КПП;
							}
						}
					}
					AddFormTable(ref pageNew, Params.TableParams, 358, 310, 12, innsel2, string.IsNullOrEmpty(innsel2));
					base.AddText(pageNew, 591, 311, "/", Params.BigTextStyle16);
					AddFormTable(ref pageNew, Params.TableParams, 604, 310, 9, kppsel2, string.IsNullOrEmpty(kppsel2));

					AddText(pageNew, 19, 400, new[] {"Номер таможенной декларации"}, Params.NormalTextStyle);
					base.AddText(pageNew, 322, 400, "150", Params.NormalTextStyle);

					var номТД = Helper.GetPropValue<string>(page, "НомТД") ?? string.Empty;
					// The customs declaration number is split at 44 characters, the same way as
					// the seller invoice number.
					AddFormTable(ref pageNew, Params.TableParams, 358, 394, 22, номТД.Length > 44 ? номТД.Substring(0, 44) : номТД, section > 0, 1, 8);
					var номТД2 = номТД.Length > 44 ? номТД.Substring(44) : string.Empty;
					AddFormTable(ref pageNew, Params.TableParams, 16, 428, 40, номТД2, section > 0, 6f, 8);
					AddText(pageNew, 19, 634, new[] {"Код валюты по ОКВ"}, Params.NormalTextStyle);
					base.AddText(pageNew, 322, 634, "160", Params.NormalTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 358, 627, 3, Helper.GetPropValue<string>(page, "ОКВ"), section > 0);

					AddText(pageNew, 19, 709, new[] {"Стоимость покупок по счету-фактуре, разница", "стоимости по корректировочному счету-фактуре", "(включая налог), в валюте счета-фактуры"}, Params.NormalTextStyle);
					base.AddText(pageNew, 322, 712, "170", Params.NormalTextStyle);
					// Amounts are split on '.' into a 17-cell whole part and a 2-cell fraction, so
					// "1500.50" gives "1500" and "50", while "1500" leaves the fraction blank.
					var sellBills = page != null ? Helper.GetPropValue<string>(page, "СтоимПокупВ") ?? string.Empty : string.Empty;
					string[] sellBillsSect = sellBills == null ? new string[0] : sellBills.Split('.');
					AddFormTable(ref pageNew, Params.TableParams, 358, 707, 17, sellBillsSect.Any() ? sellBillsSect[0] : string.Empty, section > 0);
					base.AddText(pageNew, 687, 711, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 698, 707, 2, sellBillsSect.Count() > 1 ? sellBillsSect[1] : string.Empty, section > 0);

					AddText(pageNew, 19, 806, new[] {"Сумма налога по счету-фактуре, разница суммы", "налога по корректировочному счету-фактуре,", "принимаемая к вычету, в рублях и копейках"}, Params.NormalTextStyle);
					base.AddText(pageNew, 322, 810, "180", Params.NormalTextStyle);
					var taxBills = page != null ? Helper.GetPropValue<string>(page, "СумНДСВыч") ?? string.Empty : string.Empty;
					string[] taxBillsSect = taxBills == null ? new string[0] : taxBills.Split('.');
					AddFormTable(ref pageNew, Params.TableParams, 358, 804, 17, taxBillsSect.Any() ? taxBillsSect[0] : string.Empty, section > 0);
					base.AddText(pageNew, 687, 808, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 698, 804, 2, taxBillsSect.Count() > 1 ? taxBillsSect[1] : string.Empty, section > 0);

					AddText(pageNew, 19, 903, new[] {"Сумма налога всего по книге покупок в рублях и", "копейках"}, Params.NormalTextStyle);
					base.AddText(pageNew, 69, 917, "2", Params.LessTextStyle6);
					base.AddText(pageNew, 322, 907, "190", Params.NormalTextStyle);
					// The book total is filled in only on the last seller page of the last entry;
					// every other page gets the flag, as footnote 2 on this page states.
					string totalTaxBills = сумНдсвсКПк ?? string.Empty;
					string[] totalTaxBillsSect = totalTaxBills == null ? new string[0] : totalTaxBills.Split('.');
					AddFormTable(ref pageNew, Params.TableParams, 358, 901, 17, totalTaxBillsSect.Any() ? totalTaxBillsSect[0] : string.Empty, !(section == sectionCount - 1 && lastPage));
					base.AddText(pageNew, 687, 905, ".", Params.TitleTextStyle);
					AddFormTable(ref pageNew, Params.TableParams, 698, 901, 2, totalTaxBillsSect.Count() > 1 ? totalTaxBillsSect[1] : string.Empty, !(section == sectionCount - 1 && lastPage));

					base.AddText(pageNew, 58, 990, "1", Params.LessTextStyle6);
					base.AddText(pageNew, 65, 992, "Заполняется необходимое количество листов с указанным показателем.", Params.LessTextStyle8);
					base.AddText(pageNew, 58, 1004, "2", Params.LessTextStyle6);
					base.AddText(pageNew, 65, 1006, "Указывается на последней странице, на остальных - ставится прочерк.", Params.LessTextStyle8);

					// Uses the same per-page Progress call as ProcSection, with the returned
					// section replacing PdfSection.
					PdfSection = Progress(PdfSection, 0);
				}

				return true;
			}
			catch (Exception e) {
				throw new Exception(Helper.ProcException("Ошибка при обработке раздела 8 страницы 2: ", e));
			}
		}
	}
}
