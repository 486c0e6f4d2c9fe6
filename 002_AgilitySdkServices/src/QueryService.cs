/*
 * Exposes query operations as a service by relaying each call to a core query service. Each method
 * checks its reference arguments, opens a core channel factory for the length of one call,
 * converts SDK model arguments to core model objects, and calls the matching core operation. Core
 * results are converted back into SDK objects. Collection methods return an empty collection
 * instead of null, and single-object methods return null when nothing is found. Some lookups skip
 * the core call entirely when the converted identity has no usable Id or Name. Any exception is
 * passed to ExceptionHandler.ProcessExceptionAsFault, and the exception it returns is thrown. No
 * state is kept between calls.
 */
#region Namespaces

using DalsaTix.Common.CustomAttributes;
using System.ServiceModel.Activation;
using Agility.Sdk.Model.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Common.ErrorHandling;
using System;
using Agility.Common.Validation;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Forms;

#endregion

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Hosting may run with or without ASP.NET compatibility mode. Like the persona service, this
    /// class keeps no fields, so each call stands alone.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class QueryService : DefaultSdkServiceBehavior, global::Agility.Sdk.Model.Interfaces.Services.IQueryService
    {
        #region Functional Methods

        /// <summary>
        /// Converts the SDK query to the core model and asks the core service to add it. A null
        /// query fails the check inside the try block and is reported through ExceptionHandler.
        /// </summary>
        public void AddQuery(string sessionId, global::Agility.Sdk.Model.Queries.Query query)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Query", query);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();
                    global::DalsaTix.Core.Model.Queries.Query query1 = query.ConvertToCoreModel();
                    // The third argument is always false from this entry point. Callers of this
                    // method cannot set it.
                    queryService.AddQuery(sessionId, query1, false);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns a new SDK query built from the core result. It returns null when the identity
        /// has neither an Id nor a Name, or when the core service returns null.
        /// </summary>
        public Query GetQuery(string sessionId, QueryIdentity queryIdentity)
        {
            Query query = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("QueryIdentity", queryIdentity);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();
                    global::DalsaTix.Core.Model.Queries.QueryIdentity queryIdentity1 = queryIdentity.ConvertToCoreModel();

                    // Either field is enough to look the query up. For example, an Id of null with
                    // a Name of "Weekly" still calls the core service. When both the Id and the
                    // Name are null or empty, the method returns null without calling it.
                    if (queryIdentity1 != null && (!string.IsNullOrEmpty(queryIdentity1.Id) || !string.IsNullOrEmpty(queryIdentity1.Name)))
                    {
                        global::DalsaTix.Core.Model.Queries.Query query1 = queryService.GetQuery(sessionId, queryIdentity1);

                        if (query1 != null)
                        {
                            query = new Query();
                            query.ConvertFromCoreModel(query1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return query;
        }

        /// <summary>
        /// Asks the core service to copy the query and returns the identity of the copy as a new
        /// SDK object. Unlike GetQuery, the converted identity is sent without checking its Id or
        /// Name. The method returns null when the core service returns null.
        /// </summary>
        public QueryIdentity CopyQuery(string sessionId, QueryIdentity queryIdentity)
        {
            QueryIdentity queryIdent = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("QueryIdentity", queryIdentity);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();

                    global::DalsaTix.Core.Model.Queries.QueryIdentity queryIdentity1 = queryIdentity.ConvertToCoreModel();

                    global::DalsaTix.Core.Model.Queries.QueryIdentity qQueryIdentity = queryService.CopyQuery(sessionId, queryIdentity1);

                    if (qQueryIdentity != null)
                    {
                        queryIdent = new QueryIdentity();
                        queryIdent.ConvertFromCoreModel(qQueryIdentity);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return queryIdent;
        }

        /// <summary>
        /// Converts the whole SDK query and sends it to the core update. Like AddQuery, it always
        /// passes false as the third argument.
        /// </summary>
        public void UpdateQuery(string sessionId, global::Agility.Sdk.Model.Queries.Query query)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Query", query);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();
                    global::DalsaTix.Core.Model.Queries.Query query1 = query.ConvertToCoreModel();
                    queryService.UpdateQuery(sessionId, query1, false);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Only an identity is needed. It is converted and passed to the core delete, and nothing
        /// is returned.
        /// </summary>
        public void DeleteQuery(string sessionId, QueryIdentity query)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("Query", query);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();
                    global::DalsaTix.Core.Model.Queries.QueryIdentity queryident = query.ConvertToCoreModel();
                    queryService.DeleteQuery(sessionId, queryident);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The collection is created first, so a null core result gives the caller an empty
        /// collection.
        /// </summary>
        public QuerySummaryCollection GetQueries(string sessionId, CategoryIdentity category, short queryType)
        {
            QuerySummaryCollection queries = new QuerySummaryCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("category", category);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();

                    DalsaTix.Core.Model.Categories.CategoryIdentity catide = category.ConvertToCoreModel();
                    // The short is cast to the core enum. A C# enum cast does not reject values
                    // outside the defined members, so any number is passed on as it is.
                    DalsaTix.Core.Model.Queries.QuerySummaryCollection queryTiles = queryService.GetQueries(sessionId, catide, (DalsaTix.Core.Model.Enumerations.QueryType)queryType);

                    if (queryTiles != null)
                        queries.ConvertFromCoreModel(queryTiles);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return queries;
        }

        /// <summary>
        /// Converts the search filter, runs the core search and copies the results into a new SDK
        /// collection. It returns an empty collection when the core service returns null.
        /// </summary>
        public QueryInfoCollection GetAllQueries(string sessionId, QuerySearchFilter querySearchFilter)
        {
            QueryInfoCollection queryInfoCollection = new QueryInfoCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("QuerySearchFilter", querySearchFilter);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();

                    global::DalsaTix.Core.Model.Queries.QuerySearchFilter querySearchFilter1 = querySearchFilter.ConvertToCoreModel();

                    global::DalsaTix.Core.Model.Queries.QueryInfoCollection queryInfoCoreCollection = queryService.GetAllQueries(sessionId, querySearchFilter1);

                    if (queryInfoCoreCollection != null)
                        queryInfoCollection.ConvertFromCoreModel(queryInfoCoreCollection);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return queryInfoCollection;
        }

        /// <summary>
        /// The resource is checked before the query. Both are converted and passed together to the
        /// core update of the resource's default query.
        /// </summary>
        public void UpdateDefaultQuery(string sessionId, ResourceIdentity resource, QueryIdentity query)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("ResourceIdentity", resource);
                ArgumentValidator.ValidateForNotNull("QueryIdentity", query);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();

                    global::DalsaTix.Core.Model.Resources.ResourceIdentity resourceId = resource.ConvertToCoreModel();
                    global::DalsaTix.Core.Model.Queries.QueryIdentity queryId = query.ConvertToCoreModel();

                    queryService.UpdateDefaultQuery(sessionId, resourceId, queryId);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Returns null without calling the core service when the converted resource has a null or
        /// empty Id. It also returns null when the core service has no default query for that
        /// resource and type.
        /// </summary>
        public Query GetDefaultQuery(string sessionId, ResourceIdentity resource, short queryType)
        {
            Query queryObj = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("ResourceIdentity", resource);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();

                    global::DalsaTix.Core.Model.Resources.ResourceIdentity resourceId = resource.ConvertToCoreModel();

                    // The Id check runs before the core call. A resource identity with an Id of ""
                    // therefore always returns null here.
                    if (resourceId != null && !string.IsNullOrEmpty(resourceId.Id))
                    {
                        global::DalsaTix.Core.Model.Queries.Query query = queryService.GetDefaultQuery(sessionId, resourceId,
                            (DalsaTix.Core.Model.Enumerations.QueryType)queryType);

                        if (query != null)
                        {
                            queryObj = new Query();
                            queryObj.ConvertFromCoreModel(query);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return queryObj;
        }

        /// <summary>
        /// Copies each node type returned by the core service into a new SDK collection. The filter
        /// type is cast to the core enum without range checking.
        /// </summary>
        public global::Agility.Sdk.Model.Server.NodeTypeCollection GetAllowedNodeTypes(string sessionId, short dynamicResourceFilterType)
        {
            global::Agility.Sdk.Model.Server.NodeTypeCollection nodeTypes = new global::Agility.Sdk.Model.Server.NodeTypeCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("dynamicResourceFilterType", dynamicResourceFilterType);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();

                    global::DalsaTix.Core.Model.NodeTypeCollection coreNodeTypes = queryService.GetAllowedNodeTypes(sessionId, (DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType)dynamicResourceFilterType);

                    // A null or empty core result leaves the SDK collection empty, so the caller
                    // gets an empty collection rather than null.
                    if (coreNodeTypes != null && coreNodeTypes.Count > 0)
                    {
                        // Declaring the loop variable as short makes foreach convert each element
                        // to short as it is read.
                        foreach (short coreNodeType in coreNodeTypes)
                        {
                            nodeTypes.Add(coreNodeType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return nodeTypes;
        }

        /// <summary>
        /// Unlike GetAllowedNodeTypes, each core NodeTypeInfo becomes a full SDK NodeType object
        /// instead of a bare number.
        /// </summary>
        public NodeTypeInfoCollection GetAllowedNodeTypes2(string sessionId, short dynamicResourceFilterType)
        {
            NodeTypeInfoCollection nodeTypes = new NodeTypeInfoCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("dynamicResourceFilterType", dynamicResourceFilterType);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();

                    DalsaTix.Core.Model.Server.NodeTypeInfoCollection coreNodeTypes = queryService.GetAllowedNodeTypes2(sessionId, (DalsaTix.Core.Model.Enumerations.DynamicResourceFilterType)dynamicResourceFilterType);

                    // When the core result is null, the collection created at the start of the
                    // method is returned empty.
                    if (coreNodeTypes != null)
                    {
                        nodeTypes = new NodeTypeInfoCollection();

                        foreach (DalsaTix.Core.Model.Server.NodeTypeInfo nodeInfo in coreNodeTypes)
                        {
                            // Each entry gets its own new SDK NodeType, filled through
                            // ConvertFromNodeTypeInfo and then added, so the returned items share
                            // nothing with the core objects.
                            global::Agility.Sdk.Model.Nodes.NodeType node = new Model.Nodes.NodeType();
                            node.ConvertFromNodeTypeInfo(nodeInfo);
                            nodeTypes.Add(node);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return nodeTypes;
        }

        /// <summary>
        /// Returns the forms linked to a query. The collection starts empty, so it stays empty when
        /// the identity is unusable or the core service returns null.
        /// </summary>
        public FormIdentityCollection GetAssociatedForms(string sessionId, QueryIdentity queryIdentity)
        {
            FormIdentityCollection userForms = new FormIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("QueryIdentity", queryIdentity);

                using (CoreServiceChannelFactory<IQueryService> qscf = CoreServicesCommunicator.CreateCoreQueryServiceChannelFactory())
                {
                    IQueryService queryService = qscf.CreateChannel();

                    global::DalsaTix.Core.Model.Queries.QueryIdentity queryIdentity1 = queryIdentity.ConvertToCoreModel();

                    if (queryIdentity1 != null)
                    {
                        // Uses the same Id-or-Name rule as GetQuery. An identity with both fields
                        // empty never reaches the core service and yields an empty collection.
                        if (!string.IsNullOrEmpty(queryIdentity1.Id) || !string.IsNullOrEmpty(queryIdentity1.Name))
                        {
                            global::DalsaTix.Core.Model.Forms.FormIdentityCollection coreUserForms = queryService.GetAssociatedForms(sessionId, queryIdentity1);

                            if (coreUserForms != null)
                                userForms.ConvertFromCoreModel(coreUserForms);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return userForms;
        }

        #endregion
    }
}
