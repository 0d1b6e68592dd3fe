/*
 * Parses a notification XML file about controlled deals into a tree of ControlledDeal objects,
 * then passes that tree to ControlledDealsReport to produce the PDF output. The path-based
 * overload opens the input file and wraps the filename callback in a stream callback, then calls
 * the stream-based overload, which builds one forward-only XmlReader and starts parsing. Parsing
 * is recursive descent: each private proc method receives a reader from ReadSubtree, checks that
 * its first node is the expected element, copies the attributes it knows into a new object, then
 * scans the descendants and hands each recognised child to its own proc method. The parse methods
 * share no state; the only instance state used is the _terminate field, which is passed to the
 * report by reference so a cancellation can reach it while the report runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Xsl;
using Delimon.Win32.IO;

namespace XmlToPdf
{
    /// <summary>
    /// All parse helpers are static and work only through the reader they are given, so one
    /// instance can parse several files in turn; only the cancellation flag lives on the instance.
    /// </summary>
    public class ControlledDeals : XmlToPdfCanceller, IXmlToPdfControlledDeals
    {
        /// <summary>
        /// Entry point that works with file paths. It resolves the input path and opens each output
        /// file through the NextOutputFilename callback, then passes all other arguments unchanged
        /// to the stream-based overload, whose bool result it returns.
        /// </summary>
        public bool visualizeControlledDeals(String InputFile,
                                             String OutputFile,
                                             UpdateProgress Progress,
                                             GetNextOutputFilename NextOutputFilename,
                                             int PagesPerPDF,
                                             UpdateProgressFiles ProgressFiles,
                                             bool BlankPages,
                                             string formatVersion)
        {
            // Path and File come from Delimon.Win32.IO, since System.IO is not imported. The
            // relative path is made absolute here, before SourceFile is built from it.
            InputFile = Path.GetFullPath(InputFile);
            // Adapts the filename callback to the GetNextOutputStream shape the report expects.
            // Each call asks for a name and opens a new file with FileMode.Create, so an existing
            // file of that name is truncated. FileShare.None keeps other processes from opening
            // the file while it is being written.
            var OutputDelegate = new GetNextOutputStream( (page, limit, fileNumber, totalFiles) => File.Open(NextOutputFilename(page, limit, fileNumber, totalFiles), 
                                                                                                             FileMode.Create, 
                                                                                                             FileAccess.Write, 
                                                                                                             FileShare.None)
                                                        );
            // The stream-based overload reads the input only through ISourceFile, so the path is
            // wrapped in a SourceFile first.
            var source = new SourceFile(InputFile);
            // The four callback and paging arguments are forwarded as they are; only the output
            // side changes, from file names to streams.
            return visualizeControlledDeals(source, Progress, OutputDelegate, PagesPerPDF, ProgressFiles, BlankPages, formatVersion);
        }

        /// <summary>
        /// Parses the whole input first and renders afterwards. If the XML is malformed, or an
        /// element check or number conversion fails, the exception propagates out of this method
        /// and the report is never created.
        /// </summary>
        public bool visualizeControlledDeals(ISourceFile InputSourceFile,
                                             UpdateProgress Progress,
                                             GetNextOutputStream NextOutputStream,
                                             int PagesPerPDF,
                                             UpdateProgressFiles ProgressFiles,
                                             bool BlankPages,
                                             string formatVersion)
        {
            ControlledDealFile file = null;
            // CreateContentStream gives the raw XML content; the reader below parses it in one
            // forward pass.
            var validInput = InputSourceFile.CreateContentStream();
            // With whitespace, comments and processing instructions skipped, the element checks in
            // the proc methods see mostly element, text and end-tag nodes.
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.IgnoreWhitespace = true;
            readerSettings.IgnoreComments = true;
            readerSettings.IgnoreProcessingInstructions = true;
            readerSettings.CloseInput = true;
            // The using block disposes the reader as soon as parsing ends, before the report
            // starts; after that only the object tree built from it is used.
            using (XmlReader reader = XmlReader.Create(validInput, readerSettings))
            {
                // This becomes null when the input has no Файл element, and that null is what
                // reaches CreateReport.
                file = parseControlledDeal(reader);
            }

            ControlledDealsReport report = new ControlledDealsReport();
            // _terminate is passed by ref, so the report reads the live field; a cancellation that
            // sets it while the report runs is seen without copying the value again.
            return report.CreateReport(file, ref _terminate, Progress, NextOutputStream, PagesPerPDF, ProgressFiles, BlankPages);
        }

        #region private methods

        /// <summary>
        /// Skips every node before the first Файл element, such as the XML declaration, and parses
        /// only that element. Anything after it is never read, and a document with no Файл element
        /// gives null.
        /// </summary>
        private static ControlledDealFile parseControlledDeal(XmlReader reader)
        {
            while (reader.Read())
            {
                // The check uses reader.Name, the qualified name, so a Файл element written with a
                // namespace prefix would not match.
                if ("Файл" == reader.Name && XmlNodeType.Element == reader.NodeType)
                {
                    // ReadSubtree limits procDealFile to this element and its descendants. Its
                    // first Read lands on the Файл start tag, which is why every proc method
                    // checks its own element first.
                    return procDealFile(reader.ReadSubtree());
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the top-level ControlledDealFile from the Файл attributes and its Документ child.
        /// </summary>
        private static ControlledDealFile procDealFile(XmlReader reader)
        {
            // Guards the precondition every proc method shares: the first node of the subtree must
            // be the named start tag, or ArgumentException is thrown. Callers pass only subtrees
            // whose root name they have already matched, so this fails only if a proc method is
            // called from somewhere else.
            if (!reader.Read() || "Файл" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealFile file = new ControlledDealFile();
            // On a start tag, the first MoveToNextAttribute call moves to the first attribute, and
            // the loop ends after the last one. Attributes not listed below are ignored, and a
            // missing attribute leaves its property at its default value.
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ИдФайл":
                        file.FileId = reader.Value;
                        break;
                    case "ВерсПрог":
                        file.Software = reader.Value;
                        break;
                    case "ВерсФорм":
                        file.Format = reader.Value;
                        break;     
                    case "ИдФайлИсх":
                        file.SourceFileId = reader.Value;
                        break;     
                    case "ИдФайлПерв":
                        file.FirstFileId = reader.Value;
                        break;     
                    case "КолФайл":
                        // Number attributes go through Convert.ToInt64: "3" gives 3, while an
                        // empty or non-integer value such as "3.0" throws FormatException and
                        // stops the whole parse.
                        file.FileCount = Convert.ToInt64(reader.Value);
                        break;  
                    case "НомФайл":
                        file.FileNumber = Convert.ToInt64(reader.Value);
                        break;    
                }
            }


            // Calling Read while positioned on an attribute moves on to the next node after the
            // start tag, so the scan begins with the element's content. If there are several
            // Документ elements, each one overwrites the last, so the final one wins.
            while (reader.Read())
            {
                if (XmlNodeType.Element == reader.NodeType && reader.Name == "Документ")
                {
                    // Each nested call reads its subtree to the end, which leaves this reader at
                    // the Документ end tag, and the loop goes on with the next sibling.
                    file.Document = procDealDocument(reader.ReadSubtree());
                }
            }
            return file;
        }

        /// <summary>
        /// Builds the document header from the Документ attributes, then fills Payer, Signer and
        /// Notification from the matching child elements.
        /// </summary>
        private static ControlledDealDocument procDealDocument(XmlReader reader)
        {
            if (!reader.Read() || "Документ" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealDocument document = new ControlledDealDocument();
            // Every value is kept as a raw string, dates included; no format is checked here.
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "КНД":
                        document.KND = reader.Value;
                        break;
                    case "ДатаДок":
                        document.Date = reader.Value;
                        break;
                    case "ОтчетГод":
                        document.Year = reader.Value;
                        break;
                    case "КодНО":
                        document.CodeNO = reader.Value;
                        break;
                    case "НомКорр":
                        document.CorrNumber = reader.Value;
                        break;
                    case "ПоМесту":
                        document.Place = reader.Value;
                        break;
                }
            }

            // This loop visits every descendant and not only direct children, because unrecognised
            // elements are not skipped as a whole. So a СвНП, Подписант or УвКонтрСд nested inside
            // another element would still be parsed and assigned here.
            while (reader.Read())
            {
                // Text, end tags and any other non-element nodes are passed over; only start tags
                // are dispatched.
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType)
                {
                    continue;
                }
                // A child that appears twice replaces the earlier value, and a child that is
                // absent leaves its property null.
                switch (reader.Name)
                {
                    case "СвНП":
                        document.Payer = procDealPayer(reader.ReadSubtree());
                        break;
                    case "Подписант":
                        document.Signer = procDealSigner(reader.ReadSubtree());
                        break;
                    case "УвКонтрСд":
                        document.Notification = procDealNotification(reader.ReadSubtree());
                        break;
                }
            }
            
            return document;
        }

        /// <summary>
        /// Reads the taxpayer block: contact and classifier attributes, then either the НПЮЛ or the
        /// НПФЛ details. Both are parsed if both are present.
        /// </summary>
        private static ControlledDealPayerDetails procDealPayer(XmlReader reader)
        {
            if (!reader.Read() || "СвНП" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealPayerDetails payer = new ControlledDealPayerDetails();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ОКАТО":
                        payer.OKATO = reader.Value;
                        break;
                    case "ОКВЭД":
                        payer.OKVED = reader.Value;
                        break;
                    case "Тлф":
                        payer.Phone = reader.Value;
                        break;
                    case "E-mail":
                        payer.Email = reader.Value;
                        break;
                }
            }

            // Whichever of UlInfo and FlInfo has no matching element stays null; later code tells
            // the two kinds of payer apart by which one is set.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType)
                {
                    continue;
                }
                switch (reader.Name)
                {
                    case "НПЮЛ":
                        payer.UlInfo = procDealUlInfo(reader.ReadSubtree());
                        break;
                    case "НПФЛ":
                        payer.FlInfo = procDealFlInfo(reader.ReadSubtree());
                        break;
                }
            }

            return payer;
        }

        /// <summary>
        /// Reads the НПЮЛ attributes and an optional СвРеоргЮЛ child. ИННЮЛ and КПП appear both
        /// here and in the reorganisation child, and each is stored on its own object.
        /// </summary>
        private static ControlledDealULInfo procDealUlInfo(XmlReader reader)
        {
            if (!reader.Read() || "НПЮЛ" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealULInfo info = new ControlledDealULInfo();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "НаимОрг":
                        info.Name = reader.Value;
                        break;
                    case "ИННЮЛ":
                        info.INN = reader.Value;
                        break;
                    case "КПП":
                        info.KPP = reader.Value;
                        break;
                }
            }

            // This one-name filter does the same job as the switch in other methods. ReorgInfo
            // stays null when the element is absent, and a later СвРеоргЮЛ overwrites an earlier
            // one.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace != reader.NodeType && XmlNodeType.Element == reader.NodeType && reader.Name == "СвРеоргЮЛ")
                {
                    info.ReorgInfo = procDealUlReorgInfo(reader.ReadSubtree());
                }
            }

            return info;
        }

        /// <summary>
        /// Takes only attributes from СвРеоргЮЛ; any child content is read and thrown away.
        /// </summary>
        private static ControlledDealULReorgInfo procDealUlReorgInfo(XmlReader reader)
        {
            if (!reader.Read() || "СвРеоргЮЛ" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealULReorgInfo info = new ControlledDealULReorgInfo();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ФормРеорг":
                        info.Form = reader.Value;
                        break;
                    case "ИННЮЛ":
                        info.INN = reader.Value;
                        break;
                    case "КПП":
                        info.KPP = reader.Value;
                        break;
                }
            }

            // The empty loop reads the subtree to its end. That leaves the caller's reader at this
            // element's end tag, so the caller's own loop goes on from the next sibling and not
            // from somewhere inside this element.
            while (reader.Read())
            {
            }

            return info;
        }

        /// <summary>
        /// НПФЛ has no attributes that are read; all its data comes from the ФИО, ИННФЛ and СвФЛ
        /// children.
        /// </summary>
        private static ControlledDealFLInfo procDealFlInfo(XmlReader reader)
        {
            if (!reader.Read() || "НПФЛ" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealFLInfo info = new ControlledDealFLInfo();
            // Here the reader is still on the НПФЛ start tag, because no attribute loop moved it,
            // so the first Read lands on the first child node.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType)
                {
                    continue;
                }
                switch (reader.Name)
                {
                    case "ФИО":
                        info.FIO = procDealFIO(reader.ReadSubtree());
                        break;
                    case "ИННФЛ":
                        // ИННФЛ holds its value as element text and not as attributes, so it is
                        // read in place with ReadString instead of being given to a subtree
                        // parser.
                        info.INN = reader.ReadString();
                        break;
                    case "СвФЛ":
                        info.FlData = procDealFLData(reader.ReadSubtree());
                        break;
                }
            }

            return info;
        }

        /// <summary>
        /// Reads a name from the ФИО attributes. It is shared by the payer, signer and participant
        /// parsers, and each caller stores the result in its own FIO property.
        /// </summary>
        private static ControlledDealFIO procDealFIO(XmlReader reader)
        {
            if (!reader.Read() || "ФИО" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }
            // Depth is taken on the start tag, before the attribute loop moves the reader onto an
            // attribute.
            int depth = reader.Depth;

            ControlledDealFIO fio = new ControlledDealFIO();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "Фамилия":
                        fio.LastName = reader.Value;
                        break;
                    case "Имя":
                        fio.FirstName = reader.Value;
                        break;
                    case "Отчество":
                        fio.Patronymic = reader.Value;
                        break;
                }
            }

            // Unlike the other leaf parsers, this loop stops as soon as it reads the closing ФИО
            // tag. For an empty element such as <ФИО .../> there is no end tag node, so it runs
            // until Read returns false at the end of the subtree.
            while (!(XmlNodeType.EndElement == reader.NodeType && depth > reader.Depth) && reader.Read())
            {
                if (XmlNodeType.EndElement == reader.NodeType && "ФИО" == reader.Name)
                {
                    break;
                }
            }

            return fio;
        }

        /// <summary>
        /// Reads the personal details of an individual: birth, citizenship and status attributes,
        /// plus an identity document and either a domestic or a foreign address. The same method
        /// serves the taxpayer НПФЛ and each deal participant СвФЛУчаст.
        /// </summary>
        private static ControlledDealFLData procDealFLData(XmlReader reader)
        {
            if (!reader.Read() || "СвФЛ" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealFLData data = new ControlledDealFLData();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ДатаРожд":
                        data.BirthData = reader.Value;
                        break;
                    case "МестоРожд":
                        data.BirthPlace = reader.Value;
                        break;
                    case "НалГражд":
                        data.Citizenship = reader.Value;
                        break;
                    case "ОКСМ":
                        data.OKSM = reader.Value;
                        break;
                    case "СтатусНП":
                        data.Status = reader.Value;
                        break;    
                }
            }

            // FlAddress and ForeignAddress are filled independently; whichever element is missing
            // leaves its property null.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType)
                {
                    continue;
                }
                switch (reader.Name)
                {
                    case "УдЛичнФЛ":
                        data.FlDocument = procDealFLDocument(reader.ReadSubtree());
                        break;
                    case "СвАдрРФ":
                        data.FlAddress = procDealFLAddress(reader.ReadSubtree());
                        break;
                    case "АдрИн":
                        data.ForeignAddress = procDealForeignAddress(reader.ReadSubtree());
                        break;
                }
            }

            return data;
        }

        /// <summary>
        /// Reads an identity document from УдЛичнФЛ attributes; all values, including the document
        /// date, stay strings.
        /// </summary>
        private static ControlledDealFLDocument procDealFLDocument(XmlReader reader)
        {
            if (!reader.Read() || "УдЛичнФЛ" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealFLDocument document = new ControlledDealFLDocument();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "КодВидДок":
                        document.DocTypeCode = reader.Value;
                        break;
                    case "СерНомДок":
                        document.SerialNumber = reader.Value;
                        break;
                    case "ДатаДок":
                        document.Date = reader.Value;
                        break;
                    case "ВыдДок":
                        document.Place = reader.Value;
                        break;
                }
            }

            // Reads the rest of the subtree so the caller's reader ends up at the УдЛичнФЛ end
            // tag.
            while (reader.Read())
            {
            }

            return document;
        }

        /// <summary>
        /// Reads the СвАдрРФ wrapper: the ПрАдр attribute goes to AddressType, and the single АдрРФ
        /// child holds the actual address fields.
        /// </summary>
        private static ControlledDealFLAddress procDealFLAddress(XmlReader reader)
        {
            if (!reader.Read() || "СвАдрРФ" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealFLAddress address = new ControlledDealFLAddress();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ПрАдр":
                        address.AddressType = reader.Value;
                        break;
                }
            }

            // Address stays null when there is no АдрРФ child, even though AddressType may be set.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace != reader.NodeType && XmlNodeType.Element == reader.NodeType && reader.Name == "АдрРФ")
                {
                    address.Address = procDealAddressRF(reader.ReadSubtree());
                }
            }

            return address;
        }

        /// <summary>
        /// Reads all address parts as separate strings; they are not joined into one line here.
        /// </summary>
        private static ControlledDealAddressRF procDealAddressRF(XmlReader reader)
        {
            if (!reader.Read() || "АдрРФ" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealAddressRF address = new ControlledDealAddressRF();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "Индекс":
                        address.Index = reader.Value;
                        break;
                    case "КодРегион":
                        address.RegionCode = reader.Value;
                        break;
                    case "Район":
                        address.Area = reader.Value;
                        break;
                    case "Город":
                        address.City = reader.Value;
                        break;
                    case "НаселПункт":
                        address.Settlement = reader.Value;
                        break;
                    case "Улица":
                        address.Street = reader.Value;
                        break;
                    case "Дом":
                        address.Building = reader.Value;
                        break;
                    case "Корпус":
                        address.Housing = reader.Value;
                        break;
                    case "Кварт":
                        address.Apartment = reader.Value;
                        break;
                }
            }

            // Reads the rest of the subtree so the caller's reader is left on the АдрРФ end tag.
            while (reader.Read())
            {
            }

            return address;
        }

        /// <summary>
        /// A foreign address arrives as a country classifier code plus one free-text attribute; the
        /// text is not split into parts.
        /// </summary>
        private static ControlledDealForeignAddress procDealForeignAddress(XmlReader reader)
        {
            if (!reader.Read() || "АдрИн" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealForeignAddress address = new ControlledDealForeignAddress();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ОКСМ":
                        address.OKSM = reader.Value;
                        break;
                    case "АдрИнТекст":
                        address.Address = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
            }

            return address;
        }

        /// <summary>
        /// Reads the signer: the ПрПодп attribute, the signer's ФИО and an optional СвПред block.
        /// Representative stays null when СвПред is absent.
        /// </summary>
        private static ControlledDealSigner procDealSigner(XmlReader reader)
        {
            if (!reader.Read() || "Подписант" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealSigner signer = new ControlledDealSigner();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ПрПодп":
                        signer.SignerType = reader.Value;
                        break;
                }
            }

            // Same descendant scan as in procDealDocument; ФИО is matched only as a start tag, and
            // procDealFIO reads on to its end.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType)
                {
                    continue;
                }
                switch (reader.Name)
                {
                    case "ФИО":
                        signer.FIO = procDealFIO(reader.ReadSubtree());
                        break;
                    case "СвПред":
                        signer.Representative = procDealRepresentative(reader.ReadSubtree());
                        break;
                }
            }

            return signer;
        }

        /// <summary>
        /// Reads the representative's document name and organisation name from СвПред attributes;
        /// child content is ignored.
        /// </summary>
        private static ControlledDealRepresentative procDealRepresentative(XmlReader reader)
        {
            if (!reader.Read() || "СвПред" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealRepresentative representative = new ControlledDealRepresentative();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "НаимДок":
                        representative.DocName = reader.Value;
                        break;
                    case "НаимОрг":
                        representative.OrgName = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
            }

            return representative;
        }

        /// <summary>
        /// Collects every СвКонтрСд entry in document order into Datas, so the report sees the
        /// deals in the order they appear in the file.
        /// </summary>
        private static ControlledDealNotification procDealNotification(XmlReader reader)
        {
            if (!reader.Read() || "УвКонтрСд" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealNotification notification = new ControlledDealNotification();
            // The list is created before the scan, so a notification with no deals gives an empty
            // list and not null.
            notification.Datas = new List<ControlledDealInfo>();

            while (reader.Read())
            {
                // Only СвКонтрСд start tags add entries; each one is parsed in full and appended,
                // and duplicates are kept.
                if (XmlNodeType.Whitespace != reader.NodeType && XmlNodeType.Element == reader.NodeType && reader.Name == "СвКонтрСд")
                {
                    notification.Datas.Add(procDealInfo( reader.ReadSubtree()));
                }
            }

            return notification;
        }

        /// <summary>
        /// Builds one deal: its НомПорСд number, its grounds, its terms, its income and expenses,
        /// and the lists of subjects, participant organisations and participant individuals.
        /// </summary>
        private static ControlledDealInfo procDealInfo(XmlReader reader)
        {
            if (!reader.Read() || "СвКонтрСд" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealInfo info = new ControlledDealInfo();
            // All three lists start empty, so consumers can enumerate them without null checks;
            // Reason, DealData and IncomeOutcome stay null when their elements are missing.
            info.Subjects = new List<ControlledDealSubject>();
            info.Organizations = new List<ControlledDealPartOrganization>();
            info.FLs = new List<ControlledDealPartFL>();

            // НомПорСд is the only attribute read. A value that is not an integer, such as "A1",
            // makes Convert.ToInt64 throw and stops the parse.
            while (reader.MoveToNextAttribute())
            {
                if (reader.Name == "НомПорСд")
                {
                    info.Number = Convert.ToInt64(reader.Value);
                }
            }

            // The three single-valued children keep the last occurrence, while the three
            // repeatable ones are appended in document order.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType)
                {
                    continue;
                }
                switch (reader.Name)
                {
                    case "ОснКонтрСд":
                        info.Reason = procDealReason(reader.ReadSubtree());
                        break;
                    case "КонтрСд":
                        info.DealData = procDealDate(reader.ReadSubtree());
                        break;
                    case "ДохРасхСд":
                        info.IncomeOutcome = procDealIncomeOutcome(reader.ReadSubtree());
                        break;
                    case "СвПредмСд":
                        // Several subjects per deal are allowed; each keeps its own list of
                        // entries.
                        info.Subjects.Add(procDealSubject(reader.ReadSubtree()));
                        break;
                    case "СвОргУчаст":
                        info.Organizations.Add(procDealPartOrganization(reader.ReadSubtree()));
                        break;
                    case "СвФЛУчаст":
                        info.FLs.Add(procDealPartFL(reader.ReadSubtree()));
                        break;
                }
            }

            return info;
        }

        /// <summary>
        /// Reads the ВзЗавис attribute and up to two optional groups of grounds; either group may
        /// be null when its element is absent.
        /// </summary>
        private static ControlledDealReason procDealReason(XmlReader reader)
        {
            if (!reader.Read() || "ОснКонтрСд" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealReason reason = new ControlledDealReason();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ВзЗавис":
                        reason.Interdependence = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType)
                {
                    continue;
                }
                switch (reader.Name)
                {
                    // The element names contain a dot, which is legal in XML names, so they are
                    // matched as exact strings.
                    case "Осн105.14":
                        reason.Reason10514 = procDealReason10514(reader.ReadSubtree());
                        break;
                    case "ОснРФ105.14":
                        reason.Reason10514RF = procDealReason10514RF(reader.ReadSubtree());
                        break;
                }
            }

            return reason;
        }

        /// <summary>
        /// Reads the four Осн12x flags as raw strings; no value is checked or converted.
        /// </summary>
        private static ControlledDealReason10514 procDealReason10514(XmlReader reader)
        {
            if (!reader.Read() || "Осн105.14" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealReason10514 reason = new ControlledDealReason10514();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "Осн121":
                        reason.Reason121 = reader.Value;
                        break;
                    case "Осн122":
                        reason.Reason122 = reader.Value;
                        break;
                    case "Осн123":
                        reason.Reason123 = reader.Value;
                        break;
                    case "Осн124":
                        reason.Reason124 = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
            }

            return reason;
        }

        /// <summary>
        /// Reads the five Осн13x flags as raw strings, in the same way as procDealReason10514.
        /// </summary>
        private static ControlledDealReason10514RF procDealReason10514RF(XmlReader reader)
        {
            if (!reader.Read() || "ОснРФ105.14" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealReason10514RF reason = new ControlledDealReason10514RF();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "Осн131":
                        reason.Reason131 = reader.Value;
                        break;
                    case "Осн132":
                        reason.Reason132 = reader.Value;
                        break;
                    case "Осн133":
                        reason.Reason133 = reader.Value;
                        break;
                    case "Осн134":
                        reason.Reason134 = reader.Value;
                        break;
                    case "Осн135":
                        reason.Reason135 = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
            }

            return reason;
        }

        /// <summary>
        /// Reads the deal terms from КонтрСд: codes and comments for the pricing attributes, the
        /// participant count, and an optional КодИстИнф child.
        /// </summary>
        private static ControlledDealData procDealDate(XmlReader reader)
        {
            if (!reader.Read() || "КонтрСд" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealData dealData = new ControlledDealData();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ГрупОС":
                        dealData.Group = reader.Value;
                        break;
                    case "КодНаимСд":
                        dealData.NameCode = reader.Value;
                        break;
                    case "КодСторСд":
                        dealData.SideCode = reader.Value;
                        break;
                    case "ПрОпрЦен":
                        dealData.PriceAttribute = reader.Value;
                        break;
                    case "КомПрОпрЦен":
                        dealData.PriceAttributeComment = reader.Value;
                        break;    
                    case "КодОпрЦен":
                        dealData.PriceCode = reader.Value;
                        break;
                    case "КомКодОпрЦен":
                        dealData.PriceCodeComment = reader.Value;
                        break;
                    case "КодМетЦен":
                        dealData.PriceMethodCode = reader.Value;
                        break;
                    case "КомКодМетЦен":
                        dealData.PriceMethodCodeComment = reader.Value;
                        break;
                    case "КолУчСд":
                        // КолУчСд must be a whole number: "2" gives 2, while a blank value throws
                        // FormatException and stops the parse.
                        dealData.Participants = Convert.ToInt64(reader.Value);
                        break;
                    case "КомКолУчСд":
                        dealData.ParticipantsComment = reader.Value;
                        break;
                }
            }

            // SourceCode stays null when КодИстИнф is absent; the other КонтрСд children are
            // ignored.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace != reader.NodeType && XmlNodeType.Element == reader.NodeType && reader.Name == "КодИстИнф")
                {
                    dealData.SourceCode = procDealSourceCode(reader.ReadSubtree());
                }
            }

            return dealData;
        }

        /// <summary>
        /// Copies the nine Ист25x attributes as strings; an attribute that is absent leaves its
        /// property null.
        /// </summary>
        private static ControlledDealSourceCode procDealSourceCode(XmlReader reader)
        {
            if (!reader.Read() || "КодИстИнф" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealSourceCode code = new ControlledDealSourceCode();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "Ист251":
                        code.Source251 = reader.Value;
                        break;
                    case "Ист252":
                        code.Source252 = reader.Value;
                        break;
                    case "Ист253":
                        code.Source253 = reader.Value;
                        break;
                    case "Ист254":
                        code.Source254 = reader.Value;
                        break;
                    case "Ист255":
                        code.Source255 = reader.Value;
                        break;
                    case "Ист256":
                        code.Source256 = reader.Value;
                        break;
                    case "Ист257":
                        code.Source257 = reader.Value;
                        break;
                    case "Ист258":
                        code.Source258 = reader.Value;
                        break;
                    case "Ист259":
                        code.Source259 = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
            }

            return code;
        }

        /// <summary>
        /// Reads the four sum attributes as Int64. A value with a fractional part, such as
        /// "1500.50", throws FormatException; a whole value such as "1500" gives 1500.
        /// </summary>
        private static ControlledDealIncomeOutcome procDealIncomeOutcome(XmlReader reader)
        {
            if (!reader.Read() || "ДохРасхСд" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealIncomeOutcome incomeOutcome = new ControlledDealIncomeOutcome();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "СумДохСд":
                        // Each sum is converted on its own, so an attribute that is absent keeps
                        // the property's default instead of raising an error.
                        incomeOutcome.IncomeSumm = Convert.ToInt64(reader.Value);
                        break;
                    case "СумДохСдРег":
                        incomeOutcome.IncomeRegSumm = Convert.ToInt64(reader.Value);
                        break;
                    case "СумРасхСд":
                        incomeOutcome.OutcomeSumm = Convert.ToInt64(reader.Value);
                        break;
                    case "СумРасхСдРег":
                        incomeOutcome.OutcomeRegSumm = Convert.ToInt64(reader.Value);
                        break;
                }
            }

            while (reader.Read())
            {
            }

            return incomeOutcome;
        }

        /// <summary>
        /// Reads one deal subject: its ТипПредСд type and every ПерПредСд entry beneath it.
        /// </summary>
        private static ControlledDealSubject procDealSubject(XmlReader reader)
        {
            if (!reader.Read() || "СвПредмСд" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealSubject subject = new ControlledDealSubject();
            // Created before the scan, so a subject with no entries has an empty list and not
            // null.
            subject.SubjectDatas = new List<ControlledDealSubjectData>();

            while (reader.MoveToNextAttribute())
            {
                if (reader.Name == "ТипПредСд")
                {
                    subject.SubjectType = reader.Value;
                }
            }

            while (reader.Read())
            {
                // Entries are appended in document order; nothing is merged or deduplicated.
                if (XmlNodeType.Whitespace != reader.NodeType && XmlNodeType.Element == reader.NodeType && reader.Name == "ПерПредСд")
                {
                    subject.SubjectDatas.Add(procDealSubjectData(reader.ReadSubtree()));
                }
            }

            return subject;
        }

        /// <summary>
        /// Reads one subject entry. Its attributes mix strings with Int64 and decimal values, and it may have
        /// two optional place children.
        /// </summary>
        private static ControlledDealSubjectData procDealSubjectData(XmlReader reader)
        {
            if (!reader.Read() || "ПерПредСд" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealSubjectData subjectData = new ControlledDealSubjectData();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "НаимПредСд":
                        subjectData.Name = reader.Value;
                        break;
                    case "ТНВЭД":
                        subjectData.TNVED = reader.Value;
                        break;
                    case "ОКП":
                        subjectData.OKP = reader.Value;
                        break;
                    case "ОКВЭД":
                        subjectData.OKVED = reader.Value;
                        break;
                    case "НомУчСд":
                        // НомУчСд, Количество, ЦенаЕдин and СтоимИтог are all converted to Int64,
                        // so each must be a whole number: "10" gives 10, while "10.5" throws
                        // FormatException.
                        subjectData.ParticipantNumber = Convert.ToInt64(reader.Value);
                        break;
                    case "НомДог":
                        subjectData.DogNumber = reader.Value;
                        break;
                    case "ДатаДог":
                        subjectData.DogDate = reader.Value;
                        break;
                    case "ОКСМ":
                        subjectData.OKSM = reader.Value;
                        break;
                    case "КодУсловПост":
                        subjectData.ShipmentCode = reader.Value;
                        break;
                    case "ОКЕИ":
                        subjectData.OKEI = reader.Value;
                        break;
                    case "Количество":
                        subjectData.Quantity = Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
                        break;
                    case "ЦенаЕдин":
                        subjectData.PriceSingle = Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
                        break;
                    case "СтоимИтог":
                        subjectData.PriceTotal = Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
                        break;
                    case "ДатаСовСд":
                        subjectData.DealDate = reader.Value;
                        break;
                }
            }

            // The two place elements share one parser, and the property each result goes to is
            // chosen by the element name.
            while (reader.Read())
            {
                if (XmlNodeType.Whitespace == reader.NodeType || XmlNodeType.Element != reader.NodeType)
                {
                    continue;
                }
                switch(reader.Name)
                {
                    case "МестОтпрТов":
                        subjectData.SendPlace = procDealPlace(reader.ReadSubtree());
                        break;
                    case "МестСовСд":
                        subjectData.ReceivePlace = procDealPlace(reader.ReadSubtree());
                        break;
                }
            }

            return subjectData;
        }

        /// <summary>
        /// Serves both МестОтпрТов and МестСовСд, since they carry the same four attributes.
        /// </summary>
        private static ControlledDealPlace procDealPlace(XmlReader reader)
        {
            // Accepts either of the two root names; any other root, or a first node that is not a
            // start tag, throws ArgumentException.
            if (!reader.Read() || !("МестОтпрТов" == reader.Name || "МестСовСд" == reader.Name) || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }
            ControlledDealPlace place = new ControlledDealPlace();

            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "ОКСМ":
                        place.OKSM = reader.Value;
                        break;
                    case "КодРегион":
                        place.RegionCode = reader.Value;
                        break;
                    case "Город":
                        place.City = reader.Value;
                        break;
                    case "НаселПункт":
                        place.Settlement = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
            }

            return place;
        }

        /// <summary>
        /// Reads one participant organisation entirely from attributes, both domestic (ИННЮЛ, КПП)
        /// and foreign (РегНомИн, КодНПРег, АдрИнТекст); child content is ignored.
        /// </summary>
        private static ControlledDealPartOrganization procDealPartOrganization(XmlReader reader)
        {
            if (!reader.Read() || "СвОргУчаст" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealPartOrganization organization = new ControlledDealPartOrganization();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "НомПорСд":
                        // НомПорСд here is converted in the same way as the deal's own number; a
                        // value that is not an integer aborts the parse.
                        organization.Number = Convert.ToInt64(reader.Value);
                        break;
                    case "ПрОрг":
                        organization.Attribute = reader.Value;
                        break;
                    case "ОКСМ":
                        organization.OKSM = reader.Value;
                        break;
                    case "НаимОрг":
                        organization.Name = reader.Value;
                        break;
                    case "ИННЮЛ":
                        organization.INN = reader.Value;
                        break;
                    case "КПП":
                        organization.KPP = reader.Value;
                        break;
                    case "РегНомИн":
                        organization.RegNumberForeign = reader.Value;
                        break;
                    case "КодНПРег":
                        organization.RegCode = reader.Value;
                        break;
                    case "АдрИнТекст":
                        organization.ForeignAddress = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
            }

            return organization;
        }

        /// <summary>
        /// Reads one participant individual: the НомПорСд and КодВД attributes, then the same ФИО,
        /// ИННФЛ and СвФЛ children as the taxpayer НПФЛ block, through the same parsers.
        /// </summary>
        private static ControlledDealPartFL procDealPartFL(XmlReader reader)
        {
            if (!reader.Read() || "СвФЛУчаст" != reader.Name || XmlNodeType.Element != reader.NodeType)
            {
                throw new ArgumentException();
            }

            ControlledDealPartFL flPart = new ControlledDealPartFL();
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "НомПорСд":
                        flPart.Number = Convert.ToInt64(reader.Value);
                        break;
                    case "КодВД":
                        flPart.WorkCode = reader.Value;
                        break;
                }
            }

            while (reader.Read())
            {
                if (XmlNodeType.Whitespace== reader.NodeType || XmlNodeType.Element != reader.NodeType)
                {
                    continue;
                }
                switch (reader.Name)
                {
                    case "ФИО":
                        flPart.FIO = procDealFIO(reader.ReadSubtree());
                        break;
                    case "ИННФЛ":
                        // As in procDealFlInfo, the INN is taken from the element text with
                        // ReadString, with no subtree parser.
                        flPart.INN = reader.ReadString();
                        break;
                    case "СвФЛ":
                        flPart.FlData = procDealFLData(reader.ReadSubtree());
                        break;
                }
            }

            return flPart;
        }
        #endregion //private methods
    }
}
