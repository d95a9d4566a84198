using System;

namespace Helper.Interfaces.Device
{
    /// <summary>
    /// Device life-cycle and tray events.
    /// </summary>
    public interface IDeviceEvents
    {
        /// <summary>
        /// Event, that get's fired, when the initialization (opening of all ports and getting all the settings) has started
        /// </summary>
        event EventHandler InitializationStarted;

        /// <summary>
        /// Event, that get's fired, when the initialization has been ended (regardless of success or Error)
        /// </summary>
        event EventHandler InitializationEnded;

        /// <summary>
        /// Event, that will be invoked, when an error has occurred during the initialization (or anytime later)
        /// </summary>
        event EventHandler ErrorOccured;

        /// <summary>
        /// Event, that will be invoked, when the tray movement will be started
        /// </summary>
        event EventHandler TrayMovementStarted;

        /// <summary>
        /// Event, that will be invoked after the tray has stopped moving
        /// </summary>
        event EventHandler TrayMovementEnded;
    }
}
