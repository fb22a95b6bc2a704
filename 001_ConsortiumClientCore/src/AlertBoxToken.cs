/*
 * Mutable token whose only state is a settable dismissed flag.
 */
namespace Consortium.Client.Core
{
	public class AlertBoxToken
	{

		public bool IsDismissed { get; set; }
	}
}
