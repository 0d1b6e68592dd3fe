namespace RalleTro.WELTERIX.Common.Validation
{
    using System.Collections.Generic;

    /// <summary>
    /// Правило валидации объекта контекста.
    /// </summary>
    /// <typeparam name="TContext">
    /// Тип объектов контекста.
    /// </typeparam>
    /// <typeparam name="TError">Тип объектов ошибок.</typeparam>
    public interface IProcessingRule<in TContext, TError>
    {
        /// <summary>
        /// Осуществляет проверку контекста по правилу.
        /// </summary>
        /// <param name="context">
        /// Проверяемый контекст.
        /// </param>
        /// <returns>
        /// Список ошибок, найденных при применении правила к контексту.
        /// </returns>
        IList<TError> Apply(TContext context);
    }
}
