using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// RetrieveVariableValue Class definition
    /// </summary>
    [DataContract]
    public class RetrieveVariableValue
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DalsaTix.Core.Model.RetrieveVariableValue"/> class.
        /// </summary>
        public RetrieveVariableValue()
        {
            // The constructor and the deserializing callback share Initialize, so defaults are the
            // same whether the request is built locally or received.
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
        /// Initialize resets this to false, so it is true only when the caller or the payload sets
        /// it.
        /// </summary>
        [DataMember]
        public bool CheckInArchiveDB { get;   set; }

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
        /// Gets or sets the JSON expression variable information to be saved
        /// </summary>
        [DataMember]
        public JsonExpressionVariable JsonExpressionVariable { get; set; }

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
        /// Gets or sets a value indicating whether to evaluate JSON expression.
        /// </summary>
        /// <value><c>true</c> if evaluate JSON expression; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool EvaluateJsonExpression { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to use job variable list
        /// if set to true we wil use JobVariableList and ignore the value from DalsaTix.Core.Model.Processes.ProcessSummary.JobId
        /// </summary>
        /// <value><c>true</c> if is use job variable list is set; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool UseJobVariableList { get; set; }

        /// <summary>
        /// Gets or sets the job variable collection.
        /// </summary>
        /// <value>The job variable collection.</value>
        [DataMember]
        public JobVariableCollection JobVariableCollection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to retrieve variable of type Complex
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [retrieve complex variable] is variable type Complex; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool RetrieveComplexVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to retrieve variable of type XML Expression
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [retrieve XML expression] is variable type XML Expression; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool RetrieveXmlExpression { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to retrieve variable of type JSON Expression
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [retrieve JSON expression] is variable type JSON Expression; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool RetrieveJsonExpression { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to abort variable retrieval if there is error parsing XML.
        /// </summary>
        /// <value><c>true</c> if abort variable retrieval; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// Used by GetInputOutputVariablesFromActivityDataPackage. This is because
        /// the variable value specified in XML expression can change during runtime and
        /// we want to skip this invalid XML. However, when GetInputOutputVariablesFromActivityDataPackage
        /// is called, all the variables are likely to have been initialized in the previous
        /// activity. Therefore, one can abort if there is an error parsing the file
        /// </remarks>
        [DataMember]
        public bool AbortOnError { get; set; }

        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        /// <value>The category id.</value>
        [DataMember]
        public string CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the entity instance field collection.
        /// </summary>
        /// <value>The entity instance field collection.</value>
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

        /// <summary>
        /// Indicates whether to return capture variables xml
        /// </summary>
        /// Document and folder variables should not return the xml value of the data, so the default value is false.
        [DataMember]
        public bool ReturnXmlForCaptureVariables { get; set; }


        /// <summary>
        /// Retrieving the value of the Json path based on the Data object variable field 
        /// </summary>
        [DataMember]
        public bool RetrieveDataObjectJsonValue { get; set; }


        /// <summary>
        /// The initialize Checklist variable value.
        /// </summary>
        [DataMember]
        public bool InitializeChecklistVariableValue { get; set; }

        /// <summary>
        /// The initialize data object variable value.
        /// </summary>
        [DataMember]
        public bool InitializeDataObjectVariableValue { get; set; }

        /// <summary>
        /// The initialize capture variable value.
        /// </summary>
        [DataMember]
        public bool InitializeCaptureVariableValue { get; set; }

        /// <summary>
        /// The check for field.
        /// </summary>
        [DataMember]
        public bool CheckForField { get; set; }
        /// <summary>
        /// Gets or sets the variables summary of parents of the variables which are to retrieved
        /// </summary>
        [DataMember]
        public Dictionary<String, VariableSummary> ParentVariablesSummary { get;  set; }
        #endregion Public members

        #region Private Methods

        /// <summary>
        /// Provides the initializers for the <see cref="DalsaTix.Core.Model.RetrieveVariableValue"/> class.
        /// </summary>
        private void Initialize()
        {
            // AbortOnError defaults to true; per its remarks, only callers that must skip XML
            // which may be invalid at runtime should clear it.
            AbortOnError = true;
            CheckInArchiveDB = false;
            // Expression evaluation, XmlPath lookup and retrieval of complex and XML expression
            // variables are all on by default; a caller must clear each one it does not want.
            EvaluateXmlExpression = true;
            EvaluateJsonExpression = true;
            GetServerLevelVariableOnly = false;
            GetXmlVariablePathValue = true;
            RetrieveComplexVariable = true;
            RetrieveXmlExpression = true;
            UseJobVariableList = false;
            // CategoryId starts empty rather than null, so string calls on it do not throw unless
            // a payload sends null.
            CategoryId = string.Empty;
            // The field collections start empty so callers can fill them directly.
            EntityInstanceFieldCollection = new InstanceFieldCollection();
            CaptureVariableFieldCollection = new RuntimeCaptureVariableFieldCollection();
            DataBackboneVariableFieldCollection = new RuntimeDataBackboneVariableFieldCollection();
            DataObjectVariableFieldCollection = new RuntimeDataObjectVariableFieldCollection();
            // False by default because, per its remarks, document and folder variables should not
            // return the XML of their data.
            ReturnXmlForCaptureVariables = false;
            RetrieveDataObjectJsonValue = true;
            // Members not set here keep type defaults: RetrieveJsonExpression and the three
            // Initialize flags are false, and ServerId, ProcessSummary, the variable members,
            // JobVariableCollection and ParentVariablesSummary are null. Code reading
            // ParentVariablesSummary must allow for null.
            CheckForField = true;
        }

        /// <summary>
        /// Called when this object is deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Needed because DataContractSerializer creates the object without the constructor. It
            // runs before members are read, so payload values overwrite these defaults and absent
            // members keep them.
            Initialize();
        }
        #endregion Private methods
    }
}
