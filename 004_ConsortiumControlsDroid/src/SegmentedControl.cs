/*
 * Draws a horizontal strip of radio-button segments from a list of titles and tracks which one is
 * selected. Assigning Segments removes the old buttons, builds one button per title using the
 * padding and width limits read from layout attributes, and then selects the first. A tap finds
 * the tapped button's child index and goes through the same SelectedIndex setter, which repaints
 * every segment and raises OnSelectionChanged only when the index really changes. Detaching from
 * the window removes and disposes the buttons, so the strip stays empty until Segments is assigned
 * again.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Widget;
using Java.Lang;
using Exception = System.Exception;
using Android.Views;
using Android.Runtime;
using System;
using Consortium.Client.Core;
using Consortium.Client.Core.Utility;

namespace Consortium.Controls.Droid
{
	public class SegmentedControl : RadioGroup
	{
        /// <summary>
        /// Holds the list last assigned; detaching from the window clears the buttons but not this
        /// list.
        /// </summary>
        private System.Collections.Generic.List<string> m_segments;
        /// <summary>
        /// Starts at 0 even before any segments exist, so the first SelectedIndex = 0 after
        /// building paints the segments but raises no event.
        /// </summary>
        private int m_seletedIndex = 0;
        private int m_horizontalPadding = 5;
        private int m_verticalPadding = 5;
        public System.Collections.Generic.List<string> Segments
        {
            get { return m_segments; }
            set
            {
                // A null or empty list is ignored and the existing segments stay in place.
                if (value != null && value.Count > 0)
                {
                    this.RemoveAllSegments();
                    m_segments = value;
                    
                    var segs = m_segments.ToArray();
                    
                    for (int i = 0; i < segs.Length; i++)
                    {
                        var view = this.CreateSegment(segs[i]);
                        view.Click += OnSegmentClick;
                        var layParams = new RadioGroup.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
                        // Every segment gets 1 pixel of margin above, below and on the right, and
                        // only the first also gets it on the left. Neighbours therefore sit 1
                        // pixel apart, and the group background, set to SelectedColor, shows
                        // through as separators.
                        if (i == 0)
                        {
                            layParams.SetMargins(1, 1, 1, 1);
                        }
                        else if (i == segs.Length - 1)
                        {
                            layParams.SetMargins(0, 1, 1, 1);
                        }
                        else
                        {
                            layParams.SetMargins(0, 1, 1, 1);
                        }

                        this.AddView(view, layParams);
                    }
                    
                    // Paints the new buttons but raises OnSelectionChanged only if the previous
                    // index was not 0. For example, replacing the segments while index 2 was
                    // selected reports 0, and replacing them at index 0 reports nothing.
                    SelectedIndex = 0;
                }
            }
        }
        
        public int SelectedIndex
        {
            get { return m_seletedIndex; }
            set
            {
                // Out-of-range values are ignored without repainting, and so is any value while
                // there are no segments.
                if (value >= 0 && value < ChildCount)
                {
                    for (int i = 0; i < ChildCount; i++)
                    {
                        var child = (RadioButton)GetChildAt(i);
                        child.Checked = i == value;
                        child.SetBackgroundColor(child.Checked ? SelectedColor : UnSelectedColor);
                        child.SetTextColor(child.Checked ? SelectedTextColor : UnSelectedTextColor);
                    }

                    // Setting the index already held only repaints. The event fires only when the
                    // stored index changes, so after DeselectSegments (index -1), selecting any
                    // segment reports it.
                    if (m_seletedIndex != value)
                    {
                        m_seletedIndex = value;
                        
                        Logger.Info("Section changed to {0}", m_seletedIndex);
                        
                        if (OnSelectionChanged != null)
                        {
                            OnSelectionChanged(m_seletedIndex);
                        }
                    }
                }
            }
        }

        public Color SelectedColor { get; set; }

        public Color UnSelectedColor { get; set; }

        public Color SelectedTextColor { get; set; }

        public Color UnSelectedTextColor { get; set; }

        /// <summary>
        /// Read when each segment is built, and 0 or less means no limit. Changing it later only
        /// affects segments built by the next Segments assignment.
        /// </summary>
        public int MinWidth { get; set; }

        public int MaxWidth { get; set; }

        public int HorizontalPadding
        {
            get { return m_horizontalPadding; }
            set { m_horizontalPadding = value; }
        }

        public int VerticalPadding
        {
            get { return m_verticalPadding; }
            set { m_verticalPadding = value; }
        }

        public event Action<int> OnSelectionChanged;

        public SegmentedControl(Context context) : base(context)
		{
			Initialize(null, 0);
		}

		public SegmentedControl(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(attrs, 0);
		}

		private void Initialize(IAttributeSet attrs, int defStyle)
		{
			// Any attribute missing from the layout falls back to the defaults below: padding 5,
			// white selected, gray unselected, black text in both states and no width limits.
			var ta = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.SegmentedControl, defStyle, 0);

            m_horizontalPadding = ta.GetInt(Resource.Styleable.SegmentedControl_segmentHorizontalPadding, 5);
            m_verticalPadding = ta.GetInt(Resource.Styleable.SegmentedControl_segmentVerticalPadding, 5);
            SelectedColor = ta.GetColor(Resource.Styleable.SegmentedControl_segmentSelectedColor, Color.White);
            UnSelectedColor = ta.GetColor(Resource.Styleable.SegmentedControl_segmentUnSelectedColor, Color.Gray);
            SelectedTextColor = ta.GetColor(Resource.Styleable.SegmentedControl_segmentSelectedTextColor, Color.Black);
            UnSelectedTextColor = ta.GetColor(Resource.Styleable.SegmentedControl_segmentUnSelectedTextColor, Color.Black);
            MaxWidth = ta.GetInt(Resource.Styleable.SegmentedControl_segmentMaxWidth, 0);
            MinWidth = ta.GetInt(Resource.Styleable.SegmentedControl_segmentMinWidth, 0);
            ta.Recycle();
            
            Orientation = Orientation.Horizontal;
            SetGravity(GravityFlags.Center);
            // The group background matches the selected colour, and this is what shows in the
            // 1-pixel gaps between segments.
            SetBackgroundColor(SelectedColor);
        }

        private RadioButton CreateSegment(string title)
        {
            // Padding and text colour are fixed when the button is created; the background colour
            // is set later by SelectedIndex.
            var segment = new RadioButton(Context, null, Resource.Style.SegmentedControlButton);
            segment.Text = title;
            segment.SoundEffectsEnabled = false;
            segment.SetPadding(m_horizontalPadding, m_verticalPadding, m_horizontalPadding, m_verticalPadding);
            segment.SetTextColor(UnSelectedTextColor);
            segment.Gravity = GravityFlags.Center;
            if (MinWidth > 0)
            {
                segment.SetMinimumWidth(MinWidth);
            }

            if (MaxWidth > 0)
            {
                segment.SetMaxWidth(MaxWidth);
            }
            return segment;
        }

        private void OnSegmentClick(object o, EventArgs args)
        {
            // The sender's position among the children is its segment index.
            SelectedIndex = IndexOfChild((View)o);
        }

        public void ResetSelectionEvents()
        {
            OnSelectionChanged = null;
        }

        /// <summary>
        /// Clears every segment without raising OnSelectionChanged and stores -1, so the next
        /// selection of any segment counts as a change.
        /// </summary>
        public void DeselectSegments()
        {
            m_seletedIndex = -1;
            for (int i = 0; i < ChildCount; i++)
            {
                var child = (RadioButton)GetChildAt(i);
                child.Checked = false;
                child.SetBackgroundColor(UnSelectedColor);
                child.SetTextColor(UnSelectedTextColor);
            }
            
            Logger.Debug("Segments deselected");
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            this.RemoveAllSegments();
        }

        /// <summary>
        /// Unhooks the click handler and disposes each button before removing them all, so old
        /// buttons no longer drive SelectedIndex.
        /// </summary>
        private void RemoveAllSegments()
        {
            for (int i = 0; i < ChildCount; i++)
            {
                var child = (RadioButton)GetChildAt(i);
                child.Click -= OnSegmentClick;
                child.Dispose();
                child = null;
            }
            RemoveAllViews();
        }

        #region Logging

        private ILogger m_logger;

        /// <summary>
        /// Resolved from the TinyIoC container on first use and then cached.
        /// </summary>
        protected ILogger Logger
        {
            get
            {
                if (m_logger == null)
                {
                    m_logger = TinyIoC.TinyIoCContainer.Current.Resolve<ILogger>();
                }

                return m_logger;
            }
        }
        #endregion
    }
}
