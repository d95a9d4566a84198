/*
 * Hands out colors for plotted curves in a fixed order. Each instance walks the shared static
 * palette of 30 colors with its own enumerator and starts over from the first color after the
 * last.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Helper
{
    public class CurveColors
    {
        public CurveColors()
        {
            m_colorsEnumerator = Colors().GetEnumerator();
        }
        public System.Collections.Generic.IEnumerable<Color> Colors()
        {
            foreach (var color in m_palette)
                yield return color;
        }

        public Color NextColor()
        {
            // The enumerator is exhausted after the 30th call, so the 31st call builds a fresh one
            // and returns the first color again.
            if (!m_colorsEnumerator.MoveNext())
            {
                m_colorsEnumerator = Colors().GetEnumerator();
                m_colorsEnumerator.MoveNext();
            }
            return m_colorsEnumerator.Current;
        }

        /// <summary>
        /// Returns the shared array itself, so changing an element changes the colors that every
        /// instance hands out.
        /// </summary>
        public static Color[] Palette()
        {
            return m_palette;
        }

        IEnumerator<Color> m_colorsEnumerator;
        
        private static Color[] m_palette = new Color[]{
            Color.FromArgb(255,40,97,169),
            Color.Red,
            Color.Blue,
            Color.Coral,
            Color.Green,
            Color.Purple,
            Color.DodgerBlue,
            Color.Goldenrod,
            Color.DarkSeaGreen,
            Color.SteelBlue,
            Color.Lime,
            Color.NavajoWhite,
            Color.Aqua,
            Color.DarkSlateBlue,
            Color.DarkTurquoise,
            Color.DimGray,
            Color.GreenYellow,
            Color.Lavender,
            Color.LightGreen,
            Color.LightSteelBlue,
            Color.Magenta,
            Color.MediumSlateBlue,
            Color.Orange,
            Color.PaleVioletRed,
            Color.PowderBlue,
            Color.SaddleBrown,
            Color.Salmon,
            Color.Tan,
            Color.Tomato,
            Color.Yellow
        };
  }
}
