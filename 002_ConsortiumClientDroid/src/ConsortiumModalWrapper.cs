/*
 * Hosts one ConsortiumFragment as a modal activity. OnCreate rebuilds the fragment from Intent
 * extras (the view request as JSON, the fragment type name and an optional layout id) and adds it
 * over the content view. The fragment's close request or the back key finishes the whole activity.
 */
using System;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

using Consortium.Client.Core;
using Consortium.Client.Droid;
using Consortium.Client.Droid.Extensions;

using Android.Support.V4.App;

namespace Consortium.Client.Droid
{
	[Activity]
	public class ConsortiumModalWrapper : FragmentActivity
	{
		private ConsortiumFragment m_fragment;

		protected override void OnCreate( Bundle bundle )
		{
			RequestWindowFeature( WindowFeatures.NoTitle );
			base.OnCreate( bundle );

			var request = ConsortiumViewRequest.FromJson( Intent.GetStringExtra( "ViewRequest" ) );
			var layoutId = Intent.GetIntExtra( "LayoutId", 0 );
			var typeName = Intent.GetStringExtra( "ViewType" );
			// Type.GetType needs an assembly-qualified name unless the type lives in the calling
			// assembly or mscorlib.
			var type = Type.GetType( typeName );

			if( type == null )
			{
				throw new InvalidOperationException( String.Format( "Type {0}, not found", typeName ) );
			}

			// A layout id of 0 means none was sent, so the parameterless constructor is used
			// instead of the one that takes the id.
			var args = layoutId != 0 ? new object[ ] { layoutId } : null;
			m_fragment = Activator.CreateInstance( type, args ) as ConsortiumFragment;

			m_fragment.ViewRequest = request;
			m_fragment.OnCloseRequested += OnFragmentClose;

			SupportFragmentManager
				.BeginTransaction( )
				.AddToBackStack( null )
				.Add( Android.Resource.Id.Content, m_fragment )
				.Commit( );
		}

		protected override void OnDestroy( )
		{
			m_fragment.OnCloseRequested -= OnFragmentClose;
			base.OnDestroy( );
		}

		public void OnFragmentClose( object sender, EventArgs args )
		{
			Finish( );
		}

		public override void OnBackPressed( )
		{
			Finish( );
		}

		protected override void OnStart( )
		{
			base.OnStart( );

			ConsortiumApp.CurrentActivity = this;
		}

		protected override void OnResume( )
		{
			base.OnResume( );

			ConsortiumApp.CurrentActivity = this;
		}
	}
}
