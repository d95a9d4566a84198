using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Helper
{
    /// <summary>
    /// Helper class to get a number of gradients between two colors (e.g. for a graph control) (STATIC CLASS)
    /// </summary>
    public static class GradientColors
    {
        /// <summary>
        /// returns an enumerable of colors that are used for charting
        /// </summary>
        /// <param name="startColor">start of the gradient</param>
        /// <param name="endColor">end of the gradient</param>
        /// <param name="steps">number of steps between the start and end gradients</param>
        /// <returns></returns>
        public static IEnumerable<Color> GetGradients(Color startColor, Color endColor, int steps)
        {
            Color stepper = Color.FromArgb((byte)((endColor.A - startColor.A) / Math.Max(steps - 1, 1)),
                                           (byte)((endColor.R - startColor.R) / Math.Max(steps - 1, 1)),
                                           (byte)((endColor.G - startColor.G) / Math.Max(steps - 1, 1)),
                                           (byte)((endColor.B - startColor.B) / Math.Max(steps - 1, 1)));
            for (int i = 0; i < steps; i++)
            {
                yield return Color.FromArgb((byte)(startColor.A + (stepper.A * i)),
                                            (byte)(startColor.R + (stepper.R * i)),
                                            (byte)(startColor.G + (stepper.G * i)),
                                            (byte)(startColor.B + (stepper.B * i)));
            }
        }
    }
}
