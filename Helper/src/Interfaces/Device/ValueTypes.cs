/*
 * Enumerations shared by the parameter accessors. TKindOfParam selects the parameter family and
 * has NOT_SUPPORTED as zero, its default value. TParamAccess marks the access direction. TBowSet
 * and TBowSegment together address one S-ramp entry, and enAF_TYPE picks an autofocus type.
 */
namespace Helper.Interfaces.Device
{
    public enum TKindOfParam
    {
        NOT_SUPPORTED = 0,
        DEF = 1,
        RPA = 2,
        STAT = 3,
        UTC = 4,
        STL_DEF = 5,
        STL_RPA = 6,
        STL_STAT = 7
    }

    public enum TParamAccess
    {
        None,
        ReadWrite,
        ReadOnly,
        WriteOnly
    }

    public enum TBowSet
    {
        VeryGentle,
        Gentle,
        Smooth,
        Rapid
    }

    public enum TBowSegment
    {
        Bow1,
        Bow12,
        Bow2,
        Bow3,
        Bow34,
        Bow4
    }

    public enum enAF_TYPE
    {
        Top = 0,
        Bottom = 1,
        DualScan = 2,
        TopPlus = 3,
        PeakMax = 4
    }
}
