using System.Collections.Generic;
using Helper;
using static Helper.HelperMessageResource;

public class SysLongRangeException : MelronoValueCheckException
{
    public SysLongRangeException(string paramName, long value, long min, long max)
        : base(string.Format("{2}: {3}...{4}.\r\n\r\n{0}={1}", paramName, value, MelronoExc_LongOutOfRange, min, max))
    { }

    public static void RangeCheck(string paramName, long value, long min, long max)
    {
        if (value < min || value > max)
        {
            throw new SysLongRangeException(paramName, value, min, max);
        }
    }

    /// <summary>
    /// Test if value is between min and max.
    /// </summary>
    /// <remarks>
    /// Caution: Value is returned as T which can lead to overflow if T has limited value range (-> long, c++= __int64 ... long long).
    /// </remarks>
    /// <typeparam name="T"> Type should be 8, 16, 32 or 64 bit integral data type.</typeparam>
    /// <param name="paramName"> Name of the value. </param>
    /// <param name="value"> Value that shall be tested. </param>
    /// <param name="min"> Minimum value allowed. </param>
    /// <param name="max"> Maximum value allowed. </param>
    /// <returns></returns>
    public static T RangeCheck<T>(string paramName, long value, long min, long max) where T : System.IConvertible
    {
        RangeCheck(paramName, value, min, max);
        // ChangeType throws OverflowException when the value passed the range check but does not
        // fit T, for example 300 for byte with max 1000.
        return (T)System.Convert.ChangeType(value, typeof(T));
    }

}

public class SysLongInvalidPosException : MelronoValueCheckException
{
    public SysLongInvalidPosException(string paramName, long value, IList<long> elements)
        : base(string.Format("{2}: {3}.\r\n\r\n{0}={1}", paramName, value, "Only following positions are valid", ElementsToString(elements)))
    { }

    public static void ValidPos(string paramName, long value, IList<long> elements)
    {
        // Uses exact membership; elements must not be null.
        if (!elements.Contains(value))
        {
            throw new SysLongInvalidPosException(paramName, value, elements);
        }
    }

    private static string ElementsToString(IList<long> elements)
    {
        string output = "";
        foreach(long element in elements)
        {
            output += element.ToString() + ", ";
        }
        // Strips the trailing ", " separator. For [1,2,4] this gives "1, 2, 4".
        output = output.TrimEnd(new char[] { ',', ' ' });
        return output;
    }
}

public class SysDoubleRangeException : MelronoValueCheckException
{
    public SysDoubleRangeException(string paramName, double value, double min, double max)
        : base(string.Format("{2}: {3}...{4}.\r\n\r\n{0}={1}", paramName, value, MelronoExc_DoubleOutOfRange, min, max))
    { }

    public static void RangeCheck(string paramName, double value, double min, double max)
    {
        // NaN fails both comparisons, so it passes this check.
        if (value < min || value > max)
        {
            throw new SysDoubleRangeException(paramName, value, min, max);
        }
    }
}
