using Microsoft.WindowsAPICodePack.ApplicationServices;
using System;

namespace Helper
{
    /// <summary>
    /// Handle enter and leave of power scheme
    /// </summary>
    public sealed class HighPerformance : IDisposable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="throwExceptionIfFailed">false = only log exception, true = log and throw exception on error</param>
        private HighPerformance(bool throwExceptionIfFailed)
        {
            // Placeholder until EnterHighPerformance reads the active scheme.
            m_prevPowerScheme = 0;
            ThrowExceptionIfFailed = throwExceptionIfFailed;
        }

        /// <summary>
        /// Gets/Sets  false = only log exception, true = log and throw exception on error
        /// </summary>
        public bool ThrowExceptionIfFailed { get; }

        /// <summary>
        /// Enter high performance power scheme
        /// </summary>
        /// <param name="throwExceptionIfFailed">false = only log exception, true = log and throw exception on error</param>
        /// <returns>Helper instance</returns>
        public static HighPerformance Enter(bool throwExceptionIfFailed = false)
        {
            // The only way to get an instance; it always tries to enter the mode, and disposing it
            // leaves the mode.
            HighPerformance phTmp = new HighPerformance(throwExceptionIfFailed);
            return phTmp.EnterHighPerformance();
        }

        /// <summary>
        /// Enter high performance power scheme
        /// </summary>
        /// <returns>Helper instance</returns>
        private HighPerformance EnterHighPerformance()
        {
            try
            {
                // The current scheme must be saved before switching, because Leave restores it.
                m_prevPowerScheme = PowerManager.PowerPersonality;

                // Idle states are disabled before the scheme is switched, and Leave undoes both
                // steps.
                PowerManager.DisableCPUIdleState(PowerPersonality.HighPerformance, true);
                LogInstance.Operation.Info("Disabled CPU idle state for high performance mode.");

                // Set high perfomance mode
                PowerManager.PowerPersonality = PowerPersonality.HighPerformance;
                LogInstance.Operation.Info("Entered high performance mode.");
            }
            catch (Exception excpt)
            {
                // If the mode cannot be entered and throwing is off, the instance is still
                // returned, and Leave later runs on it as usual.
                LogInstance.Operation.Error(excpt, "Failed to enter high performance mode.");
                if (ThrowExceptionIfFailed)
                    throw new PowerManagerException("Failed to enter high performance mode.", excpt);
            }

            return this;
        }

        /// <summary>
        /// Leave high performance power scheme
        /// </summary>
        public void Leave()
        {
            try
            {
                // Idle states are turned back on before the scheme is restored, the reverse order
                // of entering.
                PowerManager.DisableCPUIdleState(PowerPersonality.HighPerformance, false);
                LogInstance.Operation.Info("Enabled CPU idle state for high performance mode.");

                // If the saved scheme is invalid, for example because saving it failed, Balanced
                // is used instead.
                var targetState = (m_prevPowerScheme == PowerPersonality.Invalid ? PowerPersonality.Balanced : m_prevPowerScheme);

                // Restore power scheme
                PowerManager.PowerPersonality = targetState;
                LogInstance.Operation.Info($"Left high performance mode to {targetState}.");
            }
            catch (Exception excpt)
            {
                LogInstance.Operation.Error(excpt, "Failed to leave high performance mode");
                if (ThrowExceptionIfFailed)
                    throw new PowerManagerException("Failed to leave high performance mode", excpt);
            }
        }

        /// <summary>
        /// Reset CPU idle state
        /// </summary>
        public static void ResetCPUIdleState()
        {   
            try
            {
                // The current scheme is read first, to decide whether it has to be set again.
                var powerScheme = PowerManager.PowerPersonality;

                PowerManager.DisableCPUIdleState(PowerPersonality.HighPerformance, false);
                LogInstance.Operation.Info("Restore enable CPU idle state for high performance mode.");

                // If current scheme ist high performance, changing CPUIdleState will not have effect.
                // Therefore, PowerManager.PowerPersonality will be set again with current scheme setting.
                if (powerScheme == PowerPersonality.HighPerformance)
                {
                    PowerManager.PowerPersonality = powerScheme;
                    LogInstance.Operation.Info($"Forced updating power scheme, because power scheme {powerScheme} is active.");
                }

            }
            catch (Exception excpt)
            {
                LogInstance.Operation.Error(excpt, "Failed to reset CPU idle state");
                // Unlike the instance methods, this one always throws on failure.
                throw new PowerManagerException("Failed to reset CPU idle state", excpt);
            }
        }
        #region IDisposable Support

        private bool disposedValue = false;

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Leave runs only on the first Dispose, so the scheme is restored once.
                    Leave();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        // Previous power scheme, which is required to temporary enter high perfomance power scheme.
        PowerPersonality m_prevPowerScheme;
    }
    /// <summary>
    /// Handle enter and leave of power scheme
    /// </summary>
    public sealed class PreventSleepMode : IDisposable
    {
        /// <summary>
        /// Enter prevent sleep mode
        /// </summary>
        private PreventSleepMode()
        {
            // Sets the state to prevent screen from entering power off mode and prevent system from sleeping
            PowerManager.SetThreadExecutionState(ExecutionStates.ES_SYSTEM_REQUIRED | ExecutionStates.ES_DISPLAY_REQUIRED | ExecutionStates.ES_CONTINUOUS);
        }

        /// <summary>
        /// Enter Prevent Sleep Mode 
        /// </summary>
        /// <returns></returns>
        public static PreventSleepMode Enter()
        {
            // The constructor sets the execution state on the calling thread; Leave and Dispose
            // should run on the same thread, since the state is kept per thread.
            return new PreventSleepMode();
        }

        /// <summary>
        /// Leave prevent sleep mode
        /// </summary>
        public void Leave()
        {
            // ES_CONTINUOUS alone clears the earlier requirement, so display and system may sleep
            // again.
            PowerManager.SetThreadExecutionState(ExecutionStates.ES_CONTINUOUS);
        }

        #region IDisposable Support

        private bool disposedValue = false;

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Repeated Dispose calls do not call Leave again.
                    Leave();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// IDisposable implementation
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
