 /*
  * Declares three SOAP operations with no web-routing attributes. Each takes a RemotePageRequest
  * and returns a RemotePage, so callers choose the operation by name rather than by the shape of
  * the request.
  */
 using Galtarix.DORDALIX.DataModel.WCF.Content;
 using Galtarix.DORDALIX.WCF;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Galtarix.DORDALIX.Services.Contracts.ContentManagement
{
    [ServiceContract(Name = "IContentService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IContentService
    {
        [OperationContract]
        RemotePage GetPreviewImageRemote(RemotePageRequest request);
        [OperationContract]
        RemotePage GetPreviewImageRemote2(RemotePageRequest request);
        [OperationContract]
        RemotePage GetEDoc(RemotePageRequest request);
        
    }
}
