/*
 * Turns licensing UI events into analytics calls on one event tracker created in the constructor.
 * The four public state fields are written by the licensing model through its property setters.
 * They decide which event the request, quit and continue-trial branches send. Most other methods
 * forward exactly one call. A request whose address matches none of the three known addresses
 * sends nothing.
 */
using Seldaza.Analytics;

namespace Common.Licensing.Models
{
    public class EventTrackingModel
    {
        private readonly IEventTracker _eventTracker;

        /// <summary>
        /// These are mirrors of the licensing model's state and are kept in step only by that
        /// model's setters.
        /// </summary>
        public bool IsTrialOver;
        public bool IsExportSelected;
        public bool IsPastDue;
        public int TrialDaysLeft;

        public EventTrackingModel()
        {
            _eventTracker = new GoogleEventTracker();
        }

        public void TrackRequestEvent(string uri, bool isQuiting)
        {
            // This is an exact, case-sensitive string match, so a query string or a trailing slash
            // makes an address match no case.
            switch (uri)
            {
                case "https://api.seldaza.example/quit":
                    TrackQuitEvent();
                    return;
                case "https://api.seldaza.example/continue-trial":
                    TrackContinueTrialEvent();
                    return;
                case "https://seldaza.example/rd/inapp_profile":
                    TrackUnlockProfileEvent(isQuiting);
                    return;
            }
        }

        public void TrackLogoutOnExport(int trialDaysLeft)
        {
            _eventTracker.Ecommerce.TrackLogoutOnExport(trialDaysLeft);
        }

        public void TrackLogout()
        {
            _eventTracker.Ecommerce.TrackLogout();
        }

        public void TrackSuccesLoginUser()
        {
            _eventTracker.Login.TrackSuccesLoginUser();
        }

        public void TrackSuccesLoginTrial()
        {
            _eventTracker.Login.TrackSuccesLoginTrial();
        }

        public void TrackStandaloneUser()
        {
            _eventTracker.Init.TrackStandaloneUser();
        }

        public void TrackStandaloneTrialUser()
        {
            _eventTracker.Init.TrackStandaloneTrialUser();
        }

        public void TrackSupportTrial()
        {
            _eventTracker.Support.TrackSupportTrial();
        }

        public void TrackSupportUser()
        {
            _eventTracker.Support.TrackSupportUser();
        }

        public void TrackCreateNewAccount()
        {
            _eventTracker.Login.TrackCreateNewAccount();
        }

        public void TrackForgotPassword()
        {
            _eventTracker.Login.TrackForgotPassword();
        }

        /// <summary>
        /// The checks run in priority order and the first match wins: past due, trial over, export
        /// page open, zero days left, quitting, then a plain subscribe. For example, a trial with 5
        /// days left, no export and isQuiting true sends TrackTrialQuitSubscribe(5).
        /// </summary>
        private void TrackUnlockProfileEvent(bool isQuiting)
        {
            if (IsPastDue)
            {
                _eventTracker.Ecommerce.TrackViewAccount();
                return;
            }

            if (IsTrialOver)
            {
                _eventTracker.Ecommerce.TrackSubscribeOnTrialOver();
                return;
            }

            if (IsExportSelected)
            {
                _eventTracker.Ecommerce.TrackSubscribeOnExport(TrialDaysLeft);
                return;
            }

            if (TrialDaysLeft == 0)
            {
                _eventTracker.Ecommerce.TrackSubscribeOnTrialOver();
                return;
            }

            if (isQuiting)
            {
                _eventTracker.Ecommerce.TrackTrialQuitSubscribe(TrialDaysLeft);
                return;
            }
            _eventTracker.Ecommerce.TrackTrialSubscribe(TrialDaysLeft);
        }

        /// <summary>
        /// Only the trial-over flag selects the quit-on-trial-over event; every other state sends
        /// the trial quit event with the current day count.
        /// </summary>
        private void TrackQuitEvent()
        {
            if (IsTrialOver)
            {
                _eventTracker.Ecommerce.TrackQuitOnTrialOver();
                return;
            }

            _eventTracker.Ecommerce.TrackTrialQuit(TrialDaysLeft);
        }

        /// <summary>
        /// Past due sends a remind-later event and trial over sends nothing. Otherwise the export
        /// context wins. Outside export, only 3 or fewer days left are tracked, so with 10 days
        /// left nothing is sent.
        /// </summary>
        private void TrackContinueTrialEvent()
        {
            if (IsPastDue)
            {
                _eventTracker.Ecommerce.TrackRemindLater();
                return;
            }

            if (IsTrialOver)
            {
                return;
            }

            if (IsExportSelected)
            {
                _eventTracker.Ecommerce.TrackContinueTrialOnExport(TrialDaysLeft);
                return;
            }

            if (TrialDaysLeft <= 3)
            {
                _eventTracker.Ecommerce.TrackContinueTrial(TrialDaysLeft);
                return;
            }
        }
    }
}
