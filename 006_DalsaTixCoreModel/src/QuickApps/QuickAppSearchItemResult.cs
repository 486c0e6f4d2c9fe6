using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.QuickApps
{
    /// <summary>
    /// This class contains the search result items.
    /// </summary>
    [DataContract()]
    public class QuickAppSearchItemResult
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public QuickAppSearchItemResult()
        {
            this.Initialize();
        }

        /// <summary>
        /// Name of the item
        /// </summary>
        [DataMember()]
        public string Name { get; set; }

        /// <summary>
        /// Type of the quick app
        /// </summary>
        [DataMember()]
        public QuickAppType ItemType { get; set; }

        /// <summary>
        /// Summary of the quick app
        /// </summary>
        [DataMember()]
        public QuickAppSummary QuickApp { get; set; }

        /// <summary>
        /// Summary of the capture solution
        /// </summary>
        [DataMember()]
        public CaptureSolutionSummary CaptureSolution { get; set; }

        #region Initialization and Serialization

        /// <summary>
        /// Initializes element members with default values
        /// </summary>
        private void Initialize()
        {
            // Both summaries start non-null, so after construction a null test on them cannot tell
            // which kind of item this is. Only an explicit null in the payload leaves one null.
            this.QuickApp = new QuickAppSummary();
            this.CaptureSolution = new CaptureSolutionSummary();
        }

        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// <param name="context"></param>
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read, so summaries missing from the payload stay as the
            // empty defaults instead of null.
            this.Initialize();
        }
        #endregion

    }
}
