namespace Mirelor.KidsWishlist.Droid
{
  using Android.OS;

  using Mirelor.KidsWishlist.Core;
  using Mirelor.KidsWishlist.Shared.Models;

  using Consortium.Client.Core;
  using Consortium.Client.Droid;

  using TinyIoC;

  public abstract class KWLNavViewBase : ConsortiumNavigationView
  {
    private SharedAudio m_audio;

    /// <summary>
    /// Initializes a new instance of the appropriate class.
    /// </summary>
    /// <param name="layout">
    /// The layout.
    /// </param>
    public KWLNavViewBase(int layout)
      : base(layout)
    {
    }

    /// <summary>
    /// Gets or sets the nav items.
    /// </summary>
    /// <value>
    /// The nav items.
    /// </value>
    public NavigationItem[] NavItems
    {
      get { return null; }
      set { this.SetupNavigationItems(value); }
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
      this.MakeStickyImmersive();

      base.OnCreate(savedInstanceState);

      this.m_audio = TinyIoCContainer.Current.Resolve<SharedAudio>();
    }

    protected override void OnResume()
    {
      base.OnResume();

      this.MakeStickyImmersive();

      var vm = this.ViewModel as KidsAppViewModel;
      if (vm != null)
      {
        vm.OnResume();
      }
    }

    protected override void OnStart()
    {
      base.OnStart();
      this.m_audio.StartBackgroundMusic();
    }

    protected override void OnStop()
    {
      base.OnStop();
      this.m_audio.PauseBackgroundMusic();
    }
  }
}
