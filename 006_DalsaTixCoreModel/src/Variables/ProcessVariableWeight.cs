using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Similarly like <see cref="DalsaTix.Core.Model.Variables.ProcessVariables"/> class, this class will hold the comparison information for the variables.
    /// </summary>
    [DataContract]
    public class ProcessVariableWeight
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DalsaTix.Core.Model.Variables.ProcessVariableWeight"/> class.
        /// </summary>
        public ProcessVariableWeight()
        {
            // Initialize sets nothing, so a new instance holds type defaults: null strings, zero
            // Weight and VariableType, and HasUpperLimit false. The properties also carry
            // lower-case XmlElement names for XmlSerializer, while DataContract uses the property
            // names, so renaming a property changes only the DataContract form.
            Initialize();
        }
        /// <summary>
		/// Initializes a new instance of the <see cref="ProcessVariableWeight"/> class.
        /// </summary>
        /// <param name="processVariableWeight">The process variable weight.</param>
        public ProcessVariableWeight(ProcessVariableWeight processVariableWeight)
        {
            // Checked first because every following line reads from the source.
            ArgumentValidator.ValidateForNotNull("processVariableWeight", processVariableWeight);
            // Copies all nine members. They are strings and value types, so the copy shares no
            // mutable state with the source. A member added to the class has to be added here too,
            // or copies lose it without any error.
            DisplayName = processVariableWeight.DisplayName;
            HasUpperLimit = processVariableWeight.HasUpperLimit;
            Operator = processVariableWeight.Operator;
            Operator1 = processVariableWeight.Operator1;
            Value = processVariableWeight.Value;
            Value1 = processVariableWeight.Value1;
            VariableID = processVariableWeight.VariableID;
            VariableType = processVariableWeight.VariableType;
            Weight = processVariableWeight.Weight;
        }
        #endregion Constructor
        #region Public Methods


        /// <summary>
        /// Gets or sets the variable ID.
        /// </summary>
        /// <value>The variable ID.</value>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "VariableID", Justification = "VariableID is valid for us")]
        [DataMember]
        [XmlElement(ElementName = "variableid", Form = XmlSchemaForm.Unqualified)]
        public string VariableID { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        [DataMember]
        [XmlElement(ElementName = "displayname", Form = XmlSchemaForm.Unqualified)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the type of the variable.
        /// </summary>
        /// <value>The type of the variable.</value>
        [DataMember]
        [XmlElement(ElementName = "variabletype", Form = XmlSchemaForm.Unqualified)]
        public Int16 VariableType { get; set; }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        /// <value>The operator.</value>
        [DataMember]
        [XmlElement(ElementName = "operator", Form = XmlSchemaForm.Unqualified)]
        public string Operator { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        [XmlElement(ElementName = "value", Form = XmlSchemaForm.Unqualified)]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        /// <value>The weight.</value>
        [DataMember]
        [XmlElement(ElementName = "weight", Form = XmlSchemaForm.Unqualified)]
        public int Weight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has upper limit.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has upper limit; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        [XmlElement(ElementName = "hasUpperLimit", Form = XmlSchemaForm.Unqualified)]
        public bool HasUpperLimit { get; set; }

        /// <summary>
        /// Gets or sets the operator1.
        /// </summary>
        /// <value>The operator1.</value>
        [DataMember]
        [XmlElement(ElementName = "operator1", Form = XmlSchemaForm.Unqualified)]
        public string Operator1 { get; set; }

        /// <summary>
        /// Gets or sets the value1.
        /// </summary>
        /// <value>The value1.</value>
        [DataMember]
        [XmlElement(ElementName = "value1", Form = XmlSchemaForm.Unqualified)]
        public string Value1 { get; set; }
        #endregion Public Methods

        #region Public Override Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Returns null when DisplayName was never set, as after the parameterless constructor.
            return DisplayName;
        }
        #endregion Public Override Methods

        #region Private Method
        /// <summary>
        /// Provides the initializers for the <see cref="DalsaTix.Core.Model.Variables.ProcessVariableWeight"/> class.
        /// </summary>
        private void Initialize()
        {
        }
        /// <summary>
        /// Called when this object is deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Kept so any default put in Initialize also reaches deserialized instances, which
            // DataContractSerializer creates without running the constructor.
            Initialize();
        }
        #endregion Private Method
    }
}
