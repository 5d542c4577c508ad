/*
 * Defines the XML shape of the Showcase initialization data and writes it out. ToXml serializes a
 * Showcase root holding Account and Settings elements. It writes through a writer whose encoding
 * is UTF-8 and uses an empty namespace mapping.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Elvafen.Int.WinnerDesign.Client
{
    public sealed class Utf8StringWriter : StringWriter
    {
        /// <summary>
        /// XmlSerializer writes the writer's encoding into the XML declaration; a plain
        /// StringWriter reports UTF-16, so this override makes the declaration say utf-8 while the
        /// text stays a .NET string.
        /// </summary>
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
            var ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding its
            // default xsi and xsd namespace declarations to the root element.
            ns.Add("", "");
            var xsSubmit = new XmlSerializer(this.GetType());
            xsSubmit.Serialize(sw, this, ns);
            return sw.ToString();
        }
    }

    /// <summary>
    /// The cloud account the service signs in with; the password arrives Base64 encoded.
    /// </summary>
    public sealed class ShowcaseComLibInitDataAccountNode
    {
        /// <summary>
        /// Each property serializes as a child element named after it.
        /// </summary>
        public string CloudAccount { get; set; } = null!;
        public string CloudPassword { get; set; } = null!;
        public string LoginName { get; set; } = null!;
        public string ComputerName { get; set; } = null!;
        public string LanguageId { get; set; } = null!;
        public string AlternativeType { get; set; } = null!;
    }

    /// <summary>
    /// Service switches, written as the TRUE/FALSE strings the service reads.
    /// </summary>
    public sealed class ShowcaseComLibInitDataSettingsNode
    {
        public string EnableBrowser { get; set; } = null!;
        public string ExportFolder { get; set; } = null!;
        public string ValidateSessionAuto { get; set; } = null!;
    }
}
