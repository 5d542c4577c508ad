using System;
using Microsoft.Extensions.Options;

namespace Elvafen.Integration.Winner.Configuration
{
    /// <summary>
    /// Options that can also be changed and saved back to the settings file.
    /// </summary>
    public interface IWritableOptions<T> : IOptions<T> where T : class, new()
    {
        void Update(Action<T> applyChanges);
    }
}
