namespace RalleTro.WELTERIX.Common.Validation
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Adapter for IRuleBasedProcessor as IProcessingRule
    /// </summary>
    public class RuleBasedProcessorAsRuleAdapter<TContext, TError> : IProcessingRule<TContext, TError>
    {
        protected readonly IRuleBasedProcessor<TContext, TError> Processor;

        protected RuleBasedProcessorAsRuleAdapter()
        {
        }

        public RuleBasedProcessorAsRuleAdapter(IRuleBasedProcessor<TContext, TError> processor)
        {
            Processor = processor;
        }

        /// <summary>
        /// Apply rule for context and return collection of errors, empty if context is valid.
        /// </summary>
        /// <param name="context">Context which is being validated</param>
        public IList<TError> Apply(TContext context)
        {
            var processResult = Processor.Process(context);
            return processResult.Errors.ToList();
        }
    }
}
