// Stand-in for Android.Widget of Mono.Android: widgets keep text, images, checked state, progress and adapters; layouts arrange their children in a plain box model; events fire when the launcher delivers them (PerformClick, SetText ...).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }
	public enum ToastLength { Short = 0, Long = 1 }
	public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }
	public enum LayoutRules { LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8, AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13, CenterHorizontal = 14, CenterVertical = 15, AlignParentStart = 20, AlignParentEnd = 21 }

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		/// <summary>
		/// The defStyleRes argument is dropped here, whereas Android also applies the style
		/// resource it names.
		/// </summary>
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr) { }
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent); }
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new LayoutParams(Context, attrs); }
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) { return p is MarginLayoutParams m ? new LayoutParams(m) : new LayoutParams(p); }
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) { return p is LayoutParams; }

		public new class LayoutParams : MarginLayoutParams
		{
			public GravityFlags Gravity = GravityFlags.NoGravity;
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { if (source is LayoutParams f) Gravity = f.Gravity; }
			public LayoutParams(MarginLayoutParams source) : base(source) { if (source is LayoutParams f) Gravity = f.Gravity; }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { Gravity = Widgets.Gravity(attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, "layout_gravity")); }
		}
	}

	static class Widgets
	{
		/// <summary>An android:inputType value ("text|textCapWords", "numberDecimal" ...) as flags.</summary>
		public static InputTypes InputType(string v)
		{
			var t = InputTypes.Null;
			foreach (var part in v.Split('|').Select(p => p.Trim()))
			{
				foreach (var cls in new[] { "text", "number", "phone", "datetime" })
				{
					if (!part.StartsWith(cls))
					{
						continue;
					}
					t |= (InputTypes)Enum.Parse(typeof(InputTypes), "Class" + char.ToUpperInvariant(cls[0]) + cls.Substring(1));
					var rest = part.Substring(cls.Length);
					if (rest.Length > 0 && (Enum.TryParse<InputTypes>(char.ToUpperInvariant(cls[0]) + cls.Substring(1) + "Flag" + rest, out var f) || Enum.TryParse(char.ToUpperInvariant(cls[0]) + cls.Substring(1) + "Variation" + rest, out f)))
					{
						t |= f;
					}
					break;
				}
			}
			return t;
		}

		public static GravityFlags Gravity(string v)
		{
			var g = GravityFlags.NoGravity;
			foreach (var part in (v ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var name = string.Concat(part.Trim().Split('_').Select(w => char.ToUpperInvariant(w[0]) + w.Substring(1)));
				if (Enum.TryParse<GravityFlags>(name, out var f)) g |= f;
			}
			return g;
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { ReadAttrs(attrs); }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { ReadAttrs(attrs); }
		void ReadAttrs(IAttributeSet attrs) { Orientation = attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal; SetGravity(Widgets.Gravity(attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, "gravity"))); }
		public Orientation Orientation { get; set; }
		public GravityFlags Gravity { get; private set; }
		public void SetGravity(GravityFlags gravity) { Gravity = gravity; }
		/// <summary>
		/// Children get wrap-content in both directions whatever the orientation, whereas Android's
		/// LinearLayout gives a vertical layout match-parent width by default.
		/// </summary>
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); }
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new LayoutParams(Context, attrs); }
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) { return p is MarginLayoutParams m ? new LayoutParams(m) : new LayoutParams(p); }
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) { return p is LayoutParams; }

		/// <summary>Children stacked along the orientation, each at its measured size, the weighted ones sharing what an exact size leaves.</summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int along = 0, across = 0;
			var vertical = Orientation == Orientation.Vertical;
			foreach (var c in Enumerable.Range(0, ChildCount).Select(GetChildAt).Where(c => c.Visibility != ViewStates.Gone))
			{
				MeasureChildWithMargins(c, widthMeasureSpec, vertical ? 0 : along, heightMeasureSpec, vertical ? along : 0);
				var m = c.LayoutParameters as MarginLayoutParams;
				along += vertical ? c.MeasuredHeight + (m?.TopMargin ?? 0) + (m?.BottomMargin ?? 0) : c.MeasuredWidth + (m?.LeftMargin ?? 0) + (m?.RightMargin ?? 0);
				across = Math.Max(across, vertical ? c.MeasuredWidth + (m?.LeftMargin ?? 0) + (m?.RightMargin ?? 0) : c.MeasuredHeight + (m?.TopMargin ?? 0) + (m?.BottomMargin ?? 0));
			}
			// in an exact size, the space left over goes to the weighted children in proportion to their weights
			var spec = vertical ? heightMeasureSpec : widthMeasureSpec;
			var weighted = Enumerable.Range(0, ChildCount).Select(GetChildAt).Where(c => c.Visibility != ViewStates.Gone && (c.LayoutParameters as LayoutParams)?.Weight > 0).ToList();
			int free = MeasureSpec.GetSize(spec) - along - (vertical ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight);
			if (weighted.Count > 0 && free > 0 && MeasureSpec.GetMode(spec) == MeasureSpecMode.Exactly)
			{
				var total = weighted.Sum(c => ((LayoutParams)c.LayoutParameters).Weight);
				foreach (var c in weighted)
				{
					var share = (int)(free * ((LayoutParams)c.LayoutParameters).Weight / total);
					c.Measure(MeasureSpec.MakeMeasureSpec(c.MeasuredWidth + (vertical ? 0 : share), MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(c.MeasuredHeight + (vertical ? share : 0), MeasureSpecMode.Exactly));
					along += share;
				}
			}
			int w = (vertical ? across : along) + PaddingLeft + PaddingRight, h = (vertical ? along : across) + PaddingTop + PaddingBottom;
			SetMeasuredDimension(ResolveSize(Math.Max(w, SuggestedMinimumWidth), widthMeasureSpec), ResolveSize(Math.Max(h, SuggestedMinimumHeight), heightMeasureSpec));
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			// Children are stacked from the padding edge with only their margins; the layout's
			// gravity and each child's layout_gravity are ignored, unlike Android, which honours
			// both.
			int pos = Orientation == Orientation.Vertical ? PaddingTop : PaddingLeft;
			foreach (var c in Enumerable.Range(0, ChildCount).Select(GetChildAt).Where(c => c.Visibility != ViewStates.Gone))
			{
				var m = c.LayoutParameters as MarginLayoutParams;
				if (Orientation == Orientation.Vertical)
				{
					pos += m?.TopMargin ?? 0;
					var x = PaddingLeft + (m?.LeftMargin ?? 0);
					c.Layout(x, pos, x + c.MeasuredWidth, pos + c.MeasuredHeight);
					pos += c.MeasuredHeight + (m?.BottomMargin ?? 0);
				}
				else
				{
					pos += m?.LeftMargin ?? 0;
					var y = PaddingTop + (m?.TopMargin ?? 0);
					c.Layout(pos, y, pos + c.MeasuredWidth, y + c.MeasuredHeight);
					pos += c.MeasuredWidth + (m?.RightMargin ?? 0);
				}
			}
		}

		public new class LayoutParams : MarginLayoutParams
		{
			public float Weight;
			public GravityFlags Gravity = GravityFlags.NoGravity;
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public LayoutParams(MarginLayoutParams source) : base(source) { if (source is LayoutParams l) { Weight = l.Weight; Gravity = l.Gravity; } }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				Weight = attrs?.GetAttributeFloatValue(XmlAttributeSet.AndroidNs, "layout_weight", 0) ?? 0;
				Gravity = Widgets.Gravity(attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, "layout_gravity"));
			}
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); }
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) { return new LayoutParams(Context, attrs); }
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) { return p is MarginLayoutParams m ? new LayoutParams(m) : new LayoutParams(p); }
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) { return p is LayoutParams; }

		/// <summary>Children at the top left, or at the parent edge or centre their rules name.</summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			// Only parent-edge and centre rules move a child here; sibling rules such as Below or
			// LeftOf are stored but never used, whereas Android places a child relative to the
			// sibling it names. AlignParentEnd is taken as the right edge whatever the layout
			// direction.
			for (var i = 0; i < ChildCount; i++)
			{
				var c = GetChildAt(i);
				if (c.Visibility == ViewStates.Gone)
				{
					continue;
				}
				var p = c.LayoutParameters as LayoutParams;
				int w = r - l, h = b - t;
				int x = PaddingLeft + (p?.LeftMargin ?? 0), y = PaddingTop + (p?.TopMargin ?? 0);
				if (p != null)
				{
					if (p.Has(LayoutRules.AlignParentRight) || p.Has(LayoutRules.AlignParentEnd)) x = w - PaddingRight - p.RightMargin - c.MeasuredWidth;
					if (p.Has(LayoutRules.AlignParentBottom)) y = h - PaddingBottom - p.BottomMargin - c.MeasuredHeight;
					if (p.Has(LayoutRules.CenterInParent) || p.Has(LayoutRules.CenterHorizontal)) x = (w - c.MeasuredWidth) / 2;
					if (p.Has(LayoutRules.CenterInParent) || p.Has(LayoutRules.CenterVertical)) y = (h - c.MeasuredHeight) / 2;
				}
				c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
			}
		}

		public new class LayoutParams : MarginLayoutParams
		{
			readonly Dictionary<LayoutRules, int> m_rules = new Dictionary<LayoutRules, int>();
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public LayoutParams(MarginLayoutParams source) : base(source) { if (source is LayoutParams r) foreach (var kv in r.m_rules) m_rules[kv.Key] = kv.Value; }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				foreach (LayoutRules rule in Enum.GetValues(typeof(LayoutRules)))
				{
					var name = "layout_" + char.ToLowerInvariant(rule.ToString()[0]) + rule.ToString().Substring(1);
					var v = attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, name);
					if (v == "true") m_rules[rule] = -1;
					else if (v != null && attrs is XmlAttributeSet x) m_rules[rule] = x.ResolveId(v);
				}
			}
			public bool Has(LayoutRules rule) { return m_rules.ContainsKey(rule); }
			public void AddRule(LayoutRules verb) { m_rules[verb] = -1; }
		}
	}

	/// <summary>
	/// No scroll offset is kept and nothing scrolls: the view lays out as a plain FrameLayout,
	/// whereas Android's ScrollView scrolls its child.
	/// </summary>
	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class TextView : View
	{
		string m_text = string.Empty;
		IInputFilter[] m_filters = new IInputFilter[0];
		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { ReadAttrs(attrs); }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs, defStyleAttr) { }

		void ReadAttrs(IAttributeSet attrs)
		{
			if (attrs == null)
			{
				return;
			}
			string v;
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "text")) != null) m_text = XmlAttributeSet.Text(v);
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "hint")) != null) Hint = XmlAttributeSet.Text(v);
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "textColor")) != null && !v.StartsWith("@drawable")) { try { CurrentTextColor = Color.Parse(ResourceTable.Resolve(v)).ToArgb(); } catch (FormatException) { } }
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "textSize")) != null) TextSize = ResourceTable.ParseDimension(ResourceTable.Resolve(v), Resources.DisplayMetrics);
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "gravity")) != null) Gravity = Widgets.Gravity(v);
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "inputType")) != null) InputType = Widgets.InputType(v);
			if ((v = attrs.GetAttributeValue(XmlAttributeSet.AndroidNs, "maxLines")) != null) MaxLines = int.Parse(v);
		}

		public virtual string Text { get { return m_text; } set { SetText(value); } }
		public int Length() { return m_text.Length; }

		/// <summary>Sets the text: input filters first, then before-, on- and after-change listeners as Android calls them.</summary>
		public void SetText(string text)
		{
			text = text ?? string.Empty;
			foreach (var f in m_filters)
			{
				var r = f.FilterFormatted(new Java.Lang.String(text), 0, text.Length, new SpannedString(string.Empty), 0, 0);
				if (r != null)
				{
					text = r.ToString();
				}
			}
			var old = m_text;
			// Setting the same text a second time returns without calling any listener, whereas
			// Android calls the text watchers on every SetText, even when the text is unchanged.
			if (old == text && m_set)
			{
				return;
			}
			m_set = true;
			BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(old), 0, old.Length, text.Length));
			foreach (var w in m_watchers.ToList()) w.BeforeTextChanged(new Java.Lang.String(old), 0, old.Length, text.Length);
			m_text = text;
			TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(text), 0, old.Length, text.Length));
			foreach (var w in m_watchers.ToList()) w.OnTextChanged(new Java.Lang.String(text), 0, old.Length, text.Length);
			var editable = new SpannableStringBuilder(text);
			AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
			foreach (var w in m_watchers.ToList()) w.AfterTextChanged(editable);
			RequestLayout();
		}
		bool m_set;
		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
		readonly List<ITextWatcher> m_watchers = new List<ITextWatcher>();

		public string Hint { get; set; }
		public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();
		public void SetTextColor(Color color) { CurrentTextColor = color.ToArgb(); }
		public float TextSize { get; set; } = 14f * DisplayMetrics.DefaultDensity;
		public void SetTextSize(ComplexUnitType unit, float size) { TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics); RequestLayout(); }
		public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Left;
		public Typeface Typeface { get; set; } = Typeface.Default;
		public void SetTypeface(Typeface tf, TypefaceStyle style) { Typeface = Typeface.Create(tf, style); }
		public int TextAppearance { get; private set; }
		/// <summary>
		/// Only the resource id is recorded; no colour, size or typeface is taken from the style,
		/// unlike Android, which applies the appearance.
		/// </summary>
		public void SetTextAppearance(Context context, int resId) { TextAppearance = resId; }
		public int MaxLines { get; set; } = int.MaxValue;
		public int MinWidth { get; private set; }
		public int MaxWidth { get; private set; } = int.MaxValue;
		public int MinHeight { get; private set; }
		public void SetMinWidth(int px) { MinWidth = px; SetMinimumWidth(px); }
		/// <summary>
		/// The maximum width is recorded but OnMeasure never reads it, whereas Android caps the
		/// measured width with it.
		/// </summary>
		public void SetMaxWidth(int px) { MaxWidth = px; }
		public void SetMinHeight(int px) { MinHeight = px; SetMinimumHeight(px); }
		public TextPaint Paint { get; } = new TextPaint();
		/// <summary>
		/// Counts the newline-separated lines of the text only, with no wrapping to the view's
		/// width, whereas Android counts the wrapped lines of its laid-out text.
		/// </summary>
		public int LineCount { get { return m_text.Split('\n').Length; } }
		/// <summary>
		/// A fixed 1.2 times the text size, not the font metrics of the paint that Android uses.
		/// </summary>
		public int LineHeight { get { return (int)Math.Ceiling(TextSize * 1.2f); } }
		public InputTypes InputType { get; set; } = InputTypes.ClassText;
		public ITransformationMethod TransformationMethod { get; set; }
		public void SetFilters(IInputFilter[] filters) { m_filters = filters ?? new IInputFilter[0]; }
		public int SelectionStart { get; protected set; }
		public int SelectionEnd { get; protected set; }

		public event EventHandler<EditorActionEventArgs> EditorAction;
		/// <summary>The IME action key on this view (the launcher's "done" after typing).</summary>
		public void OnEditorAction(ImeAction actionCode)
		{
			// Only the EditorAction event is raised, and its Handled flag is never read
			// afterwards; Android also runs the default action for the code, such as moving focus
			// on Next or closing the keyboard on Done.
			var args = new EditorActionEventArgs(false, actionCode, null);
			EditorAction?.Invoke(this, args);
		}
		public interface IOnEditorActionListener : IJavaObject { bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e); }

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			var lines = m_text.Length == 0 ? 1 : Math.Min(MaxLines, LineCount);
			// Width is estimated as the longest line's character count times 0.55 of the text
			// size, with no font measurement. For example, 10 characters at a text size of 40 give
			// 220 pixels plus padding.
			var w = (int)(m_text.Split('\n').Max(l => l.Length) * TextSize * 0.55f) + PaddingLeft + PaddingRight;
			var h = lines * LineHeight + PaddingTop + PaddingBottom;
			SetMeasuredDimension(ResolveSize(Math.Max(w, Math.Max(MinWidth, SuggestedMinimumWidth)), widthMeasureSpec), ResolveSize(Math.Max(h, Math.Max(MinHeight, SuggestedMinimumHeight)), heightMeasureSpec));
		}
		public class EditorActionEventArgs : EventArgs { public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; } public bool Handled { get; set; } public ImeAction ActionId { get; } public KeyEvent Event { get; } }
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { Focusable = true; FocusableInTouchMode = true; }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; FocusableInTouchMode = true; }
		public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Focusable = true; FocusableInTouchMode = true; }
		/// <summary>
		/// An out-of-range index is clamped to 0 through the text length, whereas Android throws
		/// IndexOutOfBoundsException.
		/// </summary>
		public void SetSelection(int index) { SelectionStart = SelectionEnd = Math.Max(0, Math.Min(index, Text.Length)); }
		public string Error { get; set; }
	}

	public class AutoCompleteTextView : EditText
	{
		public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr) { Clickable = true; }
	}

	public interface ICheckable : IJavaObject
	{
		bool Checked { get; set; }
		void Toggle();
	}

	public abstract class CompoundButton : Button, ICheckable
	{
		bool m_checked;
		protected CompoundButton(Context context) : base(context) { }
		protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { m_checked = attrs?.GetAttributeBooleanValue(XmlAttributeSet.AndroidNs, "checked", false) ?? false; }
		protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { m_checked = attrs?.GetAttributeBooleanValue(XmlAttributeSet.AndroidNs, "checked", false) ?? false; }
		public virtual bool Checked
		{
			get { return m_checked; }
			set
			{
				if (m_checked == value)
				{
					return;
				}
				m_checked = value;
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
			}
		}
		public virtual void Toggle() { Checked = !Checked; }
		public override bool PerformClick() { Toggle(); return base.PerformClick(); }
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public interface IOnCheckedChangeListener : IJavaObject { void OnCheckedChanged(CompoundButton buttonView, bool isChecked); }
		public class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; } public bool IsChecked { get; } }
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public override void Toggle() { if (!Checked) base.Toggle(); }
	}

	public class ToggleButton : CompoundButton
	{
		public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class Switch : CompoundButton
	{
		public Switch(Context context) : base(context) { }
		public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Switch(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public Drawable ThumbDrawable { get; set; }
		public Drawable TrackDrawable { get; set; }
	}

	/// <summary>Keeps one of its radio buttons checked: checking one unchecks the others.</summary>
	public class RadioGroup : LinearLayout
	{
		public RadioGroup(Context context) : base(context) { Orientation = Orientation.Vertical; }
		/// <summary>
		/// Built from XML, the orientation comes from LinearLayout and defaults to horizontal when
		/// no orientation attribute is given, whereas Android's RadioGroup defaults to vertical.
		/// </summary>
		public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public int CheckedRadioButtonId { get; private set; } = -1;
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public override void OnViewAdded(View child)
		{
			base.OnViewAdded(child);
			if (child is RadioButton rb)
			{
				rb.CheckedChange += (s, e) => { if (e.IsChecked) Check(rb.Id); };
				if (rb.Checked) Check(rb.Id);
			}
		}
		public void Check(int id)
		{
			if (CheckedRadioButtonId == id)
			{
				return;
			}
			CheckedRadioButtonId = id;
			foreach (var rb in Descendants(false).OfType<RadioButton>())
			{
				rb.Checked = rb.Id == id;
			}
			CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
		}
		public class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; } public int CheckedId { get; } }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			var src = attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, "src");
			if (src != null)
			{
				Drawable = Drawable.FromAttribute(context, src, attrs as XmlAttributeSet);
			}
			var st = attrs?.GetAttributeValue(XmlAttributeSet.AndroidNs, "scaleType");
			if (st != null)
			{
				m_scaleType = ScaleType.Parse(st);
			}
		}
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs, defStyleAttr) { }
		public Drawable Drawable { get; private set; }
		/// <summary>The resource id of the last SetImageResource (0 after another image is set).</summary>
		public int ImageResource { get; private set; }
		ScaleType m_scaleType = ScaleType.FitCenter;
		public ScaleType GetScaleType() { return m_scaleType; }
		public int MaxWidth { get; private set; } = int.MaxValue;
		public int MaxHeight { get; private set; } = int.MaxValue;
		public void SetMaxWidth(int maxWidth) { MaxWidth = maxWidth; }
		public void SetMaxHeight(int maxHeight) { MaxHeight = maxHeight; }
		public bool AdjustViewBounds { get; private set; }
		public Matrix ImageMatrix { get; set; } = new Matrix();
		public ColorFilter ColorFilter { get; private set; }
		public virtual void SetImageDrawable(Drawable drawable) { Drawable = drawable; ImageResource = 0; RequestLayout(); Invalidate(); }
		public virtual void SetImageBitmap(Bitmap bm) { SetImageDrawable(bm == null ? null : new BitmapDrawable(Resources, bm)); }
		public virtual void SetImageResource(int resId) { SetImageDrawable(resId == 0 ? null : Resources.GetDrawable(resId)); ImageResource = resId; }
		public void SetScaleType(ScaleType scaleType) { m_scaleType = scaleType; }
		public void SetAdjustViewBounds(bool adjustViewBounds) { AdjustViewBounds = adjustViewBounds; }
		public void SetColorFilter(ColorFilter cf) { ColorFilter = cf; }
		public void SetColorFilter(Color color) { ColorFilter = new PorterDuffColorFilter(color, PorterDuff.Mode.SrcAtop); }
		public void SetColorFilter(Color color, PorterDuff.Mode mode) { ColorFilter = new PorterDuffColorFilter(color, mode); }
		public void ClearColorFilter() { ColorFilter = null; }
		protected virtual bool SetFrame(int l, int t, int r, int b) { Left = l; Top = t; Right = r; Bottom = b; return true; }
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int w = Drawable?.IntrinsicWidth ?? 0, h = Drawable?.IntrinsicHeight ?? 0;
			SetMeasuredDimension(ResolveSize(Math.Max(Math.Max(w, 0) + PaddingLeft + PaddingRight, SuggestedMinimumWidth), widthMeasureSpec), ResolveSize(Math.Max(Math.Max(h, 0) + PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec));
		}
		/// <summary>
		/// Draws the drawable as it is. The scale type, image matrix, colour filter, maximum sizes
		/// and adjust-view-bounds setting are kept but never applied, whereas Android scales,
		/// bounds and tints the image with them.
		/// </summary>
		protected override void OnDraw(Canvas canvas) { Drawable?.Draw(canvas); }

		public sealed class ScaleType : Java.Lang.Object
		{
			ScaleType(string name) { Name = name; }
			public string Name { get; }
			public static readonly ScaleType Matrix = new ScaleType("matrix"), FitXy = new ScaleType("fitXY"), FitStart = new ScaleType("fitStart"), FitCenter = new ScaleType("fitCenter"), FitEnd = new ScaleType("fitEnd"), Center = new ScaleType("center"), CenterCrop = new ScaleType("centerCrop"), CenterInside = new ScaleType("centerInside");
			internal static ScaleType Parse(string name) { return new[] { Matrix, FitXy, FitStart, FitCenter, FitEnd, Center, CenterCrop, CenterInside }.FirstOrDefault(s => s.Name == name) ?? FitCenter; }
			public override string ToString() { return Name; }
		}
	}


	public class ImageButton : ImageView
	{
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
		public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
	}

	public class ProgressBar : View
	{
		int m_progress;
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			Max = attrs?.GetAttributeIntValue(XmlAttributeSet.AndroidNs, "max", 100) ?? 100;
			m_progress = attrs?.GetAttributeIntValue(XmlAttributeSet.AndroidNs, "progress", 0) ?? 0;
			Indeterminate = attrs?.GetAttributeBooleanValue(XmlAttributeSet.AndroidNs, "indeterminate", false) ?? false;
		}
		public bool Indeterminate { get; set; }
		/// <summary>
		/// Lowering Max leaves the current progress above it until the next SetProgress, whereas
		/// Android clamps the progress when the maximum changes.
		/// </summary>
		public int Max { get; set; } = 100;
		public virtual int Progress { get { return m_progress; } set { SetProgress(value, true); } }
		internal virtual void SetProgress(int value, bool fromUser) { m_progress = Math.Max(0, Math.Min(Max, value)); }
	}

	public abstract class AbsSeekBar : ProgressBar
	{
		protected AbsSeekBar(Context context) : base(context) { }
		protected AbsSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected AbsSeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
	}

	/// <summary>A seek bar: setting Progress from code or from the user (SetProgressFromUser) tells its listeners.</summary>
	public class SeekBar : AbsSeekBar
	{
		public SeekBar(Context context) : base(context) { }
		public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public SeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;
		public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;
		IOnSeekBarChangeListener m_listener;
		public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) { m_listener = l; }
		internal override void SetProgress(int value, bool fromUser)
		{
			var old = Progress;
			base.SetProgress(value, fromUser);
			// With fromUser set, the listeners are told even when the value is unchanged. Android
			// returns without any callback when the progress is already at that value.
			if (old != Progress || fromUser)
			{
				ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, fromUser));
				m_listener?.OnProgressChanged(this, Progress, fromUser);
			}
		}
		public override int Progress { get { return base.Progress; } set { SetProgress(value, false); } }
		/// <summary>A drag by the user to this value: start tracking, change, stop tracking.</summary>
		public void SetProgressFromUser(int value)
		{
			StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs(this));
			m_listener?.OnStartTrackingTouch(this);
			SetProgress(value, true);
			StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
			m_listener?.OnStopTrackingTouch(this);
		}
		public interface IOnSeekBarChangeListener : IJavaObject
		{
			void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
			void OnStartTrackingTouch(SeekBar seekBar);
			void OnStopTrackingTouch(SeekBar seekBar);
		}
		public class ProgressChangedEventArgs : EventArgs { public ProgressChangedEventArgs(SeekBar s, int p, bool u) { SeekBar = s; Progress = p; FromUser = u; } public SeekBar SeekBar { get; } public int Progress { get; } public bool FromUser { get; } }
		public class StartTrackingTouchEventArgs : EventArgs { public StartTrackingTouchEventArgs(SeekBar s) { SeekBar = s; } public SeekBar SeekBar { get; } }
		public class StopTrackingTouchEventArgs : EventArgs { public StopTrackingTouchEventArgs(SeekBar s) { SeekBar = s; } public SeekBar SeekBar { get; } }
	}

	/// <summary>A toast: Show records it (with its text) in Shown, the last first.</summary>
	public class Toast : Java.Lang.Object
	{
		public static readonly List<Toast> Shown = new List<Toast>();
		public Toast(Context context) { Context = context; }
		public Context Context { get; }
		public string Text { get; private set; }
		public ToastLength Duration { get; set; }
		public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(context) { Text = text, Duration = duration }; }
		/// <summary>
		/// Nothing appears on screen and the duration is never used: Show only appends this toast
		/// to Shown, so the newest toast is at the end, and Cancel takes it out again.
		/// </summary>
		public void Show() { lock (Shown) Shown.Add(this); }
		public void Cancel() { lock (Shown) Shown.Remove(this); }
	}

	/// <summary>A popup: its content view is shown through the window manager while it is showing.</summary>
	public class PopupWindow : Java.Lang.Object
	{
		public PopupWindow(int width, int height) : this(null, width, height, false) { }
		public PopupWindow(View contentView, int width, int height, bool focusable) { ContentView = contentView; Width = width; Height = height; Focusable = focusable; }
		public View ContentView { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public bool Focusable { get; set; }
		public bool OutsideTouchable { get; set; }
		public bool Touchable { get; set; } = true;
		public int AnimationStyle { get; set; }
		public Drawable Background { get; private set; }
		public bool IsShowing { get; private set; }
		public View Anchor { get; private set; }
		public event EventHandler DismissEvent;
		public void SetBackgroundDrawable(Drawable background) { Background = background; }
		/// <summary>
		/// The gravity is ignored and x and y are passed to the window manager as they are, whereas
		/// Android places the popup by that gravity first.
		/// </summary>
		public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) { Anchor = parent; Show(x, y); }
		public void ShowAsDropDown(View anchor) { ShowAsDropDown(anchor, 0, 0); }
		public void ShowAsDropDown(View anchor, int xoff, int yoff) { Anchor = anchor; var l = new int[2]; anchor.GetLocationOnScreen(l); Show(l[0] + xoff, l[1] + anchor.Height + yoff); }
		void Show(int x, int y)
		{
			if (IsShowing || ContentView == null)
			{
				return;
			}
			IsShowing = true;
			WindowManager.Instance.AddView(ContentView, new WindowManager.LayoutParams(Width, Height) { X = x, Y = y });
		}
		public void Dismiss()
		{
			if (!IsShowing)
			{
				return;
			}
			IsShowing = false;
			WindowManager.Instance.RemoveView(ContentView);
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}
	}
}
