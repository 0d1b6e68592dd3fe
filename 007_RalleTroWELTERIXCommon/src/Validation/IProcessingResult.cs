namespace RalleTro.WELTERIX.Common.Validation
{
    using System.Collections.Generic;

    /// <summary>
    /// Представляет результат обработки контекста по заданным правилам
    /// </summary>
    /// <typeparam name="T">
    /// Тип объекта ошибок
    /// </typeparam>
    public interface IProcessingResult<out T>
    {
        /// <summary>
        /// true, если контекст полностью удовлетворяет всем правилам, false во всех других случаях.
        /// </summary>
        bool IsValid { 
            get;
        }

        /// <summary>
        /// Ошибки, возникшие при применении правил обработки контекста.
        /// </summary>
        IEnumerable<T> Errors { 
            get; 
        }

    }
}
