/*
 * Parses Winner's XML reply, a Winner root holding a Drawing element, into objects. Drawing
 * carries the output folder and file name as child elements and Closed and Save as attributes.
 */
using System.IO;
using System.Xml.Serialization;

namespace Elvafen.Integration.Winner.Models
{
    [XmlRoot(ElementName = "Winner")]
    public class WinnerRequestResponse
    {
        [XmlElement(ElementName = "Drawing")]
        public Drawing_output Drawing { get; set; }

        /// <summary>
        /// Deserialize throws InvalidOperationException on malformed XML or an unexpected root
        /// element; absent elements or attributes leave their properties null.
        /// </summary>
        public static WinnerRequestResponse FromXmlString(string s)
        {
            var serializer = new XmlSerializer(typeof(WinnerRequestResponse));
            using (TextReader reader = new StringReader(s))
            {
                return serializer.Deserialize(reader) as WinnerRequestResponse;
            }
        }
    }

    [XmlRoot(ElementName = "Drawing")]
    public class Drawing_output
    {
        [XmlElement(ElementName = "OutputFolder")]
        public string OutputFolder { get; set; }
        [XmlElement(ElementName = "OutputFileName")]
        public string OutputFileName { get; set; }
        /// <summary>
        /// Closed and Save are kept as raw attribute text; nothing here converts them to bool.
        /// </summary>
        [XmlAttribute(AttributeName = "Closed")]
        public string Closed { get; set; }
        [XmlAttribute(AttributeName = "Save")]
        public string Save { get; set; }
    }
}
