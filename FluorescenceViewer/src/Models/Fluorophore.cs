/*
 * Loads every fluorophore's excitation and emission spectra from the text files in the
 * Fluorophores folder beside the assembly, and shows each spectrum as a chart series view model
 * coloured by the wavelength of its peak. Get is the entry point: it reads the tooltip data once,
 * then builds one Fluorophore per file and fills its Excitation and Emission series from the same
 * wavelength column, so both series get equal point counts. The two view models are built on first
 * read and cached, so their colour comes from the data present at that moment. IsSelected raises a
 * change only when the value really changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;
using MvvmHelper;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;

namespace FluorescenceViewer.Models
{
    /// <summary>
    /// A fluorophore with its excitation and emission spectra, read from Fluorophores\&lt;Name&gt;.txt
    /// beside the program (tab-separated: wavelength, excitation %, emission %, after a header line).
    /// </summary>
    public class Fluorophore : BindableBase
    {
        /// <summary>
        /// Get resolves this folder against the assembly's location, not the current working
        /// directory.
        /// </summary>
        public const string FOLDER = "Fluorophores";

        private bool m_isSelected;
        /// <summary>
        /// Both view model fields stay null until their property is first read, and are then reused
        /// on every later read.
        /// </summary>
        private LineRenderableSeriesViewModel m_excitationViewModel;
        private MountainRenderableSeriesViewModel m_emissionViewModel;

        public string Name { get; }

        /// <summary>
        /// Tooltip data of the same name; null when the tooltip sheet has none.
        /// </summary>
        public FluorophoreInfo FluorophoreInfo { get; }

        public XyDataSeries<double, double> Excitation { get; } = new XyDataSeries<double, double>();

        public XyDataSeries<double, double> Emission { get; } = new XyDataSeries<double, double>();

        public bool IsSelected
        {
            get => m_isSelected;
            set
            {
                // An unchanged value returns before the event, so bindings are not told of a
                // change that did not happen.
                if (m_isSelected == value)
                {
                    return;
                }

                var old = IsSelected;
                m_isSelected = value;
                OnPropertyChanged(nameof(IsSelected), old, IsSelected);
            }
        }

        /// <summary>
        /// The excitation spectrum as a line in the colour of its peak.
        /// </summary>
        public LineRenderableSeriesViewModel LineRenderableSeriesViewModelExcitation =>
            m_excitationViewModel ?? (m_excitationViewModel = new LineRenderableSeriesViewModel
            {
                DataSeries = Excitation,
                Stroke = PeakColor(Excitation),
                StrokeThickness = 2,
                Opacity = 1
            });

        /// <summary>
        /// The emission spectrum as a mountain in the colour of its peak.
        /// </summary>
        public MountainRenderableSeriesViewModel MountainRenderableSeriesViewModelEmission
        {
            get
            {
                // The view model is built once, so the peak colour is taken from the Emission
                // points present at first access and is not recomputed if they change later.
                if (m_emissionViewModel == null)
                {
                    var color = PeakColor(Emission);
                    m_emissionViewModel = new MountainRenderableSeriesViewModel
                    {
                        DataSeries = Emission,
                        Fill = new SolidColorBrush(color),
                        Stroke = color,
                        StrokeThickness = 2,
                        Opacity = 0.5
                    };
                }
                return m_emissionViewModel;
            }
        }

        private Fluorophore(string name, FluorophoreInfo info)
        {
            Name = name;
            FluorophoreInfo = info;
            // The series names come from the file name, so a file named Dye.txt gives "Dye
            // Excitation" and "Dye Emission".
            Excitation.SeriesName = name + " Excitation";
            Emission.SeriesName = name + " Emission";
        }

        private static Color PeakColor(XyDataSeries<double, double> series)
        {
            // IndexOf returns the first maximum, so with equal peaks the shorter wavelength sets
            // the colour; on a series with no points, Max throws InvalidOperationException.
            int peak = series.YValues.IndexOf(series.YValues.Max());
            // The cast truncates the wavelength, so a peak at 519.7 nm is coloured as 519 nm.
            byte[] rgb = RgbCalculator.Calc((int)series.XValues[peak]);
            return Color.FromRgb(rgb[0], rgb[1], rgb[2]);
        }

        /// <summary>
        /// Every shipped fluorophore, by name, joined with its tooltip data (which also fills
        /// FluorophoreInfo.Applications).
        /// </summary>
        public static List<Fluorophore> Get()
        {
            // The tooltip sheet is read once per call and searched for every file.
            var infos = FluorophoreInfo.Create();
            var folder = Path.Combine(Path.GetDirectoryName(typeof(Fluorophore).Assembly.Location), FOLDER);
            var result = new List<Fluorophore>();
            // Files are sorted by full path, ignoring case; all paths share one folder, so the
            // order follows the file names.
            foreach (var file in Directory.GetFiles(folder, "*.txt").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                // Names are matched ignoring case; with no match the info is null, and with
                // duplicate names the first entry wins.
                var fluorophore = new Fluorophore(name, infos.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase)));
                // Skip(1) drops the header line; every other line is read as data.
                foreach (var line in File.ReadLines(file).Skip(1))
                {
                    var values = line.Split('\t');
                    // Lines with fewer than three tab-separated fields, such as an empty last
                    // line, are skipped; fields after the third are ignored.
                    if (values.Length < 3)
                        continue;
                    // Numbers are read in the invariant culture, so "488.5" parses the same on
                    // every system; text that is not a number throws FormatException and stops the
                    // whole Get.
                    double wavelength = double.Parse(values[0], CultureInfo.InvariantCulture);
                    fluorophore.Excitation.Append(wavelength, double.Parse(values[1], CultureInfo.InvariantCulture));
                    fluorophore.Emission.Append(wavelength, double.Parse(values[2], CultureInfo.InvariantCulture));
                }
                result.Add(fluorophore);
            }
            return result;
        }
    }
}
