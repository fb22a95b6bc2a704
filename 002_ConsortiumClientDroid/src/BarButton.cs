/*
 * Builds a toolbar button as a FrameLayout that stacks a borderless Button, an ImageView and a
 * small count badge, in that order, so later children draw over earlier ones. Taps on the inner
 * button or image are forwarded to the frame's own click listeners. Setting Text or calling
 * SetTopBottomMargin replaces the frame's layout params and padding. SetBackgroundResource puts
 * the drawable on the inner button and switches measuring to a square. The badge stays hidden
 * until Count is set above zero.
 */
using System;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.Util;
using Android.Content.Res;
using Android.Support.V4.View;

using Android.Content;

namespace Consortium.Client.Droid
{
    public class BarButton : FrameLayout
    {
        /// <summary>
        /// Set by SetBackgroundResource; while true, OnMeasure passes the same spec for both width
        /// and height.
        /// </summary>
        bool m_forceSquare;
        Button m_button;
        TextView m_notificationCount;

        /// <summary>
        /// Added after the button, so it draws on top of it and gets touches over the button's area
        /// first.
        /// </summary>
        public ImageView m_image;
        /// <summary>
        /// Padding values are in dp and are converted to pixels when used; with text, the
        /// top/bottom padding drops from 8 dp to 2 dp.
        /// </summary>
        const int c_leftRightPaddingDp = 8;
        const int c_topBottomPaddingDp = 8;
        const int c_topBottomPaddingWithTextDp = 2;
        const int c_notificationPadding = 5;
        const int c_notificationSize = 20;
        /// <summary>
        /// Holds the badge's starting text size (TextView.TextSize reports pixels), read once in
        /// the constructor and used as the upper bound when the badge font is refitted.
        /// </summary>
        float m_defaultNotificationTextSize;
        int m_count;



        /// <summary>
        /// Write-only; same effect as SetTypeFace but without the null check on the inner button.
        /// </summary>
        public Typeface Typeface
        {
            set
            {
                m_button.Typeface = value;
            }
        }

        public string Text
        {
            get
            {
                return m_button.Text;
            }
            set
            {
                // Setting text also resets the layout params and padding, so a text button uses 8
                // dp left/right but only 2 dp top/bottom, compared with 8 dp all round from the
                // constructor.
                m_button.Text = value;
                int leftRightPadding = UIUtility.ConvertDpToPixels(this, c_leftRightPaddingDp);
                int topBottomPadding = UIUtility.ConvertDpToPixels(this, c_topBottomPaddingWithTextDp);

                // These are LinearLayout params, so the vertical-centre gravity only takes effect
                // when the parent is a LinearLayout.
                LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
                {
                    Gravity = GravityFlags.CenterVertical,
                };
                SetPadding(leftRightPadding, topBottomPadding, leftRightPadding, topBottomPadding);
            }
        }

        public int Count {
            get {
                return m_count;
            }
            // Every set rewrites the badge text, resets its alpha to 1 and raises it above the
            // button and image; e.g. Count = 3 shows "3", while Count = 0 or a negative value
            // leaves the text set but hides the badge with Gone, so it takes no layout space.
            set {
                m_count = value;
                m_notificationCount.Text = m_count.ToString();

                m_notificationCount.Alpha = 1;
                BringChildToFront (m_notificationCount);

                if (m_count > 0) {
                    // Refits the font for the new digits, capped at the badge's original size.
                    UIUtility.CalculateFontSizeForTextView (m_notificationCount, Resources, value.ToString (), 15, (int)m_defaultNotificationTextSize);
                    m_notificationCount.Visibility = ViewStates.Visible;
                } else {
                    m_notificationCount.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Children are added in a fixed order (button, image, badge), and that order decides their
        /// drawing order.
        /// </summary>
        public BarButton(Context context) : base(context)
        {
            int leftRightPadding = UIUtility.ConvertDpToPixels(this, c_leftRightPaddingDp);
            int topBottomPadding = UIUtility.ConvertDpToPixels(this, c_topBottomPaddingDp);

            // Initial padding and layout params
            LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
            {
                Gravity = GravityFlags.CenterVertical,
            };
            SetPadding(leftRightPadding, topBottomPadding, leftRightPadding, topBottomPadding);

            // Lets the frame itself take touches in its padding, outside the child views.
            Clickable = true;

            m_button = new Button(context);
            m_button.Click += HandleClick;
            m_button.SetTextColor(Color.White);
            m_button.SetTextSize(ComplexUnitType.Dip, 14);
            // The inner button fills the frame, so the frame's padding is the only gap around it.
            m_button.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            // TextView's min height/width and View's minimum height/width are separate settings,
            // so both pairs are set; these 30s are raw pixels, not dp.
            m_button.SetMinHeight(30);
            m_button.SetMinWidth(30);
            m_button.SetMinimumHeight(30);
            m_button.SetMinimumWidth(30);
            // Clears the platform Button background so the button draws flat until a background
            // resource is set through the override below.
            m_button.SetBackgroundResource (0);

            AddView(m_button);

            m_image = new ImageView(context);
            // Padding here is 4 raw pixels on each side.
            m_image.SetPadding(4, 4, 4, 4);
            m_image.Click += HandleClick;
            AddView(m_image);

            m_notificationCount = CreateNotificationCount(context);
            // Captured before any Count update can refit the badge font.
            m_defaultNotificationTextSize = m_notificationCount.TextSize;
            AddView(m_notificationCount);
        }
        /// <summary>
        /// Forwards taps from the inner button and the image via CallOnClick, so handlers attached
        /// to BarButton.Click run.
        /// </summary>
        private void HandleClick(object sender, EventArgs e)
        {
            CallOnClick();
        }

        /// <summary>
        /// Leaves the frame's own background alone and puts the drawable on the inner button. From
        /// this point on the control measures as a square.
        /// </summary>
        public override void SetBackgroundResource(int resid)
        {
            m_button.SetBackgroundResource(resid);

            // We will need to adjust the width and height to be some royal garbage
            m_forceSquare = true;
        }

        /// <summary>
        /// Builds a ColorStateList in which all four state sets map to the same colour, so the tint
        /// looks the same whether the button is enabled, disabled or pressed. ViewCompat applies it
        /// on older API levels as well.
        /// </summary>
        public void SetBackgroundResourceTint(Color colour)
        {
            int[][] states = new int[][] {
                new int[] { Android.Resource.Attribute.StateEnabled}, // enabled
                new int[] {-Android.Resource.Attribute.StateEnabled}, // disabled
                new int[] {-Android.Resource.Attribute.StateChecked}, // unchecked
                new int[] { Android.Resource.Attribute.StatePressed}  // pressed
            };

            int[] colors = new int[] {
                (int)colour,
                (int)colour,
                (int)colour,
                (int)colour
            };

            ColorStateList tintList = new ColorStateList(states, colors);
            ViewCompat.SetBackgroundTintList(m_button, tintList);
        }

        public void SetTextColour(string hexValue)
        {
            SetTextColour(ColorUtility.FromHexString(hexValue));
        }

        public void SetTextColour(Color colour)
        {
            if (m_button != null)
            {
                m_button.SetTextColor(colour);
            }
        }

        public void SetTextSize(float dp)
        {
            if (m_button != null)
            {
                m_button.SetTextSize(ComplexUnitType.Dip, dp);
            }
        }

        public void SetTypeFace(Typeface tf)
        {
            if (m_button != null)
            {
                m_button.Typeface = tf;
            }
        }

        public void SetImageResource(int resid)
        {
            m_image.SetImageResource(resid);
        }

        public void SetImageTint(Color color)
        {
            m_image.SetColorFilter(color);
        }

        /// <summary>
        /// The image keeps its aspect ratio and is scaled down to fit inside the given dp box. The
        /// max width/height limits are only honoured when AdjustViewBounds is true, which is why
        /// both are set.
        /// </summary>
        public void SetImageSize(int widthDp, int heightDp)
        {
            int width = UIUtility.ConvertDpToPixels(this, widthDp);
            int height = UIUtility.ConvertDpToPixels(this, heightDp);

            m_image.SetScaleType(ImageView.ScaleType.CenterInside);
            m_image.SetAdjustViewBounds(true);
            m_image.SetMaxWidth(width);
            m_image.SetMaxHeight(height);
        }

        public void SetTopBottomMargin(int marginDp)
        {
            // The value is applied as top and bottom padding on the frame, not as a layout margin.
            // The new params carry no gravity, so this drops the vertical centring set earlier.
            int margin = UIUtility.ConvertDpToPixels(this, marginDp);
            int leftRightPadding = UIUtility.ConvertDpToPixels(this, c_leftRightPaddingDp);

            MarginLayoutParams layoutParams = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            LayoutParameters = layoutParams;
            SetPadding(leftRightPadding, margin, leftRightPadding, margin);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // This is a cheeky way of adding a default icon type when a parent sets
            // the background resource on us.  Must be better ways of doing this
            if (m_forceSquare)
            {
                // Picks whichever spec has the smaller size, mode included, and passes it for both
                // sides; e.g. width 120 px and height 48 px give a 48 × 48 square.
                int squareMeasureSpec = View.MeasureSpec.GetSize(widthMeasureSpec) <= View.MeasureSpec.GetSize(heightMeasureSpec) ? widthMeasureSpec : heightMeasureSpec;
                base.OnMeasure(squareMeasureSpec, squareMeasureSpec);
            }
            else
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            }
        }

        /// <summary>
        /// Creates the hidden badge, pinned to the top-right corner, with a rounded background and
        /// a minimum size taken from a dimension resource.
        /// </summary>
        private TextView CreateNotificationCount(Context context)
        {

            var count = new TextView (context);
            count.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            count.SetTextColor(Color.White);
            count.SetBackgroundResource (Resource.Drawable.roundedRect);
            count.TextSize = 12;

            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                // The Z property only exists from API 21, so on older devices the badge relies on
                // child order and BringChildToFront.
                count.Z = 10;
            }

            // Replaces the plain ViewGroup params set above with FrameLayout params, because only
            // these carry the Gravity that places the badge top-right.
            var layoutPArams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layoutPArams.Gravity = GravityFlags.Top | GravityFlags.Right;
            count.LayoutParameters = layoutPArams;

            // GetDimension returns pixels, so dividing by density gives dp, which is then
            // converted back to pixels; e.g. 40 px at density 2 gives 20 dp and then 40 px again.
            float sizeDp = Resources.GetDimension(Resource.Dimension.barbutton_notification_icon_size) / Resources.DisplayMetrics.Density;
            int size = UIUtility.ConvertDpToPixels(this, sizeDp);
            count.SetMinHeight(size);
            count.SetMinWidth(size);
            count.SetMinimumHeight(size);
            count.SetMinimumWidth(size);
            count.Gravity = GravityFlags.Center;
            count.Visibility = ViewStates.Gone;

            return count;
        }
    }
}
