/*
 * Reports image-export events for the "Image edit" screen, each method choosing the trial or user
 * category before calling TrackEvent. Format and destination events use the count as the event
 * value, and format events lowercase the extension for the label. Quantity events instead bucket
 * the count through GetLabelByImagesCount and send no value. A null extension throws at ToLower
 * before anything is sent.
 */
using System.Threading.Tasks;

namespace Seldaza.Analytics.CategoryTrackers
{
    public class ImageEditTracker:BaseCategoryTracker
    {
        public ImageEditTracker():base("Image edit")
        { }
        public async Task TrackExportFormatTrial(string imageExtention, int imageCount)
        {
            await TrackEvent("Export image_trial_win", "format", imageExtention.ToLower(), imageCount);
        }
        public async Task TrackExportFormatUser(string imageExtention, int imageCount)
        {
            await TrackEvent("Export image_user_win", "format", imageExtention.ToLower(), imageCount);
        }

        public async Task TrackExportWhereTrial(string target, int imageCount)
        {
            await TrackEvent("Export image_trial_win", "where", target, imageCount);
        }
        public async Task TrackExportWhereUser(string target, int imageCount)
        {
            await TrackEvent("Export image_user_win", "where", target, imageCount);
        }

        public async Task TrackExportQuantityTrial(int imageCount)
        {
            await TrackEvent("Export image_trial_win", "quantity", GetLabelByImagesCount(imageCount));
        }
        public async Task TrackExportQuantityUser(int imageCount)
        {
            await TrackEvent("Export image_user_win", "quantity", GetLabelByImagesCount(imageCount)); 
        }
    }
}
