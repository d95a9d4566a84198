/*
 * Describes one axis with change notification: its kind, whether it is homed, and cancellable
 * tasks for homing, relative and absolute moves and updating the current position it reports
 * through IAxisInfo.
 */
using static Helper.Comm.ProtocolDef;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Diag
{
    public interface IAxis : IDeviceOnline, IAxisInfo, INotifyPropertyChanged
    {
        AxisType AxisType { get; }

        bool IsHomed { get; }

        Task DoHomingAsync(CancellationToken cancellationToken = default(CancellationToken));

        Task MoveAxisRelativeAsync(float Value, CancellationToken cancellationToken = default(CancellationToken));

        Task MoveAbsAsync(float value, CancellationToken cancellationToken = default(CancellationToken));

        Task UpdateCurrentPositionAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
