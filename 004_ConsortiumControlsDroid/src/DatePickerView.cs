/*
 * Binds a date spinner and an interval time picker to a DatePickerViewModel and writes the user's
 * picks back into its Date. OnViewCreated seeds both pickers from the view model, and later
 * changes replace Date.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;
using Consortium.Client.Droid;
using Consortium.Controls.Core;
using Consortium.Controls.Droid.Controls;
using Java.Lang;

namespace Consortium.Controls.Droid
{
	public class DatePickerView : ConsortiumFragment, DatePicker.IOnDateChangedListener
	{
		private IntervalTimePicker m_timePicker = null;
		private DatePicker m_datePicker = null;
		
        public DatePickerView() : base(Resource.Layout.DatePickerView) 
		{
		}
		
		public override void OnViewCreated (View view, Bundle savedState)
		{
			base.OnViewCreated (view, savedState);
			
			m_timePicker = (IntervalTimePicker)view.FindViewById(Resource.Id.timepicker);
			m_datePicker = (DatePicker)view.FindViewById(Resource.Id.datePicker);
			
			m_datePicker.CalendarViewShown = false;
            m_datePicker.SpinnersShown = true;
			
			var vm = ViewModel as DatePickerViewModel;
			
			if(vm.ShowDatePicker)
			{
				// Android months start at 0, so March (3) is passed as 2, and OnDateChanged adds
				// the 1 back.
				m_datePicker.Init(vm.Date.Year, vm.Date.Month - 1, vm.Date.Day, this);
			}
			if(vm.ShowTimePicker)
			{
				m_timePicker.CurrentHour = new Java.Lang.Integer(vm.Date.Hour);
				m_timePicker.CurrentMinute = new Java.Lang.Integer(vm.Date.Minute);
				m_timePicker.SetIncrement(vm.MinuteIncrement);
			
				// Rebuilds Date from the picker's hour and minute on the same day, dropping
				// seconds.
				vm.Date = vm.Date.Date.AddHours((int)m_timePicker.CurrentHour).AddMinutes((int)m_timePicker.CurrentMinute);
				m_timePicker.TimeChanged += OnTimeChanged;
			}
		}
		
		public override void OnDestroy ()
		{
			if(m_timePicker != null)
			{
				m_timePicker.TimeChanged -= OnTimeChanged;
			}
			base.OnDestroy ();
		}
		
		void OnTimeChanged (object sender, TimePicker.TimeChangedEventArgs e)
		{
			SetTime(e.HourOfDay, e.Minute);
		}

		private void SetTime(int hour, int minute)
		{
			var vm = BindContext as DatePickerViewModel;
			if(vm != null)
			{
				// e.Minute counts increments here: hour 9, minute 2 and increment 15 give 09:30.
				vm.Date = vm.Date.Date.AddHours(hour).AddMinutes(minute * vm.MinuteIncrement);
			}
		}
		
		public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            ThreadUtility.InvokeMain(() =>
            {
                var vm = BindContext as DatePickerViewModel;
                if (vm != null)
                {
                    // The new date keeps the time of day already held in Date.
                    var d = new DateTime(year, monthOfYear + 1, dayOfMonth).Add(vm.Date.TimeOfDay);
                    vm.Date = d;
                }
            });
        }
    }
}
