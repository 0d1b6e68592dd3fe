/*
 * Base for processors that keep an ordered list of rules; AddRule appends to Rules, and each
 * subclass's Process decides how the rules' outcomes are combined.
 */
namespace RalleTro.WELTERIX.Common.Validation
{
    using System.Collections.Generic;

    public abstract class RuleBasedProcessor<TContext, TError> : IRuleBasedProcessor<TContext, TError>
    {
        protected readonly IList<IProcessingRule<TContext, TError>> Rules = new List<IProcessingRule<TContext, TError>>();

        protected RuleBasedProcessor()
        {
        }

        public abstract IProcessingResult<TError> Process(TContext context);

        public void AddRule(IProcessingRule<TContext, TError> rule)
        {
            Rules.Add(rule);
        }
    }
}
