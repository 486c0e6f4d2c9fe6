/*
 * A data contract describing a rule attached to a process node. It holds the node id and name, the
 * Rule, its RuleEditorType, a destination, skin details, variable weights and exit flags. Members
 * without DataMember, such as ProcessIdentity, the skin dates, SkinId and SkinName, are outside
 * the serialized contract. IsConditionalRule is computed from RuleType each time it is read.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Rules
{
    /// <summary>
    ///     RuleMetaData
    /// </summary>
    [DataContract]
    public class RuleMetaData
    {
        /// <summary>
        ///     Default constructor
        /// </summary>
        public RuleMetaData()
        {
            // Rule and ProcessIdentity are created here so they are non-null on a new instance.
            // TargetVariableIdentity and VariableWeights are left null.
            Rule            = new Rule();
            ProcessIdentity = new ProcessIdentity();
            // Case sensitivity defaults to true. The zero ids below match the default for short.
            CaseSensitive   = true;
            DestinationId   = 0;
            NodeId          = 0;
            // Must follow the NodeId assignment, which makes NodeName "0". Later changes to NodeId
            // do not update NodeName.
            NodeName        = NodeId.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Node ID
        /// </summary>
        [DataMember]
        public short NodeId { get; set; }

        /// <summary>
        ///     Node Name
        /// </summary>
        [DataMember]
        public string NodeName { get; set; }

        /// <summary>
        ///     Rule
        /// </summary>
        [DataMember]
        public Rule Rule { get; set; }

        /// <summary>
        ///     Case Sensitive
        /// </summary>
        [DataMember]
        public bool CaseSensitive { get; set; }

        /// <summary>
        ///     RuleType
        /// </summary>
        [DataMember]
        public RuleEditorType RuleType { get; set; }

        /// <summary>
        ///     Destination id
        /// </summary>
        [DataMember]
        public short DestinationId { get; set; }

        /// <summary>
        ///     Indicates that it is one of the conditional rule types
        /// </summary>
        public bool IsConditionalRule
        {
            // Has a getter only and no DataMember, so it is never stored and always reflects the
            // current RuleType.
            get
            {
                switch (RuleType)
                {
                    // Exactly these five types count as conditional. Any other RuleType, including
                    // values added later, falls to the default case and returns false.
                    case RuleEditorType.Condition:
                    case RuleEditorType.ExitCondition:
                    case RuleEditorType.Precondition:
                    case RuleEditorType.BranchingRule:
                    case RuleEditorType.Skin:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        ///     ProcessIdentity
        /// </summary>
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        ///     UseBusinessCalendar
        /// </summary>
        public bool UseBusinessCalendar { get; set; }

        /// <summary>
        ///     TargetVariableIdentity
        /// </summary>
        public VariableIdentity TargetVariableIdentity { get; set; }

        /// <summary>
        ///     PredictiveModelEntity
        /// </summary>
        public string PredictiveModelEntity { get; set; }

        /// <summary>
        ///     SkinId
        /// </summary>
        public string SkinId { get; set; }

        /// <summary>
        ///     SkinActiveFrom
        /// </summary>
        public DateTime? SkinActiveFrom
        {
            // Null means no start bound is set.
            get;
            set;
        }

        /// <summary>
        ///     SkinActiveTo
        /// </summary>
        public DateTime? SkinActiveTo
        {
            // Null means no end bound is set.
            get;
            set;
        }

        /// <summary>
        /// Serialized, but not created by the constructor, so it can be null.
        /// </summary>
        [DataMember]
        public ProcessVariableWeightCollection       VariableWeights         { get; set; }

        [DataMember]
        public double SkinVersion { get; set; }
        /// <summary>
        /// Unlike SkinVersion above, this has no DataMember and is not part of the serialized
        /// contract.
        /// </summary>
        public string SkinName { get; set; }
        [DataMember]
        public string MethodTag { get; set; }

        /// <summary>
        /// Defaults to false on a new instance.
        /// </summary>
        [DataMember]
        public bool ExitIfTrue { get; set; }

        [DataMember]
        public bool ContinueIfFalse { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }

    /// <summary>
    /// Represents the collection of rule meta data
    /// </summary>
    [CollectionDataContract]
    public class RuleMetaDataCollection : BaseCollection<RuleMetaData>
    {
    }
}
