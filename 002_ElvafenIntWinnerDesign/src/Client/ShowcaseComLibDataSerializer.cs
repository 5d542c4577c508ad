using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Elvafen.Int.WinnerDesign.Client
{
    /// <summary>
    /// Reports UTF-8 so the serializer writes encoding="utf-8" in the XML declaration instead of
    /// UTF-16.
    /// </summary>
    public sealed class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding => Encoding.UTF8;
    }

    [XmlRoot(ElementName = "Showcase")]
    public sealed class ShowcaseComLibInitData
    {
        [XmlElement(ElementName = "Account")]
        public ShowcaseComLibInitDataAccountNode Account { get; set; } = null!;

        [XmlElement(ElementName = "Settings")]
        public ShowcaseComLibInitDataSettingsNode Settings { get; set; } = null!;

        public string ToXml()
        {
            using Utf8StringWriter sw = new();
            // An empty prefix-to-namespace mapping stops the serializer writing its default xsi
            // and xsd namespace attributes on the root.
            var ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            var xsSubmit = new XmlSerializer(this.GetType());
            xsSubmit.Serialize(sw, this, ns);
            return sw.ToString();
        }
    }
}
