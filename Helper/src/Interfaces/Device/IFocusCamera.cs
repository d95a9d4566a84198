/*
 * Prepares an image stack of a byte count, so at most 255 images, then awaits that many images
 * under a name prefix, with cancellation.
 */
using Helper.Interfaces.ImageLib;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Helper.Interfaces.Device
{
    public interface IFocusCamera
    {
        void PrepareImageStack(byte numOfImages);
        Task<IEnumerable<IBaseImage>> WaitImageStackAsync(byte numOfImages, string namePrefix, CancellationToken cancellationToken);
    }
}
