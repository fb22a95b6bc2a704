/*
 * Fragment that only inflates the SendCompleteView layout and adds no behaviour of its own.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Mirelor.KidsWishlist.Core;
using TinyIoC;

namespace Mirelor.KidsWishlist.Droid
{
    [Android.App.Activity(Label = "$(Name}", Theme = "@style/KWLThemeNoActionBar")]
    public class SendCompleteView : KWLFragmentBase
    {
        public SendCompleteView() : base(Resource.Layout.SendCompleteView)
        {
        }

    }
}
