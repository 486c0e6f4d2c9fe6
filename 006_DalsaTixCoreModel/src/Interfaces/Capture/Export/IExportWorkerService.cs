/*
 * WCF contract for an export worker. It runs one locked activity for a given session, or answers
 * Ping, which takes no arguments and returns nothing. Both operations declare
 * CustomExceptionDetail as a fault contract, so clients can catch that detail as a typed fault.
 */
using System.ServiceModel;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Server;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Capture.Export
{
    [ServiceContract]
    public interface IExportWorkerService
    {
        #region Methods

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ExecuteActivity(string sessionId, LockedActivity lockedActivity);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void Ping();

        #endregion
    }
}
