/*
 * Describes an online table device with two axes, per-axis reference positions and six float
 * register parameters. Homing, moving to a well, and table in and out are async and cancellable,
 * while IsHomed is a plain flag. Wells are addressed by signed byte indices for well and sub-well
 * on each axis, so a negative index can be passed.
 */
#nullable enable

using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Helper.Interfaces.Diag
{
   public interface ITable : IDeviceOnline
   {
      IEnumerable<IRefPosParam> XRef { get; }
      IEnumerable<IRefPosParam> YRef { get; }
      ITableAxis XAxis { get; }
      ITableAxis YAxis { get; }

      IRegisterParam<float> A1X { get; }
      IRegisterParam<float> A1Y { get; }
      IRegisterParam<float> WX { get; }
      IRegisterParam<float> WY { get; }
      IRegisterParam<float> SWX { get; }
      IRegisterParam<float> SWY { get; }
      bool IsHomed { get; }
      
      Task DoHomingAsync(CancellationToken cancellationToken = new CancellationToken());
      Task MoveToWellVectorAsync(sbyte wellIndexX, sbyte wellIndexY, sbyte subWellIndexX, sbyte subWellIndexY, CancellationToken cancellationToken = new CancellationToken());

      Task TableInAsync(CancellationToken cancellationToken = new CancellationToken());
      Task TableOutAsync(CancellationToken cancellationToken = new CancellationToken());

   }
}
