/*
 * Fragment that inflates the ErrorView layout and, once its view exists, applies a binding set for
 * ErrorViewModel with no bindings added to it.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Mirelor.KidsWishlist.Core;
using Consortium.Client.Core;

namespace Mirelor.KidsWishlist.Droid
{
    public class ErrorView : KWLFragmentBase
    {
        public ErrorView () : base(Resource.Layout.ErrorView)
        {

        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var bindings = this.CreateBindingSet<ErrorView, ErrorViewModel>();
            bindings.Apply();
        }

    }
}
