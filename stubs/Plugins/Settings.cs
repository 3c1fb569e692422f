// Stand-in for the Xam.Plugins.Settings package, written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// This stub's ISettings has only string, bool and int overloads and no Remove, Clear or
    /// Contains, while the plugin's interface also covers long, double, float, decimal, Guid and
    /// DateTime values and takes an optional file name on each call.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);

        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings(SettingsFile.Shared);
    }

    internal sealed class FileSettings : ISettings
    {
        private readonly SettingsFile _file;

        public FileSettings(SettingsFile file)
        {
            _file = file;
        }

        public string GetValueOrDefault(string key, string defaultValue) => _file.Get(key, defaultValue);
        public bool GetValueOrDefault(string key, bool defaultValue) => _file.Get(key, defaultValue);
        public int GetValueOrDefault(string key, int defaultValue) => _file.Get(key, defaultValue);

        public bool AddOrUpdateValue(string key, string value) => _file.Set(key, value);
        public bool AddOrUpdateValue(string key, bool value) => _file.Set(key, value);
        public bool AddOrUpdateValue(string key, int value) => _file.Set(key, value);
    }

    /// <summary>
    /// The app's settings: one JSON object in one file, read at first use and written whole on
    /// each change. The path comes from TELVIVIA_SETTINGS, else ~/.telvivia/settings.json.
    /// Xamarin.Essentials' Preferences shares this store.
    /// </summary>
    internal sealed class SettingsFile
    {
        public const string PathVariable = "TELVIVIA_SETTINGS";

        public static SettingsFile Shared { get; } = new SettingsFile(DefaultPath());

        private readonly object _gate = new object();
        private readonly string _path;
        private Dictionary<string, JToken> _values;

        public SettingsFile(string path)
        {
            _path = path;
        }

        public static string DefaultPath()
        {
            var path = Environment.GetEnvironmentVariable(PathVariable);
            if (!string.IsNullOrEmpty(path))
                return path;
            var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return Path.Combine(home, ".telvivia", "settings.json");
        }

        public T Get<T>(string key, T defaultValue)
        {
            lock (_gate)
            {
                Load();
                if (!_values.TryGetValue(key, out var token) || token.Type == JTokenType.Null)
                    return defaultValue;
                try
                {
                    return token.ToObject<T>();
                }
                catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>Stores a value; a null value removes the key.</summary>
        public bool Set<T>(string key, T value)
        {
            lock (_gate)
            {
                Load();
                if (value == null)
                    _values.Remove(key);
                else
                    _values[key] = JToken.FromObject(value);
                Save();
                return true;
            }
        }

        private void Load()
        {
            if (_values != null)
                return;
            _values = new Dictionary<string, JToken>(StringComparer.Ordinal);
            if (!File.Exists(_path))
                return;
            try
            {
                var root = JObject.Parse(File.ReadAllText(_path));
                foreach (var property in root.Properties())
                    _values[property.Name] = property.Value;
            }
            catch (JsonException ex)
            {
                Console.Error.WriteLine($"[settings] {_path} is not a JSON object ({ex.Message}); starting empty");
            }
        }

        private void Save()
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(_path));
            Directory.CreateDirectory(directory);
            var root = new JObject();
            foreach (var pair in _values)
                root[pair.Key] = pair.Value;

            // Written beside the file and moved over it, so a crash never leaves half a file.
            var temporary = _path + ".tmp";
            File.WriteAllText(temporary, root.ToString(Formatting.Indented));
            if (File.Exists(_path))
                File.Replace(temporary, _path, null);
            else
                File.Move(temporary, _path);
        }
    }
}
