/*
 * Turns command-line arguments into a target file, a list of section names, a provider name and an
 * encrypt/decrypt flag, then hands each section to Encryptor.Process one at a time. Null input,
 * empty input or "-h" returns the help text as an Information result without parsing. ParseArgs
 * validates everything before any file is touched. Every exception raised by parsing or by
 * Encryptor is caught in Process and turned into an Error result, so callers always get an
 * ExecutionResult back.
 */
#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Galtarix.CEBPM.EncryptConfig
{
    /// <summary>
    /// Class process command-line arguments
    /// </summary>
    public static class ArgumentsProcessor
    {
        /// <summary>
        /// Process command-line argiments and perform the corresponding operation
        /// </summary>
        /// <param name="args">Command-line input arguments</param>
        /// <returns>The result of the operation: success or error message</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ok here")]
        public static ExecutionResult Process(string[] args)
        {
            // A null array is treated like no arguments and shows help, which keeps ParseArgs from
            // ever seeing null.
            if (args == null)
            {
                return new ExecutionResult(ResultCode.Information, Resources.HelpOutput);
            }

            // "-h" is matched exactly and case-sensitively, unlike the flags in ParseArgs, and it
            // wins over any other argument wherever it appears; "-H" is not help and is ignored
            // during parsing.
            if (args.Length == 0 || args.Contains("-h"))
            {
                return new ExecutionResult(ResultCode.Information, Resources.HelpOutput);
            }

            try
            {
                string file;
                List<string> section;
                string secProvider;
                bool encode;

                // ParseArgs throws ArgumentException on any bad input, so after it returns the
                // file is set and not UNC, at least one section exists and the provider is set.
                ParseArgs(args, out file, out section, out secProvider, out encode);

                string returnMessage = string.Empty;

                // Each section is loaded, changed and saved by its own Encryptor.Process call, so
                // if a later section throws, earlier sections stay changed on disk and only the
                // error message is returned.
                foreach (string s in section)
                {
                    Encryptor.Process(file, s, secProvider, encode);
                    // One CRLF-terminated line per processed section; for two sections the result
                    // message holds two lines.
                    returnMessage += string.Format(CultureInfo.CurrentCulture, Resources.SectionProcessed, s) + "\r\n";
                }

                return new ExecutionResult(ResultCode.Success, returnMessage);
            }
            catch (InvalidOperationException ex)
            {
                return new ExecutionResult(ResultCode.Error, string.Format(CultureInfo.InvariantCulture, Resources.InvalidOperation, ex.Message));
            }
            catch (UnauthorizedAccessException ex)
            {
                return new ExecutionResult(ResultCode.Error, string.Format(CultureInfo.InvariantCulture, Resources.ConfigError, ex.Message));
            }
            catch (ConfigurationErrorsException ex)
            {
                return new ExecutionResult(ResultCode.Error, string.Format(CultureInfo.InvariantCulture, Resources.ConfigError, ex.Message));
            }
            catch (FileNotFoundException ex)
            {
                return new ExecutionResult(ResultCode.Error, string.Format(CultureInfo.InvariantCulture, Resources.ArgumentError, ex.Message));
            }
            catch (ArgumentException ex)
            {
                // Also catches types derived from ArgumentException, including the
                // ArgumentException that Encryptor throws for an unknown provider name.
                return new ExecutionResult(ResultCode.Error, string.Format(CultureInfo.InvariantCulture, Resources.ArgumentError, ex.Message));
            }
            catch (XmlException ex)
            {
                return new ExecutionResult(ResultCode.Error, string.Format(CultureInfo.InvariantCulture, Resources.ConfigError, ex.Message));
            }
            catch (Exception ex)
            {
                // Unexpected exception types are reported with their full ToString text, stack
                // trace included, instead of a resource message.
                return new ExecutionResult(ResultCode.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Makes one pass over the arguments, matching flags case-insensitively and ignoring any
        /// token that is not a known flag. It enforces at most one -f, at most one -p, and only one
        /// of -enc or -dec, then checks the required values in order: file, not UNC, sections,
        /// provider.
        /// </summary>
        private static void ParseArgs(string[] args, out string file, out List<string> sections, out string secProvider, out bool encode)
        {
            file = string.Empty;
            sections = new List<string>();
            secProvider = string.Empty;
            encode = false;
            // Set by either -enc or -dec, so a second occurrence of either flag throws; if neither
            // appears, encode stays false and sections are decrypted.
            bool isProtectSectionAppeared = false;

            // The value after a flag is not skipped; it is checked again as a flag on the next
            // pass, but TryGetNextArg only accepts values that do not start with "-", so it can
            // never match one.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].Equals("-f", StringComparison.OrdinalIgnoreCase))
                {
                    if (string.IsNullOrEmpty(file))
                    {
                        file = TryGetNextArg(args, i);
                    }
                    else
                    {
                        throw new ArgumentException(Resources.MultipleFileParam, "file");
                    }
                }

                if (args[i].Equals("-s", StringComparison.OrdinalIgnoreCase))
                {
                    // -s may repeat; its value is split on spaces and deduplicated only within
                    // that one value: -s "a b a" adds a and b, but -s a -s a adds a twice.
                    sections.AddRange(TryGetNextArg(args, i).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Distinct());
                }

                if (args[i].Equals("-p", StringComparison.OrdinalIgnoreCase))
                {
                    if (string.IsNullOrEmpty(secProvider))
                    {
                        secProvider = TryGetNextArg(args, i);
                    }
                    else
                    {
                        throw new ArgumentException(Resources.MultipleProviderParam, "secProvider");
                    }
                }

                if (args[i].Equals("-enc", StringComparison.OrdinalIgnoreCase))
                {
                    if (!isProtectSectionAppeared)
                    {
                        encode = true;
                        isProtectSectionAppeared = true;
                    }
                    else
                    {
                        throw new ArgumentException(Resources.EncWithDecParam, "encode");
                    }
                }

                if (args[i].Equals("-dec", StringComparison.OrdinalIgnoreCase))
                {
                    if (!isProtectSectionAppeared)
                    {
                        isProtectSectionAppeared = true;
                    }
                    else
                    {
                        throw new ArgumentException(Resources.DecWithEncParam, "encode");
                    }
                }
            }

            if (string.IsNullOrEmpty(file))
            {
                throw new ArgumentException(Resources.MissingFileKey, "file");
            }

            // Only absolute paths can count as UNC: "\\server\share\app.exe.config" is rejected,
            // while a relative path fails Uri.TryCreate and passes.
            if (DriveInfoExtensions.IsUncDrive(file))
            {
                throw new ArgumentException(Resources.UncUnsupported, "file");
            }

            if (sections.Count == 0)
            {
                throw new ArgumentException(Resources.MissingSectionsKey, "sections");
            }

            if (string.IsNullOrEmpty(secProvider))
            {
                throw new ArgumentException(Resources.MissingSecProviderKey, "secProvider");
            }
        }

        private static string TryGetNextArg(string[] args, int index)
        {
            // A flag given as the last argument has no value; the exception's parameter name is
            // the flag itself, such as "-f".
            if (index + 1 >= args.Length)
            {
                throw new ArgumentException(Resources.IncorrectParam, args[index]);
            }

            // A following token that starts with "-" is taken as another flag, so "-f -s" fails
            // here instead of using "-s" as the file name.
            if (args[index + 1].StartsWith("-", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(Resources.IncorrectParam, args[index]);
            }

            return args[index + 1];
        }
    }
}
