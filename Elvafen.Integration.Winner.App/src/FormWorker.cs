using System;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner.App
{
    public sealed class FormWorker
    {
        private readonly ILogger<FormWorker> _logger;
        private readonly IFormProvider _formProvider;

        public FormWorker(ILogger<FormWorker> logger, IFormProvider formProvider)
        {
            _logger = logger;
            _formProvider = formProvider;
        }

        public void Run()
        {
            _logger.LogInformation("application setup.");
            // These settings must be applied before the first form is created, so they come before
            // the form is fetched.
#if NETCOREAPP
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Exceptions on the UI thread are routed to ThreadException instead of ending the
            // process; non-UI exceptions still reach the AppDomain handler.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            Application.ThreadException += OnThreadException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

            _logger.LogInformation("Starting create.");

            using (var form = _formProvider.Get<MainForm>(prepared: true))
            {
                _logger.LogInformation("application run.");
                // Blocks on the message loop until the main form closes.
                Application.Run(form);
            }
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.ExceptionObject);
        }

        private void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
        }

        private void HandleUnhandledException(object o)
        {
            // ExceptionObject may be a non-Exception value; such values are dropped without
            // logging.
            if (o is Exception exception)
                _logger.LogError(exception.ToString());
        }
    }
}
