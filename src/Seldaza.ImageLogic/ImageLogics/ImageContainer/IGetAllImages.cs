/*
 * The read side of the image collection: all, checked or selected images, their counts, an
 * emptiness test, and the extensions of all or checked images.
 */
using Seldaza.ImageLogic.Interfaces;
using System.Collections.Generic;

namespace Seldaza.ImageLogic.ImageLogics.ImageContainer
{
    public interface IGetAllImages
    {
        IEnumerable<IFullImage> GetAllFullImages();
        IEnumerable<IFullImage> GetCheckedFullImages();
        IFullImage GetSelectedFullImage();
        int GetImagesCount();
        int GetCheckedImagesCount();
        bool IsCollectionEmpty();
        IEnumerable<string> GetAllImagesExtentions();
        IEnumerable<string> GetCheckedImagesExtentions();
    }
}
