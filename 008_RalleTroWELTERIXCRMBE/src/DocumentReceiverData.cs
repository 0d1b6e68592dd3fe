/*
 * Flattens an abonent into receiver data for a controlling document. The extension method copies
 * identity and address fields from a LightAbonent. The two agreement fields are not filled there
 * and are left for the caller to set.
 */
using System;

namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// Содержит информцию об абоненте получателе "контролирующего" документа,
    /// а также информацию о том, является ли у получателя на данный момент
    /// единственный договор документооборота
    /// </summary>
    public class AbonentDataByDocflowAgreement
    {
        public Guid? AbonentId { get; set; }

        public string EdxClientId { get; set; }
        
        public string Inn { get; set; }
        
        public string Kpp { get; set; }
        
        public string Name { get; set; }
        
        public string Address { get; set; }
        
        /// <summary>
        /// код документа
        /// </summary>
        public string Agreement { get; set; }
        
        /// <summary>
        /// Определение - есть ли у получателя несколько действующих договоров
        /// </summary>
        public bool HasMoreThanOneAgreement { get; set; }
	}

    public static class DocumentReceiverDataExtensions
    {
        #region Конвертация

        public static AbonentDataByDocflowAgreement ConvertToReceiverData(this LightAbonent abonent)
        {    
            // Agreement is set to an empty string, not null, and HasMoreThanOneAgreement keeps its
            // default of false. A null abonent throws NullReferenceException at the first property
            // read, because an extension method can be called on a null reference.
            var result = new AbonentDataByDocflowAgreement
            {
                Address = abonent.Address,
                Agreement = string.Empty,
                AbonentId = abonent.Id,
                Inn = abonent.Inn,
                Kpp = abonent.Kpp,
                Name = abonent.Name,
                EdxClientId = abonent.EdxClientId
            };

            return result;
        }
       
        #endregion
    }
}
