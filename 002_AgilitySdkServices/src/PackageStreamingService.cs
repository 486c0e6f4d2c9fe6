/*
 * Exposes web operations that move SPA packages and artifacts between HTTP clients and a core
 * streaming service. Each operation reads its options as JSON from a request header, resolves a
 * session id through StreamingService, opens a channel through CoreServicesCommunicator, and
 * converts between SDK and core models on the way in and out. Unless the server runs in Executable
 * installation mode, each payload stream is first copied to a temporary file that is reopened with
 * DeleteOnClose, so the file is removed when that stream is closed. Export reports failures as an
 * error stream, while both imports throw whatever ExceptionHandler.ProcessExceptionAsFault
 * returns.
 */
namespace Agility.Sdk.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.ServiceModel.Web;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.ImportArtifacts;
    using Agility.Sdk.Model.Interfaces.Services;
    using Agility.Sdk.Model.LinkedServers;
    using Agility.Sdk.Model.SpaPackages;
    using Agility.Sdk.Model.Users;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Factories;
    using Newtonsoft.Json;

    using ICorePackageStreamingService = DalsaTix.Core.Model.Interfaces.Services.IStreamingService;
    using IUserService = DalsaTix.Core.Model.Interfaces.Services.IUserService;
    using CoreUserIdentityWithPassword = DalsaTix.Core.Model.Users.UserIdentityWithPassword;
    using StreamArtifactsImportOptions = DalsaTix.Core.Model.ImportArtifacts.StreamArtifactsImportOptions;
    using CoreSpaPackageExportInfo = DalsaTix.Core.Model.SpaPackages.SpaPackageExportInfo;
    using CoreSpaPackageImportOptions = DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions;
    using CoreSpaPackageImportOptions3 = DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions3;
    using CoreSpaPackageImportResultResponse = DalsaTix.Core.Model.SpaPackages.SpaPackageImportResultResponse;
    using CoreSpaPackageImportStreamOptions = DalsaTix.Core.Model.SpaPackages.SpaPackageImportStreamOptions;

    /// <summary>
    /// Provides methods to obtain an SPA Package as a stream for exporting.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class PackageStreamingService : DefaultSdkServiceBehavior, IPackageStreamingService
    {
        /// <summary>
        /// Binary Tag.
        /// </summary>
        private const string BinaryTag = "<Binary>";

        /// <summary>
        /// Xml Binary Tag.
        /// </summary>
        private const string XmlBinaryTag = "<Binary></Binary>";

        /// <summary>
        /// Hidden Text Field
        /// </summary>
        private const string HiddenTextField = "param1=";

        /// <summary>
        /// Content disposition header format.
        /// </summary>
        private string headerInformation = "attachment; filename={0}.zip";

        /// <summary>
        /// Performs creation of an SPA package as a downloadable stream.
        /// </summary>
        /// <returns>SPA Package file.</returns>
        /// <exception cref="FaultException">Raise if any unhandled exception occurs during the processing.</exception>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ExportPackageToStream", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Required")]
        public Stream ExportPackageToStream()
        {
            // Created outside the try block so that both catch blocks can still use it to build
            // the error stream returned to the client.
            var pkgService = new StreamingService();
            try
            {
                Logger.LogMessage("SDK ExportPackageToStream() starts", LogCategory.Diagnostic);
                // The export options arrive as JSON in a custom request header rather than in the
                // body; a missing or empty header makes the validator throw, which ends in the
                // general catch and an error stream.
                string jsonPackageExportInfo = WebOperationContext.Current.IncomingRequest.Headers["PackageExportInfo"];
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jsonPackageExportInfo", jsonPackageExportInfo);
                var serializer = JsonConvert.DeserializeObject<SpaPackageExportInfo>(jsonPackageExportInfo);
                // The session id always comes from the current request through StreamingService
                // and overwrites any SessionId value present in the JSON.
                serializer.SessionId = pkgService.GetSessionId();
                ArgumentValidator.ValidateForNotNull("packageExportInfo", serializer);

                Logger.LogMessage("Before creating channel factory", LogCategory.Diagnostic);
                // The factory is disposed when this block exits, including on the return below, so
                // the channel created from it is only used inside the block.
                using (CoreServiceChannelFactory<ICorePackageStreamingService> factory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating channel factory", LogCategory.Diagnostic);
                    ICorePackageStreamingService coreService = factory.CreateChannel();
                    // The core service accepts only its own model, so the SDK export info is
                    // converted first; the converted object also supplies the names used for the
                    // download file name.
                    var packageExportInfo = serializer.ConvertToCoreModel();
                    Logger.LogMessage("Before calling core method ExportPackageToStream()", LogCategory.Diagnostic);
                    // Invoke core service method -- start
                    Stream packagedStream = coreService.ExportSpaPackage(packageExportInfo);
                    //// Populate response header from core model
                    Logger.LogMessage("After calling core method ExportPackageToStream()", LogCategory.Diagnostic);
                    // Builds the Content-Disposition value from the package name, for example a
                    // package named Invoices gives "attachment; filename=Invoices.zip".
                    string headerValue = string.Format(CultureInfo.InvariantCulture, this.headerInformation, packageExportInfo.Name);

                    // When a deployment is attached, its name is appended after an underscore, so
                    // package Invoices with deployment Prod gives "attachment;
                    // filename=Invoices_Prod.zip".
                    if (packageExportInfo.Deployment != null)
                    {
                        headerValue = string.Format(CultureInfo.InvariantCulture, this.headerInformation, packageExportInfo.Name + "_" + packageExportInfo.Deployment.Name);
                    }

                    // Outside Executable mode the core stream is copied to a local file, so the
                    // response is served from that file instead of the stream obtained over the
                    // core channel.
                    if (ApplicationSettings.InstallationMode != ServerMode.Executable)
                    {
                        Logger.LogMessage("Before copying to file ", LogCategory.Diagnostic);
                        string fileName = pkgService.CopyToFileStream(packagedStream);
                        Logger.LogMessage("After copying to file " + fileName, LogCategory.Diagnostic);
                        // FileShare.None keeps other handles off the temporary file while it is
                        // sent, and DeleteOnClose removes it once the framework closes the
                        // returned stream after writing the response.
                        packagedStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                    }

                    WebOperationContext.Current.OutgoingResponse.Headers["Content-Disposition"] = headerValue;
                    // Content-Length is only set when the length can be read; a non-seekable
                    // stream, possible in Executable mode where no file copy is made, is returned
                    // without that header.
                    if (packagedStream.CanSeek)
                    {
                        // The length is formatted with the current culture, unlike the file name
                        // header above, which uses the invariant culture.
                        WebOperationContext.Current.OutgoingResponse.Headers["Content-Length"] = packagedStream.Length.ToString(CultureInfo.CurrentCulture);
                    }

                    return packagedStream;
                }
            }
            catch (FaultException exception)
            {
                // Fault exceptions are not passed to the exception handler; the client receives an
                // error stream carrying the fault message in place of the package.
                return pkgService.GetErrorStream(exception.Message);
            }
            catch (Exception exception)
            {
                // Any other exception goes through ExceptionHandler.ProcessExceptionAsFault, but
                // its result is not thrown here; the client again receives an error stream built
                // from the original exception message.
                ExceptionHandler.ProcessExceptionAsFault(exception, true);
                return pkgService.GetErrorStream(exception.Message);
            }
        }

        /// <summary>
        /// Performs import of an SPA package in a stream.
        /// </summary>
        /// <param name="packageData">SPA Package binary data.</param>
        /// <returns>SPA package import result.</returns>
        /// <exception cref="FaultException">Raise if any unhandled exception occurs during the processing.</exception>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CopyToFileStream", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "packageData", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ImportSpaPackage", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "GetImportSpaPackageData", Justification = "ok")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ImportPackageFromStream", Justification = "Required")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Required")]
        public SpaPackageImportResult ImportPackageFromStream(Stream packageData)
        {
            Logger.LogMessage("SDK ImportPackageFromStream() starts", LogCategory.Diagnostic);
            // Created before the try block; if the core call returns null it stays in its default
            // state and its empty values are what get copied into the result.
            var serverResponse = new SpaPackageImportResultResponse();
            var spaPackageImportResult = new SpaPackageImportResult();
            try
            {
                // Validating first means a null body is rejected before any header is read or any
                // core channel is opened.
                ArgumentValidator.ValidateForNotNull("packageData", packageData);
                var pkgService = new StreamingService();
                // The session id is read once here and later placed on the core stream options, so
                // the client does not send it in the import options JSON.
                string sessionId = pkgService.GetSessionId();
                string jsonSpaPackageImportOptions = WebOperationContext.Current.IncomingRequest.Headers["PackageImportOptions"];
                ArgumentValidator.ValidateStringForNotNullOrEmpty("jsonSpaPackageImportOptions3", jsonSpaPackageImportOptions);
                // The import options arrive as JSON in the PackageImportOptions header; a missing
                // or empty header is rejected by the validator above.
                var serializer = JsonConvert.DeserializeObject<SpaPackageImportOptions3>(jsonSpaPackageImportOptions);

                // Only this converted copy is used further on; the SDK object is kept solely for
                // the null check below.
                var spaPackageImportOptions3 = serializer.ConvertToCoreModel();

                // The core import call takes the older options shape, so an empty instance is
                // created here and filled from the v3 options on the next steps.
                var spaPackageImportOptions = new CoreSpaPackageImportOptions();

                ArgumentValidator.ValidateForNotNull("spaPackageImportOptions3", serializer);
                // Fills the ref options from the converted v3 options; the third argument is
                // passed as null.
                spaPackageImportOptions3.PopulateSpaPackageImportOptions(spaPackageImportOptions3, ref spaPackageImportOptions, null);
                // Outside Executable mode the uploaded stream is spooled to disk so its size can
                // be checked before anything reaches the core service.
                if (ApplicationSettings.InstallationMode != ServerMode.Executable)
                {
                    Logger.LogMessage("Before this.CopyToFileStream(packageData);", LogCategory.Diagnostic);
                    string fileName = pkgService.CopyToFileStream(packageData);
                    Logger.LogMessage("After this.CopyToFileStream(packageData);", LogCategory.Diagnostic);
                    try
                    {
                        // Rejects an upload whose stored file exceeds the configured package
                        // content limit by throwing.
                        FileAccessor.CheckPackageContentMaxSize(fileName);
                    }
                    catch
                    {
                        // At this point no DeleteOnClose stream owns the file yet, so it is
                        // deleted by hand before the exception continues to the outer catch.
                        File.Delete(fileName);
                        throw;
                    }

                    // From here packageData refers to the temporary file; the finally block closes
                    // it, which also deletes the file.
                    packageData = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                Logger.LogMessage("Before creating core channel factory", LogCategory.Diagnostic);
                using (CoreServiceChannelFactory<ICorePackageStreamingService> factory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating core channel factory ", LogCategory.Diagnostic);
                    ICorePackageStreamingService coreStreamingService = factory.CreateChannel();
                    Logger.LogMessage("After calling core method GetImportSpaPackageData() ", LogCategory.Diagnostic);
                    //// Core service method call start to import package from stream
                    Logger.LogMessage("Before calling core method ImportSpaPackage() ", LogCategory.Diagnostic);

                    // Bundles options, data, session and deployment flag into the single object
                    // the core streaming contract expects.
                    var streamPackageImport = new CoreSpaPackageImportStreamOptions();
                    streamPackageImport.SpaPackageImportOptions = spaPackageImportOptions;
                    streamPackageImport.PackageData = packageData;
                    streamPackageImport.SessionId = sessionId;
                    // Always asks the core service to populate deployment information during the
                    // import.
                    streamPackageImport.PopulateDeployment = true;

                    // The core service reads the package from the stream inside the options object
                    // while this call runs, so the stream must stay open until it returns.
                    CoreSpaPackageImportResultResponse response = coreStreamingService.ImportSpaPackage(streamPackageImport);
                    if (response != null)
                    {
                        // Only a non-null core response is converted; otherwise the SDK response
                        // keeps its defaults.
                        serverResponse.ConvertFromCoreModel(response);
                    }

                    // Moves every category from the response model onto the result object that is
                    // returned to the client.
                    this.PopulateSpaPackageImportOptionResult(serverResponse, spaPackageImportResult);

                    //// Core service method call ends
                    Logger.LogMessage("After calling core method ImportSpaPackage() ", LogCategory.Diagnostic);
                }
            }
            catch (Exception exception)
            {
                // Every failure, including validation and size check failures, leaves the method
                // as the exception produced by the handler; nothing is returned on error.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            finally
            {
                // Closes whichever stream packageData refers to at this point: the temporary file
                // stream outside Executable mode, whose closing deletes the file, or the request
                // stream otherwise.
                if (packageData != null)
                {
                    packageData.Close();
                    packageData = null;
                }
            }

            return spaPackageImportResult;
        }

        /// <summary>
        /// Populate SpaPackage import result.
        /// </summary>
        /// <param name="spaPackageImportResultResponse">Indicates spa package import result response</param>
        /// <param name="spaPackageImportResult">Indicates spa package import result</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Ok")]
        public void PopulateSpaPackageImportOptionResult(SpaPackageImportResultResponse spaPackageImportResultResponse, SpaPackageImportResult spaPackageImportResult)
        {
            // A null result argument is replaced by a new instance before any property is
            // assigned.
            spaPackageImportResult = spaPackageImportResult ?? new SpaPackageImportResult();
            // Each category is assigned property by property, so a category added to both models
            // has to be added here as well, or it will not reach the client.
            spaPackageImportResult.Alerts = spaPackageImportResultResponse.Alerts;
            spaPackageImportResult.Assets = spaPackageImportResultResponse.Assets;
            spaPackageImportResult.BusinessRules = spaPackageImportResultResponse.BusinessRules;
            spaPackageImportResult.Categories = spaPackageImportResultResponse.Categories;
            spaPackageImportResult.ChecklistItems = spaPackageImportResultResponse.ChecklistItems;
            spaPackageImportResult.CheckLists = spaPackageImportResultResponse.CheckLists;
            spaPackageImportResult.ClassificationGroups = spaPackageImportResultResponse.ClassificationGroups;
            spaPackageImportResult.Entities = spaPackageImportResultResponse.Entities;
            spaPackageImportResult.Events = spaPackageImportResultResponse.Events;
            spaPackageImportResult.ExtractionGroups = spaPackageImportResultResponse.ExtractionGroups;
            spaPackageImportResult.Folders = spaPackageImportResultResponse.Folders;
            spaPackageImportResult.Formatters = spaPackageImportResultResponse.Formatters;
            spaPackageImportResult.Forms = spaPackageImportResultResponse.Forms;
            spaPackageImportResult.JobSchedules = spaPackageImportResultResponse.JobSchedules;
            spaPackageImportResult.Navigations = spaPackageImportResultResponse.Navigations;
            spaPackageImportResult.PdfGenerationProfiles = spaPackageImportResultResponse.PdfGenerationProfiles;
            spaPackageImportResult.Personas = spaPackageImportResultResponse.Personas;
            spaPackageImportResult.Processes = spaPackageImportResultResponse.Processes;
            spaPackageImportResult.Resources = spaPackageImportResultResponse.Resources;
            spaPackageImportResult.ScanProfiles = spaPackageImportResultResponse.ScanProfiles;
            spaPackageImportResult.Sites = spaPackageImportResultResponse.Sites;
            spaPackageImportResult.Skins = spaPackageImportResultResponse.Skins;
            spaPackageImportResult.Targets = spaPackageImportResultResponse.Targets;
            spaPackageImportResult.Themes = spaPackageImportResultResponse.Themes;
            spaPackageImportResult.WorkAllocationRules = spaPackageImportResultResponse.WorkAllocationRules;
            spaPackageImportResult.WorkTypes = spaPackageImportResultResponse.WorkTypes;
            spaPackageImportResult.SeparationProfiles = spaPackageImportResultResponse.SeparationProfiles;
            spaPackageImportResult.GlobalVariables = spaPackageImportResultResponse.GlobalVariables;
            spaPackageImportResult.RegularExpressions = spaPackageImportResultResponse.RegularExpressions;
            spaPackageImportResult.ServerVariables = spaPackageImportResultResponse.ServerVariables;
            spaPackageImportResult.ThreadPools = spaPackageImportResultResponse.ThreadPools;
            spaPackageImportResult.Lookups = spaPackageImportResultResponse.Lookups;
            spaPackageImportResult.LocalisationStrings = spaPackageImportResultResponse.LocalisationStrings;
            spaPackageImportResult.Queries = spaPackageImportResultResponse.Queries;
            spaPackageImportResult.NoteTypes = spaPackageImportResultResponse.NoteTypes;
            spaPackageImportResult.HotKeys = spaPackageImportResultResponse.HotKeys;
            spaPackageImportResult.PageRenditions = spaPackageImportResultResponse.PageRenditions;
            spaPackageImportResult.Packages = spaPackageImportResultResponse.Packages;
            spaPackageImportResult.DeviceSettings = spaPackageImportResultResponse.DeviceSettings;
            spaPackageImportResult.DocumentConversionProfiles = spaPackageImportResultResponse.DocumentConversionProfiles;
            spaPackageImportResult.FormTemplates = spaPackageImportResultResponse.FormTemplates;
            spaPackageImportResult.Languages = spaPackageImportResultResponse.Languages;
            spaPackageImportResult.LocalisationStrings = spaPackageImportResultResponse.LocalisationStrings;
            spaPackageImportResult.ProjectsInfo = spaPackageImportResultResponse.ProjectsInfo;
            spaPackageImportResult.ExtensionData = spaPackageImportResultResponse.ExtensionData;
        }

        /// <summary>
        /// Performs import of an Artifacts in a stream.
        /// </summary>
        /// <param name="artifactsData">Artifacts binary data.</param>
        /// <returns>Artifacts import result.</returns>
        /// <exception cref="FaultException">Raise if any unhandled exception occurs during the processing.</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "serverService", Justification = "For Logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CopyToFileStream", Justification = "For Logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ImportPackage", Justification = "For logging")]
        public ImportArtifactsResult ImportArtifacts(Stream artifactsData)
        {
            // Created outside the try block so the session id lookup and the file copy below share
            // one instance.
            var pkgService = new StreamingService();
            var result = new ImportArtifactsResult();
            try
            {
                ArgumentValidator.ValidateForNotNull("artifactsData", artifactsData);
                // A session from the current request wins; the credentials header below is only
                // read when this comes back null or empty.
                var sessionId = pkgService.GetSessionId();
                if (string.IsNullOrEmpty(sessionId))
                {
                    // The UserCredentials header is optional; when it is missing, the session id
                    // stays empty and is passed to the core service as it is.
                    var userCredentials = WebOperationContext.Current.IncomingRequest.Headers["UserCredentials"];
                    if (!string.IsNullOrEmpty(userCredentials))
                    {
                        var userData = JsonConvert.DeserializeObject<UserCredentials>(userCredentials);
                        ArgumentValidator.ValidateForNotNull("userCredentials", userData);
                        // Both user name and password must be non-empty to log on; if either is
                        // empty, no session is created and the empty session id is used.
                        if (!string.IsNullOrEmpty(userData.UserName) && !string.IsNullOrEmpty(userData.Password))
                        {
                            var session = new Session();
                            CoreUserIdentityWithPassword coreUserIdentityWithPassword = null;
                            // The log-on request is tagged with the SDK log-on protocol, and that
                            // same value is passed to the core user service call.
                            var model = new UserIdentityWithPassword
                            {
                                UserId = userData.UserName,
                                Password = userData.Password,
                                LogOnProtocol = (short)DalsaTix.Core.Model.Enumerations.LogOnProtocol.SDK
                            };
                            // A separate user service channel is used only for the log-on and is
                            // disposed before the import starts.
                            using (CoreServiceChannelFactory<IUserService> factory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                            {
                                IUserService userService = factory.CreateChannel();
                                coreUserIdentityWithPassword = model.ConvertToCoreModel();
                                // The credentials are taken from the converted core model, while
                                // the protocol value comes from the SDK model.
                                var createdSession = userService.GetSessionWithPassword(coreUserIdentityWithPassword.UserId, coreUserIdentityWithPassword.Password, model.LogOnProtocol);
                                session.ConvertFromCoreModel(createdSession);
                                // The session created here is used only for this import call; it
                                // is not stored on this object.
                                sessionId = session.SessionId;
                            }
                        }
                    }
                }

                // The artifact import options header is required; a missing or empty value fails
                // validation and surfaces as a fault.
                var jsonArtifactImportOptionsV2 = WebOperationContext.Current.IncomingRequest.Headers["ArtifactImportOptions"];
                ArgumentValidator.ValidateStringForNotNullOrEmpty("json", jsonArtifactImportOptionsV2);
                var artifactImportOptions = JsonConvert.DeserializeObject<ArtifactImportOptions>(jsonArtifactImportOptionsV2);
                // The Locale header is optional and is forwarded as read, so it is null when the
                // client does not send it.
                var locale = WebOperationContext.Current.IncomingRequest.Headers["Locale"];
                var deploymentFlag = false;
                // Only the presence of the header matters: any non-empty value, even "false",
                // turns deployment mode on, and only a missing or empty header leaves it off.
                if (!string.IsNullOrEmpty(WebOperationContext.Current.IncomingRequest.Headers["IsPackageDeploymentMode"]))
                {
                    deploymentFlag = true;
                }

                ArgumentValidator.ValidateForNotNull("artifactImportOptions", artifactImportOptions);
                // As in the package import, the artifacts are spooled to a temporary file and size
                // checked before being handed to the core service.
                if (ApplicationSettings.InstallationMode != ServerMode.Executable)
                {
                    Logger.LogMessage("Before this.CopyToFileStream(package Data);", LogCategory.Diagnostic);
                    string fileName = pkgService.CopyToFileStream(artifactsData);
                    Logger.LogMessage("After this.CopyToFileStream(package Data);", LogCategory.Diagnostic);
                    try
                    {
                        FileAccessor.CheckPackageContentMaxSize(fileName);
                    }
                    catch
                    {
                        // Deletes the file by hand because the DeleteOnClose stream that would
                        // otherwise remove it has not been opened yet.
                        File.Delete(fileName);
                        throw;
                    }

                    // From here artifactsData refers to the temporary file, which is deleted when
                    // the finally block closes it.
                    artifactsData = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                }

                Logger.LogMessage("Before creating core channel factory", LogCategory.Diagnostic);
                using (CoreServiceChannelFactory<ICorePackageStreamingService> factory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                {
                    Logger.LogMessage("After creating core channel factory", LogCategory.Diagnostic);
                    ICorePackageStreamingService coreStreamingService = factory.CreateChannel();
                    // Carries the converted options, the session resolved above, the data stream,
                    // the locale and the deployment flag to the core service in one object.
                    var streamArtifactsImportOptions = new StreamArtifactsImportOptions
                    {
                        ArtifactImportOptions = artifactImportOptions.ConvertToCoreModel(),
                        SessionId = sessionId,
                        ArtifactsData = artifactsData,
                        Locale = locale,
                        IsDeploymentMode = deploymentFlag
                    };
                    Logger.LogMessage("Before calling core service", LogCategory.Diagnostic);
                    var response = coreStreamingService.ImportArtifacts(streamArtifactsImportOptions);
                    Logger.LogMessage("After calling core service", LogCategory.Diagnostic);
                    // Unlike the package import, the response is converted without a null check.
                    result.ConvertFromCoreModel(response);
                }
            }
            catch (Exception exception)
            {
                // Failures from validation, log-on, size check or the core call all leave as the
                // exception returned by the handler.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            finally
            {
                // Closes the current data stream whether the import succeeded or failed; for a
                // temporary file this also deletes it from disk.
                if (artifactsData != null)
                {
                    artifactsData.Close();
                    artifactsData = null;
                }
            }

            return result;
        }
    }
}
