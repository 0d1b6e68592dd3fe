using System;

namespace RalleTro.WELTERIX.DocEngine
{
    /// <summary>
    /// Ошибка разбора шаблона (содержимое файла не является корректным XML)
    /// </summary>
    public class TemplateException : Exception
    {
        public TemplateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
