namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;
    using Agility.Sdk.Model.Client;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// WCF service for windows client apps only
    /// </summary>    
    [ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IClientWindowsService
    {
        /// <summary>
        /// Returns the session on valid logon under the windows logon.
        /// </summary>
        /// <param name="logOnProtocol">The logon protocol.</param>
        /// <param name="unconditionalLogOn">The unconditional login flag.</param>
        /// <param name="checkForSecureSession">Check for Secure session flag</param>
        /// <returns></returns>
        [OperationContract]        
        [FaultContract(typeof(CustomExceptionDetail))]
        ClientSession3 LogOnUsingWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn, bool checkForSecureSession);

        /// <summary>
        /// Returns the designer session for a valid windows logon.
        /// </summary>
        /// <param name="logOnProtocol">The logon protocol.</param>
        /// <param name="unconditionalLogOn">The unconditional login flag.</param>
        /// <param name="checkForSecureSession">Check for Secure session flag</param>
        /// <returns>Client session.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NgClientSession LogOnDesignerUsingWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn, bool checkForSecureSession);
    }
}
