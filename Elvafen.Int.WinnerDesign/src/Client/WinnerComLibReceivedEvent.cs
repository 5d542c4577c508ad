using System;
using System.Xml.Serialization;
using Elvafen.Int.WinnerDesign.ServiceModel;

namespace Elvafen.Int.WinnerDesign.Client;

/// <summary>
/// Never instantiated by WinnerCOMLib.
/// Only used for deserialization of incoming events.
/// These classes are mutable, because they need the constructor to be parameterless.
/// </summary>
[XmlRoot(ElementName = "Winner")]
public sealed class WinnerComLibReceivedEvent
{
    [XmlElement(ElementName = "Drawing")] public WinnerComLibReceivedEventDrawing Drawing { get; set; }

    /// <summary>
    /// Succeeds only when both the Save and Closed attributes are present; any parse exception is
    /// swallowed and reported as false.
    /// </summary>
    public static bool TryDeserializeXml(string xml, out WinnerComLibReceivedEvent e)
    {
        try
        {
            e = Serde.DeserializeXml<WinnerComLibReceivedEvent>(xml);

            // An event missing either attribute still yields a deserialized object in e, although
            // false is returned.
            return e != null && e.Drawing != null && !String.IsNullOrEmpty(e.Drawing.Save) && !String.IsNullOrEmpty(e.Drawing.Closed);
        }
        catch
        {
            e = null;
            return false;
        }
    }

    public sealed class WinnerComLibReceivedEventDrawing
    {
        /// <summary>
        /// Kept as raw strings; no boolean parsing happens here.
        /// </summary>
        [XmlAttribute(AttributeName = "Closed")] public string Closed { get; set; }
        [XmlAttribute(AttributeName = "Save")] public string Save { get; set; }
        [XmlElement(ElementName = "OutputFolder")] public string OutputFolder { get; set; }
        [XmlElement(ElementName = "OutputFileName")] public string OutputFileName { get; set; }
    }
}
