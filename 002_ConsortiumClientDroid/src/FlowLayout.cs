/*
 * Lays children out left to right and wraps to a new row when the next child would pass the
 * available width. OnMeasure measures every visible child, computes the overall size, stores one
 * row height and records the unused horizontal space of each row. OnLayout then walks the children
 * with the same wrap test and places them, shifting each row by all of its recorded space for
 * Right or half of it for Center. The two passes share state through m_lineHeight and
 * m_rowOffsets, so OnLayout depends on OnMeasure having run for the current children.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Util;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Consortium.Client.Droid
{
    /// <summary>
    /// A layout that aligns a set of children in a grid that as it fills in the width then drops to a new line to continue.
    /// </summary>
    public class FlowLayout : ViewGroup
    {
        /// <summary>
        /// Height of every row: the tallest visible child's height plus its vertical spacing, taken
        /// across all rows, so all rows are the same height.
        /// </summary>
        private int m_lineHeight;
        /// <summary>
        /// Leftover width of each row in row order; rebuilt on every measure pass and indexed by
        /// row in OnLayout.
        /// </summary>
        private List<int> m_rowOffsets = new List<int>();
        private LayoutParams m_defaultParams;
        private GravityFlags m_gravity;

        public class LayoutParams : ViewGroup.LayoutParams
        {
            /// <summary>
            /// Gets and sets the horizontal spacing
            /// </summary>
            public int HorizontalSpacing
            {
                get;
                set;
            }

            /// <summary>
            /// Gets and sets the vertical spacing
            /// </summary>
            public int VerticalSpacing
            {
                get;
                set;
            }

            /// <summary>
            /// The base receives width and height 0; the layout ignores them and measures children
            /// against the row width.
            /// </summary>
            public LayoutParams(int horizontalSpacing, int veticalSpacing)
                : base(0, 0)
            {
                this.HorizontalSpacing = horizontalSpacing;
                this.VerticalSpacing = veticalSpacing;
            }
        }

        public FlowLayout(Context context) : 
            base(context)
        {
            Initialize(null, 0);
        }

        public FlowLayout(Context context, IAttributeSet attrs) : 
            base(context, attrs)
        {
            Initialize(attrs, 0);
        }

        private void Initialize(IAttributeSet attrs, int defStyle)
        {
            // Spacing attributes are read with GetInt, so they are plain integers with no
            // dimension conversion, and each defaults to 5.
            var array = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.FlowLayout, defStyle, 0);
            var horizontalSpacing = array.GetInt(Resource.Styleable.FlowLayout_flowHorizontalSpacing, 5);
            var verticalSpacing = array.GetInt(Resource.Styleable.FlowLayout_flowVerticalSpacing, 5);
            m_defaultParams = new LayoutParams(horizontalSpacing, verticalSpacing);
            string gravity = array.GetString(Resource.Styleable.FlowLayout_flowGravity);
            array.Recycle();
            // Parsing ignores case. A missing or unparsable value, or any result other than Left,
            // Center or Right, falls back to Left.
            Enum.TryParse<GravityFlags>(gravity, true, out m_gravity);
            if (m_gravity != GravityFlags.Left && m_gravity != GravityFlags.Center && m_gravity != GravityFlags.Right)
            {
                m_gravity = GravityFlags.Left;
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int width = MeasureSpec.GetSize(widthMeasureSpec) - PaddingLeft - PaddingRight;
            int height = MeasureSpec.GetSize(heightMeasureSpec) - PaddingTop - PaddingBottom;

            int count = ChildCount;
            int lineHeight = 0;

            m_rowOffsets.Clear();

            int xpos = PaddingLeft;
            int ypos = PaddingTop;

            int childHeightMeasureSpec;
            // Children get a height limit only when this view itself is measured AtMost; under
            // Exactly or Unspecified they are measured with unbounded height.
            if (MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.AtMost)
            {
                childHeightMeasureSpec = MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.AtMost);
            }
            else
            {
                childHeightMeasureSpec = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            }

            int defaultHSpacing = 0;
            for (int i = 0; i < count; i++)
            {
                var child = GetChildAt(i);
                if (child.Visibility != ViewStates.Gone)
                {
                    var layoutParams = (LayoutParams)child.LayoutParameters;

                    // Keeps the spacing of the last visible child for the final row's entry below.
                    defaultHSpacing = layoutParams.HorizontalSpacing;

                    child.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.AtMost), childHeightMeasureSpec);

                    int childWidth = child.MeasuredWidth;
                    lineHeight = Math.Max(lineHeight, child.MeasuredHeight + layoutParams.VerticalSpacing);

                    // Example: width 300, spacing 5, three children 100 wide, starting at x 0. The
                    // first two leave x at 205, and the third would reach 305, so it wraps. The
                    // row records 300 - 205 + 5 = 100 of free space, giving back the trailing
                    // spacing.
                    if (xpos + childWidth > width)
                    {
                        m_rowOffsets.Add(width - xpos + layoutParams.HorizontalSpacing);
                        xpos = PaddingLeft;
                        ypos += lineHeight;
                    }

                    xpos += childWidth + layoutParams.HorizontalSpacing;
                }
            }
            // The last row is recorded after the loop. In the example the third child leaves x at
            // 105, giving 300 - 105 + 5 = 200. With no visible children, the single entry is the
            // width minus the left padding.
            m_rowOffsets.Add(width - xpos + defaultHSpacing);

            this.m_lineHeight = lineHeight;

            // Unspecified takes the content height, AtMost takes the smaller of content and
            // available height, and Exactly keeps the given size minus padding.
            if (MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Unspecified)
            {
                height = ypos + lineHeight;
            }
            else if (MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.AtMost)
            {
                if (ypos + lineHeight < height)
                {
                    height = ypos + lineHeight;
                }
            }
            
            SetMeasuredDimension(width, height);
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(m_defaultParams.HorizontalSpacing, m_defaultParams.VerticalSpacing);
        }

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p)
        {
            // The incoming params are ignored, so a child added with params of another type ends
            // up with the default spacing.
            return new LayoutParams(m_defaultParams.HorizontalSpacing, m_defaultParams.VerticalSpacing);
        }

        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p)
        {
            // Only this class's LayoutParams pass the check, which keeps the casts in OnMeasure
            // and OnLayout valid.
            return p is LayoutParams;
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            int count = ChildCount;
            int width = r - l;

            int xpos = PaddingLeft;
            int ypos = PaddingTop;

            int rowIndex = 0;
            for (int i = 0; i < count; i++)
            {
                var child = GetChildAt(i);
                if (child.Visibility != ViewStates.Gone)
                {
                    int childWidth = child.MeasuredWidth;
                    int childHeight = child.MeasuredHeight;

                    var lp = (LayoutParams)child.LayoutParameters;

                    // Repeats the measure pass's wrap test so rowIndex points at the matching
                    // entry in m_rowOffsets.
                    if (xpos + childWidth > width)
                    {
                        xpos = PaddingLeft;
                        ypos += m_lineHeight;
                        ++rowIndex;
                    }

                    int rowOffset = 0;
                    if (m_gravity == GravityFlags.Center)
                    {
                        // In the measuring example, Center turns the first row's 100 into a shift
                        // of 50 and the second row's 200 into a shift of 100.
                        rowOffset = m_rowOffsets[rowIndex] / 2;
                    }
                    else if (m_gravity == GravityFlags.Right)
                    {
                        rowOffset = m_rowOffsets[rowIndex];
                    }
                    child.Layout(xpos + rowOffset, ypos, xpos + childWidth + rowOffset, ypos + childHeight);
                    xpos += childWidth + lp.HorizontalSpacing;
                }
            }
        }
    }
}
