/*
 * Turns an object into text with ToString, keeping null as null, and returns the body unchanged
 * when T is string or object, else null.
 */
namespace Siesta.Serializers
{
    /// <summary>
    /// text/html bodies, kept as text
    /// </summary>
    public class SerializerTextHtml : ISiestaSerializer
    {
        public string ContentType
        {
            get { return "text/html"; }
        }

        public string Serialize(object obj)
        {
            return obj == null ? null : obj.ToString();
        }

        public T Deserialize<T>(string body) where T : class
        {
            return body as T;
        }
    }
}
