using System;



using Helper.Comm;

namespace Helper.Comm
{
    /// <summary>
    /// Protocol definitions
    /// </summary>
    public static class ProtocolDef
    {
        // timeouts, see also Parameter.c
        // ------------------------------
        public const Int32 TIMEOUT_PARAM = 300; // 300 ms
        /// <summary>
        /// Moves and homing are given far longer than a parameter exchange.
        /// </summary>
        public const Int32 TIMEOUT_MOVE_POS = 15000; // 15 s
        public const Int32 TIMEOUT_MOVE_FILTER = 1500; // 1.5 s
        public const Int32 TIMEOUT_HOME = 60000; // 60 s
        public const Int32 TIMEOUT_TEMP_BRAKE = 5000; // 5 s
        public const Int32 TIMEOUT_RESCAN = 15000; // 15 s


        /// <summary>
        /// Heart beat identifier
        /// </summary>
        public const byte HEART_BEAT_IDENTIFIER = 210;

        // Communication Protocol 2.0
        public const byte STX = 0x02; // 02 (Hex)
        /// <summary>
        /// Control bytes of protocol 2.0. The hex and decimal forms in the trailing comments give
        /// the same value.
        /// </summary>
        public const byte ACK = 0x06; // 06 (Hex)
        public const byte NAK = 0x15; // 21 (dec)
        public const byte MELRONO_ERROR = 0x16; // 22 (dec)

        public enum ProtocolType
        {
            /// <summary>
            /// Undefined protocol
            /// </summary>
            Undefined = -1, // undefined

            /// <summary>
            /// Cmds1 for main vs. exciter
            /// </summary>
            Commands1 = 0,

            /// <summary>
            /// Cmds2 (STL obsolete, DCU)
            /// </summary>
            Commands2 = 1,

            /// <summary>
            /// Calnotra protocol
            /// </summary>
            Calnotra = 2,

            /// <summary>
            /// Cmds2 (STL with automation commands)
            /// </summary>
            Commands2WithAutomation = 3,

            /// <summary>
            /// Cmds3 (STL)
            /// </summary>
            Commands3 = 4
        }

        /// <summary>
        /// Several members share a value (0, 1, 2, 4). Which unit a value means depends on the
        /// device it belongs to, and Enum.ToString or a switch cannot tell same-valued members
        /// apart.
        /// </summary>
        public enum Device_ID : byte
        {

            /// <summary>
            /// Laser Excitation Unit.
            /// </summary>
            TAU = 0,

            /// <summary>
            /// EMission Unit.
            /// </summary>
            EMU = 1,

            /// <summary>
            /// Base stage control Unit.
            /// </summary>
            BMU = 2,

            /// <summary>
            /// Objective Changer Unit.
            /// </summary>
            OCU = 3,

            /// <summary>
            /// Master Relay Board, TAU.
            /// </summary>
            MBD = 0,

            /// <summary>
            /// ON Board FAN, EMU.
            /// </summary>
            OBF = 1,

            /// <summary>
            /// Cover opener, EMU.
            /// </summary>
            COV = 2,

            /// <summary>
            /// Sliding Tray Loader Unit, EMU.
            /// </summary>
            STL = 4,

            /// <summary>
            /// SyBOT Hub Device
            /// </summary>
            SYBOT_HUB = 4,

            /// <summary>
            /// SyBOT Sliding Tray Loader Unit, SyBOT_Lift_Extensor
            /// </summary>
            SYBOT_LIFT_EXTENSOR = 5,

            /// <summary>
            /// SyBOT wrist grip unit
            /// </summary>
            SYBOT_WRIST_GRIP = 6,

            /// <summary>
            /// UtensilChanger Unit, BMU
            /// </summary>
            UTC = 0x10,

            /// <summary>
            /// unused
            /// </summary>
            Undefined = 255
        }

        /// <summary>
        /// Bit flags: Axis_0_1 is 1|2 and Axis_All is 1|2|4, so axes combine with bitwise OR.
        /// </summary>
        [Flags]
        public enum Device_Bit_Axis : byte
        {
            /// <summary>
            /// no drive
            /// </summary>
            Axis_None = 0,

            /// <summary>
            /// drive 0, e.g. focus (BMU)
            /// </summary>
            Axis_0 = 1,

            /// <summary>
            /// drive 1
            /// </summary>
            Axis_1 = 2,

            /// <summary>
            /// drive 0 &amp; drive 1, all XY (BMU)
            /// </summary>
            Axis_0_1 = 3,

            /// <summary>
            /// drive 2, e.g. for x axis
            /// </summary>
            Axis_2 = 4,

            /// <summary>
            /// for Sybot device all axes are defined by DEVICE_ID
            /// </summary>
            Axis_All = 7
        }
    }

    public struct T2UShorts
    {
        /// <summary>
        /// Two 16-bit words kept together as one value pair.
        /// </summary>
        public UInt16 us0;
        public UInt16 us1;
    };
}
