/*
 * Mutable token holding only a flag that records whether it has been dismissed.
 */
namespace Consortium.Client.Core
{
	public class ToastToken
	{
		public bool IsDismissed { get; set; }
	}
}
