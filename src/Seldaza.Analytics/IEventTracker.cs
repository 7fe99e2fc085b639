/*
 * Exposes the six category trackers as read-only properties, so callers reach every event through
 * one object.
 */
using Seldaza.Analytics.CategoryTrackers;

namespace Seldaza.Analytics
{
    public interface IEventTracker
    {
        InitTracker Init { get; }
        LoginTracker Login { get; }
        WelcomeTracker Welcome { get; }
        ImageEditTracker ImageEdit { get; }
        SupportTracker Support { get; }
        EcommerceTracker Ecommerce { get; }
    }
}
