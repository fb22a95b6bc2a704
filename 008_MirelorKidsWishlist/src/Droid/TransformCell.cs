/*
 * Lets the user drag, pinch-scale and twist-rotate one item by touch, writing each change into the
 * ITransformItem held as the bind context and then copying that item's position, scale and
 * rotation back onto the view through RefreshTransform. An Up with no movement past the threshold
 * counts as a tap and toggles selection. Moving past the threshold marks the cell as transforming.
 * The owner hears of both through the OnSelectionChanged and OnIsTransformingStateChanged
 * callbacks it sets. Inflate must run after construction so the template is bound and the stored
 * transform is applied.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Consortium.Client.Core;
using Consortium.Client.Droid.Extensions;
using Android.Util;
using Android.Graphics;
using System.Windows.Input;
using TinyIoC;
using Android.Animation;
using Mirelor.KidsWishlist.Core;

namespace Mirelor.KidsWishlist.Droid
{
  public class TransformCell : FrameLayout, IBindTarget, View.IOnTouchListener
  {
    public TransformCell(Context context, object bindContext) : base(context)
    {
      BindContext = bindContext;
      SetupView();
      // Chooses the movement threshold in OnTouch: 10 on phones, 20 otherwise.
      IsPhone = TinyIoCContainer.Current.Resolve<IMobileDevice>().IsPhone;
    }

    public object BindContext {
      get;
      set;
    }
    public ITransformItem TransformItem {
      // Cast on every read, so a non-null BindContext that is not an ITransformItem throws
      // InvalidCastException here.
      get { return (ITransformItem)BindContext; }
    }
    public ICommand CustomCommand1 { get; set; }
    public ICommand CustomCommand2 { get; set; }
    public ICommand CustomCommand3 { get; set; }

    float m_startRotation;
    float m_newRotation;
    bool m_areTwoFingersDown;
    bool IsPhone;

    /// <summary>
    /// OnSelectionToggled and OnSelectionChanged fire only on a real change, so setting the same
    /// value again is silent.
    /// </summary>
    public bool ItemSelected {
      get { return m_itemSelected; }
      set {
        if(value != m_itemSelected)
        {
          m_itemSelected = value;
          OnSelectionToggled();
          if(OnSelectionChanged != null)
          {
            OnSelectionChanged(this);
          }
        }
      }
    }
    /// <summary>
    /// Only OnTouch changes this, and observers are told only about real transitions.
    /// </summary>
    public bool IsItemTransforming {
      get { return m_isItemTransforming; }
      private set { 
        if(value != m_isItemTransforming)
        {
          m_isItemTransforming = value;
          if(OnIsTransformingStateChanged != null)
          {
            OnIsTransformingStateChanged(this);
          }
        }
      }
    }
    public Action<TransformCell> OnSelectionChanged;
    public Action<TransformCell> OnIsTransformingStateChanged;


    public float MinScale { get; set; }
    public float MaxScale { get; set; }

    void SetupView()
    {
      SetOnTouchListener(this);
      MinScale = 0.5f;
      MaxScale = 4.0f;
    }
    protected override void Dispose (bool disposing)
    {
      if(disposing)
      {
        // Drops bindings and the references to the item and commands so the disposed cell holds
        // nothing.
        this.ClearAllBindings();
        BindContext = null;
        CustomCommand1 = null;
        CustomCommand2 = null;
        CustomCommand3 = null;
      }
      base.Dispose(disposing);
    }

    public virtual void Inflate(int templateId)
    {
      this.BindInflate(templateId, this);
      // Applied after inflating so the view starts at the item's stored position, scale and
      // rotation.
      RefreshTransform();
      OnFinishInflate();
    }

    public void RefreshTransform(bool animate = false)
    {
      // When animating and already at the target position, this returns early, so scale and
      // rotation are not reapplied either.
      if(animate && TranslationX == TransformItem.PositionX && TranslationY == TransformItem.PositionY)
      {
        return;
      }

      ScaleX = TransformItem.Scale;
      ScaleY = TransformItem.Scale;
      Rotation = TransformItem.Rotation;
      if(animate)
      {
        // Animates the view's translation properties by name over 1000 ms, while scale and
        // rotation above change at once.
        var animX = ObjectAnimator.OfFloat(this, "TranslationX", TransformItem.PositionX)
          .SetDuration(1000);
        animX.SetInterpolator(new Android.Views.Animations.AccelerateDecelerateInterpolator());
        animX.Start();
        var animY = ObjectAnimator.OfFloat(this, "TranslationY", TransformItem.PositionY)
         .SetDuration(1000);
        animY.SetInterpolator(new Android.Views.Animations.AccelerateDecelerateInterpolator());
        animY.Start();
      }
      else
      {
        TranslationX = TransformItem.PositionX;
        TranslationY = TransformItem.PositionY;
      }
    }

    protected virtual void OnSelectionToggled()
    {
    } 

    protected virtual void OnScale(float scale)
    {
    } 

    PointF m_startPosition = new PointF();
    /// <summary>
    /// Used as a divisor only after PointerDown sets it above 7.5, because scaling requires
    /// m_areTwoFingersDown.
    /// </summary>
    float m_startFingerdDistance = 1;
    bool m_itemSelected;
    bool m_isItemTransforming;

    private static float getDegreesFromRadians(float angle)
    {
      // Example: an angle of π/2 gives 90.
      return (float)(angle * (180 / Math.PI));
    }

    public virtual bool OnTouch(View v, MotionEvent e)
    {
      switch (e.ActionMasked)
      {
      case MotionEventActions.Down:
        {
          IsItemTransforming = false;
          // A fresh gesture clears the transforming state and anchors drag offsets at the first
          // finger.
          m_startPosition = new PointF(e.GetX(), e.GetY());
          break;
        }
      case MotionEventActions.PointerDown:
        {
          m_startFingerdDistance = CalculateFingerSpacing(e);
          // A second finger counts only when the two pointers are more than 7.5 px apart.
          m_areTwoFingersDown = m_startFingerdDistance > 7.5f;
          m_startRotation = CalculateRotation(e);
          m_startPosition = new PointF(e.GetX(0), e.GetY(0));
          break;
        }
      case MotionEventActions.PointerUp:
      case MotionEventActions.Up:
        {
          // Only a final Up can be a tap, and a PointerUp never toggles selection.
          if(!IsItemTransforming && e.ActionMasked == MotionEventActions.Up)
            OnTap();
          if(m_areTwoFingersDown && e.ActionIndex == 0)
          {
            // When the first finger lifts, the drag is re-anchored on the finger that stays down.
            m_startPosition = new PointF(e.GetX(1), e.GetY(1));
          }
          // Lifting either of the first two pointers ends the transform and two-finger mode.
          if(e.ActionIndex == 0 || e.ActionIndex == 1)
          {
            IsItemTransforming = false;
            m_areTwoFingersDown = false;
          }
          break;
        }
      case MotionEventActions.Move:
        {
          // Offsets are measured from the anchor set at Down or PointerDown, which Move does not
          // update.
          var dx = e.GetX() - m_startPosition.X;
          var dy = e.GetY() - m_startPosition.Y;

          var squared = dx*dx + dy*dy;
          if(!IsItemTransforming)
          {
            float transformThreshold = IsPhone ? 10f : 20f;
            // This compares the squared distance, so dx=3, dy=1 gives 10, which is not below the
            // phone threshold of 10, and transforming starts.
            if(squared < transformThreshold)
              break;
            IsItemTransforming = true;
            if(OnSelectionChanged != null)
            {
              OnSelectionChanged(this);
            }

          }

          if(m_areTwoFingersDown && e.PointerCount >= 2)
          {
            float newFingerDistance = CalculateFingerSpacing(e);
            if(newFingerDistance > 10f)
            {
              // Example: fingers start 100 px apart and are now 150 px apart, giving a ratio of
              // 1.5. A scale of 2 becomes 3, while a scale of 3 would become 4.5 and be clamped to
              // MaxScale 4.
              float ratio = newFingerDistance / m_startFingerdDistance;
              float oldScale = TransformItem.Scale;
              float newScale = oldScale * ratio;
              if(newScale < MinScale)
              {
                TransformItem.Scale = MinScale;
              }
              else if(newScale > MaxScale)
              {
                TransformItem.Scale = MaxScale;
              }
              else
              {
                TransformItem.Scale = newScale;
              }

              // This compares against the unclamped value, but OnScale receives the clamped scale.
              if(oldScale != newScale)
              {
                OnScale(TransformItem.Scale);
              }
              m_newRotation = CalculateRotation(e);
              // The angle is taken from the rotation at PointerDown, which is not reset, and added
              // on every Move. The modulo keeps the result between -360 and 360.
              var angle = m_newRotation - m_startRotation;
              TransformItem.Rotation += angle;
              TransformItem.Rotation = TransformItem.Rotation % 360f;
            } 
          } 

          // Rotates and scales the touch offset into the parent's frame. Example: at 90°, dx=10
          // and dy=0 leave PositionX unchanged and add 10×ScaleY to PositionY.
          var r = TransformItem.Rotation * (Math.PI / 180);
          var dxAdj = (float)Math.Cos(r);
          var dyAdj = (float)Math.Sin(r);

          TransformItem.PositionX += (((dx*(dxAdj)) - (dy*(dyAdj))) * ScaleX);
          TransformItem.PositionY += (((dx*(dyAdj)) + (dy*(dxAdj)))* ScaleY);

          break;
        }
      }
      // Every event reapplies the transform and is consumed by returning true.
      RefreshTransform();
      return true;
    } 

    public void OnTap()
    {
      ItemSelected = !ItemSelected;
    } 

    private float CalculateFingerSpacing(MotionEvent e)
    {
      // Distance between pointers 0 and 1, so at least two pointers must be present.
      float x = e.GetX(0) - e.GetX(1);
      float y = e.GetY(0) - e.GetY(1);
      return (float)Math.Sqrt(x * x + y * y);
    }

    private PointF CalculateMidPoint(MotionEvent e)
    {
      float x = e.GetX(0) + e.GetX(1);
      float y = e.GetY(0) + e.GetY(1);
      return new PointF(x / 2, y / 2);
    }

    private float CalculateRotation(MotionEvent e)
    {
      var deltaX = e.GetX(0) - e.GetX(1);
      var deltaY = e.GetY(0) - e.GetY(1);
      // Atan2 yields -180..180 degrees, which the modulo leaves unchanged.
      var radians = Math.Atan2(deltaY, deltaX);
      var degrees = (radians * 180 / Math.PI);
      var r = degrees % 360;
      return (float)r;
    }
  }
}
