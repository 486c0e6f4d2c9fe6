using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.Kapow;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services {
    /// <summary>
    /// Kapow Integration Service Interface
    /// </summary>
    [ServiceContract]
    public interface IKapowIntegrationService {
        /// <summary>
        /// Gets a collection of Kapow projects where each of projects have the Business Library component enabled.
        /// </summary>
        /// <param name="sessionId">The user session identity.</param>
        /// <param name="siteIdentity">The necessary parameters to connect to Kapow remote server site.</param>
        /// <returns>Kapow project identity collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        KapowProjectIdentityCollection GetProjects(string sessionId, IntegrationSiteIdentity siteIdentity);

        /// <summary>
        /// Gets a collection of Kapow robots for a single specified Kapow project.
        /// </summary>
        /// <param name="sessionId">The user session identity.</param>
        /// <param name="siteIdentity">The necessary parameters to connect to Kapow remote server site.</param>
        /// <param name="projectIdentity">The Kapow project identity.</param>
        /// <returns>Kapow robot identity collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        KapowRobotIdentityCollection GetRobots(string sessionId, IntegrationSiteIdentity siteIdentity, KapowProjectIdentity projectIdentity);

        /// <summary>
        /// Interrogates a Kapow robot for detailed robot information.
        /// </summary>
        /// <param name="sessionId">The user session identity.</param>
        /// <param name="siteIdentity">The necessary parameters to connect to Kapow remote server site.</param>
        /// <param name="robotIdentity">The Kapow robot identity.</param>
        /// <returns>Kapow robot signature.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "OK")]
        ClrComponentMethod InterrogateRobotComponentMethod(string sessionId, IntegrationSiteIdentity siteIdentity, KapowRobotIdentity robotIdentity);

        /// <summary>
        /// Gets a collection of QuickRPA project.
        /// </summary>
        /// <param name="sessionId">The user session identity.</param>
        /// <param name="siteIdentity">The project's Server.</param>
        /// <returns>A collection of QuickRPA projects.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickRPA.RPAProjectIdentityCollection GetQuickRPAProjects(string sessionId, IntegrationSiteIdentity siteIdentity);

        /// <summary>
        /// Gets a collection of QuickRPA robots
        /// </summary>
        /// <param name="sessionId">The user session identity.</param>
        /// <param name="siteIdentity">The project's Server</param>
        /// <param name="projectIdentity">The identity of the QuicRPA project.</param>
        /// <param name="inputTypeName">The input data type name expected by the robot.</param>
        /// <returns>A collection of QuicRPA robot.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickRPA.RPARobotSummaryCollection GetQuickRpaRobots(string sessionId, IntegrationSiteIdentity siteIdentity, QuickRPA.RPAProjectIdentity projectIdentity, string inputTypeName);

        /// <summary>
        /// Gets a single QuickRPA robot signature.
        /// </summary>
        /// <param name="sessionId">The user session identity.</param>
        /// <param name="siteIdentity">The project's Server</param>
        /// <param name="projectIdentity">The identity of the QuicRPA project.</param>
        /// <param name="robotIdentity">The QuickRPA robot.</param>
        /// <param name="processInputDataObject">The input process data object.</param>
        /// <param name="multipleItemsReturned">Whether the robot is expecting multiple items or a single item from the input data object.</param>
        /// <returns>A Single QuickRPA robot signature.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuickRPA.RPARobotSignature GetQuickRpaRobotSignature(string sessionId, IntegrationSiteIdentity siteIdentity, QuickRPA.RPAProjectIdentity projectIdentity, QuickRPA.RPARobotIdentity robotIdentity, ProcessDataObjectItem processInputDataObject, bool multipleItemsReturned);

        /// <summary>
        /// Executes a QuickRPA node.
        /// </summary>
        /// <param name="sessionId">The user session identity.</param>
        /// <param name="robotSettings">The robot execution settings.</param>
        /// <returns>The execution result identifier.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ExecuteRPANode(string sessionId, QuickRPA.RPARobotSettings robotSettings);
    }
}
