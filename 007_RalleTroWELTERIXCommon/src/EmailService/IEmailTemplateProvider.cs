namespace RalleTro.WELTERIX.Common.EmailService
{
    using System;

    /// <summary>
    /// Предоставляет шаблоны писем
    /// </summary>
    public interface IEmailTemplateProvider
    {
        /// <summary>
        /// Получение шаблона письма.
        /// </summary>
        /// <param name="template">
        /// Идентификатор шаблона.
        /// </param>
        /// <returns>Текст шаблона.</returns>
        string GetEmailTemplate(EmailTemplate template);

        /// <summary>
        /// Получение шаблона письма.
        /// </summary>
        /// <param name="template">
        /// Идентификатор шаблона.
        /// </param>
        /// <param name="customTemplateId">
        /// ID переопределяемого шаблона.
        /// </param>
        /// <returns>
        /// Текст шаблона, если найден.
        /// </returns>
        string GetEmailTemplate(EmailTemplate template, Guid customTemplateId);

        string GetEmailInlineImagePath(EmailInlineImages image);
    }
}
