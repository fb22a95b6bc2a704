/*
 * Reads string settings by key, with typed getters for ints and objects and overloads that take a
 * fallback value.
 */
namespace Consortium.Client.Core
{
    using System.Collections.Generic;

    public interface IConfiguration
    {
        Dictionary<string, string> Properties { get; }

        bool HasValue(string key);

        string GetString(string key);

        string GetString(string key, string defaultValue);

        int GetInt(string key);

        int GetInt(string key, int defaultValue);

        T GetObject<T>(string key);
    }
}
