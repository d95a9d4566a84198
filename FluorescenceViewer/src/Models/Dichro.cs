/*
 * Wraps one dichroic mirror record from the settings database as a bindable chart model. The
 * constructor splits the record's slash-separated wavelength text and detects spectral bands in
 * its operation spectrum. For each wavelength it builds a translucent filled band series and an
 * optical density line, both coloured from that wavelength. IsSelected and IsODSelected carry UI
 * selection state, and like the two series lists they notify listeners only when the stored value
 * changes.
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
    public class Dichro : BindableBase, IFilter
    {
        private bool m_isSelected;
        private bool m_isODSelected;
        private List<MountainRenderableSeriesViewModel> m_bandViewModels;
        private List<LineRenderableSeriesViewModel> m_ODViewModels;

        public string Wavelength => DichroItem.Wavelength;
        /// <summary>
        /// The setter returns early on an equal value, otherwise it stores the value and passes the
        /// old and new values to OnPropertyChanged.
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
                OnPropertyChanged(nameof(IsSelected),old, @new);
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
        /// Equals compares list references here, so assigning the same instance raises nothing,
        /// while a different list with equal contents still raises a notification.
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
        public string Name => DichroItem.DeviceXML_ID;

        public DeviceSettingsDatabase.DichroItem DichroItem { get; }

        public Dichro(DeviceSettingsDatabase.DichroItem dichroItem)
        {
            m_bandViewModels = new List<MountainRenderableSeriesViewModel>();
            m_ODViewModels = new List<LineRenderableSeriesViewModel>();

            DichroItem = dichroItem;
            // For example, a Wavelength of "488/561" yields two entries, giving two band series
            // and two OD lines. Each entry must parse as an integer, and bands must hold at least
            // as many elements as there are entries, because bands[i] uses the same counter.
            List<string> wavelengths = Wavelength.Split('/').ToList();
            var bands = BandFinder.FindBands(DichroItem.GetOperationSpectrumValues);
            for (int i = 0; i < wavelengths.Count; i++)
            {
                byte[] rgb = RgbCalculator.Calc(int.Parse(wavelengths[i]));
                string color = $"#{rgb[0]:X2}{rgb[1]:X2}{rgb[2]:X2}";
                // The border halves each channel with integer division; for example, RGB 255,128,0
                // gives fill #FF8000 and border #7F4000.
                string colorBorder = $"#{rgb[0] / 2:X2}{rgb[1] / 2:X2}{rgb[2] / 2:X2}";
                var band = bands[i];
                // Every band of this mirror gets the same series name, and a null Name becomes an
                // empty string.
                band.SeriesName = Name ?? "";
                this.BandViewModels.Add(new MountainRenderableSeriesViewModel
                {
                    DataSeries = band,
                    Fill = (Brush) new BrushConverter().ConvertFromString(color),
                    Opacity = 0.6,
                    Stroke = (Color)ColorConverter.ConvertFromString(colorBorder),
                    StrokeThickness = 2
                });
                // The OD line is derived from the band just named and is drawn in the full fill
                // colour rather than the darker border colour.
                var od = BandFinder.GetOpticalDensity(band);
                od.SeriesName = "OD-" + Name;
                ODViewModels.Add(new LineRenderableSeriesViewModel
                {
                    DataSeries = od,
                    Stroke = (Color)ColorConverter.ConvertFromString(color),
                    StrokeThickness = 2,
                    
                    Opacity = 1
                });
            }
        }
    }
}
