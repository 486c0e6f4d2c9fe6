namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.DAO
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;
  using System.Linq;
  using Api;
  using Domain;
  using Exceptions;
  using NHibernate;
  using NHibernate.Util;
  using Microsoft.SqlServer.Server;
  using NHibernate.SqlAzure;
  using Properties;

  /// <summary>
  /// Implementation of IRepositoryDao
  /// </summary>
  internal class RepositoryDao : GenericDao<RepositoryEntity, Guid?>, IRepositoryDao
  {
    #region Private constants

    // The name of the stored procedure for moving documents to a target folder
    private const string MoveDocumentsProcedure = "[MoveDocuments]";

    // The name of the stored procedure for deleting documents
    private const string DeleteDocumentsProcedure = "[DeleteDocuments]";

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="RepositoryDao"/> class.
    /// </summary>
    /// <param name="session">The session object.</param>
    /// <param name="transactionScope">The transaction scope.</param>
    public RepositoryDao(ISession session, ITransactionScope transactionScope)
      : base(session, transactionScope)
    {
      ClassName = "RepositoryDao";
    }

    /// <summary>
    /// Moves selected documents to a folder with valid index using stored procedure.
    /// </summary>
    /// <param name="docIds">The sequence of IDs of the documents to move.</param>
    /// <param name="targetFolderId">The ID of the target folder.</param>
    /// <param name="targetIndex">The index in the target folder to insert the selected documents.</param>
    public virtual void MoveDocuments(IEnumerable<Guid> docIds, string targetFolderId, int targetIndex)
    {
      PerformAction(() =>
      {
        // Create sql structured type which will be used to pass to stored procedure.
        var sqlType = new SqlStructuredType("OrderedIdsTable");

        Session.CreateSQLQuery(
          "EXEC" + this.GetProcedure(MoveDocumentsProcedure) + " @DocIds = :ids, @TargetFolderId = :targetFolderId, @DateTime = :dateTime, @TargetIndex = :targetIndex")
          .SetParameter("ids", PrepareDataTable(docIds), sqlType)
          .SetParameter("targetFolderId", targetFolderId)
          .SetParameter("dateTime", DateTime.UtcNow)
          .SetParameter("targetIndex", targetIndex)
          .ExecuteUpdate();

        // The procedure changes rows outside NHibernate's tracking, so query, collection and
        // entity caches are cleared so later reads do not return stale data.
        this.ClearCachedObjects();
      });
    }

    /// <summary>
    /// Performs deleting of documents with passed ID's using stored procedure.
    /// </summary>
    /// <param name="docIds">The IDs of documents to delete.</param>
    /// <param name="parentId">The ID of the documents parent folder.</param>
    public virtual void DeleteDocuments(IEnumerable<Guid> docIds, Guid parentId)
    {
      PerformAction(() =>
      {
        // Create sql structured type which will be used to pass to stored procedure.
        var sqlType = new SqlStructuredType("OrderedIdsTable");

        Session.CreateSQLQuery(
          "EXEC" + this.GetProcedure(DeleteDocumentsProcedure) + " @DocIds = :ids, @ParentId = :parentId, @DateTime = :dateTime")
          .SetParameter("ids", PrepareDataTable(docIds), sqlType)
          .SetParameter("parentId", parentId)
          .SetParameter("dateTime", DateTime.UtcNow)
          .ExecuteUpdate();

        this.ClearCachedObjects();
      });
    }

    public bool CheckDocumentTypeExistence(IEnumerable<IDocumentType> docTypes)
    {
      return PerformAction(() =>
      {
        if (!docTypes.Any())
        {
          return false;
        }

        // HQL over the mapped entity, so the conditions use the mapped field names.
        var idConditions = "select Id from DocumentEntity d where";

        // Each type adds one parenthesised id-and-version pair joined by "or", so two types give
        // "(... :id0 ... :ver0) or (... :id1 ... :ver1)". No types returned false above.
        for (var index = 0; index < docTypes.Count(); index++)
        {
          if (index != 0)
          {
            idConditions += "or ";
          }

          idConditions += string.Format("(_documentType._id = :id{0} and _documentType._version = :ver{0}) ", index);
        }

        var i = 0;
        var query = Session.CreateQuery(idConditions);
        // The counter i advances only after the "ver" parameter is set, so each type's id and
        // version share one index, matching the :id{n}/:ver{n} pairs built above in the same
        // enumeration order.
        query = docTypes.Aggregate(query, (current, documentType) => current.SetParameter("id" + i, documentType.Id).SetParameter("ver" + i++, documentType.Version));

        // One row is enough to prove that some document still uses one of the given types.
        var ids = query.SetMaxResults(1).List();

        ClearCachedObjects();

        return ids.Any();
      });
    }

    /// <summary>
    /// Creates hash set with sqldataset records.
    /// </summary>
    /// <param name="ids">The sequence of ids.</param>
    /// <returns>The hash set with sqldataset records.</returns>
    private static HashSet<SqlDataRecord> PrepareDataTable(IEnumerable<Guid> ids)
    {
      var fields = new[]
        {
          new SqlMetaData("Ind", SqlDbType.Int, true, false, SortOrder.Unspecified, -1),
          new SqlMetaData("Id", SqlDbType.UniqueIdentifier)
        };

      // Each id gets its own record object, so duplicate ids still produce separate rows; the set
      // does not remove them.
      var hash = new HashSet<SqlDataRecord>(ids.Select(id =>
      {
        var rec = new SqlDataRecord(fields);
        // Only the Id column is set; Ind is declared as a unique identity-style column, so it is
        // left without a value here.
        rec.SetGuid(1, id);
        return rec;
      }));

      return hash;
    }

    private string GetProcedure(string procedureName)
    {
      // The procedure is qualified with the schema of the transaction scope, for example
      // "[schema].[MoveDocuments]".
      return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0}].{1}", TransactionScope.Schema, procedureName);
    }

    private void ClearCachedObjects()
    {
      var sessionFactory = Session.SessionFactory;

      // Clears the default query cache region, then every collection and entity cache region.
      sessionFactory.EvictQueries();
      sessionFactory.EvictQueries();

      foreach (var entry in sessionFactory.GetAllCollectionMetadata())
      {
        sessionFactory.EvictCollection(entry.Key);
      }

      foreach (var entry in sessionFactory.GetAllClassMetadata())
      {
        sessionFactory.EvictEntity(entry.Key);
      }
    }

    private SqlConnection GetConnection()
    {
      var sessionImpl = Session.GetSessionImplementation();
      var seesionConnection = sessionImpl.Connection;
      var azureConnection = seesionConnection as ReliableSqlDbConnection;
      // When the session runs through the reliable Azure wrapper, the underlying SqlConnection is
      // taken from it; otherwise the session connection must itself be a SqlConnection.
      var connection = (azureConnection != null) && (azureConnection.ReliableConnection != null) ? azureConnection.ReliableConnection.Current : seesionConnection as SqlConnection;

      // A missing or closed connection is reported as a repository access error rather than handed
      // to callers.
      if (connection == null || connection.State == ConnectionState.Closed)
      {
        throw new RepositoryAccessException(Resources.DatabaseAccessError);
      }

      return connection;
    }
  }
}
