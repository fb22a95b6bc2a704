/*
 * Converts objects to XML text and back with XmlSerializer, using the object's runtime type when
 * writing and T when reading. The two subclasses differ only in the content type they report.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Siesta.Serializers
{
    /// <summary>
    /// XML bodies through XmlSerializer
    /// </summary>
    public class SerializerXml : ISiestaSerializer
    {
        public virtual string ContentType
        {
            get { return "application/xml"; }
        }

        public string Serialize(object obj)
        {
            if (obj == null) return null;

            using (var stream = new MemoryStream())
            {
                // UTF8Encoding(false) writes no byte-order mark, so the decoded text does not
                // start with U+FEFF.
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    // The writer is disposed before ToArray so that its buffered output reaches
                    // the stream.
                    new XmlSerializer(obj.GetType()).Serialize(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public T Deserialize<T>(string body) where T : class
        {
            using (var reader = new StringReader(body))
            {
                return new XmlSerializer(typeof(T)).Deserialize(reader) as T;
            }
        }
    }

    /// <summary>
    /// application/xml bodies
    /// </summary>
    public class SerializerApplicationXml : SerializerXml
    {
    }

    /// <summary>
    /// text/xml bodies
    /// </summary>
    public class SerializerTextXml : SerializerXml
    {
        public override string ContentType
        {
            get { return "text/xml"; }
        }
    }
}
