using System;
using System.Collections.Generic;
using System.Linq;
using SciChart.Charting.Model.DataSeries;

namespace FluorescenceViewer.Models
{
    /// <summary>
    /// Finds the pass bands of a (wavelength, transmission %) spectrum.
    /// </summary>
    public static class BandFinder
    {
        /// <summary>
        /// Lowest transmission used for the optical density, so that 0 % gives OD 6.
        /// </summary>
        private const double MIN_TRANSMISSION = 1e-4;

        /// <summary>
        /// One series per pass band, in wavelength order. A band is a run of points at or above
        /// half the highest transmission, widened on both sides while the transmission still falls.
        /// </summary>
        public static List<XyDataSeries<double, double>> FindBands(Func<IEnumerable<(float, float)>> spectrum)
        {
            var points = spectrum().OrderBy(p => p.Item1).ToList();
            var bands = new List<XyDataSeries<double, double>>();
            if (points.Count == 0)
                return bands;

            double half = points.Max(p => p.Item2) / 2;
            int previousEnd = -1;
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i].Item2 < half)
                    continue;

                int start = i, end = i;
                while (end + 1 < points.Count && points[end + 1].Item2 >= half)
                    end++;
                int nextStart = end + 1;
                while (nextStart < points.Count && points[nextStart].Item2 < half)
                    nextStart++;

                while (start - 1 > previousEnd && points[start - 1].Item2 < points[start].Item2)
                    start--;
                while (end + 1 < nextStart && points[end + 1].Item2 < points[end].Item2)
                    end++;

                var band = new XyDataSeries<double, double>();
                for (int k = start; k <= end; k++)
                    band.Append(points[k].Item1, points[k].Item2);
                bands.Add(band);

                previousEnd = end;
                i = end;
            }
            return bands;
        }

        /// <summary>
        /// The band's optical density curve, OD = -log10(T / 100).
        /// </summary>
        public static XyDataSeries<double, double> GetOpticalDensity(XyDataSeries<double, double> band)
        {
            var od = new XyDataSeries<double, double>();
            for (int k = 0; k < band.Count; k++)
                od.Append(band.XValues[k], -Math.Log10(Math.Max(band.YValues[k], MIN_TRANSMISSION) / 100));
            return od;
        }
    }
}
