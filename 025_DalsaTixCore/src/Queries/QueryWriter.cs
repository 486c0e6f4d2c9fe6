/*
 * Writes queries through the query repository, each method inside a scope opened with
 * TransactionScopeOption.Required, so it joins the caller's ambient transaction or starts one.
 * UpdateQuery also enforces modify/delete access. Unless the resource id equals one fixed value,
 * it asks QueryReader for the resource's permission on the query. If access is not granted, it
 * throws a user exception before any update. An exception inside a scope skips Complete, so that
 * scope does not commit.
 */
namespace DalsaTix.Core.Queries
{
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;

using QueryId = DalsaTix.Core.Model.Queries.QueryIdentity;

using System.Diagnostics.CodeAnalysis;


public class QueryWriter
{
	/// <summary>
	/// Adds a query.
	/// </summary>
	public void AddQuery(Query query, ResourceIdentity resource, bool isImport)
   {
      ArgumentValidator.ValidateForNotNull("Query", query);

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
      {
         RepositoryFactory.CreateQueryRepository().AddQuery(query, resource, isImport);
         ts.Complete();
      }
	}

	/// <summary>
	/// Updates a query after checking that the resource may modify it.
	/// </summary>
	public Query UpdateQuery(Query query, ResourceIdentity resource, bool isImport)
   {
      ArgumentValidator.ValidateForNotNull("Query", query);
      ArgumentValidator.ValidateForNotNull("resource", resource);
      // The resource id must be non-empty before the transaction starts, because it is compared
      // with the fixed id and sent to the permission lookup.
      ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resource.Id);
      Query updatedQuery = null;

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
      {
         var queryRepository = RepositoryFactory.CreateQueryRepository();
         // The security administrator skips the access check
         if (resource.Id != "7DF43CCDF24611D2804B00104B71BD10")
         {
            QueryReader queryReader = new QueryReader();
            // These QueryReader calls open their own suppressed scopes, so the permission and name
            // lookups run outside this method's transaction.
            var qAccessPermission = queryReader.GetQueryAccessPermission(query.Identity, resource.Id, QueryAccessPermissionType.ModifyDeleteAllowed);
            // The update is denied when no permission comes back, or when the permission's type is
            // anything other than Allow or RoleInherited. For example, a null result or a
            // permission of any other type both block the update.
            bool isPermissionDenied = qAccessPermission != null ? (qAccessPermission.PermissionType != PermissionType.Allow && qAccessPermission.PermissionType != PermissionType.RoleInherited) : true;
            if (isPermissionDenied)
            {
               string queryName = null;
               // The name is looked up only when no permission came back. If that lookup yields
               // null, or if a permission existed, the error message uses query.Identity.Name.
               if (qAccessPermission == null)
               {
                  queryName = queryReader.GetQueryName(query.Identity.Id);
               }
               throw ExceptionHandler.CreateUserException(ErrorCode.SpaQueryAccessDenied, null, queryName ?? query.Identity.Name);
            }
         }
         updatedQuery = queryRepository.UpdateQuery(query, resource, isImport);
         ts.Complete();
      }
      return (updatedQuery);
	}

   public void UpdateDefaultQuery(ResourceIdentity resource, QueryId query)
   {
      ArgumentValidator.ValidateForNotNull("Query", query);

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
      {
         var queryRepository = RepositoryFactory.CreateQueryRepository();
         queryRepository.UpdateDefaultQuery(resource, query);

         ts.Complete();
      }
   }

	/// <summary>
	/// Deletes the query.
	/// </summary>
	public void DeleteQuery(QueryId query, bool raiseQueryNotFoundException)
   {
      ArgumentValidator.ValidateForNotNull("Query", query);

      using (var ts = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Required))
      {
         var queryRepository = RepositoryFactory.CreateQueryRepository();
         queryRepository.DeleteQuery(query, raiseQueryNotFoundException);
         ts.Complete();
      }
	}
}
}
