using System;
using System.Collections.Generic;
using System.Linq;

namespace Helper
{
    /// <summary>
    /// simple implementation of a stopwatch that can be used to calc the estimated time remaining with
    /// a user-defined moving average
    /// </summary>
    public class ETRStopWatch : System.Diagnostics.Stopwatch
    {
        /// <summary>
        /// maxsize of the queue for calculation of the estimated time remaining
        /// </summary>
        private const int MAX_QUEUE_SIZE = 10;
        /// <summary>
        /// calculation of the estimated remaining time based on the elapsed time per step
        /// </summary>
        /// <param name="curStep">current step in the given step range</param>
        /// <param name="maxStep">maximum amount of steps to show</param>
        /// <param name="filterValues">Specifies if a moving average filter is applied to the estimated time remaining 
        /// for more stable time calculation</param>
        /// <returns>the estimated time remaining</returns>
        public TimeSpan CalcEstimatedTimeRemaining(int curStep, int maxStep, bool filterValues = true)
        {
            double elapsedTimePerStep = (((this.ElapsedMilliseconds / 1000.0) / 60.0));
            double calculatedTime = curStep > 0 ? (elapsedTimePerStep / curStep) : elapsedTimePerStep;


            if (filterValues)
            {
                EnqueueValue(calculatedTime);
                calculatedTime = Median.Calc(m_history.ToList());
            }

            double etr = calculatedTime * (maxStep - curStep);
            return TimeSpan.FromMinutes(etr);
        }

        /// <summary>
        /// queue that is used to filter the calculated time remaining
        /// </summary>
        private Queue<double> m_history = new Queue<double>(MAX_QUEUE_SIZE);

        /// <summary>
        /// Enqueues the new value into the internal queue
        /// </summary>
        /// <param name="elapsedTimePerStep"></param>
        private void EnqueueValue(double elapsedTimePerStep)
        {
            if (m_history.Count >= MAX_QUEUE_SIZE)
            {
                m_history.Dequeue();
            }
            m_history.Enqueue(elapsedTimePerStep);
        }

        /// <summary>
        /// resets the stopwatch and clears the internal history
        /// </summary>
        public new void Reset()
        {
            if (m_history != null)
            {
                m_history.Clear();
            }
            base.Reset();
        }
    }
}
