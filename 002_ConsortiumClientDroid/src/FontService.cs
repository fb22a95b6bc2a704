/*
 * Loads and caches Typeface objects from app assets and resolves font names to asset paths. The
 * name table is built lazily from the .ttf files in the Fonts asset folder. GetFromName looks
 * names up there, and Get loads and caches each path; both fall back to Typeface.Default and log
 * when a font is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;

using TinyIoC;

using Consortium.Client.Core;
using Consortium.Client.Core.Utility;

using Java.IO;

namespace Consortium.Client.Droid
{
	[ConsortiumService]
	public class FontService
	{
		public const string TTF_FILE_SUFFIX = ".ttf";
		public const string FONTS_FOLDER = "Fonts";

		// Mapping of font names to asset path
		private Dictionary<string, string> fontToPathMapping;
		/// <summary>
		/// Typeface cache keyed by asset path, filled by Get(string).
		/// </summary>
		private Dictionary<string, Typeface> m_fonts = new Dictionary<string, Typeface>( );
		private ILogger m_logger;

		public List<string> SupportedFonts
		{
			get
			{
				if( fontToPathMapping == null )
				{
					fontToPathMapping = ExtractFontMappings( ) ?? new Dictionary<string, string>( );
				}

				// Returns a copy of the listings
				return new List<string>( fontToPathMapping.Keys );
			}
		}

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

		public Typeface GetFromName( string fontName )
		{
			// Reading SupportedFonts first also builds fontToPathMapping, which the next line
			// indexes.
			if( SupportedFonts.Contains( fontName ) )
			{
				return Get( fontToPathMapping[ fontName ] );
			}

			Logger.Error( "Font \"{0}\" not present on device", fontName ?? string.Empty );

			return Typeface.Default;
		}

		public Typeface Get( int fontAssetPathStringId )
		{
			return Get( ConsortiumApp.Instance.Resources.GetString( fontAssetPathStringId ) );
		}

		public Typeface Get( string fontAssetPath )
		{
			if( !string.IsNullOrEmpty( fontAssetPath ) )
			{
				if( m_fonts.ContainsKey( fontAssetPath ) )
				{
					// Only successful loads are cached, so a failed path is tried again on each
					// call.
					return m_fonts[ fontAssetPath ];
				}

				try
				{
					var nativeFont = Typeface.CreateFromAsset( ConsortiumApp.Instance.Assets, fontAssetPath );
					m_fonts.Add( fontAssetPath, nativeFont );

					return nativeFont;
				}
				catch( System.Exception )
				{
					Logger.Error( "Could not find font at path: {0}", fontAssetPath );
				}
			}

			return Typeface.Default;
		}


		private Dictionary<string, string> ExtractFontMappings( )
		{
			var mapping = new Dictionary<string, string>( );

			var fonts = ConsortiumApp.Instance.Resources.Assets.List( FONTS_FOLDER );

			foreach (var font in fonts)
			{
				var file = new File( FONTS_FOLDER, font );

				// 'Roboto-Bold.TTF' maps 'Roboto-Bold' to 'Fonts/Roboto-Bold.TTF'; a file named
				// just '.ttf' fails the length check and is skipped.
				if (!string.IsNullOrEmpty( file.Name ) && file.Name.Length > TTF_FILE_SUFFIX.Length && file.Name.EndsWith( TTF_FILE_SUFFIX, StringComparison.OrdinalIgnoreCase ) )
				{
					mapping.Add( file.Name.Substring( 0, file.Name.Length - TTF_FILE_SUFFIX.Length ), file.Path );
				}
			}

			return mapping;
		}
	}
}
