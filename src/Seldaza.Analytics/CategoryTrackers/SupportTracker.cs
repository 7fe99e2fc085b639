/*
 * Reports a feedback submission under the trial or user category, always with the fixed label
 * "support" and no value.
 */
using System.Threading.Tasks;

namespace Seldaza.Analytics.CategoryTrackers
{
    public class SupportTracker:BaseCategoryTracker
    {
        public SupportTracker():base("support")
        { }
        public async Task TrackSupportTrial()
        {
            await TrackEvent("Support_trial_win", "send_feedback", "support");
        }
        public async Task TrackSupportUser()
        {
            await TrackEvent("Support_user_win", "send_feedback", "support");
        }
    }
}
