/*
 * Carries the identifying data of an activity variable (process id, node id, version and expected
 * cost) for data contract serialization. A copy constructor duplicates another instance, and both
 * the default constructor and the deserialization hook run the same initialization.
 */
using System;
using System.Data.SqlTypes;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Holds the necessary properties that uniquly identify a variable.
    /// </summary>
    [DataContract]
    public class ActivityVariable
    {
        #region constructors

        public ActivityVariable() { Initialize(); }

        /// <summary>
        /// Checks that the source is not null before reading it, then copies all four serialized
        /// properties, so the new instance matches the source field for field.
        /// </summary>
        public ActivityVariable(ActivityVariable activityVariable)
        {
            ArgumentValidator.ValidateForNotNull("activityVariable", activityVariable);

            this.ExpectedCost = activityVariable.ExpectedCost;
            this.NodeId = activityVariable.NodeId;
            this.ProcessId = activityVariable.ProcessId;
            this.Version = activityVariable.Version;
        }
        #endregion constructors

        #region managed properties

        [DataMember]
        public string ProcessId { get; set; }

        [DataMember]
        public int NodeId { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public double ExpectedCost { get; set; }
        

        #endregion managed properties

        #region initialization

        private void Initialize()
        {
        }

        /// <summary>
        /// The data contract serializer does not run constructors, so this hook routes deserialized
        /// instances through the same Initialize as the default constructor; with no defaults set
        /// there, each property starts at its type default until its member is read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) { Initialize(); }

        #endregion initialization
    }
}
