using DalsaTix.Core.Model.Capture.Export;
using System.ServiceModel;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Defines the service contract that is used to communicate with export connector integration service.
    /// </summary>
    [ServiceContract]
    public interface IExportIntegrationService
    {

        #region Export Integration Methods
        /// <summary>
        /// Executes the export connector assigned to a document in the system.
        /// </summary>
        /// <param name="sessionId">The session id representing this user.</param>
        /// <param name="exportConnectorInput">The export connector input to execute the export connector.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnectorResult ExecuteExportConnector(string sessionId, ExportConnectorInput exportConnectorInput);

        /// <summary>
        /// To parse the infomation from an inf file and store it as an ExportConnector entity.
        /// </summary>
        /// <param name="fileName">The name of the inf file.</param>
        /// <param name="scriptName">The name of the script zip file</param>
        /// <returns>Returns the export connector read from the inf file.</returns>       
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportConnector ReadInfFile(string fileName, string scriptName);

        #endregion
    }
}
