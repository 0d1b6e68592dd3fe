/*
 * Contract for counters set up with a tick total, then updated with labelled ticks.
 */
namespace DocEngineIntegration
{
    public interface IPerformanceCounter
    {
        void Init(int tickCount);

        void Update(int currentTick, string label);
    }
}
