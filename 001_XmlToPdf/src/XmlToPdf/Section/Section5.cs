/*
 * Counts and draws the pages of form section 5 from the parsed NDS_1 XML (`Файл`). Each page holds
 * up to three operation blocks. `CountPages` adds this section's page count to
 * `Params.TotalPages`, and `ProcSection` later draws the pages for one `СумПер` node. Both use the
 * same rule for skipping a blank section and the same three-entries-per-page split, so their
 * totals should match. Pages are added to `PdfSection`, which is replaced by whatever `Progress`
 * returns after each page.
 */
namespace XmlToPdf.Section
{
	using Infragistics.Documents.Reports.Report;
	using Infragistics.Documents.Reports.Graphics;
	using Infragistics.Documents.Reports.Report.Section;
	using NDS_1;
	using System;
	using System.Linq;
	using XmlToPdf.Helpers;

	public class Section5 : SectionBase
	{
		public Section5(GlobalParams globalParams, Func<ISection, ISection> progress) : base(globalParams, progress)
		{
		}
		/// <summary>
		/// Adds ceil(`СумОпер5` count / 3) pages for each `СумПер` item, or one page when the `НДС`
		/// → `НалВычПред0` → `СумПер` chain has a null. Adds nothing when the section is blank and
		/// blank pages are off.
		/// </summary>
		public void CountPages(Файл nds)
		{
			try
			{ 
				if (Params.BlankPages || !IsBlankSection())
				{
					// Example: two `СумПер` items with 5 and 0 operations give ceil(5/3) +
					// ceil(0/3) = 2 + 0 = 2 pages. An empty item adds none here, yet `ProcSection`
					// still draws one page for it.
					if (nds.Документ.НДС != null && nds.Документ.НДС.НалВычПред0 != null && nds.Документ.НДС.НалВычПред0.СумПер != null)
					{
						foreach(var item in nds.Документ.НДС.НалВычПред0.СумПер)
							Params.TotalPages += (int)Math.Ceiling(item.СумОпер5.Count() / 3.0);
					}
					else
						Params.TotalPages += 1;
				}
			}
			catch (Exception ex)
			{
				// Wraps any failure, including a null `СумОпер5` on an item, with this prefix and
				// the inner exception passed to `Helper.ProcException`.
				throw new Exception(Helper.ProcException("Ошибка при подстчете количества страниц раздела 5: ", ex));
			}

		}

		/// <summary>
		/// Draws the pages for one `СумПер` node. `v8` and `v9` are the values for rows 080 and
		/// 090. Returns false without drawing when the section is blank and blank pages are off,
		/// otherwise true. `node` may be null, in which case every per-node field prints empty.
		/// </summary>
		public bool ProcSection(ISection section, Файл nds, ФайлДокументНДСНалВычПред0СумПер node, ФайлДокументНДСНалВычПред0 rootNode, string v8, string v9)
		{
			try
			{
				if (!Params.BlankPages && IsBlankSection())
				{
					return false;
				}
				PdfSection = section;
				// `N` is the number of operations to print. It stays 1 unless both nodes are
				// present, and an empty list is also raised to 1, so at least one page is always
				// drawn.
				int N = 1;
				if (rootNode != null && node != null)
				{
					N = node.СумОпер5.Count();
					if (N == 0) N = 1;
				}

				// `n` indexes `СумОпер5` and is advanced inside the loop body. Each pass therefore
				// prints one page covering indexes n, n+1 and n+2.
				for (var n = 0; n < N; n++)
				{
					var page = PdfSection.AddPage();
					page.Height = Params.PageHeight;
					page.Width = Params.PageWidth;
					var canvas = page.AddCanvas(0, 0);
					canvas.Pen = Params.LinePen;

					AddImage(page, Params.Images[7], 60, 18, 88, true);
					AddText(page, 209, 23, "ИНН", Params.NormalTextStyle);
					var str = string.Empty;
					var str2 = string.Empty;
					// Uses the individual taxpayer's INN, or the legal entity's INN and KPP. Any
					// other `Item` type leaves both cells empty.
					if (nds.Документ.СвНП != null)
					{
						var v1 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПФЛ;
						if (v1 != null)
						{
							str = v1.ИННФЛ;
						}
						else
						{
							var v2 = nds.Документ.СвНП.Item as ФайлДокументСвНПНПЮЛ;
							if (v2 != null)
							{
								str = v2.ИННЮЛ;
								str2 = v2.КПП;
							}
						}
					}
					AddFormTable(ref page, Params.TableParams, 245, 18, 12, str, false);
					AddText(page, 209, 53, "КПП", Params.NormalTextStyle);
					AddFormTable(ref page, Params.TableParams, 245, 48, 9, str2, false);

					AddText(page, 420, 53, "Стр.", Params.NormalTextStyle);
					// The page number is formatted with the invariant culture so the digit cells
					// get plain ASCII digits.
					AddFormTable(ref page, Params.TableParams, 453, 48, 3, Params.PageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture), false);

					AddText(page, 0, 99, new[] { "Раздел 5. Расчет суммы налоговых вычетов по операциям по реализации товаров (работ, услуг),", "обоснованность применения налоговой ставки 0 процентов по которым ранее документально подтверждена", "(не подтверждена)" }, Params.LessTitleTextStyle, Infragistics.Documents.Reports.Report.TextAlignment.Center);

					AddText(page, 457, 129, "1", Params.BoldTextStyle6);

					AddText(page, 236, 156, "Показатели", Params.LessTextStyle8);
					AddText(page, 253, 172, "1", Params.LessTextStyle8);

					AddText(page, 493, 156, "Код строки", Params.LessTextStyle8);
					AddText(page, 517, 172, "2", Params.LessTextStyle8);

					AddText(page, 590, 156, "Значения показателей", Params.LessTextStyle8);
					AddText(page, 658, 172, "3", Params.LessTextStyle8);

					AddText(page, 19, 196, new[] { "Отчетный год" }, Params.NormalTextStyle);
					AddText(page, 510, 196, "010", Params.NormalTextStyle);
					AddFormTable(ref page, Params.TableParams, 547, 190, 4, Helper.GetPropValue<string>(node, "ОтчетГод"), false);

					AddText(page, 19, 229, new[] { "Налоговый период (код)" }, Params.NormalTextStyle);
					AddText(page, 510, 229, "020", Params.NormalTextStyle);
					// The period enum is printed through its XML enum attribute value, not its
					// member name.
					AddFormTable(ref page, Params.TableParams, 547, 223, 2, node == null ? string.Empty : Helper.GetXmlEnumAttributeValueFromEnum<ФайлДокументНДСНалВычПред0СумПерПериод>(node.Период), false);

					AddText(page, 19, 934, new[] { "Сумма налога, принимаемая к вычету, по операциям, обоснованность применения", "налоговой ставки 0 процентов по которым документально подтверждена в", "предыдущих налоговых периодах, исчисленная к возмещению по разделу 5" }, Params.NormalTextStyle);
					AddText(page, 510, 946, "080", Params.NormalTextStyle);
					AddText(page, 451, 961, "2", Params.LessTextStyle6);
					AddFormTable(ref page, Params.TableParams, 547, 940, 12, v8, false);

					AddText(page, 19, 984, new[] { "Сумма налога, принимаемая к вычету, по операциям, обоснованность применения", "налоговой ставки 0 процентов по которым документально не подтверждена в", "предыдущих налоговых периодах, исчисленная к возмещению по разделу 5" }, Params.NormalTextStyle);
					AddText(page, 510, 988, "090", Params.NormalTextStyle);
					AddText(page, 451, 1011, "2", Params.LessTextStyle6);
					AddFormTable(ref page, Params.TableParams, 547, 982, 12, v9, false);

					// Three operation blocks, each 224 units below the previous one. Each block
					// reads `СумОпер5[n]`, and indexes past the end print empty cells.
					for (var i = 0; i < 3; i++)
					{
						AddText(page, 19, 274 + i * 224, new[] { "Код операции" }, Params.NormalTextStyle);
						AddText(page, 510, 274 + i * 224, "030", Params.NormalTextStyle);
						AddFormTable(ref page, Params.TableParams, 547, 268 + i * 224, 7, node == null ? string.Empty : node.СумОпер5.Count() > n ? Helper.GetPropValue<string>(node.СумОпер5[n], "КодОпер") : string.Empty, false);
						AddText(page, 19, 296 + i * 224, new[] { "По операциям, обоснованность применения налоговой ставки 0 процентов по", "которым документально подтверждена в предыдущих налоговых периодах:" }, Params.NormalTextStyle);
						AddText(page, 38, 331 + i * 224, new[] { "Налоговая база" }, Params.NormalTextStyle);
						AddText(page, 510, 331 + i * 224, "040", Params.NormalTextStyle);
						AddFormTable(ref page, Params.TableParams, 547, 325 + i * 224, 12, node == null ? string.Empty : node.СумОпер5.Count() > n ? Helper.GetPropValue<string>(node.СумОпер5[n], "НалБазаПод") : string.Empty, false);
						AddText(page, 38, 363 + i * 224, new[] { "Налоговые вычеты" }, Params.NormalTextStyle);
						AddText(page, 510, 363 + i * 224, "050", Params.NormalTextStyle);
						AddFormTable(ref page, Params.TableParams, 547, 357 + i * 224, 12, node == null ? string.Empty : node.СумОпер5.Count() > n ? Helper.GetPropValue<string>(node.СумОпер5[n], "НалВычПод") : string.Empty, false);
						AddText(page, 19, 385 + i * 224, new[] { "По операциям, обоснованность применения налоговой ставки 0 процентов по", "которым документально не подтверждена в предыдущих налоговых периодах:" }, Params.NormalTextStyle);
						AddText(page, 38, 421 + i * 224, new[] { "Налоговая база" }, Params.NormalTextStyle);
						AddText(page, 510, 421 + i * 224, "060", Params.NormalTextStyle);
						AddFormTable(ref page, Params.TableParams, 547, 415 + i * 224, 12, node == null ? string.Empty : node.СумОпер5.Count() > n ? Helper.GetPropValue<string>(node.СумОпер5[n], "НалБазаНеПод") : string.Empty, false);
						AddText(page, 38, 453 + i * 224, new[] { "Налоговые вычеты" }, Params.NormalTextStyle);
						AddText(page, 510, 453 + i * 224, "070", Params.NormalTextStyle);
						AddFormTable(ref page, Params.TableParams, 547, 447 + i * 224, 12, node == null ? string.Empty : node.СумОпер5.Count() > n ? Helper.GetPropValue<string>(node.СумОпер5[n], "НалВычНеПод") : string.Empty, false);
						// Advances to the next operation after each block, so the three blocks
						// show consecutive entries.
						n++;
					}
					// Undoes the extra step after the third block, because the outer `for` adds
					// one more. Trace for N = 5: page 1 uses 0–2, n becomes 3 then 2 then 3; page
					// 2 uses 3–5 (5 is empty), n becomes 6 then 5 then 6, and the loop stops.
					n--;
					// Clears rows 080 and 090 after the first page. Only the first page shows
					// them, as footnote 2 on the page says.
					v8 = string.Empty;
					v9 = string.Empty;
					AddText(page, 58, 1078, "1", Params.LessTextStyle6);
					AddText(page, 65, 1080, "Заполняется необходимое количество листов данного раздела", Params.LessTextStyle8);
					AddText(page, 58, 1092, "2", Params.LessTextStyle6);
					AddText(page, 65, 1094, "Указывается на первой странице, на остальных - ставится прочерк.", Params.LessTextStyle8);
					// Hands the finished page to the caller's callback and continues with the
					// section it returns.
					PdfSection = Progress(PdfSection);
				}
				return true;
			}
			catch (Exception ex)
			{
				// Wraps drawing failures with a section 5 prefix and the original exception.
				throw new Exception(Helper.ProcException("Ошибка при обработке раздела 5: ", ex));
			}
		}

	}
}
