/*
 * Declares a WCF service contract for listing basic document groups by name, fetching one by name
 * for editing, and cancelling or saving a group; every operation takes a session identifier and
 * can return a CustomExceptionDetail fault.
 */
using DalsaTix.Integration.Common.ErrorHandling;
using Agility.Sdk.Model.CaptureDesign;
using Agility.Sdk.Model.Server;
using System.ServiceModel;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// The explicit Name and Namespace fix the contract's identity on the wire, so renaming the C#
    /// interface leaves existing clients working, while changing either value breaks them.
    /// </summary>
    [ServiceContract(Name = "ICaptureDesignService", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public interface ICaptureDesignService
    {
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetBasicDocumentGroupNames(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BasicDocumentGroup GetBasicDocumentGroupForEditing(string sessionId, string name);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelEditing(string sessionId, BasicDocumentGroup basicDocumentGroup);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveBasicDocumentGroup(string sessionId,
                                            BasicDocumentGroup basicDocumentGroup);
    }
}
