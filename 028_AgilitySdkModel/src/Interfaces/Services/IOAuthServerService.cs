/*
 * Declares the WCF service contract for managing OAuth server definitions and OAuth clients. Every
 * operation takes a session identifier first and may return a typed fault carrying
 * CustomExceptionDetail, which clients receive as FaultException<CustomExceptionDetail>. Server
 * operations address a stored entry through OAuthServerIdentity and send a whole OAuthServer for
 * add, update, test and copy. Client operations use OAuthClient objects, except deletion, which
 * takes a plain string. Name and Namespace fix the contract's identity on the wire apart from the
 * C# interface name. Method and parameter names still appear in the messages, so renaming them
 * changes what clients must send.
 */
using System.ServiceModel;
using Agility.Sdk.Model.OAuthServer;
using Agility.Sdk.Model.Search;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
    [ServiceContract(Name = "IOAuthServerService",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IOAuthServerService
    {
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OAuthServerSummaryCollection GetOAuthServers(string sessionId, SearchTextFilter filter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteOAuthServer(string sessionId, OAuthServerIdentity oAuthServerIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OAuthServer.OAuthServer GetOAuthServer(string sessionId, OAuthServerIdentity oAuthServerIdentity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddOAuthServer(string sessionId, OAuthServer.OAuthServer oAuthServer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateOAuthServer(string sessionId, OAuthServer.OAuthServer oAuthServer);

        /// <summary>
        /// Sends the full OAuthServer exactly as UpdateOAuthServer does, so the two operations
        /// share one request shape and differ only by operation name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateResourceGITAuthorization(string sessionId, OAuthServer.OAuthServer oAuthServer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AuthorizationParams GetAuthorizationParams(string sessionId);
        
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TestOAuthServer(string sessionId, OAuthServer.OAuthServer oAuthServer);

        /// <summary>
        /// The new definition comes before the identity of the entry being copied, and callers
        /// passing arguments by position must keep that order.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CopyOAuthServer(string sessionId,OAuthServer.OAuthServer newOAuthServer, OAuthServerIdentity existingOAuthServer);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OAuthClientCollection GetClients(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddClient(string sessionId, OAuthClient client);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateClient(string sessionId, OAuthClient client);

        /// <summary>
        /// Clients are removed by a plain string identifier, while servers are addressed through
        /// OAuthServerIdentity.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteClient(string sessionId, string clientId);

        /// <summary>
        /// Only the session identifier is sent, so nothing in the request ties the returned secret
        /// to a particular client.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GenerateClientSecret(string sessionId);
    }
}
