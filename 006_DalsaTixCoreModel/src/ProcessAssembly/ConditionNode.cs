/*
 * Describes one conditional branch in a process assembly: its condition type and text, the node it
 * belongs to, the node it leads to, and an optional process identity. Values come in through the
 * full constructor or through data-contract deserialization, because every property setter is
 * private. Both the parameterless constructor and the OnDeserializing hook call Initialize, which
 * resets the fields to None, empty, zero and null. ConditionNodeCollection lets a list of these
 * nodes be serialized as a collection contract.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Enumerations;

#pragma warning disable 1591

namespace DalsaTix.Core.Model.ProcessAssembly
{
    [DataContract]
    public class ConditionNode
    {
        #region Member Variables
        /// <summary>
        /// Initialize and the full constructor assign every one of these fields, so the inline
        /// initializers only matter on paths that call neither.
        /// </summary>
        ConditionType conditionType;
        string conditionText = string.Empty;
        Int16 nodeId = 0;
        Int16 destinationNodeId;
        ProcessIdentity processIdentity = null;
        #endregion

        #region Constructors
        public ConditionNode()
        {
            Initialize();
        }

        /// <summary>
        /// Stores its arguments without checks, so a null conditionText or processIdentity is kept
        /// as given.
        /// </summary>
        public ConditionNode(ConditionType conditionType, string conditionText, Int16 nodeId, ProcessIdentity processIdentity, Int16 destinationNodeId)
        {
            this.conditionText = conditionText;
            this.conditionType = conditionType;
            this.nodeId = nodeId;
            this.processIdentity = processIdentity;
            this.destinationNodeId = destinationNodeId;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Has a private setter so deserialization can set it;
        /// only the constructor sets it otherwise.
        /// </summary>
        [DataMember]
        public string ConditionText
        {
            get
            {
                return this.conditionText;
            }
            private set
            {
                this.conditionText = value;
            }
        }

        /// <summary>
        /// As with ConditionText, the private setter leaves the node id fixed after construction or
        /// deserialization.
        /// </summary>
        [DataMember]
        public Int16 NodeId
        {
            get
            {
                return this.nodeId;
            }
            private set
            {
                this.nodeId = value;
            }
        }

        [DataMember]
        public Int16 DestinationNodeId
        {
            get
            {
                return this.destinationNodeId;
            }
            private set
            {
                this.destinationNodeId = value;
            }
        }

        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get
            {
                return this.processIdentity;
            }
            private set
            {
                this.processIdentity = value;
            }
        }

        [DataMember]
        public ConditionType ConditionType
        {
            get
            {
                return this.conditionType;
            }
            private set
            {
                this.conditionType = value;
            }
        } 
        #endregion

        #region Private Methods
        /// <summary>
        /// Resets all five fields. This matters on deserialization, where a member missing from the
        /// payload would otherwise keep the uninitialized field value instead of the defaults.
        /// </summary>
        private void Initialize()
        {
            this.conditionType = ConditionType.None;
            this.conditionText = string.Empty;
            this.nodeId = 0;
            this.destinationNodeId = 0;
            this.processIdentity = null;
        }

        /// <summary>
        /// Runs before any data member is read, because the serializer skips constructors, so
        /// Initialize is the only place that defaults are applied on this path.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        } 
        #endregion
    }

    /// <summary>
    /// Marked as a collection contract so it serializes as a list of ConditionNode items rather
    /// than as an object with members.
    /// </summary>
    [CollectionDataContract]
    public class ConditionNodeCollection : BaseCollection<ConditionNode>
    {
    }
}
