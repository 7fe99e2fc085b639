/*
 * Reports login-screen events through the base tracker. Screen load, forgot password and account
 * creation share one category, while a successful login picks the user or trial category. No event
 * here sends a label or value.
 */
using System.Threading.Tasks;

namespace Seldaza.Analytics.CategoryTrackers
{
    public class LoginTracker : BaseCategoryTracker
    {
        public LoginTracker():base("Login")
        { }
        public async Task TrackLoginViewLoading()
        {
            await TrackEvent("Login_win", "screen_load");
        }
        public async Task TrackSuccesLoginUser()
        {
            await TrackEvent("Login_user_win", "success");
        }
        public async Task TrackSuccesLoginTrial()
        {
            await TrackEvent("Login_trial_win", "success");
        }
        public async Task TrackForgotPassword()
        {
            await TrackEvent("Login_win", "forgot");
        }
        public async Task TrackCreateNewAccount()
        {
            await TrackEvent("Login_win", "create_new_account");
        }
    }
}
