/*
 * Shows the categories screen with an animated helper character that plays a "bored" animation
 * when the view model reports inactivity. OnCreate places each helper character with a vertical
 * offset, enlarged on tablets, then binds the navigation items and the BoredHelper trigger to the
 * view model. Resuming the activity and every user interaction restart the view model's idle timer
 * and return the helper to its plain idle state. When the last fragment on the back stack closes,
 * the view model is told to resume.
 */
namespace Mirelor.KidsWishlist.Droid
{
  using System;

  using Android.Animation;
  using Android.App;
  using Android.Content;
  using Android.OS;
  using Android.Views;
  using Android.Views.Animations;
  using Android.Widget;

  using Mirelor.KidsWishlist.Core;
  using Mirelor.KidsWishlist.Shared.Models;

  using Consortium.Client.Core;
  using Consortium.Client.Droid;
  using Consortium.Controls.Droid;

  using TinyIoC;

  using Object = Java.Lang.Object;
  using Path = System.IO.Path;

  [Activity(Label = "$(Name}", Theme = "@style/KWLTheme")]
  public class CategoriesView : KWLNavViewBase
  {
    public CategoriesView()
      : base(Resource.Layout.CategoriesView)
    { }

    /// <summary>
    /// Write-only trigger for the binding: the getter always reports false, and only a true value
    /// queues the bored animation.
    /// </summary>
    public bool BoredHelper
    {
      get { return false; }
      set
      {
        if (value)
        {
          this.TriggerBoredHelper();
        }
      }
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      var helper = this.FindViewById<HelperControl>(Resource.Id.HelperImage);

      // Tablets get offsets 1.5 times larger: for example, Squidge's -35 becomes -52.5.
      var scale = this.IsPhone ? 1f : 1.5f;
      helper.SetOffset("Fly", 0, -5 * scale);
      helper.SetOffset("Gil", 0, 30 * scale);
      helper.SetOffset("Mo", 0, 10 * scale);
      helper.SetOffset("Squidge", 0, -35 * scale);
      helper.SetOffset("Stik", 0, 35 * scale);
      helper.State.IdleState = HelperStates.State.Idle;
      helper.RefreshAnimation();

      var bindings = this.CreateBindingSet<CategoriesView, CategoriesViewModel>();
      bindings.Bind(this).For(v => v.NavItems).To(vm => vm.NavigationItems);
      bindings.Bind(this).For(v => v.BoredHelper).To(vm => vm.BoredHelper);
      bindings.Apply();
    }

    protected override void OnResume()
    {
      base.OnResume();

      // Restarting the idle timer here stops the bored animation from firing right after the
      // screen returns.
      this.ResetHelper();
    }

    protected override void OnBackStackChanged(object sender, EventArgs e)
    {
      base.OnBackStackChanged(sender, e);

      // A fragment closed over this screen (the menu, the parental gate) resumes it, as a closed activity would
      if (this.SupportFragmentManager.BackStackEntryCount == 0)
      {
        (this.ViewModel as CategoriesViewModel)?.OnResume();
      }
    }

    private void TriggerBoredHelper()
    {
      var helper = this.FindViewById<HelperControl>(Resource.Id.HelperImage);
      helper.State.QueueState(HelperStates.State.MultiIdle, helper.Helper);
    }

    /// <summary>
    /// Android calls this for touch, key and trackball events, so the bored animation only follows
    /// a real pause in input.
    /// </summary>
    public override void OnUserInteraction()
    {
      base.OnUserInteraction();
      this.ResetHelper();
    }

    private void ResetHelper()
    {
      // The ViewModel must be a CategoriesViewModel here; the result of the cast is used without a
      // null check.
      var model = this.ViewModel as CategoriesViewModel;
      model.ResetIdleTimer();

      var helper = this.FindViewById<HelperControl>(Resource.Id.HelperImage);

      helper.State.SetIdleState(HelperStates.State.Idle);
    }
  }
}
