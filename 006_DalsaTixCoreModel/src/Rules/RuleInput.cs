using DalsaTix.Core.Model.Enumerations;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Rules
{
    /// <summary>
    /// Contains the rule input
    /// </summary>
    [Serializable, DataContract]
    public class RuleInput
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="RuleInput"/>
        /// </summary>
        public RuleInput()
        {
            // Scope starts as None, and Initialize applies the same default during
            // deserialization.
            this.Initialize();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets or sets the input variable Id.
        /// </summary>
        [DataMember]
        public string Id { get; set; }
        /// <summary>
        /// Gets or sets the input variable value.
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the variable scope.
        /// </summary>
        [DataMember]
        public SourceControlType Scope { get; set; }

        /// <summary>
        /// Gets or sets the variable type of the rule Input. Basically it will be of enum VariableType.
        /// </summary>
        [DataMember]
        public VariableType VariableType { get; set; }

        /// <summary>
        /// Gets or sets the BaseVariableType of the rule Input. Basically it will be of enum VariableType.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public VariableType BaseVariableType { get; set; }

        #endregion Properties

        #region Functions

        /// <summary>
        /// Data-contract deserialization skips constructors, so this default is set beforehand and
        /// Scope stays None whenever the data omits it. BaseVariableType gets no default here.
        /// XmlIgnore keeps it out of XmlSerializer output, while data-contract serialization keeps
        /// it.
        /// </summary>
        private void Initialize()
        {
            // Rule Input properties...
            this.Scope = SourceControlType.None;
        }
        #endregion Functions

        #region Event Handlers

        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            // Invokes the method when the rule input is de-serialized...
            this.Initialize();
        }
        #endregion Event Handlers     
    }
}
