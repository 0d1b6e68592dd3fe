/*
 * Implements IPerformanceCounter as a no-op that converters substitute when given no counter.
 */
namespace DocEngineIntegration
{
    public class BlankPerformanceCounter : System.MarshalByRefObject, IPerformanceCounter
    {
        public void Init(int tickCount)
        {
        }

        public void Update(int currentTick, string label)
        {
        }
    }
}
