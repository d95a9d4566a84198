/*
 * Turns one LED entry of a device into an IFilter. It splits the entry's '/'-separated wavelength
 * text, finds the pass bands of its operation spectrum with BandFinder, and pairs the i-th
 * wavelength with the i-th band in wavelength order. Each pair gives a filled mountain for the
 * band and a line for its optical density. Both lists are filled only in the constructor and stay
 * index-aligned; the two selection flags raise a change only on a real change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using MvvmHelper;
using SciChart.Charting.Model.ChartSeries;

namespace FluorescenceViewer.Models
{
    /// <summary>
    /// A light source (LED) of a device, with one band and one optical-density curve per wavelength.
    /// </summary>
    public class Lightsource : BindableBase, IFilter
    {
        private bool m_isSelected;
        private bool m_isODSelected;

        public string Wavelength => LedItem.Wavelength;

        public bool IsSelected
        {
            get => m_isSelected;
            set
            {
                if (m_isSelected == value)
                {
                    return;
                }

                var old = IsSelected;
                m_isSelected = value;
                OnPropertyChanged(nameof(IsSelected), old, IsSelected);
            }
        }

        public bool IsODSelected
        {
            get => m_isODSelected;
            set
            {
                if (m_isODSelected == value)
                {
                    return;
                }

                var old = IsODSelected;
                m_isODSelected = value;
                OnPropertyChanged(nameof(IsODSelected), old, IsODSelected);
            }
        }

        /// <summary>
        /// The entry at an index belongs to the same band as the entry at that index in
        /// ODViewModels.
        /// </summary>
        public List<MountainRenderableSeriesViewModel> BandViewModels { get; } = new List<MountainRenderableSeriesViewModel>();

        public List<LineRenderableSeriesViewModel> ODViewModels { get; } = new List<LineRenderableSeriesViewModel>();

        public string Name => LedItem.DeviceXML_ID;

        public DeviceSettingsDatabase.LedItem LedItem { get; }

        public Lightsource(DeviceSettingsDatabase.LedItem ledItem)
        {
            LedItem = ledItem;
            // For example "405/488" gives ["405", "488"]; int.Parse below throws on a part that is
            // not a whole number.
            List<string> wavelengths = Wavelength.Split('/').ToList();
            // The bands come sorted by wavelength, so the i-th listed wavelength colours the i-th
            // band; a spectrum with fewer bands than listed wavelengths makes bands[i] throw, and
            // extra bands are left out.
            var bands = BandFinder.FindBands(LedItem.GetOperationSpectrumValues);
            for (int i = 0; i < wavelengths.Count; i++)
            {
                byte[] rgb = RgbCalculator.Calc(int.Parse(wavelengths[i]));
                var color = Color.FromRgb(rgb[0], rgb[1], rgb[2]);
                var band = bands[i];
                band.SeriesName = Name ?? "";
                // The outline is the fill colour halved per channel, so a fill of (255, 128, 0)
                // gets a stroke of (127, 64, 0).
                BandViewModels.Add(new MountainRenderableSeriesViewModel
                {
                    DataSeries = band,
                    Fill = new SolidColorBrush(color),
                    Opacity = 0.6,
                    Stroke = Color.FromRgb((byte)(rgb[0] / 2), (byte)(rgb[1] / 2), (byte)(rgb[2] / 2)),
                    StrokeThickness = 2
                });
                // The OD curve is computed from the same points as the band, so both share their
                // wavelengths.
                var od = BandFinder.GetOpticalDensity(band);
                // With a null Name this gives "OD-", since string concatenation treats null as
                // empty.
                od.SeriesName = "OD-" + Name;
                ODViewModels.Add(new LineRenderableSeriesViewModel
                {
                    DataSeries = od,
                    Stroke = color,
                    StrokeThickness = 2,
                    Opacity = 1
                });
            }
        }
    }
}
