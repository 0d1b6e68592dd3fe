/*
 * Records profiling snapshots: the time since the previous snapshot, garbage collection counts per
 * generation and heap sizes, appended as one pipe-separated line each to profile.txt. All three
 * methods carry Conditional("PROFILER"), so calls to them, including the static constructor's call
 * to Initialize, are compiled only where that symbol is defined. Otherwise the fields keep their
 * defaults.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace RalleTro.WELTERIX.DocEngine.Transformation.PDF
{
    ///
    /// Класс для профилирования 
    ///
    internal static class Profiler
    {
        //секундомер
        private static Stopwatch Timer;

        //кол-во сборок мусора поколения 0,1,2 на момент запуска секундомера
        private static int OldGc0Count = 0;
        /// <summary>
        /// Baselines subtracted in TakeSnapshot to give the collections made since the last
        /// snapshot.
        /// </summary>
        private static int OldGc1Count = 0;
        private static int OldGc2Count = 0;

        /// <summary>
        /// Read-only counters for the current process name, giving generation 0, 1 and 2 heap sizes
        /// and the large object heap size in bytes.
        /// </summary>
        private static PerformanceCounter Counter0;
        private static PerformanceCounter Counter1;
        private static PerformanceCounter Counter2;
        private static PerformanceCounter Counter3;

        static Profiler()
        {
            Initialize();
        }

        [Conditional("PROFILER")]
        private static void Initialize()
        {
            OldGc0Count = System.GC.CollectionCount(0);
            OldGc1Count = System.GC.CollectionCount(1);
            OldGc2Count = System.GC.CollectionCount(2);

            Counter0 = new PerformanceCounter("Память CLR .NET", "Размер кучи поколения 0", Process.GetCurrentProcess().ProcessName, true);
            Counter1 = new PerformanceCounter("Память CLR .NET", "Размер кучи поколения 1", Process.GetCurrentProcess().ProcessName, true);
            Counter2 = new PerformanceCounter("Память CLR .NET", "Размер кучи поколения 2", Process.GetCurrentProcess().ProcessName, true);
            Counter3 = new PerformanceCounter("Память CLR .NET", "Размер кучи для массивных объектов", Process.GetCurrentProcess().ProcessName, true);

            Timer = Stopwatch.StartNew();
        }

        [Conditional("PROFILER")]
        public static void TakeSnapshot(string snapshotName)
        {
            // Stopping first keeps the counter reads and forced collections out of the measured
            // interval.
            Timer.Stop();

            // Dividing bytes by 1024*1024 gives megabytes, e.g. 3145728 becomes 3.
            var genSize0 = Counter0.NextValue() / (1024f * 1024f);
            var genSize1 = Counter1.NextValue() / (1024f * 1024f);
            var genSize2 = Counter2.NextValue() / (1024f * 1024f);
            var lohsize = Counter3.NextValue() / (1024f * 1024f);

            // Counts are taken before the forced collections below so those collections do not
            // inflate this snapshot's deltas.
            var NewGc0Count = System.GC.CollectionCount(0);
            var NewGc1Count = System.GC.CollectionCount(1);
            var NewGc2Count = System.GC.CollectionCount(2);

            // Collecting, waiting for finalizers, then collecting again also frees objects
            // released by finalizers, so GetTotalMemory reports only live memory.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();

            // Fields in order: name, total memory in MB, seconds, collection deltas for
            // generations 0, 1 and 2, then the four heap sizes in MB, each with up to three
            // decimals.
            File.AppendAllText(
                "profile.txt", 
                $"{snapshotName} | {(System.GC.GetTotalMemory(false) / (1024f * 1024f)):0.###} | {Timer.Elapsed.TotalSeconds:0.###} | {NewGc0Count - OldGc0Count} | {NewGc1Count - OldGc1Count} | {NewGc2Count - OldGc2Count} | {genSize0:0.###} | {genSize1:0.###} | {genSize2:0.###} | {lohsize:0.###}{Environment.NewLine}");
          
            // Baselines are re-read after the forced collections so the next snapshot leaves them
            // out.
            OldGc0Count = System.GC.CollectionCount(0);
            OldGc1Count = System.GC.CollectionCount(1);
            OldGc2Count = System.GC.CollectionCount(2);

            Timer.Restart();
        }

        [Conditional("PROFILER")]
        public static void Reset()
        {
            // Restarts only the timer; the GC baselines stay as set by the last snapshot or by
            // Initialize.
            Timer.Restart();
        }

    }
}
