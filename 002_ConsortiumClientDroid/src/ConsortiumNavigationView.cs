/*
 * Hosts ConsortiumFragments as a back stack in the activity's content area. Attach adds each
 * fragment with a slide animation and one back stack entry. Detach pops entries from the top down
 * to the given fragment. Back presses pop the stack until it is empty and then close the activity.
 * OnAttachActionBar copies this activity's nav bar colours onto a fragment's nav bar and gives a
 * back button only to fragments found in this activity's list.
 */
using System;

using Android.Views;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using Consortium.Client.Core;
using Android.Views.InputMethods;

namespace Consortium.Client.Droid
{
    public abstract class ConsortiumNavigationView : ConsortiumActivity, IConsortiumViewTarget
    {
        public bool ShowBackButton
        {
            get;
            protected set;
        }
        public int BackIcon
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the color of the back.
        /// </summary>
        /// <value>The color of the back.</value>
        public Android.Graphics.Color BackColor
        {
            get;
            set;
        }

        protected virtual int ActionBarMiddleLayout
        {
            get;
            set;
        }

        protected ConsortiumNavigationView(int layoutId) : base (layoutId)
        {
            // The default back icon; it can be changed by subclasses through the protected setter.
            BackIcon = Resource.Drawable.consortium_icon_back;
        }

        /// <summary>
        /// Attach the specified view.
        /// </summary>
        public bool Attach(IConsortiumViewSource source, ConsortiumViewRequest request)
        {
            // Only ConsortiumFragment sources can be attached; anything else returns false.
            if (source == null || !(source is ConsortiumFragment))
            {
                return false;
            }

            // Uses Add, not Replace, so earlier fragments stay underneath, and each attach adds
            // exactly one back stack entry.
            SupportFragmentManager.BeginTransaction()
                .AddToBackStack(null)
                .SetCustomAnimations(Resource.Drawable.slide_in, Resource.Drawable.slide_out)
                .Add(global::Android.Resource.Id.Content, source as global::Android.Support.V4.App.Fragment)
                .Commit();

            return true;
        }

        public bool Detach(IConsortiumViewSource source)
        {
            int fragmentPosition = GetFragmentIndex(source as ConsortiumFragment);

            // A negative index means the fragment is not in this activity's list, so nothing is
            // popped.
            if (fragmentPosition < 0)
            {
                return false;
            }

            // Pop to the first fragment that hasn't been detached
            bool popped = false;
            // Pops once for each non-closing ConsortiumFragment from the top down to the target;
            // e.g. with [A, B, C] and B at index 1, two pops remove C and then B. PopBackStack is
            // asynchronous, so the list does not shrink while the loop runs.
            for (int i = SupportFragmentManager.Fragments.Count - 1; i >= fragmentPosition; i--)
            {
                ConsortiumFragment fragment = SupportFragmentManager.Fragments[i] as ConsortiumFragment;
                if (fragment != null && fragment.ViewState != ConsortiumViewState.Closing)
                {
                    SupportFragmentManager.PopBackStack();
                    popped = true;
                }
            }

            return popped;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            // Keeps the soft keyboard hidden when the activity starts.
            Window.SetSoftInputMode(SoftInput.StateHidden);
        }

        protected virtual void OnBackButton(object sender, EventArgs e)
        {
            // Back is only handled when GetTopFragment finds a fragment.
            ConsortiumFragment fragment = GetTopFragment();
            if (fragment != null)
            {
                OnBackPressed();
            }
        }

        public override void OnBackPressed()
        {
            // Pops one fragment at a time; Close runs only when there is no back stack entry left.
            if (SupportFragmentManager.BackStackEntryCount > 0)
            {
                SupportFragmentManager.PopBackStack();
            }
            else
            {
                Close();
            }
        }
            

        protected override void OnAttachActionBar(ConsortiumFragment fragment)
        {
            if (fragment.NavBar != null && NavBar != null)
            {
                // A back button is given only when ShowBackButton is set and the fragment is in
                // this activity's fragment list.
                bool isAttach = GetFragmentIndex(fragment) >= 0;
                fragment.NavBar.BackgroundColor = NavBar.BackgroundColor;
                fragment.NavBar.NavigationBarShadowColor = NavBar.NavigationBarShadowColor;
                fragment.NavBar.TextColor = NavBar.TextColor;
                fragment.NavBar.TintColor = NavBar.TintColor;
                fragment.NavBar.LeftButton = ShowBackButton && isAttach ? MakeBackButton() : null;

                if (ActionBarMiddleLayout != 0)
                {
                    // Inflates the extra layout into the fragment's nav bar middle section, but
                    // only when a layout id is set.
                    LayoutInflater.Inflate(ActionBarMiddleLayout, fragment.NavBar.MiddleLayout);
                }
            }
        }

        private BarButton MakeBackButton()
        {
            BarButton barButton = new BarButton(this);
            // Setting a background makes the button measure square; the icon is then tinted with
            // BackColor in every state.
            barButton.SetBackgroundResource(BackIcon);
            barButton.SetBackgroundResourceTint(BackColor);
            barButton.Click += OnBackButton;
            return barButton;
        }
    }
}
