using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace DorroRel
{
    /// <summary>
    /// Application-wide state: the connection string, the identity issuer and the settings kept in
    /// App_Data/Settings.json.
    /// </summary>
    public static class App
    {
        public const string IdentityIssuer = "DorroRel";

        public static string ConnectionString { get; set; }

        /// <summary>
        /// The content root, where App_Data lives.
        /// </summary>
        public static string PhysicalDirSourceRoot { get; set; }

        /// <summary>
        /// Not stored: false after every start until Setup/Settings is saved.
        /// </summary>
        public static bool DatabaseIsSetUp { get; set; }

        public static Dictionary<string, string> Settings { get; private set; } = new Dictionary<string, string>();

        private static string SettingsFile => Path.Combine(PhysicalDirSourceRoot, "App_Data", "Settings.json");

        public static void LoadSettings()
        {
            Settings = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(SettingsFile));
        }

        /// <summary>
        /// The submitted keys replace the stored ones; keys not submitted keep their values.
        /// </summary>
        public static void SaveSettings(Dictionary<string, string> settings)
        {
            Dictionary<string, string> stored = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(SettingsFile));
            foreach (var setting in settings)
                stored[setting.Key] = setting.Value;
            File.WriteAllText(SettingsFile, JsonSerializer.Serialize(stored, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
