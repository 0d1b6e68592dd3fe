    namespace RalleTro.WELTERIX.Common.Validation
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents result of the processing by <see cref="IRuleBasedProcessor{TContext,TError}"/>
    /// </summary>
    /// <typeparam name="T">Type of error</typeparam>
    public class ProcessingResult<T> : IProcessingResult<T>
    {
        private readonly IList<T> _errors = new List<T>();

        /// <summary>
        /// Result of processing.
        /// </summary>
        public bool IsValid
        {
            get { return !_errors.Any(); }
        }

        /// <summary>
        /// Collection of errors occured during processing.
        /// </summary>
        public IEnumerable<T> Errors
        {
            get { return _errors; }
        }

        /// <summary>
        /// Add error.
        /// </summary>
        /// <param name="error">Error which is being added</param>
        internal void AddError(T error)
        {
            _errors.Add(error);
        }
    }
}
