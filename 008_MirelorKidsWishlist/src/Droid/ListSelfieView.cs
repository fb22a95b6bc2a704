/*
 * Fragment for a capture screen, driven by bindings to ListSelfieViewModel. It shows a helper
 * animation, a name field and a flash overlay. ShowName toggles the name field and the soft
 * keyboard, Flash plays the flash fade, MaxNameLength limits the field's length and
 * NavigationItems feed the host navigation. The file also holds small binding converters that map
 * a value to a visibility by string comparison, or raw bytes to a bitmap.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Text.Method;
using Consortium.Client.Core;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Text;
using Mirelor.KidsWishlist.Core;
using NLog;



namespace Mirelor.KidsWishlist.Droid
{
    [Activity(Label = "$(Name}")]
    public class ListSelfieView : KWLFragmentBase
    {
        private View m_flashView;
        private EditText m_name;
        private ImageView m_capture;
        private bool m_showName;

        /// <summary>
        /// Constructor
        /// </summary>
        public ListSelfieView() : base(Resource.Layout.ListSelfieFragment)
        {
        }

        public ListSelfieViewModel VM
        {
            get
            {
                return (ListSelfieViewModel)ViewModel;
            }
        }

        /// <summary>
        /// Gets or sets the Flash
        /// </summary>
        public float Flash
        {
            get
            {
                return 0;
            }
            set
            {
                AnimateFlash((int)(value * 100));
            }
        }

        public bool ShowName
        {
            get { return false; }
            set
            {
                // Acts only on a real change, so setting the same value again does not restart the
                // animations or the keyboard request.
                if (value != m_showName)
                {
                    m_showName = value;
                    if (value)
                    {
                        // The keyboard sequence runs on a worker task so its 100 ms wait does not
                        // block the caller; ShowKeyboard posts each UI call back itself. The
                        // fade-in starts at once, alongside it.
                        Task.Run(async () =>
                        {
                            await ShowKeyboard();
                        });
                        ShowTextAnimated(true);
                    }
                    else
                    {
                        Activity.RunOnUiThread(HideKeyboard);
                        ShowTextAnimated(false);
                    }

                }
            }
        }

        /// <summary>
        /// Gets or sets the MaxNameLength
        /// </summary>
        public int MaxNameLength
        {
            get
            {
                return VM.MaxNameLength;
            }
            set
            {
                // Replaces every input filter on the field with a single length filter. With a
                // value of 12, typing stops at 12 characters.
                int maxLength = value;
                IInputFilter[] FilterArray = new IInputFilter[1];
                FilterArray[0] = new InputFilterLengthFilter(maxLength);
                ((TextView)m_name).SetFilters(FilterArray);
            }
        }


        /// <summary>
        /// Initialize the view and setup bindings in code
        /// </summary>
        /// <param name="view"></param>
        /// <param name="savedInstanceState"></param>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // store views
            m_flashView = view.FindViewById(Resource.Id.Flash);
            // m_name must be stored before the bindings are applied, because the ShowName and
            // MaxNameLength setters use it.
            m_name = view.FindViewById<EditText>(Resource.Id.ChrisName);
            HelperControl helper = View.FindViewById<HelperControl>(Resource.Id.Helper);
            // Sets the helper to 10 frames per second, a scale of 0.8 and bottom alignment, with a
            // vertical offset for each named entry. RefreshAnimation is called after all of these
            // are set.
            helper.FramesPerSecond = 10;
            helper.SetScale(0.8f);
            helper.Alignment = HelperControl.HelperAlign.Bottom;
            helper.SetOffset("Fly", 0, -100);
            helper.SetOffset("Mo", 0, -60);
            helper.SetOffset("Squidge", 0, -20);
            helper.State.IdleState = HelperStates.State.Capture;
            helper.RefreshAnimation();

            // The bindings come last, after every view their setters touch has been looked up.
            this.CreateBindingSet<ListSelfieView, ListSelfieViewModel>().Bind(v => v.NavItems).To(vm => vm.NavigationItems)
                 .Bind(v => (object) v.ShowName).To(vm => vm.ShowName)
                 .Bind(v => (object) v.Flash).To(vm => vm.Flash)
                 .Bind(v => (object) v.MaxNameLength).To(vm => vm.MaxNameLength)
                .Apply();
        }

        private async Task ShowKeyboard()
        {
            // Focus is requested in its own UI post, and the 100 ms delay separates it from the
            // keyboard request that follows.
            Activity.RunOnUiThread(() =>
            {
                m_name.RequestFocus();
            });
            await Task.Delay(100);
            Activity.RunOnUiThread(() =>
            {
                this.Activity.Window.SetSoftInputMode(SoftInput.StateVisible);
                var inputMethodManager = (InputMethodManager)Activity.GetSystemService(
                    Context.InputMethodService);
                // The keyboard is shown with the forced flag against the name field that just
                // received focus.
                inputMethodManager.ShowSoftInput(m_name, ShowFlags.Forced);
            });
        }

        private void AnimateFlash(float time)
        {
            m_flashView.Visibility = ViewStates.Visible;
            // Fades the overlay in over 200 ms; the single reverse repeat fades it back out, 400
            // ms in all. The end handler then hides the view so it does not stay over the screen.
            AlphaAnimation animation1 = new AlphaAnimation(0f, 1f);
            animation1.FillAfter = true;
            animation1.FillBefore = true;
            animation1.FillEnabled = true;
            animation1.Duration = 200;
            animation1.RepeatMode = RepeatMode.Reverse;
            animation1.RepeatCount = 1;
            animation1.AnimationEnd += (sender, e) =>
            {
                Logger.Info("Finished one anim");
                m_flashView.Visibility = ViewStates.Invisible;
            };
            m_flashView.StartAnimation(animation1);
        }

        private void ShowTextAnimated(bool show)
        {
            m_name.Visibility = ViewStates.Visible;
            // The field is made visible first so that a fade-in can be seen. Showing fades alpha
            // from 0 to 1, hiding from 1 to 0, and FillAfter holds the final alpha.
            AlphaAnimation animation1 = new AlphaAnimation(show ? 0 : 1, show ? 1 : 0);
            animation1.FillAfter = true;
            animation1.Duration = 200;
            if (!show)
            {
                // Only a fade-out hides the field at the end; a fade-in leaves it visible.
                animation1.AnimationEnd += (sender, e) =>
                {
                    m_name.Visibility = ViewStates.Invisible;
                };
            }
            m_name.StartAnimation(animation1);
        }
    }

    /// <summary>
    /// Class that collapses/expands a view based on a string value
    /// </summary>
    public class StringVisibilityConverter : BindingValueConverter<object, ViewStates>
    {
        protected override ViewStates Convert(object value, object parameter)
        {
            string returnValue = value == null ? null : value.ToString();
            // A null value compares as null and never matches the parameter's string, so it gives
            // Gone. A value of 3 with the parameter "3" gives Visible. The parameter must be
            // non-null because its ToString is called.
            return returnValue == parameter.ToString() ? ViewStates.Visible : ViewStates.Gone;
        }
    }


    public class ImageFromBytesConverter : BindingValueConverter<byte[], Bitmap>
    {
        protected override Bitmap Convert(byte[] value, object parameter)
        {
            // A null byte array yields no bitmap; otherwise the whole array is decoded.
            if (value == null)
            {
                return null;
            }
            return BitmapFactory.DecodeByteArray(value, 0, value.Length);
        }
    }


    /// <summary>
    /// Class that collapses/expands a view based on whether the value is a string
    /// </summary>
    public class StringInvertedVisibilityConverter : BindingValueConverter<object, ViewStates>
    {
        protected override ViewStates Convert(object value, object parameter)
        {
            string returnValue = value == null ? null : value.ToString();
            // The inverse of StringVisibilityConverter: a match hides the view, and anything else,
            // including null, shows it.
            return returnValue == parameter.ToString() ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
