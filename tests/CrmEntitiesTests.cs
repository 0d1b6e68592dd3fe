/*
 * Checks the XML mapping of CRM business entities: a contact list goes through its own serializer,
 * while a member file and an FNS registration record go through XmlSerializer, whose element and
 * attribute names are Russian and whose properties are English. Each test writes and then reads
 * back, asserting on fragments of the XML text and on the restored values. The last test checks
 * how an abonent maps to receiver data.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using RalleTro.WELTERIX.CRM.BE;
using RalleTro.WELTERIX.CRM.BE.Serialization;
using Xunit;

namespace Tests
{
    public class CrmEntitiesTests
    {
        [Fact]
        public void ContactListRoundTrips()
        {
            // Two items cover both cases: one with an agreement and an error state carrying a code
            // and a description, and one with only an accepted state and no agreement.
            var list = new ContactList
            {
                Asof = new DateTime(2015, 5, 15, 10, 30, 0),
                TemplateId = new Guid("45a81390-6695-4f6c-9f56-ae043f27fc53"),
                Contacts = new[]
                {
                    new ContactListItem
                    {
                        Agreement = new ContactAgreement { AgreementNumber = "Д-1" },
                        State = new ContactState { Code = ContactStateCode.Error, ErrorCode = ErrorCode.NotFound, Description = "Не найден" }
                    },
                    new ContactListItem { State = new ContactState { Code = ContactStateCode.Accepted } }
                }
            };
            var stream = new MemoryStream();
            ContactListSerializer.SerializeContactList(list, stream);
            var xml = Encoding.UTF8.GetString(stream.ToArray());
            Assert.Contains("<Contacts", xml);
            // The agreement number is expected as a Number attribute on a self-closing element,
            // not as a child element.
            Assert.Contains("<Agreement Number=\"Д-1\" />", xml);

            // Without rewinding, reading would start at the end of the data just written.
            stream.Position = 0;
            var back = ContactListSerializer.DeserializeContactList(stream);
            Assert.Equal(list.Asof, back.Asof);
            Assert.Equal(list.TemplateId, back.TemplateId);
            Assert.Equal(2, back.Contacts.Length);
            Assert.Equal("Д-1", back.Contacts[0].Agreement.AgreementNumber);
            Assert.Equal(ErrorCode.NotFound, back.Contacts[0].State.ErrorCode);
            Assert.Equal("Не найден", back.Contacts[0].State.Description);
            // An absent agreement and an unset error code come back as null rather than as default
            // objects or values, so ErrorCode has to be nullable.
            Assert.Null(back.Contacts[1].Agreement);
            Assert.Equal(ContactStateCode.Accepted, back.Contacts[1].State.Code);
            Assert.Null(back.Contacts[1].State.ErrorCode);
        }

        [Fact]
        public void MemberFileWritesAndReads()
        {
            // The enum members Item501 and Item1166102 are expected to serialize as 5.01 and
            // 1166102, and the concrete type put into Member.Item decides its element name.
            var file = new MemberFile
            {
                FileIdentifier = "ID_1",
                FormatVersion = FileFormatVersion.Item501,
                Document = new FileDocument
                {
                    Knd = FileDocumentKnd.Item1166102,
                    NOCode = "7701",
                    Operator = new FileDocumentOperator { OrganizationName = "Оператор", Inn = "7700000000" },
                    Member = new FileDocumentMember
                    {
                        MemberId = "2AB",
                        Item = new FileDocumentMemberOrganization { OrganizationName = "Абонент", Address = new AddressType { City = "Москва" } },
                        CertificatePosition = new[] { new CertificateType { CertificateThumbprint = "AA", Fio = new FioType { LastName = "Иванов" } } }
                    },
                    Signer = new FileDocumentSigner { Position = "Директор", Fio = new FioType { FirstName = "Иван" } }
                }
            };
            var serializer = new XmlSerializer(typeof(MemberFile));
            var writer = new StringWriter();
            serializer.Serialize(writer, file);
            var xml = writer.ToString();
            Assert.Contains("ВерсФорм=\"5.01\"", xml);
            Assert.Contains("<Документ КНД=\"1166102\" КодНО=\"7701\">", xml);
            Assert.Contains("<ЮЛ НаимОрг=\"Абонент\">", xml);

            var back = (MemberFile)serializer.Deserialize(new StringReader(xml));
            Assert.Equal("Оператор", back.Document.Operator.OrganizationName);
            // Reading back must restore the organization type behind Item, not just its fields.
            var organization = Assert.IsType<FileDocumentMemberOrganization>(back.Document.Member.Item);
            Assert.Equal("Москва", organization.Address.City);
            Assert.Equal("Иванов", back.Document.Member.CertificatePosition[0].Fio.LastName);
            Assert.Equal("Иван", back.Document.Signer.Fio.FirstName);

            // A person in the same Item slot is expected to serialize under a different element,
            // with the personal INN as an attribute.
            var person = new FileDocumentMember { Item = new FileDocumentMemberPerson { Inn = "500100732259" } };
            writer = new StringWriter();
            new XmlSerializer(typeof(FileDocumentMember)).Serialize(writer, person);
            Assert.Contains("<ИП ИННФЛ=\"500100732259\" />", writer.ToString());
        }

        [Fact]
        public void FnsRegistrationInfoReadsAndWrites()
        {
            // Russian element names in the source map to English property names, and the element
            // nested under ДопСв carries the INN as an attribute.
            const string xml = "<описание><КНД>1110025</КНД><КодНО>7701</КодНО><ИдОперЭДО>2AB</ИдОперЭДО><ИдУчастЭДО>2AB-1</ИдУчастЭДО><ДопСв><СвНП ИНН=\"7700000000\" /></ДопСв></описание>";
            var serializer = new XmlSerializer(typeof(AbonentFnsRegistrationInfo));
            var info = (AbonentFnsRegistrationInfo)serializer.Deserialize(new StringReader(xml));
            Assert.Equal("1110025", info.Knd);
            Assert.Equal("7701", info.TaxAuthorityCode);
            Assert.Equal("2AB", info.DocflowOperatorId);
            Assert.Equal("2AB-1", info.DocflowParticipantId);
            Assert.Equal("7700000000", info.AdditionalInfo.SvedNP.Inn);

            var writer = new StringWriter();
            // Writing the same object back must reproduce the nested element with its attribute.
            serializer.Serialize(writer, info);
            Assert.Contains("<СвНП ИНН=\"7700000000\" />", writer.ToString());
        }

        [Fact]
        public void AbonentConvertsToReceiverData()
        {
            // Id is random, so it is compared against the source object rather than against a
            // literal.
            var abonent = new Abonent { Id = Guid.NewGuid(), Name = "ООО Ромашка", Inn = "7700000000", Kpp = "770001001", Address = "Москва", EdxClientId = "2AB-000000000000001" };
            var data = abonent.ConvertToReceiverData();
            Assert.Equal(abonent.Id, data.AbonentId);
            Assert.Equal("ООО Ромашка", data.Name);
            Assert.Equal("7700000000", data.Inn);
            Assert.Equal("770001001", data.Kpp);
            Assert.Equal("Москва", data.Address);
            Assert.Equal("2AB-000000000000001", data.EdxClientId);
            // The abonent has no agreement set, and the receiver data is expected to hold an empty
            // string rather than null, with the many-agreements flag false.
            Assert.Equal(string.Empty, data.Agreement);
            Assert.False(data.HasMoreThanOneAgreement);
        }
    }
}
