/*
 * Holds state summaries and finds the one flagged as default or the rest, plus a data-contract
 * collection for state history entries.
 */
using System.Linq;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.States
{
    /// <summary>
    /// A collection of Process State objects
    /// </summary>
    public class StateSummaryCollection : BaseCollection<StateSummary>
    {
        /// <summary>
        /// Scans in order and returns the first flagged state, so if several are flagged the
        /// earliest wins; an empty collection or no flag gives null.
        /// </summary>
        public StateSummary FindDefaultState()
        {
            foreach (StateSummary state in this)
            {
                if (state.IsDefault)
                {
                    return state;
                }
            }
            return null;
        }

        internal StateSummary[] GetNonDefaultStates()
        {
            // Builds a new array, so later changes to the collection do not show in it.
            return this.Where(state => !state.IsDefault).ToArray();
        }
    }

    [CollectionDataContract]
    public class StateHistoryCollection : BaseCollection<StateHistory> { }
}
