/*
 * Serializes a Winner initialization request to XML under a Winner root element, with optional
 * settings whose ShouldSerialize properties report whether each value is set.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Elvafen.Integration.Winner.Models
{
    [XmlRoot("Winner")]
    public class WinnerInitializationRequest
    {
        public WinnerSettings Settings { get; set; }

        public bool ShouldSerializeSettings => Settings != null;

        public string ToXml()
        {
            var builder = new StringBuilder();
            // An XmlWriter over a StringBuilder declares utf-16 as the encoding in the XML
            // declaration.
            using (var writer = XmlWriter.Create(builder))
            {
                // The serializer is built from the runtime type, so a subclass instance is
                // serialized with its own members.
                var serializer = new XmlSerializer(this.GetType());
                serializer.Serialize(writer, this);
                return builder.ToString();
            }
        }
    }

    [XmlRoot("Settings")]
    public class WinnerSettings
    {
        public int? QuantityAccuracy { get; set; }

        public int? AsciiPriceAccuracy { get; set; }

        public bool ShouldSerializeQuantityAccuracy => QuantityAccuracy != null;

        public bool ShouldSerializeAsciiPriceAccuracy => AsciiPriceAccuracy != null;
    }
}
