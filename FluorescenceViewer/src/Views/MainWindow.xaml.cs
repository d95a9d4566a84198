using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FluorescenceViewer.Views
{
    /// <summary>
    /// The main window; its data context is a MainViewModel.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A ComboBox has no command for a changed selection: run SelectedDeviceChangedCommand here.
        /// </summary>
        private void OnSelectedDeviceChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0 && DataContext is ViewModels.MainViewModel viewModel)
                viewModel.SelectedDeviceChangedCommand.Execute(null);
        }
    }
}
