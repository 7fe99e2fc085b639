/*
 * Sends analytics events as form-encoded POSTs to the Google Analytics Measurement Protocol
 * collect endpoint. A subclass passes its screen name to the constructor, which also reads the
 * entry assembly's name and version once. Subclasses call TrackEvent, which starts from the fixed
 * fields in GetBaseValues and adds screen, event, app name and version fields. PostData then
 * checks for a network, serializes the table through GetStringData and uploads it with WebClient,
 * swallowing upload exceptions. GetLabelByImagesCount turns image counts into bucket labels for
 * subclasses, and EcommerceTracker reports purchase and trial choices.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace Seldaza.Analytics.CategoryTrackers
{
    public abstract class BaseCategoryTracker
    {
        protected BaseCategoryTracker(string screenName)
        {
            _screenName = screenName;

            AssemblyName assemblyName = Assembly.GetEntryAssembly().GetName();
            Version assemblyVersion = assemblyName.Version;

            _appName = assemblyName.Name;
            _applicationVersion = string.Format("{0}.{1}.{2}(win)",
                assemblyVersion.Major, assemblyVersion.Minor, assemblyVersion.Build);
        }
        /// <summary>
        /// Endpoint plus fixed fields shared by every hit; GetBaseValues sends the last three as v,
        /// tid and cid.
        /// </summary>
        private const string _googleUrl = "https://www.google-analytics.com/collect";
        private const string _googleVersion = "1";
        private const string _googleTrackingId = "UA-00000000-0";
        private const string _googleClientId = "555";
        private readonly string _appName;
        private readonly string _screenName;
        private readonly string _applicationVersion;

        /// <summary>
        /// Adds screen name (cd), hit type, category, action, app name and version to the base
        /// fields. Label and value are added only when non-null, so absent optional fields are left
        /// out rather than sent empty. A value goes through ToString, so an int 12 becomes ev=12.
        /// Nothing here awaits, so the upload runs synchronously and the returned task is already
        /// complete.
        /// </summary>
        protected async Task TrackEvent(string category, string action, string label = null, object value = null)
        {
            Hashtable postData = GetBaseValues();
            postData.Add("cd", _screenName);
            postData.Add("t", "event");
            postData.Add("ec", category);
            postData.Add("ea", action);
            postData.Add("an", _appName);
            postData.Add("av", _applicationVersion);
            if (label != null) postData.Add("el", label);
            if (value != null) postData.Add("ev", value);
            PostData(postData);
        }
        /// <summary>
        /// Returns false without sending when no network interface is up or the body is empty.
        /// Otherwise it attempts the POST and returns true, because any WebClient exception is
        /// caught here and never reaches TrackEvent.
        /// </summary>
        private bool PostData(Hashtable values)
        {
            if (!NetworkInterface.GetIsNetworkAvailable()) return false; // Checking internet connection
            var data = GetStringData(values);
            if (string.IsNullOrEmpty(data)) return false;
            try
            {
                using (var wc = new WebClient())
                {
                    wc.UploadString(_googleUrl, "POST", data);
                }
            }
            catch
            {   }
            return true;
        }
        /// <summary>
        /// Builds a new table on each call so TrackEvent can Add its own keys; Hashtable.Add throws
        /// on a duplicate key, so a shared table would fail on the second event.
        /// </summary>
        private Hashtable GetBaseValues()
        {
            return new Hashtable
            {
                {"v", _googleVersion},
                {"tid", _googleTrackingId},
                {"cid", _googleClientId}
            };
        }
        /// <summary>
        /// Buckets a count into a label: 1 gives "one image" and 7 gives "2-10 images". For 37 the
        /// loop reaches i = 40 with bottom 31, giving "31-40 images". Anything above 100 falls
        /// through to "101 and more images".
        /// </summary>
        protected string GetLabelByImagesCount(int imageCount)
        {
            if (imageCount == 1) return "one image";
            for (int i = 10; i < 101; i += 10)
            {
                if (imageCount <= i)
                {
                    // The first bucket starts at 2 because 1 has already returned; each later
                    // bucket starts one past the previous multiple of ten.
                    int bottom = (i == 10) ? 2 : i - 9;
                    return string.Format("{0}-{1} images", bottom, i);
                }
            }
            return "101 and more images";
        }
        /// <summary>
        /// Builds the form body from the table; key order follows Hashtable enumeration, not
        /// insertion. Values are URL-encoded, so a label containing "&amp;", "=" or spaces stays
        /// one value.
        /// </summary>
        private string GetStringData(Hashtable values)
        {
            var sb = new StringBuilder();
            foreach (var key in values.Keys)
            {
                if (sb.Length > 0) sb.Append("&");
                if (values[key] != null)
                {
                    sb.Append(key.ToString());
                    sb.Append("=");
                    sb.Append(Uri.EscapeDataString(values[key].ToString()));
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Appends a readable record of one hit to a file resolved against the process's current
        /// directory: the encoded body, then the screen, category, action, label and value. A
        /// missing label or value prints as empty, and any I/O exception is swallowed.
        /// </summary>
        private void LogData(Hashtable values, string data)
        {
            try
            {
                var screen = values["cd"];
                var category = values["ec"];
                var action = values["ea"];
                var label = (values.ContainsKey("el")) ? values["el"] : "";
                var value = (values.ContainsKey("ev")) ? values["ev"] : "";
                string log = $"Screen - {screen}\r\n\t" +
                    $"Category - {category}\r\n\t" +
                    $"Action - {action}\r\n\t" +
                    $"Label - {label}\r\n\t" +
                    $"Value - {value}\r\n\t";

                using (StreamWriter sw = File.AppendText("analytic_log.txt"))
                {
                    sw.Write("\r\nLog Entry : ");
                    sw.WriteLine($"{DateTime.Now.ToLongTimeString()} {DateTime.Now.ToLongDateString()}");
                    sw.WriteLine($"\r\n{data}");
                    sw.WriteLine($"\r\n\t{log}");
                    sw.WriteLine("-------------------------------");
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// Sends every event under one fixed category: the action names the choice and the label
    /// carries the context. Remaining trial days are interpolated into the label, so 3 days left on
    /// export gives "tial_3_days_left_export".
    /// </summary>
    public class EcommerceTracker : BaseCategoryTracker
    {
        public EcommerceTracker() : base("Ecommerce")
        { }
        public async Task TrackSubscribeOnTrialOver()
        {
            await TrackEvent("Ecommerce_win", "subscribe", "tial_over");
        }
        public async Task TrackQuitOnTrialOver()
        {
            await TrackEvent("Ecommerce_win", "quit", "tial_over");
        }
        public async Task TrackViewAccount()
        {
            await TrackEvent("Ecommerce_win", "view_my_account", "subscribe_over");
        }
        public async Task TrackRemindLater()
        {
            await TrackEvent("Ecommerce_win", "remind_later", "subscribe_over");
        }
        public async Task TrackLogout()
        {
            await TrackEvent("Ecommerce_win", "logout", "subscribe_over");
        }
        public async Task TrackContinueTrial(int trialDaysLeft)
        {
            await TrackEvent("Ecommerce_win", "continue_trial", $"tial_{trialDaysLeft}_days_left_last_days");
        }
        public async Task TrackSubscribeOnExport(int trialDaysLeft)
        {
            await TrackEvent("Ecommerce_win", "subscribe", $"tial_{trialDaysLeft}_days_left_export");
        }
        public async Task TrackContinueTrialOnExport(int trialDaysLeft)
        {
            await TrackEvent("Ecommerce_win", "continue_trial", $"tial_{trialDaysLeft}_days_left_export");
        }
        public async Task TrackLogoutOnExport(int trialDaysLeft)
        {
            await TrackEvent("Ecommerce_win", "logout", $"tial_{trialDaysLeft}_days_left_export");
        }
        public async Task TrackTrialQuit(int trialDaysLeft)
        {
            await TrackEvent("Ecommerce_win", "quit", $"tial_{trialDaysLeft}_days_left_quit");
        }
        public async Task TrackTrialQuitSubscribe(int trialDaysLeft)
        {
            await TrackEvent("Ecommerce_win", "subscribe", $"tial_{trialDaysLeft}_days_left_quit");
        }
        public async Task TrackTrialSubscribe(int trialDaysLeft)
        {
            await TrackEvent("Ecommerce_win", "subscribe", $"tial_{trialDaysLeft}_days_left_last_days");
        }
    }
}
