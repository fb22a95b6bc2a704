using Consortium.Client.Core;


namespace Consortium.Client.Droid
{
    /// <summary>
    /// Consortium views can have a parent container view. This interface is used to 
    /// identify such conatiner dependency along with the conatiner interface requirements.
    /// </summary>
    public interface IConsortiumViewContainer
    {
        string CustomBinding { get; }
        bool HasRefresh { get; set; }
        bool IsLoading { get; }
        bool IsBackgroundLoading { get; }
    }
}
