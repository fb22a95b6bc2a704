/*
 * Maps IFileScheme operations onto the device file system under one root directory. Each method
 * turns its relative path into a full path with SystemPath and calls the matching System.IO File
 * or Directory method, so errors such as a missing file surface as those methods' exceptions.
 */
using System;
using System.IO;
using System.Linq;

using Consortium.Client.Core;

namespace Consortium.Client.Droid
{
	public class FileSchemeLocal : IFileScheme
	{
		private readonly string m_root;

		public FileSchemeLocal( string root )
		{
			// Trailing separators are stripped so that Files and Directories can cut exactly the
			// root plus one separator from their results.
			m_root = root.TrimEnd( '/', '\\' );
		}

		public virtual void Destroy( ) { }

		public virtual byte[] ReadBytes( string path )
		{
			return File.ReadAllBytes( SystemPath( path ) );
		}

		public virtual string ReadText( string path )
		{
			return File.ReadAllText( SystemPath( path ) );
		}
		
		public virtual Stream Open( string path )
		{
			return File.Open( SystemPath( path ), FileMode.Open );
		}

		public virtual void WriteBytes( string path, byte[] bytes )
		{
			File.WriteAllBytes( SystemPath( path ), bytes );
		}

		public virtual void WriteText( string path, string text )
		{
			File.WriteAllText( SystemPath( path ), text );
		}

		public virtual void AppendText( string path, string text )
		{
			File.AppendAllText( SystemPath( path ), text );
		}

		public virtual void Delete( string path )
		{
			File.Delete( SystemPath( path ) );
		}

		public virtual void Copy( string source, string dest )
		{
			var systemSource = SystemPath( source );
			var systemDest = SystemPath( dest );

			File.Copy( systemSource, systemDest );
		}

		public virtual void Move( string source, string dest )
		{
			var systemSource = SystemPath( source );
			var systemDest = SystemPath( dest );

			File.Move( systemSource, systemDest );
		}

		public virtual void MkDir( string path )
		{
			var systemDir = SystemPath( path );

			// CreateDirectory also creates any missing parent directories.
			if( !Directory.Exists( systemDir ) )
			{
				Directory.CreateDirectory( systemDir );
			}
		}

		public virtual void RmDir( string path )
		{
			// Deletes recursively, including all contents.
			Directory.Delete( SystemPath( path ), true );
		}

		public string SystemPath( string path )
		{
			// Path.Combine returns path unchanged when it is already absolute, which drops the
			// root.
			return Path.Combine( m_root, path );
		}

		public virtual bool Exists( string path )
		{
			// File.Exists is false for directories, so this reports only files.
			return File.Exists( SystemPath( path ) );
		}

		public virtual DateTime LastUpdated( string path )
		{
			return File.GetLastWriteTimeUtc( SystemPath( path ) );
		}

		public virtual string[ ] Files( string path )
		{
			// A root of '/data/app' gives rootLen 10, which turns '/data/app/docs/a.txt' into
			// 'docs/a.txt'.
			var rootLen = m_root.Length + 1;

			return Directory.GetFiles( SystemPath( path ) ).Select( x => x.Substring( rootLen ) ).ToArray( );
		}

		public virtual string[ ] Directories( string path )
		{
			var rootLen = m_root.Length + 1;

			return Directory.GetDirectories( SystemPath( path ) ).Select( x => x.Substring( rootLen ) ).ToArray( );
		}
	}
}
