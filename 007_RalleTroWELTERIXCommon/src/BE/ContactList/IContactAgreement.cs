namespace RalleTro.WELTERIX.Common.BE.ContactList
{
    using System;

    /// <summary>
    /// Договор с контрагентом.
    /// </summary>
    public interface IContactAgreement
    {
        /// <summary>
        /// Идентификатор договора.
        /// </summary>
        Guid AgreementId { get; }

        /// <summary>
        /// Договор по умолчанию.
        /// </summary>
        bool IsDefault { get; }
    }
}
