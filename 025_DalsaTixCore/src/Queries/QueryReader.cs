/*
 * Reads queries and query metadata through the query repository: full queries, summaries filtered
 * by resource, category and type, default queries, shared status, names, per-resource access
 * permissions and associated forms. Each method creates a repository from RepositoryFactory and
 * makes one call inside a scope opened with TransactionScopeOption.Suppress, so the read runs
 * outside any ambient transaction the caller holds. The class keeps no state between calls.
 * QueryWriter.UpdateQuery uses GetQueryAccessPermission and GetQueryName from here for its
 * permission check.
 */
namespace DalsaTix.Core.Queries
{
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;

using QueryId = DalsaTix.Core.Model.Queries.QueryIdentity;

using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms;

public class QueryReader
{
   /// <summary>
	/// Returns a Query based upon the supplied id.
	/// </summary>
   [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "fine here")]
   public Query GetQuery(QueryId queryIdentity, bool retrieveQueryDataOnly = false)
   {
      Query query = null;

      // Suppress keeps this read out of any transaction the caller has open, so the read neither
      // enlists in the caller's writes nor rolls back with them. Complete only ends the scope
      // normally.
      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         query = RepositoryFactory.CreateQueryRepository().GetQuery(queryIdentity, retrieveQueryDataOnly);
         ts.Complete();
      }
      return (query);
   }

   /// <summary>
	/// Returns a query summary collection for the given contextual parameters.
	/// </summary>
	public QuerySummaryCollection GetQueries(ResourceIdentity resource, CategoryIdentity category, QueryType queryType, QuerySearchFilter querySearchFilter)
   {
      QuerySummaryCollection querySummaryCollection = null;

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         querySummaryCollection = RepositoryFactory.CreateQueryRepository().GetQueries(resource, category, queryType, querySearchFilter);
         ts.Complete();
      }
      return (querySummaryCollection);
   }

   public QueryInfoCollection GetAllQueries(QuerySearchFilter querySearchFilter, PackageArtifactFilter packageArtifactFilter, ResourceIdentity resourceIdentity)
   {
      QueryInfoCollection queryIds = null;

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         queryIds = RepositoryFactory.CreateQueryRepository().GetAllQueries(querySearchFilter, packageArtifactFilter, resourceIdentity);
         ts.Complete();
      }
      return (queryIds);
   }

   /// <summary>
	/// Returns the default query of the specified type
	/// </summary>
	public QueryId GetDefaultQuery(ResourceIdentity resourceIdentity, QueryType queryType)
   {
      QueryId queryIdentity = new QueryId();
      
      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         // The repository's result replaces the QueryId created above, so the caller gets exactly
         // what the repository's GetDefaultQuery returns.
         queryIdentity = RepositoryFactory.CreateQueryRepository().GetDefaultQuery(resourceIdentity, queryType);
         ts.Complete();
      }
      
      return queryIdentity;
	}
	
	/// <summary>
	/// Checks to see if the given query is shared.
	/// </summary>
	public bool IsQueryShared(ResourceIdentity resourceIdentity, QueryId queryIdentity)
   {
      bool isShared = false;

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         isShared = RepositoryFactory.CreateQueryRepository().IsQueryShared(resourceIdentity, queryIdentity);
         ts.Complete();
      }
      return (isShared);
   }

   /// <summary>
   /// Returns the query name for a queryId
   /// </summary>
   public string GetQueryName(string queryId)
   {
      // This starts as string.Empty but is overwritten by the repository result. When this method
      // returns null, QueryWriter.UpdateQuery falls back to the query identity's Name.
      string queryName = string.Empty;

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         queryName = RepositoryFactory.CreateQueryRepository().GetQueryName(queryId);
         ts.Complete();
      }
      return (queryName);
   }

   /// <summary>
   /// Gets the query id for the supplied query identity
   /// </summary>
   public void GetQueryId(QueryId queryIdentity)
   {
      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         RepositoryFactory.CreateQueryRepository().GetQueryId(queryIdentity);
         ts.Complete();
      }
   }

   public QueryCollection GetQueriesByIdentities(Model.StringCollection queriesIds)
   {
      QueryCollection  queries = null;
      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         // The ids go to the repository's GetQueryCollection as one batch, so all the queries are
         // fetched in a single call under one suppressed scope.
         queries = RepositoryFactory.CreateQueryRepository().GetQueryCollection(queriesIds);
         ts.Complete();
      }

      return queries;
   }

   public string GetUniqueQueryName(QueryId queryIdentity, ResourceIdentity resource, short copyNumber)
   {
      string queryName = null;
      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         // The repository produces the whole name from the query identity, the resource and
         // copyNumber; this method adds no formatting of its own.
         queryName = RepositoryFactory.CreateQueryRepository().GetUniqueQueryName(queryIdentity, resource, copyNumber);
         ts.Complete();
      }

      return queryName;
   }

   /// <summary>
   /// Returns the permission of the given resource on the query.
   /// </summary>
   public ResourcePermission GetQueryAccessPermission(QueryId queryIdentity, string resourceId, QueryAccessPermissionType queryAccessPermissionType)
   {
      ResourcePermission resourcePermission = null;
      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         // The returned permission may be null. QueryWriter.UpdateQuery treats null as denied, and
         // otherwise accepts only PermissionType.Allow or RoleInherited for the
         // ModifyDeleteAllowed check.
         resourcePermission = RepositoryFactory.CreateQueryRepository().GetQueryAccessPermission(queryIdentity, resourceId, queryAccessPermissionType);
         ts.Complete();
      }
      return (resourcePermission);
   }

   /// <summary>
   /// Returns collection of forms identities that the query is associated with.
   /// </summary>
   public FormIdentityCollection GetAssociatedForms(QueryId queryIdentity)
   {
      FormIdentityCollection formIdentityCollection = new FormIdentityCollection();
      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress))
      {
         // The empty collection created above is replaced by the repository's result, so the
         // caller sees only what the repository returns.
         formIdentityCollection = RepositoryFactory.CreateQueryRepository().GetAssociatedForms(queryIdentity);
         ts.Complete();
      }
      return formIdentityCollection;
   }
}

}
