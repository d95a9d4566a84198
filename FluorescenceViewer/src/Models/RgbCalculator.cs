using System;

namespace FluorescenceViewer.Models
{
    /// <summary>
    /// The visible colour of a wavelength. Wavelengths outside 380-780 nm get the colour of the
    /// nearest end of the visible range, dimmed like it.
    /// </summary>
    public static class RgbCalculator
    {
        private const double GAMMA = 0.8;

        /// <summary>
        /// r, g, b of the wavelength in nm.
        /// </summary>
        public static byte[] Calc(int wavelengthNm)
        {
            double w = Math.Min(Math.Max(wavelengthNm, 380), 780);
            double r, g, b;
            if (w < 440) { r = (440 - w) / 60; g = 0; b = 1; }
            else if (w < 490) { r = 0; g = (w - 440) / 50; b = 1; }
            else if (w < 510) { r = 0; g = 1; b = (510 - w) / 20; }
            else if (w < 580) { r = (w - 510) / 70; g = 1; b = 0; }
            else if (w < 645) { r = 1; g = (645 - w) / 65; b = 0; }
            else { r = 1; g = 0; b = 0; }

            // The eye's sensitivity falls off towards both ends of the visible range.
            double factor = w < 420 ? 0.3 + 0.7 * (w - 380) / 40 :
                            w > 700 ? 0.3 + 0.7 * (780 - w) / 80 : 1;

            return new[] { ToByte(r, factor), ToByte(g, factor), ToByte(b, factor) };
        }

        private static byte ToByte(double channel, double factor)
        {
            return channel <= 0 ? (byte)0 : (byte)Math.Round(255 * Math.Pow(channel * factor, GAMMA));
        }
    }
}
