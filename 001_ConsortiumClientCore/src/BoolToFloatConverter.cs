/*
 * Converts a bound bool to 1f for true and 0f for false, ignoring the parameter.
 */
namespace Consortium.Client.Core
{
	public class BoolToFloatConverter : BindingValueConverter<bool, float>
	{
		protected override float Convert(bool value, object parameter)
		{
			return value ? 1f : 0f;
		}
	}
}
