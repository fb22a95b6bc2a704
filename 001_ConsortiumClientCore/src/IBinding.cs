/*
 * A chainable binding that starts, stops, and updates or clears its target or source.
 */
namespace Consortium.Client.Core
{
    public interface IBinding
    {
        string SourceName { get; }
        
        IBinding Next{ get; set; }

        void Start();

		void Stop();
		
        bool UpdateTarget();
        
        bool UpdateSource();

        bool ClearTarget();

        bool ClearSource();
    }
}
