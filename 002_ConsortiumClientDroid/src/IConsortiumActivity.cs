using Consortium.Client.Core;


namespace Consortium.Client.Droid
{
    /// <summary>
    /// Platform interface representing the core Consortium mobile view
    /// </summary>
    public interface IConsortiumActivity : IConsortiumView, IConsortiumStartActivityForResult
    {
        ConsortiumActionBar NavBar { get; set; }
    }
}
