/*
 * Turns one emission filter record from the settings database into bindable chart series. Like
 * Dichro, its constructor pairs each slash-separated wavelength with the band found at the same
 * position in the filter's operation spectrum. From each pair it builds a filled band series and
 * an optical density line coloured from that wavelength. Selection flags and series lists raise
 * change notifications, carrying old and new values, only when the stored value changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using MvvmHelper;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;

namespace FluorescenceViewer.Models
{
    public class EmissionFilter : BindableBase, IFilter
    {
        private bool m_isSelected;
        private bool m_isODSelected;
        private List<MountainRenderableSeriesViewModel> m_bandViewModels;
        private List<LineRenderableSeriesViewModel> m_ODViewModels;

        public string Wavelength => EmiFilterItem.Wavelength;
        /// <summary>
        /// Setting the same value again returns early, so bindings see no notification.
        /// </summary>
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
                var @new = IsSelected;
                OnPropertyChanged(nameof(IsSelected), old, @new);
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
                var @new = IsODSelected;
                OnPropertyChanged(nameof(IsODSelected), old, @new);
            }
        }
        /// <summary>
        /// Change detection uses reference equality of the list, not its contents.
        /// </summary>
        public List<MountainRenderableSeriesViewModel> BandViewModels
        {
            get => m_bandViewModels;
            set
            {
                if (Equals(m_bandViewModels, value))
                {
                    return;
                }

                var old = BandViewModels;
                m_bandViewModels = value;
                var @new = BandViewModels;
                OnPropertyChanged(nameof(BandViewModels), old, @new);
            }
        }
        public List<LineRenderableSeriesViewModel> ODViewModels
        {
            get => m_ODViewModels;
            set
            {
                if (Equals(m_ODViewModels, value))
                {
                    return;
                }

                var old = ODViewModels;
                m_ODViewModels = value;
                var @new = ODViewModels;
                OnPropertyChanged(nameof(ODViewModels), old, @new);
            }
        }
        public string Name => EmiFilterItem.DeviceXML_ID;

        public DeviceSettingsDatabase.EmiFilterItem EmiFilterItem { get; }

        public EmissionFilter(DeviceSettingsDatabase.EmiFilterItem emiFilterItem)
        {
            m_bandViewModels = new List<MountainRenderableSeriesViewModel>();
            m_ODViewModels = new List<LineRenderableSeriesViewModel>();

            EmiFilterItem = emiFilterItem;
            // For example, "525/605" gives two wavelengths, which are matched with bands[0] and
            // bands[1]. The spectrum must yield at least that many bands or the index throws, and
            // each part must parse as an integer.
            List<string> wavelengths = Wavelength.Split('/').ToList();
            var bands = BandFinder.FindBands(emiFilterItem.GetOperationSpectrumValues);
            for (int i = 0; i < wavelengths.Count; i++)
            {
                var wavelength = int.Parse(wavelengths[i]);
                byte[] rgb = RgbCalculator.Calc(wavelength);
                string color = $"#{rgb[0]:X2}{rgb[1]:X2}{rgb[2]:X2}";
                // Integer halving darkens the stroke; for example, RGB 0,200,100 gives fill
                // #00C864 and border #006432.
                string colorBorder = $"#{rgb[0] / 2:X2}{rgb[1] / 2:X2}{rgb[2] / 2:X2}";
                var band = bands[i];
                // Each band name carries its wavelength, so a Name of F1 and a wavelength of 525
                // give "F1-(525)", and multi-band filters get distinct band names.
                band.SeriesName =  $"{Name}-({wavelength})";
                this.BandViewModels.Add(new MountainRenderableSeriesViewModel
                {
                    DataSeries = band,
                    Fill = (Brush)new BrushConverter().ConvertFromString(color),
                    Opacity = 0.6,
                    Stroke = (Color)ColorConverter.ConvertFromString(colorBorder),
                    StrokeThickness = 3
                });
                // OD series names omit the wavelength, so all OD lines of one filter share the
                // name "OD-" plus Name.
                var od = BandFinder.GetOpticalDensity(band);
                od.SeriesName = "OD-" + Name;
                ODViewModels.Add(new LineRenderableSeriesViewModel
                {
                    Stroke  = (Color)ColorConverter.ConvertFromString(color),
                    DataSeries = od,
                    Opacity = 1,
                    StrokeThickness =2
                });
            }
        }
    }
}
