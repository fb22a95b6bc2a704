/*
 * Two abstract bases adapt strongly typed Convert overrides to the untyped IBindingValueConverter
 * interface. They expose the generic arguments as SourceType and TargetType so that callers can
 * fetch correctly typed input before converting.
 */
using System;

namespace Consortium.Client.Core
{
	public abstract class BindingValueConverter<SOURCETYPE, TARGETTYPE> : IBindingValueConverter
	{
		protected abstract TARGETTYPE Convert(SOURCETYPE source, object parameter);

		// IBindingValueConverter

		public Type SourceType { get { return typeof(SOURCETYPE); } }
		public Type TargetType { get { return typeof(TARGETTYPE); } }

		public object ConvertValue(object source, object parameter)
		{
 			// The cast throws if source is not a SOURCETYPE, and a null source throws when
 			// SOURCETYPE is a non-nullable value type.
 			return Convert((SOURCETYPE)source, parameter);
		}
	}

	public abstract class BindingValueConverter<SOURCETYPE, PARAMTYPE, TARGETTYPE> : IBindingValueConverter
	{
		protected abstract TARGETTYPE Convert(SOURCETYPE value, PARAMTYPE parameter);

		// IBindingValueConverter

		public Type SourceType { get { return typeof(SOURCETYPE); } }
		public Type TargetType { get { return typeof(TARGETTYPE); } }

        protected Type ParamType { get {return typeof(PARAMTYPE);} }

        public object ConvertValue(object source, object parameter)
        {
            // Value-type parameters are normalised first: null becomes the type's default, such as
            // 0 for int, and a parsed string such as "2" becomes 2 through Convert.ChangeType.
            // Reference-type parameters go to the cast unchanged.
            if (ParamType.IsValueType)
            {
                // NOTE: A null value parameter can be supplied, when a converter requests a parameter type of a value type.
                if (parameter == null)
                {
                    parameter = Activator.CreateInstance(ParamType);
                }
                else if (parameter.GetType() != ParamType)
                {
                    parameter = System.Convert.ChangeType(parameter, ParamType);
                }
            }

            return Convert((SOURCETYPE)source, (PARAMTYPE)parameter);
        }
	}
}
