/*
 * Contract for a disposable Showcase client. It is initialized with credentials and folders, then
 * informs customers, sets customer info and publishes alternatives, using command and result types
 * from the client namespace. Because it is marked obsolete, each use is flagged with the
 * attribute's message.
 */
using System;
using Elvafen.Int.WinnerDesign.Client;
using Elvafen.Int.WinnerDesign.ServiceModel;

namespace Elvafen.Int.WinnerDesign;

[Obsolete("Unfinished. Needs to not depend on client types. No point until we get the new version of ShowcaseComLib.dll as things may need to change")]
public interface IShowcaseClient : IDisposable
{
    void Initialize(String email, String password, String logFolder, String exportFolder);
    
    Boolean IsInitialized { get; }
    
    void InformCustomer(ShowcaseComLibInformCustomerCommand command);

    ShowcaseComLibSetCustomerInfoResult SetCustomerInfo(ShowcaseComLibSetCustomerInfoCommand command);

    ShowcaseComLibPublishAlternativeResult PublishAlternative(ShowcaseComLibPublishAlternativeCommand command);
}
