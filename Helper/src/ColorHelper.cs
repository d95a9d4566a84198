/*
 * Converts and builds colors for both GDI+ (System.Drawing) and WPF (System.Windows.Media).
 * Extension methods copy ARGB channels between the two color types, compute a gray level, parse
 * separated channel lists and set a palette's flags through reflection. ColorsPastel and
 * ColorPastel expose the same set of pastel names, the first as WPF colors and the second as GDI+
 * colors.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Windows.Media;

namespace Helper
{
    public static class ColorHelper
    {
        /// <summary>
        /// Plain mean of R, G and B, with alpha ignored, rounded to the nearest integer: 10, 20 and
        /// 31 give 61 / 3 = 20.33, so 20.
        /// </summary>
        public static int GetIntensity(this System.Drawing.Color c)
        {
            return (int)Math.Round((c.R + c.G + c.B) / 3.0f);
        }

        public static System.Windows.Media.Color ToWPFColor(this System.Drawing.Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Channels are copied unchanged, but the GDI+ result is never a named or known color, so
        /// == against Color.Red is false even when the channels match.
        /// </summary>
        public static System.Drawing.Color ToGDIColor(this System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static System.Drawing.Color ColorFromString(string source)
        {
            // Null or empty input returns this opaque black.
            System.Drawing.Color rtn = System.Drawing.Color.Black;
            if (source != null)
            {
                if (source.Length > 0)
                {
                    string[] parts = null;
                    // A semicolon wins over a comma, so the string is split on one separator only;
                    // with neither present, the whole string is one part.
                    if (source.Contains(';'))
                    {
                        parts = source.Split(';');
                    }
                    else
                        if (source.Contains(','))
                    {
                        parts = source.Split(',');
                    }
                    else
                    {
                        parts = new string[] { source };
                    }

                    if (parts != null && parts.Length != 0)
                        switch (parts.Length)
                        {
                            case 3:
                                rtn = System.Drawing.Color.FromArgb(byte.Parse(parts[0]), byte.Parse(parts[1]), byte.Parse(parts[2]));
                                break;
                            case 4:
                                rtn = System.Drawing.Color.FromArgb(byte.Parse(parts[3]), byte.Parse(parts[0]), byte.Parse(parts[1]), byte.Parse(parts[2]));
                                break;
                            default:
                                rtn = System.Drawing.Color.FromArgb(byte.Parse(parts[0]), byte.Parse(parts[0]), byte.Parse(parts[0]));
                                break;
                        }
                }
            }

            return rtn;
        }

        public static void SetFlags(this ColorPalette pal, int flags)
        {
            try
            {
                var type = pal.GetType();
                // Writes through a public settable Flags property when the palette type has one,
                // otherwise through a non-public instance field named flags. With neither, nothing
                // happens. Errors from the reflective set, such as a type mismatch with the boxed
                // int, are logged and swallowed.
                var prop = type.GetProperty("Flags");

                if (prop != null && prop.CanWrite)
                {
                    prop.SetValue(pal, flags);
                }
                else
                {
                    var fld = type.GetField("flags", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (fld != null)
                    {
                        fld.SetValue(pal, flags);
                    }
                }
            }
            catch (System.Exception e)
            {
                LogInstance.Operation.Error(e);
            }
        }
    }

    /// <summary>
    /// WPF colors; the three basic ones come from Colors and the rest are fixed opaque ARGB values.
    /// </summary>
    public class ColorsPastel
    {
        public static System.Windows.Media.Color Black { get { return System.Windows.Media.Colors.Black; } }
        public static System.Windows.Media.Color White { get { return System.Windows.Media.Colors.White; } }
        public static System.Windows.Media.Color Transparent { get { return System.Windows.Media.Colors.Transparent; } }
        public static System.Windows.Media.Color Orange { get { return System.Windows.Media.Color.FromArgb(255, 255, 208, 137); } }
        public static System.Windows.Media.Color Yellow { get { return System.Windows.Media.Color.FromArgb(255, 254, 255, 152); } }
        public static System.Windows.Media.Color LightGreen { get { return System.Windows.Media.Color.FromArgb(255, 193, 255, 194); } }
        public static System.Windows.Media.Color Green { get { return System.Windows.Media.Color.FromArgb(255, 161, 255, 162); } }
        public static System.Windows.Media.Color Blue { get { return System.Windows.Media.Color.FromArgb(255, 166, 172, 255); } }
        public static System.Windows.Media.Color Purple { get { return System.Windows.Media.Color.FromArgb(255, 202, 162, 223); } }
        public static System.Windows.Media.Color Red { get { return System.Windows.Media.Color.FromArgb(255, 255, 166, 166); } }
    }

    /// <summary>
    /// GDI+ counterpart with the same names; the pastel entries are packed 32-bit ARGB integers as
    /// read by Color.FromArgb(int).
    /// </summary>
    public class ColorPastel
    {
        public static System.Drawing.Color Black { get { return System.Drawing.Color.Black; } }
        public static System.Drawing.Color White { get { return System.Drawing.Color.White; } }
        public static System.Drawing.Color Transparent { get { return System.Drawing.Color.Transparent; } }
        public static System.Drawing.Color Orange { get { return System.Drawing.Color.FromArgb(-12151); } }
        public static System.Drawing.Color Yellow { get { return System.Drawing.Color.FromArgb(-65640); } }
        public static System.Drawing.Color LightGreen { get { return System.Drawing.Color.FromArgb(-4063294); } }
        public static System.Drawing.Color Green { get { return System.Drawing.Color.FromArgb(-6160478); } }
        public static System.Drawing.Color Blue { get { return System.Drawing.Color.FromArgb(-5853953); } }
        public static System.Drawing.Color Purple { get { return System.Drawing.Color.FromArgb(-3497249); } }
        public static System.Drawing.Color Red { get { return System.Drawing.Color.FromArgb(-22874); } }
    }
}
