/*
 * Combines rules so that the first failing rule alone decides the result.
 */
namespace RalleTro.WELTERIX.Common.Validation
{
    using System.Linq;

    public class RuleBasedProcessorAND<TContext, TError> : RuleBasedProcessor<TContext, TError>
    {
        public override IProcessingResult<TError> Process(TContext context)
        {
            // Select is lazy, so rules after the first one with a non-empty error list are never
            // applied; null or empty lists count as passing, leaving errors null and the result
            // valid.
            var errors = Rules
                .Select(r => r.Apply(context))
                .FirstOrDefault(e => e != null && e.Any());

            var result = new ProcessingResult<TError>();
            if (errors != null)
            {
                foreach (var error in errors)
                {
                    result.AddError(error);
                }
            }

            return result;
        }
    }
}
