/*
 * Builds a custom Android action bar from an inflated layout with left, middle and right regions,
 * a title, a subtitle and a shadow view, then installs it into a platform ActionBar through
 * Attach. Button lists are held in fields and mirrored into the left or right layout by the list
 * setters, which clear and re-add every view on each assignment; insert, prepend, append and
 * remove all end by reassigning the list to those setters. Text and tint colours are cached and
 * pushed to existing buttons when set, and to each button added through LeftButton, RightButton or
 * the insert methods. The shadow colour drives both the shadow view's colour and the ActionBar
 * elevation, and is reapplied in Attach because elevation needs an attached ActionBar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Util;
using Android.Content;
using Consortium.Client.Core;
using static Android.Renderscripts.ScriptGroup;
using static Android.Transitions.Transition;

namespace Consortium.Client.Droid
{
    public class ConsortiumActionBar
    {
        /// <summary>
        /// Root of the inflated layout; every region, text view and the shadow view is looked up
        /// from it, and BackgroundColor paints it.
        /// </summary>
        View m_bar;
        Color m_background;
        Color m_textColor;
        Color m_tintColor;
        /// <summary>
        /// Null means no buttons; the insert and remove methods mutate this same list instance and
        /// then reassign it to rebuild the layout.
        /// </summary>
        List<BarButton> m_leftButtons;
        List<BarButton> m_rightButtons;
        Color m_navigationBarShadowColor;

        public ActionBar ActionBar { get; private set; }

        public ViewGroup LeftLayout { get; private set; }

        public ViewGroup MiddleLayout { get; private set; }

        public ViewGroup RightLayout { get; private set; }
      
        public string Title 
        {
            get => TitleText.Text;
            set => TitleText.Text = value;
        }

        public TextView TitleText { get; private set; }

        /// <summary>
        /// Returns empty text when the layout has no subtitle view, and assignments are ignored in
        /// that case; an empty value sets the view to Gone so it takes no space.
        /// </summary>
        public string SubTitle
        {
            get
            {
                if (SubTitleText == null)
                    return string.Empty;
                return SubTitleText.Text;
            }
            set
            {
                if (SubTitleText != null) {
                    SubTitleText.Text = value;
                    SubTitleText.Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
                }
            }
        }

        public TextView SubTitleText { get; private set; }

        public Color BackgroundColor 
        {
            get => m_background;
            set 
            {
                m_background = value;
                m_bar.SetBackgroundColor(m_background);
            }
        }

        /// <summary>
        /// Write-only: resolves a colour resource id through the app's resources, so read
        /// BackgroundColor to get the result.
        /// </summary>
        public int BackgroundColorId
        {
            set 
            {
                m_background = ConsortiumApp.Instance.Resources.GetColor(value);
                m_bar.SetBackgroundColor(m_background);
            }
        }

        public View NavigationBarShadow { get; private set; }

        public Color NavigationBarShadowColor
        {
            get => m_navigationBarShadowColor;
            set
            {
                m_navigationBarShadowColor = value;
                UpdateNavigationBarShadowColor();
            }
        }

        /// <summary>
        /// Transparent counts as unset and is replaced with white, so setting Color.Transparent
        /// makes the getter return White.
        /// </summary>
        public Color TextColor 
        { 
            get => m_textColor;
            set 
            { 
                m_textColor = value;
                if (m_textColor == Color.Transparent)
                    m_textColor = Color.White;

                TitleText.SetTextColor(m_textColor);
                SubTitleText.SetTextColor(m_textColor);

                if (LeftButtons != null)
                {
                    foreach (BarButton button in LeftButtons)
                        button.SetTextColour(m_textColor);
                }

                if (RightButtons != null)
                {
                    foreach (BarButton button in RightButtons)
                        button.SetTextColour(m_textColor);
                }
            }
        }

        /// <summary>
        /// Same transparent-to-white rule as TextColor; the tint goes to both each button's image
        /// and its background resource.
        /// </summary>
        public Color TintColor 
        { 
            get => m_tintColor;
            set
            {
                m_tintColor = value;
                if (m_tintColor == Color.Transparent)
                    m_tintColor = Color.White;

                if (LeftButtons != null)
                {
                    foreach (BarButton button in LeftButtons)
                    {
                        button.SetImageTint(m_tintColor);
                        button.SetBackgroundResourceTint(m_tintColor);
                    }
                }

                if (RightButtons != null)
                {
                    foreach (BarButton button in RightButtons)
                    {
                        button.SetImageTint(m_tintColor);
                        button.SetBackgroundResourceTint(m_tintColor);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the whole left list with a new one-item list, or clears it when given null;
        /// colours are applied only to the new button.
        /// </summary>
        public virtual BarButton LeftButton
        {
            get	
            {   
                if (m_leftButtons != null && m_leftButtons.Count > 0) 
                    return m_leftButtons[0];
                else
                    return null;
            }
            set 	
            {   
                List<BarButton> buttons = null;
                if (value != null) 
                {
                    buttons = new List<BarButton>();
                    buttons.Add(value);
                }

                // If LeftLayout is missing the setter drops the assignment, so the getter can
                // still return the previous first button.
                LeftButtons = buttons;
                if (LeftButton != null) 
                    SetTextAndTintColour(LeftButton);
            }
        }

        /// <summary>
        /// The assignment is kept only when LeftLayout exists; then every view is removed and the
        /// buttons are re-added in list order.
        /// </summary>
        public List<BarButton> LeftButtons
        {
            get	
            {   
                return m_leftButtons;
            }
            set 
            {            
                if (LeftLayout != null)
                {
                    m_leftButtons = value;
                    LeftLayout.RemoveAllViews();

                    if (value != null)
                    {
                        foreach (BarButton button in value)
                            LeftLayout.AddView(button, -2);
                    }
                }
            }            
        } 

        public BarButton RightButton 
        {
            get	
            {   
                if (m_rightButtons != null && m_rightButtons.Count > 0)
                    return m_rightButtons[0];
                else
                    return null;
            }
            set 	
            {   
                List<BarButton> buttons = null;
                if (value != null) 
                {
                    buttons = new List<BarButton>();
                    buttons.Add(value);
                }

                RightButtons = buttons;
                if (RightButton != null) 
                    SetTextAndTintColour(RightButton);
            }
        }

        public List<BarButton> RightButtons
        {
            get	
            {   
                return m_rightButtons;
            }
            set 
            {            
                if (RightLayout != null)
                {
                    m_rightButtons = value;
                    RightLayout.RemoveAllViews();

                    if (value != null)
                    {
                        foreach (BarButton button in value)
                            RightLayout.AddView(button);
                    }
                }
            }            
        }

        public ConsortiumActionBar(LayoutInflater inflator) 
            : this(inflator, string.Empty, string.Empty)
        {}

        public ConsortiumActionBar(LayoutInflater inflator, string title)
            : this(inflator, title, string.Empty)
        { }

        /// <summary>
        /// Inflates with no parent; the black background default is stored but not painted onto the
        /// view until BackgroundColor or BackgroundColorId is set.
        /// </summary>
        public ConsortiumActionBar(LayoutInflater inflator, string title, string subtitle)
        {
            m_bar = inflator.Inflate(Resource.Layout.consortium_actionbar, null);
            m_background = Color.Black;
            m_tintColor = Color.White;
            m_textColor = Color.White;
        
            LeftLayout = m_bar.FindViewById<ViewGroup>(Resource.Id.bar_left);
            MiddleLayout = m_bar.FindViewById<ViewGroup>(Resource.Id.bar_middle);
            RightLayout = m_bar.FindViewById<ViewGroup>(Resource.Id.bar_right);

            TitleText = m_bar.FindViewById<TextView>(Resource.Id.bar_title);
            SubTitleText = m_bar.FindViewById<TextView>(Resource.Id.bar_subtitle);

            NavigationBarShadow = m_bar.FindViewById<View>(Resource.Id.bar_shadow);

            // Must follow the lookups, because Title writes straight through TitleText.
            Title = title;
            SubTitle = subtitle;
        }

        /// <summary>
        /// Null is ignored; with an existing list the index goes to List.Insert, which throws
        /// outside 0..Count, while a null list gets a new one-item list and the index is not used.
        /// Example: [A, B] with index 1 and C gives [A, C, B], and the layout is rebuilt in that
        /// order.
        /// </summary>
        public void InsertRightBarButton(int index, BarButton b)
        {
            if (b == null)
                return;

            SetTextAndTintColour(b);

            if (m_rightButtons != null)
                m_rightButtons.Insert(index, b);
            else
                m_rightButtons = new List<BarButton> { b };

            // The field has already been changed by Insert, so it changes even if RightLayout is
            // missing; the reassignment only refreshes the views.
            RightButtons = m_rightButtons;
        }

        public void InsertLeftBarButton(int index, BarButton b)
        {
            if (b == null)
                return;

            SetTextAndTintColour(b);

            if (m_leftButtons != null)
                m_leftButtons.Insert(index, b);
            else
                m_leftButtons = new List<BarButton> { b };

            LeftButtons = m_leftButtons;
        }

        public void PrependRightBarButton(BarButton b)
        {
            InsertRightBarButton(0, b);
        }

        public void PrependLeftBarButton(BarButton b)
        {
            InsertLeftBarButton(0, b);
        }

        /// <summary>
        /// Using Count as the index places the button last; a null list falls back to index 0,
        /// which starts a new list.
        /// </summary>
        public void AppendRightBarButton(BarButton b)
        {
            if (m_rightButtons != null)
                InsertRightBarButton(m_rightButtons.Count, b);
            else
                InsertRightBarButton(0, b);
        }

        public void AppendLeftBarButton(BarButton b)
        {
            if (m_leftButtons != null)
                InsertLeftBarButton(m_leftButtons.Count, b);
            else
                InsertLeftBarButton(0, b);
        }

        /// <summary>
        /// The left list is checked first, so a button present in both lists is removed only from
        /// the left; only its first occurrence is removed, and an unknown button changes nothing.
        /// </summary>
        public void RemoveBarButton(BarButton b)
        {
            if (b == null)
                return;

            if (m_leftButtons != null && m_leftButtons.Contains(b))
            {
                m_leftButtons.Remove(b);
                LeftButtons = m_leftButtons;
            }
            else if (m_rightButtons != null && m_rightButtons.Contains(b))
            {
                m_rightButtons.Remove(b);
                RightButtons = m_rightButtons;
            }
        }

        /// <summary>
        /// A null ActionBar is ignored. Turning off the built-in title, home and up elements and
        /// enabling the custom view leaves only the inflated bar showing.
        /// </summary>
        public void Attach(ActionBar actionBar)
        {
            if (actionBar != null)
            {
                m_bar.RequestLayout();
                m_bar.Invalidate();

                ActionBar = actionBar;
                ActionBar.CustomView = m_bar;
                ActionBar.SetDisplayShowTitleEnabled(false);
                ActionBar.SetDisplayHomeAsUpEnabled(false);
                ActionBar.SetDisplayShowHomeEnabled(false);
                ActionBar.SetDisplayShowCustomEnabled(true);

                // The shadow is refreshed here because any earlier elevation change was skipped
                // while ActionBar was still null.
                UpdateNavigationBarShadowColor();

                // After CustomView is set, the bar's parent can be a Toolbar; zeroing its content
                // insets removes the side padding so the bar spans the full width.
                var toolbar = m_bar.Parent as Android.Widget.Toolbar;
                toolbar?.SetContentInsetsAbsolute(0, 0);
            }
        }

        /// <summary>
        /// Reads the cached TintColor and TextColor, so a new button matches the colours already in
        /// use.
        /// </summary>
        private void SetTextAndTintColour(BarButton button)
        {
            button.SetImageTint(TintColor);
            button.SetBackgroundResourceTint(TintColor);
            button.SetTextColour(TextColor);
        }

        /// <summary>
        /// Does nothing below API 21, leaving both elevation and the shadow view unchanged.
        /// </summary>
        private void UpdateNavigationBarShadowColor() 
        {
            //  Elevation was introduced to ActionBar in API level 21.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;
            
            float brightness = m_navigationBarShadowColor.GetBrightness();
            // float.Epsilon is the smallest positive float, so any colour with non-zero brightness
            // takes the coloured-shadow path and only zero-brightness colours such as black do
            // not.
            bool clear = brightness > float.Epsilon;

            // A coloured shadow turns the platform elevation off (0); a zero-brightness colour
            // uses elevation 12 instead.
            if (ActionBar != null)
                ActionBar.Elevation = clear ? 0 : 12;

            // Overwrites the stored alpha, so the getter returns it: gray becomes fully opaque
            // (255) and black fully transparent (0), hiding the shadow view while elevation draws
            // the shadow.
            m_navigationBarShadowColor.A = (byte)(clear ? 255 : 0);

            if (NavigationBarShadow != null)
                NavigationBarShadow.SetBackgroundColor(NavigationBarShadowColor);
        }
    }
}
