/*
 * Declares a flat set of read-only byte properties with no logic of its own; whatever implements
 * it supplies the values. IParamAccessor hands an implementation out through its Params property.
 * Each byte has the same type as the paramId that the accessor's Create factory methods take, so a
 * caller can read one here and pass it straight into a getter or setter factory. Regions split the
 * values into general parameters, status values, a Usync group and three Stl groups.
 */
namespace Helper.Interfaces.Device
{
    public interface IParams
    {
        byte Param_NStop { get; }

        byte Param_PStop { get; }

        byte Param_Velo { get; }

        byte Param_Accel { get; }

        byte Param_IMax { get; }

        byte Param_IStb { get; }

        byte Param_IStbDelay { get; }

        byte Param_Enc { get; }

        byte Param_LedIMax { get; }

        byte Param_FullSteps { get; }

        byte Param_MicroSteps { get; }

        byte Param_SSlope { get; }

        byte Param_Gear { get; }

        byte Param_ObjectiveActive { get; }

        byte Param_VMaxRef { get; }

        byte Param_DefSRampSet { get; }

        byte Param_AddOnsParam { get; }

        byte Param_IBoost { get; }

        byte Param_IBoostTime { get; }

        byte Param_EncResolution { get; }

        byte Param_EncDeviation { get; }

        byte Param_FocalDistance { get; }

        byte Param_AfocRoiSize { get; }

        byte Param_AfocRoiPos { get; }

        byte Param_MountedOjective { get; }

        byte Param_IlluminationConfig { get; }

        byte Param_A1x { get; }

        byte Param_A1y { get; }

        byte Param_Wx { get; }

        byte Param_Wy { get; }

        byte Param_Swx { get; }

        byte Param_Swy { get; }

        byte Param_LoadSRampSet { get; }

        byte Param_RampMode { get; }

        byte Param_TempFreewheeling { get; }

        byte Param_ProxiActive { get; }

        byte Param_TempVelo { get; }

        #region  Status

        /// <summary>
        /// The Status region also holds CStatus_EncPos, which lacks the Status_ prefix but belongs
        /// to this group by its placement.
        /// </summary>
        byte Status_CVelo { get; }

        byte Status_CAccel { get; }

        byte Status_CPos { get; }

        byte Status_CProxiVal { get; }

        byte CStatus_EncPos { get; }

        byte Status_Motor { get; }

        byte Status_StateMachine { get; }

        byte Status_Modul { get; }

        #endregion

        #region  Usync

        /// <summary>
        /// The Usync region's three members carry a Utc_ prefix; IParamAccessor's CreateGetUtcParam
        /// and CreateSetUtcParam take only such a byte, with no device id or axis.
        /// </summary>
        byte Utc_InstrumentIdentification { get; }

        byte Utc_Automation { get; }

        byte Utc_StatusBar { get; }

        #endregion

        #region Stl_Dpa

        /// <summary>
        /// The Rgb members here follow the StlStatus value names from NormalOperation to Homing,
        /// plus entries for device switch-on and the two StlProgress kinds; the Stl_Rpa group below
        /// repeats most of them but has no LedCount or IdleProgress.
        /// </summary>
        byte Stl_Dpa_LedCount { get; }

        byte Stl_Dpa_MaxPower { get; }

        byte Stl_Dpa_RgbNormalOperation { get; }

        byte Stl_Dpa_RgbAutomationMode { get; }

        byte Stl_Dpa_RgbSystemFailure { get; }

        byte Stl_Dpa_RgbAbnormalSystemStatus { get; }

        byte Stl_Dpa_RgbHoming { get; }

        byte Stl_Dpa_RgbDeviceSwitchedOn { get; }

        byte Stl_Dpa_RgbMeasurementProgress { get; }

        byte Stl_Dpa_RgbImageProcessingProgress { get; }

        byte Stl_Dpa_RgbIdleProgress { get; }

        #endregion

        #region Stl_Rpa

        byte Stl_Rpa_MaxPower { get; }

        byte Stl_Rpa_RgbNormalOperation { get; }

        byte Stl_Rpa_RgbAutomationMode { get; }

        byte Stl_Rpa_RgbSystemFailure { get; }

        byte Stl_Rpa_RgbAbnormalSystemStatus { get; }

        byte Stl_Rpa_RgbHoming { get; }

        byte Stl_Rpa_RgbDeviceSwitchedOn { get; }

        byte Stl_Rpa_RgbMeasurementProgress { get; }

        byte Stl_Rpa_RgbImageProcessingProgress { get; }

        #endregion

        #region Stl_Stat

        /// <summary>
        /// The first two names parallel the StlProgress values Measurement and ImageProcessing; the
        /// third names an operation mode.
        /// </summary>
        byte Stl_Stat_MeasurementProgress { get; }

        byte Stl_Stat_ImageProcessingProgress { get; }

        byte Stl_Stat_OperationMode { get; }

        #endregion
    }
}
