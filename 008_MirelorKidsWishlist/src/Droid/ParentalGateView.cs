/*
 * Fragment for the parental gate. It listens to the view model's OnError only between OnStart and
 * OnStop. Each error fades the error label in over 400 ms, holds it for 3 s, fades it out over 400
 * ms and then hides it.
 */
using Android.Views;
using Android.OS;
using Android.Runtime;
using Android.Graphics;
using Android.Widget;
using Android.Views.Animations;

using TinyIoC;

using Android.Gms.Analytics;
using Consortium.Controls.Droid;

using Mirelor.KidsWishlist.Core;
using Mirelor.KidsWishlist.Drawing;

using Consortium.Client.Core;
using Consortium.Client.Droid;
using Android.Views.InputMethods;
using Android.Media;

namespace Mirelor.KidsWishlist.Droid
{
    public class ParentalGateView : KWLFragmentBase
    {
        public ParentalGateView() : base(Resource.Layout.ParentalGateView)
        {
        }

        ParentalGateViewModel VM
        {
            get
            {
                return ViewModel as ParentalGateViewModel;
            }
        }

        View m_errorLabel;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            m_errorLabel = view.FindViewById(Resource.Id.ErrorLabel);
            // Sticky immersive mode is asked for only while the fragment is attached to an
            // activity.
            Activity?.MakeStickyImmersive();
        }

        public override void OnStart()
        {
            base.OnStart();
            // Subscribing in OnStart and unsubscribing in OnStop keeps exactly one handler. A
            // restarted fragment does not add a second one, and a stopped one gets no errors.
            VM.OnError += ShowError;
        }

        public override void OnStop()
        {
            base.OnStop();
            VM.OnError -= ShowError;
        }


        public void ShowError()
        {
            m_errorLabel.Visibility = ViewStates.Visible;

            // StartOffset delays the fade-out by 3 s after it starts, and FillAfter keeps the
            // label at alpha 0 once it ends.
            var alphaOut = new AlphaAnimation(1, 0)
            {
                FillAfter = true,
                FillBefore = true,
                FillEnabled = true,
                Duration = 400,
                StartOffset = 3000,
            };

            alphaOut.AnimationEnd += (object sender, Animation.AnimationEndEventArgs e) =>
                {
                    // The label is hidden after the fade, so it stays invisible until the next
                    // error.
                    m_errorLabel.Visibility = ViewStates.Invisible;
                };
        
            var alphaIn = new AlphaAnimation(0, 1)
            {
                FillAfter = true,
                FillBefore = true,
                FillEnabled = true,
                Duration = 400
            };

            alphaIn.AnimationEnd += (object sender, Animation.AnimationEndEventArgs e) =>
            {
                // The fade-out starts only when the fade-in ends, so the whole sequence takes
                // about 3.8 s.
                m_errorLabel.StartAnimation(alphaOut);
            };


            // The label is made visible before the fade-in starts.
            m_errorLabel.StartAnimation(alphaIn);
        }
    }
}
