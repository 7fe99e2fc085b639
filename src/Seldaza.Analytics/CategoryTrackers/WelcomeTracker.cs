/*
 * Reports image-loading events on the "Welcome" screen, split into trial and user categories.
 * Format events lowercase the format for the label and send the count as the value. Quantity
 * events send a bucket label from GetLabelByImagesCount and no value, so 15 images become "11-20
 * images".
 */
using System.Threading.Tasks;

namespace Seldaza.Analytics.CategoryTrackers
{
    public class WelcomeTracker:BaseCategoryTracker
    {
        public WelcomeTracker():base("Welcome")
        { }
        public async Task TrackLoadImageFormatTrial(string imageFormat, int imageCount)
        {
            await TrackEvent("Load image_trial_win", "format", imageFormat.ToLower(), imageCount);
        }
        public async Task TrackLoadImageFormatUser(string imageFormat, int imageCount)
        {
            await TrackEvent("Load image_user_win", "format", imageFormat.ToLower(), imageCount);
        }

        public async Task TrackLoadImageQuantityTrial(int imageCount)
        {
            await TrackEvent("Load image_trial_win", "quantity", GetLabelByImagesCount(imageCount));
        }
        public async Task TrackLoadImageQuantityUser(int imageCount)
        {
            await TrackEvent("Load image_user_win", "quantity", GetLabelByImagesCount(imageCount));
        }
    }
}
