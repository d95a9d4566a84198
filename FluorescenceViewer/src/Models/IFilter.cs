using System.Collections.Generic;
using SciChart.Charting.Model.ChartSeries;

namespace FluorescenceViewer.Models
{
    /// <summary>
    /// A light source, dichroic mirror or emission filter shown in the chart: its pass bands, or
    /// their optical densities in OD mode.
    /// </summary>
    public interface IFilter
    {
        bool IsSelected { get; set; }
        bool IsODSelected { get; set; }
        List<MountainRenderableSeriesViewModel> BandViewModels { get; }
        List<LineRenderableSeriesViewModel> ODViewModels { get; }
    }
}
