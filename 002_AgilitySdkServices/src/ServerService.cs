using System;

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Capture.Import;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Interfaces.Services;
using System.ServiceModel.Activation;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.Capture.PdfGeneration;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Implementation of the class for a SDK server service.
    /// </summary>    
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506: Avoid excessive class coupling",
        Scope = "class",
        Justification = "No need to avoid excessive class coupling")]
    public partial class ServerService : DefaultSdkServiceBehavior, IServerService
    {
        /// <summary>
        /// Retrieve all server settings using sessionId provided.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <returns>Returns a Server.ServerSettings object.</returns>
        public ServerSettings GetServerSettings(string sessionId)
        {
            // Each method builds its result before the try block. It is returned only when the
            // core call and the conversion both succeed; any failure throws a fault instead.
            ServerSettings serverSettings = new ServerSettings();
            try
            {
                // A new channel factory is created and disposed for every call, so no channel or
                // connection state is shared between requests.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The three boolean arguments are fixed for this SDK entry point. Callers
                    // cannot change them.
                    DalsaTix.Core.Model.Server.ServerSettings coreServerSettings = serverServicesClient.CreateChannel().GetServerSettings(sessionId, true, false, false);
                    serverSettings.ConvertFromCoreModel(coreServerSettings);
                }
            }
            catch (Exception serverServicesException)
            {
                // Every exception, including validation failures thrown inside the try, leaves
                // this service as a service fault and never as a raw exception. All methods in
                // this class use the same pattern.
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return serverSettings;
        }
        /// <summary>
        /// Retrieve all server settings using sessionId provided.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <returns>Returns a Server.ServerSettings2 object.</returns>
        public Agility.Sdk.Model.Server.ServerSettings2 GetServerSettings2(string sessionId)
        {
            ServerSettings2 serverSettings = new ServerSettings2();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The two boolean arguments are fixed, as in GetServerSettings.
                    DalsaTix.Core.Model.Server.ServerSettings2 coreServerSettings = serverServicesClient.CreateChannel().GetServerSettings2(sessionId, true, false);
                    serverSettings.ConvertFromCoreModel(coreServerSettings);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return serverSettings;
        }
        /// <summary>
        /// Retrieve all server settings using sessionId provided.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <returns>Returns a Server.ServerSettings3 object.</returns>
        public ServerSettings3 GetServerSettings3(string sessionId, short settingsSection)
        {
            ServerSettings3 serverSettings = new ServerSettings3();
            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IServerService> serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The core answer is a ServerSettings2 model, converted into the SDK
                    // ServerSettings3 type. settingsSection is forwarded without any range check
                    // here.
                    DalsaTix.Core.Model.Server.ServerSettings2 coreServerSettings = serverServicesClient.CreateChannel().GetServerSettings3(sessionId, settingsSection, false);
                    serverSettings.ConvertFromCoreModel(coreServerSettings);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return serverSettings;
        }

        /// <summary>
        /// This method will retrieve all Vrs profile identities from core.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <returns>Returns a CaptureServices.ScanVrsProfileIdentityCollection object.</returns>
        public ScanVrsProfileIdentityCollection GetScanVrsProfiles(string sessionId)
        {
            var scanVrsProfileIdentityList = new ScanVrsProfileIdentityCollection();
            try
            {
                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The core collection is converted as returned, with no null guard, unlike the
                    // summary methods.
                    var vrsProfileIdentityCollection = serverServicesClient.CreateChannel().GetScanVrsProfiles(sessionId);
                    scanVrsProfileIdentityList.ConvertFromCoreModel(vrsProfileIdentityCollection);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return scanVrsProfileIdentityList;
        }

        /// <summary>
        /// Gets summary information for all scan VRS profiles available in Server.
        /// </summary>
        /// <param name="sessionId">The session to use for the operation.</param>
        /// <returns>Returns a ScanVrsProfileSummaryCollection object.</returns>
        public ScanVrsProfileSummaryCollection GetScanVrsProfileSummaries(string sessionId)
        {
            var scanVrsProfileSummaries = new ScanVrsProfileSummaryCollection();
            try
            {
                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The summary call is shared by all profile types and picks the section by
                    // CaptureProfileType. Only the ScanVrs section is read below, so the type
                    // passed here must match the property checked.
                    var captureProfilesSummary = serverServicesClient.CreateChannel().GetCaptureProfilesSummary(sessionId, CaptureProfileType.ScanVrs, ignoreMaintenanceAccess: true);
                    // A null result or a null ScanVrs section leaves the returned collection empty
                    // rather than raising a fault.
                    if (captureProfilesSummary != null && captureProfilesSummary.ScanVrsProfilesSummary != null)
                    {
                        var scanVrsProfileSummaryCollection = captureProfilesSummary.ScanVrsProfilesSummary;
                        scanVrsProfileSummaries.ConvertFromCoreModel(scanVrsProfileSummaryCollection);
                    }
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return scanVrsProfileSummaries;
        }

        /// <summary>
        /// Getting all pdf profile summaries.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <returns>Returns a  PdfGenerationProfileSummaryCollection object.</returns>       
        public PdfGenerationProfileSummaryCollection GetPdfProfileSummaries(string sessionId)
        {
            var pdfProfileSummaries = new PdfGenerationProfileSummaryCollection();
            try
            {
                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The maintenance-access flag is always true here; GetPdfProfileSummaries2 is
                    // the variant that lets the caller choose it. Keep both methods in step if the
                    // core call changes.
                    var captureProfilesSummary = serverServicesClient.CreateChannel().GetCaptureProfilesSummary(sessionId, CaptureProfileType.PdfGeneration, ignoreMaintenanceAccess: true);
                    // The core result, or its PDF section, may be null. In that case the empty
                    // collection created above is returned instead of a fault, so callers can't
                    // tell "no profiles" from "no section returned".
                    if (captureProfilesSummary != null && captureProfilesSummary.PdfGenerationProfilesSummary != null)
                    {
                        var pdfGenerationProfilesSummary = captureProfilesSummary.PdfGenerationProfilesSummary;
                        pdfProfileSummaries.ConvertFromCoreModel(pdfGenerationProfilesSummary);
                    }
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return pdfProfileSummaries;
        }

        /// <summary>
        /// Getting all pdf profile summaries.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <returns>Returns a  PdfGenerationProfileSummaryCollection object.</returns>       
        public PdfGenerationProfileSummaryCollection GetPdfProfileSummaries2(string sessionId, bool ignoreMaintenanceAccess)
        {
            var pdfProfileSummaries = new PdfGenerationProfileSummaryCollection();
            try
            {
				using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The caller's ignoreMaintenanceAccess is forwarded unchanged. This is the
                    // only difference from GetPdfProfileSummaries.
                    var captureProfilesSummary = serverServicesClient.CreateChannel().GetCaptureProfilesSummary(sessionId, CaptureProfileType.PdfGeneration, ignoreMaintenanceAccess);
                    // Same null guard as GetPdfProfileSummaries: a missing result or section
                    // yields an empty collection, not an error.
                    if (captureProfilesSummary != null && captureProfilesSummary.PdfGenerationProfilesSummary != null)
                    {
                        var pdfGenerationProfilesSummary = captureProfilesSummary.PdfGenerationProfilesSummary;
                        pdfProfileSummaries.ConvertFromCoreModel(pdfGenerationProfilesSummary);
                    }
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return pdfProfileSummaries;
        }

        /// <summary>
        /// Will retrieve DocConversionProfile Summary
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <returns>Returns a  DocConversionProfileSummaryCollection object.</returns>   
        public DocConversionProfileSummaryCollection GetDocConversionProfileSummaries(string sessionId)
        {
            var docConversionProfileSummaryList = new DocConversionProfileSummaryCollection();
            try
            {
                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The DocConversion type must match the DocumentConversionProfiles property
                    // read below. Maintenance access is always ignored for this listing.
                    var captureProfilesSummary = serverServicesClient.CreateChannel().GetCaptureProfilesSummary(sessionId, CaptureProfileType.DocConversion, ignoreMaintenanceAccess: true);
                    // If the result or its conversion section is null, the empty collection is
                    // returned.
                    if (captureProfilesSummary != null && captureProfilesSummary.DocumentConversionProfiles != null)
                    {
                        var docConversionProfileSummaryCollection = captureProfilesSummary.DocumentConversionProfiles;
                        docConversionProfileSummaryList.ConvertFromCoreModel(docConversionProfileSummaryCollection);
                    }
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return docConversionProfileSummaryList;
        }

        /// <summary>
        /// Will retrieve a complete DocumentConversionProfileAssociations model.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <param name="profileIdentity">The profile identity to retrieve for.</param>
        /// <returns>Returns a DocumentConversionProfileAssociations object</returns>
        public DocumentConversionProfileAssociations GetDocumentConversionProfileAssociations(string sessionId, DocumentConversionProfileIdentity profileIdentity)
        {
            var associations = new DocumentConversionProfileAssociations();
            try
            {
                // Validation sits inside the try, so a null identity is reported as a fault. It
                // runs before the factory is created, so no channel is opened for bad input.
                ArgumentValidator.ValidateForNotNull(nameof(profileIdentity), profileIdentity);

                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var coreServerServices = serverServicesClient.CreateChannel();
                    // The identity is converted only after the channel exists. A conversion
                    // failure still ends in the catch below and becomes a fault.
                    var coreDocConvProfileIdentity = profileIdentity.ConvertToCoreModel();
                    var coreDocConvProfileAssociations = coreServerServices.GetDocumentConversionProfileAssociations(sessionId, coreDocConvProfileIdentity);
                    associations.ConvertFromCoreModel(coreDocConvProfileAssociations);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return associations;
        }

        /// <summary>
        /// This method will delete a Pdf profile that matches the provided profile name and ID from the DalsaTix . 
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <param name="identity">The profile identity to be removed.</param>
        /// <param name="force">Whether to force the profile deletion.</param>
        public void DeletePdfProfile(string sessionId, PdfGenerationProfileIdentity identity, bool force)
        {
            try
            {
                // Only a null identity and an empty Id are rejected. Name is passed to the core
                // unchecked.
                ArgumentValidator.ValidateForNotNull("Identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProfileId", identity.Id);
                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // force comes from the caller for PDF deletions. Scan VRS, separation and
                    // barcode/patchcode deletions always pass false.
                    serverServicesClient.CreateChannel().DeleteCaptureProfile(sessionId, identity.Id, identity.Name, CaptureProfileType.PdfGeneration, force);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }
        }

        /// <summary>
        /// This method will delete a doc conversion profile that matches the provided profile name and ID from the DalsaTix . 
        /// </summary>
        /// <param name="sessionId">The session to use for the operation.</param>
        /// <param name="identity">The profile identity to be removed.</param>
        /// <param name="force">Whether to force the profile deletion.</param>
        public void DeleteDocConversionProfile(string sessionId, DocumentConversionProfileIdentity identity, bool force)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Identity", identity);
                // An empty Id is rejected before any channel is opened. Name is not validated.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProfileId", identity.Id);

                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // force is forwarded as given for document conversion profiles.
                    serverServicesClient.CreateChannel().DeleteCaptureProfile(sessionId, identity.Id, identity.Name, CaptureProfileType.DocConversion, force);
                }
            }
            catch(Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }
        }

        /// <summary>
        /// This method will delete a scan vrs profile that matches the provided profile name and ID from the DalsaTix . 
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <param name="identity">The profile identity to be removed.</param>
        public void DeleteScanVrsProfile(string sessionId, ScanVrsProfileIdentity identity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProfileId", identity.Id);

                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // force is always false here, and this method exposes no parameter to change
                    // it.
                    serverServicesClient.CreateChannel().DeleteCaptureProfile(sessionId, identity.Id, identity.Name, CaptureProfileType.ScanVrs, false);
                }
            }
            catch(Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }
        }

        /// <summary>
        /// This method will delete a Separation profile that matches the provided profile name and ID from the DalsaTix . 
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <param name="identity">The profile identity to be removed.</param>
        public void DeleteSeparationProfile(string sessionId, SeparationProfileIdentity identity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProfileId", identity.Id);

                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // force is always false for separation profiles.
                    serverServicesClient.CreateChannel().DeleteCaptureProfile(sessionId, identity.Id, identity.Name, CaptureProfileType.Separation, false);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }
        }

        /// <summary>
        /// This method will delete a BarcodePatchcode profile that matches the provided profile name and ID from the core server. 
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <param name="identity">The profile identity to be removed</param>
        public void DeleteBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfileIdentity identity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProfileId", identity.Id);

                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // force is always false for barcode/patchcode profiles.
                    serverServicesClient.CreateChannel().DeleteCaptureProfile(sessionId, identity.Id, identity.Name, CaptureProfileType.BarcodePatchcodeProfiles, false);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }
        }

        /// <summary>
        /// This method will retrieve a document conversion profile.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <returns>Returns a CaptureServices.DocConversionProfileIdentityCollection object.</returns>
        public DocConversionProfileIdentityCollection GetDocConversionProfiles(string sessionId)
        {
            var docConvProfileIdentityCollection = new DocConversionProfileIdentityCollection();
            try
            {
                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The core collection is passed to the conversion without a null check.
                    var coreDocConvProfileIdentityCollection = serverServicesClient.CreateChannel().GetDocConversionProfiles(sessionId);
                    docConvProfileIdentityCollection.ConvertFromCoreModel(coreDocConvProfileIdentityCollection);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return docConvProfileIdentityCollection;
        }

        /// <summary>
        /// This method will retrieve all PdfGenerationProfileIdentities that match the profile name and Id from the DalsaTix . 
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <returns>Returns a PdfGenerationProfileIdentityCollection object</returns>
        public PdfGenerationProfileIdentityCollection GetPdfProfileIdentities(string sessionId)
        {
            var pdfGenerationProfileIdentities = new PdfGenerationProfileIdentityCollection();

            try
            {
                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The core collection is passed to the conversion without a null check.
                    var pdfprofileidentitycol = serverServicesClient.CreateChannel().GetPdfGenerationProfileIdentities(sessionId);
                    pdfGenerationProfileIdentities.ConvertFromCoreModel(pdfprofileidentitycol);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return pdfGenerationProfileIdentities;
        }

        /// <summary>
        /// This method will retrieve all Separation profile identities from the DalsaTix . 
        /// </summary>
        /// <param name="sessionId">The session to use for the operation.</param>
        /// <returns>Returns a Separation.SeparationProfileIdentityCollection object.</returns>
        public SeparationProfileIdentityCollection GetSeparationProfiles(string sessionId)
        {
            var separationProfileIdentityList = new SeparationProfileIdentityCollection();
            try
            {
                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The core collection is passed to the conversion without a null check.
                    var separationProfileIdentityCollection = serverServicesClient.CreateChannel().GetSeparationProfiles(sessionId);
                    separationProfileIdentityList.ConvertFromCoreModel(separationProfileIdentityCollection);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return separationProfileIdentityList;
        }

        /// <summary>
        /// Gets all Separation profile summaries from the DalsaTix. 
        /// </summary>
        /// <param name="sessionId">The session to use for the operation.</param>
        /// <returns>Returns a Separation.SeparationProfileSummaryCollection object.</returns>
        public SeparationProfileSummaryCollection GetSeparationProfileSummaries(string sessionId)
        {
            var separationProfileSummaryList = new SeparationProfileSummaryCollection();
            try
            {
                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // Unlike the capture-summary methods, there is no null guard here. Whatever
                    // the core returns goes straight to ConvertFromCoreModel.
                    var separationProfileCollection = serverServicesClient.CreateChannel().GetSeparationProfileSummaries(sessionId, ignoreMaintenanceAccess: true);
                    separationProfileSummaryList.ConvertFromCoreModel(separationProfileCollection);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return separationProfileSummaryList;
        }

        /// <summary>
        /// Gets all Separation profile summaries from the DalsaTix. 
        /// </summary>
        /// <param name="sessionId">The session to use for the operation.</param>
        /// <returns>Returns a Separation.SeparationProfileSummaryCollection object.</returns>
        public SeparationProfileSummaryCollection GetSeparationProfileSummaries2(string sessionId, bool ignoreMaintenanceAccess)
        {
            var separationProfileSummaryList = new SeparationProfileSummaryCollection();
            try
            {
                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The caller's flag is forwarded. Otherwise this matches
                    // GetSeparationProfileSummaries, which always passes true.
                    var separationProfileCollection = serverServicesClient.CreateChannel().GetSeparationProfileSummaries(sessionId, ignoreMaintenanceAccess);
                    separationProfileSummaryList.ConvertFromCoreModel(separationProfileCollection);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return separationProfileSummaryList;
        }

        /// <summary>
        /// Gets all BarcodePatchcode profile summaries from the core server.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session.</param>
        /// <returns>Returns a BarcodePatchcodeProfileSummaryCollection object.</returns>
        public BarcodePatchcodeProfileSummaryCollection GetBarcodePatchcodeProfileSummaries(string sessionId)
        {
            var barcodePatchcodeProfileSummaryList = new BarcodePatchcodeProfileSummaryCollection();
            try
            {
                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // The BarcodePatchcodeProfiles type must match the property read below.
                    // Maintenance access is always ignored here.
                    var captureProfilesSummary = serverServicesClient.CreateChannel().GetCaptureProfilesSummary(sessionId, CaptureProfileType.BarcodePatchcodeProfiles, ignoreMaintenanceAccess: true);
                    // If the result or its barcode/patchcode section is null, an empty collection
                    // is returned, not a fault.
                    if(captureProfilesSummary != null && captureProfilesSummary.BarcodePatchcodeProfiles != null)
                    {
                        var barcodePatchCodeProfileSummaryCollection = captureProfilesSummary.BarcodePatchcodeProfiles;
                        barcodePatchcodeProfileSummaryList.ConvertFromCoreModel(barcodePatchCodeProfileSummaryCollection);
                    }
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return barcodePatchcodeProfileSummaryList;
        }

        /// <summary>
        /// This method will retrieve an PDF profile.
        /// </summary>
        /// <param name="sessionId">The unique identifier for a session</param>
        /// <param name="pdfGenerationProfileIdentity">The profile identity to read from the DalsaTix. </param>
        /// <returns>Returns a PdfGenerationProfile object.</returns>
        public PdfGenerationProfile GetPdfGenerationProfile(string sessionId, PdfGenerationProfileIdentity pdfGenerationProfileIdentity)
        {
            var pdfProfile = new PdfGenerationProfile();
            try
            {
                // Only the identity reference is checked; its Id may be empty when it reaches the
                // core server.
                ArgumentValidator.ValidateForNotNull(nameof(pdfGenerationProfileIdentity), pdfGenerationProfileIdentity);

                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var coreServerServices = serverServicesClient.CreateChannel();
                    var coreProfileIdentity = pdfGenerationProfileIdentity.ConvertToCoreModel();
                    var coreProfile = coreServerServices.GetPdfGenerationProfile(sessionId, coreProfileIdentity);

                    pdfProfile.ConvertFromCoreModel(coreProfile);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return pdfProfile;
        }

        /// <summary>
        /// Gets a Separation profile from the DalsaTix using the provided identity.
        /// </summary>
        /// <param name="sessionId">The session to use for the operation.</param>
        /// <param name="separationProfileIdentity">The profile identity to get the profile details for.</param>
        /// <returns>Returns a Separation.SeparationProfile object.</returns>
        public SeparationProfile GetSeparationProfile(string sessionId, SeparationProfileIdentity separationProfileIdentity)
        {
            var separationProfile = new SeparationProfile();
            try
            {
                // Only null is rejected here; the identity's fields are passed through as they
                // are.
                ArgumentValidator.ValidateForNotNull(nameof(separationProfileIdentity), separationProfileIdentity);

                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var coreServerServices = serverServicesClient.CreateChannel();
                    var coreProfileIdentity = separationProfileIdentity.ConvertToCoreModel();
                    var coreProfile = coreServerServices.GetSeparationProfile(sessionId, coreProfileIdentity);

                    separationProfile.ConvertFromCoreModel(coreProfile);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return separationProfile;
        }

        /// <summary>
        /// This method will retrieve a barcode-patchcode profile.
        /// </summary>
        /// <param name="sessionId"> The unique identifier for a session.</param>
        /// <param name="barcodePatchcodeProfileIdentity">The profile identity to read from the core server.</param>
        /// <returns>Returns a BarcodePatchcodeProfile object.</returns>
        public BarcodePatchcodeProfile GetBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfileIdentity barcodePatchcodeProfileIdentity)
        {
            var barcodePatchcodeProfile = new BarcodePatchcodeProfile();
            try
            {
                // Only null is rejected here; the identity's fields are passed through as they
                // are.
                ArgumentValidator.ValidateForNotNull(nameof(barcodePatchcodeProfileIdentity), barcodePatchcodeProfileIdentity);

                using (var serverServicesClient = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var coreServerServices = serverServicesClient.CreateChannel();
                    var coreProfileIdentity = barcodePatchcodeProfileIdentity.ConvertToCoreModel();
                    var coreProfile = coreServerServices.GetBarcodePatchcodeProfile(sessionId, coreProfileIdentity);

                    barcodePatchcodeProfile.ConvertFromCoreModel(coreProfile);
                }
            }
            catch (Exception serverServicesException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(serverServicesException, true);
            }

            return barcodePatchcodeProfile;
        }
    }
}
