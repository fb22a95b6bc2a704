namespace Consortium.Client.Droid
{
    /// <summary>
    /// Will is used to indicated if the consortium view will cover the previously 
    /// presented view.
    /// </summary>
    public interface IConsortiumDrawerViewItem
    {
        bool IsCoveringPreviousViews { get; }
    }
}
