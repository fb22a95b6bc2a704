using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.App;

using Consortium.Client.Core;
using Consortium.Client.Core.Utility;

namespace Consortium.Client.Droid
{
	/// <summary>
	/// An Alert box is an Android dialog that can have one of the following forms:
	/// - display an information message and provide one or possibly two options (e.g. No and Yes)
	/// - display an information message and has an input text field
	/// - display an information message and provides a list of possibilities
	/// All methods returns an id that can be used to uniquely identify the alert box on one of the dismiss functions.
	/// </summary>
	[ConsortiumService]
	class AlertBox : IAlertBox, IOptionsMenu
	{
		readonly IStringService _localiser;

		public AlertBox(IStringService localiser)
		{
			_localiser = localiser;
			// keeps track of the displayed alert boxes
			m_alerts = new Dictionary<AlertBoxToken, global::Android.App.AlertDialog>();
		}

		public AlertBoxToken ShowOK(string title, string message, Action<int> onSelection = null)
		{
			return Show(title, message, null, _localiser.Get("alertbox_confirm_ok", "OK"), onSelection);
		}

		public AlertBoxToken ShowYesNo(string title, string message, Action<int> onSelection = null)
		{
			return Show(title, message, _localiser.Get("alertbox_confirm_yes", "Yes"), _localiser.Get("alertbox_confirm_no", "No"), onSelection);
		}

		public AlertBoxToken Show(string title, string message, string positiveText, string negativeText, Action<int> onSelection)
		{
			AlertBoxToken token = new AlertBoxToken();

			ThreadUtility.InvokeMain(() =>
			{
				global::Android.App.AlertDialog.Builder alert = new global::Android.App.AlertDialog.Builder(ConsortiumApp.CurrentContext);
				alert.SetTitle(title);
				alert.SetMessage(message);
				alert.SetPositiveButton(positiveText, delegate (object sender, DialogClickEventArgs e)
				{
					token.IsDismissed = true;
					m_alerts.Remove(token);
					if (onSelection != null)
					{
						onSelection(AlertBoxConstants.Positive);
					}
				});
				alert.SetNegativeButton(negativeText, delegate (object sender, DialogClickEventArgs e)
				{
					token.IsDismissed = true;
					m_alerts.Remove(token);
					if (onSelection != null)
					{
						onSelection(AlertBoxConstants.Negative);
					}
				});
				global::Android.App.AlertDialog alertOkCancel = alert.Show();
				m_alerts.Add(token, alertOkCancel);
			});
			return token;
		}

		public void ShowOptions(string title, string message, IEnumerable<string> optionTexts, string negativeText, Action<int> onSelection)
		{
			ShowOptions(title, message, optionTexts as List<string> ?? optionTexts?.ToList(), negativeText, onSelection);
		}

		public AlertBoxToken ShowOptions(string title, string message, List<string> optionTexts, string negativeText, Action<int> onSelection)
		{
			AlertBoxToken token = new AlertBoxToken();

			ThreadUtility.InvokeMain(() =>
			{
				// setup the dialog with the list of option and adapt the index given by the dialog by 1 to take into account the onSelection provide by the list itself) 
				global::Android.App.AlertDialog.Builder alert = new global::Android.App.AlertDialog.Builder(ConsortiumApp.CurrentContext);
				alert.SetTitle(title);
				alert.SetItems(optionTexts.ToArray(), delegate (object sender, DialogClickEventArgs e)
				{
					token.IsDismissed = true;
					m_alerts.Remove(token);
					if (onSelection != null)
						onSelection(MapOptionToIndex(e.Which, optionTexts.Count));
				});
				alert.SetNegativeButton(negativeText, delegate (object sender, DialogClickEventArgs e)
				{
					token.IsDismissed = true;
					m_alerts.Remove(token);
					if (onSelection != null)
						onSelection(0);
				});
				global::Android.App.AlertDialog alertOptions = alert.Show();
				m_alerts.Add(token, alertOptions);
			});
			return token;
		}

		// keep the callder sequence for index unchanged Convention 0 -> Cancel, 1 ... N - > options
		int MapOptionToIndex(int index, int totalOptions)
		{
			return (index + 1);
		}

		public AlertBoxToken ShowInput(string title, string message, KeyboardType type, string inputPlaceholder, string positiveText, string negativeText, Action<int, string> onSelection, int? maxLength = null, bool isPassword = false)
		{
			AlertBoxToken token = new AlertBoxToken();
			ThreadUtility.InvokeMain(() =>
			{
				EditText text;
				View viewGroup = BuildAlertBoxCustomView(message, type, inputPlaceholder, out text, isPassword, maxLength);

				global::Android.App.AlertDialog.Builder alert = new global::Android.App.AlertDialog.Builder(ConsortiumApp.CurrentContext);
				alert.SetTitle(title);
				alert.SetView(viewGroup);
				alert.SetPositiveButton(positiveText, delegate (object sender, DialogClickEventArgs e)
				{
					token.IsDismissed = true;
					m_alerts.Remove(token);
					if (onSelection != null)
					{
						onSelection(AlertBoxConstants.Positive, text.Text);
					}
					InputMethodManager imm = ConsortiumApp.CurrentActivity.GetSystemService(Context.InputMethodService) as InputMethodManager;
					if (imm != null)
					{
						imm.HideSoftInputFromWindow(text.WindowToken, HideSoftInputFlags.ImplicitOnly);
					}

					(sender as Dialog).Cancel();
				});
				alert.SetNegativeButton(negativeText, delegate (object sender, DialogClickEventArgs e)
				{
					token.IsDismissed = true;
					m_alerts.Remove(token);
					if (onSelection != null)
					{
						onSelection(AlertBoxConstants.Negative, text.Text);
					}
					InputMethodManager imm = ConsortiumApp.CurrentActivity.GetSystemService(Context.InputMethodService) as InputMethodManager;
					if (imm != null)
					{
						imm.HideSoftInputFromWindow(text.WindowToken, HideSoftInputFlags.ImplicitOnly);
					}
					(sender as Dialog).Cancel();
				});

				// in case keyboard is forgotten to be removed when going to another view whilst alertbox open, listen for dismissal and hide keyboard 
				global::Android.App.AlertDialog alertInput = alert.Show();
				KeyboardDismissListener listener = new KeyboardDismissListener();
				alertInput.SetOnDismissListener(listener);
				m_alerts.Add(token, alertInput);
			});
			
			return token;
		}

		public Task<int> ShowAsync(string title, string message, string positiveText, string negativeText)
		{
			AlertBoxToken token = new AlertBoxToken();
			TaskCompletionSource<int> alertTask = new TaskCompletionSource<int>();

			global::Android.App.AlertDialog.Builder alert = new global::Android.App.AlertDialog.Builder(ConsortiumApp.CurrentContext);
			alert.SetTitle(title);
			alert.SetMessage(message);

			if (!string.IsNullOrEmpty(negativeText))
			{
				alert.SetNegativeButton(negativeText, delegate (object sender, DialogClickEventArgs e)
				{
					DismissDialog(sender, token);
					alertTask.SetResult(AlertBoxConstants.Negative);
				});
			}
			if (!string.IsNullOrEmpty(positiveText))
			{
				alert.SetPositiveButton(positiveText, delegate (object sender, DialogClickEventArgs e)
				{
					DismissDialog(sender, token);
					alertTask.SetResult(AlertBoxConstants.Positive);
				});
			}
			global::Android.App.AlertDialog alertOkCancel = alert.Create();
			alertOkCancel.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
			alertOkCancel.SetCanceledOnTouchOutside(false); 
			alertOkCancel.SetOnKeyListener(new PreventBackKeyListener());
			alertOkCancel.Show();
			m_alerts.Add(token, alertOkCancel);
			m_pendingTasks.Add(token, () => alertTask.TrySetResult(AlertBoxConstants.Negative));

			return alertTask.Task;
		}

		public Task<int> ShowYesNoAsync(string title, string message)
		{
			return ShowAsync(title, message, _localiser.Get("consortium_alertbox_yes", "Yes"), _localiser.Get("consortium_alertbox_no", "No"));
		}

		public Task<Tuple<int, string>> ShowInputAsync(string title, string message, KeyboardType type, string inputPlaceholder, string positiveText, string negativeText, int? maxLength = null, bool isPassword = false)
		{
			EditText text;
			TaskCompletionSource<Tuple<int, string>> alertTask = new TaskCompletionSource<Tuple<int, string>>();
			AlertBoxToken token = new AlertBoxToken();
			View viewGroup = BuildAlertBoxCustomView(message, type, inputPlaceholder, out text, isPassword, maxLength);

			global::Android.App.AlertDialog.Builder alert = new global::Android.App.AlertDialog.Builder(ConsortiumApp.CurrentContext);
			alert.SetTitle(title);
			alert.SetView(viewGroup);

			alert.SetPositiveButton(positiveText, delegate (object sender, DialogClickEventArgs e)
			{
				ForceHideKeyboard(text);
				DismissDialog(sender, token);
				alertTask.SetResult(new Tuple<int, string>(AlertBoxConstants.Positive, text.Text));
			});

			alert.SetNegativeButton(negativeText, delegate (object sender, DialogClickEventArgs e)
			{
				ForceHideKeyboard(text);
				DismissDialog(sender, token);
				alertTask.SetResult(new Tuple<int, string>(AlertBoxConstants.Negative, text.Text));
			});

			global::Android.App.AlertDialog alertInput = alert.Create();
			alertInput.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
			alertInput.SetCanceledOnTouchOutside(false);
			alertInput.SetOnKeyListener(new PreventBackKeyListener());
			alertInput.SetOnDismissListener(new KeyboardDismissListener());
			FocusOnTextViewAndRequestKeyboard(text);
			alertInput.Show();
			m_alerts.Add(token, alertInput);
			m_pendingTasks.Add(token, () => alertTask.TrySetResult(new Tuple<int, string>(AlertBoxConstants.Negative, text.Text)));

			return alertTask.Task;
		}

		public Task<int> ShowOptionsAsync(string title, string message, List<string> optionTexts, string negativeText)
		{
			TaskCompletionSource<int> alertTask = new TaskCompletionSource<int>();
			AlertBoxToken token = new AlertBoxToken();

			global::Android.App.AlertDialog.Builder alert = new global::Android.App.AlertDialog.Builder(ConsortiumApp.CurrentContext);
			alert.SetTitle(title);

			// setup the dialog with the list of option and adapt the index given by the dialog by 1 to take into account the onSelection provide by the list itself) 
			alert.SetItems(optionTexts.ToArray(), delegate (object sender, DialogClickEventArgs e)
			{
				DismissDialog(sender, token);
				alertTask.SetResult(MapOptionToIndex(e.Which, optionTexts.Count));
			});
			alert.SetNegativeButton(negativeText, delegate (object sender, DialogClickEventArgs e)
			{
				DismissDialog(sender, token);
				alertTask.SetResult(0);
			});

			global::Android.App.AlertDialog alertOptions = alert.Create();
			alertOptions.SetCanceledOnTouchOutside(false);
			alertOptions.SetOnKeyListener(new PreventBackKeyListener());
			alertOptions.Show();
			m_alerts.Add(token, alertOptions);
			m_pendingTasks.Add(token, () => alertTask.TrySetResult(0));

			return alertTask.Task;
		}

		public Task<int> ShowOKAsync(string title, string message)
		{
			return ShowAsync(title, message, null, _localiser.Get("alertbox_confirm_ok", "OK"));
		}

		private void DismissDialog(object sender, AlertBoxToken token)
		{
			token.IsDismissed = true;
			m_alerts.Remove(token);
			m_pendingTasks.Remove(token);

			((AlertDialog)sender).Dismiss();
		}

		/// <summary>
		/// Forces the hide keyboard.
		/// </summary>
		/// <param name="text">The text field that holds the keyboard.</param>
		private void ForceHideKeyboard(EditText text)
		{
			InputMethodManager imm = ConsortiumApp.CurrentActivity.GetSystemService(Context.InputMethodService) as InputMethodManager;
			if (imm != null) 
			{
				imm.HideSoftInputFromWindow (text.WindowToken, HideSoftInputFlags.None);
			}
		}

		void FocusOnTextViewAndRequestKeyboard(EditText text)
		{
			InputMethodManager imm = ConsortiumApp.CurrentActivity.GetSystemService(Context.InputMethodService) as InputMethodManager;
			KeyboardUtility.RequestFocusWithKeyboard(text, imm);
		}

		/// <summary>
		/// Dismisses an alert box that is still displayed.
		/// </summary>
		/// <param name="token">The token returned when the alert box was shown.</param>
		/// <param name="withIndex">Not used.</param>
		/// <param name="animated">Not used.</param>
		public void Dismiss(AlertBoxToken token, int withIndex, bool animated)
		{
			if (token != null)
			{
				ThreadUtility.InvokeMain(() =>
				{
					if (token.IsDismissed || !m_alerts.ContainsKey(token))
						return;
					global::Android.App.AlertDialog alert = m_alerts[token];
					alert.Dismiss();
					m_alerts.Remove(token);
					token.IsDismissed = true;
					Action complete;
					if (m_pendingTasks.TryGetValue(token, out complete))
					{
						m_pendingTasks.Remove(token);
						complete();
					}
				});
			}
		}

		/// <summary>
		/// Dismisses all alert boxes that are displayed. Useful when going to a different view and all previous alert box are not relevant anymore on the new page.
		/// </summary>
		/// <param name="withIndex">With index.</param>
		/// <param name="animated">If set to <c>true</c> animated.</param>
		public void DismissAll(int withIndex = 0, bool animated = false)
		{
			if (m_alerts != null)
			{
				ThreadUtility.InvokeMain(() =>
				{
					foreach (var item in m_alerts)
					{
						if ((item.Value != null) && !item.Key.IsDismissed)
						{
							item.Value.Dismiss();
							item.Key.IsDismissed = true;
						}
					}
					m_alerts.Clear();
					List<Action> pending = m_pendingTasks.Values.ToList();
					m_pendingTasks.Clear();
					pending.ForEach(complete => complete());
				});
			}
		}

		#region Helpers

		private View BuildAlertBoxCustomView(string message, KeyboardType type, string inputPlaceholder, out EditText text, bool isPassword = false, int? maxLength = null)
		{
			View viewGroup = ConsortiumApp.Inflator.Inflate(Resource.Layout.consortium_dialog_input, null);
			text = viewGroup.FindViewById<EditText>(Resource.Id.dialog_edittext_input);

			if (maxLength.HasValue)
			{
				text.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(maxLength.Value) });
			}
			if (type == KeyboardType.Numeric)
			{
				text.InputType = global::Android.Text.InputTypes.ClassNumber | global::Android.Text.InputTypes.NumberFlagDecimal;
			}
			else
			{
				text.InputType = global::Android.Text.InputTypes.ClassText;
			}
			text.TransformationMethod = isPassword ? (ITransformationMethod)PasswordTransformationMethod.Instance : (ITransformationMethod)SingleLineTransformationMethod.Instance;
			text.Text = inputPlaceholder;
			TextView label = viewGroup.FindViewById<TextView>(Resource.Id.dialog_edittext_label);
			label.Text = message;

			return viewGroup;
		}

		#endregion

		#region Fields

		readonly Dictionary<AlertBoxToken, global::Android.App.AlertDialog> m_alerts;

		readonly Dictionary<AlertBoxToken, Action> m_pendingTasks = new Dictionary<AlertBoxToken, Action>();

		#endregion
	}

	/// <summary>
	/// This class listen to the keyboard dismissals.
	/// </summary>
	public class KeyboardDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
	{
		#region IDialogInterfaceOnDismissListener implementation

		public void OnDismiss(IDialogInterface dialog)
		{
			InputMethodManager imm = ConsortiumApp.CurrentActivity.GetSystemService(Context.InputMethodService) as InputMethodManager;

			// only if there is a focus does it make sense to hide them, other wise no need
			View view = ConsortiumApp.CurrentActivity.CurrentFocus;
			if ((view != null) && (imm != null))
			{
				KeyboardUtility.HideKeyboard(view, imm);
			}
		}

		#endregion
	}

	/// <summary>
	/// Listens for the back key and ignores it (used to prevent alertbox dismissal from it).
	/// </summary>
	public class PreventBackKeyListener : Java.Lang.Object, IDialogInterfaceOnKeyListener
	{
		#region IDialogInterfaceOnKeyListener implementation

		public bool OnKey(IDialogInterface dialog, [GeneratedEnum] Keycode keyCode, KeyEvent e)
		{
			if ((keyCode == Keycode.Back) && e.Action == KeyEventActions.Up)
			{
				return true;
			}
			return false;
		}

		#endregion
	}
}
