/*
 * Shows the user's wishlists and an inline editor for renaming one. The view model's
 * SelectedWishlist is bound into a setter that opens the editor. The editor is placed over the
 * selected row, the list fades out while the editor fades in, and then the editor slides up to the
 * list's top and takes keyboard focus. The Done button is enabled only while the name field has
 * text; pressing it, or the keyboard's Done action, sends the text to the view model and fades the
 * list back in.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Util;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Views.InputMethods;
using Android.Text;

using Consortium.Client.Droid;
using Consortium.Client.Core;
using Consortium.Controls.Droid;

using Mirelor.KidsWishlist.Core;

namespace Mirelor.KidsWishlist.Droid
{
	[Activity(Label = "$(Name}")]
	public class ManageListsView : KWLViewBase
	{
		private InputMethodManager m_inputManager;

		private CollectionControl m_wishlistCollection;
		private FrameLayout m_editView;
        
		private EditTextControl m_editNameField;
		private ImageControl m_editSelfieImage;

        private BarButton m_done;
	
		public ManageListsView() : base(Resource.Layout.ManageListsView)
		{

		}

		//A list object
		public Wishlist SelectedWishlist { 
			// The getter always returns null; the binding only pushes values in, and a null from
			// the view model leaves the editor as it is.
			get { return null; }
			set	{

				if(value != null)
					ShowEditView(value); 
			}
		}

		private ManageListsViewModel VM {
			get { return ViewModel as ManageListsViewModel; }
		}
		
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// The button is created here but is shown only while editing, by assigning it to
			// NavBar.RightButton.
			m_done = ActivityExtentions.CreateButton(new NavigationItem(null, "btn_done", OnDone, NavigationAlignment.Right), this);

			m_inputManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);

			//Get the wishlist collection from the layout file
			m_wishlistCollection = FindViewById<CollectionControl>(Resource.Id.wishlists);
			m_wishlistCollection.RegisterView<WishlistDetailsCell>();
			m_wishlistCollection.Visibility = ViewStates.Visible;

			m_editView = FindViewById<FrameLayout>(Resource.Id.edit);
			m_editView.Visibility = ViewStates.Gone;

			m_editNameField = FindViewById<EditTextControl>(Resource.Id.editNameField);
			m_editSelfieImage = FindViewById<ImageControl>(Resource.Id.editSelfieImage);

			//perform bindings
			var set = this.CreateBindingSet<ManageListsView, ManageListsViewModel>();
			set.Bind<ManageListsView>(this).For(v => v.NavItems).To(vm => vm.NavigationItems);
			set.Bind<ManageListsView>(this).For(v => v.SelectedWishlist).To(vm => vm.SelectedWishlist);
			set.Apply();
		}

		protected override void OnStart ()
		{
			base.OnStart ();

			// Subscribed here and removed in OnStop, so each start and stop pair adds and removes
			// exactly one handler per event.
			if(m_editNameField != null)
			{
				m_editNameField.OnBackPressed += OnKeyboardBack;
				m_editNameField.EditorAction += OnEditingAction;
				m_editNameField.TextChanged += OnTextChanged;
			}
		}

		protected override void OnStop ()
		{
			base.OnStop ();

			if(m_editNameField != null)
			{
				m_editNameField.OnBackPressed -= OnKeyboardBack;
				m_editNameField.EditorAction -= OnEditingAction;
				m_editNameField.TextChanged -= OnTextChanged;
			}
		}

		public override void Close ()
		{
			base.Close ();

			this.HideKeyboard();
		}

		private void HideKeyboard()
		{
			// Skipped when the field lacks focus, so calling this with the editor closed does
			// nothing.
			if(m_editNameField.HasFocus)
			{
				KeyboardUtility.HideKeyboard(m_editNameField, m_inputManager);
				m_editNameField.ClearFocus();
			}
		}

		/// <summary>
		/// Pressing back while the keyboard is up closes the editor without saving.
		/// </summary>
		private void OnKeyboardBack(object s, EventArgs e)
		{
			HideEditView();
		}

		private void OnEditingAction(object s, TextView.EditorActionEventArgs e)
		{
			// Empty text is ignored here, and OnDone further requires the button to be enabled.
			if( e.ActionId == ImeAction.Done && 
				!string.IsNullOrEmpty(m_editNameField.Text) )
			{
				this.OnDone();
			}
		}		

		private void OnTextChanged(object s, TextChangedEventArgs e)
		{
			// Keeps the button state in step with the text, so an emptied name cannot be saved.
			if(m_editNameField.Text.Length > 0)
			{
				m_done.Enabled = true;

				m_done.SetImageResource(Resource.Drawable.btn_done);
			}
			else
			{
				m_done.Enabled = false;
				
				m_done.SetImageResource(Resource.Drawable.btn_done_disabled);
			}
		}

		private void OnDone()
		{
			if(m_done.Enabled)
			{
				// The view model receives the edited name; HideEditView then shows the list again.
				VM.OnItemEditingEnded(m_editNameField.Text);

				this.HideEditView();
			}
		}

		private void ShowEditView(Wishlist list)
		{
			NavBar.RightButton = m_done;

			// A negative index means no row is selected, and the editor is not opened.
			int selectedIndex = m_wishlistCollection.SelectedIndex;

			if(selectedIndex < 0)
			    return;

			View selectedWishlistItem = m_wishlistCollection.GetChildAt(selectedIndex);

			Rect itemRect     = new Rect();

			Point itemPoint = new Point();

			selectedWishlistItem.GetGlobalVisibleRect(itemRect, itemPoint);

			// Starts the editor at the top of the selected row's on-screen visible rectangle, so
			// it first appears over that row.
			m_editView.SetY(itemRect.Top);

			m_editNameField.Text = list.Profile.Name;

			// Limits names to 24 characters; this filter replaces any filters already on the
			// field.
			m_editNameField.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(24) });

			m_editNameField.InputType = InputTypes.TextFlagCapWords | InputTypes.TextFlagNoSuggestions;

			m_editSelfieImage.Uri = list.Profile.PhotoUri;

			m_wishlistCollection.StartAnimation(FadeAnimation(1f, 0f));

			m_editView.Visibility = ViewStates.Visible;

			// Steps that need the fade to finish run in the end callback, so the list is hidden
			// only once it is invisible.
			m_editView.StartAnimation(FadeAnimation(0f, 1f, () => {

				m_wishlistCollection.ClearAnimation();

				m_wishlistCollection.Visibility = ViewStates.Gone;

				m_editView.ClearAnimation();

				// Slides the editor by the gap between it and the list: an editor at Y 480 and a
				// list at Y 120 give a move of -360, which brings the editor to the list's top.
				m_editView.Animate().TranslationYBy(0 - (m_editView.GetY() - m_wishlistCollection.GetY())).SetDuration(200).Start();

				KeyboardUtility.RequestFocusWithKeyboard(m_editNameField, m_inputManager);

				// Places the cursor after the existing name.
				m_editNameField.SetSelection(m_editNameField.Text.Length);
			}));
		}

		private void HideEditView()
		{
			NavBar.RightButton = null;

			this.HideKeyboard();

			// The editor becomes Gone only when its fade-out ends, while the list is made visible
			// at once so the two fades run together.
			m_editView.StartAnimation(FadeAnimation(1f, 0f, () => {

			    m_editView.ClearAnimation();
			
				m_editView.Visibility = ViewStates.Gone;
			}));
		
			m_wishlistCollection.Visibility = ViewStates.Visible;
						
			m_wishlistCollection.StartAnimation(FadeAnimation(0f, 1f, () => {

				m_wishlistCollection.ClearAnimation();
			}));
		}

		private AlphaAnimation FadeAnimation(float startAplha, float endAlpha, Action onComplete = null)
		{
			AlphaAnimation animation = new AlphaAnimation(startAplha, endAlpha);

			// FillAfter keeps the end alpha after the animation finishes, so a faded-out view
			// stays invisible until ClearAnimation is called.
			animation.FillAfter = true;
			animation.Duration = 200;

			animation.AnimationEnd += (sender, e) => {
				
				if(onComplete != null)
					onComplete();
			};

			return animation;
		}
	}
}
