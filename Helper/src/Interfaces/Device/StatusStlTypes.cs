namespace Helper.Interfaces.Device
{
    /// <summary>
    /// The values 6 and 7 continue the StlStatus numbering, so both enums can share one index
    /// range.
    /// </summary>
    public enum StlProgress
    {
        Measurement = 6,
        ImageProcessing = 7
    }

    /// <summary>
    /// Status-light states; each has a matching Rgb colour parameter in IParams.
    /// </summary>
    public enum StlStatus
    {
        //No error
        NormalOperation = 0,

        //No error, but the normal operation is stopped due to running automations execution
        AutomationMode = 1,

        //Some error occured, Ascensio restart or reboot has to be done
        SystemFailure = 2,

        //No error, but the automations have force the device Ascensio to forsee a limited set of normal operations. User has to undo the automation
        AbnormalSystemStatus = 3,

        //Ascensio is in homing phase
        Homing = 4,

        //No error, but the normal operation is stopped because there is no device switched on
        DeviceIdle = 5   
    }
}
