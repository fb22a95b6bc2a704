/*
 * Binding converter that turns a file-scheme path into the system path that the resolved
 * FileService gives for it.
 */
using System;
using TinyIoC;
using Android.Widget;
using Consortium.Client.Core;

namespace Consortium.Client.Droid
{
	public class LocalPathFromStringConverter : BindingValueConverter<string, string>
	{
		protected override string Convert( string value, object parameter )
		{
			return TinyIoCContainer.Current.Resolve<FileService>( ).SystemPath( value );
		}
	}
}
