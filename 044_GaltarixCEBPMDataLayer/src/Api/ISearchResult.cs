using System;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Search result view. 
    /// </summary>
    /// <typeparam name="T">Type of search result items</typeparam>
    public interface ISearchResult<out T>
    {
        /// <summary>
        /// Number of results
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Search results
        /// </summary>
        IReadOnlyCollection<T> FoundItems { get; }

        /// <summary>
        /// Fetches all results from the given position.
        /// </summary>
        /// <param name="position">Position from which to load results - value of this parameter is specified relatively to list of search results</param>
        /// <param name="number">Number of results to fetch</param>
        /// <returns>Subset of search results</returns>
        IReadOnlyCollection<T> GetResults(int position, int number);

        /// <summary>
        /// Returns the result under the given index.
        /// </summary>
        /// <param name="index">Position from which to load results - value of this parameter is specified relatively to list of search results</param>
        /// <returns>Result object</returns>
        T GetResult(int index);
    }
}
