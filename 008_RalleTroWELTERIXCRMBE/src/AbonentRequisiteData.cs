/*
 * Collects an abonent's requisites for registration: identity and tax codes, addresses, contacts,
 * the responsible person and a parallel set of Agreement* fields. Every member is a plain
 * auto-property except DataSource. DataSource has a private setter, so SetDataSource is the only
 * way to set it. Without that call it stays at RequisiteDataSource.Unknown, the enum's zero value.
 * EdxStartDate is a non-nullable DateTime, so an unset value reads as DateTime.MinValue rather
 * than null.
 */
using System;

namespace RalleTro.WELTERIX.CRM.BE
{
    [Serializable]
    public class AbonentRequisiteData
    {
        public string Inn { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
        public string Address { get; set; }
        public string Kpp { get; set; }
        public Common.BE.AbonentLegalFormTypes LegalFormType { get; set; }
        public string RegNumPfr { get; set; }
        /// <summary>
        /// Второй рег. номер ПФР (фискальная организация)
        /// </summary>
        public string RegNumPfr2 { get; set; }
        public string RegNumFss { get; set; }
        public string FactAddress { get; set; }
        public string PostAddress { get; set; }
        public string ContactPhone { get; set; }
        public string ContactEmail { get; set; }
        public string AgreementInn { get; set; }
        public string AgreementKpp { get; set; }
        public string AgreementName { get; set; }
        public string AgreementLegalAddress { get; set; }
        public string AgreementFactAddress { get; set; }
        public string AgreementPostAddress { get; set; }
      
        public string Ogrn { get; set; }
        public string ResponsiblePersonFirstName { get; set; }
        public string ResponsiblePersonLastName { get; set; }
        public string ResponsiblePersonPatronymic { get; set; }
        public DateTime EdxStartDate { get; set; }
        /// <summary>
        /// Код налогового органа
        /// </summary>
        public string CodeNO { get; set; }

        /// <summary>
        /// Должен определить место, откуда пришла заявка. ws, poc и пр.
        /// </summary>
        public RequisiteDataSource DataSource { get; private set; }

        /// <summary>
        /// Returns the same instance so the source can be set inline, e.g. new AbonentRequisiteData
        /// { Inn = inn }.SetDataSource(RequisiteDataSource.RegistrationApi).
        /// </summary>
        public AbonentRequisiteData SetDataSource(RequisiteDataSource source)
        {
            DataSource = source;
            return this;
        }
    }
}
