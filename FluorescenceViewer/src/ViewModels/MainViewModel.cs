/*
 * Drives a spectrum chart. It loads fluorophores and devices, shows the fluorophores through a
 * filterable collection view, and adds or removes chart series as items are selected. The
 * constructor loads the fluorophores, hooks filtering and PropertyChanged handlers, starts device
 * loading without awaiting it, and creates one Y axis and one X axis. Selection changes on
 * fluorophores, or on a device's emission filters, light sources and dichros, come in through
 * PropertyChanged. The handlers edit RenderableSeriesViewModels and then animate a zoom to the
 * chart extents. AnnotationsViewModel holds the user's notes and at most one watermark.
 */
using EPPlus = OfficeOpenXml;
using Helper;
using MvvmHelper;
using WPFHelper;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.ViewportManagers;
using SciChart.Charting.Visuals;
using SciChart.Charting.Visuals.Axes;
using SciChart.Charting.Visuals.RenderableSeries;
using FluorescenceViewer.Models;
using SciChart.Data.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using FluorescenceViewer.Views;

namespace FluorescenceViewer.ViewModels
{
    public class MainViewModel : BindableBase
    {
        #region Constants

        /// <summary>
        /// ToggleLightDarkChartThemeCommand swaps between these two theme names, and
        /// EXPRESSION_DARK is the starting value of chartTheme.
        /// </summary>
        const string BRIGHT_SPARK = "BrightSpark";
        const string EXPRESSION_DARK = "ExpressionDark";

        /// <summary>
        /// The Y axis is created with this title, and ODSelected restores it when optical density
        /// is switched off.
        /// </summary>
        const string RELATIVE_TRANSMISSION = "Relative Transmission[T %]";

        #endregion Constants

        #region Fields

        List<Fluorophore> selectedFluorophores;
        List<Device> devices;
        Device selectedDevice;

        /// <summary>
        /// The command fields stay null until their property getter first runs; after that the same
        /// instance is returned every time.
        /// </summary>
        RelayCommand m_selectedDeviceChangedCommand;
        RelayCommand m_toggleLightDarkChartThemeCommand;
        RelayCommand m_clearChartCommand;
        RelayCommand m_oDSelectedCommand;
        RelayCommand m_callDocumentationCommand;

        int deviceCount;
        string imageBackgroundPath;
        
        /// <summary>
        /// These back Filter and AppFilter, and ApplyFilter reads them for every fluorophore in the
        /// view.
        /// </summary>
        string m_filter;
        string m_appFilter;

        #endregion Fields

        #region Properties

        public string ApplicationName
        {
            get { return applicationName; }
            set
            {
                // Setters in this class use the same pattern: compare with the current value,
                // return without notifying when equal, otherwise store the value and raise
                // PropertyChanged with the old and new values.
                if (string.Equals(applicationName, value, StringComparison.Ordinal))
                {
                    return;
                }
                var oldValue = this.ApplicationName;
                applicationName = value;
                var newValue = this.ApplicationName;
                OnPropertyChanged(nameof(ApplicationName), oldValue, newValue);
            }
        }

        /// <summary>
        /// The title includes the assembly file version from AssemblyHelper, so it is fixed when
        /// the view model is created.
        /// </summary>
        private string applicationName = $"Fluorescence Viewer {AssemblyHelper.APP_FILE_FILE_VERSION}";

        /// <summary>
        /// Fixed 0–100 percent range for the transmission Y axis, which never auto-ranges.
        /// </summary>
        private DoubleRange RelativeTransmissionRange { get; } = new DoubleRange(0, 100);

        public ObservableCollection<IAxisViewModel> YAxes { get; } = new ObservableCollection<IAxisViewModel>();

        public ObservableCollection<IAxisViewModel> XAxes { get; } = new ObservableCollection<IAxisViewModel>();

        private List<Fluorophore> Fluorophores { get; set; }

        /// <summary>
        /// Passes through FluorophoreInfo's shared set, which is sorted because it is a SortedSet.
        /// </summary>
        public SortedSet<string> Applications => FluorophoreInfo.Applications;

        public List<Fluorophore> SelectedFluorophores
        {
            get { return selectedFluorophores; }
            set
            {
                if (object.Equals(selectedFluorophores, value))
                {
                    return;
                }
                var oldValue = this.SelectedFluorophores;
                selectedFluorophores = value;
                var newValue = this.SelectedFluorophores;
                OnPropertyChanged(nameof(SelectedFluorophores), oldValue, newValue);
            }
        }

        public List<Device> Devices
        {
            get { return devices; }
            set
            {
                if (object.Equals(devices, value))
                {
                    return;
                }
                var oldValue = this.Devices;
                // Both command getters create their command on first access and return the cached
                // one afterwards, so the old and new values here are the same object; the
                // notifications only prompt bindings to read them again.
                var oldSelectedDeviceChangedCommandValue = this.SelectedDeviceChangedCommand;
                var oldClearChartCommandValue = this.ClearChartCommand;
                devices = value;
                var newSelectedDeviceChangedCommandValue = this.SelectedDeviceChangedCommand;
                this.OnPropertyChanged(nameof(SelectedDeviceChangedCommand), oldSelectedDeviceChangedCommandValue, newSelectedDeviceChangedCommandValue);
                var newClearChartCommandValue = this.ClearChartCommand;
                this.OnPropertyChanged(nameof(ClearChartCommand), oldClearChartCommandValue, newClearChartCommandValue);
                var newValue = this.Devices;
                OnPropertyChanged(nameof(Devices), oldValue, newValue);
            }
        }

        public Device SelectedDevice
        {
            get { return selectedDevice; }
            set
            {
                if (object.Equals(selectedDevice, value))
                {
                    return;
                }
                var oldValue = this.SelectedDevice;
                // ODSelected reads SelectedDevice, so a change of device is also announced for
                // ODSelectedCommand.
                var oldODSelectedCommand = this.ODSelectedCommand;
                selectedDevice = value;
                var newODSelectedCommand = this.ODSelectedCommand;
                this.OnPropertyChanged(nameof(ODSelectedCommand), oldODSelectedCommand, newODSelectedCommand);
                var newValue = this.SelectedDevice;
                OnPropertyChanged(nameof(SelectedDevice), oldValue, newValue);
            }
        }

        public string ChartTheme
        {
            get { return chartTheme; }
            set
            {
                if (string.Equals(chartTheme, value, StringComparison.Ordinal))
                {
                    return;
                }
                var oldValue = this.ChartTheme;
                var oldToggleLightDarkChartThemeCommandValue = this.ToggleLightDarkChartThemeCommand;
                chartTheme = value;
                var newToggleLightDarkChartThemeCommandValue = this.ToggleLightDarkChartThemeCommand;
                this.OnPropertyChanged(nameof(ToggleLightDarkChartThemeCommand), oldToggleLightDarkChartThemeCommandValue, newToggleLightDarkChartThemeCommandValue);
                var newValue = this.ChartTheme;
                OnPropertyChanged(nameof(ChartTheme), oldValue, newValue);
            }
        }

        private string chartTheme = EXPRESSION_DARK;

        public IViewportManager ViewportManager
        {
            get { return viewportManager; }
            set
            {
                if (object.Equals(viewportManager, value))
                {
                    return;
                }
                var oldValue = this.ViewportManager;
                viewportManager = value;
                var newValue = this.ViewportManager;
                OnPropertyChanged(nameof(ViewportManager), oldValue, newValue);
            }
        }

        /// <summary>
        /// AnimateZoomExtents uses this manager to fit the chart to its series.
        /// </summary>
        private IViewportManager viewportManager = new DefaultViewportManager();
 
        public ICommand ToggleLightDarkChartThemeCommand
        {
            get
            {
                if (m_toggleLightDarkChartThemeCommand is null)
                {
                    m_toggleLightDarkChartThemeCommand = new RelayCommand((_) =>
                    {
                        // Any value other than BRIGHT_SPARK becomes BRIGHT_SPARK, so from the
                        // start the theme goes ExpressionDark, then BrightSpark, then back to
                        // ExpressionDark.
                        ChartTheme = ChartTheme == BRIGHT_SPARK ? EXPRESSION_DARK : BRIGHT_SPARK;
                    }, nameof(ToggleLightDarkChartThemeCommand));
                }

                return m_toggleLightDarkChartThemeCommand;
            }
        }

        public ICommand SelectedDeviceChangedCommand
        {
            get
            {
                if (m_selectedDeviceChangedCommand is null)
                {
                    m_selectedDeviceChangedCommand = new RelayCommand((param) =>
                    {
                        // The parameter is ignored, and every device in Devices is deselected, not
                        // only the newly selected one.
                        Devices.ForEach(d => d.Deselect());
                    }, nameof(SelectedDeviceChangedCommand));
                }

                return m_selectedDeviceChangedCommand;
            }
        }

        public ICommand ClearChartCommand
        {
            get
            {
                if (m_clearChartCommand is null)
                {
                    m_clearChartCommand = new RelayCommand((param) =>
                    {
                        ClearChart(param);
                    }, nameof(ClearChartCommand));
                }

                return m_clearChartCommand;
            }
        }

        /// <summary>
        /// Deselecting each fluorophore fires its handler, which removes its series. Notes already
        /// on the chart are kept, and the watermark is added only when it is missing.
        /// </summary>
        void ClearChart(object param)
        {
            // Fluorophores are cleared first, then devices, then the watermark is restored, so
            // after this call the chart series are gone but notes stay.
            Fluorophores.ForEach(f => f.IsSelected = false);
            Devices.ForEach(d => d.Deselect());
            NotesViewModel.AddWatermark();
        }


        public ICommand ODSelectedCommand
        {
            get
            {
                if (m_oDSelectedCommand is null)
                {
                    m_oDSelectedCommand = new RelayCommand((param) =>
                    {
                        ODSelected(param);
                    }, nameof(ODSelectedCommand));
                }

                return m_oDSelectedCommand;
            }
        }

        void ODSelected(object param)
        {
            // The parameter must be a boxed bool. Null or any other type makes this cast throw.
            var isODSelected = (bool)param;

            // YAxes[0] is the single Y axis added in the constructor. Its title changes before the
            // device check below, so it flips even when no device is selected.
            YAxes[0].AxisTitle = isODSelected ? "Optical Density" : RELATIVE_TRANSMISSION;

            if (SelectedDevice == null) { return; }
            // Setting IsODSelected on each dichro, emission filter and light source reaches the
            // handlers subscribed in GetDevices. For items that are selected, those handlers swap
            // band series for OD series or back.
            SelectedDevice.Dichros.ForEach(d => d.IsODSelected = isODSelected);
            SelectedDevice.EmissionFilters.ForEach(e => e.IsODSelected = isODSelected);
            SelectedDevice.Lightsources.ForEach(l => l.IsODSelected = isODSelected);
        }

        public ICommand CallDocumentationCommand
        {
            get
            {
                if (m_callDocumentationCommand is null)
                {
                    // The async lambda lets the command return before the documentation process
                    // has finished starting.
                    m_callDocumentationCommand = new RelayCommand(async (param) =>
                    {
                        await CallDocumentation(param);
                    }, nameof(CallDocumentationCommand));
                }

                return m_callDocumentationCommand;
            }
        }

        async Task CallDocumentation(object param)
        {
            // Looks only in the "docs" folder under the application directory.
            // DirectoryInfo.GetFiles throws if that folder does not exist.
            var d = new DirectoryInfo(Path.Combine(AssemblyHelper.AppDirectory, "docs"));
            // Takes the first file, in the order GetFiles returns them, whose extension ends with
            // "pdf" in any case; for example, ".PDF" matches.
            var file = d.GetFiles().FirstOrDefault(f => f.Extension.EndsWith("pdf", StringComparison.InvariantCultureIgnoreCase));
            if (file != null)
            {
                // The full path of the found document is passed to ProcessHelper.RunAsync. When no
                // pdf exists, nothing happens.
                await ProcessHelper.RunAsync(new ProcessStartInfo(file.FullName));
            }
        }

        public int DeviceCount
        {
            get { return deviceCount; }
            set
            {
                if (deviceCount == value)
                {
                    return;
                }
                var oldValue = this.DeviceCount;
                deviceCount = value;
                var newValue = this.DeviceCount;
                OnPropertyChanged(nameof(DeviceCount), oldValue, newValue);
            }
        }

        public string ImageBackgroundPath
        {
            get { return imageBackgroundPath; }
            set
            {
                if (string.Equals(imageBackgroundPath, value, StringComparison.Ordinal))
                {
                    return;
                }
                var oldValue = this.ImageBackgroundPath;
                imageBackgroundPath = value;
                var newValue = this.ImageBackgroundPath;
                OnPropertyChanged(nameof(ImageBackgroundPath), oldValue, newValue);
            }
        }

        /// <summary>
        /// This is the collection of series the chart draws. The fluorophore and filter handlers
        /// add and remove entries directly.
        /// </summary>
        public ObservableCollection<IRenderableSeriesViewModel> RenderableSeriesViewModels
        {
            get { return renderableSeriesViewModels; }
            set
            {
                if (object.Equals(renderableSeriesViewModels, value))
                {
                    return;
                }
                var oldValue = this.RenderableSeriesViewModels;
                renderableSeriesViewModels = value;
                var newValue = this.RenderableSeriesViewModels;
                OnPropertyChanged(nameof(RenderableSeriesViewModels), oldValue, newValue);
            }
        }

        private ObservableCollection<IRenderableSeriesViewModel> renderableSeriesViewModels = new ObservableCollection<IRenderableSeriesViewModel>();

        public AnnotationsViewModel NotesViewModel
        {
            get { return notesViewModel; }
            set
            {
                if (object.Equals(notesViewModel, value))
                {
                    return;
                }
                var oldValue = this.NotesViewModel;
                // ClearChart calls NotesViewModel.AddWatermark, so replacing the notes view model
                // is also announced for ClearChartCommand.
                var oldClearChartCommandValue = this.ClearChartCommand;
                notesViewModel = value;
                var newClearChartCommandValue = this.ClearChartCommand;
                this.OnPropertyChanged(nameof(ClearChartCommand), oldClearChartCommandValue, newClearChartCommandValue);
                var newValue = this.NotesViewModel;
                OnPropertyChanged(nameof(NotesViewModel), oldValue, newValue);
            }
        }

        private AnnotationsViewModel notesViewModel = new AnnotationsViewModel();

        /// <summary>
        /// Unlike the other properties, this setter has no equality check and raises no
        /// PropertyChanged. Refreshing the view reruns ApplyFilter over all fluorophores.
        /// </summary>
        public string Filter 
        { 
            get => m_filter; 
            set
            {
                m_filter = value;
                CvsFluorophores.View.Refresh();
            }
        }

        public string AppFilter
        {
            get => m_appFilter;
            set
            {
                m_appFilter = value;
                CvsFluorophores.View.Refresh();
            }
        }

        private void ApplyFilter(object sender, FilterEventArgs e)
        {
            var f = (Fluorophore)e.Item;
            // An empty or whitespace name filter accepts every fluorophore. Otherwise the name
            // must contain the filter text as a substring.
            if (string.IsNullOrWhiteSpace(this.Filter))
            {
                e.Accepted = true;
            }
            else
            {
                // Both sides are lowercased with the current culture, so "gfp" matches a name such
                // as "EGFP".
                e.Accepted = f.Name.ToLower().Contains(this.Filter.ToLower());
            }

            // With no application filter, the result from the name test stands.
            if (string.IsNullOrWhiteSpace(AppFilter))
            {
                return;
            }
            // Apps is split on commas and each entry is trimmed. The entry must equal AppFilter
            // exactly, so "FRET, Live Cell" passes for "Live Cell" but not for "Live". A null
            // FluorophoreInfo gives null, which is not true, so that fluorophore is rejected.
            e.Accepted = e.Accepted && f.FluorophoreInfo?.Apps.Split(',').Any(a => a.Trim() == AppFilter) == true;
        }

        internal CollectionViewSource CvsFluorophores
        {
            get { return cvsFluorophores; }
            set
            {
                if (object.Equals(cvsFluorophores, value))
                {
                    return;
                }
                // FluorophoresCollectionView is derived from this source, so replacing the source
                // also announces a change to it.
                var oldValue = this.CvsFluorophores;
                var oldFluorophoresCollectionViewValue = this.FluorophoresCollectionView;
                cvsFluorophores = value;
                var newFluorophoresCollectionViewValue = this.FluorophoresCollectionView;
                this.OnPropertyChanged(nameof(FluorophoresCollectionView), oldFluorophoresCollectionViewValue, newFluorophoresCollectionViewValue);
                var newValue = this.CvsFluorophores;
                OnPropertyChanged(nameof(CvsFluorophores), oldValue, newValue);
            }
        }

        CollectionViewSource cvsFluorophores = new CollectionViewSource();

        /// <summary>
        /// Bindings get the source's view. Filter and AppFilter call Refresh on this same view.
        /// </summary>
        public ICollectionView FluorophoresCollectionView => CvsFluorophores.View;

        #endregion Properties

        #region Constructors

        public MainViewModel()
        {
            CancellationTokenSource cts = new CancellationTokenSource();


            // Fluorophores are loaded synchronously and become the view's source before the filter
            // handler is attached.
            Fluorophores = Fluorophore.Get();
            CvsFluorophores.Source = Fluorophores;
            CvsFluorophores.Filter += ApplyFilter;

            // Device loading is started but not awaited, so the constructor goes on to create the
            // axes, and Devices and SelectedDevice are set later when loading completes.
            GetDevices(cts.Token);
            foreach (var fluorophore in this.Fluorophores)
            {
                // Every fluorophore change, whatever its property, reaches
                // Fluorophore_PropertyChanged, which checks only IsSelected.
                fluorophore.PropertyChanged += Fluorophore_PropertyChanged;
            }
            // This axis must be at index 0, because ODSelected changes the title of YAxes[0].
            YAxes.Add(new NumericAxisViewModel
            {
                AutoRange = AutoRange.Never,
                AxisTitle = RELATIVE_TRANSMISSION,
                AxisAlignment = AxisAlignment.Left,
                DrawMajorBands = false,
                DrawMinorGridLines = false,
                VisibleRange = RelativeTransmissionRange,
            });

            // The wavelength axis is fixed at 300–800 nm and never auto-ranges, although
            // AnimateZoomExtents later zooms to the series.
            XAxes.Add(new NumericAxisViewModel
            {
                AutoRange = AutoRange.Never,
                AxisTitle = "Wavelength[nm]",
                AxisAlignment = AxisAlignment.Bottom,
                DrawMajorBands = false,
                DrawMinorGridLines = false,
                VisibleRange = new DoubleRange(300, 800),
            });
        }

        async Task GetDevices(CancellationToken ct)
        {
            try
            {
                // Once Devices is assigned, each device's emission filters, light sources and
                // dichros are hooked, so selecting any of them reaches HandleFilterSelection.
                Devices = await Device.GetDevices(ct).ConfigureAwait(false);
                foreach (var device in this.Devices)
                {
                    foreach (var filter in device.EmissionFilters)
                    {
                        filter.PropertyChanged += EmissionFilter_PropertyChanged;
                    }

                    foreach (var filter in device.Lightsources)
                    {
                        filter.PropertyChanged += Lightsource_PropertyChanged;
                    }

                    foreach (var filter in device.Dichros)
                    {
                        filter.PropertyChanged += Dichro_PropertyChanged;
                    }
                }
                // The first device becomes the selection. An empty list makes this index throw;
                // the catch below logs it and SelectedDevice stays null.
                this.SelectedDevice = this.Devices[0];
            }
            catch (Exception ex)
            {
                // Any failure during loading or subscribing is logged and not rethrown, so the
                // constructor's caller never sees it.
                LogInstance.Operation.Error(ex);
            }
        }

        private void Dichro_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var filter = sender as Dichro;

            // Only IsODSelected and IsSelected changes affect the chart; other property changes
            // from a dichro are ignored.
            if (e.PropertyName == nameof(filter.IsODSelected)
                || e.PropertyName == nameof(filter.IsSelected)
                )
            {
                HandleFilterSelection(filter);
            }
        }

        private void Lightsource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var filter = sender as Lightsource;

            // Same rule as for dichros: only IsODSelected and IsSelected changes lead to a chart
            // update.
            if (e.PropertyName == nameof(filter.IsODSelected)
                || e.PropertyName == nameof(filter.IsSelected)
                )
            {
                HandleFilterSelection(filter);
            }
        }

        private void EmissionFilter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var filter = sender as EmissionFilter;

            // Same rule for emission filters, so all three kinds of item share
            // HandleFilterSelection.
            if (e.PropertyName == nameof(filter.IsODSelected)
                ||  e.PropertyName == nameof(filter.IsSelected)
                )
            {
                HandleFilterSelection(filter);
            }
        }

        /// <summary>
        /// Keeps the chart in line with a filter's two flags. Selected with OD shows the OD series
        /// and hides the band series. Selected without OD shows the band series and hides the OD
        /// series. Not selected hides both.
        /// </summary>
        private void HandleFilterSelection(IFilter filter)
        {
            if (filter.IsSelected)
            {
                if (filter.IsODSelected)
                {
                    foreach (var viewModel in filter.ODViewModels)
                    {
                        // OD series are added without a Contains check, and the band series are
                        // then removed only if present.
                        RenderableSeriesViewModels.Add(viewModel);
                    }
                    foreach (var viewModel in filter.BandViewModels)
                    {
                        if (RenderableSeriesViewModels.Contains(viewModel))
                        {
                            RenderableSeriesViewModels.Remove(viewModel);
                        }
                    }
                }
                else
                {
                    foreach (var viewModel in filter.BandViewModels)
                    {
                        // Mirror of the OD branch: band series are added, then OD series are
                        // removed where present.
                        RenderableSeriesViewModels.Add(viewModel);
                    }
                    foreach (var viewModel in filter.ODViewModels)
                    {
                        if (RenderableSeriesViewModels.Contains(viewModel))
                        {
                            RenderableSeriesViewModels.Remove(viewModel);
                        }
                    }
                }
            }
            else
            {
                // Removal is guarded by Contains for both groups, so deselecting a filter whose
                // series were never added changes nothing.
                foreach (var viewModel in filter.BandViewModels)
                {
                    if (RenderableSeriesViewModels.Contains(viewModel))
                    {
                        RenderableSeriesViewModels.Remove(viewModel);
                    }
                }
                foreach (var viewModel in filter.ODViewModels)
                {
                    if (RenderableSeriesViewModels.Contains(viewModel))
                    {
                        RenderableSeriesViewModels.Remove(viewModel);
                    }
                }
            }
            // The zoom runs after every selection change, including deselection, so the view
            // refits to whatever series remain.
            AnimateZoomExtents();
        }

        private void Fluorophore_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var fluorophore = sender as Fluorophore;

            // A selected fluorophore contributes two series, its excitation line and its emission
            // mountain, and deselecting removes the same two.
            if (fluorophore.IsSelected)
            {
                RenderableSeriesViewModels.Add(fluorophore.LineRenderableSeriesViewModelExcitation);
                RenderableSeriesViewModels.Add(fluorophore.MountainRenderableSeriesViewModelEmission);
            }
            else
            {
                // ObservableCollection.Remove returns false when the item is absent, so removing
                // series that are not shown does not throw.
                RenderableSeriesViewModels.Remove(fluorophore.LineRenderableSeriesViewModelExcitation);
                RenderableSeriesViewModels.Remove(fluorophore.MountainRenderableSeriesViewModelEmission);
            }
            AnimateZoomExtents();
        }

        void AnimateZoomExtents()
        {
            // BeginInvoke schedules the zoom through the viewport manager instead of running it
            // inside the change handler, and the zoom animates over 2000 ms.
            ViewportManager.BeginInvoke(() => ViewportManager.AnimateZoomExtents(TimeSpan.FromMilliseconds(2000)));
        }

        #endregion Constructors
    }

    /// <summary>
    /// Watermark annotation whose view is WatermarkAnnotation. AddWatermark finds an existing
    /// watermark by this type.
    /// </summary>
    public class WatermarkAnnotationViewModel : CustomAnnotationViewModel
    {
        public override Type ViewType => typeof(WatermarkAnnotation);
        public WatermarkAnnotationViewModel()
        {

        }
    }

    /// <summary>
    /// Holds the chart notes and the position where the next note is placed. The position setters
    /// and the collection setter also announce AddAnnotationCommand.
    /// </summary>
    public class AnnotationsViewModel : BindableBase
    {
        public float CurrentX1
        {
            get { return currentX1; }
            set
            {
                if (currentX1 == value)
                {
                    return;
                }
                var oldValue = this.CurrentX1;
                var oldAddAnnotationCommandValue = this.AddAnnotationCommand;
                currentX1 = value;
                var newAddAnnotationCommandValue = this.AddAnnotationCommand;
                this.OnPropertyChanged(nameof(AddAnnotationCommand), oldAddAnnotationCommandValue, newAddAnnotationCommandValue);
                var newValue = this.CurrentX1;
                OnPropertyChanged(nameof(CurrentX1), oldValue, newValue);
            }
        }
        /// <summary>
        /// The start position (400, 80) lies inside the initial X range 300–800 and Y range 0–100.
        /// </summary>
        private float currentX1 = 400;

        public float CurrentY1
        {
            get { return currentY1; }
            set
            {
                if (currentY1 == value)
                {
                    return;
                }
                var oldValue = this.CurrentY1;
                var oldAddAnnotationCommandValue = this.AddAnnotationCommand;
                currentY1 = value;
                var newAddAnnotationCommandValue = this.AddAnnotationCommand;
                this.OnPropertyChanged(nameof(AddAnnotationCommand), oldAddAnnotationCommandValue, newAddAnnotationCommandValue);
                var newValue = this.CurrentY1;
                OnPropertyChanged(nameof(CurrentY1), oldValue, newValue);
            }
        }
        private float currentY1 = 80;

        public ObservableCollection<IAnnotationViewModel> AnnotationViewModels
        {
            get { return annotationViewModels; }
            set
            {
                if (object.Equals(annotationViewModels, value))
                {
                    return;
                }
                var oldValue = this.AnnotationViewModels;
                var oldAddAnnotationCommandValue = this.AddAnnotationCommand;
                annotationViewModels = value;
                var newAddAnnotationCommandValue = this.AddAnnotationCommand;
                this.OnPropertyChanged(nameof(AddAnnotationCommand), oldAddAnnotationCommandValue, newAddAnnotationCommandValue);
                var newValue = this.AnnotationViewModels;
                OnPropertyChanged(nameof(AnnotationViewModels), oldValue, newValue);
            }
        }
        private ObservableCollection<IAnnotationViewModel> annotationViewModels = new ObservableCollection<IAnnotationViewModel>();

        public ICommand AddAnnotationCommand
        {
            get
            {
                if (m_addAnnotationCommand is null)
                {
                    m_addAnnotationCommand = new RelayCommand((p) =>
                    {
                        // Each note is editable and starts at the current position with
                        // instruction text.
                        AnnotationViewModels.Add(new TextAnnotationViewModel
                        {
                            CanEditText = true,
                            IsEditable = true,
                            FontSize = 24,
                            FontFamily = new System.Windows.Media.FontFamily("Arial"),
                            X1 = CurrentX1,
                            Y1 = CurrentY1,
                            Text = "Click me, write notes. To remove note, delete text.",
                        });
                        // Each new note shifts 3 units right and 3 down, so notes go to (400, 80),
                        // then (403, 77), then (406, 74). The position is never reset or clamped.
                        CurrentX1 += 3;
                        CurrentY1 -= 3;

                    }, nameof(AddAnnotationCommand));
                }

                return m_addAnnotationCommand;
            }
        }

        RelayCommand m_addAnnotationCommand;



        /// <summary>
        /// At most one watermark is kept, however often this is called; other annotations are left
        /// untouched.
        /// </summary>
        public void AddWatermark()
        {
            if (!AnnotationViewModels.OfType<WatermarkAnnotationViewModel>().Any())
                AnnotationViewModels.Add(new WatermarkAnnotationViewModel());
        }

        public AnnotationsViewModel()
        {
            // A new notes view model starts with the watermark already in place.
            AddWatermark();
        }
    }
}
