/*
 * Declares a WCF service contract for listing, loading, cancelling and saving basic document
 * groups; every operation takes a session id and can report failure as a CustomExceptionDetail
 * fault.
 */
using System.ServiceModel;
using System.Xml.Serialization;
using DalsaTix.Core.Model.CaptureDesign;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    [ServiceContract]
    public interface ICaptureDesignService
    {
        [OperationContract]
        [FaultContract(typeof (CustomExceptionDetail))]
        StringCollection  GetBasicDocumentGroupNames(string sessionId);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BasicDocumentGroup GetBasicDocumentGroupForEditing(string sessionId, string name);

        /// <summary>
        /// Cancel and save take the whole group back from the client, not its name; nothing here
        /// requires loading it for editing first.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelEditing(string sessionId, BasicDocumentGroup basicDocumentGroup);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void SaveBasicDocumentGroup(string sessionId, BasicDocumentGroup basicDocumentGroup);
    }
}
