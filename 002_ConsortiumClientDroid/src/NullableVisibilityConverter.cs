/*
 * Binding converter that shows a view when its bound value is not null and hides it when the value
 * is null.
 */
using Consortium.Client.Core;
using System;
using Android.Views;

namespace Consortium.Client.Droid
{
    public class NullableVisibilityConverter : BindingValueConverter<object, ViewStates>
    {
        protected override ViewStates Convert(object source, object parameter)
        {
            // A null source gives Gone by default, or Invisible when the parameter's text is
            // exactly "invisible"; any non-null source gives Visible.
            var nullDefault = ViewStates.Gone;
            if (parameter != null)
            {
                if (parameter.ToString() == "invisible")
                    nullDefault = ViewStates.Invisible;
            }

            return source == null ? nullDefault : ViewStates.Visible;
        }
    }
}
