/*
 * Declares a single GET operation whose {*path} wildcard captures the whole request path, slashes
 * included, and returns the content as a raw Stream.
 */
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.WCF;
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Galtarix.DORDALIX.Services.Contracts.Legacy
{
    [ServiceContract(Name = "IRicohService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IRicohService
    {
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "{*path}")]
        Stream GetStaticContent(string path);
    }
}
