namespace Agility.Sdk.Model.Interfaces.Services
{
    using System.ServiceModel;

    using Agility.Sdk.Model.Integration;

    /// <summary>
    /// DynamicsAxTool
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Ax", Justification = "ok")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1040:AvoidEmptyInterfaces", Justification = "Valid Attribute")]
    [ServiceContract(Name = "IDynamicsAxIntegrationService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IDynamicsAxIntegrationService
    {
        /// <summary>
        /// Creates the connection to Dynamics AX and gets entity attributes
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="site">integration site</param>
        /// <param name="entity">entity that is being passed for populating required attributes</param>
        /// <returns>returns the current entity with attributes populated</returns>
        [OperationContract]
        DaxEntity EstablishConnectionToSiteAndService(string sessionId, IntegrationSite site, DaxEntity entity);

        /// <summary>
        /// Retrieves the complex type elements.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="site">The integration site.</param>
        /// <param name="entity">The entity.</param>
        /// <returns>
        /// The collection of complex type elements
        /// </returns>
        [OperationContract]
        DaxAttributeCollection RetrieveComplexTypeElements(string sessionId, IntegrationSite site, DaxEntity entity);

        /// <summary>
        /// Updates the attribute metadata for all entities.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="site">The integration site.</param>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of updated entities.</returns>
        [OperationContract]
        DaxEntityCollection UpdateAllEntities(string sessionId, IntegrationSite site, DaxEntityCollection entities);

        /// <summary>
        /// Connects to the site.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="site">The site.</param>
        /// <returns>Connection State</returns>
        [OperationContract]
        bool ConnectToSite(string sessionId, IntegrationSite site);

        /// <summary>
        /// Processes an event raised by DAX.
        /// </summary>
        /// <param name="daxInstanceName">The dax instance name.</param>
        /// <param name="actionType">The action type.</param>
        /// <param name="tableName">The table name.</param>
        /// <param name="tableId">The table id.</param>
        /// <param name="recordId">The record id.</param>
        /// <param name="originalRecord">The original record.</param>
        /// <param name="updatedRecord">The updated record.</param>
        /// <param name="fieldsChanged">The fields changed.</param>
        /// <returns>True or false to indicate whether the processing was successful</returns>
        [OperationContract]
        bool RaiseDaxEvent(
                    string daxInstanceName,
                    string actionType,
                    string tableName,
                    int tableId,
                    long recordId,
                    string originalRecord = null,
                    string updatedRecord = null,
                    string fieldsChanged = null);

        /// <summary>
        /// Processes the dynamics ax node returning the results of the requested action
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="daxAction">The dynamics ax action.</param>
        /// <returns>
        ///  The results from executing the action
        /// </returns>
        [OperationContract]
        DaxNodeResults ProcessDaxNode(string sessionId, DynamicsAxAction daxAction);
    }
}
