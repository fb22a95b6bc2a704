/*
 * Contract for reporting page views, events with optional label and value, and exceptions.
 */
namespace Mirelor.KidsWishlist.Core {
    public interface IAnalyticsService {
        void TrackPage(string pageName);

        void TrackEvent(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1);

        void TrackException(string exceptionMessage, bool isFatal);
    }
}
