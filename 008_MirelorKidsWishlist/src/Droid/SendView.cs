/*
 * Fragment for the send screen. When its view is created, it names five helper controls, puts each
 * into the Voting idle state and starts its animation. It then applies a binding set for
 * SendViewModel with no bindings added.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Mirelor.KidsWishlist.Core;
using TinyIoC;
using Android.Animation;
using Consortium.Client.Core;
using Consortium.Client.Droid;
using Android.Views.Animations;

namespace Mirelor.KidsWishlist.Droid
{
    [Android.App.Activity(Label = "$(Name}", Theme = "@style/KWLThemeNoActionBar")]
    public class SendView : KWLFragmentBase
    {
        public SendView() : base(Resource.Layout.SendView)
        {
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            SetHelper(Resource.Id.Helper0, "Fly");
            SetHelper(Resource.Id.Helper1, "Gil");
            SetHelper(Resource.Id.Helper2, "Mo");
            SetHelper(Resource.Id.Helper3, "Squidge");
            SetHelper(Resource.Id.Helper4, "Stik");

            var bindings = this.CreateBindingSet<SendView, SendViewModel>();
            bindings.Apply();
        }

        public void SetHelper(int resourceId, string helper)
        {
            // The fragment's View must already exist, so this is called only after the view is
            // created.
            HelperControl helperControl = View.FindViewById<HelperControl>(resourceId);
            helperControl.Helper = helper;

            helperControl.State.SetIdleState(HelperStates.State.Voting);
            // The animation is refreshed after the state change so it plays the new idle state.
            helperControl.RefreshAnimation();
        }
    }
}
