#region Using Directives

using DalsaTix.Core.Model.Enumerations;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Common;
using DalsaTix.Core.Model.Processes;

#endregion

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// JobStateHistoryCollection class is a data class to hold Job State History data collection. 
    /// </summary>
    [CollectionDataContract]
    public class JobStateHistoryCollection : BaseCollection<JobStateHistory>
    {
        #region Constructors

        /// <summary>
        /// Explicit parameterless constructor, needed alongside the other constructor for creating
        /// an empty history and for serialization.
        /// </summary>
        public JobStateHistoryCollection()
            : base()
        {
        }

        /// <summary>
        /// Starts the collection with the given history entries.
        /// </summary>
        public JobStateHistoryCollection(IEnumerable<JobStateHistory> jobStateHistories)
            : base(jobStateHistories)
        {
        }

        #endregion

    }
}
