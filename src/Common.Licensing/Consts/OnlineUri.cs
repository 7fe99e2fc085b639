namespace Common.Licensing.Consts
{
    /// <summary>
    /// The vendor's account server and pages. The user request and its templates share one
    /// prefix, so the web view reports the answer of each of them.
    /// </summary>
    internal static class OnlineUri
    {
        public const string GetUserRequest = "https://api.seldaza.example/user";

        /// <summary>
        /// {0} is the computer's hardware id, {1} the request signature.
        /// </summary>
        public const string AuthTemplate = GetUserRequest + "?hwid={0}&sign={1}";

        /// <summary>
        /// {0} is the number of photos exported.
        /// </summary>
        public const string DecrementPhotosTemplate = GetUserRequest + "/decrement-photos?count={0}";

        /// <summary>
        /// {0} is the computer's hardware id.
        /// </summary>
        public const string LoginTemplate = "https://seldaza.example/rd/inapp_login?hwid={0}";
        public const string Profile = "https://seldaza.example/rd/inapp_profile";
        public const string Subscribe = "https://seldaza.example/rd/inapp_subscribe";
        public const string Feedback = "https://seldaza.example/rd/inapp_feedback";
        public const string Support = "https://seldaza.example/rd/support";
        public const string Help = "https://seldaza.example/rd/help";
    }
}
