namespace Agility.Sdk.Model.Interfaces.Services
{
    using Agility.Sdk.Model.Component;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.QuickRPA;
    using DalsaTix.Integration.Common.ErrorHandling;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Kapow automation integration service contract
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kapow", Justification = "OK")]
    [ServiceContract(Name = "IKapowIntegrationService", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public interface IKapowIntegrationService
    {
        /// <summary>
        /// Gets the projects
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="siteIdentity">the integration site identity</param>
        /// <returns>the projects</returns>
        [OperationContract]
        [FaultContract( typeof( CustomExceptionDetail ) )]
        KapowProjectIdentityCollection GetProjects( string sessionId, IntegrationSiteIdentity siteIdentity );

        /// <summary>
        /// Gets the robots
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="siteIdentity">the integration site identity</param>
        /// <param name="projectIdentity">the project identity</param>
        /// <returns>the robots</returns>
        [OperationContract]
        [FaultContract( typeof( CustomExceptionDetail ) )]
        KapowRobotIdentityCollection GetRobots( string sessionId, IntegrationSiteIdentity siteIdentity, KapowProjectIdentity projectIdentity );

        /// <summary>
        /// Interrogates the robot component method
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="siteIdentity">the site identity</param>
        /// <param name="robotIdentity">the robot identifier</param>
        /// <returns>the method</returns>
        [OperationContract]
        [FaultContract( typeof( CustomExceptionDetail ) )]
        DotNetMethod InterrogateRobotComponentMethod( string sessionId, IntegrationSiteIdentity siteIdentity, KapowRobotIdentity robotIdentity );

        /// <summary>
        /// Get The Quick Rpa projects
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="siteIdentity">the site identity</param>
        /// <returns>the project identity collection</returns>
        [OperationContract]
        [FaultContract( typeof( CustomExceptionDetail ) )]
        RPAProjectIdentityCollection GetQuickRpaProjects( string sessionId, IntegrationSiteIdentity siteIdentity );

        /// <summary>
        /// gets the robots
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="siteIdentity">the site identity</param>
        /// <param name="projectIdentity">the project identities</param>
        /// <param name="inputTypeName">the input type name</param>
        /// <returns>the robot identities</returns>
        [SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa", Justification = "ok" )]
        [OperationContract]
        [FaultContract( typeof( CustomExceptionDetail ) )]
        RPARobotSummaryCollection GetQuickRpaRobots( string sessionId, IntegrationSiteIdentity siteIdentity, RPAProjectIdentity projectIdentity, string inputTypeName );

        /// <summary>
        /// Get Quick Rpa method
        /// </summary>
        /// <param name="sessionId">the session identifier</param>
        /// <param name="siteIdentity">the site identity</param>
        /// <param name="projectIdentity">the project identity</param>
        /// <param name="robotIdentity">the robot identity</param>
        /// <param name="processInputDataObject">process input data object</param>
        /// <param name="multipleItemsReturned">multiple Items Returned</param>
        /// <returns>the robot signature</returns>
        [SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa", Justification = "ok" )]
        [OperationContract]
        [FaultContract( typeof( CustomExceptionDetail ) )]
        RPARobotSignature GetQuickRpaRobotSignature( string sessionId, IntegrationSiteIdentity siteIdentity, RPAProjectIdentity projectIdentity, RPARobotIdentity robotIdentity, short processInputDataObject, bool multipleItemsReturned );

        /// <summary>
        /// Executes the RPA Node
        /// </summary>
        /// <param name="sessionId">The session identifier</param>
        /// <param name="robotSettings">the robot settings</param>
        /// <returns>the result xml</returns>
        [OperationContract]
        [FaultContract( typeof( CustomExceptionDetail ) )]
        string ExecuteRPANode( string sessionId, RPARobotSettings robotSettings );
    }
}
