using System.Windows;

namespace FluorescenceViewer
{
    /// <summary>
    /// The program: opens the main window.
    /// </summary>
    public partial class App : Application
    {
    }
}
