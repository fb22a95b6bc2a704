using Android.App;
using Android.Content.Res;
using Android.OS;
using System;
using System.IO;

namespace Siesta
{
	public class SiestaFiles : ISiestaFiles
	{
		public string DocumentsPath { get; private set; }

		public string DownloadsPath
		{
			get
            {
                // Looked up again on every read rather than stored.
                return Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).ToString();
            }
		}

		public SiestaFiles()
		{
			// Both the documents path and the asset manager come from the application context when
			// the object is built.
			DocumentsPath = Application.Context.FilesDir.Path;
			m_assets = Application.Context.Assets;
		}
			
		private AssetManager m_assets;
		private string GetAssetPath( string path )
		{
			return path.Replace( "assets://", string.Empty );
		}
		private bool IsAsset( string path )
		{
			return path.StartsWith( "assets://" );
		}

		public string ReadText( string path )
		{
			if (IsAsset (path)) 
			{
				using ( StreamReader sr = new StreamReader( m_assets.Open( GetAssetPath( path ) ) ) ) 
				{
					return sr.ReadToEnd ();
				}
			} else {
				return File.ReadAllText (path);
			}
		}

		public bool WriteText( string path, string text )
		{
			// Assets are read-only, so a write to one throws instead of returning false.
			if (IsAsset (path))
				throw new NotSupportedException ("Cannot write to android assets");

			string dir = Path.GetDirectoryName( path );
			// Missing parent directories are created before writing, so a path in a new folder
			// works.
			if( !Directory.Exists( dir ) )
				Directory.CreateDirectory(dir);

			File.WriteAllText(path, text);
			return true;
		}

		public bool Exists( string path )
		{
			// Asset paths are reported as existing without checking the asset list.
			if (IsAsset (path))
				return true;

			return File.Exists (path);
		}
	}
}
