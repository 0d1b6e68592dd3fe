/*
 * Checks that parts created by a ProcessProgressAggregator report into the parent, scaled by their
 * share of its 10000 steps.
 */
using Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress;
using Xunit;

namespace Tests
{
    public class ProcessProgressTests
    {
        [Fact]
        public void PartsReportIntoParent()
        {
            var parent = new NullProcessProgress();
            var aggregator = new ProcessProgressAggregator(parent);
            var first = aggregator.CreateProgressPart(0.5);
            var second = aggregator.CreateProgressPart(0.5);
            first.StepCount = 4;
            first.CompletedSteps = 2;
            // A half share at 2 of 4 steps gives 0.5 × 0.5 × 10000 = 2500.
            Assert.Equal(2500, parent.CompletedSteps);
            first.CompletedSteps = 4;
            second.StepCount = 1;
            second.CompletedSteps = 1;
            Assert.Equal(10000, parent.CompletedSteps);
            // The two halves already use the whole range, so a further 0.1 share is rejected.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => aggregator.CreateProgressPart(0.1));
        }
    }
}
