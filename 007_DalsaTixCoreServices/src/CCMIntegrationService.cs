using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Integration.CCM;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.Users;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Class implements service for integration of Agility with other applications
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need as it is")]
    public class CCMIntegrationService : DefaultServiceBehavior, ICCMIntegrationService
    {
        #region ICCMIntegrationService Members

        /// <summary>
        /// Gets the projects for the specified integration external system.
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverSummary">Contains the summary of the integraion site information</param>
        /// <returns>Contains the collection of projects</returns>
        public CCMProjectIdentityCollection GetProjects(string sessionId, IntegrationSiteSummary serverSummary)
        {
            CCMProjectIdentityCollection result = new CCMProjectIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverSummary);

                this.ValidateSession(sessionId);

                if (!string.IsNullOrEmpty(serverSummary.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(serverSummary.WebServiceUrl);
                }
                result = CCMCommunicatorFactory.CreateCommunicator(serverSummary).GetProjects();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Gets the contract from the specified integration server and saves it to the local data model.
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverSummary">Contains the summary of the integraion site information</param>
        public void GetContract(string sessionId, IntegrationSiteSummary serverSummary)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverSummary);

                this.ValidateSession(sessionId);

                if (!string.IsNullOrEmpty(serverSummary.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(serverSummary.WebServiceUrl);
                }
                CCMCommunicatorFactory.CreateCommunicator(serverSummary).GetContract();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Checks whether ccm distribution is enabled for specified integration server.
        /// </summary>
        /// <param name="serverSummary">Contains the summary of the integraion site information</param>
        /// <returns>Contains the flag to estimate if the ccm distribution is enabled</returns>
        public bool IsDistributionEnabled(string sessionId, IntegrationSiteSummary serverSummary)
        {
            bool result = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("serverSummary", serverSummary);
                this.ValidateSession(sessionId);

                if (!string.IsNullOrEmpty(serverSummary.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(serverSummary.WebServiceUrl);
                }
                result = CCMCommunicatorFactory.CreateCommunicator(serverSummary).IsDistributionEnabled();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Gets the data backbone XSD for the specified project and server.
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverIdentity">Contains the identity of the server</param>
        /// <param name="projectIdentity">Contains the identity of the project</param>
        /// <returns>Contains the data backbone xsd for the specported project</returns>
        public string GetDataBackboneXSD(string sessionId, IntegrationSiteIdentity serverIdentity, CCMProjectIdentity projectIdentity)
        {
            string result = string.Empty;
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                this.ValidateSession(sessionId);

                result = CCMCommunicatorFactory.CreateCommunicator(this.GetIntegrationSiteSummary(serverIdentity)).GetDataBackboneXSD(projectIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Gets the data backbone for the specified project and server.
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverSummary">Contains the summary of the integration site information</param>
        /// <param name="projectIdentity">Contains the project identity</param>
        /// <returns>Contains the data backbone for the project</returns>
        public CCMDataBackbone GetDataBackbone(string sessionId, IntegrationSiteSummary serverSummary, CCMProjectIdentity projectIdentity)
        {
            CCMDataBackbone result = new CCMDataBackbone();
            try
            {
                ArgumentValidator.ValidateForNotNull("serverSummary", serverSummary);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
                this.ValidateSession(sessionId);

                if (!string.IsNullOrEmpty(serverSummary.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(serverSummary.WebServiceUrl);
                }
                result = CCMCommunicatorFactory.CreateCommunicator(serverSummary).GetDataBackbone(projectIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Gets data backbones for the specified projects for specified integration site.
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverSummary">Contains the summary of the integration site information</param>
        /// <param name="projects">Contains the collection of the projects identities</param>
        /// <returns>Contains the collectionof the projects with data backbones</returns>
        public CCMProjectDataCollection GetDataBackboneForProjects(string sessionId, IntegrationSiteSummary serverSummary, CCMProjectIdentityCollection projects)
        {
            CCMProjectDataCollection result = new CCMProjectDataCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("serverSummary", serverSummary);
                ArgumentValidator.ValidateForNotNull("projects", projects);

                this.ValidateSession(sessionId);

                if (!string.IsNullOrEmpty(serverSummary.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(serverSummary.WebServiceUrl);
                }
                result = CCMCommunicatorFactory.CreateCommunicator(serverSummary).GetDataBackboneForProjects(projects);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Gets the document components packs overview list for the specified integration site and project.
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverIdentity">Contains the identity of the integration site information</param>
        /// <param name="projectIdentity">Contains the identity of the project</param>
        /// <param name="onDemandOnly">True if only document pack templates to be retrieved that are triggerable by on-demand</param>
        /// <returns>Contains the list of document components packs overviews</returns>
        public CCMDocumentPackTemplateIdentityCollection GetDocumentPackTemplates(string sessionId, IntegrationSiteIdentity serverIdentity, 
                                                                                    CCMProjectIdentity projectIdentity, bool onDemandOnly)
        {
            CCMDocumentPackTemplateIdentityCollection result = new CCMDocumentPackTemplateIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                this.ValidateSession(sessionId);

                result = CCMCommunicatorFactory.CreateCommunicator(this.GetIntegrationSiteSummary(serverIdentity))
                                                             .GetDocumentPackTemplates(projectIdentity, onDemandOnly);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Gets all letter books from specified integration site for the project.
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverIdentity">Contains the identity of the integration site information</param>
        /// <param name="projectIdentity">Contains the project identity</param>
        /// <returns>Contains the collections of letter books</returns>
        public CCMLetterbookIdentityCollection GetLetterbooks(string sessionId, IntegrationSiteIdentity serverIdentity, CCMProjectIdentity projectIdentity)
        {
            CCMLetterbookIdentityCollection result = new CCMLetterbookIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                this.ValidateSession(sessionId);

                result = CCMCommunicatorFactory.CreateCommunicator(this.GetIntegrationSiteSummary(serverIdentity)).GetLetterbooks(projectIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Gets the xml string of the document pack template data.
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverIdentity">Contains the identity of the integration site</param>
        /// <param name="projectIdentity">Contains the identity of the project</param>
        /// <param name="packIdentity">Contains the identity of the pack definition</param>
        /// <returns>Contains the pack template data</returns>
        public CCMPackTemplateData GetPackTemplateData(string sessionId, IntegrationSiteIdentity serverIdentity, 
                                                                            CCMProjectIdentity projectIdentity, CCMDocumentPackTemplateIdentity packIdentity)
        {
            CCMPackTemplateData result = new CCMPackTemplateData();
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                this.ValidateSession(sessionId);

                result = CCMCommunicatorFactory.CreateCommunicator(GetIntegrationSiteSummary(serverIdentity)).GetPackTemplateData(projectIdentity, packIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Gets the document configurations for the specified project and integration site.
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverIdentity">Contains the identity of the integration site</param>
        /// <param name="projectIdentity">Contains the identity of the project</param>
        /// <param name="onDemandOnly">True if only document templates to be retrieved that are triggerable by on-demand</param>
        /// <returns>Contains the list of document configurations</returns>
        public CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForProject(string sessionId, IntegrationSiteIdentity serverIdentity, CCMProjectIdentity projectIdentity, bool onDemandOnly)
        {
            CCMDocumentTemplateIdentityCollection result = new CCMDocumentTemplateIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
                this.ValidateSession(sessionId);

                result = CCMCommunicatorFactory.CreateCommunicator(this.GetIntegrationSiteSummary(serverIdentity)).GetDocumentTemplatesForProject(projectIdentity, onDemandOnly);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Gets document templates for the letterbook
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverIdentity">Contains the identity of the integration site</param>
        /// <param name="projectIdentity">Contains the identity of the project</param>
        /// <param name="letterbookIdentity">Contains the identity of the letterbook</param>
        /// <returns>Contains the collection of the document templates identities</returns>
        public CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForLetterbook(string sessionId, IntegrationSiteIdentity serverIdentity, CCMProjectIdentity projectIdentity,
                                                                                                          CCMLetterbookIdentity letterbookIdentity)
        {
            CCMDocumentTemplateIdentityCollection result = new CCMDocumentTemplateIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);

                this.ValidateSession(sessionId);

                result = CCMCommunicatorFactory.CreateCommunicator(GetIntegrationSiteSummary(serverIdentity)).GetDocumentTemplatesForLetterbook(projectIdentity, letterbookIdentity);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Starts interactive session
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="integrationSiteIdentity">Contains the identity of the integration site</param>
        /// <param name="projectIdentity">Contains the identity of the project</param>
        /// <param name="templateIdentity">Contains the identity of the template</param>
        /// <param name="dataBackboneXml">Contains the Xml of the data backbone</param>
        /// <param name="trackingJobId">the job identifier for the activiy that is running</param>
        /// <param name="modeOfOperation">Distribute or Package mode</param>
        /// <param name="packId">the packId</param>
        /// <param name="startSettings">Contains the settings for starting the session</param>
        /// <returns>Contains the interactive session object</returns>
        public CCMInteractiveSession StartInteractiveSession(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, CCMProjectIdentity projectIdentity,
                                        CCMTemplateIdentity templateIdentity, string dataBackboneXml, string trackingJobId, CCMModeOfOperation modeOfOperation, string packId, CCMInteractiveSessionStartSettings startSettings)
        {
            CCMInteractiveSession result = new CCMInteractiveSession();
            try
            {
                ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                ArgumentValidator.ValidateForNotNull("templateIdentity", templateIdentity);
                ArgumentValidator.ValidateForNotNull("startSettings", startSettings);
                if (modeOfOperation != CCMModeOfOperation.Package) { ArgumentValidator.ValidateStringForNotNullOrEmpty("packId", packId); }

                this.ValidateSession(sessionId);

                ICCMCommunicator communicator = CCMCommunicatorFactory.CreateCommunicator(this.GetIntegrationSiteSummary(integrationSiteIdentity));
                byte[] data = null;

                //Get the data from the pack
                if (modeOfOperation != CCMModeOfOperation.Package)
                {
                    using (CoreServiceChannelFactory<IAssetService> assetProxy = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                    {
                        AssetIdentity assetId = new AssetIdentity
                        {
                            Id = packId
                        };
                        data = assetProxy.CreateChannel().GetAsset(GlobalSettings.SystemSessionId, assetId).AssetData;
                    }
                }
                else if (string.IsNullOrEmpty(dataBackboneXml))
                {
                    // Get the data backbone of the project
                    CCMDataBackbone dataBackbone = communicator.GetDataBackbone(projectIdentity);

                    // Prepare the data backbone object into xml string, so it can be supplied to the javascript client
                    dataBackboneXml = CCMDataBackboneProcessor.CreateDataBackboneXml(dataBackbone);
                }
                

                // Start the interaction session and return it to the client
                result = communicator.StartInteractiveSession(projectIdentity, templateIdentity, dataBackboneXml, trackingJobId, modeOfOperation, data, startSettings);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Completes the interactive session and gets the documents.
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="integrationSiteIdentity">Contains the identity of the integration site</param>
        /// <param name="interactiveSession">Contains the interactive session object</param>
        /// <param name="documentsConfiguration">Contains the collection of the documents configurations</param>
        /// <param name="distributionType">Indicates whether the documents true distribution should be performed</param>
        /// <param name="organisationalMetaData">Contains the organizational meta data</param>
        /// <param name="trackingJobId">the job identifier for the activiy that is running</param>
        /// <param name="sessionSettings">Contains the settings of the interactive session</param>
        /// <returns>Contains the output of the interactive session</returns>
        public CCMInteractiveSessionOutput CompleteInteractiveSession(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, CCMInteractiveSession interactiveSession,
                                                            CCMDocumentFormConfigurationCollection documentsConfiguration, CCMDistributionType distributionType, OrganisationalMetaDataCollection organisationalMetaData, 
                                                            string trackingJobId, CCMInteractiveSessionSettings sessionSettings)
        {
            CCMInteractiveSessionOutput result = new CCMInteractiveSessionOutput();
            try
            {
                ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);
                ArgumentValidator.ValidateForNotNull("interactiveSession", interactiveSession);
                ArgumentValidator.ValidateForNotNull("documentsConfiguration", documentsConfiguration);
                ArgumentValidator.ValidateForNotNull("organisationalMetaData", organisationalMetaData);
                ArgumentValidator.ValidateForNotNull("sessionSettings", sessionSettings);

                this.ValidateSession(sessionId);

                ICCMCommunicator communicator = CCMCommunicatorFactory.CreateCommunicator(this.GetIntegrationSiteSummary(integrationSiteIdentity));

                CCMDocumentPackRuntimeData completeSessionResult = null;

                completeSessionResult = communicator.GetDocumentPack(interactiveSession, trackingJobId);
               
                if (sessionSettings.StorePack)
                {
                    if (sessionSettings.ModeOfOperation ==  CCMModeOfOperation.Package)
                    {
                        Asset asset = new Asset
                        {
                            AssetData = completeSessionResult.DocumentPack,
                            Category = new CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" },
                            Identity = new AssetIdentity { Name = "CCMPack_" + BinaryConverter.GenerateGuid(), AssetType = AssetType.DocumentComponentPack }
                        };
                        using (CoreServiceChannelFactory<IAssetService> assetProxy = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                        {
                            AssetIdentity assetId = assetProxy.CreateChannel().AddAsset(GlobalSettings.SystemSessionId, asset);
                            result.PackageId = assetId.Id;
                        }
                    }

                    if (sessionSettings.ModeOfOperation == CCMModeOfOperation.OnDemand)
                    {
                        using (CoreServiceChannelFactory<IAssetService> assetProxy = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                        {
                            IAssetService proxy = assetProxy.CreateChannel();
                            AssetIdentity assetId = new AssetIdentity 
                            {
                                Id = sessionSettings.PackId
                            };
                            Asset asset = proxy.GetAsset(GlobalSettings.SystemSessionId, assetId);
                            asset.AssetData = completeSessionResult.DocumentPack;
                            proxy.UpdateAsset(GlobalSettings.SystemSessionId, asset);
                        }
                    }
                }

                if (distributionType != CCMDistributionType.IndividualDistributionOnly)
                {
                    communicator.CCMDistribute(interactiveSession, organisationalMetaData, distributionType, trackingJobId);
                }

                result.DataBackboneXml =  completeSessionResult.DataBackboneXml;
                
                communicator.CompleteInteractiveSession(interactiveSession, documentsConfiguration, distributionType, organisationalMetaData, trackingJobId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Executes the CCM Compose Activity
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverIdentity">Contains the identity of the integration site</param>
        /// <param name="composeActivityConfiguration">Contains the composition configuration</param>
        public CCMComposeActivityOutput ExecuteCCMComposeActivity(string sessionId, IntegrationSiteIdentity serverIdentity, CCMComposeActivityConfiguration composeActivityConfiguration)
        {
            CCMComposeActivityOutput result = new CCMComposeActivityOutput();
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("composeActivityConfiguration", composeActivityConfiguration);
               
                this.ValidateSession(sessionId);

                IntegrationSiteSummary iSiteSummary = this.GetIntegrationSiteSummary(serverIdentity);
                
                if (!string.IsNullOrEmpty(iSiteSummary.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(iSiteSummary.WebServiceUrl);
                }
                result = CCMCommunicatorFactory.CreateCommunicator(iSiteSummary).ExecuteCCMComposeActivity(composeActivityConfiguration, null);

                if (composeActivityConfiguration.StorePackage && result.DocumentData != null)
                {
                    Asset asset = new Asset
                    {
                        AssetData = result.DocumentData,
                        Category = new CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" },
                        Identity = new AssetIdentity { Name = "CCMPack_" + BinaryConverter.GenerateGuid(), AssetType = AssetType.DocumentComponentPack }
                    };
                    using (CoreServiceChannelFactory<IAssetService> assetProxy = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                    {
                        AssetIdentity assetId = assetProxy.CreateChannel().AddAsset(GlobalSettings.SystemSessionId, asset);
                        result.PackageId = assetId.Id;
                    }
                } 
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Executes the CCM Distribute Activity
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverIdentity">Contains the identity of the integration site</param>
        /// <param name="distributeActivityConfiguration">Contains the distribution configuration</param>
        public CCMDistributeActivityOutput ExecuteCCMDistributeActivity(string sessionId, IntegrationSiteIdentity serverIdentity,                                        
                                        CCMDistributeActivityConfiguration distributeActivityConfiguration)
        {
            CCMDistributeActivityOutput result = new CCMDistributeActivityOutput();
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("distributeActivityConfiguration", distributeActivityConfiguration);
               
                this.ValidateSession(sessionId);

                Asset ccmPackAsset = null;
                using (CoreServiceChannelFactory<IAssetService> assetProxy = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    ccmPackAsset = assetProxy.CreateChannel().GetAsset(GlobalSettings.SystemSessionId,  new AssetIdentity { AssetType = AssetType.CCMPack, Id = distributeActivityConfiguration.PackageId});
                }

                if (ccmPackAsset == null || ccmPackAsset.AssetData.Length == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_DOCUMENT_PACKAGE_ARGUMENT, null);
                }

                IntegrationSiteSummary iSiteSummary = this.GetIntegrationSiteSummary(serverIdentity);

                if (!string.IsNullOrEmpty(iSiteSummary.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(iSiteSummary.WebServiceUrl);
                }
                result = CCMCommunicatorFactory.CreateCommunicator(iSiteSummary).ExecuteCCMDistributeActivity(distributeActivityConfiguration, ccmPackAsset, null);

            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }
        /// <summary>
        /// The method for getting the designer url for ccm interaction
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="userId">Contains the user id name</param>
        /// <returns>The url of the interaction designer</returns>
        public string GetDesignerUrl(string sessionId, string userId)
        {
            string designerUrl = string.Empty;
            try
            {
                ArgumentValidator.ValidateForNotNull("userId", userId);
                this.ValidateSession(sessionId);
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return designerUrl;
        }

        /// <summary>
        /// Executes CCM pack activity
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverIdentity">Contains the identity of the integration site</param>
        /// <param name="packActivityConfiguration">Contains the package configuration</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required")]
        public void ExecuteCCMPackActivity(string sessionId, IntegrationSiteIdentity serverIdentity, CCMPackageActivityConfiguration packActivityConfiguration)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", serverIdentity);
                ArgumentValidator.ValidateForNotNull("packageActivityConfiguration", packActivityConfiguration);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("packageId", packActivityConfiguration.PackageId);

                this.ValidateSession(sessionId);

                Asset documentPackAsset = null;
                using (CoreServiceChannelFactory<IAssetService> assetProxy = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
                {
                    documentPackAsset = assetProxy.CreateChannel().GetAsset(GlobalSettings.SystemSessionId, new AssetIdentity { AssetType = AssetType.DocumentComponentPack, Id = packActivityConfiguration.PackageId });
                }

                if (documentPackAsset == null || documentPackAsset.AssetData.Length == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_DOCUMENT_PACKAGE_ARGUMENT, null);
                }

                //extract the manifest file from the pack
                string errorMessage = string.Empty;
                documentPack manifestObj = CCMZipFileProcessor.ExtractManifestFromDocumentPack(documentPackAsset.AssetData, out errorMessage);
                // The out value is the manifest text, left empty when the pack holds no manifest.
                if (manifestObj == null || string.IsNullOrEmpty(errorMessage))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_DOCUMENT_PACKAGE_ARGUMENT, null);
                }

                //Validate and then retireve the relavant documnet pack data
                CCMPackDataCollection docCreationList = this.ValidateAndGetDocumentData(packActivityConfiguration, manifestObj, documentPackAsset);

                //Go thorugh the collecton for document creation, check the configurations and create process or document accordingly.
                foreach (CCMPackData data in docCreationList)
                {
                    //Skip the entries that have neither a target process nor a folder.
                    //With a target process a job is created with the document,
                    //otherwise the document is saved in the incoming documents folder.
                    if (!(((data.PackageData.TargetProcess != null && !string.IsNullOrEmpty(data.PackageData.TargetProcess.Id)) || !string.IsNullOrWhiteSpace(data.PackageData.FolderId))))
                    {
                        continue;
                    }
     
                    if (data.PackageData.TargetProcess != null && !string.IsNullOrEmpty(data.PackageData.TargetProcess.Id))
                    {
                        //Take the first jobvariable from input variables
                        JobVariable jobInputVariable = (from jobVariable in data.ProcessData.InputVariables select jobVariable).Take(2).First();
                        ProcessWithDocumentsInitialization processDocumentInit = new ProcessWithDocumentsInitialization();
                        processDocumentInit.Documents = new RuntimeDocumentCollection();
                        processDocumentInit.Documents.Add(data.DocumentData);
                        processDocumentInit.InputVariables.Add(jobInputVariable);
                        processDocumentInit.InputVariables[0].Value = packActivityConfiguration.CurrentJobId;

                        // call the create job with documents
                        using (CoreServiceChannelFactory<IJobService> jobProxy = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                        {
                            jobProxy.CreateChannel().CreateJobWithDocuments(GlobalSettings.SystemSessionId, data.PackageData.TargetProcess, processDocumentInit);
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(data.PackageData.FolderId))
                    {
                        using (CoreServiceChannelFactory<ICaptureDocumentService> captureDocProxy = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                        {
                            ICaptureDocumentService proxy = captureDocProxy.CreateChannel();
                            proxy.CreateDocument3(GlobalSettings.SystemSessionId, null, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.INCOMING_DOCUMENTS, data.PackageData.FolderId, 
                                new RuntimeFieldCollection() , null, new DocumentDataInput { Data = data.DocumentData.Data, MimeType = data.DocumentData.MimeType }, 0);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Indicates whether the output Management is available
        /// </summary>
        /// <param name="sessionId">Contains the session Id for the currently logged on user</param>
        /// <param name="serverSummary">Contains the summary of the integration site information</param>
        /// <returns>true if the output Management is available</returns>
        public bool IsOutputManagementAvailable(string sessionId, IntegrationSiteSummary serverSummary)
        {
            bool result = false;
            try
            {
                ArgumentValidator.ValidateForNotNull("serverSummary", serverSummary);
                ValidateSession(sessionId);

                if (!string.IsNullOrEmpty(serverSummary.WebServiceUrl))
                {
                    WhitelistValidator.ValidateForServiceUrlWhitelist(serverSummary.WebServiceUrl);
                }
                result = CCMCommunicatorFactory.CreateCommunicator(serverSummary).IsOutputManagementAvailable();
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
            return result;
        }

        /// <summary>
        /// Gets the integration site summary for the siite indentity
        /// </summary>
        /// <param name="siteIdentity">Contains the integration site identity</param>
        /// <returns>Contains the integration site summary</returns>
        public IntegrationSiteSummary GetIntegrationSiteSummary(IntegrationSiteIdentity siteIdentity)
        {
            IntegrationSite dataSite = null;
            IntegrationSiteSummary result = new IntegrationSiteSummary();

            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

            IntegrationSiteIdentity integrationSite = new IntegrationSiteIdentity
            {
                AddInId = siteIdentity.AddInId,
                CategoryId = siteIdentity.CategoryId,
                Location = siteIdentity.Location,
                Name = siteIdentity.Name
            };

            // get the integration site pointing to the data backbone location
            using (var proxy = CoreServicesCommunicator.CreateCoreIntegrationServiceChannelFactory())
            {
                dataSite = proxy.CreateChannel().GetIntegrationSite(GlobalSettings.SystemSessionId, integrationSite, false);
            }

            if (dataSite != null)
            {
                result.Identity = dataSite.Identity;
                result.IntegrationSiteSettings = dataSite.IntegrationSiteSettings;
                result.WebServiceUrl = dataSite.WebServiceUrl;
            }
            return result;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// This method validates the session with the session id passed as the argument.
        /// </summary>
        /// <param name="sessionId">The given session id to be validated against</param>
        /// <returns>The currentUserSession object for the given sessin id</returns>
       private Session ValidateSession(string sessionId)
        {
            using (CoreServiceChannelFactory<IUserService> userProxy = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                return userProxy.CreateChannel().ValidateSession(sessionId, false, AclType.All, PermissionType.None, LogOnProtocol.NoneOrDefault, false);
            }
        }
 
       private CCMPackDataCollection ValidateAndGetDocumentData(CCMPackageActivityConfiguration packActivityConfiguration, documentPack manifestObj, Asset documentPackAsset)
        {
            CCMPackDataCollection packDataCollection = new CCMPackDataCollection();
            foreach (CCMDocumentPackageConfiguration packageConfig in packActivityConfiguration.DocumentsConfiguration)
            {
                //Check if the folder Id or processId is not null, if it is either, then skip the current document
                CCMPackData packData = new CCMPackData();
                RuntimeDocument rtDocument = null;
                bool isFolderIdValid = false;
                if ((packageConfig.TargetProcess != null && !string.IsNullOrEmpty(packageConfig.TargetProcess.Id)) || !string.IsNullOrEmpty(packageConfig.FolderId))
                {
                    isFolderIdValid = true;
                    //Extract the target document
                    rtDocument = CCMZipFileProcessor.ExtractDocumentFromDocumentPack(manifestObj, packageConfig.DocumentTemplate.Name, documentPackAsset.AssetData);
                    if (rtDocument.Data == null || rtDocument.Data.Length == 0)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_DOCUMENT_ARGUMENT, null, packageConfig.DocumentTemplate.Name);
                    }
                    rtDocument.FolderId = packageConfig.FolderId;
                    packData.DocumentData = rtDocument;
                     
                    if (packageConfig.TargetProcess != null && !string.IsNullOrEmpty(packageConfig.TargetProcess.Id))
                    {
                        //If it has valid process definition, it should have exactly 2 input variables
                        //               CreateJobWithDocuments [0] is the Job ID and [1] is the User ID
                        ProcessInitialization processInitialization = new ProcessInitialization();

                        // call the get process initialization
                        using (CoreServiceChannelFactory<IProcessService> processProxy = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                        {
                            IProcessService proxy = processProxy.CreateChannel();
                            processInitialization.InputVariables = new JobVariableCollection();
                            processInitialization = proxy.GetProcessInitialization(GlobalSettings.SystemSessionId, packageConfig.TargetProcess, DataFormat.Xml);

                            if (processInitialization.InputVariables.Count == 2)
                            {
                                //Documentpack validation
                                IEnumerable<JobVariable> inputVariablesConstraintCheck = (from jobVariable in processInitialization.InputVariables select jobVariable).Take(2);
                                JobVariable variable1 = inputVariablesConstraintCheck.First();
                                JobVariable variable2 = inputVariablesConstraintCheck.Last();
                                if (!((variable1.VariableType == VariableType.Long || (int)variable1.VariableType == 32762) && (int)variable2.VariableType == 32760))
                                {
                                    //throw exception because the process input variables are not valid
                                    throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_PROCESS_DEFINITION_ARGUMENT, null, packageConfig.TargetProcess.Name);
                                }
                                packData.ProcessData = processInitialization;
                            }
                            else
                            {
                                //throw exception because the process does not have the expected input variables
                                throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_PROCESS_DEFINITION_ARGUMENT, null, packageConfig.TargetProcess.Name);
                            }
                        }
                    }
                }
                // check for process/folder misconfiguration
                else if (!isFolderIdValid && packageConfig.FolderId != null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CCM_INVALID_DOCUMENT_PACKAGE_CONFIGURATION_CONFLICT, null, packageConfig.DocumentTemplate.Name);

                }

                packData.PackageData = packageConfig;
                //Only add the validated config into the list
                if (isFolderIdValid)
                {
                    packDataCollection.Add(packData);
                }

            }

            return packDataCollection;
        }
#endregion
    }
}
