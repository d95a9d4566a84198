using OfficeOpenXml;
using NLog;
using Helper;

namespace DeviceSettingsDatabase
{
    /// <summary>
    /// Filter Settings for CV4 devices.
    /// </summary>
    public class Cv4Settings : DeviceSettings
    {
        #region CONST
        /// <summary>
        /// Device, this class deals with.
        /// </summary>
        public const string DEVICE = "CV4";
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor.
        /// </summary>
        public Cv4Settings() : base(DEVICE, Properties.Resources.CV4_FilterTable) { }
        #endregion
    }
}
