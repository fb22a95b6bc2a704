using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace Consortium.Client.Droid
{
	/// <summary>
	/// A span that draws and measures its text with the given typeface.
	/// </summary>
	public class CustomTypefaceSpan : MetricAffectingSpan
	{
		private readonly Typeface m_typeface;

		public CustomTypefaceSpan( Typeface typeface )
		{
			m_typeface = typeface;
		}

		public override void UpdateDrawState( TextPaint tp )
		{
			tp.SetTypeface( m_typeface );
		}

		public override void UpdateMeasureState( TextPaint p )
		{
			p.SetTypeface( m_typeface );
		}
	}
}
