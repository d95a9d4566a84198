/*
 * Factory for parameter getters and setters, where each Create method builds one IGetParam or
 * ISetParam. A parameter is addressed by Device_ID plus a byte id, an axis, a COO or reference
 * index, or an S-ramp bow entry; the Utc factories take a byte id alone. The accessor also exposes
 * IParams, which supplies byte ids, together with IParamSettings and DirectWriteCooSupported.
 * Default arguments pick the family: default params use TKindOfParam.DEF at position 0, register
 * params use RPA, and status info uses STAT.
 */
using static Helper.Comm.ProtocolDef;
using Helper.Interfaces.Device;

namespace Helper.Interfaces.Diag
{
    public interface IParamAccessor
    {
        bool DirectWriteCooSupported { get; }

        IParamSettings ParamSettings { get; }

        IParams Params { get; }


        #region GetParams

        IGetParam<float> CreateGetCooParam(Device_ID deviceId, Device_Bit_Axis axis, byte index);

        IGetParam<T> CreateGetDefaultParam<T>(Device_ID deviceId, byte paramId, byte position = 0, TKindOfParam kindOfParam = TKindOfParam.DEF) where T : struct;

        /// <summary>
        /// This overload keys the parameter by axis instead of by position and offers no kind
        /// argument.
        /// </summary>
        IGetParam<T> CreateGetDefaultParam<T>(Device_ID deviceId, byte paramId, Device_Bit_Axis axis) where T : struct;

        IGetParam<float> CreateGetRefPosParam(Device_ID deviceId, Device_Bit_Axis axis, byte index);

        /// <summary>
        /// The axis defaults to Axis_None, so a register parameter without an axis can be created
        /// without naming one.
        /// </summary>
        IGetParam<T> CreateGetRegisterParam<T>(Device_ID deviceId, byte paramId, Device_Bit_Axis axis = Device_Bit_Axis.Axis_None, TKindOfParam kindOfParam = TKindOfParam.RPA) where T : struct;

        /// <summary>
        /// Each S-ramp value is a ushort selected by axis, bow set and bow segment; for example,
        /// Gentle with Bow12 names one entry for one axis.
        /// </summary>
        IGetParam<ushort> CreateGetSRampParam(Device_ID deviceId, Device_Bit_Axis axis, TBowSet bowSet, TBowSegment bowSegment);

        IGetParam<T> CreateGetStatusInfo<T>(Device_ID deviceId, byte paramId, Device_Bit_Axis axis = Device_Bit_Axis.Axis_None, TKindOfParam kindOfParam = TKindOfParam.STAT) where T : struct;

        IGetParam<ushort> CreateGetStatusInfoProxi(Device_ID deviceId, byte paramId, Device_Bit_Axis axis, byte sensor = 0);
        #endregion

        #region SetParams

        ISetParam<float> CreateSetCooParam(Device_ID deviceId, Device_Bit_Axis axis, byte index);

        /// <summary>
        /// Executes a SET command, that sets the current position as specified COO. Call GET AXIS POS command after this command
        /// to make sure that the current position is set as specified COO.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="axis">The axis.</param>
        /// <param name="index">The index.</param>
        ISetCurrentPos CreateSetCurrentPosAsCooParam(Device_ID deviceId, Device_Bit_Axis axis, byte index);

        ISetParam<T> CreateSetDefaultParam<T>(Device_ID deviceId, byte paramId, byte position = 0, TKindOfParam kindOfParam = TKindOfParam.DEF) where T : struct;

        ISetParam<T> CreateSetDefaultParam<T>(Device_ID deviceId, byte paramId, Device_Bit_Axis axis) where T : struct;

        ISetParam<float> CreateSetRefPosParam(Device_ID deviceId, Device_Bit_Axis axis, byte index);

        ISetParam<T> CreateSetRegisterParam<T>(Device_ID deviceId, byte paramId, Device_Bit_Axis axis = Device_Bit_Axis.Axis_None, TKindOfParam kindOfParam = TKindOfParam.RPA) where T : struct;

        ISetParam<ushort> CreateSetSRampParam(Device_ID deviceId, Device_Bit_Axis axis, TBowSet bowSet, TBowSegment bowSegment);

        /// <summary>
        /// The Utc getter and setter take only a byte id, while every other factory here also takes
        /// a Device_ID.
        /// </summary>
        IGetParam<T> CreateGetUtcParam<T>(byte paramId) where T : struct;

        ISetParam<T> CreateSetUtcParam<T>(byte paramId) where T : struct;
        #endregion
    }
}
