using Seldaza.ImageLogic.Interfaces;

namespace Seldaza.ImageLogic.ImageLogics.ImageContainer
{
    /// <summary>
    /// Write side of the image session; paired with IGetAllImages for reads.
    /// </summary>
    public interface ISetAllImages
    {

        /// <summary>
        /// Clear list of images
        /// </summary>
        void ClearSession();
        /// <summary>
        /// Start editing over from the last selected state
        /// </summary>
        void StartOver();
        /// <summary>
        /// Add image to session
        /// </summary>
        /// <param name="image">IFullImage</param>
        void AddImage(IFullImage image);
        /// <summary>
        /// Add image to session based image file path, contained in 'imagePath' parameter
        /// </summary>
        /// <param name="imagePath">File path for image to add</param>
        void AddImage(string imagePath);
        /// <summary>
        /// Select image in session
        /// </summary>
        /// <param name="fullImage">IFullImage</param>
        void SelectImage(IFullImage fullImage);
        /// <summary>
        /// Delete image from session
        /// </summary>
        /// <param name="fullImage">IFullImage</param>
        void DeleteImage(IFullImage fullImage);
        /// <summary>
        /// Set count of available Images
        /// </summary>
        /// <param name="imagesCount">New ImagesCount</param>
        void SetImagesCount(int imagesCount, bool loadedIsFull = false);
        /// <summary>
        /// Set Range of images as checked
        /// </summary>
        /// <param name="startIndex">Start index for checked range</param>
        /// <param name="finishIndex">End index for checked range</param>
        void CheckRange(int startIndex, int finishIndex);

        /// <summary>
        /// Clears the checked state of every image in the session.
        /// </summary>
        void UncheckAllImages();

    }
}
