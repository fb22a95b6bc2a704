/*
 * Declares a string lookup by key, with an overload that also takes a value.
 */
namespace Consortium.Client.Core
{
    public interface IStringService
    {
        string Get(string key);
        string Get(string key, string value);
    }
}
