/*
 * Shows one month as a seven-column grid of day cells under a row of weekday labels laid over the
 * grid's top padding. Setting Month or FirstDayOfWeek runs MonthChanged, which builds one
 * CalendarDay per cell for whole weeks starting at FirstDateInGrid. It then sizes the rows to fill
 * the height and attaches each ICalendarDayData to the cell for its date. A CollectionControl and
 * its CollectionAdapter create the cells; this class feeds them the day list and the row height
 * through ChildHeight, and forwards commands and view registration to the grid.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;
using Android.Widget;
using System.Collections.Generic;
using Consortium.Controls.Droid;
using Consortium.Client.Core;
using System.Windows.Input;
using Color = Android.Graphics.Color;
using Consortium.Client.Droid;
using TinyIoC;

namespace Consortium.Client.Android
{
	public class CalendarGrid : RelativeLayout
	{
		CollectionControl m_grid;
		TextView[] m_headerLabels;

		LinearLayout m_header;

		const int DAYS_VISIBLE = 7;

		List<CalendarDay> m_calendarDays;

		float m_headerHeight;
		/// <summary>
		/// Height in pixels of the label strip and of the grid's top padding; SetupHeader and
		/// SetupGrid read it once, and SetCellHeight applies the padding again.
		/// </summary>
		public float HeaderHeight
		{
			get
            {
				return m_headerHeight;
            }
			set
            {
				m_headerHeight = value;

				Invalidate();
            }
		}

		public ICommand CustomAction1
		{
			get
			{
				return m_grid.CustomCommand1;
			}
			set
			{
				m_grid.CustomCommand1 = value;
			}
		}
		public ICommand CustomAction2
		{
			get
			{
				return m_grid.CustomCommand2;
			}
			set
			{
				m_grid.CustomCommand2 = value;
			}
		}
		public ICommand CustomAction3
		{
			get
			{
				return m_grid.CustomCommand3;
			}
			set
			{
				m_grid.CustomCommand3 = value;
			}
		}
		public ICommand CustomAction4
		{
			get
			{
				return m_grid.CustomCommand4;
			}
			set
			{
				m_grid.CustomCommand4 = value;
			}
		}

		public ICommand SelectedCommand
		{
			get
			{
				return m_grid.SelectedCommand;
			}
			set
			{
				m_grid.SelectedCommand = value;
			}
		}

		List<string> m_headerStrings;
		CollectionAdapter ItemAdapter
		{
			get
			{
				return (CollectionAdapter)m_grid.Adapter;
			}
		}
        public List<string> HeaderStrings
        {
            get
            {
                return m_headerStrings;
            }
            set
            {
                m_headerStrings = value;
                BuildHeaderLabels();
            }
        }

		DateTime? m_month;
		/// <summary>
		/// A date on or after the 15th is moved to the 1st of the following month, rolling December
		/// into January of the next year; for example, December 20 becomes January 1. Earlier dates
		/// are kept as given, and only their year and month are used afterwards.
		/// </summary>
		public DateTime? Month
        {
			get
            {
				return m_month;
            }
			set
            {
				m_month = value;
				if (m_month.HasValue)
				{
					if (m_month.Value.Day >= 15)
					{
						m_month = new DateTime(m_month.Value.Month < 12 ? m_month.Value.Year : m_month.Value.Year + 1,
						 m_month.Value.Month < 12 ? m_month.Value.Month + 1 : 1, 1);
					}
				}
				MonthChanged();
            }
        }

		/// <summary>
		/// Counts the rows needed to cover the leading days from the previous month plus the whole
		/// month. For example, a 31-day month starting three cells into the week needs 3 + 31 = 34
		/// cells, and ceil(34 / 7) = 5 weeks. The result is 0 when Month is unset.
		/// </summary>
		int WeeksInView
        {
			get
            {
				if (!Month.HasValue)
					return 0;

				int daysInMonth = DateTime.DaysInMonth(Month.Value.Year, Month.Value.Month);

				DateTime firstDateOfMonth = new DateTime(Month.Value.Year, Month.Value.Month, 1);

                int totalDaysToFill = (firstDateOfMonth - FirstDateInGrid).Days + daysInMonth;

				return (int)Math.Ceiling(totalDaysToFill / (double)DAYS_VISIBLE);
			}
        }

		/// <summary>
		/// Offset of the 1st from the first weekday, wrapped into 0–6. For example, with the 1st on
		/// a Sunday (0) and weeks starting Monday (1), 0 − 1 = −1, plus 7 is 6, so the grid starts
		/// six days earlier, on a Monday.
		/// </summary>
		DateTime FirstDateInGrid
        {
			get
            {
				if (!Month.HasValue)
				{
					return DateTime.MinValue;
				}

				var firstDate = new DateTime(Month.Value.Year, Month.Value.Month, 1);
				var dow = (int)firstDate.DayOfWeek - (int)FirstDayOfWeek;
				if (dow < 0)
				{
					dow += 7;
				}

				// step back to the first day of the week
				return firstDate.AddDays(-dow);
			}
        }

		DateTime LastDateInGrid
        {
			get
            {
				if (!Month.HasValue || m_calendarDays == null || m_calendarDays.Count == 0)
				{
					return DateTime.MinValue;
				}
				return m_calendarDays[m_calendarDays.Count - 1].Date;
            }
        }

		private global::Android.Graphics.Typeface Typeface
		{
			get;
			set;
		}

		Color m_headerBackgroundColour = Color.Black;
		public Color HeaderBackgroundColour
        {
			get
            {
				return m_headerBackgroundColour;
            }
			set
            {
				m_headerBackgroundColour = value;
				BuildHeaderLabels();
            }
        }

		Color m_headerTextColour = Color.White;
		public Color HeaderTextColour
        {
			get
            {
				return m_headerTextColour;
            }
			set
            {
				m_headerTextColour = value;
                BuildHeaderLabels();
            }
        }

		DayOfWeek m_firstDayOfWeek;
		public DayOfWeek FirstDayOfWeek
        {
			get
            {
				return m_firstDayOfWeek;
            }
			set
            {
				m_firstDayOfWeek = value;
				BuildHeaderLabels();
				MonthChanged();
            }
        }

		/// <summary>
		/// Setting items only reattaches them to the existing cells, so dates land only where the
		/// grid already holds the month.
		/// </summary>
		IList<ICalendarDayData> m_items;
		public IList<ICalendarDayData> Items
        {
			get
            {
				return m_items;
            }
			set
            {
				m_items = value;
				SetData();
            }
        }

		public CalendarGrid(Context context) : base(context)
        {
            Initialize(null, 0);
		}

		public CalendarGrid(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs, 0);
		}

		public CalendarGrid(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize(attrs, defStyle);
		}

        public void RegisterView<T>() where T : CollectionItemView
        {
            m_grid.RegisterView<T>();
        }

		public void RegisterViewWithResourceID<T>(int id) where T : CollectionItemView
		{
			m_grid.RegisterViewWithResourceID<T>(id);
		}

        /// <summary>
        /// Order matters here. The typeface must be read before SetupHeader creates the labels, and
        /// the grid is added before the header so the header sits over the grid's padding.
        /// HeaderStrings comes last because BuildHeaderLabels writes into the labels that
        /// SetupHeader made.
        /// </summary>
        public void Initialize(IAttributeSet attrs, int defStyle)
        {

            // A missing headerHeight attribute gives 100 pixels; each TypedArray is recycled once
            // it has been read.
            TypedArray ta = Context.Theme.ObtainStyledAttributes(attrs, Consortium.Controls.Droid.Resource.Styleable.CalendarGrid, defStyle, 0);

            HeaderHeight = ta.GetDimension(Consortium.Controls.Droid.Resource.Styleable.CalendarGrid_headerHeight, 100);
            ta.Recycle();

			TypedArray typefaceAttributes = Context.Theme.ObtainStyledAttributes(attrs, Consortium.Controls.Droid.Resource.Styleable.TypeFaceControl, defStyle, 0);
			string typefaceName = typefaceAttributes.GetString(Consortium.Controls.Droid.Resource.Styleable.TypeFaceControl_typeface);
			typefaceAttributes.Recycle();
			if (!String.IsNullOrEmpty(typefaceName))
			{
				FontService fontService = TinyIoCContainer.Current.Resolve<FontService>();
				Typeface = fontService.Get(typefaceName);
			}

			m_calendarDays = new List<CalendarDay>();

			SetupGrid(attrs, defStyle);
			SetupHeader(attrs, defStyle);

			// BuildHeaderLabels indexes this list by (int)DayOfWeek, so entry i must name the
			// weekday whose DayOfWeek value is i; "ddd" formats the names with the current
			// culture.
			DateTime day = new DateTime(2017, 4, 2);
			List<string> headerStrings = new List<string>();
			for (int i = 0; i < DAYS_VISIBLE; i++)
            {
				headerStrings.Add(day.AddDays(i).ToString("ddd"));
            }
			HeaderStrings = headerStrings;
        }

		/// <summary>
		/// Top padding equal to HeaderHeight leaves room for the label strip that SetupHeader
		/// places over the grid.
		/// </summary>
		void SetupGrid(IAttributeSet attrs, int defStyle)
		{
			m_grid = new CollectionControl(Context, attrs, defStyle);

			m_grid.Id = 3;
			m_grid.LayoutParameters = new AbsListView.LayoutParams(AbsListView.LayoutParams.MatchParent, AbsListView.LayoutParams.MatchParent);
			m_grid.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
			m_grid.SelectedColor = global::Android.Graphics.Color.Transparent;
			m_grid.NumColumns = DAYS_VISIBLE;
			m_grid.StretchMode = StretchMode.ColumnStretch;
			m_grid.SetPadding(0, (int)HeaderHeight, 0, 0);
			m_grid.SetGravity(GravityFlags.Center);

			AddView(m_grid);

			// Cell layout parameters come from the XML attributes when there are any; otherwise
			// cells are full width with wrapped height until SetCellHeight supplies ChildHeight.
			ItemAdapter.ParentParameters = attrs != null
				? new AbsListView.LayoutParams(Context, attrs)
				: new AbsListView.LayoutParams(AbsListView.LayoutParams.MatchParent, AbsListView.LayoutParams.WrapContent);
		}

		void SetupHeader(IAttributeSet attrs, int defStyle)
		{
			m_header = new LinearLayout(Context, attrs, defStyle);
			m_header.Orientation = global::Android.Widget.Orientation.Horizontal;

			// One density-independent pixel converted to pixels and rounded to nearest. The strip
			// is inset by this amount at top and bottom, and a transparent divider of the same
			// width follows each label.
			int sizeInPixels = (int)(1 * Resources.DisplayMetrics.Density + 0.5f);

			var rLayout = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, ((int)HeaderHeight -(sizeInPixels * 2)));
			rLayout.SetMargins(0, sizeInPixels, 0, sizeInPixels);
			m_header.LayoutParameters = rLayout;
			m_headerLabels = new TextView[DAYS_VISIBLE];
			m_header.SetBackgroundColor(Color.Transparent);

			// Width 0 with equal weights shares the strip evenly across the seven labels; all of
			// them share this one parameters object.
			LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(0, LayoutParams.FillParent);
			param.Weight = 1.0f / DAYS_VISIBLE;

			for (int i = 0; i < DAYS_VISIBLE; i ++)
            {
				TextView label = new TextView(Context, attrs, defStyle);
				label.Id = 4 + i;
				label.SetTextColor(Color.White);
				label.Gravity = GravityFlags.Center;
				label.LayoutParameters = param;
				label.SetBackgroundColor(Color.Black);
				label.Typeface = Typeface;
				label.SetPadding(1, 0, 1, 0);
				m_header.AddView(label);

				View view = new View(Context, attrs, defStyle);
				view.LayoutParameters = new LinearLayout.LayoutParams((int)(1 * Resources.DisplayMetrics.Density + 0.5f), LayoutParams.MatchParent);
				view.SetBackgroundColor(Color.Transparent);
				m_header.AddView(view);

				m_headerLabels[i] = label;
			}

			AddView(m_header);
		}

		/// <summary>
		/// Clears every cell's data first so items from an earlier month or list do not linger. It
		/// then places each item by its whole-day offset from FirstDateInGrid; dates outside the
		/// grid are skipped, and a later item for the same day replaces an earlier one. For
		/// example, offset 9 falls in the second row, third column.
		/// </summary>
		void SetData()
		{
			if (m_calendarDays != null)
			{
				foreach (var day in m_calendarDays)
				{
					day.DataContext = null;
				}
			}
			if (m_items != null)
			{
				foreach (var item in m_items)
				{
					var itemDate = item.Date;
					int itemDay = (itemDate - FirstDateInGrid).Days;
					if (itemDay >= 0 && itemDay < m_calendarDays.Count)
					{
						m_calendarDays[itemDay].DataContext = item;
					}
				}
			}
			m_grid.Items = m_calendarDays;
		}

		public void MonthChanged()
        {
			// Leaves the grid untouched when Month is unset.
			if (!Month.HasValue)
            {
				return;
            }
			m_grid.Items = null;
			m_calendarDays.Clear();

			for (int i = 0; i < DAYS_VISIBLE * WeeksInView; i++)
			{
				var date = FirstDateInGrid.AddDays(i);
				// Each cell gets the view's month, its own date, whether it lies in the first row
				// and whether it is the very first cell.
				var calDay = new CalendarDay(this.Month.Value.Month, date, i < DAYS_VISIBLE, i == 0);
				m_calendarDays.Add(calDay);
			}

			SetCellHeight();
			SetData();

		}

		void BuildHeaderLabels()
        {
			int firstDay = (int)FirstDayOfWeek;
			for (int i = 0; i < DAYS_VISIBLE; i++)
            {
				if (m_headerLabels.Length > i && m_headerLabels[i] != null)
                {
					// Label i shows the weekday FirstDayOfWeek + i, wrapped modulo 7; for example,
					// with Monday (1) first, label 6 gets (1 + 6) % 7 = 0, Sunday's name.
					DayOfWeek dayOfWeek = (DayOfWeek)((firstDay + i) % (DAYS_VISIBLE));
					m_headerLabels[i].Text = m_headerStrings[(int)dayOfWeek];
					m_headerLabels[i].SetBackgroundColor(m_headerBackgroundColour);
					m_headerLabels[i].SetTextColor(m_headerTextColour);
                }
            }
        }

		/// <summary>
		/// Recomputes the row height after every measure so the rows follow size changes.
		/// </summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
			SetCellHeight();
		}

        void SetCellHeight()
        {
			// Falls back to this view's own height before the grid has been measured. For example,
			// a height of 1000, a header of 100, spacing of 2 and 5 weeks give 2 × 4 = 8 for the
			// gaps, and floor((1000 − 100 − 8) / 5) = 178 per row.
			int height = m_grid.MeasuredHeight == 0 ? MeasuredHeight : m_grid.MeasuredHeight;

			int heightUsed = (m_grid.VerticalSpacing * (WeeksInView - 1)); // spacing between the week rows
            int itemHeight = (int)(Math.Floor((double)((height - HeaderHeight - heightUsed) / WeeksInView)));

			m_grid.SetPadding(0, (int)HeaderHeight, 0, 0);
			// The adapter writes ChildHeight into its shared cell parameters on the next GetView,
			// so the new height reaches cells as they are bound.
			ItemAdapter.ChildHeight = itemHeight;
        }
	}
}
