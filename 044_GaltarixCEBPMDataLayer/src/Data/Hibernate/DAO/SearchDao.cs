/*
 * Builds NHibernate criteria from folder and document search parameters and runs them as paged or
 * counted queries. The static Create*Query methods chain optional filters through Conjunction,
 * where a null criterion stands for no filter, so a search with nothing set yields null.
 * QueryItems and Count then treat null as an empty result, and otherwise run the query through
 * QueryItemsFuture or CountFuture. The nested folder and document subclasses first load the
 * requested page of entities, with their children, through an id subquery, and then let the base
 * query return them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Implementation;
using NHibernate;
using NHibernate.Criterion;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.DAO
{
  /// <summary>
  /// Entity search operations.
  /// </summary>
  /// <typeparam name="T">Type of domain entity</typeparam>
  internal class SearchDao<T> : ISearchDao<T> where T : class
  {
    /// <summary>
    /// Static fields of a generic class are not shared across type arguments, so each closed
    /// SearchDao&lt;T&gt; has its own logger.
    /// </summary>
    protected static readonly Logger Logger = Logger.GetAssemblyLogger<SearchDao<T>>();
    private readonly ISession _session;

    /// <summary>
    /// Creates a new instance of <see cref="SearchDao{T}"/>.
    /// </summary>
    /// <param name="session">NHibernate session to use for database operations.</param>
    /// <exception cref="ArgumentNullException"><paramref name="session"/> parameter is <c>null</c>.</exception>
    public SearchDao(ISession session)
    {
      if (session == null)
        throw new ArgumentNullException("session");
      _session = session;
    }

    /// <summary>
    /// Gets current database session.
    /// </summary>
    protected ISession Session
    {
      get { return _session; }
    }

    internal class FolderSearchDao : SearchDao<FolderEntity>
    {
      /// <summary>
      /// Creates a new instance of <see cref="FolderSearchDao"/>.
      /// </summary>
      /// <param name="session">NHibernate session to use for database operations.</param>
      public FolderSearchDao(ISession session)
        : base(session)
      {
      }

      /// <summary>
      /// The id subquery repeats the same filter and paging window, so only the entities in the
      /// requested page are loaded before the base query runs.
      /// </summary>
      protected override IEnumerable<FolderEntity> QueryItemsFuture(ICriterion query, int position, int count)
      {
        // query to get the folder ids
        DetachedCriteria idCriteria = DetachedCriteria.For<FolderEntity>()
          .SetProjection(Projections.Id())
          .Add(query)
          .SetFirstResult(position)
          .SetMaxResults(count);
        // construct another criteria for fetching the folder entities including the fields
        ICriterion loadQuery = Subqueries.PropertyIn("Id", idCriteria);
        // fetch the folder entities
        FolderDao.LoadFolders(Session, loadQuery, false);
        // let the base class query the (now cached) folder entities
        return base.QueryItemsFuture(query, position, count);
      }
    }

    internal class DocumentSearchDao : SearchDao<DocumentEntity>
    {
      /// <summary>
      /// Creates a new instance of <see cref="DocumentSearchDao"/>.
      /// </summary>
      /// <param name="session">NHibernate session to use for database operations.</param>
      public DocumentSearchDao(ISession session)
        : base(session)
      {
      }

      /// <summary>
      /// Same two-step approach as the folder search, passing true instead of false to the document
      /// loader.
      /// </summary>
      protected override IEnumerable<DocumentEntity> QueryItemsFuture(ICriterion query,
        int position, int count)
      {
        // query to get the documents ids
        DetachedCriteria idCriteria = DetachedCriteria.For<DocumentEntity>()
          .SetProjection(Projections.Id())
          .Add(query)
          .SetFirstResult(position)
          .SetMaxResults(count);
        // construct another criteria for fetching the document entities including the child
        // entities such as document pages and fileds.
        ICriterion loadQuery = Subqueries.PropertyIn("Id", idCriteria);
        // fetch the document entities and all necessary child entities
        DocumentDao.LoadDocuments(Session, loadQuery, true);
        // let the base class query the (now cached) document entities
        return base.QueryItemsFuture(query, position, count);
      }
    }

    /// <summary>
    /// Creates the criteria for the specified folder entity search parameters.
    /// </summary>
    /// <param name="searchParameters">Search parameters.</param>
    /// <returns>Criteria</returns>
    public static ICriterion CreateFoldersQuery(FolderSearchParameter searchParameters)
    {
      using (Logger.StartNewActivity("SearchDao.CreateFoldersQuery(searchParameters:{0})",
        Utils.ToString(searchParameters)))
      {
        // The chain starts from null, so the first parameter that is set becomes the whole
        // criterion. If no parameter is set, the method returns null.
        ICriterion searchCriteria = AddGuidSearchParameter(null, "Id", searchParameters.PartOfId);
        searchCriteria = AddStringSearchParameter(searchCriteria, "Description",
          searchParameters.Description);
        // Passing true makes CreatedBy a case-insensitive equality test instead of a substring
        // match.
        searchCriteria = AddStringSearchParameter(searchCriteria, "CreatedBy",
          searchParameters.CreatedBy, true);
        // Only an end value is given, so this becomes LastAccessedAt <= UnchangedSince.
        searchCriteria = AddDateRangeSearchParameter(searchCriteria,
          "LastAccessedAt", endValue: searchParameters.UnchangedSince);
        // Selects the owners of folder-field links whose field name equals ContainsFieldName,
        // ignoring case. The subquery is always built, but it is added only when the name is not
        // empty.
        DetachedCriteria containsFieldCriteria = DetachedCriteria.For<FolderFieldEntity>()
          .SetProjection(Projections.Property("Owner"))
          .Add(Subqueries.PropertyIn("Entity",
            DetachedCriteria.For<FieldEntity>().SetProjection(Projections.Property("Id")).
              Add(Restrictions.InsensitiveLike("Name", searchParameters.ContainsFieldName,
                MatchMode.Exact))));
        searchCriteria = AddSubquerySearchParameter(searchCriteria, searchParameters.ContainsFieldName, containsFieldCriteria);
        // Selects the parent folders of documents whose type name matches. The outer query then
        // keeps folders whose Id is among those parents.
        DetachedCriteria containsDocumentTypeCriteria = DetachedCriteria.For<DocumentEntity>()
          .SetProjection(Projections.Property("Parent"))
          .Add(Restrictions.InsensitiveLike("_documentType._name", searchParameters.ContainsDocumentType));
        searchCriteria = AddSubquerySearchParameter(searchCriteria,
          searchParameters.ContainsDocumentType, containsDocumentTypeCriteria);
        return searchCriteria;
      }
    }

    /// <summary>
    /// Creates the criteria for the specified document entity search parameters.
    /// </summary>
    /// <param name="searchParameters">Search parameters.</param>
    /// <returns>Criteria</returns>
    public static ICriterion CreateDocumentsQuery(DocumentSearchParameter searchParameters)
    {
      using (Logger.StartNewActivity("SearchDao.CreateDocumentsQuery(searchParameters:{0})",
        Utils.ToString(searchParameters)))
      {
        // The document type is matched as a whole value, ignoring case.
        ICriterion searchCriteria = AddStringSearchParameter(null,
          "_documentType._name", searchParameters.DocumentType, true);
        searchCriteria = AddGuidSearchParameter(searchCriteria, "Id", searchParameters.PartOfId);
        searchCriteria = AddStringSearchParameter(searchCriteria,
          "RejectionReason", searchParameters.RejectedReason);
        searchCriteria = AddDateRangeSearchParameter(searchCriteria,
          "LastAccessedAt", endValue: searchParameters.UnchangedSince);
        // Unspecified means no field filter, so neither the subquery nor the restriction is
        // created.
        if (searchParameters.ContainsField != FieldType.Unspecified)
        {
          DetachedCriteria containsFieldCriteria = DetachedCriteria
            .For<DocumentFieldEntity>()
            .SetProjection(Projections.Property("Owner"))
            .Add(Subqueries.PropertyIn("Entity",
              DetachedCriteria.For<FieldEntity>().SetProjection(Projections.Property("Id")).
                Add(Restrictions.Eq("FieldType", searchParameters.ContainsField))));
          // The enum name serves only as a non-empty marker, so the subquery restriction is always
          // added here.
          searchCriteria = AddSubquerySearchParameter(searchCriteria, searchParameters.ContainsField.ToString(),
            containsFieldCriteria);
        }
        return searchCriteria;
      }
    }

    /// <summary>
    /// A null query returns an empty sequence without touching the database. ToList forces the
    /// deferred query to run.
    /// </summary>
    public IEnumerable<T> QueryItems(ICriterion query, int position, int count = default(int))
    {
      if (query == null)
        return Enumerable.Empty<T>();
      IEnumerable<T> future = QueryItemsFuture(query, position, count);
      return future.ToList();
    }

    public IEnumerable<T> SearchForOldItems(DateTime unchangedSince, int? maximumResults)
    {
      // Filters only on LastAccessedAt <= unchangedSince. No ordering is set, so with a limit the
      // rows returned are whichever ones the database yields first.
      DetachedCriteria criteria = DetachedCriteria.For<T>()
        .Add(AddDateRangeSearchParameter(null, "LastAccessedAt",
          endValue: unchangedSince));
      if (maximumResults.HasValue)
        criteria.SetMaxResults(maximumResults.Value);
      // For documents, ImageFile is fetched in the same query, so reading it later on each result
      // needs no further round trip.
      if (typeof(T) == typeof(DocumentEntity))
        criteria.SetFetchMode("ImageFile", FetchMode.Eager);
      return criteria.GetExecutableCriteria(Session).List<T>();
    }

    /// <summary>
    /// Returns number of entities for specified <paramref name="criterion"/>.
    /// </summary>
    /// <param name="criterion">Query criterion.</param>
    /// <returns>Number of entities.</returns>
    public int Count(ICriterion criterion)
    {
      if (criterion == null)
        return 0;
      // Reading Value runs the deferred row-count query.
      IFutureValue<int> future = CountFuture(criterion);
      return future.Value;
    }

    /// <summary>
    /// Null acts as "no condition". Both null gives null, one null gives the other, and two
    /// non-null criteria are joined with SQL AND.
    /// </summary>
    protected static ICriterion Conjunction(ICriterion criterion,
      ICriterion newCriterion)
    {
      if (criterion == null)
        return newCriterion;
      if (newCriterion == null)
        return criterion;
      return Restrictions.And(criterion, newCriterion);
    }

    protected static ICriterion AddStringSearchParameter(ICriterion criterion,
      string property, string value, bool exact = false)
    {
      // Empty or null values add nothing. Anywhere matches the value as a substring, so "inv"
      // matches "Invoice 12", while Exact needs the whole value. Both ignore case.
      if (!string.IsNullOrEmpty(value))
        return Conjunction(criterion, Restrictions.InsensitiveLike(property, value,
          exact ? MatchMode.Exact : MatchMode.Anywhere));
      return criterion;
    }

    protected static ICriterion AddGuidSearchParameter(ICriterion criterion,
      string property, string value, bool exact = false)
    {
      // The Id is cast to a string in SQL so that part of a GUID's text can match. For example,
      // "3f2a" with Anywhere finds any Id containing those characters.
      if (!string.IsNullOrEmpty(value))
        return Conjunction(criterion,
          Restrictions.InsensitiveLike(Projections.Cast(NHibernateUtil.String,
            Projections.Property(property)), value, exact
            ? MatchMode.Exact
            : MatchMode.Anywhere));
      return criterion;
    }

    protected static ICriterion AddDateRangeSearchParameter(ICriterion criterion,
      string property, DateTime? startValue = default(DateTime?),
      DateTime? endValue = default(DateTime?))
    {
      // Start only gives >= start, start and end give an inclusive BETWEEN, end only gives <= end,
      // and neither leaves the criterion unchanged.
      if (startValue.HasValue)
        return Conjunction(criterion, !endValue.HasValue
                                        ? Restrictions.Ge(property, startValue)
                                        : Restrictions.Between(property, startValue, endValue));
      if (endValue.HasValue)
        return Conjunction(criterion, Restrictions.Le(property, endValue));
      return criterion;
    }

    protected static ICriterion AddSubquerySearchParameter(ICriterion criterion,
      string value, DetachedCriteria subquery)
    {
      // The value is checked only for emptiness. It turns the already built subquery on or off and
      // is never compared.
      if (string.IsNullOrEmpty(value))
        return criterion;
      // The outer entity's Id must be one of the values the subquery projects.
      return Conjunction(criterion, Subqueries.PropertyIn("Id", subquery));
    }

    /// <summary>
    /// The criteria are queued as a future and run when the sequence is first enumerated. Position
    /// is always applied, while a count of zero or less means no row limit.
    /// </summary>
    protected virtual IEnumerable<T> QueryItemsFuture(ICriterion query, int position, int count)
    {
      ICriteria criteria = Session.CreateCriteria<T>();
      criteria.Add(query);
      criteria.SetFirstResult(position);
      if (count > 0)
        criteria.SetMaxResults(count);
      IEnumerable<T> future = criteria.Future<T>();
      return future;
    }

    protected virtual IFutureValue<int> CountFuture(ICriterion criterion)
    {
      // Projects a single row count over the same criterion instead of loading entities.
      ICriteria criteria = Session.CreateCriteria<T>()
        .SetProjection(Projections.RowCount())
        .Add(criterion);
      IFutureValue<int> future = criteria.FutureValue<int>();
      return future;
    }
  }
}
