/*
 * Draws a themed conveyor belt: a background image found in the layout plus a horizontal row of
 * cog and wheel images, all chosen by the Helper name. SetupView, called from every constructor,
 * fills the name-to-drawable table and sizes the Cogs array. Setting Helper, or running layout,
 * calls UpdateImages, which swaps the belt drawable and builds the cog row lazily once the
 * background image exists. Setting Position rotates every created cog by the same angle.
 */
using System.Collections.Generic;

using Android.Widget;
using Android.Graphics;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Util;
using Android.Views.Animations;
using Android.Animation;

namespace Mirelor.KidsWishlist.Droid
{
	/// <summary>
	/// Holds three drawable resource ids for one helper: the belt background, and the images used
	/// on even and odd cog slots.
	/// </summary>
	public class ConveyorBeltImage
	{		
		public int Belt;
		public int Cog;
		public int Wheel;

		public ConveyorBeltImage (int belt, int cog, int wheel)
		{
			Belt = belt;
			Cog = cog;
			Wheel = wheel;
		}
	}
	
	public class ConveyorControl : FrameLayout
    {
		/// <summary>
		/// Read once in SetupView to size Cogs, with the default 5 already in place because
		/// initializers run before the constructor body. The loops index Cogs up to this count, so
		/// it must not be raised above the array length afterwards.
		/// </summary>
		public int NoofCogs { get; set; } = 5;
		
		/// <summary>
		/// Fraction of the control's height used as each cog's width and height; with a height of
		/// 200 the cogs are 100 by 100 pixels.
		/// </summary>
		public float CogSizeMultiplier { get; set; } = 0.5f;

		private int m_rightMargin;

		float m_position;
		float m_currentPosition;
		LinearLayout m_cogsLayout;
		public Dictionary<string, ConveyorBeltImage> ConveyorBeltImages;
		private string _Helper;

        public ConveyorControl (Context context) : base (context)
		{
			SetupView();
		}

		public ConveyorControl (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			SetupView();
		}
			
		public ConveyorControl (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			SetupView();
		}

		public int RightMargin {
			get {
				return m_rightMargin;
			}
			set {
				m_rightMargin = value;

				//repostion cogs if created
				if(m_cogsLayout != null)
				{
					// The cog row was given FrameLayout parameters when it was created, so this
					// cast holds.
					FrameLayout.LayoutParams p = m_cogsLayout.LayoutParameters as FrameLayout.LayoutParams;
					p.RightMargin = m_rightMargin;
					m_cogsLayout.LayoutParameters = p;
				}
			}
		}

		public ImageView BackgroundImage { get; set; }
		public ImageView[] Cogs { get; set; }
		
		public string Helper {
			get { return _Helper; }
			set
			{
				_Helper = value;
				UpdateImages(value);
			}
		}

		public float Position {
			get { return m_position; }
			set { 
				m_position = value;
				UpdateRotation();
			}
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing) 
			{
				
			}
			
			base.Dispose (disposing);
		}

	    protected void SetupView()
		{
						
			ConveyorBeltImages = new Dictionary<string, ConveyorBeltImage>();
						
			// Helper must be one of these five keys; UpdateImages looks it up with the indexer,
			// which throws KeyNotFoundException for any other name.
			ConveyorBeltImages.Add("Fly", new ConveyorBeltImage(Resource.Drawable.fly2_belt, Resource.Drawable.fly2_cog, Resource.Drawable.fly2_wheel));
			ConveyorBeltImages.Add("Gil", new ConveyorBeltImage(Resource.Drawable.gil2_belt, Resource.Drawable.gil2_cog,Resource.Drawable.gil2_wheel));
			ConveyorBeltImages.Add("Mo", new ConveyorBeltImage(Resource.Drawable.mo2_belt, Resource.Drawable.mo2_cog, Resource.Drawable.mo2_wheel));
			ConveyorBeltImages.Add("Squidge", new ConveyorBeltImage(Resource.Drawable.squidge2_belt, Resource.Drawable.squidge2_cog, Resource.Drawable.squidge2_wheel));
			ConveyorBeltImages.Add("Stik", new ConveyorBeltImage(Resource.Drawable.stik2_belt, Resource.Drawable.stik2_cog, Resource.Drawable.stik2_wheel));
	
			Cogs = new ImageView[NoofCogs];
			
		}
	
		protected override void OnLayout (bool changed, int l, int t, int r, int b)
		{
			base.OnLayout (changed, l, t, r, b);

			// BackgroundImage is looked up again on every layout pass; until a child with this id
			// exists, UpdateImages skips the belt and creates no cogs.
			BackgroundImage = FindViewById<ImageView>(Resource.Id.background_image);
			if(Helper != null)
			{
				UpdateImages(Helper);
			}
		}

		private void UpdateImages(string helper)
		{
			if(BackgroundImage != null)
			{			
				BackgroundImage.SetImageDrawable(this.Resources.GetDrawable(ConveyorBeltImages[helper].Belt));
			}
			
			// Height is read at the time of the call, so each cog keeps the size computed when it
			// was created.
			float cogSize = Height * CogSizeMultiplier;
			
			if(m_cogsLayout == null)
			{
				m_cogsLayout = new LinearLayout(this.Context);

				FrameLayout.LayoutParams coglp = new FrameLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
				m_cogsLayout.LayoutParameters = coglp;

				m_cogsLayout.Orientation = Orientation.Horizontal;
			    
				this.AddView(m_cogsLayout);
			}
				
			for(int i=0; i<NoofCogs; i++)
			{				
				//First time for cog - create and resize
				if(Cogs[i] == null && BackgroundImage != null)
				{
					ImageView cog = new ImageView(this.Context);						
							
					Cogs[i] = cog;
					
					m_cogsLayout.AddView(Cogs[i]);
					
					LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams((int)cogSize, (int)cogSize);
					lp.Gravity = GravityFlags.CenterVertical;
					// Equal weights share the row's width evenly among the cogs.
					lp.Weight = 1;
			
					cog.LayoutParameters = lp;

					cog.RequestLayout();
				}
				
				if(Cogs[i] != null)
				{
					// Slots alternate: with five cogs, indexes 0, 2 and 4 show the cog image and 1
					// and 3 show the wheel image.
					if(i % 2 == 0)
					{
						Cogs[i].SetImageDrawable(this.Resources.GetDrawable(ConveyorBeltImages[helper].Cog));
					}
					else
					{
						Cogs[i].SetImageDrawable(this.Resources.GetDrawable(ConveyorBeltImages[helper].Wheel));
					}
				}
			}
		}
		
		private void UpdateRotation()
		{
			float dir= -90;

			for(int i=0; i<NoofCogs; i++)
			{
				if(Cogs[i] != null)
				{
					// Each unit of Position is a quarter turn anticlockwise: Position 1 gives -90
					// degrees, and 2.5 gives -225.
					Cogs[i].Rotation = m_position * dir;
				}
			}
			
			m_currentPosition = m_position;
		}
	}
}
