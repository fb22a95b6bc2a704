/*
 * Activity for a moodboard screen with a free-drawing layer, a collection of movable objects, a
 * colour toolbar, a sticker pager whose items can be dragged onto the board, and a conveyor belt
 * that brings in new objects. OnCreate looks up the controls and binds view properties to the view
 * model, and each bound setter pushes its value into the matching control. When the activity
 * resumes and the view model has new objects, the belt slides in and scatters them at random
 * positions. After the belt slides back out, the changes are saved. The capture interfaces clear
 * the selection and expose the canvas and drawing views.
 */
using NLog;
using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using Consortium.Client.Core;
using Consortium.Client.Droid;
using Mirelor.KidsWishlist.Core;
using Consortium.Controls.Droid;
using Android.Animation;
using Android.Views.Animations;
using Android.Content;
using Java.Lang;

namespace Mirelor.KidsWishlist.Droid
{
	[Activity (Label = "$(Name}", Theme="@style/KWLTheme")]			
	public class MoodboardView : KWLNavViewBase, ICapturableView, ICapturableDrawingView
	{
		/// <summary>
		/// These are filled in OnCreate before set.Apply runs, so the bound setters below can use
		/// them once bindings start firing.
		/// </summary>
		private DrawingControl 				m_drawing;
		private CollectionControl			m_colorCollection;
		private View						m_stickerRoot;
		private TransformCollectionControl 	m_transformControl;
		private DragSourcePagerControl		m_stickerControl;
		private DragToFromControl			m_dragControl;
		private ConveyorControl				m_conveyorbelt;

		public MoodboardView () : base (Resource.Layout.Moodboard)
		{
		}
		private DrawingControl Drawing { get { if (m_drawing == null) { m_drawing = FindViewById (Resource.Id.drawing) as DrawingControl; } return m_drawing; } } // Special case - standard findviewbyid doesn't work with cast objects

		public MoodboardViewModel VM { get { return (MoodboardViewModel)ViewModel; } }
		/// <summary>
		/// The getter reads the view model, but the binding writes through the setter, which runs
		/// the slide animation rather than storing a value.
		/// </summary>
		public bool ShowColorTab { get { return VM.ShowColourSelect; } set { ToggleToolbarVisibility(m_colorCollection,value); } }
		public string BrushColor { get { return VM.BrushColor; } set { Drawing.BrushColor = Color.ParseColor(value); } }
		/// <summary>
		/// Hiding the sticker toolbar also turns off dragging in both the pager and the drag
		/// target, so no sticker can be dropped while it is off screen.
		/// </summary>
		public bool ShowStickerTab { get { return VM.ShowStickerSelect; } set { ToggleToolbarVisibility (m_stickerRoot, value); m_stickerControl.DragEnabled = value; m_dragControl.DragEnabled = value; } }
		public System.Collections.IList StickerItems { get { return VM.Stickers; } set { m_stickerControl.Items = value; } }
		/// <summary>
		/// A null list is ignored. A non-null list is handed to the control about 100 ms later,
		/// after new objects and the profile have been given starting positions.
		/// </summary>
		public List<ITransformItem> Objects { get { return VM.Objects; } set { if (value != null) ScheduledTimer.CreateOneShot( TimeSpan.FromMilliseconds(100) , ()=> {
					CheckForNewProducts();
					m_transformControl.Items = value;
				} ); } }
		/// <summary>
		/// Turning movement off also clears any selection, so no object is left showing its
		/// selected state while it can't be moved.
		/// </summary>
		public bool CanMove { get { return VM.CanMove; } set { m_transformControl.Enabled = value; if (! value) m_transformControl.DeselectAll(); } }
		/// <summary>
		/// The value is ignored until the pager has at least one item, so an index bound before the
		/// stickers arrive causes no scroll.
		/// </summary>
		public int ScrollIndex { get { return VM.StickerScrollIndex; } set { if (m_stickerControl != null && m_stickerControl.Items != null && m_stickerControl.Items.Count > 0) m_stickerControl.ScrollToPage(value, true);} }

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// Transform Control
			m_transformControl = FindViewById<TransformCollectionControl>(Resource.Id.transform);

			// Colors
			m_colorCollection = FindViewById<CollectionControl>(Resource.Id.colorselect);

			// Conveyor belt
			m_conveyorbelt = FindViewById<ConveyorControl>(Resource.Id.conveyorbelt);
			m_conveyorbelt.TranslationX = -Resources.GetDimension ( Resource.Dimension.conveyor_offset ); // For some reason, relative TranslationX doesn't seem to work, so set it to the absolute value of the relative margin (which is specified as left offset)
			m_conveyorbelt.CogSizeMultiplier = 0.4f;
			m_conveyorbelt.RightMargin = Resources.GetDimensionPixelOffset (Resource.Dimension.conveyor_rightmargin);

			// Stickers
			m_stickerRoot = FindViewById<View>(Resource.Id.stickerling);
			m_stickerControl = FindViewById<DragSourcePagerControl>(Resource.Id.stickerhorizontal);
			// Swiping the sticker pager is off, so its page changes only through ScrollIndex.
			m_stickerControl.ScrollEnabled = false;
			m_dragControl = FindViewById<DragToFromControl>(Resource.Id.dragcontrol);
			m_dragControl.Source = m_stickerControl;
			// A dropped sticker becomes a view-model object placed at the drop origin's X and Y.
			m_dragControl.OnItemAdded = (org, item) => VM.AddDraggedSticker((TabCellItem)item, org.X, org.Y);

			var set = this.CreateBindingSet <MoodboardView, MoodboardViewModel>();
				set.Bind(this).For( v => v.NavItems).To (vm => vm.NavigationItems );

			// Wire up the events to the control
			if ( m_transformControl != null ) 
			{
				m_transformControl.RegisterCell<MoodboardCell>();

				// The two custom cell actions are bound by command name, so the strings must match
				// view-model members.
				set.Bind(m_transformControl).For( b=> b.CustomAction1 ).To("OnDeleteObject");
				set.Bind(m_transformControl).For( b=> b.CustomAction2 ).To("OnFavouriteObject");
				set.Bind(this).For( b=> b.Objects ).To (vm => vm.Objects );
				set.Bind(this).For( b=> b.CanMove ).To (vm => vm.CanMove );
			}
			
			if ( m_colorCollection != null ) 
			{
				set.Bind(m_colorCollection).For (b=>b.SelectedCommand).To ("OnColorSelect");
				set.Bind(m_colorCollection).For (b=>b.Items).To (vm => vm.ColorItems);
				set.Bind(this).For (b=>b.ShowColorTab).To (vm => vm.ShowColourSelect);
				set.Bind(this).For (b=>b.BrushColor).To (vm => vm.BrushColor);
			}

			if (m_stickerControl != null) 
			{
				set.Bind(this).For(b=>b.StickerItems).To(vm=>vm.Stickers);
				set.Bind(this).For(b=>b.ShowStickerTab).To (vm => vm.ShowStickerSelect);

				// Animations
				m_stickerRoot.Animate().TranslationYBy(Resources.GetDimensionPixelOffset(Resource.Dimension.stickerTabsOffset)).SetDuration(300);

			}

			// Bindings take effect only here, after every control has been found and every binding
			// has been declared.
			set.Apply ();
		}

		protected override void OnPause ()
		{
			base.OnPause ();
			// The drawing control is paused and resumed in step with the activity.
			Drawing.OnPause();
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			Drawing.OnResume();
			// On resume, any waiting new objects arrive on the conveyor belt.
			AnimateInNewProducts();
		}

		public void PrepareForScreenshot ()
		{
			var transformControl = FindViewById<TransformCollectionControl>(Resource.Id.transform);
			// Clearing the selection keeps selection handles out of the captured image.
			transformControl.DeselectAll ();
		}

		public View GetScreenshotView ()
		{
			return FindViewById(Resource.Id.canvas);
		}

		public DrawingControl GetDrawingControl ()
		{
			return FindViewById<DrawingControl>(Resource.Id.drawing);
		}

		/// <summary>
		/// Nothing happens if the toolbar is already in the requested state. Showing makes it
		/// visible, then slides it up after a 300 ms delay over 300 ms. Hiding slides it down over
		/// 300 ms and sets it to Gone at the end. Input is blocked for 600 ms, which covers the 300
		/// ms delay plus the 300 ms slide when showing.
		/// </summary>
		void ToggleToolbarVisibility( View toolbar, bool value )
		{
			var visible = toolbar.Visibility == ViewStates.Visible;
			if (visible == value) return;
			if ( value )
			{
				toolbar.Visibility = ViewStates.Visible;
				VM.DisableInput(600d);
				toolbar.Animate().TranslationYBy( -Resources.GetDimensionPixelOffset(Resource.Dimension.stickerTabsOffset)).SetStartDelay(300).SetDuration(300);
			}
			else
			{
				VM.DisableInput(600d);
				toolbar.Animate().TranslationYBy(Resources.GetDimensionPixelOffset(Resource.Dimension.stickerTabsOffset)).SetDuration(300).WithEndAction(new Runnable(()=> {
					toolbar.Visibility = ViewStates.Gone;
				}));
			}
		}

		void CheckForNewProducts ()
		{
			if (VM.NewObjects != null && VM.NewObjects.Count > 0) {
				foreach ( var item in VM.NewObjects )
				{
					// New objects start 100 dp to the left of the control's left edge and 100 dp
					// above its bottom edge.
					item.PositionX = m_transformControl.Left - UIUtility.ConvertDpToPixels(Resources, 100);
					item.PositionY = m_transformControl.Bottom - UIUtility.ConvertDpToPixels(Resources, 100);  
				}
			}

			// Need to check for Profile object being first in the list, if so position in the centre
			var profile = VM.Objects.FirstOrDefault( x => x is WishlistProfile );
			// The profile is centred only if it has no position yet. For example, a 1000×800
			// control puts it at (500, 400).
			if ( profile != null && ! profile.IsPositionSet ) 
			{
				var itemSize = UIUtility.ConvertDpToPixels(Resources, Resources.GetDimension (Resource.Dimension.item_size));
				profile.PositionX = m_transformControl.Width / 2f;
				profile.PositionY = m_transformControl.Height / 2f;
			}
		}

		void AnimateInNewProducts ()
		{
			if (VM.NewObjects == null || VM.NewObjects.Count == 0)
				return;

			// The belt's Position property is animated to -200 dp over 4 s, running alongside the
			// slide below.
			var positionAnimator = ObjectAnimator.OfFloat(m_conveyorbelt, "Position", UIUtility.ConvertDpToPixels (Resources, -200));
			positionAnimator.SetDuration (4000);
			positionAnimator.Start ();

			var itemSize = Resources.GetDimension (Resource.Dimension.item_size) * 0.5f;

			// Once animation has finished, add these objects
			m_conveyorbelt.Animate ().TranslationXBy (Resources.GetDimension ( Resource.Dimension.conveyor_offset )).SetInterpolator (new AccelerateDecelerateInterpolator()).SetStartDelay(250).SetDuration (750).WithEndAction (new Runnable 
				(()=> {
					var random = new Random();
					foreach ( var item in VM.NewObjects )
					{
						// Random.Next excludes its upper bound. With Left 0, Width 1000 and
						// item_size 100 (so itemSize 50), X falls between 0 and 949.
						item.PositionX = random.Next(0, (int)(m_transformControl.Left + m_transformControl.Width - itemSize));
						item.PositionY = random.Next(0, (int)(m_transformControl.Top + m_transformControl.Height - itemSize));
					}
					m_transformControl.Items =  VM.Objects; // trigger UI update

					// After a 1 s pause the belt slides back by the same offset, and only then are
					// the changes saved.
					m_conveyorbelt.Animate ().TranslationXBy (-Resources.GetDimension(Resource.Dimension.conveyor_offset)).SetInterpolator (new AccelerateDecelerateInterpolator()).SetStartDelay (1000).SetDuration (750).WithEndAction (new Runnable (()=> {
						VM.SaveChanges ();
					}));
				}));
		}
	}
}
