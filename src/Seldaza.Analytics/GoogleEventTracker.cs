/*
 * Holds one instance of each category tracker behind IEventTracker, all created in the
 * constructor. Each tracker reads the entry assembly when built, so constructing this object does
 * that work six times.
 */
using Seldaza.Analytics.CategoryTrackers;

namespace Seldaza.Analytics
{
    public class GoogleEventTracker : IEventTracker
    {
        public GoogleEventTracker()
        {
            Init = new InitTracker();
            Login = new LoginTracker();
            Welcome = new WelcomeTracker();
            ImageEdit = new ImageEditTracker();
            Support = new SupportTracker();
            Ecommerce= new EcommerceTracker();
        }
        public InitTracker Init { get; }
        public LoginTracker Login { get; }
        public WelcomeTracker Welcome { get; }
        public ImageEditTracker ImageEdit { get; }
        public SupportTracker Support { get; }
        public EcommerceTracker Ecommerce { get; }
    }
}
