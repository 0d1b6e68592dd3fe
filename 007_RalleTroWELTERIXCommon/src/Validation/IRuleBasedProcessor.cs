namespace RalleTro.WELTERIX.Common.Validation
{
    /// <summary>
    /// Контекст обработчика исходных данных для правил обработки
    /// </summary>
    /// <typeparam name="TContext">
    /// тип объекта текущего состоянания
    /// </typeparam>
    /// <typeparam name="TError">
    /// тип ошибки <see cref="IRuleBasedProcessor{TContext,TError}"/>
    /// </typeparam>
    public interface IRuleBasedProcessor<TContext, TError>
    {
        /// <summary>
        /// Добавляет правило обработки контекста.
        /// </summary>
        /// <param name="rule">
        /// Правило обработки контекста
        /// </param>
        void AddRule(IProcessingRule<TContext, TError> rule);

        /// <summary>
        /// Обрабатывает контекст на валидность правилам обработки.
        /// </summary>
        /// <param name="context">
        /// Обрабатываемый контекст.
        /// </param>
        /// <returns>
        /// Результат обработки.
        /// </returns>
        IProcessingResult<TError> Process(TContext context);
    }
}
