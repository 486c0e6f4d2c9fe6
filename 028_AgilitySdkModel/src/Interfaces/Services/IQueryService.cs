using System.ServiceModel;
using System.ServiceModel.Web;
using DalsaTix.Common;
using DalsaTix.Integration.Common.ErrorHandling;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;

namespace Agility.Sdk.Model.Interfaces.Services
{
    [ServiceContract(Name = "IQueryService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IQueryService
    {
        /// <summary>
        /// Add Query
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="query">The Query object</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddQuery(string sessionId, Query query);

        /// <summary>
        /// Get Query
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="queryIdentity">The Query Identity</param>
        /// <returns>Returns Query</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Query GetQuery(string sessionId, QueryIdentity queryIdentity);

        /// <summary>
        /// Copy Query
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="queryIdentity">The QueryIdentity of the query to be copied</param>
        /// <returns>Returns Query Identity of the Copied Query</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QueryIdentity CopyQuery(string sessionId, QueryIdentity queryIdentity);

        /// <summary>
        /// Update Query
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="query">The Query object</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateQuery(string sessionId, Query query);

        /// <summary>
        /// Delete Query
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="query">The identity of the Query</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteQuery(string sessionId, QueryIdentity query);

        /// <summary>
        /// Gets the Query List
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="category">The category</param>
        /// <param name="queryType">The query type</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QuerySummaryCollection GetQueries(string sessionId, CategoryIdentity category, short queryType);

        /// <summary>
        /// Gets the query List based on filter criteria
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="querySearchFilter">The search filter for query</param>
        /// <returns>Returns the list of query matching filter criteria</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        QueryInfoCollection GetAllQueries(string sessionId, QuerySearchFilter querySearchFilter);

        /// <summary>
        /// Update Default Query
        /// </summary>
        /// <param name="sessionId">The valid session Id</param>
        /// <param name="resource">The resource object</param>
        /// <param name="query">The Query object</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDefaultQuery(string sessionId, ResourceIdentity resource, QueryIdentity query);

        /// <summary>
        /// Gets the default query
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="resource">The associated resource</param>
        /// <param name="queryType">The type of the query</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Query GetDefaultQuery(string sessionId, ResourceIdentity resource, short queryType);

        /// <summary>
        /// Gets the allowed node types for the query
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="dynamicResourceFilterType">The dynamic query type</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NodeTypeCollection GetAllowedNodeTypes(string sessionId, short dynamicResourceFilterType);

        /// <summary>
        /// Gets the associated forms of the query
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="queryIdentity">The identity of the query</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentityCollection GetAssociatedForms(string sessionId, QueryIdentity queryIdentity);

        /// <summary>
        /// Gets the allowed node types for the query
        /// </summary>
        /// <param name="sessionId">The session ID</param>
        /// <param name="dynamicResourceFilterType">The dynamic query type</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NodeTypeInfoCollection GetAllowedNodeTypes2(string sessionId, short dynamicResourceFilterType);
    }
}
