using System;
using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.JobEvaluation
{
    /// <summary>
    /// Data structure used to hold additional information for execution history.
    /// </summary>
    [DataContract()]
    public class EvaluateHistoryData
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public EvaluateHistoryData()
        {
            Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the name of the node.  
        /// Define an evaluatehistorydata record that is not attached to a node.  
        /// </summary>
        [DataMember()]
        public string NodeName { get; set; }

        /// <summary>
        /// Gets or sets the name of the process.  
        /// Define an evaluatehistorydata record that is not attached to a process.  
        /// </summary>
        [DataMember()]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the version of the process.  
        /// Define an evaluatehistorydata record that is not attached to a process.  
        /// </summary>
        [DataMember()]
        public double Version { get; set; }

        /// <summary>
        /// Gets or sets the resource id of the node.
        /// </summary>
        [DataMember()]
        public string ResourceId { get; set; }

        /// <summary>
        /// Gets or sets the node's costs.
        /// </summary>
        [DataMember()]
        public double Cost { get; set; }

        /// <summary>
        /// Gets or sets the amount of time spent on a node (seconds).
        /// </summary>
        [DataMember()]
        public long TimeSpent { get; set; }

        /// <summary>
        /// Gets or sets the amount of working time spent on a node (seconds).
        /// </summary>
        [DataMember()]
        public long WorkingTimeSpent { get; set; }





        #endregion

        #region Helpers
        /// <summary>
        /// Initializes this object.
        /// </summary>
        private void Initialize()
        {
            // Names and the resource id start as empty strings rather than null, and the numbers
            // start at zero.
            NodeName = string.Empty;
            ProcessName = string.Empty;
            Version = 0;
            ResourceId = string.Empty;
            Cost = 0.0;
            // Both durations are whole seconds held in a long. For example, 90 means one and a
            // half minutes.
            TimeSpent = 0;
            WorkingTimeSpent = 0;
        }

        /// <summary>
        /// The constructor is skipped during deserialization, so defaults are set here before
        /// members are read. Fields missing from the payload end up as empty strings and zeros
        /// rather than null.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }


}
