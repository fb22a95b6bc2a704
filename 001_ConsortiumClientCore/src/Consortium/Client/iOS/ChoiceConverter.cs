/*
 * Converts a bool binding value to one of two values fixed at construction: true gives the yes
 * value, false the no value.
 */
using System;

namespace Consortium.Client.iOS
{
	public class ChoiceConverter<T> : Core.BindingValueConverter<bool, T>
	{
		T m_yes;
		T m_no;

		public ChoiceConverter (T yes, T no)
		{
			m_yes = yes;
			m_no = no;
		}

		protected override T Convert (bool value, object parameter)
		{
			return value == false ? m_no : m_yes;
		}
	}
}
