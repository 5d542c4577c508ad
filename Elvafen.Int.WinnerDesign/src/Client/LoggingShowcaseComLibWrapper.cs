/*
 * Wraps a Showcase native-library wrapper with logging, passing every call, result and exception
 * through unchanged. Each public method logs an Information line before and after delegating to
 * the inner wrapper. Arguments are logged at Debug only when Debug is enabled. Any exception is
 * logged, then rethrown. RegisterCallback gives the inner wrapper a logging lambda around the
 * caller's delegate and keeps that lambda in a list so native code can go on calling it.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;

namespace Elvafen.Int.WinnerDesign.Client
{
    public sealed class LoggingShowcaseComLibWrapper : IShowcaseComLibWrapper
    {
        private readonly IShowcaseComLibWrapper _inner;
        private readonly ILogger<LoggingShowcaseComLibWrapper> _logger;
        /// <summary>
        /// Each wrapped delegate stays referenced here for the wrapper's lifetime, because native
        /// code holds only a function pointer to it; without a managed reference the garbage
        /// collector could collect the lambda while the library still calls it. Entries are never
        /// removed, so each registration adds one.
        /// </summary>
        private readonly System.Collections.Generic.List<ShowcaseComLib.CallbackFunc> _wrappedFuncs = new(1);

        public LoggingShowcaseComLibWrapper(IShowcaseComLibWrapper inner, ILogger<LoggingShowcaseComLibWrapper> logger)
        {
            _inner = inner;
            _logger = logger;
        }

        public int RegisterCallback(ShowcaseComLib.CallbackFunc func)
        {
            _logger.LogInformation("Calling RegisterCallback");

            // The inner wrapper receives the wrapped lambda rather than func, so every native
            // callback passes through the logging in WrapHandler before reaching the caller's
            // handler.
            var wrappedFunc = WrapHandler(func);
            _wrappedFuncs.Add(wrappedFunc);

            int result;
            try
            {
                result = _inner.RegisterCallback(wrappedFunc);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "RegisterCallback");
                // throw; rethrows the same exception with its original stack trace, so callers see
                // exactly what the inner wrapper raised.
                throw;
            }

            _logger.LogInformation("Completed RegisterCallback result={0}", result);

            return result;
        }

        private ShowcaseComLib.CallbackFunc WrapHandler(ShowcaseComLib.CallbackFunc func) =>
            (eventId, eventData) =>
            {
                _logger.LogInformation("Received CallbackFunc");

                // eventData is a native pointer; it is copied as an ANSI string only when Debug is
                // enabled, so nothing is read at higher log levels.
                if (_logger.IsEnabled(LogLevel.Debug))
                {
                    var eventDataStr = Marshal.PtrToStringAnsi(eventData);
                    _logger.LogDebug("CallbackFunc eventId={0}, eventData={1}", eventId, eventDataStr);
                }

                int alterRecoverResult;
                try
                {
                    // The handler's return value goes back to the native caller unchanged.
                    alterRecoverResult = func(eventId, eventData);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "CallbackFunc");
                    throw;
                }

                return alterRecoverResult;
            };

        public int InitShowcaseCom(string clientId, string logFolder, string initData)
        {
            _logger.LogInformation("Calling InitShowcaseCom");

            if (_logger.IsEnabled(LogLevel.Debug))
            {
                // initData is left out of this line; ShowcaseClient fills it with the account,
                // including the Base64-encoded password.
                _logger.LogDebug("InitShowcaseCom clientId={0}, logFolder={1}", clientId, logFolder);
            }

            int result;
            try
            {
                result = _inner.InitShowcaseCom(clientId, logFolder, initData);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "InitShowcaseCom");
                throw;
            }

            _logger.LogInformation("Completed InitShowcaseCom result={0}", result);

            return result;
        }

        public nint SendCommand(int eventId, string eventData)
        {
            _logger.LogInformation("Calling SendCommand");

            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug("SendCommand eventId={0}, eventData={1}", eventId, eventData);
            }

            nint showcaseResult;
            try
            {
                showcaseResult = _inner.SendCommand(eventId, eventData);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "SendCommand");
                throw;
            }

            // The returned pointer is read as ANSI XML and parsed only for logging, and the same
            // pointer is handed back, so ShowcaseClient reads the string again. If parsing yields
            // null, no completion line is written.
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                var resultXml = Marshal.PtrToStringAnsi(showcaseResult);
                var resultObj = Serde.DeserializeXml<ShowcaseComLibResult>(resultXml);

                if (resultObj is not null)
                {
                    _logger.LogInformation("Completed SendCommand resultCode={0}, resultMessage={1}",
                            resultObj.ResultCode, resultObj.ResultMessage);
                }
            }
            else
            {
                // Without Debug the result XML is not read at all.
                _logger.LogInformation("Completed SendCommand");
            }

            return showcaseResult;
        }

        public int CloseShowcaseCom()
        {
            _logger.LogInformation("Calling CloseShowcaseCom");

            int result;
            try
            {
                result = _inner.CloseShowcaseCom();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "CloseShowcaseCom");
                throw;
            }

            _logger.LogInformation("Completed CloseShowcaseCom result={0}", result);

            return result;
        }
    }
}
