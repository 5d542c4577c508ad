/*
 * Drives the Showcase native library through an IShowcaseComLibWrapper. Initialize registers one
 * callback, then initializes the library with XML built from the account settings; only after that
 * do the command methods run. Each command is serialized to XML and sent as event 1, and the
 * returned ANSI XML is parsed into the matching result type. Any nonzero return or result code
 * becomes a ShowcaseException. IsInitialized gates the commands and Dispose, which closes the
 * library once.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Extensions.Logging;

namespace Elvafen.Int.WinnerDesign.Client
{
    public sealed class ShowcaseClient : IShowcaseClient, IDisposable
    {
        private readonly IShowcaseComLibWrapper _comlib;
        private readonly ILogger<ShowcaseClient> _logger;
        /// <summary>
        /// Holding the delegate in a field keeps one instance, reachable for the client's lifetime,
        /// that the native library can call through its function pointer.
        /// </summary>
        private readonly ShowcaseComLib.CallbackFunc _callbackFunc;

        public ShowcaseClient(IShowcaseComLibWrapper showcaseComLib, ILogger<ShowcaseClient> logger)
        {
            _comlib = showcaseComLib;
            _logger = logger;
            _callbackFunc = HandleCallback;
        }

        /// <summary>
        /// Set once the callback is registered and never reset, so a repeated Initialize, even
        /// after a failed one, registers only once.
        /// </summary>
        private bool IsCallbackRegistered { get; set; }

        public bool IsInitialized { get; private set; }

        private void CallRegisterCallback()
        {
            int result = _comlib.RegisterCallback(_callbackFunc);

            if (result != 0)
            {
                throw new ShowcaseException(result, "Failed to register callback");
            }

            _logger.LogInformation("Callback registered");
        }

        private void CallInitShowcaseCom(string logFolder, ShowcaseComLibInitData initData)
        {
            var initDataXml = initData.ToXml();
            // The client id is fixed; any nonzero return throws with that code.
            int result = _comlib.InitShowcaseCom("ERP_INTEGRATION", logFolder, initDataXml);

            if (result != 0)
            {
                throw new ShowcaseException(result);
            }
        }

        private static ShowcaseComLibInitData ConstructInitData(string email, string password, string exportFolder)
        {
            // The password is sent as Base64 of its UTF-8 bytes; for example "abc" (bytes 61 62
            // 63) becomes "YWJj".
            var encodedPassword = Convert.ToBase64String(Encoding.UTF8.GetBytes(password));

            // The email serves as both cloud account and login name, and ComputerName is the local
            // machine's name.
            var settings = new ShowcaseComLibInitData
            {
                    Account = new ShowcaseComLibInitDataAccountNode
                    {
                            CloudAccount = email,
                            CloudPassword = encodedPassword,
                            LoginName = email,
                            ComputerName = Environment.MachineName,
                            LanguageId = "EN",
                            AlternativeType = "1",
                    },
                    Settings = new ShowcaseComLibInitDataSettingsNode
                    {
                            EnableBrowser = "FALSE",
                            ExportFolder = exportFolder,
                            ValidateSessionAuto = "TRUE",
                    },
            };
            return settings;
        }

        private TResult CallSendCommand<TCommand, TResult>(TCommand command)
            where TCommand : ShowcaseComLibCommand
            where TResult : ShowcaseComLibResult<TCommand>
        {
            var commandXml = Serde.SerializeXml(command);
            // Event id 1 carries every command; the native result pointer is copied to a managed
            // string right away.
            var resultXmlPtr = Marshal.PtrToStringAnsi(_comlib.SendCommand(1, commandXml));
            var result = Serde.DeserializeXml<TResult>(resultXmlPtr);

            // A zero ResultCode means success; anything else is thrown with the service's code and
            // message.
            if (result.ResultCode != 0)
            {
                throw new ShowcaseException(result.ResultCode, result.ResultMessage);
            }

            return result;
        }

        private void CallCloseShowcaseCom()
        {
            _comlib.CloseShowcaseCom();
        }

        /// <summary>
        /// Callbacks are acknowledged by echoing the event id back; no event is otherwise handled.
        /// </summary>
        private int HandleCallback(int eventId, nint eventData) => eventId;

        public void Initialize(string email, string password, string logFolder, string exportFolder)
        {
            if (!IsCallbackRegistered)
            {
                CallRegisterCallback();
                IsCallbackRegistered = true;
            }

            var initData = ConstructInitData(email, password, exportFolder);

            CallInitShowcaseCom(logFolder, initData);

            // Set only after InitShowcaseCom returned 0; if either step throws, the flag stays
            // false, so commands are refused and Dispose skips the close.
            IsInitialized = true;
        }

        public void InformCustomer(ShowcaseComLibInformCustomerCommand command)
        {
            // The result is discarded; a nonzero result code still throws inside SendCommand.
            SendCommand<ShowcaseComLibInformCustomerCommand, ShowcaseComLibInformCustomerResult>(command);
        }

        public ShowcaseComLibSetCustomerInfoResult SetCustomerInfo(ShowcaseComLibSetCustomerInfoCommand command)
        {
            return SendCommand<ShowcaseComLibSetCustomerInfoCommand, ShowcaseComLibSetCustomerInfoResult>(command);
        }

        public ShowcaseComLibPublishAlternativeResult PublishAlternative(ShowcaseComLibPublishAlternativeCommand command)
        {
            return SendCommand<ShowcaseComLibPublishAlternativeCommand, ShowcaseComLibPublishAlternativeResult>(
                command);
        }

        private TResult SendCommand<TCommand, TResult>(TCommand command)
            where TCommand : ShowcaseComLibCommand
            where TResult : ShowcaseComLibResult<TCommand>
        {
            if (!IsInitialized)
                throw new WinnerNotInitializedException();

            return CallSendCommand<TCommand, TResult>(command);
        }

        public void Dispose()
        {
            // Close is only called after a successful init, and only once; its return value is
            // ignored.
            if (IsInitialized)
            {
                CallCloseShowcaseCom();
                IsInitialized = false;
            }
        }
    }
}
