/*
 * Minimal read-only view of an abonent: INN, KPP and its Guid key, with no setters.
 */
using System;

namespace RalleTro.WELTERIX.CRM.BE
{
    public interface IAbonentShortInfo
    {
        /// <summary>
        /// ИНН абонента
        /// </summary>
        string Inn { get; }
        /// <summary>
        /// КПП абонента
        /// </summary>
        string Kpp { get; }
        /// <summary>
        /// Идентификатор абонента (как код в БД)
        /// </summary>
        Guid AbonentId { get; }
    }
}
