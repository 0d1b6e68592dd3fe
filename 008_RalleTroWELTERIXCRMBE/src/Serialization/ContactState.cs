/*
 * Describes the state of an exchanged contact entry as an XML State element. It holds a Code
 * attribute from ContactStateCode, an optional error code, a Changed timestamp and the description
 * as element text. ErrorCode itself is kept out of XML and travels through the string property
 * ErrorCodeAsString, which converts in both directions. The XmlEnum names equal the member names,
 * so the serialized text matches ToString output.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    /// <summary>
    /// Состояние документа.
    /// В этой схеме описываются допустимые значения для состояний документов.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "State")]
    public class ContactState
    {
        #region Public properties

        /// <summary>
        /// Признак состояния документа
        /// </summary>
        [XmlAttribute(AttributeName = "Code")]
        public ContactStateCode Code { get; set; }

        /// <summary>
        /// Код ошибки обмена
        /// </summary>
        [XmlIgnore]
        public ErrorCode? ErrorCode { get; set; }

        /// <summary>
        /// see <seealso cref="ErrorCode"/>
        /// </summary>
        [XmlAttribute(AttributeName = "ErrorCode")]
        public string ErrorCodeAsString
        {
            // With no error code this returns an empty string, not null, so XmlSerializer still
            // writes the ErrorCode attribute, with an empty value.
            get { return ErrorCode != null ? ErrorCode.ToString() : string.Empty; }
            set
            {
                ErrorCode code;
                // Parsing ignores case, so "notfound" yields NotFound, and a numeric string such
                // as "1" also parses. An empty or unparsable value leaves ErrorCode as it was
                // instead of resetting it to null.
                if (!string.IsNullOrEmpty(value) &&
                    Enum.TryParse(value, true, out code))
                    ErrorCode = code;
            }
        }

        /// <summary>
        /// Описание состояния документа
        /// </summary>
        [XmlText]
        public string Description { get; set; }

        /// <summary>
        /// Время последнего изменения состояния
        /// </summary>
        [XmlAttribute(AttributeName = "Changed")]
        public DateTime Changed { get; set; }

        #endregion
    }

    /// <summary>
    /// Возможные состояния документов.
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    public enum ContactStateCode
    {
        /// <summary>
        /// Входящий контрагент
        /// </summary>
        [XmlEnum("Incoming")] Incoming,

        /// <summary>
        /// Исходящий контрагент
        /// </summary>
        [XmlEnum("Sent")] Sent,

        /// <summary>
        /// Сопоставлен пользователем
        /// </summary>
        [XmlEnum("Accepted")] Accepted,

        /// <summary>
        /// Контрагент не сопоставлен
        /// </summary>
        [XmlEnum("Rejected")] Rejected,

        /// <summary>
        /// Ошибка обмена
        /// </summary>
        [XmlEnum("Error")] Error
    }

    /// <summary>
    /// Код ошибки обмена
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum ErrorCode
    {
        /// <summary>
        /// ИНН контрагента некорректен
        /// </summary>
        [XmlEnum("InvalidINN")] InvalidINN,

        /// <summary>
        /// Контрагент не зарегистрирован в ТТС ЭДО
        /// </summary>
        [XmlEnum("NotFound")] NotFound,

        /// <summary>
        /// Email в ТТС ЭДО зарегистрирован с другим ИНН
        /// </summary>
        [XmlEnum("InvalidEmail")] InvalidEmail
    }
}
