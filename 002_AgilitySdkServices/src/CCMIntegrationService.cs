/*
 * Exposes CCM integration operations as a WCF service by passing each call on to a core service
 * that has an interface of the same name. Every method follows one sequence. It validates the
 * required arguments and opens a fresh channel factory from CoreServicesCommunicator, then creates
 * a channel. It converts the SDK-model arguments to their core-model counterparts with
 * ConvertToCoreModel and calls the matching core operation. Finally it copies the core result into
 * a new SDK-model object through ConvertFromCoreModel. No state is kept between calls, and any
 * exception, validation failures included, is handed to ExceptionHandler.ProcessExceptionAsFault,
 * whose returned exception is thrown instead.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.CCM;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using AutoMapper;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Allowed lets WCF host the service whether or not ASP.NET compatibility mode is switched on
    /// in the hosting application. The CA1709 suppression lets the all-capitals CCM prefix in the
    /// type names pass the casing rule.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need as it is")]
    public class CCMIntegrationService : DefaultSdkServiceBehavior, ICCMIntegrationService
    {
        /// <summary>
        /// Returns the projects the core service lists for the given integration site. sessionId is
        /// forwarded without a local check.
        /// </summary>
        public CCMProjectIdentityCollection GetProjects(String sessionId, IntegrationSiteSummary serverSummary)
        {
            // The result is created up front because ConvertFromCoreModel fills an existing
            // collection rather than returning a new one. It is returned only when the whole try
            // block succeeds.
            CCMProjectIdentityCollection projects = new CCMProjectIdentityCollection();

            // Validation sits inside the try so that a null argument reaches the caller through
            // the same fault conversion as a failure in the core service.
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverSummary);

                // A new factory is built for each call, and the using block disposes it whether
                // the call returns or throws. No factory is shared between requests or threads.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    // CreateChannel yields a proxy typed to the core contract, so the calls below
                    // travel over that factory's binding.
                    var coreService = factory.CreateChannel();

                    // SDK and core models are separate types, so each argument must be converted
                    // before it can be passed across the core contract.
                    var coreServerSummary = serverSummary.ConvertToCoreModel();

                    var coreProjects = coreService.GetProjects(sessionId, coreServerSummary);

                    projects.ConvertFromCoreModel(coreProjects);
                }
            }
            catch (Exception ex)
            {
                // ProcessExceptionAsFault returns the exception to raise, and this throw is what
                // leaves the method. The return after the catch is reached only on success.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return projects;
        }

        /// <summary>
        /// Sends the site summary to the core GetContract operation. Nothing comes back, so the
        /// caller learns of success only by the absence of a fault.
        /// </summary>
        public void GetContract(String sessionId, IntegrationSiteSummary serverSummary)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverSummary);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServerSummary = serverSummary.ConvertToCoreModel();
                    coreService.GetContract(sessionId, coreServerSummary);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reports whether distribution is enabled for the site. The false initial value is never
        /// returned on failure, because every failure path throws.
        /// </summary>
        public Boolean IsDistributionEnabled(String sessionId, IntegrationSiteSummary serverSummary)
        {
            bool enabled = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("serverSummary", serverSummary);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServerSummary = serverSummary.ConvertToCoreModel();

                    enabled = coreService.IsDistributionEnabled(sessionId, coreServerSummary);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return enabled;
        }

        /// <summary>
        /// Returns the data backbone schema text for one project on one site. Unlike the
        /// summary-based methods, it takes an IntegrationSiteIdentity2, which is converted with
        /// that type's own ConvertToCoreModel.
        /// </summary>
        public String GetDataBackboneXSD(String sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity)
        {
            // String.Empty is overwritten by whatever the core call returns, null included, and
            // that value goes back to the caller unchanged.
            String dataBackboneXSD = String.Empty;
            
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServerIdentity = serverIdentity.ConvertToCoreModel();
                    var coreProjectIdentity = projectIdentity.ConvertToCoreModel();

                    dataBackboneXSD = coreService.GetDataBackboneXSD(sessionId, coreServerIdentity, coreProjectIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return dataBackboneXSD;
        }

        /// <summary>
        /// Fetches the data backbone of a single project. Both the site summary and the project
        /// identity must be non-null before the core service is contacted.
        /// </summary>
        public CCMDataBackbone GetDataBackbone(String sessionId, IntegrationSiteSummary serverSummary, CCMProjectIdentity projectIdentity)
        {
            CCMDataBackbone dataBackbone = new CCMDataBackbone();
            
            try
            {
                ArgumentValidator.ValidateForNotNull("serverSummary", serverSummary);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServerSummary = serverSummary.ConvertToCoreModel();
                    var coreProjectIdentity = projectIdentity.ConvertToCoreModel();

                    var coreDataBackbone = coreService.GetDataBackbone(sessionId, coreServerSummary, coreProjectIdentity);

                    dataBackbone.ConvertFromCoreModel(coreDataBackbone);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return dataBackbone;
        }

        /// <summary>
        /// Batch form of GetDataBackbone that asks the core service for several projects in a
        /// single call.
        /// </summary>
        public CCMProjectDataCollection GetDataBackboneForProjects(String sessionId, IntegrationSiteSummary serverSummary, CCMProjectIdentityCollection projects)
        {
            CCMProjectDataCollection projectDataCollection = new CCMProjectDataCollection();
            
            try
            {
                ArgumentValidator.ValidateForNotNull("serverSummary", serverSummary);
                // Only the collection reference is checked here; its elements are not.
                ArgumentValidator.ValidateForNotNull("projects", projects);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServerSummary = serverSummary.ConvertToCoreModel();
                    // The core contract takes its own collection type, so elements are converted
                    // one at a time in input order. An empty input sends an empty core collection.
                    DalsaTix.Core.Model.Integration.CCM.CCMProjectIdentityCollection coreProjects = new DalsaTix.Core.Model.Integration.CCM.CCMProjectIdentityCollection();
                    foreach (CCMProjectIdentity project in projects)
                    {
                        coreProjects.Add(project.ConvertToCoreModel());
                    }

                    var coreProjectDataCollection = coreService.GetDataBackboneForProjects(sessionId, coreServerSummary, coreProjects);

                    projectDataCollection.ConvertFromCoreModel(coreProjectDataCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return projectDataCollection;
        }

        /// <summary>
        /// Lists the pack templates for a project. onDemandOnly defaults to false and is forwarded
        /// unchanged to the core call.
        /// </summary>
        public CCMDocumentPackTemplateIdentityCollection GetDocumentPackTemplates(String sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity, Boolean onDemandOnly = false)
        {
            CCMDocumentPackTemplateIdentityCollection packTemplates = new CCMDocumentPackTemplateIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServerIdentity = serverIdentity.ConvertToCoreModel();
                    var coreProjectIdentity = projectIdentity.ConvertToCoreModel();

                    var coreResults = coreService.GetDocumentPackTemplates(sessionId, coreServerIdentity, coreProjectIdentity, onDemandOnly);

                    packTemplates.ConvertFromCoreModel(coreResults);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return packTemplates;
        }

        /// <summary>
        /// Lists the letterbooks for a project by the same validate, convert, call and convert path
        /// as GetDocumentPackTemplates, without the flag.
        /// </summary>
        public CCMLetterbookIdentityCollection GetLetterbooks(String sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity)
        {
            CCMLetterbookIdentityCollection letterbooks = new CCMLetterbookIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServerIdentity = serverIdentity.ConvertToCoreModel();
                    var coreProjectIdentity = projectIdentity.ConvertToCoreModel();

                    var coreResults = coreService.GetLetterbooks(sessionId, coreServerIdentity, coreProjectIdentity);

                    letterbooks.ConvertFromCoreModel(coreResults);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return letterbooks;
        }

        /// <summary>
        /// Returns the data for one pack template, identified by site, project and pack. All three
        /// identities are required, and each is converted separately.
        /// </summary>
        public CCMPackTemplateData GetPackTemplateData(String sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity, CCMDocumentPackTemplateIdentity packIdentity)
        {
            CCMPackTemplateData packTemplateData = new CCMPackTemplateData();

            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
                ArgumentValidator.ValidateForNotNull("packIdentity", packIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServerIdentity = serverIdentity.ConvertToCoreModel();
                    var coreProjectIdentity = projectIdentity.ConvertToCoreModel();
                    var corePackIdentity = packIdentity.ConvertToCoreModel();

                    var coreResults = coreService.GetPackTemplateData(sessionId, coreServerIdentity, coreProjectIdentity, corePackIdentity);

                    packTemplateData.ConvertFromCoreModel(coreResults);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return packTemplateData;
        }

        /// <summary>
        /// Lists the document templates of a whole project, forwarding onDemandOnly as given.
        /// </summary>
        public CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForProject(String sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity, Boolean onDemandOnly = false)
        {
            CCMDocumentTemplateIdentityCollection results = new CCMDocumentTemplateIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServerIdentity = serverIdentity.ConvertToCoreModel();
                    var coreProjectIdentity = projectIdentity.ConvertToCoreModel();

                    var coreResults = coreService.GetDocumentTemplatesForProject(sessionId, coreServerIdentity, coreProjectIdentity, onDemandOnly);

                    results.ConvertFromCoreModel(coreResults);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return results;
        }

        /// <summary>
        /// Lists the document templates within a single letterbook. The letterbook identity is
        /// required in addition to the site and the project.
        /// </summary>
        public CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForLetterbook(String sessionId, IntegrationSiteIdentity2 serverIdentity, CCMProjectIdentity projectIdentity, CCMLetterbookIdentity letterbookIdentity)
        {
            CCMDocumentTemplateIdentityCollection results = new CCMDocumentTemplateIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
                ArgumentValidator.ValidateForNotNull("letterbookIdentity", letterbookIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServerIdentity = serverIdentity.ConvertToCoreModel();
                    var coreProjectIdentity = projectIdentity.ConvertToCoreModel();
                    var coreLetterbookIdentity = letterbookIdentity.ConvertToCoreModel();

                    var coreResults = coreService.GetDocumentTemplatesForLetterbook(sessionId, coreServerIdentity, coreProjectIdentity, coreLetterbookIdentity);

                    results.ConvertFromCoreModel(coreResults);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return results;
        }

        /// <summary>
        /// Starts an interactive CCM session and returns its description. modeOfOperation arrives
        /// as an Int16 rather than an enum and is cast to the core CCMModeOfOperation.
        /// dataBackboneXml and trackingJobId are forwarded without checks.
        /// </summary>
        public CCMInteractiveSession StartInteractiveSession(String sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, Agility.Sdk.Model.Integration.CCM.CCMProjectIdentity projectIdentity, Agility.Sdk.Model.Integration.CCM.CCMTemplateIdentity templateIdentity, String dataBackboneXml, String trackingJobId, Int16 modeOfOperation, String packId, CCMInteractiveSessionStartSettings startSettings)
        {
            CCMInteractiveSession interactiveSession = new CCMInteractiveSession();

            try
            {
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                ArgumentValidator.ValidateForNotNull("templateIdentity", templateIdentity);
                ArgumentValidator.ValidateForNotNull("startSettings", startSettings);

                // packId is optional only in Compose mode. When modeOfOperation equals Compose's
                // numeric value, a null packId passes. With any other value, a null or empty
                // packId is rejected before the core service is contacted.
                if (modeOfOperation != (Int16)DalsaTix.Core.Model.Enumerations.CCMModeOfOperation.Compose)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("packId", packId);   
                }

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreProjectIdentity = projectIdentity.ConvertToCoreModel();
                    var coreIntegrationSiteIdentity = integrationSiteIdentity.ConvertToCoreModel();
                    var coreTemplateIdentity = templateIdentity.ConvertToCoreModel();
                    // The numeric cast passes any Int16 through, including values with no named
                    // CCMModeOfOperation member, so the core service receives exactly what the
                    // caller sent.
                    var coreModeOfOperation = (DalsaTix.Core.Model.Enumerations.CCMModeOfOperation)modeOfOperation;
                    var coreStartSettings = startSettings.ConvertToCoreModel();
                    
                    var coreResults = coreService.StartInteractiveSession(sessionId, coreIntegrationSiteIdentity, coreProjectIdentity, coreTemplateIdentity, dataBackboneXml, trackingJobId, coreModeOfOperation, packId, coreStartSettings);

                    interactiveSession.ConvertFromCoreModel(coreResults);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return interactiveSession;
        }

        /// <summary>
        /// Finishes an interactive session and returns its output. The site, the session, the
        /// document configurations, the organisational metadata and the settings are required.
        /// distributionType and trackingJobId are not checked.
        /// </summary>
        public CCMInteractiveSessionOutput CompleteInteractiveSession(String sessionId, IntegrationSiteIdentity2 integrationSiteIdentity, CCMInteractiveSession interactiveSession, CCMDocumentFormConfigurationCollection documentsConfiguration, Agility.Sdk.Model.CCMDistributionType distributionType, OrganisationalMetaDataCollection organisationalMetaData, String trackingJobId, CCMInteractiveSessionSettings sessionSettings)
        {
            CCMInteractiveSessionOutput completeOutput = new CCMInteractiveSessionOutput();

            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                ArgumentValidator.ValidateForNotNull("interactiveSession", interactiveSession);
                ArgumentValidator.ValidateForNotNull("documentsConfiguration", documentsConfiguration);
                ArgumentValidator.ValidateForNotNull("organisationalMetaData", organisationalMetaData);
                ArgumentValidator.ValidateForNotNull("sessionSettings", sessionSettings);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreIntegrationSiteIdentity = integrationSiteIdentity.ConvertToCoreModel();
                    var coreInteractiveSession = interactiveSession.ConvertToCoreModel();
                    // Input collections are converted by creating an empty core collection and
                    // letting ConvertCollectionToCoreModel fill it, the reverse of the
                    // ConvertFromCoreModel pattern used for results.
                    DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfigurationCollection coreDocumentConfigurations = new DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfigurationCollection();
                    if (documentsConfiguration != null)
                    {
                        documentsConfiguration.ConvertCollectionToCoreModel(coreDocumentConfigurations);
                    }
                    
                    DalsaTix.Core.Model.Integration.CCM.OrganisationalMetaDataCollection coreOrgMetaData = new DalsaTix.Core.Model.Integration.CCM.OrganisationalMetaDataCollection();
                    if (organisationalMetaData != null)
                    {
                        organisationalMetaData.ConvertCollectionToCoreModel(coreOrgMetaData);
                    }
                    var coreSettings = sessionSettings.ConvertToCoreModel();

                    // The distribution type moves between the SDK and core enum types by its
                    // underlying value, so the two enums must keep matching numeric values.
                    var completeResult = coreService.CompleteInteractiveSession(sessionId, coreIntegrationSiteIdentity, coreInteractiveSession, coreDocumentConfigurations, (DalsaTix.Core.Model.Enumerations.CCMDistributionType)distributionType, coreOrgMetaData, trackingJobId, coreSettings);

                    completeOutput.ConvertFromCoreModel(completeResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return completeOutput;
        }

        /// <summary>
        /// Runs a compose activity through the core service and returns its output.
        /// </summary>
        public CCMComposeActivityOutput ExecuteCCMComposeActivity(String sessionId, IntegrationSiteIdentity2 serverIdentity, CCMComposeActivityConfiguration composeActivityConfiguration)
        {
            CCMComposeActivityOutput output = new CCMComposeActivityOutput();

            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("composeActivityConfiguration", composeActivityConfiguration);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServiceIdentity = serverIdentity.ConvertToCoreModel();
                    // The configuration is first upcast to ActivitySettings so that the base-class
                    // ConvertToCoreModel is chosen. The result is then cast through object to the
                    // core configuration type. If the converted object is not a core
                    // CCMComposeActivityConfiguration, the cast throws InvalidCastException, which
                    // the catch below turns into a fault.
                    var coreComposeActivityConfiguration = (DalsaTix.Core.Model.Integration.CCM.CCMComposeActivityConfiguration)(object)((Agility.Sdk.Model.Activities.ActivitySettings)composeActivityConfiguration).ConvertToCoreModel();

                    var coreResult = coreService.ExecuteCCMComposeActivity(sessionId, coreServiceIdentity, coreComposeActivityConfiguration);

                    output.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return output;

        }

        /// <summary>
        /// Runs a distribute activity and returns its output, with the same shape as
        /// ExecuteCCMComposeActivity.
        /// </summary>
        public CCMDistributeActivityOutput ExecuteCCMDistributeActivity(String sessionId, IntegrationSiteIdentity2 serverIdentity, CCMDistributeActivityConfiguration distributeActivityConfiguration)
        {
            CCMDistributeActivityOutput output = new CCMDistributeActivityOutput();

            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("distributeActivityConfiguration", distributeActivityConfiguration);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServiceIdentity = serverIdentity.ConvertToCoreModel();
                    // Same double cast as in the compose method: the ActivitySettings conversion
                    // must yield a core CCMDistributeActivityConfiguration at run time, or the
                    // cast throws and is turned into a fault.
                    var coreDistributeActivityConfiguration = (DalsaTix.Core.Model.Integration.CCM.CCMDistributeActivityConfiguration)(object)((Agility.Sdk.Model.Activities.ActivitySettings)distributeActivityConfiguration).ConvertToCoreModel();

                    var coreResult = coreService.ExecuteCCMDistributeActivity(sessionId, coreServiceIdentity, coreDistributeActivityConfiguration);

                    output.ConvertFromCoreModel(coreResult);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return output;
        }

        /// <summary>
        /// Builds the designer address for a user by asking the core service for a path and
        /// appending it to a fixed base address.
        /// </summary>
        public String GetDesignerUrl(String sessionId, String userId)
        {
            string result = string.Empty;
            try
            {
                // Only null is rejected here, so an empty userId is forwarded to the core service.
                ArgumentValidator.ValidateForNotNull("userId", userId);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    result = coreService.GetDesignerUrl(sessionId, userId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            // String concatenation treats a null result as empty, so a null from the core service
            // yields the bare base address. No separator is inserted: a result of "a/b" is
            // appended directly after the base's trailing slash.
            return "https://itpcloud.vendorportal.example/itpservercloud/" + result;
        }

        /// <summary>
        /// Runs a pack activity that returns nothing to the caller.
        /// </summary>
        public void ExecuteCCMPackActivity(String sessionId, IntegrationSiteIdentity2 serverIdentity, CCMPackageActivityConfiguration packActivityConfiguration)
        {
            try
            {
                // This is the one method that rejects a null or empty sessionId before contacting
                // the core service.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("packageActivityConfiguration", packActivityConfiguration);


                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var localServerIdentity = serverIdentity.ConvertToCoreModel();
                    // Unlike the compose and distribute methods, the pack configuration is
                    // converted directly, without an upcast or a cast through object.
                    var localpackActivityConfiguration = packActivityConfiguration.ConvertToCoreModel();

                    coreService.ExecuteCCMPackActivity(sessionId, localServerIdentity, localpackActivityConfiguration);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reports whether output management is available for the site, following the same path as
        /// IsDistributionEnabled.
        /// </summary>
        public Boolean IsOutputManagementAvailable(String sessionId, IntegrationSiteSummary serverSummary)
        {
            bool enabled = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("serverSummary", serverSummary);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ICCMIntegrationService> factory = CoreServicesCommunicator.CreateCoreCCMIntegrationServiceChannelFactory())
                {
                    var coreService = factory.CreateChannel();

                    var coreServerSummary = serverSummary.ConvertToCoreModel();

                    enabled = coreService.IsOutputManagementAvailable(sessionId, coreServerSummary);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return enabled;
        }
    }
}
