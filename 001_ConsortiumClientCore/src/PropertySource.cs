/*
 * Reads and writes one binding's source value relative to the bind target's current context. The
 * value comes from a named entry in a value container, from the context itself, or from a property
 * on the context or on one of its root properties. An optional converter is applied to reads only.
 */
using System;
using System.Reflection;

namespace Consortium.Client.Core
{
	public class PropertySource : IDisposable
	{
		// VARIABLES

		protected IBindTarget m_bindTarget;

		protected PropertyInfo m_sourceRoot;
		protected PropertyInfo m_sourceProperty;

		protected IBindingValueConverter m_converter;
		protected object m_parameter;

		protected IBindingValueContainer m_container;
		protected string m_containerKey;

        protected MethodInfo m_targetToSourceCast;

		// PROPERTIES

		public bool HasContext
		{
			get { return m_bindTarget != null && m_bindTarget.BindContext != null; }
		}

		/// <summary>
		/// Gives "this" when the context itself is the source.
		/// </summary>
		public string SourceName
		{
			get
			{
				if (m_sourceProperty == null) return "this";
				if (m_sourceRoot == null) return m_sourceProperty.Name;
				return m_sourceRoot.Name;
			}
		}

		// CONSTRUCTOR

        public PropertySource(BindingMember member, MethodInfo targetToSourceCast)
		{
			m_bindTarget = member.BindTarget;

			m_sourceRoot = member.SourceRoot;
			m_sourceProperty = member.SourceMember as PropertyInfo;

            m_converter = member.Converter;
            m_parameter = member.ConverterParameter;

            m_container = member.Container;
            m_containerKey = member.SourceName;

            m_targetToSourceCast = targetToSourceCast;
		}

		// IDisposable

		public void Dispose()
		{
			m_bindTarget = null;
			m_sourceRoot = null;
			m_sourceProperty = null;
			m_converter = null;
			m_parameter = null;
		}

		// METHODS

		public object GetSourceValue(Type requestType)
		{
			// check for from values container
			if(m_container != null)
			{
				// The container is asked for the converter's input type, not the requested type.
				// With BoolToFloatConverter the container reads a bool and the converter returns
				// 1f or 0f.
				Type sourceType = requestType;
				if(m_converter != null)
				{
					sourceType = m_converter.SourceType;
				}
				object value = m_container.GetValueByName(m_containerKey, sourceType);
				if(m_converter != null)
				{
					value = m_converter.ConvertValue(value, m_parameter);
				}
				return value;
			}

			object source = ResolveSource();
			if (source == null)
				return null;

			// straight value
			if (m_sourceProperty == null)
			{
				if (m_converter != null)
				{
					return m_converter.ConvertValue(source, m_parameter);
				}
				return source;
			}

			// from property ...
			object retVal = m_sourceProperty.GetValue(source);
			if (m_converter != null)
			{
                return m_converter.ConvertValue(retVal, m_parameter);
			}
			return retVal;
		}

		/// <summary>
		/// Writes skip the converter. The optional cast method is invoked on the resolved source
		/// with the value as its only argument before assignment. Returns false for containers, a
		/// missing context or a missing source property.
		/// </summary>
		public bool SetSourceValue(object value)
		{
			// Can not set value on a container
			if(m_container != null)
			{
				return false;
			}

			var source = ResolveSource();
			if (source == null || m_sourceProperty == null)
				return false;

            var retVal = value;
            if (m_targetToSourceCast != null)
			    retVal = m_targetToSourceCast.Invoke(source, new[] { value });

            m_sourceProperty.SetValue(source, retVal);

			return true;
		}

		public bool ClearSourceValue()
		{
			// Can not set value on a container
			if(m_container != null)
			{
				return false;
			}

			var source = ResolveSource();
			if (source == null || m_sourceProperty == null)
				return false;

			// Value types are reset to their default. A failed null assignment is swallowed and
			// still reported as true.
			if (m_sourceProperty.PropertyType.IsValueType)
			{
				m_sourceProperty.SetValue(source, Activator.CreateInstance(m_sourceProperty.PropertyType));
			}
			else
			{
				try
				{
					m_sourceProperty.SetValue(source, null);
				}
				catch (Exception)
				{
					// NOTE: For some targets, setting an object property to null will raise a NotSupported exception.
				}
				
			}

			return true;
		}

		/// <summary>
		/// Returns the root property's value on the context when a root is set, and otherwise the
		/// context itself, which may be null.
		/// </summary>
		public object ResolveSource()
		{
			object ctx = m_bindTarget.BindContext;
            if (m_sourceRoot != null && ctx != null)
            {
                return m_sourceRoot.GetValue(ctx);
            }

			return ctx;
		}
	}
}
