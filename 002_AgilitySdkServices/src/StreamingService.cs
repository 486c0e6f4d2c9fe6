/*
 * Exposes streaming upload and download operations over WCF and relays most of them to a core
 * streaming service, through a channel factory that is created and disposed within each call.
 * Downloads decode their JSON options from a Base64 form body wrapped in a <Binary> element.
 * Uploads read their options from request headers and take the payload as the body. Except on a
 * web farm leader, payloads are spooled through CopyToFileStream into a temporary file that is
 * reopened with DeleteOnClose, and package and artifact uploads are size-checked on that file
 * first. Session ids come from GetSessionId. Download failures return an Error.txt text stream,
 * while upload failures are thrown.
 */
namespace Agility.Sdk.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Web;
    using System.Text;
    using System.Web;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Assets;
    using Agility.Sdk.Model.CaptureSolutions;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.ImportArtifacts;
    using Agility.Sdk.Model.Interfaces.Services;
    using Agility.Sdk.Model.Package;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Processes.Test;
    using Agility.Sdk.Model.Skins;
    using Agility.Sdk.Model.SpaPackages;
    using DalsaTix.Common.Logging;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using Newtonsoft.Json;

    using PackageProcessIdentity = Agility.Sdk.Model.Processes.ProcessIdentity;
    using CorePackage = DalsaTix.Core.Model.Package;
    using CoreEnumerations = DalsaTix.Core.Model.Enumerations;
    using Package = Agility.Sdk.Model.Package;
    using CoreAssets = DalsaTix.Core.Model.Assets;
    using PackageSkins = Agility.Sdk.Model.Skins;
    using PackageForms = Agility.Sdk.Model.Forms;
    using CorePackageSkins = DalsaTix.Core.Model.Skins;
    using CorePackageForms = DalsaTix.Core.Model.Forms;
    using PackageAssets = Agility.Sdk.Model.Assets;
    using CoreResource = DalsaTix.Core.Model.Resources;
    using PackageResource = Agility.Sdk.Model.Resources;
    using System.Collections.Generic;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Configuration;
    using AutoMapper;
    using DalsaTix.Common.ErrorHandling;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Server;
    using DalsaTix.Core.Model.Enumerations;
    using Agility.Sdk.Model.Reports;

    /// <summary>
    /// Hosts the streaming operations under WCF with ASP.NET compatibility mode allowed rather than
    /// required. The three header templates are composite format strings: {0} receives the download
    /// name, and the documentation template also takes {1} for the version. The binary tag
    /// constants are read only for their lengths, 8 and 17 characters, and the hidden field prefix
    /// only for its 7. These lengths are used to slice the raw request text before decoding it.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "WCF: functions and descriptions should be defined by interface members only.")]
    public class StreamingService : DefaultSdkServiceBehavior, IStreamingService
    {
        /// <summary>
        /// The xml binary tag
        /// </summary>
        private const string BinaryTag = "<Binary>";

        /// <summary>
        /// The xml binary tag
        /// </summary>
        private const string XmlBinaryTag = "<Binary></Binary>";

        /// <summary>
        /// The hidden text field
        /// </summary>
        private const string HiddenTextField = "param1=";

        /// <summary>
        /// The HTTP header information
        /// </summary>
        private string headerInformation = "attachment; filename=\"{0}.zip\"";

        /// <summary>
        /// The HTTP header information for documentation
        /// </summary>
        private string headerInformationForDocumentation = "attachment; filename=\"{0}_{1}.docx\"";

        /// <summary>
        /// The HTTP header information for capture export solution
        /// </summary>
        private string headerInformationForCaptureExportSolution = "attachment; filename=\"Job_{0}.zip\"";

        /// <summary>
        /// Reads its export options from the raw request message rather than from a typed
        /// parameter, asks the core service for the package bytes and returns them as a zip
        /// attachment. It never throws to the client. On any failure the response is a plain-text
        /// Error.txt attachment holding the exception message, so the body a caller receives
        /// depends on the Content-Disposition filename.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CopyToFileStream", Justification = "for loggin")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "exception is need to write in to the text file.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "coreOptions", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "streamingServiceClientProxy", Justification = "logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "coreServiceStream", Justification = "for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ExportPackage", Justification = "for logging")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Stream needs to be returned to client hence should not be closed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods and conditions")]
        public Stream ExportPackage()
        {
            try
            {
                Logger.LogMessage("ExportPackage() SDK start", LogCategory.ConfigurationLogging);

                // Starts empty and is always replaced by one of the branches below before it is
                // used in the header.
                string interactionName = string.Empty;
                // The message text is treated as a single <Binary> element wrapping the Base64
                // body, and the slicing below relies on exactly that shape.
                string incomingRequestHeader = OperationContext.Current.RequestContext.RequestMessage.ToString();
                // Substring begins after the 8-character opening tag and keeps the total length
                // minus 17, which drops both the opening tag and the 9-character closing tag.
                // Example: for a 21-character message made of '<Binary>', 4 Base64 characters and
                // '</Binary>', this is Substring(8, 4). Text shorter than 17 characters makes
                // Substring throw, and invalid Base64 makes FromBase64String throw a
                // FormatException. Both errors end in the general catch and return an error
                // stream.
                byte[] incomingData = Convert.FromBase64String(incomingRequestHeader.Substring(BinaryTag.Length, incomingRequestHeader.Length - XmlBinaryTag.Length));
                // The decoded bytes are form data in UTF-8.
                string header = Encoding.UTF8.GetString(incomingData);
                // UrlDecode turns %XX escapes back into characters and '+' into a space, so a
                // literal '+' that was not escaped by the sender reaches the JSON as a space.
                header = HttpUtility.UrlDecode(header);
                // Drops the 7-character 'param1=' prefix by position, without checking that it is
                // present. Example: 'param1={"a":1}' is 14 characters, so this is Substring(7, 7),
                // which leaves '{"a":1}'.
                header = header.Substring(HiddenTextField.Length, header.Length - HiddenTextField.Length);
                PackageExportOptions3 packageExportOptions3 = JsonConvert.DeserializeObject<PackageExportOptions3>(header);

                // A session id carried inside the posted options takes priority. Only when it is
                // null or empty is one taken from the SessionId header or the session cookie.
                if (string.IsNullOrEmpty(packageExportOptions3.SessionId))
                {
                    packageExportOptions3.SessionId = this.GetSessionId();
                }

                ArgumentValidator.ValidateForNotNull("packageExportOptions3", packageExportOptions3);
                Logger.LogMessage("Before creating channel factory for core service", LogCategory.ConfigurationLogging);
                // The using block disposes the factory as the method returns, before WCF reads the
                // returned stream. In non-leader mode that stream is a local temporary file by
                // then, so it no longer depends on the core channel.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingServiceChannelFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating channel factory for core service", LogCategory.ConfigurationLogging);
                    var streamingServiceClientProxy = streamingServiceChannelFactory.CreateChannel();
                    // Maps the SDK options onto the core options type that the core ExportPackage
                    // contract takes. The result is only sent once the download name has been
                    // worked out.
                    CorePackage.PackageExportOptions coreOptions = packageExportOptions3.ConvertToCoreModel();

                    // The download name comes from the first item of the first non-empty
                    // collection, checked in this order: processes, skins, forms, test suites.
                    // Localisation entries give the fixed name 'LanguageFiles'. An export with
                    // none of these is named with the text of Guid.Empty. Example: with no
                    // processes and two skins, the first skin's name is used.
                    if (packageExportOptions3.Processes != null && packageExportOptions3.Processes.Count > 0)
                    {
                        interactionName = packageExportOptions3.Processes[0].Name;
                    }
                    else if (packageExportOptions3.Skins != null && packageExportOptions3.Skins.Count > 0)
                    {
                        interactionName = packageExportOptions3.Skins[0].Name;
                    }
                    else if (packageExportOptions3.Forms != null && packageExportOptions3.Forms.Count > 0)
                    {
                        interactionName = packageExportOptions3.Forms[0].Name;
                    }
                    else if (packageExportOptions3.TestSuites != null && packageExportOptions3.TestSuites.Count > 0)
                    {
                        interactionName = packageExportOptions3.TestSuites[0].Name;
                    }
                    else if (packageExportOptions3.LocalisationIdentityCollection != null && packageExportOptions3.LocalisationIdentityCollection.Count > 0)
                    {
                        interactionName = "LanguageFiles";
                    }
                    else
                    {
                        interactionName = Guid.Empty.ToString();
                    }

                    // Foreach walks the original string, because Replace returns a new string and
                    // leaves the one being enumerated untouched. Each match replaces every
                    // occurrence of that character at once, so repeats later in the loop just run
                    // a replace that finds nothing. The set is the characters reserved in Windows
                    // file names plus the single quote. Example: 'A/B:C' becomes 'A B C'.
                    foreach (char invalidCharacter in interactionName)
                    {
                        if (invalidCharacter == '\\' || invalidCharacter == '/' || invalidCharacter == ':' || invalidCharacter == '*' || invalidCharacter == '?' || invalidCharacter == '\"' || invalidCharacter == '<' || invalidCharacter == '>' || invalidCharacter == '|' || invalidCharacter == '\'')
                        {
                            interactionName = interactionName.Replace(invalidCharacter, ' ');
                        }
                    }

                    Logger.LogMessage("Before Stream coreServiceStream = streamingServiceClientProxy.ExportPackage(coreOptions);", LogCategory.ConfigurationLogging);
                    // Only opens the core stream. Nothing is read from it until it is spooled or
                    // sent.
                    Stream coreServiceStream = streamingServiceClientProxy.ExportPackage(coreOptions);
                    Logger.LogMessage("After Stream coreServiceStream = streamingServiceClientProxy.ExportPackage(coreOptions);", LogCategory.ConfigurationLogging);
                    // UrlEncode encodes spaces as '+', which are then swapped for '%20', and
                    // non-ASCII characters become UTF-8 %XX escapes. Example: the sanitised name
                    // 'My Proc' becomes 'My+Proc', then 'My%20Proc', giving attachment;
                    // filename="My%20Proc.zip".
                    string headerInfo = string.Format(CultureInfo.InvariantCulture, this.headerInformation, HttpUtility.UrlEncode(interactionName).Replace("+", "%20"));

                    // On every installation mode except web farm leader, the core stream is first
                    // copied to a temporary file, and a FileStream on that file replaces it. That
                    // stream is seekable, so Content-Length can be sent below. DeleteOnClose
                    // removes the file once the stream is closed after the response. On a web farm
                    // leader the core stream is returned unchanged.
                    if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                    {
                        Logger.LogMessage("Before this.CopyToFileStream(coreServiceStream)", LogCategory.ConfigurationLogging);
                        string filePath = this.CopyToFileStream(coreServiceStream);
                        Logger.LogMessage("After this.CopyToFileStream(coreServiceStream)", LogCategory.ConfigurationLogging);
                        // FileShare.None keeps the temporary file exclusive to this stream while
                        // it is sent, and 4096 is FileStream's usual buffer size.
                        coreServiceStream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                    }

                    WebOperationContext.Current.OutgoingResponse.Headers["Content-Disposition"] = headerInfo;
                    // Content-Length is set only when the length is known. A non-seekable stream,
                    // which only the leader path can return, is sent without it.
                    if (coreServiceStream.CanSeek)
                    {
                        WebOperationContext.Current.OutgoingResponse.Headers["Content-Length"] = coreServiceStream.Length.ToString(CultureInfo.CurrentCulture);
                    }

                    return coreServiceStream;
                }
            }
            catch (FaultException fex)
            {
                // A fault raised by the core service becomes a text attachment carrying only its
                // message, and ExceptionHandler is not called for it.
                return this.GetErrorStream(fex.Message);
            }
            catch (Exception ex)
            {
                // The value ExceptionHandler returns is discarded here, whereas the upload methods
                // throw it. The client gets the message as Error.txt instead.
                ExceptionHandler.ProcessExceptionAsFault(ex, true);

                return this.GetErrorStream(ex.Message);
            }
        }

        /// <summary>
        /// Export Processs Document For Selected Process
        /// </summary>
        /// <returns>
        /// Returns export documentation for cases
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "exception is need to write in to the text file.")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "for logging")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Stream needs to be returned to client hence should not be closed")]
        public Stream ExportProcessDocument()
        {
            // Returns a generated process document as a .docx attachment. It uses the same
            // request-body decoding, temporary-file spooling and error-stream handling as
            // ExportPackage. Here the JSON holds process documentation options, and the session is
            // always read from the request through GetSessionId and passed to the core call as a
            // separate argument.
            try
            {
                Logger.LogMessage("Export Process Document() SDK start", LogCategory.ConfigurationLogging);

                // Same slicing as ExportPackage: it drops the 8-character opening and 9-character
                // closing tags, decodes the Base64 as UTF-8, URL-decodes the text and strips
                // 'param1='.
                string incomingRequestHeader = OperationContext.Current.RequestContext.RequestMessage.ToString();
                byte[] incomingData = Convert.FromBase64String(incomingRequestHeader.Substring(BinaryTag.Length, incomingRequestHeader.Length - XmlBinaryTag.Length));
                string header = Encoding.UTF8.GetString(incomingData);
                header = HttpUtility.UrlDecode(header);
                header = header.Substring(HiddenTextField.Length, header.Length - HiddenTextField.Length);
                ProcessDocumentationOptions processDocumentation = JsonConvert.DeserializeObject<ProcessDocumentationOptions>(header);
                ProcessIdentity packageProcessIdentity = processDocumentation.ProcessIdentity;
                string sessionId = this.GetSessionId();

                // Only the process identity is checked, because its name and version build the
                // file name. A failure here ends in the error-stream path.
                ArgumentValidator.ValidateForNotNull("processIdentity", packageProcessIdentity);
                Logger.LogMessage("Before creating channel factory for core service", LogCategory.ConfigurationLogging);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingServiceChannelFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating channel factory for core service", LogCategory.ConfigurationLogging);
                    var streamingServiceClientProxy = streamingServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.Processes.ProcessDocumentationOptions coreOptions = processDocumentation.ConvertToCoreModel();
                    Stream coreServiceStream = streamingServiceClientProxy.ExportProcessDocument(sessionId, coreOptions);
                    Logger.LogMessage("After calling core method Export Process Document()", LogCategory.ConfigurationLogging);
                    // Name and version are inserted as they are, without the character replacement
                    // or URL encoding that ExportPackage applies. Example: Name 'Claims' with
                    // Version 3 gives attachment; filename="Claims_3.docx".
                    string headerInfo = string.Format(CultureInfo.InvariantCulture, this.headerInformationForDocumentation, packageProcessIdentity.Name, packageProcessIdentity.Version);

                    // Spooling works as in ExportPackage. The temporary file is reopened with
                    // DeleteOnClose so that closing the response stream removes it.
                    if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                    {
                        Logger.LogMessage("Before copying to file ", LogCategory.ConfigurationLogging);
                        string str = this.CopyToFileStream(coreServiceStream);
                        Logger.LogMessage("After copying to file " + str, LogCategory.ConfigurationLogging);
                        coreServiceStream = new FileStream(str, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                    }

                    WebOperationContext.Current.OutgoingResponse.Headers["Content-Disposition"] = headerInfo;
                    if (coreServiceStream.CanSeek)
                    {
                        WebOperationContext.Current.OutgoingResponse.Headers["Content-Length"] = coreServiceStream.Length.ToString(CultureInfo.CurrentCulture);
                    }

                    return coreServiceStream;
                }
            }
            catch (FaultException fex)
            {
                return this.GetErrorStream(fex.Message);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessExceptionAsFault(ex, true);

                return this.GetErrorStream(ex.Message);
            }
        }

        /// <summary>
        /// Gets the encrypt string.
        /// </summary>
        /// <param name="certificateData">The certificate data.</param>
        /// <returns>Returns the encrypted string</returns>
        public string GetCertificateData(Stream certificateData)
        {
            // Turns an uploaded certificate file into PEM text. The whole upload is buffered in
            // memory because Import takes a byte array. Export with X509ContentType.Cert writes
            // only the DER-encoded certificate, so no private key from a PFX upload appears in the
            // result.
            try
            {
                ArgumentValidator.ValidateForNotNull("certFile", certificateData);

                byte[] certFileInfo = null;
                using (MemoryStream stream = new MemoryStream())
                {
                    // Copies from the stream's current position to its end.
                    certificateData.CopyTo(stream);
                    certFileInfo = stream.ToArray();
                }

                using (X509Certificate2 x509Certificate2 = new X509Certificate2())
                {
                    x509Certificate2.Import(certFileInfo);
                    // InsertLineBreaks breaks the Base64 text after every 76 characters. Example:
                    // a 900-byte certificate gives 1200 Base64 characters, which is 15 full lines
                    // plus one line of 60.
                    string base64String = Convert.ToBase64String(x509Certificate2.Export(X509ContentType.Cert), Base64FormattingOptions.InsertLineBreaks);

                    // {0} is used twice so that the Base64 block sits on lines of its own between
                    // the BEGIN and END markers, using the server's newline sequence.
                    return string.Format(CultureInfo.InvariantCulture, "-----BEGIN CERTIFICATE-----{0}{1}{0}-----END CERTIFICATE-----", Environment.NewLine, base64String);
                }
            }
            catch (Exception ex)
            {
                // Unlike the download methods, failures are rethrown as the exception that
                // ExceptionHandler returns, so the client receives an error rather than a text
                // stream.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Imports the package.
        /// </summary>
        /// <param name="packageData">The package data.</param>
        /// <returns>Returns the duplicates found in package and system </returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CopyToFileStream", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "packageData", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "facory", Justification = "for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ImportPackage", Justification = "for logging")]
        public Agility.Sdk.Model.Package.ImportPackageResultResponse ImportPackage(Stream packageData)
        {
            // Imports an uploaded package. Its options arrive as JSON in the PackageImportOptions4
            // header, and the body carries the package. The session id and options are read and
            // validated before the body is spooled, so a missing or empty header fails before any
            // temporary file is written.
            Logger.LogMessage("SDk ImportPackage() starts", LogCategory.ConfigurationLogging);

            Agility.Sdk.Model.Package.ImportPackageResultResponse packageResult = new Agility.Sdk.Model.Package.ImportPackageResultResponse();

            try
            {
                ArgumentValidator.ValidateForNotNull("packageData", packageData);

                string sessionId = this.GetSessionId();
                // The header holds plain JSON text, and nothing URL-decodes it here.
                string jsonPackageImportOption = WebOperationContext.Current.IncomingRequest.Headers["PackageImportOptions4"];
                ArgumentValidator.ValidateStringForNotNullOrEmpty("json", jsonPackageImportOption);
                PackageImportOptions4 packageImport4 = JsonConvert.DeserializeObject<PackageImportOptions4>(jsonPackageImportOption);

                // A header containing the JSON literal null deserializes to null, and this check
                // rejects it.
                ArgumentValidator.ValidateForNotNull("packageImportOptions", packageImport4);
                // Non-leader servers copy the upload into a temporary file first, so the size
                // limit is checked on the file before the core service sees any of the data.
                if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                {
                    Logger.LogMessage("Before this.CopyToFileStream(packageData);", LogCategory.ConfigurationLogging);
                    string filePath = this.CopyToFileStream(packageData);
                    Logger.LogMessage("After this.CopyToFileStream(packageData);", LogCategory.ConfigurationLogging);

                    // This enforces the configured package size limit on the saved file. If it
                    // throws, the temporary file is deleted before the error is passed on.
                    CheckContentMaxSizeOrDelete(filePath, false);

                    // From here on the parameter refers to the temporary FileStream. Closing it in
                    // the finally block triggers DeleteOnClose and removes the file.
                    packageData = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                Logger.LogMessage("Before creating core channel facory", LogCategory.ConfigurationLogging);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating core channel facory", LogCategory.ConfigurationLogging);
                    var coreStreamingService = streamingFactory.CreateChannel();
                    // The stream travels to the core service inside this options object, alongside
                    // the converted options and the session id.
                    CorePackage.StreamPackageImportOptions countPackageOptions = new CorePackage.StreamPackageImportOptions();
                    countPackageOptions.PackageImportOptions = packageImport4.ConvertToCoreModel();
                    countPackageOptions.SessionId = sessionId;
                    countPackageOptions.PackageData = packageData;

                    Logger.LogMessage("Before calling core service", LogCategory.ConfigurationLogging);
                    CorePackage.ImportPackageResultResponse coreImportPackageResult = coreStreamingService.ImportPackage(countPackageOptions);

                    Logger.LogMessage("After calling core service", LogCategory.ConfigurationLogging);
                    // Fills the response created before the try, and that instance is the one
                    // returned.
                    packageResult.ConvertFromCoreModel(coreImportPackageResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                // Runs on success and on failure alike. It closes whichever stream the parameter
                // refers to at that point, and skips the close when the parameter is null.
                if (packageData != null)
                {
                    packageData.Close();
                    packageData = null;
                }
            }

            return packageResult;
        }

        /// <summary>
        /// Gets the needed data to be altered before import.
        /// </summary>
        /// <param name="packageData">The package data.</param>
        /// <returns>Returns the import package information</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "GetImportPackageData", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CopyToFileStream", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "packageData", Justification = "for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ImportPackage", Justification = "for logging")]

        public Agility.Sdk.Model.Package.ImportPackageInfoResponse GetImportPackageData(Stream packageData)
        {
            // Reports what the core service finds in an uploaded package before import, with the
            // package kind chosen by the numeric packageImportType header. The options object is
            // created before the try so that the finally block can dispose it whichever path is
            // taken.
            Agility.Sdk.Model.Package.ImportPackageInfoResponse importPackageInfo = new Agility.Sdk.Model.Package.ImportPackageInfoResponse();
            CorePackage.PackageDataImportOptions packageDataImportOptions = new CorePackage.PackageDataImportOptions();

            try
            {
                ArgumentValidator.ValidateForNotNull("packageData", packageData);
                Logger.LogMessage("SDK GetImportPackageData() starts", LogCategory.ConfigurationLogging);
                string sessionId = this.GetSessionId();
                string incomingPackageImportTypeValue = WebOperationContext.Current.IncomingRequest.Headers["packageImportType"];
                ArgumentValidator.ValidateStringForNotNullOrEmpty("packageImportType", incomingPackageImportTypeValue);
                // The header must be a decimal integer in Int16 range. Example: '2' becomes 2 and
                // is cast through int to the core PackageImportType. Text such as 'Xpdl' throws
                // FormatException, '40000' throws OverflowException, and both are rethrown as the
                // error from ExceptionHandler. A number with no named enum member is still cast
                // without error.
                short incomingPackageImportType = Convert.ToInt16(incomingPackageImportTypeValue, CultureInfo.InvariantCulture);

                if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                {
                    Logger.LogMessage("Before this.CopyToFileStream(packageData);", LogCategory.ConfigurationLogging);
                    string filePath = this.CopyToFileStream(packageData);
                    Logger.LogMessage("After this.CopyToFileStream(packageData);", LogCategory.ConfigurationLogging);

                    // Applies the same general package size limit as ImportPackage. The temporary
                    // file is deleted if the check throws.
                    CheckContentMaxSizeOrDelete(filePath, false);

                    packageData = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                Logger.LogMessage("Before creating core channel factory", LogCategory.ConfigurationLogging);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating core channel factory", LogCategory.ConfigurationLogging);
                    var coreStreamingService = streamingFactory.CreateChannel();
                    packageDataImportOptions.SessionId = sessionId;
                    packageDataImportOptions.PackageImportType = (CoreEnumerations.PackageImportType)(int)incomingPackageImportType;
                    packageDataImportOptions.PackageData = packageData;

                    Logger.LogMessage("Before calling core service", LogCategory.ConfigurationLogging);
                    CorePackage.ImportPackageInfoResponse importPackageInfoResponse = coreStreamingService.GetImportPackageData(packageDataImportOptions);

                    Logger.LogMessage("After calling core service", LogCategory.ConfigurationLogging);
                    importPackageInfo.ConvertFromCoreModel(importPackageInfoResponse);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                // Closing the stream deletes the temporary file in non-leader mode, and the
                // options object is disposed afterwards.
                packageData.Close();
                packageData = null;
                packageDataImportOptions.Dispose();
                packageDataImportOptions = null;
            }

            return importPackageInfo;
        }

        /// <summary>
        /// Export Spa Package
        /// </summary>
        /// <returns>
        /// Returns the stream which is to be downloaded
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "exception is need to write in to the text file.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ExportSpaPackage", Justification = "fo rlogging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ExportPackage", Justification = "for logging")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Stream needs to be returned to client hence should not be closed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required now")]
        public Stream ExportSpaPackage()
        {
            // Exports an SPA package as a zip attachment. It uses the same request-body decoding,
            // session fallback, temporary-file spooling and error-stream handling as
            // ExportPackage, with SpaPackageExportInfo as the options type.
            try
            {
                Logger.LogMessage("SDK ExportSpaPackage() starts", LogCategory.ConfigurationLogging);
                string incomingRequestHeader = OperationContext.Current.RequestContext.RequestMessage.ToString();
                byte[] incomingData = Convert.FromBase64String(incomingRequestHeader.Substring(BinaryTag.Length, incomingRequestHeader.Length - XmlBinaryTag.Length));
                string header = Encoding.UTF8.GetString(incomingData);
                header = HttpUtility.UrlDecode(header);
                header = header.Substring(HiddenTextField.Length, header.Length - HiddenTextField.Length);
                SpaPackageExportInfo spaPackageExportInfo = JsonConvert.DeserializeObject<SpaPackageExportInfo>(header);
                // A session id posted in the options takes priority, and the request header or
                // cookie is used only when it is null or empty.
                if (string.IsNullOrEmpty(spaPackageExportInfo.SessionId))
                {
                    spaPackageExportInfo.SessionId = this.GetSessionId();
                }

                ArgumentValidator.ValidateForNotNull("spaPackageExportInfo", spaPackageExportInfo);
                Logger.LogMessage("Before creating channel factory", LogCategory.ConfigurationLogging);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingServiceChannelFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating channel factory", LogCategory.ConfigurationLogging);
                    var streamingServiceClientProxy = streamingServiceChannelFactory.CreateChannel();

                    DalsaTix.Core.Model.SpaPackages.SpaPackageExportInfo coreSpaPackageExportInfo = spaPackageExportInfo.ConvertToCoreModel();

                    Logger.LogMessage("Before calling core method ExportSpaPackage()", LogCategory.ConfigurationLogging);
                    Stream coreServiceStream = streamingServiceClientProxy.ExportSpaPackage(coreSpaPackageExportInfo);
                    Logger.LogMessage("After calling core method ExportSpaPackage()", LogCategory.ConfigurationLogging);

                    // The download name is the converted info's Name, or Name_DeploymentName when
                    // a deployment is set. Example: Name 'Portal' with deployment 'Test' gives
                    // filename="Portal_Test.zip". Neither name is sanitised or URL-encoded.
                    string headerInfo = string.Format(CultureInfo.InvariantCulture, this.headerInformation, coreSpaPackageExportInfo.Name);
                    if (coreSpaPackageExportInfo.Deployment != null)
                    {
                        headerInfo = string.Format(CultureInfo.InvariantCulture, this.headerInformation, coreSpaPackageExportInfo.Name + "_" + coreSpaPackageExportInfo.Deployment.Name);
                    }

                    // Spools the core stream to a temporary file and reopens it with
                    // DeleteOnClose, as ExportPackage does.
                    if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                    {
                        Logger.LogMessage("Before copying to file ", LogCategory.ConfigurationLogging);
                        string str = this.CopyToFileStream(coreServiceStream);
                        Logger.LogMessage("After copying to file " + str, LogCategory.ConfigurationLogging);
                        coreServiceStream = new FileStream(str, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                    }

                    WebOperationContext.Current.OutgoingResponse.Headers["Content-Disposition"] = headerInfo;
                    if (coreServiceStream.CanSeek)
                    {
                        WebOperationContext.Current.OutgoingResponse.Headers["Content-Length"] = coreServiceStream.Length.ToString(CultureInfo.CurrentCulture);
                    }

                    return coreServiceStream;
                }
            }
            catch (FaultException fex)
            {
                return this.GetErrorStream(fex.Message);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessExceptionAsFault(ex, true);

                return this.GetErrorStream(ex.Message);
            }
        }

        /// <summary>
        /// Gets the import SPA package data.
        /// </summary>
        /// <param name="packageData">The package data.</param>
        /// <returns>Returns the comparison of packages</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ExportPackage", Justification = "for logging")]
        public SpaPackageComparisonSummaryResponse GetImportSpaPackageData(Stream packageData)
        {
            // Compares an uploaded SPA package with the system and returns the summary. Header
            // parsing, spooling and the size check follow GetImportPackageData. A null summary
            // from the core service leaves the empty response object created at the start.
            SpaPackageComparisonSummaryResponse spaPackageCompareSummary = new SpaPackageComparisonSummaryResponse();
            CorePackage.PackageDataImportOptions packageDataImportOptions = new CorePackage.PackageDataImportOptions();

            try
            {
                ArgumentValidator.ValidateForNotNull("packageData", packageData);
                Logger.LogMessage("SDK GetImportSpaPackageData() starts", LogCategory.ConfigurationLogging);
                string sessionId = this.GetSessionId();
                string incomingPackageImportTypeValue = WebOperationContext.Current.IncomingRequest.Headers["packageImportType"];
                ArgumentValidator.ValidateStringForNotNullOrEmpty("packageImportType", incomingPackageImportTypeValue);
                // Same Int16 parsing and enum cast as GetImportPackageData. Non-numeric or
                // out-of-range text throws and is rethrown through ExceptionHandler.
                short incomingPackageImportType = Convert.ToInt16(incomingPackageImportTypeValue, CultureInfo.InvariantCulture);

                if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                {
                    Logger.LogMessage("Before this.CopyToFileStream(packageData);", LogCategory.ConfigurationLogging);
                    string filePath = this.CopyToFileStream(packageData);
                    Logger.LogMessage("After this.CopyToFileStream(packageData);", LogCategory.ConfigurationLogging);

                    CheckContentMaxSizeOrDelete(filePath, false);

                    packageData = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                Logger.LogMessage("Before creating core channel factory", LogCategory.ConfigurationLogging);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating core channel factory", LogCategory.ConfigurationLogging);
                    var countPackageClientProxy = streamingFactory.CreateChannel();
                    packageDataImportOptions.PackageData = packageData;
                    packageDataImportOptions.SessionId = sessionId;
                    packageDataImportOptions.PackageImportType = (CoreEnumerations.PackageImportType)(int)incomingPackageImportType;

                    Logger.LogMessage("Before calling core method GetImportSpaPackageData() ", LogCategory.ConfigurationLogging);
                    DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummaryResponse coreSpaPackageComparsionSummary = countPackageClientProxy.GetImportSpaPackageData(packageDataImportOptions);
                    Logger.LogMessage("After calling core method GetImportSpaPackageData() ", LogCategory.ConfigurationLogging);

                    if (coreSpaPackageComparsionSummary != null)
                    {
                        spaPackageCompareSummary.ConvertFromCoreModel(coreSpaPackageComparsionSummary);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                // Disposes the options object first and then closes the stream. In non-leader mode
                // that close deletes the temporary file.
                if (packageDataImportOptions != null)
                {
                    packageDataImportOptions.Dispose();
                    packageDataImportOptions = null;
                }

                if (packageData != null)
                {
                    packageData.Close();
                    packageData = null;
                }
            }

            return spaPackageCompareSummary;
        }

        /// <summary>
        /// Imports Spa Package
        /// </summary>
        /// <param name="packageData">the stream package data</param>
        /// <returns>
        /// Returns the SPA Import Package Result
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ExportPackage", Justification = "for logging")]
        public SpaPackageImportResultResponse ImportSpaPackage(Stream packageData)
        {
            // Imports an SPA package. The import options are built in two steps. PackageService
            // first assembles them from the session, the raw PackageImportOptionsIdentity header
            // and the locale header. The process and form import options parsed from their own
            // JSON headers then replace whatever that call put in those two properties.
            SpaPackageImportResultResponse packageResult = new SpaPackageImportResultResponse();

            try
            {
                ArgumentValidator.ValidateForNotNull("packageData", packageData);
                Logger.LogMessage("SDk ImportSpaPackage() starts ", LogCategory.ConfigurationLogging);
                string sessionId = this.GetSessionId();
                string spaPackageImportIdentityInfo = WebOperationContext.Current.IncomingRequest.Headers["PackageImportOptionsIdentity"];
                string locale = WebOperationContext.Current.IncomingRequest.Headers["locale"];

                PackageService packageService = new Agility.Sdk.Services.PackageService();
                // A new PackageService instance is created just for this lookup and is not kept.
                var spaPackageImportOptions = packageService.GetPackageImportOptions(sessionId, spaPackageImportIdentityInfo, locale);

                string processImportIdentityInfo = WebOperationContext.Current.IncomingRequest.Headers["ProcessImportOptions"];
                string formImportIdentityInfo = WebOperationContext.Current.IncomingRequest.Headers["FormImportOptions"];

                // Each header holds the JSON for one options object, and the result is assigned as
                // is over the assembled options.
                ProcessImportOptions importProcessOptions = JsonConvert.DeserializeObject<ProcessImportOptions>(processImportIdentityInfo);
                FormImportOptions importFormOptions = JsonConvert.DeserializeObject<FormImportOptions>(formImportIdentityInfo);
                spaPackageImportOptions.ProcessImportOptions = importProcessOptions;
                spaPackageImportOptions.FormImportOptions = importFormOptions;

                // The combined options are validated before any temporary file is created.
                ArgumentValidator.ValidateForNotNull("spaImportOptions", spaPackageImportOptions);
                if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                {
                    Logger.LogMessage("Before this.CopyToFileStream(packageData);", LogCategory.ConfigurationLogging);
                    string filePath = this.CopyToFileStream(packageData);
                    Logger.LogMessage("After this.CopyToFileStream(packageData);", LogCategory.ConfigurationLogging);

                    // Applies the general package size limit to the spooled SPA package. The file
                    // is deleted if the check throws.
                    CheckContentMaxSizeOrDelete(filePath, false);

                    packageData = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                Logger.LogMessage("Before creating core channel factory ", LogCategory.ConfigurationLogging);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating core channel factory ", LogCategory.ConfigurationLogging);
                    var coreStreamingService = streamingFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageImportStreamOptions spaPackageImportStreamOptions = new DalsaTix.Core.Model.SpaPackages.SpaPackageImportStreamOptions();
                    spaPackageImportStreamOptions.SpaPackageImportOptions = spaPackageImportOptions.ConvertToCoreModel();
                    spaPackageImportStreamOptions.PackageData = packageData;
                    spaPackageImportStreamOptions.SessionId = sessionId;

                    DalsaTix.Core.Model.SpaPackages.SpaPackageImportResultResponse coreImportSpaPackageResult = coreStreamingService.ImportSpaPackage(spaPackageImportStreamOptions);
                    // A null core result leaves the empty response object to be returned.
                    if (coreImportSpaPackageResult != null)
                    {
                        packageResult.ConvertFromCoreModel(coreImportSpaPackageResult);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                // Closing the stream triggers DeleteOnClose on the temporary file in non-leader
                // mode.
                packageData.Close();
                packageData = null;
            }

            return packageResult;
        }

        /// <summary>
        /// Compares the package with system.
        /// </summary>
        /// <param name="packageData">The package data.</param>
        /// <returns>Returns the comparison summary of components other than process/forms in the package vs system</returns>
        public SpaPackageComparisonSummary2 ComparePackageWithSystem(Stream packageData)
        {
            // Sends the spooled upload to the core comparison call with only the session id set,
            // without any import type or locale, and converts the summary back. A null core
            // summary returns the empty summary object created at the start.
            SpaPackageComparisonSummary2 spaPackageCompareSummary = new SpaPackageComparisonSummary2();
            CorePackage.PackageDataImportOptions packageDataImportOptions = new CorePackage.PackageDataImportOptions();

            try
            {
                ArgumentValidator.ValidateForNotNull("packageData", packageData);
                string sessionId = this.GetSessionId();

                if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                {
                    string filePath = this.CopyToFileStream(packageData);

                    // Uses the general package limit. The temporary file is deleted when the check
                    // throws.
                    CheckContentMaxSizeOrDelete(filePath, false);

                    packageData = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    var countPackageClientProxy = streamingFactory.CreateChannel();
                    packageDataImportOptions.PackageData = packageData;
                    packageDataImportOptions.SessionId = sessionId;
                    DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary2 coreSpaPackageComparsionSummary = countPackageClientProxy.ComparePackageWithSystem(packageDataImportOptions);
                    if (coreSpaPackageComparsionSummary != null)
                    {
                        spaPackageCompareSummary.ConvertFromCoreModel(coreSpaPackageComparsionSummary);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                // Closes the stream before disposing the options object that referred to it.
                packageData.Close();
                packageData = null;
                packageDataImportOptions.Dispose();
                packageDataImportOptions = null;
            }

            return spaPackageCompareSummary;
        }

        /// <summary>
        /// Gets the package information.
        /// </summary>
        /// <param name="packageData">The package data.</param>
        /// <returns>Returns the Spa Package Information</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Required")]
        public SpaPackageInfo GetPackageInfo(Stream packageData)
        {
            // Reads package information from an upload with the same spooling, size check and
            // cleanup as ComparePackageWithSystem. Only the core call and the result types differ.
            // A null core result returns an empty SpaPackageInfo.
            CorePackage.PackageDataImportOptions packageDataImportOptions = new CorePackage.PackageDataImportOptions();
            SpaPackageInfo spaPackageInformation = new SpaPackageInfo();

            try
            {
                ArgumentValidator.ValidateForNotNull("packageData", packageData);
                string sessionId = this.GetSessionId();

                if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                {
                    string filePath = this.CopyToFileStream(packageData);

                    CheckContentMaxSizeOrDelete(filePath, false);

                    packageData = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    var countPackageClientProxy = streamingFactory.CreateChannel();
                    packageDataImportOptions.PackageData = packageData;
                    packageDataImportOptions.SessionId = sessionId;

                    DalsaTix.Core.Model.SpaPackages.SpaPackageInfo coreSpaPackageInformation = countPackageClientProxy.GetPackageInfo(packageDataImportOptions);

                    if (coreSpaPackageInformation != null)
                    {
                        spaPackageInformation.ConvertFromCoreModel(coreSpaPackageInformation);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                packageData.Close();
                packageData = null;
                packageDataImportOptions.Dispose();
                packageDataImportOptions = null;
            }

            return spaPackageInformation;
        }

        /// <summary>
        /// Adds the asset.
        /// </summary>
        /// <param name="assetData">The asset data.</param>
        /// <returns>Returns the ID and name of the asset added.</returns>
        public AssetIdentity AddAsset(Stream assetData)
        {
            // Uploads an asset. The asset description arrives as JSON in the 'asset' header, the
            // overwrite flag in 'overwriteAsset' and the locale in 'locale', and the body carries
            // the content. Returns null when the core service returns no identity.
            AssetIdentity assetIdentity = null;
            CoreAssets.AssetDetails assetCoreData = new CoreAssets.AssetDetails();

            try
            {
                ArgumentValidator.ValidateForNotNull("assetData", assetData);
                string assetDetails = WebOperationContext.Current.IncomingRequest.Headers["asset"];
                string assetOverwrite = WebOperationContext.Current.IncomingRequest.Headers["overwriteAsset"];
                string locale = WebOperationContext.Current.IncomingRequest.Headers["locale"];
                ArgumentValidator.ValidateStringForNotNullOrEmpty("assetInfo", assetDetails);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("overwriteAsset", assetOverwrite);

                if (DalsaTix.Common.Configuration.ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                {
                    // Spooling happens before the JSON is parsed. A malformed header therefore
                    // still leaves a temporary file, which the finally block removes by closing
                    // its stream.
                    string temporaryFilePath = this.CopyToFileStream(assetData);
                    assetData = new FileStream(temporaryFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                PackageAssets.Asset assetToUpload = JsonConvert.DeserializeObject<PackageAssets.Asset>(assetDetails);
                // The name is URL-decoded after parsing. Example: 'Logo%20Dark' becomes 'Logo
                // Dark', and a '+' also becomes a space.
                assetToUpload.Identity.Name = HttpUtility.UrlDecode(assetToUpload.Identity.Name);

                assetCoreData.Asset = assetToUpload.ConvertToCoreModel();
                assetCoreData.AssetDataStream = assetData;
                // Convert.ToBoolean accepts 'true' or 'false' in any letter case with surrounding
                // spaces. Other text throws FormatException, which is rethrown through
                // ExceptionHandler.
                assetCoreData.OverwriteAsset = Convert.ToBoolean(assetOverwrite, CultureInfo.InvariantCulture);
                assetCoreData.SessionId = this.GetSessionId();
                assetCoreData.Locale = locale;

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    CoreAssets.AssetIdentityResponse coreAssetIdentity = streamingFactory.CreateChannel().AddAsset(assetCoreData);

                    if (coreAssetIdentity != null)
                    {
                        assetIdentity = new AssetIdentity();
                        // The response fields are copied into a core AssetIdentity so that the SDK
                        // identity's ConvertFromCoreModel can read them.
                        assetIdentity.ConvertFromCoreModel(new CoreAssets.AssetIdentity { AssetType = coreAssetIdentity.AssetType, Id = coreAssetIdentity.Id, Name = coreAssetIdentity.Name });
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                // Closing the stream deletes the temporary file in non-leader mode. The details
                // object is disposed after the stream.
                assetData.Close();
                assetData = null;
                assetCoreData.Dispose();
                assetCoreData = null;
            }

            return assetIdentity;
        }

        /// <summary>
        /// Gets the data from package related to import artifacts feature.
        /// </summary>
        /// <param name="packageData">The package data.</param>
        /// <returns>Returns the import artifacts data</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ExportPackage", Justification = "for logging")]
        public ImportArtifactsInfo GetCaptureImportArtifactsData(Stream packageData)
        {
            // Rejects a null upload before the shared helper runs its own check.
            ArgumentValidator.ValidateForNotNull("packageData", packageData);

            // Passing true marks the upload as a quick capture solution package in the options
            // sent to the core service.
            return InternalGetImportArtifactsData(packageData, true);
        }

        /// <summary>
        /// Gets the data from package related to import artifacts feature.
        /// </summary>
        /// <param name="packageData">The package data.</param>
        /// <returns>Returns the import artifacts data</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ExportPackage", Justification = "for logging")]
        public ImportArtifactsInfo GetImportArtifactsData(Stream packageData)
        {
            ArgumentValidator.ValidateForNotNull("packageData", packageData);

            // Passing false sends the same request as an ordinary artifacts package.
            return InternalGetImportArtifactsData(packageData, false);
        }

        /// <summary>
        /// Imports the artifacts.
        /// </summary>
        /// <param name="artifactsData">The artifacts to import.</param>
        /// <returns>Returns the import artifacts result</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "serverService", Justification = "For Logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CopyToFileStream", Justification = "For Logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ImportPackage", Justification = "For Logging")]
        public ImportArtifactsResult ImportArtifacts(Stream artifactsData)
        {
            // Imports artifacts from an uploaded file. The options arrive as JSON in the
            // ArtifactImportOptions header, and the locale header is passed through to the core
            // service. The artifact type decides which size limit the spooled file must meet.
            ImportArtifactsResult importArtifactResult = new ImportArtifactsResult();

            try
            {
                ArgumentValidator.ValidateForNotNull("artifactsData", artifactsData);
                string sessionId = this.GetSessionId();
                string jsonPackageImportOption = WebOperationContext.Current.IncomingRequest.Headers["ArtifactImportOptions"];

                ArgumentValidator.ValidateStringForNotNullOrEmpty("json", jsonPackageImportOption);
                ArtifactImportOptions artifactImportOptions = JsonConvert.DeserializeObject<ArtifactImportOptions>(jsonPackageImportOption);
                string locale = WebOperationContext.Current.IncomingRequest.Headers["locale"];
                // Rejects options that deserialized to null before any temporary file is written.
                ArgumentValidator.ValidateForNotNull("artifactImportOptions", artifactImportOptions);

                if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                {
                    Logger.LogMessage("Before this.CopyToFileStream(package Data);", LogCategory.ConfigurationLogging);
                    string filePath = this.CopyToFileStream(artifactsData);
                    Logger.LogMessage("After this.CopyToFileStream(package Data);", LogCategory.ConfigurationLogging);

                    // Xpdl file size should not be more than the Xpdl file size limit.
                    if (artifactImportOptions.ArtifactType == DalsaTix.Core.Model.Enumerations.PackageImportType.Xpdl)
                    {
                        CheckContentMaxSizeOrDelete(filePath, true);
                    }
                    else
                    {
                        // Any artifact type other than Xpdl is held to the general package limit.
                        CheckContentMaxSizeOrDelete(filePath, false);
                    }

                    // Reopens the checked file with DeleteOnClose so that the finally block's
                    // close removes it.
                    artifactsData = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                Logger.LogMessage("Before creating core channel factory", LogCategory.ConfigurationLogging);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating core channel factory", LogCategory.ConfigurationLogging);
                    var coreStreamingService = streamingFactory.CreateChannel();

                    DalsaTix.Core.Model.ImportArtifacts.StreamArtifactsImportOptions artifacts = new DalsaTix.Core.Model.ImportArtifacts.StreamArtifactsImportOptions();
                    artifacts.ArtifactImportOptions = artifactImportOptions.ConvertToCoreModel();
                    artifacts.SessionId = sessionId;
                    artifacts.ArtifactsData = artifactsData;
                    artifacts.Locale = locale;

                    Logger.LogMessage("Before calling core service", LogCategory.ConfigurationLogging);
                    DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsResult coreImportArtifactsResult = coreStreamingService.ImportArtifacts(artifacts);

                    Logger.LogMessage("After calling core service", LogCategory.ConfigurationLogging);
                    // Fills the response created before the try, so the method returns that
                    // instance.
                    importArtifactResult.ConvertFromCoreModel(coreImportArtifactsResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                if (artifactsData != null)
                {
                    artifactsData.Close();
                    artifactsData = null;
                }
            }

            return importArtifactResult;
        }

        /// <summary>
        /// Updates the resource profile.
        /// </summary>
        /// <param name="profilePicture">The profile picture.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Ok")]
        public void UpdateResourceProfile(Stream profilePicture)
        {
            // Sends a profile picture from the body and profile JSON from the 'profile' header to
            // the core service. The ResourceProfile created before the try gives the finally block
            // an object to dispose even if parsing fails. On success it is replaced by the parsed
            // profile, and that profile is the one disposed.
            CoreResource.ResourceProfile resourceProfile = new CoreResource.ResourceProfile();

            try
            {
                ArgumentValidator.ValidateForNotNull("profilePicture", profilePicture);
                string sessionId = this.GetSessionId();
                string profile = WebOperationContext.Current.IncomingRequest.Headers["profile"];
                ArgumentValidator.ValidateStringForNotNullOrEmpty("profile", profile);

                if (DalsaTix.Common.Configuration.ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                {
                    // The picture is spooled with no size check, and the temporary file is deleted
                    // when the stream is closed in the finally block.
                    string temporaryFilePath = this.CopyToFileStream(profilePicture);
                    profilePicture = new FileStream(temporaryFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                // Parses the SDK profile and converts it. The converted object then carries the
                // stream and session id into the core call.
                resourceProfile = JsonConvert.DeserializeObject<PackageResource.ResourceProfile>(profile).ConvertToCoreModel();
                resourceProfile.ProfilePicture = profilePicture;
                resourceProfile.SessionId = sessionId;

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    streamingFactory.CreateChannel().UpdateResourceProfile(resourceProfile);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                profilePicture.Close();
                profilePicture = null;
                resourceProfile.Dispose();
                resourceProfile = null;
            }
        }

        /// <summary>
        /// Gets the session id.
        /// </summary>
        /// <returns>Returns the session identifier.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public string GetSessionId()
        {
            // Finds the session id, looking at the SessionId header first and then at a cookie. If
            // the header is absent and no cookie matches, the result is null rather than the empty
            // string set here, because the header lookup overwrites that value. If the header is
            // present but empty and no cookie matches, the result is an empty string.
            string sessionId = string.Empty;

            sessionId = WebOperationContext.Current.IncomingRequest.Headers["SessionId"];

            if (string.IsNullOrEmpty(sessionId))
            {
                if (WebOperationContext.Current != null)
                {
                    string cookieCollection = WebOperationContext.Current.IncomingRequest.Headers[HttpRequestHeader.Cookie];

                    if (cookieCollection != null)
                    {
                        foreach (string s in cookieCollection.Split(';'))
                        {
                            string cookieMarker = string.Empty;
                            // The cookie name depends on the DisallowDesignerSession request
                            // header. Exactly 'true' selects WORKSPACE_SESSION_ID, and anything
                            // else, including a missing header, selects SESSION_ID. With
                            // UseHostPrefixForCookies the name is prefixed, giving for example
                            // '__HOST-SESSION_ID'.
                            if (WebOperationContext.Current.IncomingRequest.Headers["DisallowDesignerSession"] == "true")
                            {
                                cookieMarker = "WORKSPACE_SESSION_ID";
                            }
                            else
                            {
                                cookieMarker = "SESSION_ID";
                            }

                            if (ApplicationSettings.UseHostPrefixForCookies)
                            {
                                cookieMarker = "__HOST-" + cookieMarker;
                            }

                            // Cookie names are trimmed, so the space after each ';' does not
                            // matter, but the comparison is case-sensitive. Example: 'lang=en;
                            // SESSION_ID=abc' splits into 'lang=en' and ' SESSION_ID=abc'. The
                            // second part matches, and 'abc' is returned. The value taken is the
                            // untrimmed text after the first '=', up to any second '='.
                            if (s.Split('=')[0].Trim() == cookieMarker)
                            {
                                sessionId = s.Split('=')[1];
                                break;
                            }
                        }
                    }
                }
            }

            return sessionId;
        }

        /// <summary>
        /// Gets the error stream.
        /// </summary>
        /// <param name="exceptionMessage">The exception message.</param>
        /// <returns>Returns stream</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This is ok")]
        public Stream GetErrorStream(string exceptionMessage)
        {
            // Builds the body that the download methods return on failure, as an Error.txt
            // attachment.
            string headerInfo = "attachment; filename=Error.txt";

            WebOperationContext.Current.OutgoingResponse.Headers["Content-Disposition"] = headerInfo;

            MemoryStream errorStream = new MemoryStream();

            // The writer is never disposed, because disposing a StreamWriter also closes the
            // MemoryStream under it. It writes UTF-8 without a byte order mark.
            StreamWriter errorStreamWriter = new StreamWriter(errorStream);
            errorStreamWriter.Write(exceptionMessage);
            errorStreamWriter.Flush();

            // Flush has moved the text into the stream. Rewinding to 0 makes the response read it
            // from the start instead of from the end.
            errorStream.Position = 0;

            return errorStream;
        }

        /// <summary>
        /// Copies to file stream.
        /// </summary>
        /// <param name="packageData">The package data.</param>
        /// <returns>Returns the path of the temporary file</returns>
        public string CopyToFileStream(Stream packageData)
        {
            // Spools a stream into a new file in the configured output folder and returns the
            // file's path. The caller owns the file and reopens it with DeleteOnClose. A fresh
            // Guid name keeps concurrent requests from sharing a file. Copying starts at the
            // stream's current position.
            ArgumentValidator.ValidateForNotNull("packageData", packageData);

            string fullName = string.Empty;

            string temporaryOutputDirectory = FileAccessor.GetOutputFolder;
            // Creates the output folder on demand.
            if (!FileAccessor.DoesDirectoryExists(temporaryOutputDirectory))
            {
                FileAccessor.CreateDirectory(temporaryOutputDirectory);
            }

            fullName = Path.Combine(temporaryOutputDirectory, Guid.NewGuid().ToString());
            try
            {
                // The using block closes the write handle before the path is returned, so the
                // caller can reopen the file with FileShare.None.
                using (FileStream fw = File.Create(fullName))
                {
                    packageData.CopyTo(fw);
                }
            }
            catch (Exception)
            {
                // A failed copy deletes the partial file and rethrows the original exception with
                // its stack intact.
                FileAccessor.DeleteFile(fullName);
                throw;
            }

            return fullName;
        }

        /// <summary>
        /// Checks the size limit of a temporary file and deletes the file when the check fails.
        /// </summary>
        /// <param name="filePath">The temporary file path.</param>
        /// <param name="isXpdl">Whether the Xpdl size limit applies.</param>
        private static void CheckContentMaxSizeOrDelete(string filePath, bool isXpdl)
        {
            // Any exception from the size check deletes the file and is rethrown unchanged.
            // Callers therefore never open a FileStream on a file that failed the check, and they
            // need no cleanup of their own at that point. The write handle is already closed, so
            // the delete is not blocked by this process.
            try
            {
                if (isXpdl)
                {
                    FileAccessor.CheckXpdlContentMaxSize(filePath);
                }
                else
                {
                    FileAccessor.CheckPackageContentMaxSize(filePath);
                }
            }
            catch (Exception)
            {
                FileAccessor.DeleteFile(filePath);
                throw;
            }
        }

        /// <summary>
        /// Add capture document.
        /// </summary>
        /// <param name="documentData">The document data.</param>
        /// <returns>Returns the updated Capture Document</returns>
        public CaptureDocument AddCaptureDocument(Stream documentData)
        {
            // Adds a document to a capture folder from the request body. The FolderId and MimeType
            // headers are required, while RecognitionLanguage, RecognitionProvider,
            // ClassificationGroupId and Filename are optional. The returned document carries the
            // id from the core service and the Filename header as its name. A null core response
            // gives a null result.
            DalsaTix.Core.Model.Capture.DocumentDetails documentCoreData = new DalsaTix.Core.Model.Capture.DocumentDetails();

            try
            {
                ArgumentValidator.ValidateForNotNull("documentData", documentData);
                string folderId = WebOperationContext.Current.IncomingRequest.Headers["FolderId"];
                string mimeType = WebOperationContext.Current.IncomingRequest.Headers["MimeType"];
                ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);
                string recognitionLanguage = WebOperationContext.Current.IncomingRequest.Headers["RecognitionLanguage"];
                // An absent or empty language header falls back to 'English'. RecognitionProvider
                // and ClassificationGroupId stay null when their headers are absent.
                if (string.IsNullOrEmpty(recognitionLanguage))
                {
                    recognitionLanguage = "English";
                }

                string recognitionProvider = WebOperationContext.Current.IncomingRequest.Headers["RecognitionProvider"];
                string classificationGroupId = WebOperationContext.Current.IncomingRequest.Headers["ClassificationGroupId"];
                string filename = WebOperationContext.Current.IncomingRequest.Headers["Filename"];
                // A missing Filename becomes an empty string, and that string also becomes the
                // returned document's name.
                if (filename == null)
                {
                    filename = string.Empty;
                }

                if (DalsaTix.Common.Configuration.ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                {
                    // The document is spooled with no size check. Its temporary file is deleted
                    // when the stream is closed in the finally block.
                    string temporaryFilePath = this.CopyToFileStream(documentData);
                    documentData = new FileStream(temporaryFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                documentCoreData.DocumentDataStream = documentData;
                documentCoreData.SessionId = this.GetSessionId();
                documentCoreData.FolderId = folderId;
                documentCoreData.MimeType = mimeType;
                documentCoreData.RecognitionLanguage = recognitionLanguage;
                documentCoreData.RecognitionProvider = recognitionProvider;
                documentCoreData.ClassificationGroupId = classificationGroupId;
                documentCoreData.Filename = filename;

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Capture.AddCaptureDocumentResponse addCaptureDocumentResponse = streamingFactory.CreateChannel().AddCaptureDocument(documentCoreData);
                    CaptureDocument captureDocument = null;

                    if (addCaptureDocumentResponse != null)
                    {
                        captureDocument = new CaptureDocument { Id = addCaptureDocumentResponse.DocumentId, Name = filename };

                        if (addCaptureDocumentResponse.Data != null)
                        {
                            // The core response's Data is wrapped as a thumbnail whose MIME type
                            // is fixed to PNG here rather than read from the response.
                            captureDocument.Thumbnail = new Agility.Sdk.Model.Capture.BinaryData { Data = addCaptureDocumentResponse.Data, MimeType = "image/png" };
                        }
                    }

                    // Returning from inside the using and try blocks still runs the factory's
                    // Dispose and then the finally block. The temporary file is therefore deleted
                    // before the caller receives the result.
                    return captureDocument;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                documentData.Close();
                documentData = null;
                documentCoreData.Dispose();
                documentCoreData = null;
            }
        }

        /// <summary>
        /// Export Capture Solution
        /// </summary>
        /// <returns>
        /// Returns the stream which is to be downloaded as zip
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "exception is need to write in to the text file.")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ExportSpaPackage", Justification = "fo rlogging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ExportPackage", Justification = "for logging")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Stream needs to be returned to client hence should not be closed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required now")]
        public Stream GetCaptureSolutionExportZip()
        {
            // Exports a capture solution as a zip attachment named Job_FileName.zip. It uses the
            // same request-body decoding, temporary-file spooling and error-stream handling as
            // ExportPackage, plus a way to request the workspace session cookie.
            try
            {
                Logger.LogMessage("SDK GetCaptureSolutionExportZip() starts", LogCategory.ConfigurationLogging);
                string incomingRequestHeader = OperationContext.Current.RequestContext.RequestMessage.ToString();
                byte[] incomingData = Convert.FromBase64String(incomingRequestHeader.Substring(BinaryTag.Length, incomingRequestHeader.Length - XmlBinaryTag.Length));
                string header = Encoding.UTF8.GetString(incomingData);
                header = HttpUtility.UrlDecode(header);
                header = header.Substring(HiddenTextField.Length, header.Length - HiddenTextField.Length);
                CaptureSolutionExportInfo captureSolutionExportInfo = JsonConvert.DeserializeObject<CaptureSolutionExportInfo>(header);
                // The literal session id 'DisallowDesignerSession' asks for the workspace cookie.
                // Adding the header before calling GetSessionId makes that call look for
                // WORKSPACE_SESSION_ID, so swapping these two lines would read SESSION_ID instead.
                // If nothing is found, the id ends up null or empty, and the next check calls
                // GetSessionId once more.
                if(captureSolutionExportInfo.SessionId == "DisallowDesignerSession")
                {
                    WebOperationContext.Current.IncomingRequest.Headers.Add("DisallowDesignerSession", "true");
                    captureSolutionExportInfo.SessionId = this.GetSessionId();
                }
                if (string.IsNullOrEmpty(captureSolutionExportInfo.SessionId))
                {
                    captureSolutionExportInfo.SessionId = this.GetSessionId();
                }

                ArgumentValidator.ValidateForNotNull("captureSolutionExportInfo", captureSolutionExportInfo);
                Logger.LogMessage("Before creating channel factory", LogCategory.ConfigurationLogging);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingServiceChannelFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating channel factory", LogCategory.ConfigurationLogging);
                    var streamingServiceClientProxy = streamingServiceChannelFactory.CreateChannel();

                    DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionExportInfo coreCaptureSolutionExportInfo = captureSolutionExportInfo.ConvertToCoreModel();

                    Logger.LogMessage("Before calling core method GetCaptureSolutionExportZip()", LogCategory.ConfigurationLogging);
                    Stream coreServiceStream = streamingServiceClientProxy.GetCaptureSolutionExportZip(coreCaptureSolutionExportInfo);
                    Logger.LogMessage("After calling core method GetCaptureSolutionExportZip()", LogCategory.ConfigurationLogging);

                    // Example: FileName 'Invoices' gives attachment; filename="Job_Invoices.zip".
                    // The name is taken from the converted info without sanitising or encoding.
                    string headerInfo = string.Format(CultureInfo.InvariantCulture, this.headerInformationForCaptureExportSolution, coreCaptureSolutionExportInfo.FileName);

                    if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                    {
                        Logger.LogMessage("Before copying to file ", LogCategory.ConfigurationLogging);
                        string str = this.CopyToFileStream(coreServiceStream);
                        Logger.LogMessage("After copying to file " + str, LogCategory.ConfigurationLogging);
                        coreServiceStream = new FileStream(str, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                    }

                    WebOperationContext.Current.OutgoingResponse.Headers["Content-Disposition"] = headerInfo;
                    if (coreServiceStream.CanSeek)
                    {
                        WebOperationContext.Current.OutgoingResponse.Headers["Content-Length"] = coreServiceStream.Length.ToString(CultureInfo.CurrentCulture);
                    }

                    return coreServiceStream;
                }
            }
            catch (FaultException fex)
            {
                return this.GetErrorStream(fex.Message);
            }
            catch (Exception ex)
            {
                ExceptionHandler.ProcessExceptionAsFault(ex, true);

                return this.GetErrorStream(ex.Message);
            }
        }

        /// <summary>
        /// Internal helper to get the data from package related to import artifacts feature.
        /// </summary>
        /// <param name="packageData">The package data.</param>
        /// <param name="isQuickCaptureSolutionPackage">Whether the package is a quick capture solution package.</param>
        /// <returns>Returns the import artifacts data</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ExportPackage", Justification = "for logging")]
        public ImportArtifactsInfo InternalGetImportArtifactsData(Stream packageData, bool isQuickCaptureSolutionPackage)
        {
            // Shared by GetCaptureImportArtifactsData, which passes true, and
            // GetImportArtifactsData, which passes false. It spools and size-checks the upload,
            // then sends it with the session id, locale, quick app details and identity provider
            // flag read from request headers. The core result is converted into the response
            // created at the start.
            ImportArtifactsInfo importArtifactsInfo = new ImportArtifactsInfo();
            DalsaTix.Core.Model.Package.PackageDataImportOptions packageDataImportOptions = new DalsaTix.Core.Model.Package.PackageDataImportOptions();

            try
            {
                ArgumentValidator.ValidateForNotNull("packageData", packageData);
                Logger.LogMessage("SDK GetImportArtifactsData() starts", LogCategory.ConfigurationLogging);
                string sessionId = this.GetSessionId();
                string quickAppType = WebOperationContext.Current.IncomingRequest.Headers["QuickAppType"];
                string locale = WebOperationContext.Current.IncomingRequest.Headers["locale"];
                string platformIdp = WebOperationContext.Current.IncomingRequest.Headers["IDPHeader"];

                if (ApplicationSettings.InstallationMode != DalsaTix.Common.ServerMode.WebFarmLeader)
                {
                    Logger.LogMessage("Before this.CopyToFileStream(packageData);", LogCategory.ConfigurationLogging);
                    string str = this.CopyToFileStream(packageData);
                    Logger.LogMessage("After this.CopyToFileStream(packageData);", LogCategory.ConfigurationLogging);

                    // Applies the general package limit. The temporary file is deleted if the
                    // check throws.
                    CheckContentMaxSizeOrDelete(str, false);

                    packageData = new FileStream(str, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                Logger.LogMessage("Before creating core channel factory", LogCategory.ConfigurationLogging);
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IStreamingService> streamingFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating core channel factory", LogCategory.ConfigurationLogging);
                    var coreStreamingService = streamingFactory.CreateChannel();
                    packageDataImportOptions.SessionId = sessionId;
                    packageDataImportOptions.PackageData = packageData;
                    packageDataImportOptions.IsQuickCaptureSolutionPackage = isQuickCaptureSolutionPackage;
                    // A non-empty QuickAppType header marks the package as a quick app. Only then
                    // is the header parsed as an Int16 and cast to the core QuickAppType; for
                    // example, '3' gives value 3. Non-numeric text throws FormatException, which
                    // is rethrown through ExceptionHandler.
                    packageDataImportOptions.IsQuickApp = !string.IsNullOrEmpty(quickAppType);
                    packageDataImportOptions.Locale = locale;
                    // Convert.ToBoolean returns false for a missing IDPHeader and accepts 'true'
                    // or 'false' in any letter case. Other text throws FormatException.
                    packageDataImportOptions.IsIdpHeader = Convert.ToBoolean(platformIdp, CultureInfo.InvariantCulture);

                    if (!string.IsNullOrEmpty(quickAppType))
                    {
                        packageDataImportOptions.QuickAppType = (CoreEnumerations.QuickAppType)(int)Convert.ToInt16(quickAppType, CultureInfo.InvariantCulture);
                    }

                    Logger.LogMessage("Before calling core service", LogCategory.ConfigurationLogging);
                    DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsInfo importPackageInfoResponse = coreStreamingService.GetImportArtifactsData(packageDataImportOptions);

                    Logger.LogMessage("After calling core service", LogCategory.ConfigurationLogging);
                    importArtifactsInfo.ConvertFromCoreModel(importPackageInfoResponse);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                // Closing the stream deletes the temporary file in non-leader mode, before the
                // options object that refers to it is disposed.
                packageData.Close();
                packageData = null;
                packageDataImportOptions.Dispose();
                packageDataImportOptions = null;
            }

            return importArtifactsInfo;
        }
    }
}
