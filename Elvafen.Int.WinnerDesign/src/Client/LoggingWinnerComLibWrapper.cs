/*
 * Adds logging around a Winner native-library wrapper without changing arguments, results or
 * exceptions. Each public method logs Information lines before and after delegating to the inner
 * wrapper. Arguments are logged at Debug only when Debug is enabled. Any exception is logged, then
 * rethrown. Most string arguments arrive as native pointers, which are read as ANSI strings solely
 * for the Debug line and then passed on as the same pointer. RegisterCallback registers a logging
 * lambda around the caller's delegate and keeps it in a list so it stays reachable while native
 * code may call it.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;

namespace Elvafen.Int.WinnerDesign.Client
{
    public sealed class LoggingWinnerComLibWrapper : IWinnerComLibWrapper
    {
        private readonly IWinnerComLibWrapper _inner;
        private readonly ILogger<LoggingWinnerComLibWrapper> _logger;
        /// <summary>
        /// Holds every lambda passed to the inner RegisterCallback; native code keeps only a
        /// function pointer, so this reference stops the garbage collector from collecting a
        /// delegate that may still be called. Nothing is removed, so the list grows by one per
        /// registration.
        /// </summary>
        private readonly System.Collections.Generic.List<WinnerComLib.CallbackFunc> _wrappedFuncs = new(1);

        public LoggingWinnerComLibWrapper(IWinnerComLibWrapper inner, ILogger<LoggingWinnerComLibWrapper> logger)
        {
            _inner = inner;
            _logger = logger;
        }

        public int IsWinnerInstalled(nint winnerRegKey)
        {
            _logger.LogInformation("Calling IsWinnerInstalled");

            if (_logger.IsEnabled(LogLevel.Debug))
            {
                // The pointer is decoded only after the IsEnabled check, so native memory is not
                // read at higher log levels; the inner wrapper still receives the original
                // pointer.
                var winnerRegKeyStr = Marshal.PtrToStringAnsi(winnerRegKey);
                _logger.LogDebug("IsWinnerInstalled winnerRegKey={0}", winnerRegKeyStr);
            }

            int result;
            try
            {
                result = _inner.IsWinnerInstalled(winnerRegKey);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "IsWinnerInstalled");
                // throw; keeps the original stack trace, so the failure is logged here once and
                // reaches the caller unchanged.
                throw;
            }

            _logger.LogInformation("Completed IsWinnerInstalled result={0}", result);

            return result;
        }

        public int RegisterCallback(WinnerComLib.CallbackFunc func)
        {
            _logger.LogInformation("Calling RegisterCallback");

            // The inner wrapper gets the wrapped lambda, so each native callback is logged before
            // the caller's handler runs; func itself is reachable only through the closure.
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
                throw;
            }

            _logger.LogInformation("Completed RegisterCallback result={0}", result);

            return result;
        }

        private WinnerComLib.CallbackFunc WrapHandler(WinnerComLib.CallbackFunc func) =>
            (eventId, eventData) =>
            {
                _logger.LogInformation("Received CallbackFunc");

                if (_logger.IsEnabled(LogLevel.Debug))
                {
                    var eventDataStr = Marshal.PtrToStringAnsi(eventData);
                    _logger.LogDebug("CallbackFunc eventId={0}, eventData={1}", eventId, eventDataStr);
                }

                int alterRecoverResult;
                try
                {
                    // Whatever the handler returns goes straight back to the native caller; an
                    // exception from it is logged and rethrown.
                    alterRecoverResult = func(eventId, eventData);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "CallbackFunc");
                    throw;
                }

                return alterRecoverResult;
            };

        public int InitWinnerCom(nint clientId, nint commandLine)
        {
            _logger.LogInformation("Calling InitWinnerCom");

            if (_logger.IsEnabled(LogLevel.Debug))
            {
                // Both pointers are read as ANSI strings just for this log line; the call below
                // passes the original pointers.
                var clientIdStr = Marshal.PtrToStringAnsi(clientId);
                var commandLineStr = Marshal.PtrToStringAnsi(commandLine);
                _logger.LogDebug("InitWinnerCom clientId={0}, commandLine={1}", clientIdStr, commandLineStr);
            }

            int result;
            try
            {
                result = _inner.InitWinnerCom(clientId, commandLine);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "InitWinnerCom");
                throw;
            }

            _logger.LogInformation("Completed InitWinnerCom result={0}", result);

            return result;
        }

        public int SendCommand(int eventId, nint eventData)
        {
            _logger.LogInformation("Calling SendCommand");

            if (_logger.IsEnabled(LogLevel.Debug))
            {
                var eventDataStr = Marshal.PtrToStringAnsi(eventData);
                _logger.LogDebug("SendCommand eventId={0}, eventData={1}", eventId, eventDataStr);
            }

            int result;
            try
            {
                result = _inner.SendCommand(eventId, eventData);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "SendCommand");
                throw;
            }

            // Unlike the Showcase SendCommand, this returns a plain int status, so the result is
            // logged directly without reading any native memory.
            _logger.LogInformation("Completed SendCommand result={0}", result);

            return result;
        }

        public int CloseWinnerCom()
        {
            _logger.LogInformation("Calling CloseWinnerCom");

            int result;
            try
            {
                result = _inner.CloseWinnerCom();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "CloseWinnerCom");
                throw;
            }

            _logger.LogInformation("Completed CloseWinnerCom result={0}", result);

            return result;
        }
    }
}
