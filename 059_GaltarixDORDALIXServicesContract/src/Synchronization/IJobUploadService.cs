/*
 * Declares two SOAP operations, one that returns server information and one that schedules a
 * remote job, each with its own request and response types.
 */
using Galtarix.DORDALIX.DataModel.WCF.Synchronization;
using System.ServiceModel;

namespace Galtarix.DORDALIX.Services.Contracts.Synchronization
{
    [ServiceContract(Name = "IJobUploadService", Namespace = "http://www.galtarix.com/DORDALIX/")]
    public interface IJobUploadService
    {
        [OperationContract]
        ServerInformationResponse GetServerInfo(ServerInformationRequest request);

        [OperationContract]
        RemoteJobResponse ScheduleRemoteJob(RemoteJobRequest request);
    }
}
