/*
 * The autofocus surface for a user interface. It has status flags and options for repeating,
 * forcing an approach scan and saving debug images. It offers commands to start, abort and adjust
 * focus and to reset statistics of found heights. A full scan returns two doubles as an unnamed
 * tuple, and manual peaks can be set for the scan curve.
 */
using Helper.Interfaces.Progress;

using System.Threading.Tasks;
using System.Windows.Input;

namespace Helper.Interfaces.Device;

public interface IAutofocusCommands
{
    bool AutoFocusRequired { get; }
    bool AutoFocusRunning { get; }
    bool AutoRepeatAF { get; set; }
    bool ForceApproachScan { get; set; }
    bool SaveAutoFocusDebugImages { get; set; }
    ICommand AutoFocusCommand { get; }
    ICommand AbortAutoFocusCommand { get; }
    ICommand MoveFocusAxisByMouseWheelCommand { get; }
    ICommand AdjustFocusROICommand { get; }
    IAutofocusSettings AutofocusSettings { get; }
    ICommand ResetAutofocusStatisticsCommand { get; }
    double AfStatistics_minHeight { get; }
    double AfStatistics_maxHeight { get; }
    double AfStatistics_range { get; }
    double AfStatistics_step { get; }
    bool AutoFocusCommand_CanExecute { get; }
    Task<(double, double)> DoAutofocusFullScanAsync(bool approachScanOnly);

    IAdvancedProgressBar ProgressBarVM { get; set; }
    void SetFullScanCurveManualPeaks(double lower, double upper);

    double MaxAFThinPlateThickness { get; }
}
