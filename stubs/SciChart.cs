// Plain stand-in for the SciChart chart library (a renderer; not served by the registry) with
// only what FluorescenceViewer's code and XAML use. The view models and data series hold their
// data; the surface is a control with bindable properties for series, axes, annotations, viewport
// manager and theme. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.ViewportManagers;
using SciChart.Charting.Visuals.Axes;
using SciChart.Data.Model;

namespace SciChart.Data.Model
{
    public class DoubleRange
    {
        public DoubleRange(double min, double max)
        {
        }
    }
}

namespace SciChart.Charting.Model.DataSeries
{
    public interface IDataSeries
    {
    }

    /// <summary>
    /// Points (x, y) in the order they are appended.
    /// </summary>
    public class XyDataSeries<TX, TY> : IDataSeries
    {
        public string SeriesName { get; set; }
        public List<TX> XValues { get; } = new List<TX>();
        public List<TY> YValues { get; } = new List<TY>();
        public int Count => XValues.Count;

        public void Append(TX x, TY y)
        {
            XValues.Add(x);
            YValues.Add(y);
        }
    }
}

namespace SciChart.Charting.Model.ChartSeries
{
    public interface IRenderableSeriesViewModel
    {
    }

    public abstract class BaseRenderableSeriesViewModel : IRenderableSeriesViewModel
    {
        public IDataSeries DataSeries { get; set; }
        public Color Stroke { get; set; }
        public int StrokeThickness { get; set; } = 1;
        public double Opacity { get; set; } = 1;
    }

    public class LineRenderableSeriesViewModel : BaseRenderableSeriesViewModel
    {
    }

    public class MountainRenderableSeriesViewModel : BaseRenderableSeriesViewModel
    {
        public Brush Fill { get; set; }
    }

    public interface IAxisViewModel
    {
        string AxisTitle { get; set; }
    }

    public class NumericAxisViewModel : IAxisViewModel, INotifyPropertyChanged
    {
        private string m_axisTitle;

        public event PropertyChangedEventHandler PropertyChanged;

        public string AxisTitle
        {
            get => m_axisTitle;
            set
            {
                m_axisTitle = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AxisTitle)));
            }
        }

        public AutoRange AutoRange { get; set; }
        public AxisAlignment AxisAlignment { get; set; }
        public bool DrawMajorBands { get; set; }
        public bool DrawMinorGridLines { get; set; }
        public DoubleRange VisibleRange { get; set; }
    }

    public interface IAnnotationViewModel
    {
    }

    public class TextAnnotationViewModel : IAnnotationViewModel
    {
        public bool CanEditText { get; set; }
        public bool IsEditable { get; set; }
        public double FontSize { get; set; }
        public FontFamily FontFamily { get; set; }
        public IComparable X1 { get; set; }
        public IComparable Y1 { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// An annotation shown by a view of the type ViewType.
    /// </summary>
    public class CustomAnnotationViewModel : IAnnotationViewModel
    {
        public virtual Type ViewType => null;
    }
}

namespace SciChart.Charting.ViewportManagers
{
    public interface IViewportManager
    {
        void BeginInvoke(Action action);
        void AnimateZoomExtents(TimeSpan duration);
    }

    public class DefaultViewportManager : IViewportManager
    {
        public void BeginInvoke(Action action)
        {
            action();
        }

        public void AnimateZoomExtents(TimeSpan duration)
        {
        }
    }
}

namespace SciChart.Charting.Visuals.Axes
{
    public enum AutoRange { Never }

    public enum AxisAlignment { Left, Bottom }
}

namespace SciChart.Charting.Visuals
{
    /// <summary>
    /// The chart: holds the bound series, axes, annotations, viewport manager and theme.
    /// </summary>
    public class SciChartSurface : Control
    {
        public static readonly DependencyProperty RenderableSeriesProperty = DependencyProperty.Register(nameof(RenderableSeries), typeof(IEnumerable), typeof(SciChartSurface));
        public static readonly DependencyProperty XAxesProperty = DependencyProperty.Register(nameof(XAxes), typeof(IEnumerable), typeof(SciChartSurface));
        public static readonly DependencyProperty YAxesProperty = DependencyProperty.Register(nameof(YAxes), typeof(IEnumerable), typeof(SciChartSurface));
        public static readonly DependencyProperty AnnotationsProperty = DependencyProperty.Register(nameof(Annotations), typeof(IEnumerable), typeof(SciChartSurface));
        public static readonly DependencyProperty ViewportManagerProperty = DependencyProperty.Register(nameof(ViewportManager), typeof(IViewportManager), typeof(SciChartSurface));
        public static readonly DependencyProperty ChartThemeProperty = DependencyProperty.Register(nameof(ChartTheme), typeof(string), typeof(SciChartSurface));

        public IEnumerable RenderableSeries { get => (IEnumerable)GetValue(RenderableSeriesProperty); set => SetValue(RenderableSeriesProperty, value); }
        public IEnumerable XAxes { get => (IEnumerable)GetValue(XAxesProperty); set => SetValue(XAxesProperty, value); }
        public IEnumerable YAxes { get => (IEnumerable)GetValue(YAxesProperty); set => SetValue(YAxesProperty, value); }
        public IEnumerable Annotations { get => (IEnumerable)GetValue(AnnotationsProperty); set => SetValue(AnnotationsProperty, value); }
        public IViewportManager ViewportManager { get => (IViewportManager)GetValue(ViewportManagerProperty); set => SetValue(ViewportManagerProperty, value); }
        public string ChartTheme { get => (string)GetValue(ChartThemeProperty); set => SetValue(ChartThemeProperty, value); }
    }
}

namespace SciChart.Charting.Visuals.RenderableSeries
{
    /// <summary>
    /// Base of the views of custom annotations.
    /// </summary>
    public class CustomAnnotation : ContentControl
    {
    }
}
