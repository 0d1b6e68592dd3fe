/*
 * Tracks a sub-task's own steps and adds them to a parent progress, scaled by a fraction, so
 * several sub-tasks can share one parent. StepCount must be set exactly once, before
 * CompletedSteps is read or written. Each write to CompletedSteps turns the change since the last
 * passed-on value into parent steps and adds those to the parent's CompletedSteps.
 */
using System;

namespace Jalmevo.WELTERIX.DocEngine.Interaction.ProcessProgress
{
    public class PartialProcessProgress : IProcessProgress
    {
        private readonly IProcessProgress _parrentProcess;
        private readonly double _part;
        private bool _initialized;
        private int _stepCount;
        private int _completedSteps;
        /// <summary>
        /// The local step count last passed on to the parent; deltas are measured from it, so
        /// changes worth less than one parent step pile up until they are.
        /// </summary>
        private int _commitedSteps;

        public PartialProcessProgress(IProcessProgress parrentProcess, double part)
        {
            if (parrentProcess == null)
                throw new ArgumentNullException("parrentProcess");
            _parrentProcess = parrentProcess;
            _part = part;
        }

        #region IProcessProgress Members

        public int StepCount
        {
            get
            {
                if (!_initialized)
                    throw new InvalidOperationException("Не инициализировано количество шагов");
                return _stepCount;
            }
            set
            {
                if (_initialized)
                    throw new InvalidOperationException(
                        "Количиество шагов было проинициализировано и не может быть изменено в процессе работы");
                _initialized = true;
                _stepCount = value;
            }
        }

        public int CompletedSteps
        {
            get
            {
                if (!_initialized)
                    throw new InvalidOperationException("Не инициализировано количество шагов");
                return _completedSteps;
            }
            set
            {
                if (!_initialized)
                    throw new InvalidOperationException("Не инициализировано количество шагов");
                var deltaSteps = Math.Abs(value - _commitedSteps);
                _completedSteps = value;
                // Example: with StepCount 50, parent StepCount 10000 and part 0.5, moving from 0
                // to 1 gives 1/50 * 10000 * 0.5 = 100 parent steps.
                var progress = deltaSteps / (double)StepCount;
                var stepsToCommit = (int)(_parrentProcess.StepCount * progress * _part);
                // The final step is committed even when it rounds to zero parent steps, so the
                // committed count reaches StepCount.
                if (stepsToCommit > 0 || _completedSteps == _stepCount)
                {
                    _parrentProcess.CompletedSteps += stepsToCommit;
                    _commitedSteps = _completedSteps;
                }
            }
        }

        #endregion
    }
}
