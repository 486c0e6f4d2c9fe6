/*
 * Declares four integration types as they are sent by the service SDK, each paired with a
 * collection type, and maps each one to the core-model type of the same name. DaxColumn, DaxEntity
 * and DaxFieldValue are flat records whose conversions copy every data member one to one. DaxField
 * is a tree node whose ChildDaxFields hold nested fields that are converted through their
 * collection. Converting to the core model builds a new object, while converting from it
 * overwrites the current instance after validating the argument. DaxField is the only type here
 * that raises PropertyChanged when its properties are set.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Integration;
using DalsaTix.Core.Model.Integration;

namespace Agility.Sdk.Model.Integration
{
    /// <summary>
    /// Pairs a column name with a value. ColumnValueVariable is typed as object, so its runtime
    /// type must be one that DataContractSerializer can resolve.
    /// </summary>
    [DataContract(Name = "DaxColumn", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DaxColumn : IExtensibleDataObject, Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Integration.DaxColumn>
    {
        [DataMember(Name = "ColumnName", Order = 1, IsRequired = false)]
        public string ColumnName { get; set; }

        [DataMember(Name = "ColumnValueVariable", Order = 2, IsRequired = false)]
        public object ColumnValueVariable { get; set; }

        /// <summary>
        /// This is not a DataMember, because IExtensibleDataObject fills it with unrecognized
        /// elements during deserialization and writes them back out on serialization. None of the
        /// conversions in this file carries it across to the core model.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Returns a new core column. ColumnValueVariable is assigned by reference, so both objects
        /// share the same value instance.
        /// </summary>
        public DalsaTix.Core.Model.Integration.DaxColumn ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.DaxColumn()
            {
                ColumnName = ColumnName,
                ColumnValueVariable = ColumnValueVariable
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.DaxColumn coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            ColumnName = coreModelObject.ColumnName;
            ColumnValueVariable = coreModelObject.ColumnValueVariable;
        }
    }

    /// <summary>
    /// Only the serialized list name is declared here; conversion of the elements is inherited from
    /// BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "DaxColumnCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DaxColumnCollection : BaseCollection<DaxColumn, DalsaTix.Core.Model.Integration.DaxColumn> { }

    [DataContract(Name = "DaxEntity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DaxEntity : IExtensibleDataObject, Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Integration.DaxEntity>
    {
        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        private System.Runtime.Serialization.ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// name field
        /// </summary>
        private string serviceFileName;

        /// <summary>
        /// name field
        /// </summary>
        private string entityName;

        /// <summary>
        /// name field
        /// </summary>
        private string xsdName;

        /// <summary>
        /// guid field
        /// </summary>
        private string guid;

        /// <summary>
        /// action field
        /// </summary>
        private short action;

        /// <summary>
        /// Action starts at 0, the same value a deserialized instance gets when Action is absent
        /// from the payload.
        /// </summary>
        public DaxEntity()
        {
            this.Action = 0;
        }
        /// <summary>
        /// The parameter order is serviceFileName, entityName, xsdName, which differs from the
        /// data-member order ServiceFileName, XsdName, EntityName. Both middle arguments are
        /// strings, so swapping them still compiles. Guid, ComplexTypeName and ClassName are left
        /// null.
        /// </summary>
        public DaxEntity(string serviceFileName, string entityName, string xsdName, short action)
        {
            this.ServiceFileName = serviceFileName;
            this.EntityName = entityName;
            this.XsdName = xsdName;
            this.Action = action;
        }

        [DataMember(Name = "ServiceFileName", Order = 1, IsRequired = false)]
        public string ServiceFileName
        {
            get
            {
                return this.serviceFileName;
            }
            set
            {
                this.serviceFileName = value;
            }
        }

        [DataMember(Name = "XsdName", Order = 2, IsRequired = false)]
        public string XsdName
        {
            get
            {
                return this.xsdName;
            }
            set
            {
                this.xsdName = value;
            }
        }

        [DataMember(Name = "EntityName", Order = 3, IsRequired = false)]
        public string EntityName
        {
            get
            {
                return this.entityName;
            }
            set
            {
                this.entityName = value;
            }
        }

        /// <summary>
        /// The value is copied to and from the core model unchanged, and this class gives no
        /// meaning to particular values.
        /// </summary>
        [DataMember(Name = "Action", Order = 4, IsRequired = false)]
        public short Action
        {
            get
            {
                return this.action;
            }
            set
            {
                this.action = value;
            }
        }

        /// <summary>
        /// Kept as a string, so no format is checked here. Inside this class the bare name Guid
        /// refers to this property, not to System.Guid.
        /// </summary>
        [DataMember(Name = "Guid", Order = 5, IsRequired = false)]
        public string Guid
        {
            get
            {
                return this.guid;
            }
            set
            {
                this.guid = value;
            }
        }


        [DataMember(Name = "ComplexTypeName", Order = 6, IsRequired = false)]
        public string ComplexTypeName { get; set; }

        [DataMember(Name = "ClassName", Order = 7, IsRequired = false)]
        public string ClassName { get; set; }


        /// <summary>
        /// Gets or sets extension data for forward compatibility.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Returns a new core entity with all seven values copied. In the initializer each
        /// left-hand name is a member of the core object and each right-hand name reads this
        /// instance, so Guid = Guid copies this entity's Guid.
        /// </summary>
        public DalsaTix.Core.Model.Integration.DaxEntity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.DaxEntity()
            {
                ServiceFileName = (this.ServiceFileName),
                XsdName = this.XsdName, EntityName = this.EntityName, Action = this.Action,
                Guid = Guid,
                ComplexTypeName = ComplexTypeName,
                ClassName = ClassName
            };
        }

        /// <summary>
        /// Overwrites all seven values from the core object, including with nulls. These setters
        /// raise no notifications.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.DaxEntity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            ServiceFileName = coreModelObject.ServiceFileName;
            XsdName = coreModelObject.XsdName;
            EntityName = coreModelObject.EntityName;
            Action = coreModelObject.Action;
            Guid = coreModelObject.Guid;
            ComplexTypeName = coreModelObject.ComplexTypeName;
            ClassName = coreModelObject.ClassName;
        }

        #endregion
    }

    [CollectionDataContract(Name = "DaxEntityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DaxEntityCollection : BaseCollection<DaxEntity, DalsaTix.Core.Model.Integration.DaxEntity> { }

    /// <summary>
    /// One node of a field tree. The core type names two members differently, so Type maps to
    /// FieldType and VariableId maps to VariableName in both directions.
    /// </summary>
    [DataContract(Name = "DaxField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DaxField : IExtensibleDataObject, Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Integration.DaxField>
    {
        private string attributeName;
        private object attributeValue;
        private string type;
        private string variableId;
        private DaxFieldCollection childDaxFields;

        /// <summary>
        /// Instances built in code start with an empty child list. ConvertFromCoreModel works
        /// through ChildDaxFields and needs it non-null.
        /// </summary>
        public DaxField()
        {
            this.ChildDaxFields = new DaxFieldCollection();
        }

        [field: NonSerialized]      // Do not serialize the PropertyChanged event handler (this will cause the serialization to fail)
        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(Name = "AttributeName", Order = 1, IsRequired = false)]
        public string AttributeName
        {
            get
            {
                return this.attributeName;
            }
            set
            {
                this.attributeName = value;
                this.OnPropertyChanged("AttributeName");
            }
        }

        [DataMember(Name = "AttributeValue", Order = 2, IsRequired = false)]
        public object AttributeValue
        {
            get
            {
                return this.attributeValue;
            }
            set
            {
                this.attributeValue = value;
                this.OnPropertyChanged("AttributeValue");
            }
        }

        [DataMember(Name = "Type", Order = 3, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
                this.OnPropertyChanged("Type");
            }
        }

        [DataMember(Name = "VariableId", Order = 4, IsRequired = false)]
        public string VariableId
        {
            get
            {
                return this.variableId;
            }
            set
            {
                this.variableId = value;
                this.OnPropertyChanged("VariableId");
            }
        }

        /// <summary>
        /// Each child is itself a DaxField with its own ChildDaxFields, so the structure can nest
        /// to any depth and converts recursively through the collection.
        /// </summary>
        [DataMember(Name = "ChildDaxFields", Order = 5, IsRequired = false)]
        public DaxFieldCollection ChildDaxFields
        {
            get
            {
                return this.childDaxFields;
            }
            set
            {
                this.childDaxFields = value;
                this.OnPropertyChanged("ChildDaxFields");
            }
        }

        /// <summary>
        /// This is an auto-property outside the notifying setters, so filling it during
        /// deserialization raises no PropertyChanged.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds a new core field. The child collection is not assigned:
        /// ConvertCollectionToCoreModel is given the core object's own ChildDaxFields to fill, and
        /// a null ChildDaxFields here leaves that core collection untouched.
        /// </summary>
        public DalsaTix.Core.Model.Integration.DaxField ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.DaxField daxField = new DalsaTix.Core.Model.Integration.DaxField();
            daxField.AttributeName = (this.AttributeName);
            daxField.AttributeValue = this.AttributeValue;
            daxField.FieldType = this.Type;
            daxField.VariableName = this.VariableId;
            if (this.ChildDaxFields != null)
            {
                this.ChildDaxFields.ConvertCollectionToCoreModel(daxField.ChildDaxFields);
            }

            return daxField;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.DaxField coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each of these four assignments raises PropertyChanged, while the child conversion
            // below does not.
            this.AttributeName = coreModelObject.AttributeName;
            this.AttributeValue = coreModelObject.AttributeValue;
            this.Type = coreModelObject.FieldType;
            this.VariableId = coreModelObject.VariableName;
            // Converts into the existing child collection in place, so the ChildDaxFields setter
            // and its notification are not triggered.
            this.ChildDaxFields.ConvertFromCoreModel(coreModelObject.ChildDaxFields);
        }

        /// <summary>
        /// The delegate is read once into a local, so a concurrent unsubscribe cannot null it
        /// between the check and the call.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [CollectionDataContract(Name = "DaxFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DaxFieldCollection : BaseCollection<DaxField, DalsaTix.Core.Model.Integration.DaxField> { }

    /// <summary>
    /// Name and Value are both strings, unlike the object-typed AttributeValue on DaxField, so any
    /// other value must be turned into a string before it is stored here.
    /// </summary>
    [DataContract(Name = "DaxFieldValue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DaxFieldValue : IExtensibleDataObject, Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Integration.DaxFieldValue>
    {
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public string Value { get; set; }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Returns a new core value with Name and Value copied. Strings are immutable, so later
        /// changes to either object's properties do not affect the other.
        /// </summary>
        public DalsaTix.Core.Model.Integration.DaxFieldValue ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.DaxFieldValue()
            {
                Name = Name,
                Value = Value
            };
        }

        /// <summary>
        /// Overwrites both values, including with nulls, once the argument has been validated.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.DaxFieldValue coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Name = coreModelObject.Name;
            Value = coreModelObject.Value;
        }
    }

    /// <summary>
    /// This is the serialized list of name and value pairs; conversion of its elements is inherited
    /// from BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "DaxFieldValueCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DaxFieldValueCollection : BaseCollection<DaxFieldValue, DalsaTix.Core.Model.Integration.DaxFieldValue> { }
}
