/*
 * Picker modes; DatePickerViewModel derives which pickers to show from them.
 */
namespace Consortium.Controls.Core
{
	public enum DatePickerMode
	{
		Time,
		Date,
		DateAndTime,
		CountDownTimer
	}
}
