/*
 * Describes an electronic-reporting operator: a Guid ID, e-mail, OGRN, KPP, INN, name and
 * EdxOperatorId. Only Email carries the TrackingChanges and Visible attributes. Unlike
 * ControllingUnitEmail, this e-mail is stored exactly as given, without lower-casing.
 */
using System;
using RalleTro.WELTERIX.Common.Attributes;
using RalleTro.WELTERIX.TrackingChanges.BE;

namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// Сведения об операторе электронного декларирования
    /// </summary>
    public class Operator
    {
        /// <summary>
        /// Идентификатор оператора
        /// </summary>
        private Guid _id;
        /// <summary>
        /// Backed by an explicit field while the other members are auto-properties; the behaviour
        /// is the same.
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Адрес электронной почты
        /// </summary>
        [TrackingChanges]
        [Visible("EMail")]
        public string Email { get; set; }

        /// <summary>
        /// ОГРН
        /// </summary>
        public string Ogrn { get; set; }

        /// <summary>
        /// Для Федерального оператора - идентификатор в ЕДО, соответствует операторскому ИНН.
        /// Для оператора с УКЭП - СНИЛС (в формате 12345678910, без разделительных знаков).
        /// Для оператора с ЗУКЭП - его ИНН.
        /// </summary>
        public string EdxOperatorId { get; set; }

        /// <summary>
        /// КПП
        /// </summary>
        public string Kpp { get; set; }

        /// <summary>
        /// ИНН.
        /// </summary>
        public string Inn { get; set; }

        /// <summary>
        /// Наименование
        /// </summary>
        public string Name { get; set; }

        #region Конструкторы

        public Operator()
        {
        }

        /// <summary>
        /// Sets only ID and Email; OGRN, KPP, INN, name and EdxOperatorId stay null until they are
        /// assigned.
        /// </summary>
        public Operator(Guid id, string email)
        {
            ID = id;
            Email = email;
        }

        #endregion
    }
}
