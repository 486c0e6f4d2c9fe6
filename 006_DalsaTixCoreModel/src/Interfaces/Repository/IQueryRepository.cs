using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Defines methods to manage Queries in the repository
    /// </summary>
    public interface IQueryRepository
    {
        /// <summary>
        /// Adds the query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        void AddQuery(Query query, ResourceIdentity resource, bool isImport);

        /// <summary>
        /// Updates the query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        Query UpdateQuery(Query query, ResourceIdentity resource, bool isImport);

        /// <summary>
        /// Updates the default query.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="query">The query.</param>
        void UpdateDefaultQuery(ResourceIdentity resource, QueryIdentity query);

        /// <summary>
        /// Deletes the query.
        /// </summary>
        /// <param name="query">The query.</param>
        void DeleteQuery(QueryIdentity query, bool raiseQueryNotFoundException);

        /// <summary>
        /// Gets the queries.
        /// </summary>
        /// <param name="resource">The resource.</param>
        /// <param name="category">The category.</param>
        /// <param name="queryType">Type of the query.</param>
        /// <param name="querySearchFilter">The query Search filter</param>
        /// <returns></returns>
        QuerySummaryCollection GetQueries(ResourceIdentity resource,
                                          CategoryIdentity category, QueryType queryType,
                                          QuerySearchFilter querySearchFilter);

        /// <summary>
        /// Gets the queries.
        /// </summary>
        /// <param name="querySearchFilter">The query search filter.</param>
        /// <param name="packageArtifactFilter">The query package filter</param>
        /// <param name="resource">The resource.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        QueryInfoCollection GetAllQueries(QuerySearchFilter querySearchFilter, PackageArtifactFilter packageArtifactFilter, ResourceIdentity resource = null);

        /// <summary>
        /// Gets a query without its data.
        /// </summary>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="retrieveQueryDataOnly">if set to <c>true</c> [retrieve query data only].</param>
        /// <returns></returns>
        Query GetQuery(QueryIdentity queryIdentity, bool retrieveQueryDataOnly);

        /// <summary>
        /// Gets the default query for the specified resource.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="queryType">Type of the query.</param>
        /// <returns></returns>
        QueryIdentity GetDefaultQuery(ResourceIdentity resourceIdentity, QueryType queryType);

        /// <summary>
        /// Determines whether the specified queryIdentity is shared.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="queryIdentity">The query identity.</param>
        /// <returns>
        /// 	<c>true</c> if the specified queryIdentity is shared otherwise, <c>false</c>.
        /// </returns>
        bool IsQueryShared(ResourceIdentity resourceIdentity, QueryIdentity queryIdentity);

        /// <summary>
        /// Gets the name of the query.
        /// </summary>
        /// <param name="queryId">The query id.</param>
        /// <returns></returns>
        string GetQueryName(string queryId);


        /// <summary>
        /// Gets the queries specified by id
        /// </summary>
        /// <param name="queryIds"></param>
        /// <returns></returns>
        QueryCollection GetQueryCollection(StringCollection queryIds);

        /// <summary>
        /// Gets the name of the unique query.
        /// </summary>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="copyNumber">The copy number.</param>
        /// <returns></returns>
        string GetUniqueQueryName(QueryIdentity queryIdentity, ResourceIdentity resource, Int16 copyNumber);

        /// <summary>
        /// Gets the query access permission.
        /// </summary>
        /// <param name="queryIdentity">The query identity.</param>
        /// <param name="resourceId">The resource id.</param>
        /// <param name="queryAccessPermissionType">Type of the query access permission.</param>
        /// <returns></returns>
        ResourcePermission GetQueryAccessPermission(QueryIdentity queryIdentity, String resourceId, QueryAccessPermissionType queryAccessPermissionType);

        /// <summary>
        /// Gets the associated forms.
        /// </summary>
        /// <param name="queryIdentity">The query identity.</param>
        /// <returns></returns>
        FormIdentityCollection GetAssociatedForms(QueryIdentity queryIdentity);

        /// <summary>
        /// Takes a query identity and returns nothing, so any result can only come back through the
        /// identity object passed in or through an exception. Callers must not expect a new value
        /// from the return. The other members of this interface that resolve something, such as
        /// GetQueryName and GetDefaultQuery, hand it back as a return value instead.
        /// </summary>
        void GetQueryId(QueryIdentity queryIdentity);
    }
}
