/*
 * Declares the streamed counterpart to the byte-array package operations. Each operation takes or
 * returns a Stream and has no other parameter, as WCF streaming requires when a Stream forms the
 * message body. As a result, no session identifier appears in these signatures, and data need not
 * be buffered whole.
 */
using System.IO;
using System.ServiceModel;
using Agility.Sdk.Model.SpaPackages;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
    using Agility.Sdk.Model.ImportArtifacts;

    [ServiceContract(Name = "IPackageStreamingService",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IPackageStreamingService
    {
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Stream ExportPackageToStream();

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SpaPackageImportResult ImportPackageFromStream(Stream packageData);

        [OperationContract]
        ImportArtifactsResult ImportArtifacts(System.IO.Stream artifactsData);
    }
}
