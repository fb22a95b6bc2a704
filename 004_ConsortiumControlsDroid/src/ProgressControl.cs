/*
 * An ImageView that shows a frame animation as its background and is visible only while it is
 * running. Active is read directly from Visibility, so Start and Stop both check visibility first,
 * and setting Active calls whichever of them applies. Initialize hides the view, loads the default
 * progress animation, and replaces it with the animation from the layout attribute if one is
 * given.
 */
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;

namespace Consortium.Controls.Droid
{
  public class ProgressControl : ImageView
  {

    AnimationDrawable m_customAnimation;
    int m_animationResourceId;

    public AnimationDrawable CustomAnimation
    {
      get {
        return m_customAnimation;
      }
      set {
        SetBackgroundDrawable (value);
        // Reads the animation back from Background after setting it; a background that is not an
        // AnimationDrawable makes this cast throw InvalidCastException.
        m_customAnimation = (AnimationDrawable)Background;
      }
    }

    public int AnimationResourceId
    {
      get {
        return m_animationResourceId;
      }
      set {
        m_animationResourceId = value;
        // Zero keeps the current background and animation but is still stored.
        if(m_animationResourceId != 0) {
          SetBackgroundResource (m_animationResourceId);
          CustomAnimation = (AnimationDrawable)Background;
        }
      }
    }

    public bool Active {
      get {
        // Gone and Invisible both count as inactive.
        return Visibility == ViewStates.Visible;
      }
      set {
        if (value == Active) {
          return;
        }

        if (value) {
          Start ();
        } else {
          Stop ();
        }
      }
    }

    public ProgressControl (Context context) : base(context)
    {
      Initialize (null, 0);
    }

    public ProgressControl (Context context, IAttributeSet attrs) : base(context, attrs)
    {
      Initialize (attrs, 0);
    }

    public ProgressControl (Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
    {
      Initialize (attrs, defStyle);
    }

    protected virtual void Initialize(IAttributeSet attrs, int defStyle)
    {
      Visibility = ViewStates.Gone;

      AnimationResourceId = Resource.Drawable.consortium_progress_anim;

      TypedArray ta = Context.Theme.ObtainStyledAttributes (attrs, Resource.Styleable.ProgressControl, defStyle, 0);
      AnimationDrawable anim = (AnimationDrawable)ta.GetDrawable (Resource.Styleable.ProgressControl_animation);
      ta.Recycle ();
      if (anim != null) {
        CustomAnimation = anim;
      }
    }

    public void Start()
    {
      if (Active) {
        return;
      }

      // The view becomes visible only if an animation exists and is not already running, so
      // without an animation Start leaves the control hidden and inactive.
      if (CustomAnimation != null && !CustomAnimation.IsRunning) {
        CustomAnimation.Start ();

        Visibility = ViewStates.Visible;
      }
    }

    public void Stop()
    {
      if (!Active) {
        return;
      }

      if (CustomAnimation != null && CustomAnimation.IsRunning) {
        CustomAnimation.Stop ();
      }
      // Hides the view even when there is no animation to stop.
      Visibility = ViewStates.Gone;
    }
  }
}
