/*
 * Stores, removes and looks up processed IFullImage entries by a path string.
 */
using Seldaza.ImageLogic.Interfaces;

namespace Seldaza.ImageLogic.ImageLogics.ImageContainer
{
    public interface IProcessedCache
    {
        void AddImageToCache(string path, IFullImage fullImage);

        void RemoveImageFromCache(string path);

        IFullImage GetImageCache(string path);
    }
}
