#define CODE_ANALYSIS

namespace DalsaTix.Core.MessageConnector
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;
    using DalsaTix.Common;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Security;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Worker.ConnectorService;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Email;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Rules;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Worker.ThreadPools;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Rule = DalsaTix.Core.Model.Rules.Rule;
    using DalsaTix.Core.ConfigurationService2;

    /// <summary>
    /// The MessageConnectorImporter handles importing messages from a message connector source
    /// </summary>
    public partial class MessageConnectorImporter
    {
        public MessageConnectorImporter()
        {
        }

        private enum ArchiveFormat
        {
            None,
            File,
            Eml,
            Xml = 4,
        }

        private enum ImportStatus
        {
            /// <summary>
            /// The import process completed successful
            /// </summary>
            Successful,

            /// <summary>
            /// The import process is partioaly succesfull
            /// </summary>
            Partial,

            /// <summary>
            /// The import completed with errors
            /// </summary>
            Reject
        }

        /// <summary>
        /// Used to sync up calls
        /// </summary>
        private static object mutex = new object();

        private readonly string concatenatedPDFForImport = "1";
        private readonly string concatenatedPDFAddedToImport = "2";
        private string lastErrorDescription = string.Empty;

        /// <summary>
        /// Flag for checking if Task allocating module is stopping
        /// </summary>
        private static bool isStopping = false;

        /// <summary>
        /// This is used to define when the last passive input check was done
        /// </summary>
        private static DateTime lastPassiveInputCheck = DateTime.MinValue;

        /// <summary>
        /// This is a cache of all the serializers that we will use
        /// </summary>
        private static Hashtable serializersTable = new Hashtable();

        /// <summary>
        /// Method to get the mime type using the file extension.
        /// </summary>
        /// <param name="fileName">File Name</param>
        /// <returns>Mime type.</returns>
        [SuppressMessage(
           "Microsoft.Performance",
           "CA1811:AvoidUncalledPrivateCode",
           Justification = "helper method")]
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1308:NormalizeStringsToUppercase",
           Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage(
           "Microsoft.Design",
           "CA1031:DoNotCatchGeneralExceptionTypes",
           Justification = "We want to ignore any file related IO errors.")]
        private string GetMimeType(String fileName)
        {
            try
            {
                string ext = Path.GetExtension(fileName);
                //// If there's no extension, then change it to a gerneral bin extension
                if (string.IsNullOrEmpty(ext))
                {
                    fileName = Path.ChangeExtension(fileName, "bin");
                    ext = Path.GetExtension(fileName);
                }

                //// Get the mime type corresponding to the extention.
                string strMimeType = ext.ToMimeType();

                TraceMessage($"Mime type -> {strMimeType}", LogCategory.Debug);
                return strMimeType;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get the encoding used for the document
        /// </summary>
        /// <param name="contentType"> The type of content - i.e. HTML </param>
        /// <param name="markupContent"> The document in question</param>
        /// <returns>Encoding enum</returns>
        [SuppressMessage(
           "Microsoft.Performance",
           "CA1811:AvoidUncalledPrivateCode",
           Justification = "helper method")]
        [SuppressMessage(
           "Microsoft.Globalization",
           "CA1308:NormalizeStringsToUppercase",
            Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage(
           "StyleCop.CSharp.ReadabilityRules",
           "SA1131:UseReadableConditions",
           Justification = "Reviewed.")]
        private Encoding GetEncoding(string contentType, string markupContent)
        {
            Encoding enc = null;

            //// Normalize the document type.
            contentType = contentType?.ToLower(CultureInfo.InvariantCulture) ?? string.Empty;
            if (contentType == "text/html")
            {
                enc = this.MatchEncoding(markupContent, "charset=", "[>\"'/< \n]");
            }
            else if (contentType == "text/xml")
            {
                enc = this.MatchEncoding(markupContent, "encoding=", "[\"'?]");
            }
            else
            {
                enc = Encoding.UTF8;
            }

            if (enc == null)
            {
                enc = Encoding.UTF8; // get your standard encoding (what ever that might be)
            }

            TraceMessage($"Encoding -> {enc}", LogCategory.Debug);
            return enc;
        }

        /// <summary>
        /// Match the encoding used against the audo detect structure to determine the language of the string
        /// </summary>
        /// <param name="textContent"> The string containing the encoding meta</param>
        /// <param name="prefix"> The prefix to dictate the start of the encoding </param>
        /// <param name="suffix"> The suffix to dictate the end of the string i.e. "</param>
        /// <returns>Encoding enum</returns>
        [SuppressMessage(
           "StyleCop.CSharp.ReadabilityRules",
           "SA1131:UseReadableConditions",
           Justification = "Reviewed.")]
        public Encoding MatchEncoding(string textContent, string prefix, string suffix)
        {
            try
            {
                Regex rxCharset = new Regex(prefix + "(?'charset'.*?)" + suffix);
                MatchCollection mcCharset = rxCharset.Matches(textContent);

                if (mcCharset != null && mcCharset.Count > 0)
                {
                    Match m = mcCharset[0];

                    //// The name "charset" is used in the regular
                    //// expression above in "(?'charset'.*?)".
                    if (m.Groups["charset"] != null)
                    {
                        Encoding enc = Encoding.GetEncoding(m.Groups["charset"].Value.Trim());
                        if (enc != null)
                        {
                            return enc;
                        }

                        TraceMessage($"The encoding associated with the specified code page -> {enc}", LogCategory.Debug);
                    }
                }

                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Enables optional features
        /// </summary>
        ///  <param name="importConnection">The import connection</param>
        [SuppressMessage(
           "Microsoft.Design",
           "CA1031:DoNotCatchGeneralExceptionTypes",
           Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage(
           "Microsoft.Reliability",
           "CA2000:DisposeObjectsBeforeLosingScope",
           Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void EnableFeatures(ImportConnection importConnection)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(
                "importConnection",
                importConnection);

            configService connector = null;
            try
            {
                int featuresAllowed = 0;
                TraceMessage("Enabling SSL to trust all certificates", LogCategory.Debug);
                CertificateHelper.ApplyCertificateCheck();
                ImportMessageConnector messageconnector = importConnection.Settings.MessageConnectorCollection[0];
                connector = new configService();
                connector.Url = messageconnector.MessageConnectionUrl + "/soap/master";
                PassiveInputsProcessor pip = new PassiveInputsProcessor();
                featuresAllowed = pip.SendInfoToServer();
                connector.credentials = GaltarixLicensing.GetConfigLicenseElement2(
                    "EnableFeatures",
                    "process",
                    messageconnector.MessageConnectionPassword,
                    featuresAllowed);
                EnableFeatures enableFeatures = new EnableFeatures();
                enableFeatures.FeaturesSpecified = true;
                enableFeatures.Features = featuresAllowed;
                connector.EnableFeatures(enableFeatures);
            }
            catch (Exception ex)
            {
                TraceMessage("EnableFeatures Failed with Exception: " + ex.ToString() + "Stack Trace is: " + ex.StackTrace, LogCategory.Error);
            }
            finally
            {
                if (connector != null)
                {
                    connector = null;
                }
            }
        }

        /// <summary>
        /// Determines from the ContentDisposition if its the email body to be imported.
        /// </summary>
        /// <param name="messageAttachmentType">Backup message to be imported.</param>
        /// <returns>True if the body needs to be imported, false if not.</returns>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1308:NormalizeStringsToUppercase",
           Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage(
           "StyleCop.CSharp.ReadabilityRules",
           "SA1131:UseReadableConditions",
           Justification = "Reviewed.")]
        private bool IsEmailBody(RecMessageAttachmentType messageAttachmentType)
        {
            if (messageAttachmentType.HierarchicalPosition == null || messageAttachmentType.ContentDisposition == null)
            {
                return false;
            }

            if (messageAttachmentType.HierarchicalPosition.StartsWith("0", StringComparison.OrdinalIgnoreCase)
                 && messageAttachmentType.ContentDisposition.ToLower(CultureInfo.InvariantCulture) != "attachment")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Analyses a web exception returns to determine if this is a fatal connection error
        /// </summary>
        /// <param name="ex">the exception</param>
        /// <returns>true if the import task should be marked as failed, false if the task should get the next message</returns>
        private bool IsConnectionException(WebException ex)
        {
            switch (ex.Status)
            {
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.Timeout:
                    TraceMessage(
                        $"Exception {ex} occured while setting up the connector : ",
                        LogCategory.Debug);
                    return true;
            }

            return false;
        }

        /// <summary>
        /// if this is a new process, create a new identity, otheriwse identify existing process kind (uses current session id as semiphore)
        /// </summary>
        /// <param name="processId">The process ID.</param>
        /// <param name="processName">The process name.</param>
        /// <returns>The process identity.</returns>
        private ProcessIdentity GetProcessIdentity(string processId, string processName)
        {
            CoreServiceChannelFactory<IProcessService> factory = CoreServicesCommunicator
                .CreateCoreProcessServiceChannelFactory();

            using (factory)
            {
                IProcessService proxy = factory.CreateChannel();
                var processIdentity = new ProcessIdentity
                {
                    Id = processId,
                    Name = processName,
                };

                return proxy.GetProcessIdentity(GlobalSettings.SystemSessionId, processIdentity);
            }
        }

        /// <summary>
        /// Extracts email body and return it as a string by evaluating the Input extracting rule.
        /// </summary>
        /// <param name="rule"> The input extracting rule.</param>
        /// <param name="response"> The imported data i.e. email.</param>
        /// <returns>The body of the email to be used as a form. </returns>
        private string ResolveEmailContent(
            DalsaTix.Core.Model.Rules.Rule rule,
            ViewMessageResponse response)
        {
            CoreServiceChannelFactory<IServerService> proxy = null;
            try
            {
                proxy = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory();
                IServerService channel = proxy.CreateChannel();
                foreach (var item in rule.RuleInputs)
                {
                    if (item.Scope == SourceControlType.ImportMessageOutput)
                    {
                        item.Value = this.PopulateValue(response, item.Id, VariableType.EmailInputMessage);
                    }

                    if (item.Scope == SourceControlType.EnvironmentVariable)
                    {
                        ServerReader reader = new ServerReader();
                        item.Value = reader.GetServerVariable(item.Id).Value;
                    }
                }

                return channel.ExtractEmailContentFromRule(GlobalSettings.SystemSessionId, rule, true);
            }
            catch (Exception ex)
            {
                this.TraceMessage(ex.Message, LogCategory.Error);
                throw;
            }
            finally
            {
                proxy?.Dispose();
            }
        }

        /// <summary>
        /// Resolve any dynamic recipients i.e. ones from the import.
        /// </summary>
        /// <param name="recipients"> The list of recipients.</param>
        /// <param name="response"> The imported email. </param>
        /// <returns> The resolved recipients. </returns>
        private RecipientCollection ResolveRecipients(RecipientCollection recipients, ViewMessageResponse response)
        {
            foreach (var recipient in recipients)
            {
                if (recipient.RecipientType == 1)
                {
                    ServerReader reader = new ServerReader();
                    recipient.EmailTarget = reader.GetServerVariable(recipient.EmailTarget.ToString()).Value;
                    recipient.RecipientType = 0;
                }
                else if (recipient.RecipientType == 7)
                {
                    recipient.EmailTarget = this.PopulateValue(response, recipient.EmailTarget.ToString(), VariableType.EmailInputMessage);
                    recipient.RecipientType = 0;
                }
                else if (recipient.RecipientType == 0)
                {
                    recipient.EmailTarget = recipient.EmailTarget;
                    recipient.RecipientType = 0;
                }
            }

            return recipients;
        }
    }
}
