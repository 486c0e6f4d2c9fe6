#region using statements

using System;
using System.ComponentModel;
using System.Runtime.Serialization; // Used for the DataContract, DataMember, and EnumMember attributes
using System.Xml.Serialization; // Used for the XmlInclude attributes

using Agility.Common.Validation; // Used by the ConvertFromCoreModel method... for parameter validation.
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;

#endregion using statements

namespace Agility.Sdk.Model.Variables
{
    /// <summary>
    /// The <c>InputVariable</c> part defines input variable type.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(ComplexVariableValue))]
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
    [XmlInclude(typeof(object[][]))]
    [KnownType(typeof(object[][]))]
    [XmlInclude(typeof(object[]))]
    [KnownType(typeof(object[]))]
    public class InputVariable : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.JobVariable>
    {
        private string id;
        private object valueField;

        /// <summary>
        /// Initializes a new instance of the InputVariable class.
        /// </summary>
        public InputVariable()
        {
            // Id starts as an empty string here, so an Id that is never set reads as "" rather
            // than null. DataContractSerializer does not run constructors, so a deserialized
            // message without Id still yields null.
            this.id = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the InputVariable class.
        /// </summary>
        /// <param name="id">The identifier of the variable.</param>
        /// <param name="value">The value of the variable.</param>
        public InputVariable(string id, object value)
        {
            // Both fields are set directly, so no PropertyChanged is raised, and a null id is
            // stored as given.
            this.id = id;
            this.valueField = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(IsRequired = false, Name = "Id", Order = 0)]
        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                // PropertyChanged is raised on every assignment, even when the new value equals
                // the old one.
                OnPropertyChanged("Id");
            }
        }

        [DataMember(IsRequired = false, Name = "Value", Order = 1)]
        public object Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
                // Value is typed object, so it accepts anything. Only types listed in the
                // KnownType attributes, or primitives, can be serialized through the data
                // contract.
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// To enable versioning of data contract objects we implement IExtensibleDataObject.
        /// This is a member of that interface.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Convert the Object model INputVariable to CoreModel JobVariable
        /// </summary>
        /// <returns>The Core Model job variable.</returns>
        public DalsaTix.Core.Model.Variables.JobVariable ConvertToCoreModel()
        {
            // Value is first copied as is, and the checks below replace it with a core-model
            // object only for the SDK wrapper types they name. Any other value, such as a string,
            // a number or an object array, reaches the core unchanged.
            DalsaTix.Core.Model.Variables.JobVariable jobVar = new DalsaTix.Core.Model.Variables.JobVariable();
            jobVar.Id = this.Id;
            jobVar.Value = this.Value;

            if (this.Value is ComplexVariableValue)
            {
                DalsaTix.Core.Model.Variables.ComplexVariableValue coreComplexVariableValue = new DalsaTix.Core.Model.Variables.ComplexVariableValue();
                coreComplexVariableValue = ((ComplexVariableValue)this.Value).ConvertToCoreModel();
                jobVar.Value = coreComplexVariableValue;
            }

            if (this.Value is XmlExpressionVariable)
            {
                DalsaTix.Core.Model.Variables.XmlExpressionVariable coreXmlVariable = new DalsaTix.Core.Model.Variables.XmlExpressionVariable();
                // This cast assumes the conversion returns a core XmlExpressionVariable. Any other
                // result throws InvalidCastException.
                coreXmlVariable = (DalsaTix.Core.Model.Variables.XmlExpressionVariable)((XmlExpressionVariable)this.Value).ConvertToCoreModel();
                jobVar.Value = coreXmlVariable;
            }

            if (this.Value is JsonExpressionVariableValue)
            {
                DalsaTix.Core.Model.Variables.JsonExpressionVariableValue coreJsonVariable = new DalsaTix.Core.Model.Variables.JsonExpressionVariableValue();
                coreJsonVariable = ((JsonExpressionVariableValue)this.Value).ConvertToCoreModel();
                jobVar.Value = coreJsonVariable;
            }

            // The type is always Simple, whatever Value holds, including complex, XML and JSON
            // wrappers.
            jobVar.VariableType = DalsaTix.Core.Model.Enumerations.VariableType.Simple;

            return jobVar;
        }

        /// <summary>
        /// Converts from the core model to this object model.
        /// </summary>
        /// <param name="coreModelObject">The object to be converted.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if the method input parameter identified by <c>coreModelObject</c> is NULL.
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.JobVariable coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Now we copy the properties from the Core Model into our properties of the same name and type.
            //
            // NOTE: As a general rule, only change code within a 'CONVERSION MODIFICATION' area to add/remove properties.
            //       The rest of this file (outside those areas) ideally is model generated code should not be hand modified in any way.

            //******************** CONVERSION MODIFICATIONS **************************//
            // START: Code added to support properties/model members that need 
            //        special handling ie. anything not a string or base data type
            //        or needs a UI support attribute or to be marked mandatory.
            this.Id = coreModelObject.Id;
            // The core value is stored as is, with no conversion back into SDK wrapper types. A
            // round trip to the core model and back can therefore leave a core-model object in
            // Value. Both assignments go through the setters and raise PropertyChanged.
            this.Value = coreModelObject.Value;
            // END: Code added to support properties/model members that need 
            //      special handling ie. anything not a string or base data type
            //      or needs a UI support attribute or to be marked mandatory.
            //******************** CONVERSION MODIFICATIONS **************************//
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first. A subscriber removed on another thread
            // between the null check and the call then cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
