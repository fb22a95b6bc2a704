/*
 * Converts an HTML string into a styled SpannedString for display. ProcessHTML parses the text
 * with HtmlAgilityPack, and ParseNode walks the tree, turning b, i and font tags into spans over
 * the text they enclose and br into line breaks; other tags contribute only their text. If
 * anything throws, Convert falls back to ProcessHTMLSafe, which keeps text and line breaks with no
 * styles; if that also fails, an empty string is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Util;
using Android.Widget;
using Android.Text;
using HtmlAgilityPack;
using TinyIoC;
using Android.Text.Style;
using Consortium.Client.Core;
using Consortium.Client.Core.Utility;

namespace Consortium.Client.Droid
{
	public class SpannedFromHtmlConverter : BindingValueConverter<string, SpannedString>
	{
		// Text sizes of the HTML font sizes 1 to 7, relative to the default size 3
		static readonly float[] m_htmlFontSizes = new float[ ] { 0.625f, 0.8125f, 1f, 1.125f, 1.5f, 2f, 3f };
		private FontService fontProvider;
		private ILogger m_logger;

		protected ILogger Logger
		{
			get
			{
				if( m_logger == null )
				{
					m_logger = TinyIoCContainer.Current.Resolve<ILogger>( );
				}

				return m_logger;
			}
		}

		protected override SpannedString Convert( string value, object parameter )
		{
			// Resolved on each conversion; the font helpers below read this field, so they work
			// only after it is set here.
			fontProvider = TinyIoCContainer.Current.Resolve<FontService>( );
			bool needsSafeParse = false;
			var styledText = new SpannedString( string.Empty );

			try
			{
				styledText = ProcessHTML( value );
			}
			catch( Exception e )
			{
				Logger.Warn( "Unable to parse input html {0} : {1}", value ?? string.Empty, e.ToString( ) );
				needsSafeParse = true;
			}

			// If processing the HTML fails we fall back to a quick safe process of the html
			// string that removes all tags
			if( needsSafeParse )
			{
				try
				{
					styledText = new SpannedString( ProcessHTMLSafe( value ) );
				}
				catch( Exception e )
				{
					Logger.Warn( "Unable to safely parse input html with fallback parser {0} : {1}", value ?? string.Empty, e.ToString( ) );
				}
			}

			return styledText;
		}

		private SpannedString ProcessHTML( string html )
		{
			var output = new SpannableStringBuilder( );
			var doc = new HtmlDocument( );

			doc.LoadHtml( html );

			var documentNode = doc.DocumentNode;

			ParseNode( documentNode, new List<CharacterStyle>( ), output );

			return new SpannedString( output );
		}

		private void ParseNode( HtmlNode node, List<CharacterStyle> spansToApply, SpannableStringBuilder output )
		{
			// spansToApply works as a stack: this node pushes styleCount spans, and the
			// RemoveRange at the end pops exactly those. In <b><i>x</i>y</b>, x gets bold and
			// italic, while y gets only bold.
			var styleCount = GenerateSpanList( node, spansToApply );

			foreach( var childNode in node.ChildNodes )
			{
				if( childNode.NodeType == HtmlNodeType.Element )
				{
					if( IsBreak( childNode ) )
					{
						output.Append( System.Environment.NewLine );
					}
					else
					{
						ParseNode( childNode, spansToApply, output );
					}
				}
				else if( childNode.NodeType == HtmlNodeType.Text && !string.IsNullOrEmpty( childNode.InnerText ) )
				{
					// With 'Hi ' already output and the text 'there', the spans cover 3 to 8;
					// ExclusiveExclusive keeps text inserted at either edge unstyled.
					var start = output.Length( );
					var end = start + childNode.InnerText.Length;

					output.Append( childNode.InnerText ?? string.Empty );

					if( end > start )
					{
						foreach( var span in spansToApply )
						{
							output.SetSpan( span, start, end, SpanTypes.ExclusiveExclusive );
						}
					}
				}
			}

			spansToApply.RemoveRange( spansToApply.Count - styleCount, styleCount );
		}

		private int GenerateSpanList( HtmlNode node, List<CharacterStyle> spanList )
		{
			int count = 0;

			switch( node.Name.ToLower( ) )
			{
				case "i":
					spanList.Add( new StyleSpan( TypefaceStyle.Italic ) );
					count++;
					break;

				case "b":
					spanList.Add( new StyleSpan( TypefaceStyle.Bold ) );
					count++;
					break;

				case "font":

					// An unknown face still yields a span, because GetFromName falls back to
					// Typeface.Default.
					var typeface = FontFromHtmlAttributeValue( node.Attributes[ "face" ] );

					if( typeface != null )
					{
						spanList.Add( new CustomTypefaceSpan( typeface ) );
						count++;
					}

					var color = node.GetAttributeValue( "color", string.Empty );

					if( !string.IsNullOrEmpty( color ) )
					{
						// ParseColor throws on a value it cannot read, which sends the whole
						// string to the plain-text fallback.
						spanList.Add( new ForegroundColorSpan( new Android.Graphics.Color( Android.Graphics.Color.ParseColor( color ) ) ) );
						count++;
					}

					int fontSize = 0;
					// A size that does not parse stays 0 and adds no span.
					int.TryParse( node.GetAttributeValue( "size", "0" ), out fontSize );

					if( fontSize > 0 )
					{
						// Size 5 picks index 4, which is 1.5 times; size 12 is clamped to 7, which
						// gives 3 times.
						spanList.Add( new RelativeSizeSpan( m_htmlFontSizes[ Math.Min( fontSize, m_htmlFontSizes.Length ) - 1 ] ) );
						count++;
					}
					
					break;
			}

			return count;
		}

		private bool IsBreak( HtmlNode node )
		{
			return string.Equals( node.Name, "br", StringComparison.OrdinalIgnoreCase );
		}

		private Typeface FontFromHtmlAttributeValue( HtmlAttribute attribute )
		{
			// A missing or empty face attribute gives null, so no typeface span is added.
			if( attribute != null && attribute.Value != null )
			{
				if( string.IsNullOrEmpty( attribute.Value ) )
				{
					return null;
				}

				var fontName = ExtractFontName( attribute.Value );
				return fontProvider.GetFromName( fontName );
			}

			return null;
		}

		private string ExtractFontName( string fontName )
		{
			string availableFontName = string.Empty;

			if( !string.IsNullOrEmpty( fontName ) )
			{
				// For 'Arial, Roboto-Bold' this returns the first trimmed entry found in
				// SupportedFonts; with no match it returns the empty string.
				var possibleFontNames = fontName.Split( new char[] { ',' } );

				foreach( var name in possibleFontNames )
				{
					if( fontProvider.SupportedFonts.Contains( name.Trim( ) ) )
					{
						availableFontName = name.Trim( );
						break;
					}
				}
			}

			return availableFontName;
		}

		/// <summary>
		/// Public and independent of fontProvider, so it can run without a prior Convert call.
		/// </summary>
		public string ProcessHTMLSafe( string html )
		{
			var output = new StringBuilder( );
			var doc = new HtmlDocument( );

			doc.LoadHtml( html );

			var documentNode = doc.DocumentNode;

			ParseNodeSafe( documentNode, output );

			return output.ToString( );
		}

		private void ParseNodeSafe( HtmlNode node, StringBuilder output )
		{
			foreach( var childNode in node.ChildNodes )
			{
				if( childNode.NodeType == HtmlNodeType.Element )
				{
					if( IsBreak( childNode ) )
					{
						output.Append( System.Environment.NewLine );
					}
					else
					{
						ParseNodeSafe( childNode, output );
					}
				}
				else if( childNode.NodeType == HtmlNodeType.Text )
				{
					// Text nodes are appended as they are, without the span handling that
					// ParseNode applies.
					output.Append( childNode.InnerText ?? string.Empty );
				}
			}
		}
	}
}
