using System;
using System.Collections.Generic;
using System.Linq;

namespace Helper
{
    /// <summary>
    /// Can be used in a way so an std dev batch can be calculated
    /// and so that associated objects can be stored based off of our std dev
    /// </summary>
    /// <typeparam name="T">The type of object that can be associated with the std dev</typeparam>
    public class StandardDeviation<T>
    {
        private int m_numValues;
        private double m_average;
        private double m_min;
        private double m_max;
        private double m_stdDev = double.NaN;
        private List<object> m_objects;
        private List<double> m_limits;

        public StandardDeviation(List<double> values)
        {
            m_objects = new List<object>();
            m_limits = new List<double>();

            // An empty list makes Average throw InvalidOperationException.
            m_average = values.Average();
            double sum = values.Select(val => (val - m_average) * (val - m_average)).Sum();
            m_numValues = values.Count;

            m_min = values.Min();
            m_max = values.Max();

            // Sample deviation with n - 1; with one value SD stays NaN.
            if (m_numValues > 1)
                m_stdDev = Math.Sqrt(sum / (m_numValues - 1));
        }

        /// <summary>Min value</summary>
        public double Min { get { return m_min; } }

        /// <summary>Max value</summary>
        public double Max { get { return m_max; } }

        /// <summary>Standard deviation</summary>
        public double SD { get { return m_stdDev; } }

        /// <summary>Average</summary>
        public double Average { get { return m_average; } }

        /// <summary> used to associate objects with a std dev. go in the order you want </summary>
        /// <param name="cls"></param>
        /// <param name="limit"></param>
        public void AddClass(T cls, double limit)
        {
            m_objects.Add(cls);
            // The limit is stored in absolute units: average plus limit times SD. With a NaN SD
            // every limit is NaN and GetClass returns default.
            m_limits.Add(limit * m_stdDev + m_average);
        }

        /// <summary> gets an object associated with the std dev. </summary>
        /// <param name="limit"></param>
        /// <returns></returns>
        public T GetClass(double limit)
        {
            T retVal = default(T);
            int index = 0;

            // Returns the first class, in adding order, whose limit is at least the value; above
            // all limits the result is default(T).
            foreach (double val in m_limits)
            {
                if (limit <= val)
                {
                    retVal = (T)m_objects[index];
                    break;
                }
                index++;
            }

            return retVal;
        }
    }
}
