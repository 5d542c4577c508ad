/*
 * Converts objects to and from XML text with XmlSerializer, building a new serializer on each
 * call. SerializeXml uses the object's runtime type, so a subclass writes its own members.
 * DeserializeXml returns default when the parsed object is not a T.
 */
using System.IO;
using System.Xml.Serialization;

namespace Elvafen.Int.WinnerDesign.Client
{
    public static class Serde
    {
        public static string SerializeXml(object o)
        {
            using var sw = new StringWriter();
            var xsSubmit = new XmlSerializer(o.GetType());
            xsSubmit.Serialize(sw, o);
            return sw.ToString();
        }

        public static T? DeserializeXml<T>(string xml)
        {
            using var sr = new StringReader(xml);
            var xsSubmit = new XmlSerializer(typeof(T));
            var x = xsSubmit.Deserialize(sr);
            return x is T t ? t : default;
        }
    }
}
