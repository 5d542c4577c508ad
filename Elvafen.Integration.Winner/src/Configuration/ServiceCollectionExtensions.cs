/*
 * Registers options of type T bound to a configuration section, together with a transient
 * IWritableOptions<T> that can write that section back to a JSON file.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Elvafen.Integration.Winner.Configuration
{
    public static class ServiceCollectionExtensions
    {
        public static void ConfigureWritable<T>(this IServiceCollection services, IConfigurationSection section, string file = "appsettings.json") where T : class, new()
        {
            services.Configure<T>(section);
            // Each resolution builds a fresh WritableOptions over the shared options monitor. Only
            // section.Key, the last segment of the section path, is passed, so Update reads and
            // writes a top-level JSON property of that name.
            services.AddTransient<IWritableOptions<T>>(provider =>
                {
                    // Update calls Reload, so the registered IConfiguration must be an
                    // IConfigurationRoot; any other kind makes this cast throw
                    // InvalidCastException when the service is resolved.
                    var configuration = (IConfigurationRoot)provider.GetService<IConfiguration>();
                    return new WritableOptions<T>(
                        provider.GetService<IOptionsMonitor<T>>(),
                        configuration,
                        section.Key,
                        file);
                });
        }
    }
}
