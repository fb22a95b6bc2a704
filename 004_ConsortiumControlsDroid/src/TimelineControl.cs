/*
 * Combines a pull-to-refresh container, a list of events grouped into dated sections and a hint
 * text behind them into one layout. Most properties pass straight through to the inner
 * CollectionControl. The Events and Direction setters instead rebuild the sections: they filter
 * the events to past or upcoming ones, sort them and split them into day, week and later buckets.
 * A pull raises OnRefresh, and the spinner keeps turning until the caller calls OnRefreshFinished.
 */
using System;
using System.Collections;
using System.Windows.Input;
using Consortium.Controls.Core;

using Android.Content;
using Android.App;
using Android.Util;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using System.Collections.Generic;

using TextView = Android.Widget.TextView;
using Exception = System.Exception;
using SwipeRefreshLayout = Android.Support.V4.Widget.SwipeRefreshLayout;
using RelativeLayout = Android.Widget.RelativeLayout;
using Android.Runtime;
using Android.Views;
using Consortium.Client.Core;

namespace Consortium.Controls.Droid
{
    public class TimelineControl : RelativeLayout
    {
        protected CollectionControl m_timeline;
        protected SwipeRefreshLayout m_pullToRefresh;
        protected int m_cellHeight;
        private TextView m_dragText;
        /// <summary>
        /// Holds the filtered and sorted copy made by the last non-empty refresh, not the array the
        /// caller passed.
        /// </summary>
        private TimelineEvent[] m_events;
        private TimelineEvent[] m_sourceEvents;
        private TimelineDirection m_direction;

        /// <summary>
        /// Format for sections that have no fixed name; a literal "OOO" in the result is replaced
        /// by the day's ordinal, so 22 becomes "22nd". When this is unset, DateTime falls back to
        /// its general format.
        /// </summary>
        public string DayFormat {get;set;}

        public bool HasHeader
        {
            get { return m_timeline.HasHeader; }
            set { m_timeline.HasHeader = value; }
        }

        public ICommand SelectedCommand
        {
            get { return m_timeline.SelectedCommand; }
            set { m_timeline.SelectedCommand = value; }
        }

        public ICommand Page
        {
            get { return m_timeline.PageCommand; }
            set { m_timeline.PageCommand = value; }
        }

        public object ParentViewModel
        {
            get { return m_timeline.ParentViewModel; }
            set { m_timeline.ParentViewModel = value; }
        }

        public TimelineEvent[] Events
        {
            get { return m_events; }
            // The value is not stored directly: RefreshSections filters and sorts it and rebuilds
            // the list's items.
            set { m_sourceEvents = value; this.RefreshSections(value); }
        }

        public TimelineDirection Direction 
        {
            get { return m_direction; }
            set 
            { 
                // Re-sections the events last passed to Events, if there are any. During
                // Initialize there are none, so only the field is set.
                m_direction = value; 
                if (m_sourceEvents != null)
                {
                    this.RefreshSections(m_sourceEvents);
                }
            }
        }

        public IMemoryCache<Drawable> MemoryCache
        {
            get { return m_timeline.MemoryCache; }
            set { m_timeline.MemoryCache = value; }
        }

        /// <summary>
        /// Raised from the refresh layout's Refresh event; the handler should call
        /// OnRefreshFinished when its work is done.
        /// </summary>
        public EventHandler OnRefresh;

        /// <summary>
        /// Setting this property has no effect; the inner control is always the one built in
        /// Initialize.
        /// </summary>
        public CollectionControl Collection
        {
            get { return m_timeline; }
            set { }
        }

        public IList ItemCollection
        {
            get { return Collection.Items;  }
            set { Collection.Items = value; }
        }

        public ICommand CustomCommand1
        {
            get { return m_timeline.CustomCommand1;  }
            set { m_timeline.CustomCommand1 = value; }
        }

        public ICommand CustomCommand2
        {
            get { return m_timeline.CustomCommand2; }
            set { m_timeline.CustomCommand2 = value; }
        }

        public ICommand CustomCommand3
        {
            get { return m_timeline.CustomCommand3; }
            set { m_timeline.CustomCommand3 = value; }
        }

        public ICommand CustomCommand4
        {
            get { return m_timeline.CustomCommand4; }
            set { m_timeline.CustomCommand4 = value; }
        }

        public TimelineControl(Context context) : base(context)
        {
            Initialize(null, 0);
        }

        public TimelineControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs, 0);
        }

        public TimelineControl(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(attrs, defStyle);
        }

        private void Initialize(IAttributeSet attrs, int defStyle)
        {
            var dragTextLayout = new RelativeLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            // 10 dp converted to pixels, for example 20 on a screen with density 2.0.
            var paddingPx = (int)(10 * Resources.DisplayMetrics.Density);
            dragTextLayout.SetMargins(paddingPx, paddingPx, paddingPx, paddingPx);
            dragTextLayout.AddRule(LayoutRules.AlignParentTop);

            // The hint is added first, so the refresh layout added next draws over it. The text
            // shows only through the list's transparent background.
            m_dragText = new TextView(Context, attrs, defStyle);
            // The fixed ids 1, 2 and 3 identify the three child views within this layout.
            m_dragText.Id = 1;
            m_dragText.LayoutParameters = dragTextLayout;
            m_dragText.SetTextAppearance(Context, Android.Resource.Style.TextAppearanceMedium);
            m_dragText.Gravity = GravityFlags.Center;
            m_dragText.Text = "Drag to refresh...";
            m_dragText.SetTextColor(Color.Black);
            m_dragText.SetBackgroundColor(Color.Transparent);
            AddView(m_dragText);

            m_pullToRefresh = new SwipeRefreshLayout(Context, attrs);
            m_pullToRefresh.Id = 2;
            m_pullToRefresh.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            // Forwards the pull to OnRefresh; nothing here stops the spinner.
            m_pullToRefresh.Refresh += delegate (object sender, EventArgs e)
            {
                if (OnRefresh != null)
                {
                    OnRefresh(sender, e);
                }
            };
            AddView(m_pullToRefresh);

            // Built with the same attributes and style as this control; rows are registered as
            // TimelineCell and section headings as TimelineSectionCell.
            m_timeline = new CollectionControl(Context, attrs, defStyle);
            m_timeline.Id = 3;
            m_timeline.SetBackgroundColor(Color.Transparent);
            m_timeline.SelectedColor = Color.Transparent;
            m_timeline.RegisterView<TimelineCell>();
            m_timeline.RegisterSection<TimelineSectionCell>();

            // Checked right after the inner control is created, so it reflects that control's
            // initial state, not a value set later through HasHeader.
            if (HasHeader)
            {
                m_timeline.RegisterHeader<TimelineSectionCell>();
            }

            m_timeline.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            m_pullToRefresh.AddView(m_timeline);

            var ta = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.TimelineControl, defStyle, 0);
            var direction = ta.GetString(Resource.Styleable.TimelineControl_direction);
            TimelineDirection dir;
            // The attribute must match a TimelineDirection member name; anything else leaves the
            // direction at its default.
            if (!string.IsNullOrEmpty(direction) && Enum.TryParse(direction, out dir))
            {
                Direction = dir;
            }

            var format = ta.GetString(Resource.Styleable.TimelineControl_dayFormat);
            if (!string.IsNullOrEmpty(format))
            {
                DayFormat = format;
            }
            ta.Recycle();
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();
            // Applies default colours only when the control is inflated from XML. A scheme set
            // through SetRefreshColourScheme before inflation finishes is overwritten here.
            m_pullToRefresh.SetColorScheme(
                Resource.Color.xam_dark_blue,
                Resource.Color.xam_purple,
                Resource.Color.xam_gray,
                Resource.Color.xam_green);
        }

        /// <summary>
        /// Takes four colour resource ids, as SetColorScheme does.
        /// </summary>
        public void SetRefreshColourScheme(int p0, int p1, int p2, int p3)
        {
            m_pullToRefresh.SetColorScheme(p0, p1, p2, p3);
        }

        /// <summary>
        /// Stops the refresh spinner. It must be called after each OnRefresh, because nothing else
        /// stops the spinner.
        /// </summary>
        public void OnRefreshFinished()
        {      
            if (m_pullToRefresh != null)
            {   
                m_pullToRefresh.Refreshing = false;
            }
        }  

        public void RegisterCell<T>() where T : CollectionItemView
        {
            m_timeline.RegisterView<T>();
        }

        public void RegisterSection<T>() where T : CollectionItemView
        {
            m_timeline.RegisterSection<T>();
        }

        public void RegisterHeader<T>() where T : CollectionItemView
        {
            m_timeline.RegisterHeader<T>();
        }

        public void RegisterFooter<T>() where T : CollectionItemView
        {
            m_timeline.RegisterFooter<T>();
        }

        private void RefreshSections(TimelineEvent[] events)
        {
            // Null or empty input clears the list and returns without touching the stored events.
            if (events == null || events.Length == 0)
            {
                m_timeline.Items = null;
                return;
            }

            var eventList = new List<TimelineEvent>(events);
            
            TimelineSection[] sections = null;

            var today = DateTime.Now.Date;
            var now = DateTime.Now;

            // Upcoming mode keeps events at or after now, earliest first. It buckets them from now
            // to 128 days ahead: today, tomorrow, five single days, three whole weeks, then
            // "Newer".
            if (Direction == TimelineDirection.Future)
            {
                eventList.RemoveAll(e => e.Time < now);
                eventList.Sort((e1, e2) => e1.Time.CompareTo(e2.Time));
                sections = new[] {
                    new TimelineSection { Name = "Today", Start = now, Stop = today.AddDays(1) },
                    new TimelineSection { Name = "Tomorrow", Start = today.AddDays(1), Stop = today.AddDays(2) },
                    new TimelineSection { Start = today.AddDays(2), Stop = today.AddDays(3) },
                    new TimelineSection { Start = today.AddDays(3), Stop = today.AddDays(4) },
                    new TimelineSection { Start = today.AddDays(4), Stop = today.AddDays(5) },
                    new TimelineSection { Start = today.AddDays(5), Stop = today.AddDays(6) },
                    new TimelineSection { Start = today.AddDays(6), Stop = today.AddDays(7) },
                    new TimelineSection { Name = "Next Week", Start = today.AddDays(7), Stop = today.AddDays(14) },
                    new TimelineSection { Name = "2 Weeks Away", Start = today.AddDays(14), Stop = today.AddDays(21) },
                    new TimelineSection { Name = "3 Weeks Away", Start = today.AddDays(21), Stop = today.AddDays(28) },
                    new TimelineSection { Name = "Newer", Start = today.AddDays(28), Stop = today.AddDays(128) },
                };
            }
            else
            {
                // Past mode keeps events before now, newest first, and works backwards: today up
                // to now, yesterday, five single days, three weeks, then "Older" back to 127 days
                // ago.
                eventList.RemoveAll(e => e.Time >= now);
                eventList.Sort((e1, e2) => e2.Time.CompareTo(e1.Time));
                sections = new[] {
                    new TimelineSection { Name = "Today", Start = today, Stop = now },
                    new TimelineSection { Name = "Yesterday", Start = today.AddDays(-1), Stop = today },
                    new TimelineSection { Start = today.AddDays(-2), Stop = today.AddDays(-1) },
                    new TimelineSection { Start = today.AddDays(-3), Stop = today.AddDays(-2) },
                    new TimelineSection { Start = today.AddDays(-4), Stop = today.AddDays(-3) },
                    new TimelineSection { Start = today.AddDays(-5), Stop = today.AddDays(-4) },
                    new TimelineSection { Start = today.AddDays(-6), Stop = today.AddDays(-5) },
                    new TimelineSection { Name = "Last Week", Start = today.AddDays(-13), Stop = today.AddDays(-6) },
                    new TimelineSection { Name = "2 Weeks Ago", Start = today.AddDays(-20), Stop = today.AddDays(-13) },
                    new TimelineSection { Name = "3 Weeks Ago", Start = today.AddDays(-27), Stop = today.AddDays(-20) },
                    new TimelineSection { Name = "Older", Start = today.AddDays(-127), Stop = today.AddDays(-27) },
                };
            }


            // The events are sorted in the same order as the sections, and the sections join end
            // to end, so one cursor walks through both lists once. Events beyond the last section
            // stay in m_events but appear in no section.
            m_events = eventList.ToArray();
            var ii = 0;
            var nonEmptySections = new List<TimelineSection>();
            for (int i = 0; i< sections.Length; i++)
            {
                var startIndex = ii;
                // Unnamed day sections take their title from the section's start date.
                if (string.IsNullOrEmpty(sections[i].Name))
                {
                    sections[i].Name = sections[i].Start.ToString(DayFormat).Replace("OOO", Ordinal(sections[i].Start.Day));
                }

                // Example: in upcoming mode at 10:00, with events today at 15:00, tomorrow at
                // 09:00 and 18:00, and ten days out, the cursor takes 1 event for Today and 2 for
                // Tomorrow. It takes none for the five single days and 1 for Next Week.
                while(ii < m_events.Length && (m_events[ii].Time >= sections[i].Start && m_events[ii].Time < sections[i].Stop))
                {
                    ii++;
                }

                // Empty sections are left out, so the list shows only days and weeks that have
                // events. If every event was filtered out, the list gets an empty array rather
                // than null.
                if (ii != startIndex)
                {
                    var length = ii - startIndex;
                    sections[i].Events = new TimelineEvent[length];
                    Array.Copy(m_events, startIndex, sections[i].Events, 0, length);
                    nonEmptySections.Add(sections[i]);
                }              
               
            }
            m_timeline.Items = nonEmptySections.ToArray();
            // Requests a new layout pass so that the rebuilt sections are measured again.
            m_timeline.RequestLayout();
        }

        /// <summary>
        /// Builds the day number with its English suffix. 11, 12 and 13 take "th"; otherwise the
        /// last digit decides, so 1 and 21 give "st", 22 gives "nd", 3 and 23 give "rd", and all
        /// others give "th".
        /// </summary>
        private string Ordinal(int number)
        {
            string suffix = String.Empty;

            if (number == 11 || number == 12 || number == 13)
            {
                return string.Concat(number.ToString(), "th"); 
            }

            int ones = number % 10;
            switch (ones)
            {
                case 1:
                    suffix = "st";
                    break;
                case 2:
                    suffix = "nd";
                    break;
                case 3:
                    suffix = "rd";
                    break;
                default:
                    suffix = "th";
                    break;
            }

            return string.Concat(number, suffix);
        }
    }
}
