using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Integration.Common.ErrorHandling;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Defines the service interface for webservices
    /// </summary>
    [ServiceContract]
    public interface IWebServiceIntegrationService
    {
        /// <summary>
        /// Edits the web service reference.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="webService">The web service.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void EditWebServiceReference(string sessionId, WebService webService);

        /// <summary>
        /// Updates the web service reference.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="webService">The web service.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateWebServiceReference(string sessionId, WebService webService);

        /// <summary>
        /// Adds the web service reference.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="webService">The web service.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddWebServiceReference(string sessionId, WebService webService);

        /// <summary>
        /// Gets the web service reference.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="webServiceIdentity">webService Identity</param>
        /// <param name="isDecryptPassword">bool value to indicate to decrypt password</param>
        /// <param name="maskPassword"> bool value to indicate to make password masked</param>
        /// <returns>Returns web service</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WebService GetWebServiceReference(string sessionId, WebServiceIdentity webServiceIdentity, bool isDecryptPassword = true, bool maskPassword = false);
    }
}
