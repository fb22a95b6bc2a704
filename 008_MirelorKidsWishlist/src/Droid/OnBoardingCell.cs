/*
 * Pager page for onboarding. Its only behaviour is to wire the settings frame in its inflated
 * layout to the page's custom command. A click runs that command with a null parameter, and only
 * when the command exists and reports that it can execute.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Mirelor.KidsWishlist.Core;
using Mirelor.KidsWishlist.Shared;
using Consortium.Client.Core;
using Consortium.Controls.Droid;
using Java.Lang;
using NLog;

namespace Mirelor.KidsWishlist.Droid
{
    public class OnBoardingCell : PagerControlItem
    {
        public OnBoardingCell(Context context, object bindContext) : base(context, bindContext)
        {
        }

        OnBoardingModel VM
        {
            get
            {
                return BindContext as OnBoardingModel;
            }
        }

        protected override void OnFinishInflate()
        {
            base.OnFinishInflate();
            // Hooked up in OnFinishInflate, after base inflation, so the child lookup searches the
            // inflated layout.
            FrameLayout frameLayout_button_settings = FindViewById<FrameLayout>(Resource.Id.frameLayout_button_settings);
            frameLayout_button_settings.Click += OnSettings;
        }

        public void OnSettings(object sender, EventArgs e)
        {
            // A missing command or a CanExecute of false makes the click a no-op.
            if (CustomCommand != null && CustomCommand.CanExecute(null))
            {
                CustomCommand.Execute(null);
            }
        }
    }
}
