using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Agility.Sdk.Model.BusinessCalendars;
using Agility.Sdk.Model.Resources;
using DalsaTix.Integration.Common.ErrorHandling; 

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// Entry points that the Beacon monitor calls to cancel activities and batches. Each operation
    /// takes a single raw Stream, and WCF requires a Stream to be the only body parameter. That is
    /// why there is no session id argument: whatever identifies the activity or batch must travel
    /// inside the stream.
    /// </summary>
    [ServiceContract(Name = "IBeaconService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IBeaconService
    {

        #region Operations

        /// <summary>
        /// cancels an activity in a process sent by Beacon
        /// </summary>
        /// <param name="data"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CancelActivity(Stream data);

        /// <summary>
        /// cancels a batch which is sent by Beacon 
        /// </summary>
        /// <param name="data"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnloadBatch(Stream data);

        #endregion
    }
}
