using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.Constants;

namespace DalsaTix.Core.Model.Queries
{
	/// <summary>
	/// Defines a collection of queries
	/// </summary>
	[CollectionDataContract]
	public class QueryCollection : BaseCollection<Query>
	{
		#region Public Methods
		/// <summary>
		/// Adds the query if and only if it does not exist in the collection
		/// already.
		/// </summary>
		/// <remarks>This is to prevent a query from being added to the collection
		/// twice.  It can happen if the JobQueue being returned has more than one category
		/// assigned and the same query is associated to each category.  Since
		/// the queue should only be returned once to the client, it should
		/// only be returned once if it happens to be linked to more than one category.
		/// 
		/// By doing this, the client will always properly have a collection of queries
		/// that are associated with the JobQueue being returned.  This fixes a bug in
		/// an earlier release where the LinkedQueries collection had duplicate queries associated
		/// to the JobQueue.</remarks>	
        /// <param name="query">The query.</param>
		public void AddUniqueQuery(Query query)
		{
			// Matches on Identity.Id only, so two different instances with the same Id count as
			// one. The query and its Identity must not be null.
			Query foundItem = this.Find(tempQuery => tempQuery.Identity.Id == query.Identity.Id);
			// The first query with a given Id is kept; later ones are dropped, not merged.
			if(foundItem == null)
			{
				this.Add(query);
			}				
		}

		/// <summary>
		/// Adds all of the unique items in the given collection.
		/// </summary>
		/// <param name="queries">The queries.</param>
		public void AddUniqueRange(QueryCollection queries)
		{
			// A null or empty argument does nothing.
			if(queries != null && queries.Count > 0)
			{
				foreach(Query query in queries)
				{
					// Each add checks against the growing collection, so duplicates inside the
					// argument collapse too. Cost grows with the product of both collection sizes.
					this.AddUniqueQuery(query);
				}
			}
		}
		#endregion
	}
}
