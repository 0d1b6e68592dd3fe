/*
 * Defines the XML contact-list document and its serializer. ContactList maps to a Contacts root in
 * a fixed namespace, with one Contact element per ContactListItem, a TemplateID element and an
 * Asof attribute. ContactListSerializer uses XmlSerializer to write the list to a caller-owned
 * stream and read it back. Both methods reject null arguments up front and leave the stream open.
 * Writer and reader must agree on the namespace, because the root is matched by both name and
 * namespace.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    /// <summary>
    /// Список контрагентов
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Contacts", Namespace = XmlNamespace)]
    public class ContactList
    {
        #region Public consts

        #region Namespaces

        /// <summary>
        /// Пространство имен
        /// </summary>
        [XmlIgnore]
        public const string XmlNamespace = "http://contacts-api.example/contacts";

        #endregion

        #endregion


        #region Public properties

        /// <summary>
        /// Контрагенты
        /// </summary>
        [XmlElement(ElementName = "Contact")]
        public ContactListItem[] Contacts { get; set; }

        /// <summary>
        /// Дата/время формирования файла
        /// </summary>
        [XmlAttribute(AttributeName = "Asof")]
        public DateTime Asof { get; set; }

        /// <summary>
        /// Идентификатор шаблона сообщения
        /// </summary>
        [XmlElement(ElementName = "TemplateID")]
        public Guid TemplateId { get; set; }
        
        #endregion
    }
    
    /// <summary>
    /// Класс используется для сериализации контактов.
    /// WCF в условиях наших ограничений не удалось использовать
    /// <seealso cref="ContactList"/>
    /// </summary>
    public class ContactListSerializer
    {
        #region Save\Load

        /// <summary>
        /// Сериализовать список контрагентов в поток
        /// </summary>
        /// <param name="contactList">Список контрагентов</param>
        /// <param name="target">Выпходной поток</param>
        public static void SerializeContactList(ContactList contactList, Stream target)
        {
            if (contactList == null)
            {
                throw new ArgumentNullException("contactList");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // Mapping the empty prefix to the list's namespace makes it the default namespace, so
            // elements are written without a prefix and XmlSerializer adds no xsi or xsd
            // declarations.
            var serializer = new XmlSerializerNamespaces();
            serializer.Add(string.Empty, ContactList.XmlNamespace);
            // CloseOutput = false keeps target open after the writer is disposed; disposing the
            // writer at the end of the using block flushes the buffered XML into the stream before
            // the method returns.
            using (XmlWriter writer = XmlWriter.Create(target, new XmlWriterSettings { Encoding = Encoding.UTF8, CloseOutput = false }))
            {
                new XmlSerializer(typeof(ContactList)).Serialize(writer, contactList, serializer);
            }
        }

        /// <summary>
        /// Десериализовать список контрагентов из потока
        /// </summary>
        /// <param name="source">Поток, содержащий xml-объект контрагента</param>
        /// <returns>Объект, содержащий список контрагентов</returns>
        public static ContactList DeserializeContactList(Stream source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Reads from the stream's current position; malformed XML or an unexpected root makes
            // XmlSerializer throw InvalidOperationException rather than return null.
            return new XmlSerializer(typeof(ContactList)).Deserialize(source) as ContactList;
        }

        #endregion
    }
}
