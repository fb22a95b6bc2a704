/*
 * Exposes the app's packaged Android assets through IFileScheme as a read-only store. Reads open
 * assets through the application's AssetManager, and every method that would change or list the
 * store throws NotSupportedException. SystemPath gives an asset URL for consumers that need a path
 * rather than bytes.
 */
using System;
using System.IO;
using System.Linq;

using Android.Content;
using Android.Content.Res;

using Consortium.Client.Core;

namespace Consortium.Client.Droid
{
	public class FileSchemeAssets : IFileScheme
	{
		private AssetManager m_assets = global::Android.App.Application.Context.Assets;

		public virtual void Destroy( ) { }

		public virtual byte[] ReadBytes( string path )
		{
			using( var stream = m_assets.Open( path ) )
			{
				using( var ms = new MemoryStream( ) )
				{
					// Copies the asset in 4096-byte chunks until Read returns 0, so the total
					// length never has to be known up front.
					var buffer = new byte[ 4096 ];
					var read = -1;

					while( ( read = stream.Read( buffer, 0, buffer.Length ) ) > 0 )
					{
						ms.Write( buffer, 0, read );
					}

					return ms.ToArray( );
				}
			}
		}

		public virtual string ReadText( string path )
		{
			using( var reader = new StreamReader( m_assets.Open( path ) ) )
			{
				return reader.ReadToEnd( );
			}
		}

		/// <summary>
		/// Non-virtual, unlike the other readers; the caller owns the returned stream and must
		/// dispose it.
		/// </summary>
		public Stream Open( string path )
		{
			return m_assets.Open( path );
		}

		public virtual void WriteBytes( string path, byte[] bytes )
		{
			throw new NotSupportedException( "Android assets are read only" );
		}

		public virtual void WriteText( string path, string text )
		{
			throw new NotSupportedException( "Android assets are read only" );
		}

		public virtual void AppendText( string path, string text )
		{
			throw new NotSupportedException( "Android assets are read only" );
		}

		public virtual void Delete( string path )
		{
			throw new NotSupportedException( "Android assets are read only" );
		}

		public virtual void Copy( string source, string dest )
		{       
			throw new NotSupportedException( "Android assets are read only" );
		}

		public virtual void Move( string source, string dest )
		{
			throw new NotSupportedException( "Android assets are read only" );
		}

		public virtual void MkDir( string path )
		{
			throw new NotSupportedException( "Android assets are read only" );
		}

		public virtual void RmDir( string path )
		{
			throw new NotSupportedException( "Android assets are read only" );
		}

		public string SystemPath( string path )
		{
			return "file:///android_asset/" + path;
		}

		public virtual bool Exists( string path )
		{
			try
			{
				// Opening is the existence test: a missing asset throws
				// Java.IO.FileNotFoundException, which is reported as false, and the stream is
				// closed at once.
				using( var stream = m_assets.Open( path ) )
				{
					return true;
				}
			}
			catch( Java.IO.FileNotFoundException )
			{
				return false;
			}
		}

		public virtual DateTime LastUpdated( string path )
		{
			try
			{
				// Assets ship inside the app, so every path reports the entry assembly's file
				// write time; any failure gives DateTime.MinValue.
				var assembly = ConsortiumApp.EntryAssembly;
				return File.GetLastWriteTimeUtc( assembly.Location );
			}
			catch
			{
				return DateTime.MinValue;
			}
		}

		public virtual string[] Files( string path )
		{
			throw new NotSupportedException( "Not supported for android assets" );
		}

		public virtual string[] Directories( string path )
		{
			throw new NotSupportedException( "Not supported for android assets" );
		}
	}
}
