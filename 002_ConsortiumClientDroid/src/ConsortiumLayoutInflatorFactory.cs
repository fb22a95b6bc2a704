/*
 * Builds views during layout inflation and records the data bindings they declare. Each tag's
 * class name is looked up in the shared ConsortiumViewTypeCache and created by reflection; a name
 * that is not found yields null, which leaves creation to the inflater. Binding text from the
 * ConsortiumBinding attributes, plus any container's CustomBinding, is parsed into BindingMember
 * objects appended to the caller's list.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Util;
using Android.Views;

using TinyIoC;

using Consortium.Client.Core;

namespace Consortium.Client.Droid
{
	public class ConsortiumLayoutInflatorFactory : Java.Lang.Object, LayoutInflater.IFactory
	{
		private static readonly ConsortiumViewTypeCache s_typeCache;

		static ConsortiumLayoutInflatorFactory( )
		{
			s_typeCache = TinyIoCContainer.Current.Resolve<ConsortiumViewTypeCache>( );
		}

		private readonly IBindTarget m_bindable;
		private readonly List<BindingMember> m_bindings;
		/// <summary>
		/// True only until the first OnCreateView call, so only the first tag counts as the root,
		/// whether or not it is found in the cache.
		/// </summary>
		private bool m_isRootView = true;
		private readonly char[] m_delimeter = { ';' };

		public ConsortiumLayoutInflatorFactory( IBindTarget bindable, List<BindingMember> bindings )
		{
			m_bindable = bindable;
			m_bindings = bindings;
		}

		public View OnCreateView( string name, Context context, IAttributeSet attrs )
		{
			View result = null;
			var isRoot = m_isRootView;
			var index = name.LastIndexOf( '.' );
			// 'android.widget.TextView' gives 'TextView'; a name with no dot, or with one only at
			// position 0, is used whole.
			var className = index > 0 ? name.Substring( index + 1 ) : name;

			m_isRootView = false;

			System.Type viewType;

			if( s_typeCache.NameCache.TryGetValue( className, out viewType ) )
			{
				result = System.Activator.CreateInstance( viewType, context, attrs ) as View;
			}

			if( result != null )
			{
				using( var styles = context.ObtainStyledAttributes( attrs, Resource.Styleable.ConsortiumBinding ) )
				{
					if( styles.IndexCount > 0 || result is IConsortiumViewContainer )
					{
						if( isRoot )
						{
							result.SetTag( Resource.Id.navbar_title, styles.GetString( Resource.Styleable.ConsortiumBinding_title ) );
							result.SetTag( Resource.Id.navbar_subtitle, styles.GetString( Resource.Styleable.ConsortiumBinding_subtitle ) );
						}

						System.Type contextType = null;

						var bindingText = styles.GetString( Resource.Styleable.ConsortiumBinding_binding );

						if( result is IConsortiumViewContainer )
						{
							var container = result as IConsortiumViewContainer;

							// Bindings defined in the XML layout are combined with the
							// container's own custom binding
							if( string.IsNullOrEmpty( bindingText ) )
							{
								bindingText = container.CustomBinding;
							}
							else
							{
								// With CustomBinding null this gives 'text;', and the split below
								// drops the empty last part.
								bindingText = string.Format( "{0};{1}", bindingText, container.CustomBinding );
							}
						}

						if( bindingText != null )
						{
							var bindings = bindingText.Split( m_delimeter, System.StringSplitOptions.RemoveEmptyEntries );

							foreach( var binding in bindings )
							{
								// The view model type is read once per view and only if a binding
								// exists, so a view without bindings never needs a BindContext.
								if( contextType == null )
								{
									if( m_bindable.BindContext == null )
									{
										throw new System.NotSupportedException( string.Format( "Can not bind to null view model from axml. This can only be achieved in C# code using binding sets" ) );
									}

									contextType = m_bindable.BindContext.GetType( );
								}

								var b = new BindingMember( result, m_bindable, contextType );
								b.Parse( binding );

								m_bindings.Add( b );
							}
						}
					}

					styles.Recycle( );
				}
			}

			return result;
		}
	}
}
