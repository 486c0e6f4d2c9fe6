/*
 * Runs a stored search criterion against a repository and turns the matching entities into
 * read-only folder or document wrappers. Each query runs through the repository's retry handler.
 * That handler gives the subclass's GetDao a transaction scope and gives CreateWrapper a session.
 * The base class owns the argument checks and the null-criterion shortcut. Subclasses choose the
 * DAO and wrap each entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Data;
using Galtarix.CEBPM.DataLayer.Data.Hibernate.DAO;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Implementation.Collection;
using Galtarix.CEBPM.DataLayer.Retry;
using NHibernate.Criterion;

namespace Galtarix.CEBPM.DataLayer.Implementation
{
	internal abstract class SearchResult<T, TEntity> : ISearchResult<T>
		where T : class
		where TEntity : class
	{
		/// <summary>
		/// May be null, in which case FoundItems and GetResults return the shared empty collection
		/// without running a query.
		/// </summary>
		private readonly ICriterion _searchCriterion;
		private readonly Repository _repository;

		protected SearchResult(ICriterion queryCriterion, Repository repository)
		{
			if (repository == null)
			{
				throw new ArgumentNullException("repository");
			}

			_searchCriterion = queryCriterion;
			_repository = repository;
		}

		/// <summary>
		/// Uses the transactionless retry path and passes the criterion to the DAO as it is.
		/// </summary>
		public int Count => RetryHandler.ExecuteTransactionless(_repository, (session, transaction) =>
		{
			var dao = GetDao(transaction);
			return dao.Count(_searchCriterion);
		});

		public Api.IReadOnlyCollection<T> FoundItems
		{
			get
			{
				if (_searchCriterion == null)
				{
					return ReadOnlyCollection<T>.Empty;
				}

				return _repository.Retry.Execute(_repository.IsolationLevel, null, (session, transaction) =>
				{
					var dao = GetDao(transaction);
					// Queries with position and count both 0, then wraps each entity inside the
					// same callback so it is tied to the session that loaded it.
					var result = dao.QueryItems(_searchCriterion, 0, 0);
					return new ReadOnlyCollection<T>(result.Select(e => CreateWrapper(e, session)));
				}, _repository.SessionManager.OpenSession);
			}
		}

		/// <summary>
		/// Position and number go to the DAO unchanged; a negative value for either throws before
		/// any query runs.
		/// </summary>
		public Api.IReadOnlyCollection<T> GetResults(int position, int number)
		{
			if (position < 0)
			{
				throw new ArgumentOutOfRangeException("position");
			}

			if (number < 0)
			{
				throw new ArgumentOutOfRangeException("number");
			}

			if (_searchCriterion == null)
			{
				return ReadOnlyCollection<T>.Empty;
			}

			return _repository.Retry.Execute(_repository.IsolationLevel, null, (session, transaction) =>
			{
				var dao = GetDao(transaction);
				var result = dao.QueryItems(_searchCriterion, position, number);
				return new ReadOnlyCollection<T>(result.Select(e => CreateWrapper(e, session)));
			}, _repository.SessionManager.OpenSession);
		}

		public T GetResult(int index)
		{
			// Asks for a one-item page starting at index: a negative index throws from GetResults,
			// and an empty page yields null.
			return GetResults(index, 1).FirstOrDefault();
		}

		protected abstract ISearchDao<TEntity> GetDao(ITransactionScope scope);

		protected abstract T CreateWrapper(TEntity entity, ISessionScope session);

		internal class FolderSearchResult : SearchResult<IFolder, FolderEntity>
		{
			public FolderSearchResult(FolderSearchParameter parameter, Repository repository)
				: base(SearchDao<FolderEntity>.CreateFoldersQuery(parameter), repository) { }

			protected override ISearchDao<FolderEntity> GetDao(ITransactionScope scope)
			{
				return scope.FolderSearchDao;
			}

			protected override IFolder CreateWrapper(FolderEntity entity, ISessionScope session)
			{
				// Gives the entity a repository context built on the query's session with no
				// folder lock, and marks it read-only before wrapping it.
				entity.Context = RepositoryContext.Create(session, string.Empty, _repository, FolderLockType.None, true);
				entity.IsReadOnly = true;
				return new Folder(entity);
			}
		}

		internal class DocumentSearchResult : SearchResult<IDocument, DocumentEntity>
		{
			public DocumentSearchResult(DocumentSearchParameter parameter, Repository repository)
				: base(SearchDao<FolderEntity>.CreateDocumentsQuery(parameter), repository) { }

			protected override ISearchDao<DocumentEntity> GetDao(ITransactionScope scope)
			{
				return scope.DocumentSearchDao;
			}

			protected override IDocument CreateWrapper(DocumentEntity entity, ISessionScope session)
			{
				entity.Context = RepositoryContext.Create(session, string.Empty, _repository, FolderLockType.None, true);
				entity.IsReadOnly = true;
				return new Document(entity);
			}
		}
	}
}
