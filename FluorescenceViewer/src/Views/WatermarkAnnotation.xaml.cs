using SciChart.Charting.Visuals.RenderableSeries;

namespace FluorescenceViewer.Views
{
    /// <summary>
    /// The view of WatermarkAnnotationViewModel: the program's name, faint, on the chart.
    /// </summary>
    public partial class WatermarkAnnotation : CustomAnnotation
    {
        public WatermarkAnnotation()
        {
            InitializeComponent();
        }
    }
}
