/*
 * Two timeline directions: Future is zero and Past is one.
 */
namespace Consortium.Controls.Core
{
    public enum TimelineDirection
    {
        Future = 0,
        Past
    }
}
