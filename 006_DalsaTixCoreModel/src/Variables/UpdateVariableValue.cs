using System.Collections.Generic;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Defines a class to hold the parameters require to update a variable value
    /// </summary>
    [DataContract]
    public class UpdateVariableValue
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DalsaTix.Core.Model.UpdateVariableValue"/> class.
        /// </summary>
        public UpdateVariableValue()
        {
            // The constructor and the deserializing callback both run Initialize, so a new request
            // and one read off the wire start from the same defaults.
            Initialize();
        }
        #endregion

        #region Public members

        /// <summary>
        /// Gets or sets a value that will be supplied to the called server in order to notify the called server which 
        /// instance of Galtarix TaldeRo should be used for a particular call to the server. Or the ServerId could be null where we don't want to use a particular server.
        /// </summary>
        /// <value>The server id.</value>
        [DataMember]
        public string ServerId { get; set; }

        /// <summary>
        /// Gets or sets the process summary.
        /// </summary>
        /// <value>The process summary.</value>
        [DataMember]
        public ProcessSummary ProcessSummary { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the server only variables should be retrieved.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if server variable only shoulde be retrieved.; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool GetServerLevelVariableOnly { get; set; }

        /// <summary>
        /// Gets or sets the simple variable information to be saved
        /// </summary>
        /// <value>The simple variable.</value>
        [DataMember]
        public Variable SimpleVariable { get; set; }

        /// <summary>
        /// Gets or sets the complex variable information to be saved
        /// </summary>
        /// <value>The complex variable.</value>
        [DataMember]
        public ComplexVariable ComplexVariable { get; set; }

        /// <summary>
        /// Gets or sets the XML expression variable information to be saved
        /// </summary>
        /// <value>The XML expression variable.</value>
        [DataMember]
        public XmlExpressionVariable XmlExpressionVariable { get; set; }

        /// <summary>
        /// If set to true, it will search for the inner text between the XmlPath tag, if exists, and stores it as the Path value.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if XmlPath value will be searched; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool GetXmlVariablePathValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to evaluate XML expression.
        /// </summary>
        /// <value><c>true</c> if evaluate XML expression; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool EvaluateXmlExpression { get; set; }

        /// <summary>
        /// List of job variables for jobs or activities where processId/activityId is null
        /// </summary>
        /// <value>
        /// List of job variable object.
        /// </value>
        [DataMember]
        public JobVariableCollection JobVariableCollection { get; set; }
        /// <summary>
        /// Gets or sets the entity instance field collection.
        /// </summary>
        /// <value>The entity instance field collection to be saved.</value>
        [DataMember]
        public InstanceFieldCollection EntityInstanceFieldCollection { get; set; }
        /// <summary>
        /// Gets or sets the capture variable field collection.
        /// </summary>
        /// <value>The capture variable field collection.</value>
        [DataMember]
        public RuntimeCaptureVariableFieldCollection CaptureVariableFieldCollection { get; set; }
        /// <summary>
        /// Gets or sets the data backbone variable field collection.
        /// </summary>
        /// <value>The data backbone variable field collection.</value>
        [DataMember]
        public RuntimeDataBackboneVariableFieldCollection DataBackboneVariableFieldCollection { get; set; }
        /// <summary>
        /// Gets or sets the data object variable field collection.
        /// </summary>
        /// <value>The data object variable field collection.</value>
        [DataMember]
        public RuntimeDataObjectVariableFieldCollection DataObjectVariableFieldCollection { get; set; }
        #endregion Public members

        #region Private methods

        /// <summary>
        /// Provides the initializers for the <see cref="DalsaTix.Core.Model.UpdateVariableValue"/> class.
        /// </summary>
        private void Initialize()
        {
            // Both XML flags default to true, so XML expressions are evaluated and XmlPath inner
            // text is read unless the caller turns them off. GetServerLevelVariableOnly starts
            // false, the same as the bool default.
            EvaluateXmlExpression = true;
            GetServerLevelVariableOnly = false;
            GetXmlVariablePathValue = true;
            // The four field collections start empty rather than null, so code can add to them
            // without a null check. ServerId, ProcessSummary, the three variable members and
            // JobVariableCollection get no default and stay null when neither the caller nor the
            // payload sets them.
            EntityInstanceFieldCollection = new InstanceFieldCollection();
            CaptureVariableFieldCollection = new RuntimeCaptureVariableFieldCollection();
            DataBackboneVariableFieldCollection = new RuntimeDataBackboneVariableFieldCollection();
            DataObjectVariableFieldCollection = new RuntimeDataObjectVariableFieldCollection();

        }

        /// <summary>
        /// Called when this object is deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not call the constructor, so this callback is the only
            // place defaults are applied to a deserialized instance. It runs before members are
            // read, so any member present in the payload, an explicit null included, replaces the
            // default.
            Initialize();
        }
        #endregion Private methods
    }
}
