/*
 * A progress counter held as a total step count and a count of completed steps, both writable.
 */
namespace Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress
{
    public interface IProcessProgress
    {
        int StepCount { get; set; }

        int CompletedSteps { get; set; }

    }
}
