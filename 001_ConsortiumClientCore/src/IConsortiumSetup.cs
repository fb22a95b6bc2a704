/*
 * Two setup hooks, one named to run first, the other last.
 */
namespace Consortium.Client.Core
{
    public interface IConsortiumSetup
    {
		void InitialiseFirst();
		
        void InitialiseLast();
    }
}
