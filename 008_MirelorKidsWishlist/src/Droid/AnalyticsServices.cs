/*
 * Android analytics service that sends screen views, events and exceptions to Google Analytics. It
 * uses one tracker, created in the constructor with exception reporting, advertising ID collection
 * and automatic activity tracking turned on.
 */
using Android.App;
using Android.Gms.Analytics;
using Mirelor.KidsWishlist.Core;
using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Droid
{
    [ConsortiumService]
    public class AnalyticsServices : Mirelor.KidsWishlist.Core.IAnalyticsService
    {
        private readonly Tracker Tracker;
        private const string TrackingId = @"UA-XXXXXXXX-X";
        GoogleAnalytics GAInstance;

        public AnalyticsServices()
        {
            GAInstance = GoogleAnalytics.GetInstance(Application.Context);

            // Queued hits are sent every 10 seconds.
            GAInstance.SetLocalDispatchPeriod(10);

            Tracker = GAInstance.NewTracker(TrackingId);
            Tracker.EnableExceptionReporting(true);
            Tracker.EnableAdvertisingIdCollection(true);
            Tracker.EnableAutoActivityTracking(true);
        }

        public void TrackPage(string pageName)
        {
            // The screen name stays set on the tracker, so later hits from it carry this page too.
            Tracker.SetScreenName(pageName);
            Tracker.Send(new HitBuilders.ScreenViewBuilder().Build());
        }

        /// <summary>
        /// The label and value defaults, null and -1, are passed to the builder unchanged.
        /// </summary>
        public void TrackEvent(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1)
        {
            var builder = new HitBuilders.EventBuilder();
            builder.SetCategory(eventCategory);
            builder.SetAction(eventAction);
            builder.SetLabel(eventLabel);
            builder.SetValue(eventValue);
            Tracker.Send(builder.Build());
        }

        public void TrackException(string exceptionMessage, bool isFatal)
        {
            var builder = new HitBuilders.ExceptionBuilder();
            builder.SetDescription(exceptionMessage);
            builder.SetFatal(isFatal);

            Tracker.Send(builder.Build());
        }
    }
}
