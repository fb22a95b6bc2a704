/*
 * Holds the integer codes for an alert box's negative and positive choices.
 */
namespace Consortium.Client.Core.Utility
{
    public static class AlertBoxConstants
    {
        public const int Negative = 0;
        public const int Positive = 1;
    }
}
