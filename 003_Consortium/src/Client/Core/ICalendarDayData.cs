/*
 * Data item with a settable date, used as a calendar day's context.
 */
using System;

namespace Consortium.Client.Core
{
    public interface ICalendarDayData
    {
        DateTime Date { get; set; }
    }
}
