/*
 * Maps simple class names to View types so layout tags can be resolved to classes. CacheViewTypes
 * fills the map once, in this order: the Android framework, the support v4 library, then the
 * assemblies that WithAttribute selects for ConsortiumViewProviderAttribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Android.Support.V4.Widget;
using Android.Views;

using Consortium.Client.Droid.Extensions;
using Consortium.Client.Core;

namespace Consortium.Client.Droid
{
	[ConsortiumService]
	public class ConsortiumViewTypeCache
	{
		public Dictionary<string, Type> NameCache { get; private set; }

		public ConsortiumViewTypeCache( )
		{
			NameCache = new Dictionary<string, Type>( );
		}

		public void CacheViewTypes( IEnumerable<Assembly> assemblies )
		{
			// A non-empty map marks a completed setup, so a second call throws rather than
			// rescanning.
			if( NameCache.Count > 0 )
			{
				throw new Exception( "ConsortiumViewTypeCache is already setup with Types. This method should not be called more than once." );
			}

			var viewAssemblies = assemblies.WithAttribute<ConsortiumViewProviderAttribute>( false );

			// Cache the Android Framework
			var androidAssembly = typeof( View ).Assembly;
			AddAssembly( androidAssembly );

			var supportV4Assembly = typeof( DrawerLayout ).Assembly;
			AddAssembly( supportV4Assembly );

			foreach( var assembly in viewAssemblies )
			{
				AddAssembly( assembly );
			}
		}
		
		private void AddAssembly( Assembly assembly )
		{
			var viewType = typeof( View );
			var derived = assembly.GetTypes( ).Where( x => viewType.IsAssignableFrom( x ) );

			foreach( var viewClass in derived )
			{
				if( !string.IsNullOrEmpty( viewClass.Name ) )
				{
					// Keys are names without a namespace, so a later assembly's 'Button' replaces
					// the framework's entry.
					NameCache[ viewClass.Name ] = viewClass;
				}
			}
		}
	}
}
