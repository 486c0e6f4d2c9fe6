using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// JobVariable contains a non user deletable variable value that can be used for job management.
    /// </summary>
    [XmlInclude(typeof(object[][]))]
    [KnownType(typeof(object[][]))]
    [XmlInclude(typeof(object[]))]
    [KnownType(typeof(object[]))]
    [XmlInclude(typeof(ChecklistVariable))]
    [KnownType(typeof(ChecklistVariable))]
    [XmlInclude(typeof(ComplexVariable))]
    [KnownType(typeof(ComplexVariable))]
    [XmlInclude(typeof(ComplexVariableRow))]
    [KnownType(typeof(ComplexVariableRow))]
    [XmlInclude(typeof(ComplexVariableCell))]
    [KnownType(typeof(ComplexVariableCell))]
    [XmlInclude(typeof(ComplexVariableRowCollection))]
    [KnownType(typeof(ComplexVariableRowCollection))]
    [XmlInclude(typeof(ComplexVariableCellCollection))]
    [KnownType(typeof(ComplexVariableCellCollection))]
    [XmlInclude(typeof(ComplexVariableValue))]
    [KnownType(typeof(ComplexVariableValue))]
    [XmlInclude(typeof(SimpleVariable))]
    [KnownType(typeof(SimpleVariable))]
    [XmlInclude(typeof(EntityVariable))]
    [KnownType(typeof(EntityVariable))]
    [XmlInclude(typeof(XmlVariable))]
    [KnownType(typeof(XmlVariable))]
    [XmlInclude(typeof(XmlExpressionVariable))]
    [KnownType(typeof(XmlExpressionVariable))]
    [DataContract]
    public class JobVariable
    {
        #region Constructors
        /// <summary>
        /// Intialize a new instance of the JobVariable class
        /// </summary>
        public JobVariable()
        {
            // Only this constructor runs Initialize. The other constructors leave ChangeStatus,
            // VariableCategory and BaseVariableType at their enum zero values, and
            // VariableDisplayProperties and DataModelIdentity null, unless they copy a value in.
            Initialize();
        }

        /// <summary>
        /// Intialize a new instance of the JobVariable class
        /// </summary>
        /// <param name="varId">Variable id</param>
        /// <param name="varType">Variable type</param>
        /// <param name="value">Variable value</param>
        public JobVariable(string varId, VariableType varType, object value)
        {
            // Nothing is validated here: varId and value may be null.
            Id = varId;
            VariableType = varType;
            Value = value;
        }

        public JobVariable(Variable variable)
        {
            // Validated before variable.Identity is dereferenced; Identity itself is read
            // unchecked.
            ArgumentValidator.ValidateForNotNull("variable", variable);

            Id = variable.Identity.Id;
            VariableType = variable.VariableType;
            BaseVariableType = variable.BaseVariableType;
            // A ComplexVariableValue is not stored as is but turned into a plain array:
            // one-dimensional when VariableConverter says it fits, otherwise jagged. object[] and
            // object[][] are registered as known types on this class, so both serializers accept
            // these arrays in Value.
            if (variable.Value is ComplexVariableValue)
            {
                ComplexVariableValue complexVarValue = variable.Value as ComplexVariableValue;
                if (VariableConverter.IsComplexVariableValueOneDimensionalArray(complexVarValue))
                {
                    Value = VariableConverter.ConvertComplexVariableValueToOneDimensionalArray(complexVarValue);
                }
                else
                {
                    Value = VariableConverter.ConvertComplexVariableValueToJaggedArray(complexVarValue);
                }
            }
            else
            {
                Value = variable.Value;
            }

            // Dynamic, DataModelIdentity and Version are not copied from the source variable.
            OwnerId = variable.Identity.OwnerId;
            DisplayName = variable.Identity.DisplayName;
            CaptureVariableObject = variable.CaptureVariableObject;
            VariableDisplayProperties = variable.VariableDisplayProperties;
        }

        /// <summary>
        /// Intialize a new instance of the JobVariable class
        /// </summary>
        /// <param name="variableId">VariableId</param>
        public JobVariable(string variableId)
        {
            // An empty id is rejected as well as null; the result is a String variable with an
            // empty value.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variableId", variableId);
            Id = variableId;
            VariableType = VariableType.String;
            Value = string.Empty;
        }

        /// <summary>
        /// Store Variable's properties
        /// </summary>
        /// <param name="variableSummary">The variable summary.</param>
        public JobVariable(VariableSummary variableSummary)
        {
            // DisplayName, BaseVariableType and VariableDisplayProperties are not taken from the
            // summary, unlike in the Variable constructor.
            ArgumentValidator.ValidateForNotNull("variable", variableSummary);

            Id = variableSummary.Identity.Id;
            VariableType = variableSummary.VariableType;
            Value = variableSummary.Value;
            OwnerId = variableSummary.Identity.OwnerId;
            CaptureVariableObject = variableSummary.CaptureVariableObject;
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Indicates whether this instance represents capture variable
        /// </summary>
        public bool IsCaptureVariable
        {
            // Builds a full Variable on every read just to ask it; the answer comes from Variable,
            // not from CaptureVariableType below.
            get { return this.ConvertToVariable().IsCaptureVariable; }
        }

        /// <summary>
        /// Gets the capture variable type.
        /// </summary>
        public CaptureVariableType CaptureVariableType
        {
            get
            {
                // Only VariableType is checked, not BaseVariableType; every type other than Folder
                // and Document gives None.
                if (VariableType == VariableType.Folder)
                    return CaptureVariableType.Folder;
                if (VariableType == VariableType.Document)
                    return CaptureVariableType.Document;

                return CaptureVariableType.None;
            }
        }
        /// <summary>
        /// Converts this job variable to a <see cref="Variable"/> object.
        /// </summary>
        /// <returns></returns>
        public Variable ConvertToVariable()
        {
            // Identity = { ... } fills the Identity object that Variable already holds rather than
            // creating one, so it throws if Variable leaves Identity null. DisplayName, Version,
            // ChangeStatus and VariableCategory are not carried over, and array values made by the
            // Variable constructor stay arrays.
            return new Variable
            {
                Identity = { Id = Id, OwnerId = OwnerId },
                Value = Value,
                VariableType = VariableType,
                BaseVariableType = BaseVariableType,
                Dynamic = Dynamic,
                CaptureVariableObject = CaptureVariableObject,
                VariableDisplayProperties = this.VariableDisplayProperties,
                DataModelIdentity = DataModelIdentity,
            };
        }
        #endregion //Public Methods

        #region Public Properties
        /// <summary>
        /// Identity of the job's variable
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Variable type of the variable
        /// </summary>
        [DataMember]
        public VariableType VariableType { get; set; }

        /// <summary>
        /// Variable value of the variable
        /// </summary>
        /// <remarks>
        /// Type of the value depends on the variable type
        /// </remarks>
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Identifies owner of this Variable
        /// </summary>
        [DataMember]
        public string OwnerId { get; set; }

        /// <summary>
        /// Job variable version number.
        /// </summary>
        /// <remarks>
        /// When 0.0 always update database.  Otherwise this numnber MUST match the version
        /// record in the database to be updated.
        /// </remarks>
        [DataMember]
        public double Version { get; set; }

        /// <summary>
        /// used for updating the change status of the job variable in the database
        /// </summary>
        [DataMember]
        public JobVariableChangeControl ChangeStatus
        {
            get { return changeStatus; }
            set { changeStatus = value; }
        }

        /// <summary>
        /// Gets or sets the variable category.
        /// </summary>
        /// <value>The variable category.</value>
        [DataMember]
        public VariableCategory VariableCategory
        {
            get { return variableCategory; }
            set { variableCategory = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="JobVariable"/> is dynamic.
        /// </summary>
        /// <value><c>true</c> if dynamic; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Dynamic
        {
            get { return dynamic; }
            set { dynamic = value; }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Needed by Designer to identify capture variables
        /// </summary>
        [DataMember]
        public CaptureObject CaptureVariableObject { get; set; }

        /// <summary>
        /// Gets or sets the variable display properties for this variable.
        /// <remarks>This is required by designer</remarks>
        /// </summary>
        /// <value>The variable display properties.</value>
        [DataMember]
        public VariableDisplayProperties VariableDisplayProperties { get; set; }

        /// <summary>
        /// Holds information about db type and entity table name
        /// </summary>
        [DataMember]
        public DataModelIdentity DataModelIdentity { get; set; }

        /// <summary>
        /// The upper most base variable type of the variable. For the Capture variable of type Document, this would be VariableType.Document
        /// </summary>
        [DataMember]
        public VariableType BaseVariableType { get; set; }
        #endregion //Public Properties

        #region Private Methods

        /// <summary>
        /// Intialize private variables
        /// </summary>
        private void Initialize()
        {
            // Defaults for a new or deserialized variable: unchanged, category not found until
            // set, and Empty type.
            changeStatus = JobVariableChangeControl.Unchanged;
            variableCategory = VariableCategory.VariableNotFound;
            // Empty objects rather than null, so ConvertToVariable hands non-null display
            // properties and identity to the Variable it builds. This holds only for instances
            // from the parameterless constructor or deserialization.
            VariableDisplayProperties = new VariableDisplayProperties();
            DataModelIdentity = new DataModelIdentity();
            dynamic = false;
            VariableType = VariableType.Empty;
            BaseVariableType = VariableType.Empty;
        }

        /// <summary>
        /// Called when this object is deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run the constructor, so this restores the defaults;
            // payload members read afterwards replace them.
            Initialize();
        }
        #endregion Private Methods

        #region Private members
        JobVariableChangeControl changeStatus;
        VariableCategory variableCategory;
        bool dynamic = false;
        #endregion
    }
}
