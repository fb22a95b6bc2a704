/*
 * View model for a date and time picker popup. OnViewInit reads the bounds, an optional initial
 * date, the title, mode, minute step and button captions from the configuration, and the view
 * binds to the resulting properties. Date starts at the initial value, with the min/max range
 * widened to include it, or at the minimum when no initial value is given. Each setter raises a
 * change notification, and Mode also raises ShowDatePicker and ShowTimePicker because their
 * getters read it. OnDone and OnClear set Closing, wait one animation period on iOS, then close
 * the view with either the chosen Date or a true flag.
 */
using System;
using Consortium.Client.Core;

namespace Consortium.Controls.Core
{
	public class DatePickerViewModel : ConsortiumViewModel
	{
		#region Constants
		/// <summary>
		/// Animation time in seconds; OnDone and OnClear multiply it by 1000, so 0.25 gives a 250
		/// ms delay.
		/// </summary>
		public static double ANIM_TIME = 0.25f;
		const string MIN_VALUE_CONFIGURATION_NAME = "minValue";
		const string MAX_VALUE_CONFIGURATION_NAME = "maxValue";
        const string INITIAL_VALUE_CONFIGURATION_NAME = "initialValue";
		const string TITLE_CONFIGURATION_NAME = "title";
		const string MODE_CONFIGURATION_NAME = "mode";
		const string MINUTE_INCREMENT_CONFIGURATION_NAME = "minuteIncrement";
		const string CANCEL_BUTTON_TEXT_CONFIGURATION_NAME = "cancelButtonText";
		const string DONE_BUTTON_TEXT_CONFIGURATION_NAME = "doneButtonText";
		#endregion

		#region Variables

		IMobileDevice m_mobileDevice;
		IStringService m_localiser;

		#endregion

		#region Properties

		public DateTime Date
		{
            get { return m_date; }
			set
			{
                m_date = value;
				RaisePropertyChanged(() => Date);
			}
		}

        public DateTime InitialDate
		{
            get { return m_initialDate; }
			set
			{
                m_initialDate = value;
				RaisePropertyChanged(() => InitialDate);
			}
		}

		public string Title
		{
			get { return m_title; }
			set
			{
				m_title = value;
				RaisePropertyChanged(() => Title);
			}
		}


		public string DoneButtonText
		{
			get { return m_DoneButtonText; }
			set
			{
				m_DoneButtonText = value;
				RaisePropertyChanged(() => DoneButtonText);
			}
		}

		public string CancelButtonText
		{
			get { return m_CancelButtonText; }
			set
			{
				m_CancelButtonText = value;
				RaisePropertyChanged(() => CancelButtonText);
			}
		}

		/// <summary>
		/// Set to true by OnDone and OnClear before the view is closed.
		/// </summary>
		public bool Closing
		{
			get { return m_closing; }
			set
			{
				m_closing = value;
				RaisePropertyChanged(() => Closing);
			}
		}

		public DatePickerMode Mode
		{
			get { return m_mode; }
			set
			{
				m_mode = value;
				RaisePropertyChanged(() => Mode);
				RaisePropertyChanged(() => ShowTimePicker);
				RaisePropertyChanged(() => ShowDatePicker);
			}
		}

		public int MinuteIncrement
		{
			get { return m_minuteIncrement; }
			set
			{
                m_minuteIncrement = value;
				RaisePropertyChanged(() => MinuteIncrement);
			}
		}

        public DateTime MinValue
		{
			get { return m_minValue; }
			set
			{
				m_minValue = value;
                RaisePropertyChanged(() => MinValue);
			}
		}

        public DateTime MaxValue
		{
			get { return m_maxValue; }
			set
			{
				m_maxValue = value;
                RaisePropertyChanged(() => MaxValue);
			}
		}

		/// <summary>
		/// Computed from Mode: true for Date and DateAndTime, false for CountDownTimer. The setter
		/// ignores its value and only re-raises the notification.
		/// </summary>
		public bool ShowDatePicker
		{
			get { return Mode == DatePickerMode.Date || Mode == DatePickerMode.DateAndTime; }
			set
			{
				RaisePropertyChanged(() => ShowDatePicker);
			}
		}

		public bool ShowTimePicker
		{
			get { return Mode == DatePickerMode.Time || Mode == DatePickerMode.DateAndTime; }
			set
			{
				RaisePropertyChanged(() => ShowTimePicker);
			}
		}

		#endregion
		/// <summary>
		/// Default captions until OnViewInit replaces them with configured or localised text.
		/// </summary>
		string m_DoneButtonText = "Done";
		string m_CancelButtonText = "Clear";
        DateTime m_date;
        DateTime m_initialDate;
		string m_title;
		bool m_closing;
		DatePickerMode m_mode;
		int m_minuteIncrement;
        /// <summary>
        /// Widest possible bounds, so with no configured limits the range is unbounded.
        /// </summary>
        DateTime m_minValue = DateTime.MinValue;
        DateTime m_maxValue = DateTime.MaxValue;


		#region Constructor

		public DatePickerViewModel(IMobileDevice device, IStringService localiser)
		{
			// Defaults used before configuration: both pickers shown, one-minute steps and an
			// unbounded range.
			Mode = DatePickerMode.DateAndTime;
			MinuteIncrement = 1;
			MinValue = DateTime.MinValue;
			MaxValue = DateTime.MaxValue;
			m_mobileDevice = device;
			m_localiser = localiser;
		}

		#endregion

		public override void OnViewInit(IConfiguration values)
		{
			base.OnViewInit(values);

            // Stays null unless the configuration has an initial value; that decides whether Date
            // starts there or at the minimum.
            DateTime? initial = null;

            //Load up the minimum and maximum dates
            DateTime min = DateTime.Parse(
                                values.GetString(MIN_VALUE_CONFIGURATION_NAME,
                                                        MinValue.ToString()));

            // A missing key falls back to the current bound, formatted and parsed back with the
            // current culture; DateTime.Parse throws on text it cannot read.
            DateTime max = DateTime.Parse(
                                values.GetString(MAX_VALUE_CONFIGURATION_NAME,
                                                        MaxValue.ToString()));

            //We allow customization of the picker being intialized to any start date
            if (values.HasValue(INITIAL_VALUE_CONFIGURATION_NAME))
            {
                initial = DateTime.Parse(values.GetString(INITIAL_VALUE_CONFIGURATION_NAME));
            }

            // For example, if min is 1 March and the initial value is 20 February, min moves to 20
            // February; max is raised the same way when it is earlier than the initial value.
            if (initial.HasValue)
            {
                //Ensure we don't lose custom set values when we override them to 
                //instantiate the initial time
                if (min > initial)
                {
                    min = (DateTime)initial;
                }

                if (max < initial)
                {
                    max = (DateTime)initial;
                }

                Date = (DateTime)initial;
            }
            else
            {
                // Without an initial value the picker opens on the minimum, which is
                // DateTime.MinValue when none is configured.
                Date = min;
            }

            //Allow title customization
            Title = values.GetString(TITLE_CONFIGURATION_NAME);

			// Mode keeps the constructor's DateAndTime unless configured; Enum.Parse throws on a
			// name that matches no member.
			if (values.HasValue(MODE_CONFIGURATION_NAME))
			{
				Mode = (DatePickerMode)Enum.Parse(typeof(DatePickerMode), values.GetString(MODE_CONFIGURATION_NAME));
			}

			//Allow minute customization
			MinuteIncrement = values.GetInt(MINUTE_INCREMENT_CONFIGURATION_NAME, MinuteIncrement);

			// Stored after any widening, so an initial Date always lies within MinValue and
			// MaxValue.
			MinValue = min;
			MaxValue = max;

			// Keeps the starting selection separately from Date, which the user can change later.
			InitialDate = Date;

			// A null or empty configured caption falls back to the localised string under this
			// key, with Clear as the default text.
			var cancel = values.GetString(CANCEL_BUTTON_TEXT_CONFIGURATION_NAME);
			if(!string.IsNullOrEmpty(cancel))
				CancelButtonText = cancel;
			else
				CancelButtonText = m_localiser.Get("consortium_pickerview_clear", "Clear");

            // Same fallback as the cancel caption, with Done as the default text.
            var done = values.GetString(DONE_BUTTON_TEXT_CONFIGURATION_NAME);
			if (!string.IsNullOrEmpty(done))
				DoneButtonText = done;
			else
				DoneButtonText = m_localiser.Get("consortium_pickerview_done", "Done");
		}

		/// <summary>
		/// Close down the view whilst notifying it which date was picked by the user.
		/// </summary>
		/// <returns>The task.</returns>
		public async System.Threading.Tasks.Task OnDone()
		{
			Closing = true; // tell ourselves we've closed

			// Adding delay on iOS removes the white line that appears when animating popup down from top
			if (m_mobileDevice.Platform == Platform.iOS)
				await System.Threading.Tasks.Task.Delay((int)(ANIM_TIME * 1000));

			// Hands the selected Date back to the caller as a CommandParam.
			Close(new CommandParam<DateTime>(Date));
		}

		/// <summary>
		/// Close down the view whilst notifying the view that the user clicked clear.
		/// </summary>
		/// <returns>The clear.</returns>
		public async System.Threading.Tasks.Task OnClear()
		{
			Closing = true; // tell ourselves we've closed

			// Adding delay on iOS removes the white line that appears when animating popup down from top
			if (m_mobileDevice.Platform == Platform.iOS)
				await System.Threading.Tasks.Task.Delay((int)(ANIM_TIME * 1000));

			// Clear returns a true flag instead of a date, so the caller can tell clearing apart
			// from choosing.
			Close(new CommandParam<bool>(true));
		}
	}
}
