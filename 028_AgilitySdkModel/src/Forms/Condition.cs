using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using CoreModel = DalsaTix.Core.Model;
    using Interfaces.CoreModelConversion;

    /// <summary>
    /// Object that defines a single condition.
    /// </summary>
    [DataContract(Name = "Condition", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class Condition : ICoreModelConvertible<CoreModel.Forms.Condition>, INotifyPropertyChanged, IExtensibleDataObject
    {
        /// <summary>
        /// Holds members that arrive in serialized data but are not part of this contract, so a
        /// deserialize/serialize round trip through DataContractSerializer sends them back out
        /// unchanged.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// The Order values on the data members below fix the element sequence on the wire.
        /// DataContractSerializer does not bind out-of-order elements to these members, so renaming
        /// a Name or reordering breaks exchange with existing peers.
        /// </summary>
        private string startParenthesis;
        private string id;
        private string conditionOperator;
        private string conditionValue;
        private short source;
        private string endParenthesis;
        private string logicalOperator;
        private short controlType;
        private short fieldType;

        /// <summary>
        /// The opening parenthesis associated with the condition
        /// </summary>
        [DataMember(Name = "StartParenthesis", IsRequired = false, Order = 0)]
        public string StartParenthesis
        {
            get { return startParenthesis; }
            set
            {
                // Notifies only on a real change. String != compares by value, so setting an equal
                // string raises nothing.
                if (startParenthesis != value)
                {
                    startParenthesis = value;
                    this.OnPropertyChanged("StartParenthesis");
                }
            }
        }

        /// <summary>
        /// The Id of the variable or control that is being checked against
        /// </summary>
        [DataMember(Name = "Id", IsRequired = false, Order = 1)]
        public string Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// The operator associated with the conditon
        /// </summary>
        [DataMember(Name = "Operator", IsRequired = false, Order = 2)]
        public string Operator
        {
            get { return conditionOperator; }
            set
            {
                if (this.conditionOperator != value)
                {
                    conditionOperator = value;
                    this.OnPropertyChanged("Operator");
                }
            }
        }

        /// <summary>
        /// The value that is being compared
        /// </summary>
        [DataMember(Name = "Value", IsRequired = false, Order = 3)]
        public string Value
        {
            get { return conditionValue; }
            set
            {
                if (conditionValue != value)
                {
                    conditionValue = value;
                    this.OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// The source of the condition
        /// </summary>
        [DataMember(Name = "Source", IsRequired = false, Order = 4)]
        public short Source
        {
            get { return source; }
            set
            {
                if (source != value)
                {
                    source = value;
                    this.OnPropertyChanged("Source");
                }
            }
        }

        /// <summary>
        /// The closing parenthesis associated with the conditon
        /// </summary>
        [DataMember(Name = "EndParenthesis", IsRequired = false, Order = 5)]
        public string EndParenthesis
        {
            get { return endParenthesis; }
            set
            {
                if (endParenthesis != value)
                {
                    endParenthesis = value;
                    this.OnPropertyChanged("EndParenthesis");
                }
            }
        }

        /// <summary>
        /// Toggleable operators.  Change between "AND" and "OR" to define the relationship between this and the next conditon
        /// </summary>
        [DataMember(Name = "LogicalOperator", IsRequired = false, Order = 6)]
        public string LogicalOperator
        {
            get { return logicalOperator; }
            set
            {
                if (logicalOperator != value)
                {
                    logicalOperator = value;
                    this.OnPropertyChanged("LogicalOperator");
                }
            }
        }

        /// <summary>
        /// The Control Type
        /// </summary>
        [DataMember(Name = "ControlType", IsRequired = false, Order = 7)]
        public short ControlType
        {
            get { return controlType; }
            set
            {
                if (controlType != value)
                {
                    controlType = value;
                    this.OnPropertyChanged("ControlType");
                }
            }
        }

        /// <summary>
        /// The Field Type
        /// </summary>
        [DataMember(Name = "FieldType", IsRequired = false, Order = 8)]
        public short FieldType
        {
            get { return fieldType; }
            set
            {
                if (fieldType != value)
                {
                    fieldType = value;
                    this.OnPropertyChanged("FieldType");
                }
            }
        }

        /// <summary>
        /// Inherited from INotifyProperyChanged. Allows the class to raise events if the attributes are changed
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the structure containing extra data.
        /// </summary>
        /// <returns>An System.Runtime.Serialization.ExtensionDataObject object that contains data that is not recognized as belonging to the data contract.</returns>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <inheritdoc />
        public CoreModel.Forms.Condition ConvertToCoreModel()
        {
            // The shorts are cast straight to the enums with no range check. A value that has no
            // named member still converts and is carried through as a bare number.
            return new CoreModel.Forms.Condition
            {
                Id = Id,
                ControlType = (CoreModel.Enumerations.SourceControlType) ControlType,
                EndParenthesis = EndParenthesis,
                FieldType = (CoreModel.Enumerations.SourceDataType) FieldType,
                LogicalOperator = LogicalOperator,
                Operator = Operator,
                Source = (CoreModel.Enumerations.ValueSource) Source,
                StartParenthesis = StartParenthesis,
                Value = Value
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(CoreModel.Forms.Condition coreModelObject)
        {
            // The argument is checked before any property is assigned, so a rejected call changes
            // nothing here.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each assignment goes through its setter, so listeners get one PropertyChanged per
            // property whose value actually differs, in this order.
            this.Id = coreModelObject.Id;
            // An explicit enum-to-short cast keeps only the low 16 bits. For example, an
            // underlying value of 70000 would arrive as 4464.
            this.ControlType = (short) coreModelObject.ControlType;
            this.EndParenthesis = coreModelObject.EndParenthesis;
            this.FieldType = (short) coreModelObject.FieldType;
            this.LogicalOperator = coreModelObject.LogicalOperator;
            this.Operator = coreModelObject.Operator;
            this.Source = (short) coreModelObject.Source;
            this.StartParenthesis = coreModelObject.StartParenthesis;
            this.Value = coreModelObject.Value;
        }

        /// <summary>
        /// Method that invokes the PropertyChanged EventHandler and registers the PropertyChanged variable
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);

            }
        }
    }

    /// <summary>
    /// Collection class for Condition Collection
    /// </summary>
    [CollectionDataContract(Name = "ConditionCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ConditionCollection : BaseCollection<Condition, CoreModel.Forms.Condition>
    {
    }

}
