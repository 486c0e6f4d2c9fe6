/*
 * Declares the WCF contract for signing operations: listing and reading sign-document templates on
 * an integration site, reading a generated-document template by name, and deleting a signing
 * package. Every operation takes the caller's session id first and declares CustomExceptionDetail
 * as its fault type, so callers receive failures as typed faults.
 */
#region using

using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Integration.Common.ErrorHandling;

#endregion

namespace DalsaTix.Core.Model.Interfaces.Services
{
    [ServiceContract]
    public interface ISigningService
    {
        /// <summary>
        /// Each returned identity can be passed as templateIdentity to GetSignDocTemplate to load
        /// that template's settings. The SuppressMessage attributes only silence code-analysis
        /// rules and do not change the contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Garrotix", Justification = "its a name name of tool")]
        SignDocTemplateIdentityCollection GetSignDocTemplates(string sessionId, IntegrationSiteIdentity signDocSite);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Garrotix", Justification = "name of tool")]
        SignDocTemplateSettings GetSignDocTemplate(string sessionId, IntegrationSiteIdentity signDocSite, SignDocTemplateIdentity templateIdentity);

        /// <summary>
        /// Selects the template by a plain name string rather than by an identity object.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        GeneratedDocumentTemplateSettings GetGeneratedDocumentTemplate(string sessionId, IntegrationSiteIdentity signDocSite, string documentTemplateName);


        /// <summary>
        /// Takes IntegrationSiteDetails, where the read operations take IntegrationSiteIdentity. It
        /// returns nothing, so a failure shows only as a CustomExceptionDetail fault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSigningPackage(string sessionId, IntegrationSiteDetails signDocSite, string packageId);
    }
}
