using System;

namespace RalleTro.WELTERIX.DocEngine
{
    /// <summary>
    /// Метаинформация файла (КНД, версия формата) не поддерживается
    /// </summary>
    public class IncorrectMetaInfoException : Exception
    {
        public IncorrectMetaInfoException(string message)
            : base(message)
        {
        }
    }
}
