using Agility.Common.Validation;
using Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles;
using Agility.Sdk.Model.Capture.PdfGeneration;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.Entities;
using Agility.Sdk.Model.Lookups;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using System;

namespace Agility.Sdk.Services
{
	public partial class ServerService : DefaultSdkServiceBehavior, Model.Interfaces.Services.IServerService
	{
        /// <summary> Method to Get PDF Generation Profile Associations  
        /// <para>
        /// Intentionally used try-catch for exception handling for all external entry points
        /// </para>
        /// </summary>
        /// <param name="sessionId"> Session identifier to validate request </param>
        /// <param name="pdfGenerationProfileIdentity">Profile Identity( name and id)</param>
        public PdfGenerationProfileAssociations GetPdfGenerationProfileAssociations(string sessionId, PdfGenerationProfileIdentity pdfGenerationProfileIdentity)
        {
            // The result object is created before the try so that ConvertFromCoreModel can fill it
            // in place; it is only returned when the core call succeeds.
            PdfGenerationProfileAssociations sdkPdfGenerationProfileAssociations = new PdfGenerationProfileAssociations();

            try
            {
                // Validation sits inside the try so that a null argument is also reported as a
                // service fault.
                ArgumentValidator.ValidateForNotNull(nameof(pdfGenerationProfileIdentity), pdfGenerationProfileIdentity);

                // A new channel factory is created for each call and disposed when the using block
                // ends, so no channel outlives this request.
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var coreServerService = factory.CreateChannel();
                    // SDK model objects are converted to core model types before crossing to the
                    // core service, and results are converted back.
                    var serverPdfGenerationProfileIdentity = pdfGenerationProfileIdentity.ConvertToCoreModel();
                    var serverPdfGenerationProfileAssociations = coreServerService.GetPdfGenerationProfileAssociations(sessionId, serverPdfGenerationProfileIdentity);
                    sdkPdfGenerationProfileAssociations.ConvertFromCoreModel(serverPdfGenerationProfileAssociations);
                    return sdkPdfGenerationProfileAssociations;
                }
            }
            catch (Exception exception)
            {
                // Every exception, including argument validation failures, leaves this service as
                // a fault built by ExceptionHandler, so clients see faults and never raw
                // exceptions.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
        /// <summary>
        /// Method to associate a separation profile from a session
        /// </summary>
        /// <param name="sessionId"> The session identifier </param>
        /// <param name="separationProfile"> The separation profile identifier </param>
        public void AddSeparationProfile(string sessionId, SeparationProfile separationProfile)
        {
            try
            {
                // A null profile is rejected before a channel is opened, so no core call is made
                // for it.
                ArgumentValidator.ValidateForNotNull(nameof(separationProfile), separationProfile);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var coreSeparationProfile = separationProfile.ConvertToCoreModel();

                    service.AddSeparationProfile(sessionId, coreSeparationProfile);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public void AddBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfile barcodePatchcodeProfile)
        {
            try
            {
                // A null profile is rejected before a channel is opened, so no core call is made
                // for it.
                ArgumentValidator.ValidateForNotNull(nameof(barcodePatchcodeProfile), barcodePatchcodeProfile);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var coreLocalOcrXrefProfile = barcodePatchcodeProfile.ConvertToCoreModel();

                    service.AddBarcodePatchcodeProfile(sessionId, coreLocalOcrXrefProfile);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Method to update attributes of a separation profile from a session
        /// </summary>
        /// <param name="sessionId"> The session identifier </param>
        /// <param name="separationProfile"> The separation profile record </param>
        public void UpdateSeparationProfile(string sessionId, SeparationProfile separationProfile)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(separationProfile), separationProfile);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var coreSeparationProfile = separationProfile.ConvertToCoreModel();

                    service.UpdateSeparationProfile(sessionId, coreSeparationProfile);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public void UpdateBarcodePatchcodeProfile(string sessionId, BarcodePatchcodeProfile barcodePatchcodeProfile)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(barcodePatchcodeProfile), barcodePatchcodeProfile);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var corebarcodePatchcodeProfile = barcodePatchcodeProfile.ConvertToCoreModel();

                    service.UpdateBarcodePatchcodeProfile(sessionId, corebarcodePatchcodeProfile);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary> Method to Get Separation Profile Associations  
        /// <para>
        /// Intentionally used try-catch for exception handling for all external entry points
        /// </para>
        /// </summary>
        /// <param name="sessionId"> Session identifier to validate request </param>
        /// <param name="separationProfileIdentity"> Separation Profile Identity( name and id) </param>
        public SeparationProfileAssociations GetSeparationProfileAssociations(string sessionId, SeparationProfileIdentity separationProfileIdentity)
        {
            // The result object is filled in place by ConvertFromCoreModel and returned from
            // inside the using block once the core call succeeds.
            SeparationProfileAssociations sdkSeparationProfileAssociations = new SeparationProfileAssociations();

            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(separationProfileIdentity), separationProfileIdentity);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var coreServerService = factory.CreateChannel();
                    var serverSeparationProfileIdentity = separationProfileIdentity.ConvertToCoreModel();
                    var serverSeparationProfileAssociations = coreServerService.GetSeparationProfileAssociations(sessionId, serverSeparationProfileIdentity);
                    sdkSeparationProfileAssociations.ConvertFromCoreModel(serverSeparationProfileAssociations);
                    return sdkSeparationProfileAssociations;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
        /// <summary> Method to Get BarcodePatchcodeProfile Associations  
        /// <para>
        /// Intentionally used try-catch for exception handling for all external entry points
        /// </para>
        /// </summary>
        /// <param name="sessionId"> Session identifier to validate request </param>
        /// <param name="barcodePatchcodeProfileIdentity"> Barcode Patchcode Profile Identity( name and id) </param>
        public BarcodePatchcodeProfileAssociations GetBarcodePatchcodeProfileAssociations(string sessionId, BarcodePatchcodeProfileIdentity barcodePatchcodeProfileIdentity)
        {
            // The result object is filled in place by ConvertFromCoreModel and returned from
            // inside the using block once the core call succeeds.
            BarcodePatchcodeProfileAssociations sdkbarcodePatchcodeProfileAssociations = new BarcodePatchcodeProfileAssociations();

            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(barcodePatchcodeProfileIdentity), barcodePatchcodeProfileIdentity);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var coreServerService = factory.CreateChannel();
                    var serverbarcodePatchcodeProfileIdentity = barcodePatchcodeProfileIdentity.ConvertToCoreModel();
                    var serverbarcodePatchcodeProfileAssociations = coreServerService.GetBarcodePatchcodeProfileAssociations(sessionId, serverbarcodePatchcodeProfileIdentity);
                    sdkbarcodePatchcodeProfileAssociations.ConvertFromCoreModel(serverbarcodePatchcodeProfileAssociations);
                    return sdkbarcodePatchcodeProfileAssociations;
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        ///  Method to all to update server setting information
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="serverSettingInformation"> ServerSettings to be updated </param>
        public void UpdateServerSettings(string sessionId, Model.Server.ServerSettings serverSettingInformation)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(serverSettingInformation), serverSettingInformation);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var coreServerSettingInformation = serverSettingInformation.ConvertToCoreModel();

                    // The third argument is always false from this entry point, so callers of this
                    // method can never set it.
                    service.UpdateServerSettings(sessionId, coreServerSettingInformation, false);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        ///  Method to all to update server setting information
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="serverSettingInformation2"> ServerSettings2 to be updated </param>
        public void UpdateServerSettings2(string sessionId, Model.Server.ServerSettings2 serverSettingInformation2)
        {
            try
            {
                // A null settings object is rejected before any conversion or core call.
                ArgumentValidator.ValidateForNotNull(nameof(serverSettingInformation2), serverSettingInformation2);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var coreServerSettingInformation2 = serverSettingInformation2.ConvertToCoreModel();

                    service.UpdateServerSettings2(sessionId, coreServerSettingInformation2);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        ///  Method to all to update server setting information
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="serverSettingInformation"> ServerSettings3 to be updated </param>
        public void UpdateServerSettings3(string sessionId, Model.Server.ServerSettings3 serverSettingInformation)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(serverSettingInformation), serverSettingInformation);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var coreServerSettingInformation = serverSettingInformation.ConvertToCoreModel();

                    // This sends ServerSettings3 through UpdateServerSettings2 on the core
                    // service, so the converted value must be something that call accepts.
                    service.UpdateServerSettings2(sessionId, coreServerSettingInformation);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        ///  Method to all to update server setting information
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="serverSettingInformation"> ServerSettings3 to be updated </param>
        public string UpdateServerSettings4(string sessionId, Model.Server.ServerSettings3 serverSettingInformation, short settingsSection)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(serverSettingInformation), serverSettingInformation);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var coreServerSettingInformation = serverSettingInformation.ConvertToCoreModel();

                    // The string returned by the core service goes back to the caller unchanged;
                    // settingsSection is forwarded without any check here.
                    return service.UpdateServerSettings4(sessionId, coreServerSettingInformation, settingsSection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Method to get Lookups
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="lookupIdentity"> Lookup Record Identifier </param>
        public Lookup GetLookup(LookupIdentity lookupIdentity)
        {
            // Unlike the other methods, this one takes no session id, so the core GetLookup call
            // carries no session to validate.
            Lookup sdkLookup = new Lookup();

            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(lookupIdentity), lookupIdentity);
                // A present identity with a null or empty Id is also rejected, so the core service
                // never gets a lookup request without an Id.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("lookupId", lookupIdentity.Id);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var serverLookupIdentifier = lookupIdentity.ConvertToCoreModel();
                    var serverLookup = service.GetLookup(serverLookupIdentifier);
                    sdkLookup.ConvertFromCoreModel(serverLookup);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return sdkLookup;
        }

        /// <summary>
        /// Method to Get Lookups
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="lookupFilter"> Lookup Search Filter </param>
        public LookupSummaryCollection GetLookups(string sessionId, LookupFilter lookupFilter)
        {
            LookupSummaryCollection sdkLookupCollection = new LookupSummaryCollection();

            try
            {
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverLookupService = factory.CreateChannel();
                    // The filter stays null when the caller passes none, and the core service
                    // receives null; what that means for the search is up to the core service.
                    DalsaTix.Core.Model.Lookups.LookupFilter serverLookupFilter = null;

                    if (lookupFilter != null)
                    {
                        serverLookupFilter = lookupFilter.ConvertToCoreModel();
                    }

                    var serverLookupCollection = serverLookupService.GetLookups(sessionId, serverLookupFilter);

                    // A null result from the core service gives back an empty collection, not
                    // null, so callers can always enumerate the return value.
                    if (serverLookupCollection != null)
                    {
                        // Each core lookup is cut down to a summary with identity, description and
                        // last-modified details; any other lookup data is not copied.
                        foreach (DalsaTix.Core.Model.Lookups.Lookup serverLookup in serverLookupCollection)
                        {
                            var sdkLookupSummary = new LookupSummary();
                            // Identity and LastModifiedUser are created before conversion because
                            // ConvertFromCoreModel fills an existing instance rather than
                            // returning a new one.
                            sdkLookupSummary.Identity = new LookupIdentity();
                            sdkLookupSummary.Identity.ConvertFromCoreModel(serverLookup.Identity);
                            sdkLookupSummary.Description = serverLookup.Description;
                            sdkLookupSummary.LastModifiedDate = serverLookup.LastModifiedDate;
                            sdkLookupSummary.LastModifiedUser = new ResourceIdentity();
                            sdkLookupSummary.LastModifiedUser.ConvertFromCoreModel(serverLookup.LastModifiedUser);

                            sdkLookupCollection.Add(sdkLookupSummary);
                        }
                    }

                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return sdkLookupCollection;
        }

        /// <summary>
        /// Method to add a Lookup
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="lookup"> Lookup record </param>
        public void AddLookup(string sessionId, Lookup lookup)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(lookup), lookup);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var serverLookup = lookup.ConvertToCoreModel();

                    service.AddLookup(sessionId, serverLookup);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Method to update a Lookup
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="lookup"> Lookup record </param>
        /// <param name="overwrite"> permission for overwriting existing record </param>
        public void UpdateLookup(string sessionId, Lookup lookup, bool overwrite)
        {
            try
            {
                // The overwrite flag is passed on unchanged; whether an existing record may be
                // replaced is decided by the core service.
                ArgumentValidator.ValidateForNotNull(nameof(lookup), lookup);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var serverLookup = lookup.ConvertToCoreModel();

                    service.UpdateLookup(sessionId, serverLookup, overwrite);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Method to Delete Lookup Record
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="lookupIdentity"> Lookup Identity object </param>
        public bool DeleteLookup(string sessionId, LookupIdentity lookupIdentity)
        {
            bool isSuccess = false;

            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(lookupIdentity), lookupIdentity);
                // The Id must be non-empty as well as the identity non-null before the delete goes
                // to the core service.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("lookupId", lookupIdentity.Id);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var serverLookupIdentifier = lookupIdentity.ConvertToCoreModel();
                    // The success flag comes from the core service; when the call throws, the
                    // catch turns it into a fault instead of returning false.
                    isSuccess = service.DeleteLookup(sessionId, serverLookupIdentifier);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return isSuccess;
        }

        /// <summary>
        /// Method to get Currency Codes
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <returns> List of CurrencyCodes </returns>
        public Model.CurrencyCodes.CurrencyCodeCollection GetCurrencyCodes(string sessionId)
        {
            Model.CurrencyCodes.CurrencyCodeCollection sdkCurrencyCodeCollection = new Model.CurrencyCodes.CurrencyCodeCollection();

            try
            {
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverCurrencyCodeCollection = factory.CreateChannel().GetCurrencyCodes(sessionId);

                    // A null result from the core service gives back an empty collection rather
                    // than null.
                    if (serverCurrencyCodeCollection != null)
                    {
                        foreach (DalsaTix.Core.Model.CurrencyCodes.CurrencyCode serverCurrencyCode in serverCurrencyCodeCollection)
                        {
                            var sdkCurrencyCode = new Model.CurrencyCodes.CurrencyCode();
                            sdkCurrencyCode.ConvertFromCoreModel(serverCurrencyCode);

                            sdkCurrencyCodeCollection.Add(sdkCurrencyCode);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return sdkCurrencyCodeCollection;
        }

        /// <summary>
        /// Method to add a Currency Code
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="currencyCode"> CurrencyCode record </param>
        public void AddCurrencyCode(string sessionId, Model.CurrencyCodes.CurrencyCode currencyCode)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(currencyCode), currencyCode);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var serverCurrencyCode = currencyCode.ConvertToCoreModel();

                    service.AddCurrencyCode(sessionId, serverCurrencyCode);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Method to update a Currency Code
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="currencyCode"> CurrencyCode record </param>
        /// <param name="overwrite"> permission for overwriting existing record </param>
        public void UpdateCurrencyCode(string sessionId, Model.CurrencyCodes.CurrencyCode currencyCode, bool overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(currencyCode), currencyCode);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var serverCurrencyCode = currencyCode.ConvertToCoreModel();

                    // The overwrite flag is passed on unchanged; whether an existing record may be
                    // replaced is decided by the core service.
                    service.UpdateCurrencyCode(sessionId, serverCurrencyCode, overwrite);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Method to Delete Currency Code Record
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="currencyCode"> Currency Code value like INR, USD </param>
        public bool DeleteCurrencyCode(string sessionId, string currencyCode)
        {
            bool isSuccess = false;

            try
            {
                // Only a null or empty code is rejected here; any other string, such as one with
                // unknown letters, is left for the core service to judge.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("currencyCode", currencyCode);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    isSuccess = service.DeleteCurrencyCode(sessionId, currencyCode);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return isSuccess;
        }

        /// <summary>
        /// Method to delete reporting staging data 
        /// </summary>
        /// <param name="sessionId"></param>
        public void DeleteReportingStagingData(string sessionId)
        {
            try
            {
                // No argument is checked here; the session id goes to the core service as given.
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    service.DeleteReportingStagingData(sessionId);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Method to delete a Note Type
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="noteTypeId"> Note Type Id to be deleted </param>
        public void DeleteNoteType(string sessionId, string noteTypeId)
        {
            try
            {
                // An empty string is rejected here as well as null, before any channel is opened.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("noteTypeId", noteTypeId);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    // The core delete takes a NoteType object, so one is built carrying only the
                    // Id; no other field is set.
                    var serverNoteType = new DalsaTix.Core.Model.Server.NoteType();
                    serverNoteType.Id = noteTypeId;

                    service.DeleteNoteType(sessionId, serverNoteType);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Method to update a Note Type
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="noteType"> Note Type to be updated </param>
        public void UpdateNoteType(string sessionId, Model.Server.NoteType noteType)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(noteType), noteType);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var serverNoteType = noteType.ConvertToCoreModel();

                    service.UpdateNoteType(sessionId, serverNoteType);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Method to get resource entity defintion
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        public EntityDefinition GetResourceEntityDefinition(string sessionId)
        {
            // This empty instance is what is returned when the core service has no definition to
            // give.
            var sdkEntityDefinition = new EntityDefinition();

            try
            {
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();

                    DalsaTix.Core.Model.Entities.SPPEntityDefinition serverEntityDefinition;
                                        serverEntityDefinition = service.GetResourceEntityDefinition(sessionId);

                    // If the core service returns null, the caller gets the empty EntityDefinition
                    // created above instead of null.
                    if (serverEntityDefinition != null)
                    {
                        sdkEntityDefinition.ConvertFromCoreModel(serverEntityDefinition);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return sdkEntityDefinition;
        }

        /// <summary>
        /// Method to get Culture
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        public Model.Server.CultureCollection GetCultures(string sessionId)
        {
            var sdkCultureCollection = new Model.Server.CultureCollection();

            try
            {
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    var serverCultureCollection = service.GetCultures(sessionId);

                        // There is no null check on the core result here, unlike GetLookups and
                        // GetCurrencyCodes, so a null collection is handled however
                        // ConvertFromCoreModel handles it.
                        sdkCultureCollection.ConvertFromCoreModel(serverCultureCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return sdkCultureCollection;
        }

        /// <summary>
        /// Method to get server id
        /// <para>Intentionally used try-catch for exception handing for all external entry points</para>
        /// </summary>
        /// <param name="sessionId">session identifier to validate request</param>
        public string GetServerId(string sessionId)
        {
            // This starting value is only returned if the core call completes; a failure raises a
            // fault instead.
            string serverId = string.Empty;
            try
            {
                // No argument is checked here; a null or empty session id is passed to the core
                // service as given.
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var service = factory.CreateChannel();
                    serverId = service.GetServerId(sessionId);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return serverId;
        }

        /// <summary>
        /// Method to Get Exceptions. 
        /// <para> Intentionally used try-catch for exception handling for all external entry points </para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="exceptionFilter"> Filter information </param>
        public ProcessExceptionCollection GetExceptions(string sessionId, short exceptionFilter)
        {
            var sdkProcessExceptionCollection = new ProcessExceptionCollection();
            try
            {
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var coreServerService = factory.CreateChannel();
                    // The short is cast straight to ExceptionFilter with no range check; C# allows
                    // any numeric value in an enum, so an undefined value is passed on to the core
                    // service as it stands.
                    ExceptionFilter filter = (ExceptionFilter)exceptionFilter;
                    var serverProcessExceptionCollection = coreServerService.GetExceptions(sessionId, filter);
                    // The core result is converted without a null check; how a null collection
                    // behaves depends on ConvertFromCoreModel.
                    sdkProcessExceptionCollection.ConvertFromCoreModel(serverProcessExceptionCollection);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return sdkProcessExceptionCollection;
        }

        /// <summary>
        /// Method to Update Quick App Process Setting Information method.
        /// <para> Intentionally used try-catch for exception handling for all external entry points</para>
        /// </summary>
        /// <param name="sessionId"> session identifier to validate request </param>
        /// <param name="allowedProcess"> Allowed Process Identity </param>
        /// <param name="quickAppProcessSettings"> Quick App  Process Settings </param>
        public void UpdateQuickAppProcessSettings(string sessionId, AllowedProcess allowedProcess, Model.QuickApps.QuickAppProcessSettings quickAppProcessSettings, Model.BusinessRules.BusinessRuleIdentity associatedBusinessRule)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull(nameof(allowedProcess), allowedProcess);
                // Both the allowed process and the settings must be present; only the business
                // rule argument is left unchecked.
                ArgumentValidator.ValidateForNotNull(nameof(quickAppProcessSettings), quickAppProcessSettings);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var coreServerService = factory.CreateChannel();
                    var serverAllowedProcess = allowedProcess.ConvertToCoreModel();
                    var serverQuickAppProcessSettings = quickAppProcessSettings.ConvertToCoreModel();
                    // associatedBusinessRule is not null-checked like the other two arguments, so
                    // a null here reaches ConvertToCoreModel and whatever it throws is turned into
                    // a fault by the catch below.
                    var serverAssociatedBusinessRule = associatedBusinessRule.ConvertToCoreModel();
                    coreServerService.UpdateQuickAppProcessSettings(sessionId, serverAllowedProcess, serverQuickAppProcessSettings, serverAssociatedBusinessRule);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
    }
}
