using Common.Licensing.Enums;

namespace Common.Licensing.DataModels
{
    /// <summary>
    /// The account record as the account server sends it: every value is text, numbers and Unix
    /// times included, and an unset value is null.
    /// </summary>
    public class UserData
    {
        public string Email { get; set; }
        public string AuthToken { get; set; }
        public string Status { get; set; }
        public string PlanName { get; set; }
        public string IsPcAllowed { get; set; }
        public string ComputersCount { get; set; }
        public string IsRawAllowed { get; set; }
        public string PhotosLeft { get; set; }
        public string ImagesPerMonth { get; set; }
        public string BatchMaxCount { get; set; }
        public string DaysLeft { get; set; }
        public string TrialDays { get; set; }
        public string FirstLaunch { get; set; }
        public string LastRunUserDate { get; set; }
        public string NextBillDate { get; set; }
        public string EventTime { get; set; }
        public string ExpiredDays { get; set; }

        /// <summary>
        /// A record is valid once it names an account, holds its token and has a known status.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(Email) && !string.IsNullOrEmpty(AuthToken) && GetSubscribeStatus() != SubscribeStatusEnum.Undefined;
        }

        /// <summary>
        /// The server's status words: "active", "trialing", "past_due" and "deleted".
        /// </summary>
        public SubscribeStatusEnum GetSubscribeStatus()
        {
            switch (Status)
            {
                case "active": return SubscribeStatusEnum.Active;
                case "trialing": return SubscribeStatusEnum.Trialing;
                case "past_due": return SubscribeStatusEnum.PastDue;
                case "deleted": return SubscribeStatusEnum.Deleted;
                default: return SubscribeStatusEnum.Undefined;
            }
        }

        public string GetSubscriptionPlanName()
        {
            return PlanName;
        }

        public void CopyTo(UserData userData)
        {
            foreach (var property in typeof(UserData).GetProperties())
            {
                property.SetValue(userData, property.GetValue(this));
            }
        }

        public void Reset()
        {
            new UserData().CopyTo(this);
        }
    }
}
