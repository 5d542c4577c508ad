/*
 * Lets options be changed at run time by rewriting one section of a JSON settings file. Update
 * loads the file, applies the caller's changes to a T built from that section, writes the file
 * back indented and reloads configuration. After that reload, Value, read from the options
 * monitor, reflects the change.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;

namespace Elvafen.Integration.Winner.Configuration
{
    public class WritableOptions<T> : IWritableOptions<T>, IOptions<T> where T : class, new()
    {
        private readonly IOptionsMonitor<T> _options;
        private readonly IConfigurationRoot _configuration;
        private readonly string _section;
        private readonly string _file;

        public WritableOptions(
            IOptionsMonitor<T> options,
            IConfigurationRoot configuration,
            string section,
            string file)
        {
            _options = options;
            _configuration = configuration;
            _section = section;
            _file = file;
        }

        public T Value => _options.CurrentValue;
        public T Get(string name) => _options.Get(name);

        public void Update(Action<T> applyChanges)
        {
            // A missing file makes ReadAllText throw before any change is applied.
            var jObject = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(this._file));
            // The section in the file takes precedence; only when it is absent do the current
            // merged value, or a new T, become the starting point.
            var sectionObject = jObject.TryGetValue(this._section, out JToken section)
                ? JsonConvert.DeserializeObject<T>(section.ToString())
                : (Value ?? new T());

            applyChanges(sectionObject);

            // The whole section is replaced by the serialized T, so file keys that T has no
            // property for are dropped; other top-level sections are kept.
            jObject[this._section] = JObject.Parse(JsonConvert.SerializeObject(sectionObject));
            File.WriteAllText(this._file, JsonConvert.SerializeObject(jObject, Formatting.Indented));
            this._configuration.Reload();
        }
    }
}
