/*
 * Reads and writes the help path kept in a per-version config.xml under the PROGRAMDATA folder,
 * through the Settings class. GetConfigFilePath builds the path that each other method uses.
 * GetHelpPath returns null when that file is missing and an empty string when no path is stored.
 * GetHelpUrlFunc wraps that lookup in a deferred function with a fallback. Update loads the
 * existing file before changing the path, while SaveHelpPath saves a freshly constructed Settings
 * holding only the path.
 */
using System;
using System.IO;
using Galtarix.Transformation.Help;

namespace Galtarix.Mailroom.ClientLogic
{
    public static class HelpPathResolver
    {
        private static readonly string ConfigFileRootPath = Path.Combine(
            Environment.GetEnvironmentVariable("PROGRAMDATA"),
            "Tungsten",
            "Transformation");

        public static string GetHelpPath(string productMajorMinor)
        {
            var filePath = GetConfigFilePath(productMajorMinor);
            if (!File.Exists(filePath))
            {
                return null;
            }

            var settings = new Settings();
            settings.Load(filePath);
            var helpPath = settings.HelpSettings.Path;
            if (string.IsNullOrEmpty(helpPath))
            {
                return string.Empty;
            }

            return helpPath;
        }

        public static string GetConfigFilePath(string productMajorMinor)
        {
            var configFilePath = Path.Combine(ConfigFileRootPath, productMajorMinor, "config.xml");
            return configFilePath;
        }

        public static Func<string> GetHelpUrlFunc(string productMajorMinor, string defaultRootHelp)
        {
            return () =>
            {
                try
                {
                    var configuredHelpPath = GetHelpPath(productMajorMinor);
                    // Only a null result (no config file) or an exception falls back to
                    // defaultRootHelp; an empty configured path is returned as is, and the file is
                    // read again on each call of the returned function.
                    if (configuredHelpPath != null)
                    {
                        return configuredHelpPath;
                    }
                }
                catch { }

                return defaultRootHelp;
            };
        }

        public static void Update(string productMajorMinor, string newHelpPath)
        {
            var settings = new Settings();
            var path = GetConfigFilePath(productMajorMinor);
            settings.Load(path);
            settings.HelpSettings.Path = newHelpPath;
            settings.Save(path);
        }

        public static void SaveHelpPath(string productMajorMinor, string helpPath)
        {
            string filePath = GetConfigFilePath(productMajorMinor);

            var settings = new Settings() { HelpSettings = { Path = helpPath } };
            settings.Save(filePath);
        }
    }
}
