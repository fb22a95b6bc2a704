/*
 * Turns objects into JSON and back with Json.NET's default settings. ContentType is virtual, so a
 * subclass can report other media types.
 */
using Newtonsoft.Json;

namespace Siesta.Serializers
{
    /// <summary>
    /// JSON bodies
    /// </summary>
    public class SerializerJson : ISiestaSerializer
    {
        public virtual string ContentType
        {
            get { return "application/json"; }
        }

        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public T Deserialize<T>(string body) where T : class
        {
            return JsonConvert.DeserializeObject<T>(body);
        }
    }
}
