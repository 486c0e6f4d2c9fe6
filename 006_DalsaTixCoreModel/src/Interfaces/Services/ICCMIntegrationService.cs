/*
 * Defines the WCF service contract clients use to reach a CCM integration server. Every operation
 * takes a session id string, and all but one also take a site, given as either an
 * IntegrationSiteSummary or an IntegrationSiteIdentity. Project identities from GetProjects feed
 * the backbone, template and letterbook queries. StartInteractiveSession returns a
 * CCMInteractiveSession that CompleteInteractiveSession later takes back, while the compose,
 * distribute and pack activities each run from one configuration object. Each operation declares
 * CustomExceptionDetail as its fault contract, so server errors reach callers as typed faults.
 */
using System.ServiceModel;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Changing a signature or removing an [OperationContract] changes the published contract, so
    /// client proxies generated from it must be regenerated to match.
    /// </summary>
    [ServiceContract]
    public interface ICCMIntegrationService
    {
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMProjectIdentityCollection GetProjects(string sessionId, IntegrationSiteSummary serverSummary);

        /// <summary>
        /// Although it returns void, this is a request-reply operation, not one-way, so the caller
        /// waits for completion and still receives any CustomExceptionDetail fault; the same holds
        /// for ExecuteCCMPackActivity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void GetContract(string sessionId, IntegrationSiteSummary serverSummary);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsDistributionEnabled(string sessionId, IntegrationSiteSummary serverSummary);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetDataBackboneXSD(string sessionId, IntegrationSiteIdentity serverIdentity, CCMProjectIdentity projectIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMDataBackbone GetDataBackbone(string sessionId, IntegrationSiteSummary serverSummary, CCMProjectIdentity projectIdentity);

        /// <summary>
        /// Batch form of GetDataBackbone that takes a whole CCMProjectIdentityCollection in one
        /// call and returns a CCMProjectDataCollection instead of one CCMDataBackbone per call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMProjectDataCollection GetDataBackboneForProjects(string sessionId, IntegrationSiteSummary serverSummary, CCMProjectIdentityCollection projects);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMDocumentPackTemplateIdentityCollection GetDocumentPackTemplates(string sessionId, IntegrationSiteIdentity serverIdentity, CCMProjectIdentity projectIdentity, bool onDemandOnly);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMLetterbookIdentityCollection GetLetterbooks(string sessionId, IntegrationSiteIdentity serverIdentity, CCMProjectIdentity projectIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMPackTemplateData GetPackTemplateData(string sessionId, IntegrationSiteIdentity serverIdentity, CCMProjectIdentity projectIdentity, CCMDocumentPackTemplateIdentity packIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForProject(string sessionId, IntegrationSiteIdentity serverIdentity, CCMProjectIdentity projectIdentity, bool onDemandOnly);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMDocumentTemplateIdentityCollection GetDocumentTemplatesForLetterbook(string sessionId, IntegrationSiteIdentity serverIdentity, CCMProjectIdentity projectIdentity, CCMLetterbookIdentity letterbookIdentity);

        /// <summary>
        /// The backbone data arrives here as an XML string, unlike the typed CCMDataBackbone
        /// returned by GetDataBackbone; GetDataBackboneXSD returns the schema text for the same
        /// project.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMInteractiveSession StartInteractiveSession(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, CCMProjectIdentity projectIdentity, CCMTemplateIdentity templateIdentity, string dataBackboneXml, string trackingJobId, CCMModeOfOperation modeOfOperation, string packId, CCMInteractiveSessionStartSettings startSettings);

        /// <summary>
        /// Expects the CCMInteractiveSession object that StartInteractiveSession returned, and
        /// receives the same kind of trackingJobId that was passed when the session started.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMInteractiveSessionOutput CompleteInteractiveSession(string sessionId, IntegrationSiteIdentity integrationSiteIdentity, CCMInteractiveSession interactiveSession, CCMDocumentFormConfigurationCollection documentsConfiguration, CCMDistributionType distributionType, OrganisationalMetaDataCollection organisationalMetaData, string trackingJobId, CCMInteractiveSessionSettings sessionSettings);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMComposeActivityOutput ExecuteCCMComposeActivity(string sessionId, IntegrationSiteIdentity serverIdentity, CCMComposeActivityConfiguration composeActivityConfiguration);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CCMDistributeActivityOutput ExecuteCCMDistributeActivity(string sessionId, IntegrationSiteIdentity serverIdentity, CCMDistributeActivityConfiguration distributeActivityConfiguration);

        /// <summary>
        /// CA1055 is suppressed so the URL stays a string across the service boundary; this is the
        /// only operation that takes a user id and no integration site.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "This service returns a URL")]
        string GetDesignerUrl(string sessionId, string userId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteCCMPackActivity(string sessionId, IntegrationSiteIdentity serverIdentity, CCMPackageActivityConfiguration packActivityConfiguration);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsOutputManagementAvailable(string sessionId, IntegrationSiteSummary serverSummary);
    }
}
