using System;
using System.Collections.Generic;
using NHibernate.Criterion;

namespace Galtarix.CEBPM.DataLayer.Data
{
    /// <summary>
    /// Generic search interface
    /// </summary>
    internal interface ISearchDao<out T> where T : class
    {
        /// <summary>
        /// Query items by criterion
        /// </summary>
        /// <param name="query">search criterion</param>
        /// <param name="position">start position</param>
        /// <param name="count">count</param>
        /// <returns>found items</returns>
        IEnumerable<T> QueryItems(ICriterion query, int position, int count = 0);

        /// <summary>
        /// Count items by criterion
        /// </summary>
        /// <param name="criterion">search criterion</param>
        /// <returns>items count</returns>
        int Count(ICriterion criterion);

        /// <summary>
        /// Search for older items
        /// </summary>
        /// <param name="unchangedSince">date since item unchanged</param>
        /// <param name="maximumResults">max count of results</param>
        /// <returns>old items</returns>
        IEnumerable<T> SearchForOldItems(DateTime unchangedSince, int? maximumResults);
    }
}
