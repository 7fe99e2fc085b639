/*
 * Reports how the app was started, standalone or as a plugin, under trial or user categories on
 * the "Init" screen. Plugin events add a fixed label, and no event here sends a value.
 */
using System.Threading.Tasks;

namespace Seldaza.Analytics.CategoryTrackers
{
    public class InitTracker : BaseCategoryTracker
    {
        public InitTracker() : base("Init")
        { }
        public async Task TrackStandaloneTrialUser()
        {
            await TrackEvent("Init_trial_win", "standalone");
        }
        public async Task TrackStandaloneUser()
        {
            await TrackEvent("Init_user_win", "standalone");
        }
        public async Task TrackPluginTrialUser()
        {
            await TrackEvent("Init_trial_win", "plugin", "lightroom/photos");
        }
        public async Task TrackPluginUser()
        {
            await TrackEvent("Init_user_win", "plugin", "lightroom/photos");
        }
    }
}
