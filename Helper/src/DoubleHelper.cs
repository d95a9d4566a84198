/*
 * Validates and compares doubles, and rounds a magnitude up to a power of ten.
 */
using System;

namespace Helper
{
    public static class DoubleHelper
    {
        static public void ThrowIfInvalid(this double c)
        {
            if (double.IsNaN(c) || double.IsInfinity(c))
                throw new System.ArgumentException("Double value is out of range!");
        }

        /// <summary>
        /// NaN equals NaN and each infinity equals only itself. Finite values must differ by less
        /// than double.Epsilon, the smallest positive double, so only an exact match passes and 0.1
        /// + 0.2 compared with 0.3 is false.
        /// </summary>
        static public bool IsEqual(double a, double b)
        {
            if (double.IsNaN(a))
            {
                if (double.IsNaN(b))
                    return true;
                return false;
            }
            if (double.IsNaN(b))
                return false;
            if (double.IsNegativeInfinity(a))
                return double.IsNegativeInfinity(b) ;
            if (double.IsNegativeInfinity(b))
                return false;
            if (double.IsPositiveInfinity(a))
                return double.IsPositiveInfinity(b);
            if (double.IsPositiveInfinity(b))
                return false;

            return (Math.Abs(a - b) < double.Epsilon);
        }

        /// <summary>
        /// Gives 10 raised to the ceiling of log10 of the magnitude rounded up, keeping the sign.
        /// For example, 250 gives 1000 and 100 stays 100. Both 0 and 0.3 give 1, since log10 of 1
        /// is 0 and the -infinity from log10(0) is replaced by 0.
        /// </summary>
        static public Double Next10BasedDouble(Double d)
        {
            Boolean isNegative = (d < 0);
            Double value = Math.Abs(d);

            double val = Math.Ceiling(value);
            var log = Math.Log10(val);
            if(double.IsInfinity(log))
            {
                log = 0.0;
            }
            double log2 = Math.Ceiling(log) + 1;
            double res = Math.Pow(10, log2) / 10;

            if (isNegative)
                res *= -1;
            return res;
        }
    }
}
