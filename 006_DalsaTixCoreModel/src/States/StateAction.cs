using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.States
{
    /// <summary>
    /// Base class to represent a State Action
    /// </summary>
    [DataContract]
    public class StateAction
    {
        #region Constructor
        /// <summary>
        /// Every reference member gets an instance in Initialize, which State.ConvertToXml and
        /// AreStatesEqual rely on. OnDeserializing runs the same code because
        /// DataContractSerializer skips constructors. Members present in the payload then overwrite
        /// these defaults.
        /// </summary>
        public StateAction()
        {
            Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets Create Job Process Id
        /// </summary>
        [DataMember]
        public ProcessIdentity CreateJobProcess { get; set; }
        /// <summary>
        /// Gets or sets restart at Node Identity
        /// </summary>
        [DataMember]
        public RestartAtNode RestartAtNode { get; set; }
        /// <summary>
        /// Gets or sets type of state action type
        /// </summary>
        [DataMember]
        public StateActionType ActionType { get; set; }
        /// <summary>
        /// Gets or sets collection of create job initialization parameter
        /// </summary>
        [DataMember]
        public VariableMappingCollection CreateJobInitParameters { get; set; }
        /// <summary>
        /// Gets or sets collection of event process initialization parameter
        /// </summary>
        [DataMember]
        public EventDefinitionDataMappingCollection EventProcessInitParameters { get; set; }
        /// <summary>
        /// Gets or sets the state selected variable identity
        /// </summary>
        [DataMember]
        public VariableIdentity SelectedVariable { get; set; }
        /// <summary>
        /// Gets or sets create job type as synchronous or asynchronous
        /// </summary>
        [DataMember]
        public CreateJobType CreateJobType { get; set; }
        /// <summary>
        /// Gets or sets reference type as attachment or reference
        /// </summary>
        [DataMember]
        public short ReferenceType { get; set; }
        /// <summary>
        /// Gets or sets type of event 
        /// </summary>
        [DataMember]
        public BusinessEvent BusinessEvent { get; set; }

        /// <summary>
        /// Gets or sets restart at Node as string
        /// </summary>
        [DataMember]
        public string RestartAtNodeAsString { get; set; }

        #endregion

        #region Initialize
        /// <summary>
        /// Initializes the object
        /// </summary>
        private void Initialize()
        {
            BusinessEvent = new BusinessEvent();
            CreateJobProcess = new ProcessIdentity();
            RestartAtNode = new RestartAtNode();
            CreateJobInitParameters = new VariableMappingCollection();
            EventProcessInitParameters = new EventDefinitionDataMappingCollection();
            SelectedVariable = new VariableIdentity();
            // State.ConvertToXml writes this "0" to restartnodeid. It parses as a short in
            // StateCollection.ConvertFromXml and comes back unchanged. It also gives the
            // case-insensitive Equals in AreStatesEqual a non-null value.
            RestartAtNodeAsString = "0";
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Method is called when object instance is being deserialized.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            //Initialize members
            Initialize();
        }
        #endregion
    }
}
