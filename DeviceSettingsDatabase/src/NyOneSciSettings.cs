using OfficeOpenXml;
using NLog;
using Helper;

namespace DeviceSettingsDatabase
{
    /// <summary>
    /// Filter Settings for NY1 devices.
    /// </summary>
    public class NyOneSciSettings : DeviceSettings
    {
        #region CONST
        /// <summary>
        /// Device, this class deals with.
        /// </summary>
        public const string DEVICE = "NY";
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor.
        /// </summary>
        public NyOneSciSettings() : base(DEVICE, Properties.Resources.NyONE_SCI_FilterTable) { }
        #endregion
    }
}
