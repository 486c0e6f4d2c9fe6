using Galtarix.MobileTransformation.Licensing;
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Galtarix.DORDALIX.Services.Implementation.MobileLicensing
{
    /// <summary>
    ///     Defines a set of operations that can be performed on the license service.
    /// </summary>
    [ServiceContract(Name = "ILicenseService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface ILicenseService
    {
        /// <summary>
        ///     Processes a license request.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="request">The license request.</param>
        /// <returns>The outcome to the license request.</returns>
        [OperationContract]
        [WebInvoke(Method = "PUT", UriTemplate = "/Lic/?sessionId={sessionId}")]        
        LicenseResults ProcessLicenseRequest(string sessionId, LicenseRequest request);
    }
}
