/*
 * Defines the XML shapes of the drawing command. A Drawing node holds file paths, has Command,
 * OpenMode and ViewMode attributes, and contains an Information node. Information holds project
 * names plus Branch and Customer wrappers, each of which contains an Address that can nest a
 * Contact. XmlSerializer writes each property under the element or attribute name given in its
 * attribute, so those names are the wire format: a C# property can be renamed, but changing an
 * ElementName changes the XML. Properties left null are omitted from the serialized output.
 */
using System;
using System.Xml.Serialization;

namespace Elvafen.Int.WinnerDesign.Client
{
    /// <summary>
    /// When a Contact is nested in an address, its element name comes from the parent's XmlElement;
    /// XmlRoot applies only when this type is serialized on its own.
    /// </summary>
    [XmlRoot(ElementName = "Contact")]
    public sealed class WinnerComLibContactNode
    {
        [XmlElement(ElementName = "Name")] public String Name { get; set; }
        [XmlElement(ElementName = "Title")] public String Title { get; set; }
        [XmlElement(ElementName = "Phone")] public String Phone { get; set; }
        [XmlElement(ElementName = "SurName")] public String SurName { get; set; }
        [XmlElement(ElementName = "FirstName")] public String FirstName { get; set; }
    }

    /// <summary>
    /// The same address shape serves both Branch and Customer, so any change to it affects both
    /// blocks.
    /// </summary>
    [XmlRoot(ElementName="Address")]
    public sealed class WinnerComLibAddressNode {
        [XmlElement(ElementName="FullName")] public String FullName { get; set; }
        [XmlElement(ElementName="Title")] public String Title { get; set; }
        [XmlElement(ElementName="Addr")] public String Addr { get; set; }
        [XmlElement(ElementName="ZIP")] public String ZIP { get; set; }
        [XmlElement(ElementName="Post")] public String Post { get; set; }
        [XmlElement(ElementName="Phone")] public String Phone { get; set; }
        [XmlElement(ElementName = "Mobile")] public String Mobile { get; set; }
        [XmlElement(ElementName = "EMail")] public String EMail { get; set; }
        [XmlElement(ElementName = "SurName")] public String SurName { get; set; }
        [XmlElement(ElementName = "FirstName")] public String FirstName { get; set; }
        [XmlElement(ElementName = "RegNr")] public String RegNr { get; set; }
        /// <summary>
        /// A nested Contact gives an address its own person block, with fields separate from the
        /// address's own name and phone fields.
        /// </summary>
        [XmlElement(ElementName = "Contact")] public WinnerComLibContactNode Contact { get; set; }
        [XmlElement(ElementName = "Fax")] public String Fax { get; set; }
    }

    /// <summary>
    /// A wrapper whose only job is to place the address inside a Branch element.
    /// </summary>
    [XmlRoot(ElementName="Branch")]
    public sealed class WinnerComLibBranchNode {
        [XmlElement(ElementName="Address")] public WinnerComLibAddressNode Address { get; set; }
    }

    /// <summary>
    /// Like Branch, but it wraps the address in a Customer element.
    /// </summary>
    [XmlRoot(ElementName="Customer")]
    public sealed class WinnerComLibCustomerNode {
        [XmlElement(ElementName="Address")] public WinnerComLibAddressNode Address { get; set; }
    }

    [XmlRoot(ElementName="Information")]
    public sealed class WinnerComLibInformationNode {
        [XmlElement(ElementName = "ProjectName")] public String ProjectName { get; set; }
        [XmlElement(ElementName="ProjectContractNum")] public String ProjectContractNum { get; set; }
        [XmlElement(ElementName="MilieuName")] public String MilieuName { get; set; }
        [XmlElement(ElementName="AlternativeName")] public String AlternativeName { get; set; }
        [XmlElement(ElementName = "QuotationOfferNr")] public String QuotationOfferNr { get; set; }
        [XmlElement(ElementName="DesignerName")] public String DesignerName { get; set; }
        [XmlElement(ElementName="Branch")] public WinnerComLibBranchNode Branch { get; set; }
        [XmlElement(ElementName="Customer")] public WinnerComLibCustomerNode Customer { get; set; }
    }

    /// <summary>
    /// Command, OpenMode and ViewMode are written as attributes of Drawing; the paths and
    /// Information are written as child elements.
    /// </summary>
    [XmlRoot(ElementName="Drawing")]
    public sealed class WinnerComLibDrawingNode {
        [XmlElement(ElementName="InputDrawing")] public String InputDrawing { get; set; }
        [XmlElement(ElementName="OutputFolder")] public String OutputFolder { get; set; }
        [XmlElement(ElementName="OutputFileName")] public String OutputFileName { get; set; }
        [XmlElement(ElementName = "OutputPrintoutsFolder")] public String OutputPrintoutsFolder { get; set; }
        [XmlElement(ElementName = "DefaultExportImportFolder")] public String DefaultExportImportFolder { get; set; }
        [XmlElement(ElementName="Information")] public WinnerComLibInformationNode Information { get; set; }
        [XmlAttribute(AttributeName="Command")] public String Command { get; set; }
        [XmlAttribute(AttributeName="OpenMode")] public String OpenMode { get; set; }
        [XmlAttribute(AttributeName = "ViewMode")] public String ViewMode { get; set; }
    }
}
