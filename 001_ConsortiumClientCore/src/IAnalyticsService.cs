/*
 * Declares an analytics contract covering initialisation, screen-view tracking and event tracking.
 */
namespace Consortium.Client.Core
{
    public interface IAnalyticsService
        {
            void Initialise();
            void TrackView(string screen);
            /// <summary>
            /// Each event carries a category, action, label and integer value.
            /// </summary>
            void TrackEvent(string category, string action, string label, int value);
        }
}
