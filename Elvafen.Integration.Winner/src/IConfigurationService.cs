/*
 * Contract for checking, reading and saving a url and token pair; TestAndWriteConfigurationAsync
 * takes both values, and ConfigurationChanged lets listeners react when they change.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace Elvafen.Integration.Winner
{
    public interface IConfigurationService
    {
        event EventHandler ConfigurationChanged;
        bool HasConfiguration();
        (string url, string token) ReadConfiguration();
        Task TestAndWriteConfigurationAsync(string url, string token);
    }
}
