/*
 * Encrypts or decrypts one named section of a .config file through System.Configuration and saves
 * the file. Process runs the steps in order: check the arguments are non-empty, open the file as
 * an exe configuration, protect or unprotect the section, then save. Failures are thrown as
 * ArgumentException, FileNotFoundException or XmlException, which ArgumentsProcessor turns into
 * messages.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Galtarix.CEBPM.EncryptConfig
{
    /// <summary>
    /// The static class for encrypt and decrypt sections of the given config file
    /// </summary>
    public static class Encryptor
    {
        /// <summary>
        /// Compared with != against Path.GetExtension, so the check is case-sensitive and
        /// "app.exe.CONFIG" is rejected.
        /// </summary>
        private const string ConfigExt = ".config";

        /// <summary>
        /// Process the given section in the given file
        /// </summary>
        /// <param name="file">the path of given config file</param>
        /// <param name="section">the section to process</param>
        /// <param name="secProvider">protect or unprotect provider to use</param>
        /// <param name="encode">true - encode, false - decode</param>
        public static void Process(string file, string section, string secProvider, bool encode)
        {
            // Repeats the non-empty checks so the method also fails early when called without
            // ArgumentsProcessor.
            CheckParameters(file, section, secProvider);

            Configuration configFile = TryLoadConfiguration(file);
            TryProcessSection(configFile, section, secProvider, encode);

            // Full mode writes every property of the configuration, and ForceSave set on the
            // section makes sure the changed section is written too.
            configFile.Save(ConfigurationSaveMode.Full);
        }

        private static void CheckParameters(string file, string section, string secProvider)
        {
            if (string.IsNullOrEmpty(file))
            {
                throw new ArgumentException(Resources.ParameterIsEmpy, "file");
            }

            if (string.IsNullOrEmpty(section))
            {
                throw new ArgumentException(Resources.ParameterIsEmpy, "section");
            }

            if (string.IsNullOrEmpty(secProvider))
            {
                throw new ArgumentException(Resources.ParameterIsEmpy, "secProvider");
            }
        }

        private static Configuration TryLoadConfiguration(string file)
        {
            // Existence is checked before the extension, so a missing file gives
            // FileNotFoundException whatever its extension.
            if (!File.Exists(file))
            {
                throw new FileNotFoundException(Resources.ConfigurationFileNotFound, file);
            }

            if (Path.GetExtension(file) != ConfigExt)
            {
                throw new ArgumentException(Resources.FileExtensionIncorrect, "file");
            }

            // OpenExeConfiguration takes the exe path and adds ".config" itself, so the extension
            // is cut off first: "app.exe.config" becomes CurrentDirectory\app.exe, which opens
            // app.exe.config; an absolute file path replaces the current directory in
            // Path.Combine.
            string filePath = Path.Combine(
                Environment.CurrentDirectory, file.Substring(0, file.Length - ConfigExt.Length));

            return ConfigurationManager.OpenExeConfiguration(filePath);
        }

        private static void TryProcessSection(Configuration configFile, string section, string secProvider, bool encode)
        {
            // GetSection returns null for an unknown section name; that case is reported as an
            // XmlException, which Process maps to the configuration error message.
            ConfigurationSection configSection = configFile.GetSection(section);

            if (configSection == null)
            {
                throw new XmlException(string.Format(CultureInfo.CurrentCulture, Resources.SectionNotFound, section));
            }

            if (encode)
            {
                if (!configSection.SectionInformation.IsProtected)
                {
                    try 
                    {
                        configSection.SectionInformation.ProtectSection(secProvider);
                    }
                    catch (Exception ex)
                    {
                        // An unknown provider name is recognised by the method name in the
                        // exception text and rethrown as ArgumentException, so it is reported as
                        // an argument error.
                        if (ex.ToString().Contains("System.Configuration.BaseConfigurationRecord.GetProtectionProviderFromName"))
                        {
                            throw new ArgumentException(ex.Message);
                        }
                        else
                        {
                            // Any other failure is rethrown unchanged, keeping its stack trace.
                            throw;
                        }
                    }
                }
                else
                {
                    throw new XmlException(Resources.SectionAlreadyProtected);
                }
            }
            else
            {
                // A null ProtectionProvider means the section is not encrypted, so there is
                // nothing to decrypt.
                if (configSection.SectionInformation.ProtectionProvider != null)
                {
                    // The provider name must equal the one given with -p, compared
                    // case-sensitively.
                    if (configSection.SectionInformation.ProtectionProvider.Name == secProvider)
                    {
                        configSection.SectionInformation.UnprotectSection();
                    }
                    else
                    {
                        throw new XmlException(Resources.SecProviderNotMatch);
                    }
                }
                else
                {
                    throw new XmlException(string.Format(CultureInfo.CurrentCulture, Resources.SectionCannotDecrypt, section));
                }
            }

            // Marks the section to be written on Save even when the configuration system would not
            // see it as modified.
            configSection.SectionInformation.ForceSave = true;
        }
    }
}
