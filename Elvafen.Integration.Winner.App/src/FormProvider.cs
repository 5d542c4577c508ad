using System;
using System.Windows.Forms;

using Microsoft.Extensions.DependencyInjection;

namespace Elvafen.Integration.Winner.App
{
    /// <summary>
    /// Takes the forms from the service provider, where they are registered.
    /// </summary>
    public sealed class FormProvider : IFormProvider
    {
        private readonly IServiceProvider _services;

        public FormProvider(IServiceProvider services)
        {
            _services = services;
        }

        public T Get<T>(bool prepared = false) where T : Form
        {
            var form = _services.GetRequiredService<T>();
            if (prepared && !form.IsHandleCreated)
            {
                // Reading Handle creates the window without showing it.
                _ = form.Handle;
            }
            return form;
        }
    }
}
