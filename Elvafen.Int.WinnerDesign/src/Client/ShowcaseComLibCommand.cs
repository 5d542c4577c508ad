using System.Xml.Serialization;

namespace Elvafen.Int.WinnerDesign.Client
{
    /// <summary>
    /// A command sent to ShowcaseComLib; each kind serializes under its own root element, which
    /// tells the service what to do.
    /// </summary>
    public abstract class ShowcaseComLibCommand
    {
    }

    [XmlRoot(ElementName = "InformCustomer")]
    public sealed class ShowcaseComLibInformCustomerCommand : ShowcaseComLibCommand
    {
    }

    [XmlRoot(ElementName = "SetCustomerInfo")]
    public sealed class ShowcaseComLibSetCustomerInfoCommand : ShowcaseComLibCommand
    {
    }

    [XmlRoot(ElementName = "PublishAlternative")]
    public sealed class ShowcaseComLibPublishAlternativeCommand : ShowcaseComLibCommand
    {
    }

    /// <summary>
    /// Every answer of SendCommand shares this Result root, so any result parses as this type.
    /// </summary>
    [XmlRoot(ElementName = "Result")]
    public class ShowcaseComLibResult
    {
        [XmlElement(ElementName = "ResultCode")] public int ResultCode { get; set; }
        [XmlElement(ElementName = "ResultMessage")] public string? ResultMessage { get; set; }
    }

    /// <summary>
    /// The answer to one kind of command.
    /// </summary>
    public class ShowcaseComLibResult<TCommand> : ShowcaseComLibResult where TCommand : ShowcaseComLibCommand
    {
    }

    [XmlRoot(ElementName = "Result")]
    public sealed class ShowcaseComLibInformCustomerResult : ShowcaseComLibResult<ShowcaseComLibInformCustomerCommand>
    {
    }

    [XmlRoot(ElementName = "Result")]
    public sealed class ShowcaseComLibSetCustomerInfoResult : ShowcaseComLibResult<ShowcaseComLibSetCustomerInfoCommand>
    {
    }

    [XmlRoot(ElementName = "Result")]
    public sealed class ShowcaseComLibPublishAlternativeResult : ShowcaseComLibResult<ShowcaseComLibPublishAlternativeCommand>
    {
    }
}
