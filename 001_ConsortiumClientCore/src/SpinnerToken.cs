/*
 * Defines a class carrying one settable flag, IsDismissed, which starts false.
 */
namespace Consortium.Client.Core
{
	public class SpinnerToken
	{
		public bool IsDismissed { get; set; }
	}
}
