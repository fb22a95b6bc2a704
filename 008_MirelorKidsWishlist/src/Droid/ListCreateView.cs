/*
 * Screen where a helper is picked for a new list; it shows five animated helper controls with name
 * labels. OnCreate pairs each control with its name and label in HelperControls, binds nav items
 * and the selected helper from ListCreateViewModel, and starts a one-second repeating timer. Each
 * selection change walks every helper: the chosen one is locked in a selected idle state and the
 * labels fade. The timer keeps a few unselected helpers playing a click animation at random.
 */
using System;
using Android.App;
using Android.OS;
using Mirelor.KidsWishlist.Core;
using Consortium.Client.Core;
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using Android.Graphics;
using Consortium.Client.Droid;
using Android.Views.Animations;

namespace Mirelor.KidsWishlist.Droid
{
	/// <summary>
	/// Ties a helper control to its name and its label text view.
	/// </summary>
	class HelperInfo
	{
		public HelperInfo( HelperControl control, string helper, TextView text )
		{
			Control = control;
			Helper = helper;
			Text = text;
		}

		public HelperControl Control;
		public string Helper;
		public TextView Text;
	}

	[Activity (Label = "$(Name}")]			
	public class ListCreateView : KWLNavViewBase
	{
		public ListCreateView() : base(Resource.Layout.ListCreateView)
		{
			// A new Random is stored in the static field on each construction.
			s_random = new Random ();
		}

		public string SelectedHelper 
		{	
			// Null is ignored; an empty string reaches HelperSelected and shows every label.
			set { if (value == null) return; HelperSelected ( value ); } 
			get { return null; }
		}

		ListCreateViewModel VM { get { return ViewModel as ListCreateViewModel; } }

		protected override void OnCreate (Bundle bundle)
		{
			this.MakeStickyImmersive ();
			base.OnCreate (bundle);

			HelperControls = new List<HelperInfo> ();
			var fly = FindViewById<HelperControl> (Resource.Id.CreateHelperFly);
			fly.Helper = "Fly";
			HelperControls.Add ( new HelperInfo( fly, "Fly", FindViewById<TextView>(Resource.Id.CreateTextFly)));

			var gil = FindViewById<HelperControl> (Resource.Id.CreateHelperGil);
			gil.Helper = "Gil";
			HelperControls.Add ( new HelperInfo( gil, "Gil", FindViewById<TextView>(Resource.Id.CreateTextGil)));

			var mo = FindViewById<HelperControl> (Resource.Id.CreateHelperMo);
			mo.Helper = "Mo";
			HelperControls.Add ( new HelperInfo( mo, "Mo", FindViewById<TextView>(Resource.Id.CreateTextMo)));

			var squidge = FindViewById<HelperControl> (Resource.Id.CreateHelperSquidge);
			squidge.Helper = "Squidge";
			HelperControls.Add ( new HelperInfo( squidge, "Squidge", FindViewById<TextView>(Resource.Id.CreateTextSquidge)));

			var stik = FindViewById<HelperControl> (Resource.Id.CreateHelperStik);
			stik.Helper = "Stik";
			HelperControls.Add ( new HelperInfo( stik, "Stik", FindViewById<TextView>(Resource.Id.CreateTextStik)));

			this.CreateBindingSet<ListCreateView, ListCreateViewModel> ()
				.Bind (this).For (v => v.NavItems).To (vm => vm.NavigationItems)
				.Bind (this).For (v => v.SelectedHelper).To (vm => vm.SelectedHelper)
				.Apply ();

			// The first tick comes after one second, then one every second.
			ScheduledTimer.CreateRepeating ( TimeSpan.FromSeconds (1) , TimeSpan.FromSeconds (1), StartRandomHelperAnimating );
		}

		private void HelperSelected(string helper)
		{
			for (int i = 0; i < HelperControls.Count; i++)
			{
				SetHelperState (HelperControls [i], helper);
			}
		}

		private void SetHelperState ( HelperInfo helperInfo, string helper )
		{
			bool selected = helperInfo.Control.Helper == helper;
			// A label shows for the chosen helper, or for every helper when none is chosen.
			// Selecting Mo fades in Mo's label and fades out the other four.
			bool visible = selected || string.IsNullOrEmpty( helper );

			AlphaAnimated (helperInfo.Text, !visible);

			if (selected)
			{
				helperInfo.Control.State.SetIdleState(HelperStates.State.LockedSelectedIdle);
			}
			else
			{
				// A helper losing selection drops back to locked idle and plays one click
				// animation.
				var wasSelected = helperInfo.Control.State.IdleState == HelperStates.State.LockedSelectedIdle;
				helperInfo.Control.State.SetIdleState (HelperStates.State.LockedIdle);

				if (wasSelected)
					helperInfo.Control.State.QueueState (HelperStates.State.ClickAnim, helperInfo.Helper );
			}

			helperInfo.Control.ExitCurrentAnimation ();
		}

		private void StartRandomHelperAnimating ()
		{
			List<HelperInfo> idle = new List<HelperInfo>();

			for (int i = 0; i < HelperControls.Count; i++)
			{
				// A helper counts as idle when its state has no last animation.
				if (string.IsNullOrEmpty( HelperControls[i].Control.State.LastAnim))
					idle.Add (HelperControls [i]);
			}

			// Caps concurrent animations at ActiveHelperCount. With five helpers and two idle,
			// three are active and nothing starts; with three idle, one of those three is chosen
			// at random. When none are idle this returns first, so Next is never given zero.
			if (HelperControls.Count - idle.Count >= ActiveHelperCount)
				return;

			int index = s_random.Next (idle.Count);
			idle [index].Control.State.QueueState ( HelperStates.State.ClickAnim, idle[index].Helper );
		}

		private void AlphaAnimated (TextView view, bool hidden)
		{
			if (hidden)
			{
				view.Animate ().Alpha (0).SetDuration(800);
			}
			else
			{
				// A label whose colour is still transparent gets alpha zero before turning orange,
				// so it fades in instead of appearing at once.
				if( view.CurrentTextColor == (int)Color.Transparent )
					view.Alpha = 0;
				view.SetTextColor (Resources.GetColor (Resource.Color.title_orange));
				view.Animate ().Alpha (1).SetDuration(600);
			}
				
		}

		public override void OnBackPressed()
		{
			// Back leaves this screen only when at least one wishlist exists.
			if (VM.HasWishlists)
				base.OnBackPressed ();
		}

		private int ActiveHelperCount = 3;
		private static Random s_random;
		List<HelperInfo> HelperControls;
	}
}
