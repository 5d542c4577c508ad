/*
 * Wraps the native Winner bridge as a .NET client that must be used in order. BeginInitialize
 * registers HandleCallback once and starts initialization; the bridge then reports success or
 * failure through that callback, which sets IsInitializing and IsInitialized. Drawing commands are
 * serialized to XML and sent only after that. The bridge's open, save-close and stop events update
 * the shared set of open drawings, which is locked because the callback runs on another thread.
 * Every string passes into native code through CallWithAnsiStrings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Elvafen.Int.WinnerDesign.ServiceModel;
using Microsoft.Extensions.Logging;

namespace Elvafen.Int.WinnerDesign.Client
{
    /// <summary>
    /// Drives the design program through its bridge: registers one callback, initializes once,
    /// then sends XML drawing commands and turns the bridge's events into .NET events.
    /// </summary>
    public sealed class WinnerClient : IWinnerClient, IDisposable
    {
        private const string ClientId = "ERP_INTEGRATION";
        private const string WinnerRegKey = @"SOFTWARE\Winner";

        private readonly IWinnerComLibWrapper _comlib;
        private readonly ILogger<WinnerClient> _logger;
        /// <summary>
        /// Created once in the constructor and kept in this field, so the delegate handed to
        /// RegisterCallback stays referenced for as long as the client lives.
        /// </summary>
        private readonly WinnerComLib.CallbackFunc _callbackFunc;
        /// <summary>
        /// Names of the drawings the bridge reported open and not yet closed.
        /// </summary>
        private readonly HashSet<string> _openDrawings = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Copied from the settings by BeginInitialize; until then it holds the enum's default
        /// value.
        /// </summary>
        private IMode _mode;

        public event EventHandler? Initialized;
        public event EventHandler? InitializationFailed;
        public event EventHandler<CreateOpenEventArgs>? CreateOpen;
        public event EventHandler<SaveCloseEventArgs>? SaveClose;
        public event EventHandler<BackupEventArgs>? Backup;

        public WinnerClient(IWinnerComLibWrapper winnerComLib, ILogger<WinnerClient> logger)
        {
            _comlib = winnerComLib;
            _logger = logger;
            _callbackFunc = HandleCallback;
        }

        private bool IsCallbackRegistered { get; set; }

        public bool IsInitializing { get; private set; }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// In Multiple mode any number of drawings may be open; otherwise a create or open is
        /// refused while the bridge still reports a drawing open.
        /// </summary>
        public bool CanOpenDrawing => _mode == IMode.Multiple || !HasOpenDrawing;

        public bool HasOpenDrawing
        {
            get
            {
                // Locked because HandleCallback changes the set from the bridge's thread.
                lock (_openDrawings)
                {
                    return _openDrawings.Count > 0;
                }
            }
        }

        /// <summary>
        /// A nonzero answer from the bridge means installed; the second pointer is IntPtr.Zero
        /// because only the registry key is passed.
        /// </summary>
        public bool IsWinnerInstalled()
            => CallWithAnsiStrings(WinnerRegKey, null, (regKey, _) => _comlib.IsWinnerInstalled(regKey)) != 0;

        public void BeginInitialize(WinnerInitSettings? settings = null)
        {
            if (IsInitializing) { throw new WinnerInitializingException(); }
            if (IsInitialized) { throw new WinnerInitializedException(); }

            settings ??= WinnerInitSettings.Default;

            // The callback is registered only once per client, even if initialization is retried.
            if (!IsCallbackRegistered)
            {
                var registered = _comlib.RegisterCallback(_callbackFunc);
                if (registered != 0)
                {
                    throw new WinnerException(registered);
                }
                IsCallbackRegistered = true;
            }

            // Stored before the call, so CanOpenDrawing uses the same mode the bridge is started
            // with.
            _mode = settings.IMode;
            // Booleans format as True or False and IMode as its enum name, e.g. "/IMode=Multiple
            // /Showcase=True". A proxy supplies its own leading space, as in " /Proxy=host",
            // because the Showcase part ends without one.
            var commandLine = $"/QuantityAccuracy={settings.QuantityAccuracy} /AsciiPriceAccuracy={settings.AsciiPriceAccuracy} " +
                $"/ProfitCalculationMode={settings.ProfitCalculationMode} /IMode={settings.IMode} /Showcase={settings.IsShowcaseEnabled}" +
                (settings.Proxy is null ? "" : $" /Proxy={settings.Proxy}");

            // Set before the call, since the bridge may report the outcome before it returns.
            IsInitializing = true;
            var result = CallWithAnsiStrings(ClientId, commandLine, (clientId, line) => _comlib.InitWinnerCom(clientId, line));
            // A nonzero code is an immediate failure: IsInitializing is cleared so a later
            // BeginInitialize is not rejected, and that retry reuses the callback already
            // registered.
            if (result != 0)
            {
                IsInitializing = false;
                throw new WinnerException(result);
            }
        }

        public void CreateDrawing(DrawingInfo drawing)
        {
            SendDrawingCommand(WinnerComLibDrawingCommand.Create(drawing));
        }

        public void OpenDrawing(DrawingInfo drawing, bool readOnly = false)
        {
            SendDrawingCommand(WinnerComLibDrawingCommand.Open(drawing, readOnly));
        }

        /// <summary>
        /// True when the bridge brought the named open drawing to the front.
        /// </summary>
        public bool ActivateDrawing(string drawingName)
        {
            // Only initialization is required; unlike SendDrawingCommand, this does not check
            // CanOpenDrawing.
            if (!IsInitialized) { throw new WinnerNotInitializedException(); }

            return CallWithAnsiStrings(drawingName, null, (name, _) => _comlib.SendCommand(WinnerComLibEventId.ActivateDrawing, name)) == 0;
        }

        private void SendDrawingCommand(WinnerComLibDrawingCommand command)
        {
            if (!IsInitialized) { throw new WinnerNotInitializedException(); }
            // Applies to both create and open. The open-drawing set is not changed here, so a
            // drawing counts as open only once the bridge reports DrawingOpened.
            if (!CanOpenDrawing) { throw new WinnerDrawingOpenException(); }

            var commandXml = Serde.SerializeXml(command);
            var result = CallWithAnsiStrings(commandXml, null, (xml, _) => _comlib.SendCommand(WinnerComLibEventId.DrawingCommand, xml));
            if (result != 0)
            {
                throw new WinnerException(result);
            }
        }

        /// <summary>
        /// Hands the strings to native code as ANSI pointers and frees them after the call.
        /// </summary>
        private static int CallWithAnsiStrings(string first, string? second, Func<IntPtr, IntPtr, int> call)
        {
            var firstPtr = Marshal.StringToHGlobalAnsi(first);
            // A null second string is passed as IntPtr.Zero and never allocated, so the finally
            // block frees only what was allocated.
            var secondPtr = second is null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(second);
            try
            {
                return call(firstPtr, secondPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(firstPtr);
                if (secondPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(secondPtr);
                }
            }
        }

        /// <summary>
        /// Runs on the bridge's own thread. Exceptions are logged and answered with -1, since they
        /// must not cross back into native code.
        /// </summary>
        private int HandleCallback(int eventId, IntPtr eventData)
        {
            try
            {
                // The cases that parse data expect XML to be present; if parsing throws, the catch
                // below answers -1.
                var data = eventData == IntPtr.Zero ? null : Marshal.PtrToStringAnsi(eventData);
                switch (eventId)
                {
                    case WinnerComLibEventId.Initialized:
                        IsInitializing = false;
                        IsInitialized = true;
                        Initialized?.Invoke(this, EventArgs.Empty);
                        break;
                    case WinnerComLibEventId.InitializationFailed:
                        IsInitializing = false;
                        InitializationFailed?.Invoke(this, EventArgs.Empty);
                        break;
                    case WinnerComLibEventId.DrawingOpened:
                        var opened = Serde.DeserializeXml<WinnerComLibReceivedEvent>(data!)!.Drawing;
                        // The set is updated before the event is raised, so handlers already see
                        // the drawing as open. Names differing only in case count as one entry.
                        lock (_openDrawings) { _openDrawings.Add(opened.OutputFileName); }
                        CreateOpen?.Invoke(this, new CreateOpenEventArgs { OutputFolder = opened.OutputFolder, OutputFileName = opened.OutputFileName });
                        break;
                    case WinnerComLibEventId.DrawingSaveClose:
                        // Unlike the other drawing events, an unreadable payload is answered with
                        // -10 and raises no SaveClose event.
                        if (!WinnerComLibReceivedEvent.TryDeserializeXml(data!, out var saved))
                        {
                            _logger.LogWarning("Unreadable save event {0}", data);
                            return -10;
                        }
                        // The drawing is removed only when Closed reads TRUE, so a save without
                        // close leaves it counted as open.
                        var closed = IsTrue(saved.Drawing.Closed);
                        if (closed)
                        {
                            lock (_openDrawings) { _openDrawings.Remove(saved.Drawing.OutputFileName); }
                        }
                        SaveClose?.Invoke(this, new SaveCloseEventArgs
                        {
                            SaveChanges = IsTrue(saved.Drawing.Save),
                            Closed = closed,
                            OutputFolder = saved.Drawing.OutputFolder,
                            OutputFileName = saved.Drawing.OutputFileName,
                        });
                        break;
                    case WinnerComLibEventId.DrawingBackup:
                        var backup = Serde.DeserializeXml<WinnerComLibReceivedEvent>(data!)!.Drawing;
                        Backup?.Invoke(this, new BackupEventArgs { OutputFolder = backup.OutputFolder, OutputFileName = backup.OutputFileName });
                        break;
                    case WinnerComLibEventId.ProcessStopped:
                        // The whole set is emptied, and SaveClose is raised once with Recover set
                        // and no folder or file name.
                        lock (_openDrawings) { _openDrawings.Clear(); }
                        SaveClose?.Invoke(this, new SaveCloseEventArgs { Recover = true });
                        break;
                    default:
                        // Unknown ids are only logged, and the callback still answers 0.
                        _logger.LogWarning("Unknown event id {0}", eventId);
                        break;
                }
                return 0;
            }
            catch (Exception ex)
            {
                // This also catches exceptions from event subscribers. Changes made before the
                // event was raised, such as to the open-drawing set, stay in place.
                _logger.LogError(ex, "Winner callback");
                return -1;
            }
        }

        /// <summary>
        /// Matching ignores case, so "true" counts as true, while null or "1" counts as false.
        /// </summary>
        private static bool IsTrue(string value) => string.Equals(value, "TRUE", StringComparison.OrdinalIgnoreCase);

        public void Dispose()
        {
            // CloseWinnerCom is called only after the bridge reported Initialized; a client that
            // is still initializing or never started closes nothing.
            if (IsInitialized)
            {
                _comlib.CloseWinnerCom();
            }
        }
    }
}
