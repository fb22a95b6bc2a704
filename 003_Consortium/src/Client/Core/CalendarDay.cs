using System;
using Consortium.Client.Core;

namespace Consortium.Client.Core
{
	/// <summary>
	/// A calendar day representation.
	/// </summary>
	public class CalendarDay
	{
	    /// <summary>
	    /// DateTime for this calendar day.
	    /// </summary>
	    private DateTime m_date;
		/// <summary>
		/// Month of the year represented by this calendar day. Different to m_date.Month.
		/// </summary>
		private int m_month;
		/// <summary>
		/// Whether this is the first calendar day object representing the first day of the month.
		/// </summary>
		private bool m_firstInCalendar;
		/// <summary>
		/// Whether this calendar day is representing a day in the top row. 
		/// </summary>
		private bool m_topRow;
        private ICalendarDayData m_dataContext;

	    /// <summary>
	    /// DateTime for this calendar day.
	    /// </summary>
        public DateTime Date
	    {
            get { return m_date; }
            set { m_date = value; }
	    }

		/// <summary>
		/// Month of the year represented by this calendar day. Different to m_date.Month.
		/// </summary>
		public int Month
		{
            get { return m_month; }
            set { m_month = value; }
		}

		/// <summary>
		/// Whether this is the first calendar day object representing the first day of the month.
		/// </summary>
		public bool FirstInCalendar
		{
            get { return m_firstInCalendar; }
			set { m_firstInCalendar = value; }
		}

		/// <summary>
		/// Whether this calendar day is representing a day in the top row. 
		/// </summary>
		public bool TopRow
		{
			get {return m_topRow; }
			set { m_topRow = value; }
		}

		/// <summary>
		/// Whether this calendar day represents today's date.
		/// </summary>
		/// <returns><c>TRUE</c> if this calendar day is representing today, <c>FALSE</c> otherwise.</returns>
		public bool IsToday {
			get { return Date.Month == DateTime.Now.Month && Date.Day == DateTime.Now.Day && Date.Year == DateTime.Now.Year; }
		}

		/// <summary>
		/// Whether this calendar day is within the month represented by this calendar day.
		/// </summary>
		/// <returns><c>TRUE</c> if this calendar day is in the same month as Month.</returns>
        public bool IsInMonth
        {
            get { return Date.Month == Month; }
        }

        /// <summary>
        /// Whether this calendar day is representing a weekend day. 
        /// </summary>
        /// <returns><c>TRUE</c> if this calendar day is a weekend day.</returns>
        public bool IsWeekend
        {
            get { return Date.DayOfWeek == DayOfWeek.Sunday || Date.DayOfWeek == DayOfWeek.Saturday; }
        }

        /// <summary>
        /// Optional item that can be the data context for this calendar day.
        /// </summary>
        public ICalendarDayData DataContext
        {
            get { return m_dataContext; }
            set { m_dataContext = value; }
        }
        
        /// <summary>
        /// Date string representation that will be displayed within a calendar day.
        /// </summary>
		public virtual string DateString
		{
			get
			{   
				var template = "{0}{1}{2}";
				var month = string.Empty;
				var day = string.Empty;
				var year = string.Empty;
                
                day = Date.Day.ToString();

				if(Date.Day == 1 || FirstInCalendar)
				month = Date.ToString("MMM ");
				else if(TopRow || IsToday)
				month = Date.ToString("ddd ");

				if(FirstInCalendar)
				year = $", {Date.Year}";


				return string.Format(template, month, day, year);
			}
		}

		public CalendarDay(int month, DateTime date, bool isOnTopRow = false,
						   bool isFirstInCalendarView = false)
		{
			Month = month;
			Date = date;
			TopRow = isOnTopRow;
			FirstInCalendar = isFirstInCalendarView;
		}
	}
}
