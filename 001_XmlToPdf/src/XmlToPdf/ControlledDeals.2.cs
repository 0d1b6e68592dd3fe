/*
 * Turns an XML file of controlled-deal notifications into PDF output: the XML is parsed into a
 * ControlledDealFile object tree, and ControlledDealsReport renders that tree. The path-based
 * Convert opens the input, wraps the caller's filename callback as an output-stream factory and
 * hands both to the stream-based Convert. That overload configures an XmlReader and finds the
 * first "Файл" element. A chain of static proc* methods then walks it, each consuming one element
 * subtree, copying known attributes into fields and sending known child elements to the next
 * method. The terminate flag is the only instance state; Cancel sets it and the report reads it by
 * reference.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using XmlToPdf;
using Delimon.Win32.IO;

namespace XmlToPdf
{
	/// <summary>
	/// Implements IXmlToPdf for the controlled-deal XML layout; parsing is done entirely by static
	/// methods, so an instance carries only the cancellation flag.
	/// </summary>
	public class ControlledDeals : IXmlToPdf
	{
        /// <summary>
        /// Cancellation flag passed by reference into CreateReport, so a later Cancel call changes
        /// the value the running report sees. Nothing here sets it back to false, so after Cancel
        /// every later Convert on the same instance starts with it already true.
        /// </summary>
        private bool terminate = false;

        /// <summary>
        /// Path-based entry point: resolves the input path, builds an output-stream factory from
        /// NextOutputFilename and delegates to the stream overload. Returns whatever the report
        /// returns.
        /// </summary>
        public bool Convert(string InputFile, string OutputFile, UpdateProgress Progress, GetNextOutputFilename NextOutputFilename, int PagesPerPDF, UpdateProgressFiles ProgressFiles, bool BlankPages)
        {
            // Resolves the input to an absolute path. File and Path here come from
            // Delimon.Win32.IO, because System.IO is not imported; the stream overload names
            // System.IO.Stream explicitly for the same reason.
            InputFile = Path.GetFullPath(InputFile);
            // Each call to the factory asks NextOutputFilename for a name, using the same four
            // arguments the report passes, and opens that file write-only with no sharing.
            // FileMode.Create empties an existing file of that name. Nothing in this method
            // disposes the streams the factory returns.
            var next_stream = new GetNextOutputStream((int page, int limit, int fileNumber, int totalFiles) => File.Open(NextOutputFilename(page, limit, fileNumber, totalFiles), FileMode.Create, FileAccess.Write, FileShare.None));
            // Input is opened read-only and shared for reading only; the using block keeps it open
            // until the report has finished and the result is returned.
            using (var input = File.Open(InputFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The return happens inside the using block, so the input stream is disposed only
                // after the stream overload has finished both parsing and reporting.
                return this.Convert(input, Progress, next_stream, PagesPerPDF, ProgressFiles, BlankPages);
            }
        }

        /// <summary>
        /// Parses the whole input into a ControlledDealFile first, then renders it; parsing fully
        /// finishes, and its reader is disposed, before report creation starts.
        /// </summary>
        public bool Convert(System.IO.Stream InputStream, UpdateProgress Progress, GetNextOutputStream NextOutputStream, int PagesPerPDF, UpdateProgressFiles ProgressFiles, bool BlankPages)
        {
            ControlledDealFile file = null;
            // Whitespace, comment and processing-instruction nodes are never produced with these
            // settings, so the child loops below only need to skip text and end tags when looking
            // for elements.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
			// Malformed XML makes the reader throw XmlException from any Read call in the parse
			// chain; nothing here catches it, so it reaches the caller of Convert.
			using (var reader = XmlReader.Create(InputStream, settings))
            {
                // When no "Файл" element exists, file is null and that null goes straight into
                // CreateReport.
                file = parseControlledDeal(reader);
            }

            // A fresh report object is made per call; only the terminate field is shared across
            // calls on this instance.
            var report = new ControlledDealsReport();
            // terminate is passed by ref, so the report reads this object's field directly rather
            // than a copy taken at call time.
            return report.CreateReport(file, ref terminate, Progress, NextOutputStream, PagesPerPDF, ProgressFiles, BlankPages);
        }

        /// <summary>
        /// Requests cancellation by setting the shared flag; it has effect only where CreateReport
        /// checks the flag.
        /// </summary>
        public void Cancel()
        {
            terminate = true;
        }

        /// <summary>
        /// Scans forward through the whole document, at any depth, for the first start tag named
        /// "Файл". Parses that element's subtree and returns at once. Any later "Файл" elements are
        /// never read. Returns null if the stream ends without one.
        /// </summary>
        static ControlledDealFile parseControlledDeal(XmlReader reader)
        {
            while (reader.Read())
            {
                // The NodeType check makes sure an end tag named "Файл" is not mistaken for the
                // start.
                if ("Файл" == reader.Name && XmlNodeType.Element == reader.NodeType)
                {
                    // ReadSubtree gives a reader limited to this element, so procDealFile cannot
                    // read past its closing tag.
                    return procDealFile(reader.ReadSubtree());
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the top-level ControlledDealFile from one "Файл" subtree. This shows the pattern
        /// every proc* method follows: check the first node, copy attributes by name, then dispatch
        /// child elements to their own parsers.
        /// </summary>
        static ControlledDealFile procDealFile(XmlReader reader)
        {
            // A fresh subtree reader starts before its first node, so one Read lands on the
            // element itself. Any other first node means the method was handed the wrong subtree,
            // and it throws ArgumentException.
            if (!reader.Read() || "Файл" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealFile();
            // MoveToNextAttribute walks every attribute of the current element in document order.
            // Unknown attribute names fall through the switch and are ignored. If an attribute
            // repeats, the last value wins. Missing attributes leave the field at its default.
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ИдФайл":
                        result.FileId = reader.Value;
                        break;
                    case "ВерсПрог":
                        result.Software = reader.Value;
                        break;
                    case "ВерсФорм":
                        result.Format = reader.Value;
                        break;
                    case "ИдФайлИсх":
                        result.SourceFileId = reader.Value;
                        break;
                    case "ИдФайлПерв":
                        result.FirstFileId = reader.Value;
                        break;
                    case "КолФайл":
                        // Convert.ToInt64 throws FormatException for non-numeric text, including
                        // an empty string, and OverflowException past the Int64 range. Either
                        // aborts the whole parse.
                        result.FileCount = System.Convert.ToInt64(reader.Value);
                        break;
                    case "НомФайл":
                        result.FileNumber = System.Convert.ToInt64(reader.Value);
                        break;
                }
            }

            // Read from the last attribute goes on to the next node after the element's start tag,
            // so this loop visits the element's content until the subtree reader runs out.
            while (reader.Read())
            {
                // Only start tags are dispatched. Text, CDATA and end tags are skipped, and
                // elements with unlisted names are skipped too, though their descendants are still
                // visited by this loop.
                if (XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "Документ":
                        // Only one document is kept. If "Документ" appears more than once, each
                        // one is parsed and the last replaces the earlier ones.
                        result.Document = procDealDocument(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Parses a "Документ" element: its header attributes, then the payer, signer and
        /// notification children. The three children may come in any order, and any of them may be
        /// missing, leaving that property null.
        /// </summary>
        static ControlledDealDocument procDealDocument(XmlReader reader)
        {
            // Same entry guard as procDealFile. Every proc* method requires its subtree reader to
            // open on the element it is named for.
            if (!reader.Read() || "Документ" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealDocument();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "КНД":
                        result.KND = reader.Value;
                        break;
                    case "ДатаДок":
                        result.Date = reader.Value;
                        break;
                    case "ОтчетГод":
                        result.Year = reader.Value;
                        break;
                    case "КодНО":
                        result.CodeNO = reader.Value;
                        break;
                    case "НомКорр":
                        result.CorrNumber = reader.Value;
                        break;
                    case "ПоМесту":
                        result.Place = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
                // The whitespace test never matches with IgnoreWhitespace on and is covered by the
                // Element test anyway. The effective rule is that only start tags are dispatched.
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "СвНП":
                        // Each child parser gets its own subtree reader. When that reader is
                        // exhausted, the outer reader is left at the child's end, and the loop
                        // continues with the next sibling.
                        result.Payer = procDealPayer(reader.ReadSubtree());
                        break;
                    case "Подписант":
                        result.Signer = procDealSigner(reader.ReadSubtree());
                        break;
                    case "УвКонтрСд":
                        result.Notification = procDealNotification(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Parses the payer details ("СвНП"): contact and classifier attributes, plus either or
        /// both of the organisation ("НПЮЛ") and individual ("НПФЛ") children, each stored in its
        /// own property.
        /// </summary>
        static ControlledDealPayerDetails procDealPayer(XmlReader reader)
        {
            if (!reader.Read() || "СвНП" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealPayerDetails();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ОКАТО":
                        result.OKATO = reader.Value;
                        break;
                    case "ОКВЭД":
                        result.OKVED = reader.Value;
                        break;
                    case "Тлф":
                        result.Phone = reader.Value;
                        break;
                    case "E-mail":
                        result.Email = reader.Value;
                        break;
                }
            }

            // Same child-dispatch loop; the two payer kinds are not exclusive here, so a document
            // holding both fills both properties.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "НПЮЛ":
                        result.UlInfo = procDealUlInfo(reader.ReadSubtree());
                        break;
                    case "НПФЛ":
                        result.FlInfo = procDealFlInfo(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Parses the organisation payer ("НПЮЛ"): name, INN and KPP attributes plus an optional
        /// reorganisation child "СвРеоргЮЛ".
        /// </summary>
        static ControlledDealULInfo procDealUlInfo(XmlReader reader)
        {
            if (!reader.Read() || "НПЮЛ" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealULInfo();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "НаимОрг":
                        result.Name = reader.Value;
                        break;
                    case "ИННЮЛ":
                        result.INN = reader.Value;
                        break;
                    case "КПП":
                        result.KPP = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "СвРеоргЮЛ":
                        result.ReorgInfo = procDealUlReorgInfo(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Leaf parser for "СвРеоргЮЛ": it has no child elements of interest, so only attributes
        /// are read.
        /// </summary>
        static ControlledDealULReorgInfo procDealUlReorgInfo(XmlReader reader)
        {
            if (!reader.Read() || "СвРеоргЮЛ" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealULReorgInfo();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ФормРеорг":
                        result.Form = reader.Value;
                        break;
                    case "ИННЮЛ":
                        result.INN = reader.Value;
                        break;
                    case "КПП":
                        result.KPP = reader.Value;
                        break;
                }
            }

            // Drains the rest of the subtree. Any nested content is consumed and ignored, so the
            // caller's reader resumes after this element.
            while (reader.Read()) { }

            return result;
        }

        /// <summary>
        /// Parses the individual payer ("НПФЛ"). It has no attributes of its own; the name, INN and
        /// personal data come from child elements.
        /// </summary>
        static ControlledDealFLInfo procDealFlInfo(XmlReader reader)
        {
            if (!reader.Read() || "НПФЛ" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealFLInfo();
            // Read is called straight away, without an attribute loop, since nothing on "НПФЛ"
            // itself is kept.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "ФИО":
                        result.FIO = procDealFIO(reader.ReadSubtree());
                        break;
                    case "ИННФЛ":
                        // INN is carried as element text, not as an attribute. ReadString returns
                        // the element's text content and leaves the reader on its end tag, which
                        // the loop then reads past.
                        result.INN = reader.ReadString();
                        break;
                    case "СвФЛ":
                        result.FlData = procDealFLData(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Parses a "ФИО" element (last name, first name, patronymic as attributes). It is shared
        /// by the individual payer, the signer and individual deal participants. Unlike the other
        /// leaf parsers, it stops on an explicit end condition instead of draining until Read
        /// returns false.
        /// </summary>
        static ControlledDealFIO procDealFIO(XmlReader reader)
        {
            if (!reader.Read() || "ФИО" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            // Depth of the "ФИО" start tag, remembered before the attribute loop moves the reader
            // onto attributes, which have a greater depth.
            int fioDepth = reader.Depth;
            var result = new ControlledDealFIO();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "Фамилия":
                        result.LastName = reader.Value;
                        break;
                    case "Имя":
                        result.FirstName = reader.Value;
                        break;
                    case "Отчество":
                        result.Patronymic = reader.Value;
                        break;
                }
            }

            // Keeps reading until the reader stands on an end tag shallower than "ФИО". In
            // practice one of the two breaks inside ends the loop first.
            while (XmlNodeType.EndElement != reader.NodeType || fioDepth <= reader.Depth)
            {
                // For a self-closing "<ФИО .../>" there is no end tag, so the subtree reader
                // reports end of input right after the attributes, and this break is the exit.
                if (!reader.Read()) break;
                // For an element with content, the loop exits on the matching "ФИО" end tag.
                // Nested content is skipped without being read.
                if ("ФИО" == reader.Name && XmlNodeType.EndElement == reader.NodeType) break;
            }

            return result;
        }

        /// <summary>
        /// Parses personal data "СвФЛ": birth, citizenship and status attributes, plus an identity
        /// document, a domestic address and a foreign address as optional children. It is shared by
        /// the individual payer and individual deal participants.
        /// </summary>
        static ControlledDealFLData procDealFLData(XmlReader reader)
        {
            if (!reader.Read() || "СвФЛ" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealFLData();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ДатаРожд":
                        result.BirthData = reader.Value;
                        break;
                    case "МестоРожд":
                        result.BirthPlace = reader.Value;
                        break;
                    case "НалГражд":
                        result.Citizenship = reader.Value;
                        break;
                    case "ОКСМ":
                        result.OKSM = reader.Value;
                        break;
                    case "СтатусНП":
                        result.Status = reader.Value;
                        break;
                }
            }

            // Each of the three children fills its own property. A repeated child overwrites the
            // earlier one.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "УдЛичнФЛ":
                        result.FlDocument = procDealFLDocument(reader.ReadSubtree());
                        break;
                    case "СвАдрРФ":
                        result.FlAddress = procDealFLAddress(reader.ReadSubtree());
                        break;
                    case "АдрИн":
                        result.ForeignAddress = procDealForeignAddress(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Leaf parser for the identity document "УдЛичнФЛ": four attributes, nothing nested is
        /// kept.
        /// </summary>
        static ControlledDealFLDocument procDealFLDocument(XmlReader reader)
        {
            if (!reader.Read() || "УдЛичнФЛ" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealFLDocument();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "КодВидДок":
                        result.DocTypeCode = reader.Value;
                        break;
                    case "СерНомДок":
                        result.SerialNumber = reader.Value;
                        break;
                    case "ДатаДок":
                        result.Date = reader.Value;
                        break;
                    case "ВыдДок":
                        result.Place = reader.Value;
                        break;
                }
            }

            // Consumes the rest of the element so the caller continues with the next sibling of
            // "УдЛичнФЛ".
            while (reader.Read()) { }

            return result;
        }

        /// <summary>
        /// Parses "СвАдрРФ": one address-type attribute and a nested "АдрРФ" child holding the
        /// actual address fields.
        /// </summary>
        static ControlledDealFLAddress procDealFLAddress(XmlReader reader)
        {
            if (!reader.Read() || "СвАдрРФ" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealFLAddress();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ПрАдр":
                        result.AddressType = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "АдрРФ":
                        result.Address = procDealAddressRF(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Leaf parser for "АдрРФ", copying the address attributes (index, region code, area, city,
        /// settlement, street, building, housing, apartment) as plain strings. None of them is
        /// validated or parsed as a number.
        /// </summary>
        static ControlledDealAddressRF procDealAddressRF(XmlReader reader)
        {
            if (!reader.Read() || "АдрРФ" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealAddressRF();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "Индекс":
                        result.Index = reader.Value;
                        break;
                    case "КодРегион":
                        result.RegionCode = reader.Value;
                        break;
                    case "Район":
                        result.Area = reader.Value;
                        break;
                    case "Город":
                        result.City = reader.Value;
                        break;
                    case "НаселПункт":
                        result.Settlement = reader.Value;
                        break;
                    case "Улица":
                        result.Street = reader.Value;
                        break;
                    case "Дом":
                        result.Building = reader.Value;
                        break;
                    case "Корпус":
                        result.Housing = reader.Value;
                        break;
                    case "Кварт":
                        result.Apartment = reader.Value;
                        break;
                }
            }

            // Drains the remainder of "АдрРФ", so nothing nested inside it is read.
            while (reader.Read()) { }

            return result;
        }

        /// <summary>
        /// Leaf parser for a foreign address "АдрИн": a country classifier attribute and a
        /// free-text address attribute.
        /// </summary>
        static ControlledDealForeignAddress procDealForeignAddress(XmlReader reader)
        {
            if (!reader.Read() || "АдрИн" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealForeignAddress();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ОКСМ":
                        result.OKSM = reader.Value;
                        break;
                    case "АдрИнТекст":
                        result.Address = reader.Value;
                        break;
                }
            }

            while (reader.Read()) { }

            return result;
        }

        /// <summary>
        /// Parses the signer "Подписант": a signer-type attribute, an optional "ФИО" and an
        /// optional representative "СвПред". Which of them are present is not checked here.
        /// </summary>
        static ControlledDealSigner procDealSigner(XmlReader reader)
        {
            if (!reader.Read() || "Подписант" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealSigner();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ПрПодп":
                        result.SignerType = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    // Reuses the shared "ФИО" parser, which works inside a subtree reader like
                    // every other child parser.
                    case "ФИО":
                        result.FIO = procDealFIO(reader.ReadSubtree());
                        break;
                    case "СвПред":
                        result.Representative = procDealRepresentative(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Leaf parser for the representative "СвПред": document name and organisation name
        /// attributes.
        /// </summary>
        static ControlledDealRepresentative procDealRepresentative(XmlReader reader)
        {
            if (!reader.Read() || "СвПред" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealRepresentative();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "НаимДок":
                        result.DocName = reader.Value;
                        break;
                    case "НаимОрг":
                        result.OrgName = reader.Value;
                        break;
                }
            }

            while (reader.Read()) { }

            return result;
        }

        /// <summary>
        /// Parses the notification "УвКонтрСд" into a list of deal records, one per "СвКонтрСд"
        /// child, kept in document order.
        /// </summary>
        static ControlledDealNotification procDealNotification(XmlReader reader)
        {
            if (!reader.Read() || "УвКонтрСд" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealNotification();
            // The list is created before any children are read. A notification with no deals
            // therefore yields an empty list, never null.
            result.Datas = new List<ControlledDealInfo>();
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "СвКонтрСд":
                        // Unlike single-valued children, repeated "СвКонтрСд" elements are all
                        // kept; each is appended in the order it appears.
                        result.Datas.Add(procDealInfo(reader.ReadSubtree()));
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Parses one controlled deal "СвКонтрСд": its sequence number, its reason, deal data and
        /// income/outcome children, and three repeatable lists for deal subjects, participating
        /// organisations and participating individuals.
        /// </summary>
        static ControlledDealInfo procDealInfo(XmlReader reader)
        {
            if (!reader.Read() || "СвКонтрСд" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealInfo();
            // All three lists start empty, so a deal with no subjects or participants has empty
            // lists, never null ones.
            result.Subjects = new List<ControlledDealSubject>();
            result.Organizations = new List<ControlledDealPartOrganization>();
            result.FLs = new List<ControlledDealPartFL>();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "НомПорСд":
                        // Sequence number parsed as Int64. A non-numeric value throws
                        // FormatException and ends the whole parse.
                        result.Number = System.Convert.ToInt64(reader.Value);
                        break;
                }
            }

            // Reason, deal data and income/outcome are single-valued, so the last one wins.
            // Subjects, organisations and individuals accumulate in document order.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "ОснКонтрСд":
                        result.Reason = procDealReason(reader.ReadSubtree());
                        break;
                    case "КонтрСд":
                        result.DealData = procDealDate(reader.ReadSubtree());
                        break;
                    case "ДохРасхСд":
                        result.IncomeOutcome = procDealIncomeOutcome(reader.ReadSubtree());
                        break;
                    case "СвПредмСд":
                        // Each "СвПредмСд" becomes one ControlledDealSubject, which itself may
                        // carry several "ПерПредСд" entries.
                        result.Subjects.Add(procDealSubject(reader.ReadSubtree()));
                        break;
                    case "СвОргУчаст":
                        result.Organizations.Add(procDealPartOrganization(reader.ReadSubtree()));
                        break;
                    case "СвФЛУчаст":
                        result.FLs.Add(procDealPartFL(reader.ReadSubtree()));
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Parses the deal reason "ОснКонтрСд": an interdependence attribute and up to two optional
        /// children, "Осн105.14" and "ОснРФ105.14", each stored separately.
        /// </summary>
        static ControlledDealReason procDealReason(XmlReader reader)
        {
            if (!reader.Read() || "ОснКонтрСд" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealReason();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ВзЗавис":
                        result.Interdependence = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    // The element names contain a dot, which is legal in XML names and is matched
                    // literally here.
                    case "Осн105.14":
                        result.Reason10514 = procDealReason10514(reader.ReadSubtree());
                        break;
                    case "ОснРФ105.14":
                        result.Reason10514RF = procDealReason10514RF(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Leaf parser for "Осн105.14": four string attributes, stored as written, with no
        /// interpretation of their values.
        /// </summary>
        static ControlledDealReason10514 procDealReason10514(XmlReader reader)
        {
            if (!reader.Read() || "Осн105.14" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealReason10514();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "Осн121":
                        result.Reason121 = reader.Value;
                        break;
                    case "Осн122":
                        result.Reason122 = reader.Value;
                        break;
                    case "Осн123":
                        result.Reason123 = reader.Value;
                        break;
                    case "Осн124":
                        result.Reason124 = reader.Value;
                        break;
                }
            }

            while (reader.Read()) { }

            return result;
        }

        /// <summary>
        /// Leaf parser for "ОснРФ105.14": five string attributes, stored as written.
        /// </summary>
        static ControlledDealReason10514RF procDealReason10514RF(XmlReader reader)
        {
            if (!reader.Read() || "ОснРФ105.14" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealReason10514RF();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "Осн131":
                        result.Reason131 = reader.Value;
                        break;
                    case "Осн132":
                        result.Reason132 = reader.Value;
                        break;
                    case "Осн133":
                        result.Reason133 = reader.Value;
                        break;
                    case "Осн134":
                        result.Reason134 = reader.Value;
                        break;
                    case "Осн135":
                        result.Reason135 = reader.Value;
                        break;
                }
            }

            while (reader.Read()) { }

            return result;
        }

        /// <summary>
        /// Parses the deal data "КонтрСд": pricing codes and their comment attributes, a
        /// participant count, and an optional "КодИстИнф" child with source codes.
        /// </summary>
        static ControlledDealData procDealDate(XmlReader reader)
        {
            if (!reader.Read() || "КонтрСд" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealData();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ГрупОС":
                        result.Group = reader.Value;
                        break;
                    case "КодНаимСд":
                        result.NameCode = reader.Value;
                        break;
                    case "КодСторСд":
                        result.SideCode = reader.Value;
                        break;
                    case "ПрОпрЦен":
                        result.PriceAttribute = reader.Value;
                        break;
                    case "КомПрОпрЦен":
                        result.PriceAttributeComment = reader.Value;
                        break;
                    case "КодОпрЦен":
                        result.PriceCode = reader.Value;
                        break;
                    case "КомКодОпрЦен":
                        result.PriceCodeComment = reader.Value;
                        break;
                    case "КодМетЦен":
                        result.PriceMethodCode = reader.Value;
                        break;
                    case "КомКодМетЦен":
                        result.PriceMethodCodeComment = reader.Value;
                        break;
                    case "КолУчСд":
                        // The participant count is the only numeric field here; its comment
                        // attribute stays a string, so only "КолУчСд" can fail with
                        // FormatException.
                        result.Participants = System.Convert.ToInt64(reader.Value);
                        break;
                    case "КомКолУчСд":
                        result.ParticipantsComment = reader.Value;
                        break;
                }
            }

            // Only "КодИстИнф" is recognised as a child; anything else inside "КонтрСд" is passed
            // over.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "КодИстИнф":
                        result.SourceCode = procDealSourceCode(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Leaf parser for "КодИстИнф": nine source attributes, each kept as a string, with missing
        /// ones left at their default.
        /// </summary>
        static ControlledDealSourceCode procDealSourceCode(XmlReader reader)
        {
            if (!reader.Read() || "КодИстИнф" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealSourceCode();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "Ист251":
                        result.Source251 = reader.Value;
                        break;
                    case "Ист252":
                        result.Source252 = reader.Value;
                        break;
                    case "Ист253":
                        result.Source253 = reader.Value;
                        break;
                    case "Ист254":
                        result.Source254 = reader.Value;
                        break;
                    case "Ист255":
                        result.Source255 = reader.Value;
                        break;
                    case "Ист256":
                        result.Source256 = reader.Value;
                        break;
                    case "Ист257":
                        result.Source257 = reader.Value;
                        break;
                    case "Ист258":
                        result.Source258 = reader.Value;
                        break;
                    case "Ист259":
                        result.Source259 = reader.Value;
                        break;
                }
            }

            while (reader.Read()) { }

            return result;
        }

        /// <summary>
        /// Leaf parser for "ДохРасхСд": four sums, all parsed as Int64. A fractional value such as
        /// "10.5" throws FormatException here; no rounding is done.
        /// </summary>
        static ControlledDealIncomeOutcome procDealIncomeOutcome(XmlReader reader)
        {
            if (!reader.Read() || "ДохРасхСд" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealIncomeOutcome();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "СумДохСд":
                        // Each sum is converted independently. Any absent attribute leaves its
                        // field at zero, which cannot be told apart from an explicit "0".
                        result.IncomeSumm = System.Convert.ToInt64(reader.Value);
                        break;
                    case "СумДохСдРег":
                        result.IncomeRegSumm = System.Convert.ToInt64(reader.Value);
                        break;
                    case "СумРасхСд":
                        result.OutcomeSumm = System.Convert.ToInt64(reader.Value);
                        break;
                    case "СумРасхСдРег":
                        result.OutcomeRegSumm = System.Convert.ToInt64(reader.Value);
                        break;
                }
            }

            while (reader.Read()) { }

            return result;
        }

        /// <summary>
        /// Parses a deal subject "СвПредмСд": its type attribute and a list of "ПерПредСд" entries.
        /// </summary>
        static ControlledDealSubject procDealSubject(XmlReader reader)
        {
            if (!reader.Read() || "СвПредмСд" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealSubject();
            // The entry list is created up front, so a subject without entries has an empty list.
            result.SubjectDatas = new List<ControlledDealSubjectData>();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ТипПредСд":
                        result.SubjectType = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "ПерПредСд":
                        result.SubjectDatas.Add(procDealSubjectData(reader.ReadSubtree()));
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Parses one subject entry "ПерПредСд": classifier codes, contract number and date,
        /// quantities and prices, plus optional send and receive places.
        /// </summary>
        static ControlledDealSubjectData procDealSubjectData(XmlReader reader)
        {
            if (!reader.Read() || "ПерПредСд" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealSubjectData();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "НаимПредСд":
                        result.Name = reader.Value;
                        break;
                    case "ТНВЭД":
                        result.TNVED = reader.Value;
                        break;
                    case "ОКП":
                        result.OKP = reader.Value;
                        break;
                    case "ОКВЭД":
                        result.OKVED = reader.Value;
                        break;
                    case "НомУчСд":
                        // Participant number as Int64, with the same FormatException and
                        // OverflowException rules as the other integer fields.
                        result.ParticipantNumber = System.Convert.ToInt64(reader.Value);
                        break;
                    case "НомДог":
                        result.DogNumber = reader.Value;
                        break;
                    case "ДатаДог":
                        result.DogDate = reader.Value;
                        break;
                    case "ОКСМ":
                        result.OKSM = reader.Value;
                        break;
                    case "КодУсловПост":
                        result.ShipmentCode = reader.Value;
                        break;
                    case "ОКЕИ":
                        result.OKEI = reader.Value;
                        break;
                    case "Количество":
                        // Decimals use InvariantCulture, so "." is always the decimal separator
                        // whatever the machine culture. For example, "12.50" becomes 12.50m, while
                        // "12,50" fails to parse or is read as 1250, depending on Convert's
                        // invariant number style.
                        result.Quantity = System.Convert.ToDecimal(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "ЦенаЕдин":
                        result.PriceSingle = System.Convert.ToDecimal(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "СтоимИтог":
                        result.PriceTotal = System.Convert.ToDecimal(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "ДатаСовСд":
                        result.DealDate = reader.Value;
                        break;
                }
            }

            // The two place children share one parser but land in different properties, chosen by
            // element name.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "МестОтпрТов":
                        // procDealPlace accepts either element name, so the same method serves
                        // both "МестОтпрТов" and "МестСовСд".
                        result.SendPlace = procDealPlace(reader.ReadSubtree());
                        break;
                    case "МестСовСд":
                        result.ReceivePlace = procDealPlace(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Leaf parser for a place element. It is shared by two element names, which is why its
        /// entry guard accepts either one.
        /// </summary>
        static ControlledDealPlace procDealPlace(XmlReader reader)
        {
            // The guard passes only if the first node is a start tag whose name is one of the two
            // place names; any other name throws ArgumentException.
            if (!reader.Read() || ("МестОтпрТов" != reader.Name && "МестСовСд" != reader.Name)|| XmlNodeType.Element != reader.NodeType) throw new ArgumentException();
            
            var result = new ControlledDealPlace();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ОКСМ":
                        result.OKSM = reader.Value;
                        break;
                    case "КодРегион":
                        result.RegionCode = reader.Value;
                        break;
                    case "Город":
                        result.City = reader.Value;
                        break;
                    case "НаселПункт":
                        result.Settlement = reader.Value;
                        break;
                }
            }

            while (reader.Read()) { }

            return result;
        }

        /// <summary>
        /// Leaf parser for a participating organisation "СвОргУчаст". All attributes are read and
        /// nested content is discarded, so the domestic fields (INN, KPP) and the foreign ones
        /// (registration number, address text) are just whichever attributes appear.
        /// </summary>
        static ControlledDealPartOrganization procDealPartOrganization(XmlReader reader)
        {
            if (!reader.Read() || "СвОргУчаст" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealPartOrganization();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "НомПорСд":
                        // The participant's sequence number is parsed as Int64, using the same
                        // rules as the deal's own "НомПорСд".
                        result.Number = System.Convert.ToInt64(reader.Value);
                        break;
                    case "ПрОрг":
                        result.Attribute = reader.Value;
                        break;
                    case "ОКСМ":
                        result.OKSM = reader.Value;
                        break;
                    case "НаимОрг":
                        result.Name = reader.Value;
                        break;
                    case "ИННЮЛ":
                        result.INN = reader.Value;
                        break;
                    case "КПП":
                        result.KPP = reader.Value;
                        break;
                    case "РегНомИн":
                        result.RegNumberForeign = reader.Value;
                        break;
                    case "КодНПРег":
                        result.RegCode = reader.Value;
                        break;
                    case "АдрИнТекст":
                        result.ForeignAddress = reader.Value;
                        break;
                }
            }

            while (reader.Read()) { }

            return result;
        }

        /// <summary>
        /// Parses a participating individual "СвФЛУчаст": a number and an activity-code attribute,
        /// then the same "ФИО", "ИННФЛ" and "СвФЛ" children as the individual payer, handled by the
        /// same methods.
        /// </summary>
        static ControlledDealPartFL procDealPartFL(XmlReader reader)
        {
            if (!reader.Read() || "СвФЛУчаст" != reader.Name || XmlNodeType.Element != reader.NodeType) throw new ArgumentException();

            var result = new ControlledDealPartFL();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "НомПорСд":
                        result.Number = System.Convert.ToInt64(reader.Value);
                        break;
                    case "КодВД":
                        result.WorkCode = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType) continue;
                switch (reader.Name)
                {
                    case "ФИО":
                        // The same "ФИО" parser as for payers and signers; its explicit end-tag
                        // exit works inside this subtree too.
                        result.FIO = procDealFIO(reader.ReadSubtree());
                        break;
                    case "ИННФЛ":
                        // INN taken as element text, as in procDealFlInfo; ReadString leaves the
                        // reader on the "ИННФЛ" end tag before the loop's next Read.
                        result.INN = reader.ReadString();
                        break;
                    case "СвФЛ":
                        result.FlData = procDealFLData(reader.ReadSubtree());
                        break;
                }
            }

            return result;
        }
    }
}
