using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Lookups;
using Agility.Sdk.Model.Variables;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Entities
{
    /// <summary>
    /// Defines constraints on a field.
    /// </summary>
    [DataContract(Name = "FieldConstraint", Namespace = "http://www.docvendor.example/agility/services/sdk")]
    public class FieldConstraint : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.FieldConstraintEntity>
    {
        /// <summary>
        /// Holds received members that this contract does not define, so they survive a
        /// deserialize-and-serialize round trip through DataContractSerializer.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets if the field constraints has been declared.
        /// </summary>
        /// <value>If the field constraints has been declared.</value>
        [DataMember(Name = "HasConstraintsDeclared", Order = 0, IsRequired = false)]
        public bool HasConstraintsDeclared { get; set; }

        /// <summary>
        /// Gets or sets if the field is a required field.
        /// </summary>
        /// <value>If the field is a required field.</value>
        [DataMember(Name = "IsRequired", Order = 1, IsRequired = false)]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets the limit defined for maximum length of characters
        /// that can be stored in a string field.
        /// </summary>
        /// <value>The maximum length.</value>
        [DataMember(Name = "MaxLength", Order = 2, IsRequired = false)]
        public long MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the limit defined for minimum length of characters
        /// that can be stored in a string field.
        /// </summary>
        /// <value>The minimum length.</value>
        [DataMember(Name = "MinLength", Order = 3, IsRequired = false)]
        public long MinLength { get; set; }

        /// <summary>
        /// Gets or sets the max value of a number field.
        /// </summary>
        /// <value>The max number value.</value>
        [DataMember(Name = "MaxValue", Order = 4, IsRequired = false)]
        public double MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the min value for a number field.
        /// </summary>
        /// <value>The min number value.</value>
        [DataMember(Name = "MinValue", Order = 5, IsRequired = false)]
        public double MinValue { get; set; }

        /// <summary>
        /// Gets or sets the value to display when choice is empty
        /// </summary>
        /// <value>The empty selection string for choice field.</value>
        [DataMember(Name = "ChoiceEmptySelectionString", Order = 6, IsRequired = false)]
        public string ChoiceEmptySelectionString { get; set; }

        /// <summary>
        /// Gets or sets the value indicating if field is aggregate
        /// </summary>
        /// <value>True if aggregate.</value>
        [DataMember(Name = "IsAggregate", Order = 7, IsRequired = false)]
        public bool IsAggregate { get; set; }

        /// <summary>
        /// Gets or sets the value of mask defined for the field.
        /// </summary>
        /// <value>The mask of the field.</value>
        [DataMember(Name = "Mask", Order = 8, IsRequired = false)]
        public int Mask { get; set; }


        /// <summary>
        /// Gets or sets the value identifying if the field is a key field.
        /// </summary>
        /// <value><c>true</c> if this instance is a key field; otherwise, <c>false</c>.</value>
        [DataMember(Name = "IsKeyField", Order = 9, IsRequired = false)]
        public bool IsKeyField { get; set; }

        /// <summary>
        /// Gets or sets the if the field is a unique field
        /// </summary>
        /// <value><c>true</c> if field id unique; otherwise, <c>false</c>.</value>
        [DataMember(Name = "IsUnique", Order = 10, IsRequired = false)]
        public bool IsUnique { get; set; }

        /// <summary>
        /// Gets or sets the limit defined for maximum height or number of lines
        /// that can be stored in a multiline field.
        /// </summary>
        /// <value>The maximum number of lines.</value>
        [DataMember(Name = "MaxHeight", Order = 11, IsRequired = false)]
        public long MaxHeight { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>The extension data object.</value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        #endregion

        #region ICoreModelConvertible<FieldConstraintEntity> Members

        /// <summary>
        /// Converts to core entity.
        /// </summary>
        /// <returns>Returns  FieldConstraintEntity.</returns>
        public DalsaTix.Core.Model.Entities.FieldConstraintEntity ConvertToCoreModel()
        {
            // This is a field-for-field copy, and ExtensionData is not carried over to the core
            // entity. Every member is optional, so a payload that omitted one arrives with the
            // default (0, false or null), and that default is passed on as is.
            DalsaTix.Core.Model.Entities.FieldConstraintEntity coreEntity = new DalsaTix.Core.Model.Entities.FieldConstraintEntity
            {
                MaxLength = this.MaxLength,
                MinLength = this.MinLength,
                MaxHeight = this.MaxHeight,
                MaxValue = this.MaxValue,
                MinValue = this.MinValue,
                IsAggregate = this.IsAggregate,
                Mask = this.Mask,
                IsKeyField = this.IsKeyField,
                IsUnique = this.IsUnique,
                IsRequired = this.IsRequired,
                HasConstraintsDeclared = this.HasConstraintsDeclared,

                ChoiceEmptySelectionString = this.ChoiceEmptySelectionString
            };

            return coreEntity;
        }

        /// <summary>
        /// Converts to entity from the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.FieldConstraintEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Limits are copied as they are. Nothing here checks that MinLength is at most
            // MaxLength, or that MinValue is at most MaxValue.
            this.MaxLength = coreModelObject.MaxLength;
            this.MinLength = coreModelObject.MinLength;
            this.MaxHeight = coreModelObject.MaxHeight;

            this.MaxValue = coreModelObject.MaxValue;
            this.MinValue = coreModelObject.MinValue;

            this.IsAggregate = coreModelObject.IsAggregate;
            this.Mask = coreModelObject.Mask;
            this.IsKeyField = coreModelObject.IsKeyField;
            this.IsUnique = coreModelObject.IsUnique;
            this.IsRequired = coreModelObject.IsRequired;
            this.HasConstraintsDeclared = coreModelObject.HasConstraintsDeclared;

            // The choice empty selection string may be null and is copied without substitution.
            this.ChoiceEmptySelectionString = coreModelObject.ChoiceEmptySelectionString;
        }

        #endregion

    }

    /// <summary>
    /// Class EntityField
    /// </summary>
    [DataContract(Name = "EntityField", Namespace = "http://www.docvendor.example/agility/services/sdk")]
    public class EntityField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Entities.EntityField>
    {
        /// <summary>
        /// The extension data object
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityField"/> class.
        /// </summary>
        public EntityField()
        {
            // EntityID is created up front because both conversion methods dereference it without
            // a null check.
            this.EntityID = new EntityVariableValue();
        }

        /// <summary>
        /// Gets or sets the lookup entity record identifier.
        /// </summary>
        /// <value>The entity identifier.</value>
        [DataMember(Name = "EntityID", Order = 0, IsRequired = false)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "XML is a technology platform")]
        public EntityVariableValue EntityID { get; set; }

        /// <summary>
        /// Gets or sets the name of the key field1.
        /// </summary>
        /// <value>The name of the key field1.</value>
        [DataMember(Name = "KeyField1Name", Order = 1, IsRequired = false)]
        public string KeyField1Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the key field2.
        /// </summary>
        /// <value>The name of the key field2.</value>
        [DataMember(Name = "KeyField2Name", Order = 2, IsRequired = false)]
        public string KeyField2Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the key field3.
        /// </summary>
        /// <value>The name of the key field3.</value>
        [DataMember(Name = "KeyField3Name", Order = 3, IsRequired = false)]
        public string KeyField3Name { get; set; }

        /// <summary>
        /// Gets or sets the value of the key field1.
        /// </summary>
        /// <value>The value of the key field1.</value>
        [DataMember(Name = "KeyField1Value", Order = 4, IsRequired = false)]
        public string KeyField1Value { get; set; }

        /// <summary>
        /// Gets or sets the value of the key field2.
        /// </summary>
        /// <value>The value of the key field2.</value>
        [DataMember(Name = "KeyField2Value", Order = 5, IsRequired = false)]
        public string KeyField2Value { get; set; }

        /// <summary>
        /// Gets or sets the value of the key field3.
        /// </summary>
        /// <value>The value of the key field3.</value>
        [DataMember(Name = "KeyField3Value", Order = 6, IsRequired = false)]
        public string KeyField3Value { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>The extension data object.</value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        #endregion

        #region ICoreModelConvertible<EntityField> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Returns the converted model</returns>
        public DalsaTix.Core.Model.Entities.EntityField ConvertToCoreModel()
        {
            // Key field names and values are copied pairwise; a null name or value is passed
            // through as null.
            DalsaTix.Core.Model.Entities.EntityField coreModel = new DalsaTix.Core.Model.Entities.EntityField
            {
                EntityID = this.EntityID.ConvertToCoreModel(),
                KeyField1Name = this.KeyField1Name,
                KeyField1Value = this.KeyField1Value,
                KeyField2Name = this.KeyField2Name,
                KeyField2Value = this.KeyField2Value,
                KeyField3Name = this.KeyField3Name,
                KeyField3Value = this.KeyField3Value
            };

            return coreModel;
        }

        /// <summary>
        /// Converts from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.EntityField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // EntityID is filled in place rather than replaced, so it must be non-null here.
            this.EntityID.ConvertFromCoreModel(coreModelObject.EntityID);
            this.KeyField1Name = coreModelObject.KeyField1Name;
            this.KeyField1Value = coreModelObject.KeyField1Value;
            this.KeyField2Name = coreModelObject.KeyField2Name;
            this.KeyField2Value = coreModelObject.KeyField2Value;
            this.KeyField3Name = coreModelObject.KeyField3Name;
            this.KeyField3Value = coreModelObject.KeyField3Value;
        }

        #endregion
    }

    /// <summary>
    /// This class is a base entity for the data field entity.
    /// </summary>
    [DataContract(Name = "DataField", Namespace = "http://www.docvendor.example/agility/services/sdk")]
    [KnownType(typeof(object[]))]
    [KnownType(typeof(object[][]))]
    [XmlInclude(typeof(EntityField))]
    [KnownType(typeof(EntityField))]
    [XmlInclude(typeof(EntityFieldCollection))]
    [KnownType(typeof(EntityFieldCollection))]
    [KnownType(typeof(DataFieldCollection))]
    [XmlInclude(typeof(DataFieldCollection))]
    [XmlInclude(typeof(object[]))]
    [XmlInclude(typeof(object[][]))]
    public class DataField : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Entities.DataFieldEntity>
    {
        /// <summary>
        /// The extension data
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// The field name
        /// </summary>
        private string fieldName;

        /// <summary>
        /// The items
        /// </summary>
        private LookupItemCollection items;
        /// <summary>
        /// The data type
        /// </summary>
        private short dataType;
        /// <summary>
        /// The field value
        /// </summary>
        private object fieldValue;
        /// <summary>
        /// The currency format
        /// </summary>
        private string currencyFormat;

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Initializes a new instance of the <see cref="DataField"/> class.
        /// </summary>
        public DataField()
        {
            // These three members are created up front because ConvertFromCoreModel fills them in
            // place rather than replacing them. DataContractSerializer does not run this
            // constructor, so a deserialized instance holds only what the payload carried for
            // them.
            this.EntityListField = new EntityFieldCollection();
            this.Constraints = new FieldConstraint();
            this.Items = new LookupItemCollection();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataField"/> class.
        /// </summary>
        /// <param name="dataFieldEntity">The instance of data field from which class is initialized.</param>
        public DataField(DataField dataFieldEntity)
        {
            // Constraints ends up as the same FieldConstraint instance as the source's, so editing
            // it on either object affects both. ExtensionData and PropertyChanged subscribers are
            // not copied.
            ArgumentValidator.ValidateForNotNull("dataFieldEntity", dataFieldEntity);

            this.Id = dataFieldEntity.Id;
            this.DataType = dataFieldEntity.DataType;
            // These setters raise PropertyChanged during construction. That is harmless because
            // the event starts with an empty handler and nobody can have subscribed yet.
            this.Value = dataFieldEntity.Value;
            this.Items = dataFieldEntity.Items;
            this.Constraints = dataFieldEntity.Constraints;
            this.Description = dataFieldEntity.Description;
            this.Name = dataFieldEntity.Name;
            this.FieldLength = dataFieldEntity.FieldLength;
            this.WorkTypeMappedField = dataFieldEntity.WorkTypeMappedField;
            this.FieldType = dataFieldEntity.FieldType;
            this.LookupId = dataFieldEntity.LookupId;
            this.IsLookup = dataFieldEntity.IsLookup;
            this.EntityListField = dataFieldEntity.EntityListField;
            this.CurrencyFormat = dataFieldEntity.CurrencyFormat;
            this.LookupCategoryId = dataFieldEntity.LookupCategoryId;
        }

        /// <summary>
        /// Gets or sets the currency format.
        /// </summary>
        /// <value>The currency format.</value>
        [DataMember(Name = "CurrencyFormat", Order = 1, IsRequired = false)]
        public string CurrencyFormat
        {
            get { return this.currencyFormat; }

            set
            {
                // The notification fires even when the new value equals the old one. The same
                // holds for the other notifying setters.
                this.currencyFormat = value;
                this.OnPropertyChanged("CurrencyFormat");
            }
        }

        /// <summary>
        /// Gets or sets the entity list field.
        /// </summary>
        /// <value>The entity list field.</value>
        [DataMember(Name = "EntityListField", Order = 2, IsRequired = false)]
        public EntityFieldCollection EntityListField { get; set; }

        /// <summary>
        /// Gets or sets the type of the field.
        /// </summary>
        /// <value>The type of the field.</value>
        [DataMember(Name = "FieldType", Order = 3, IsRequired = false)]
        public short FieldType { get; set; }

        /// <summary>
        /// Gets or sets the work type mapped field.
        /// </summary>
        /// <value>The work type mapped field.</value>
        [DataMember(Name = "WorkTypeMappedField", Order = 4, IsRequired = false)]
        public string WorkTypeMappedField { get; set; }

        /// <summary>
        /// Gets or sets the length of the field.
        /// </summary>
        /// <value>The length of the field.</value>
        [DataMember(Name = "FieldLength", Order = 5, IsRequired = false)]
        public int FieldLength { get; set; }

        /// <summary>
        /// Gets or sets the name (identifier).
        /// </summary>
        /// <value>The namelized identifier.</value>
        [DataMember(Name = "Id", Order = 6, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>The name of the field.</value>
        [DataMember(Name = "Name", Order = 7, IsRequired = false)]
        public string Name
        {
            get
            {
                return this.fieldName;
            }

            set
            {
                this.fieldName = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember(Name = "Description", Order = 8, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        /// <value>The data type.</value>
        [DataMember(Name = "DataType", Order = 9, IsRequired = false)]
        public short DataType
        {
            get
            {
                return this.dataType;
            }

            set
            {
                this.dataType = value;
                this.OnPropertyChanged("DataType");
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember(Name = "Value", Order = 10, IsRequired = false)]
        public object Value
        {
            get
            {
                return this.fieldValue;
            }

            set
            {
                this.fieldValue = value;
                this.OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Gets or sets the constraints.
        /// </summary>
        /// <value>The constraints.</value>
        [DataMember(Name = "Constraints", Order = 11, IsRequired = false)]
        public FieldConstraint Constraints { get; set; }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>The items.</value>
        [DataMember(Name = "Items", Order = 12, IsRequired = false)]
        public LookupItemCollection Items
        {
            get
            {
                return this.items;
            }

            set
            {
                this.items = value;
                this.OnPropertyChanged("Items");
            }
        }

        /// <summary>
        /// Gets or sets the entity identifier of static data item
        /// </summary>
        /// <value>The entity identifier.</value>
        [DataMember(Name = "LookupId", Order = 13, IsRequired = false)]
        public string LookupId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is static data item
        /// </summary>
        /// <value><c>true</c> if this instance is static data item otherwise, <c>false</c>.</value>
        [DataMember(Name = "IsLookup", Order = 14, IsRequired = false)]
        public bool IsLookup { get; set; }

        /// <summary>
        /// This is the category identifier of the lookup list, converted to and from
        /// StaticListCategoryId. Order 15 keeps it last in the contract order.
        /// </summary>
        [DataMember(Name = "LookupCategoryId", Order = 15, IsRequired = false)]
        public string LookupCategoryId { get; set; }
        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>The extension data object.</value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        #endregion

        #region ICoreModelConvertible<DataFieldEntity> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Returns the converted model.</returns>
        public DalsaTix.Core.Model.Entities.DataFieldEntity ConvertToCoreModel()
        {
            // Value is handed over unchanged. No conversion based on DataType happens here.
            DalsaTix.Core.Model.Entities.DataFieldEntity coreEntity = new DalsaTix.Core.Model.Entities.DataFieldEntity
            {
                CurrencyFormat = this.CurrencyFormat,
                Value = System.Convert.ToString(this.Value, System.Globalization.CultureInfo.InvariantCulture)
            };

            if (this.EntityListField != null)
            {
                // The core collection is created only when the first converted field arrives. An
                // empty EntityListField therefore leaves coreEntity.EntityListField as the
                // DataFieldEntity constructor left it, rather than an empty collection.
                foreach (var field in this.EntityListField.ConvertToCoreModel())
                {
                    if (coreEntity.EntityListField == null)
                    {
                        coreEntity.EntityListField = new CoreModel.Entities.EntityFieldCollection();
                    }

                    coreEntity.EntityListField.Add(field);
                }
            }

            coreEntity.FieldType = this.FieldType;
            coreEntity.WorkTypeMappedField = this.WorkTypeMappedField;
            coreEntity.FieldLength = this.FieldLength;
            // Id maps to the core's differently cased ID.
            coreEntity.ID = this.Id;
            coreEntity.Name = this.Name;
            coreEntity.Description = this.Description;

            // The short is cast to the enumeration without a range check, so any number passes
            // whether or not it names a defined member. ConvertFromCoreModel casts it back, so the
            // number survives a round trip unchanged (7 becomes enum value 7, then 7 again).
            coreEntity.Type = (DalsaTix.Core.Model.Enumerations.ProcessDataType)this.DataType;

            // With no Constraints, coreEntity.Constraints keeps whatever DataFieldEntity sets by
            // default.
            if (this.Constraints != null)
            {
                coreEntity.Constraints = this.Constraints.ConvertToCoreModel();
            }

            if (this.Items != null)
            {
                foreach (var item in this.Items.ConvertToCoreModel())
                {
                    // Items are appended to ChoiceItemsSource without creating it first, so this
                    // relies on a new DataFieldEntity already holding that collection.
                    coreEntity.ChoiceItemsSource.Add(item);
                }
            }

            // The lookup properties map onto the core's static-list names: LookupId to
            // StaticListId, IsLookup to IsStaticDataList, and LookupCategoryId to
            // StaticListCategoryId.
            coreEntity.StaticListId = LookupId;
            coreEntity.IsStaticDataList = IsLookup;

            coreEntity.StaticListCategoryId = this.LookupCategoryId;

            return coreEntity;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Entities.DataFieldEntity coreModelObject)
        {
            // Each notifying setter below raises PropertyChanged as it runs, so listeners can
            // observe a partly converted field. For example, Value is updated before DataType.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Value = coreModelObject.Value;
            this.CurrencyFormat = coreModelObject.CurrencyFormat;

            if (coreModelObject.EntityListField != null)
            {
                // The converted fields go into the existing EntityListField, so it must be
                // non-null here. The default constructor creates it.
                this.EntityListField.ConvertFromCoreModel(coreModelObject.EntityListField);
            }

            this.FieldType = (short)coreModelObject.FieldType;
            this.WorkTypeMappedField = coreModelObject.WorkTypeMappedField;
            this.FieldLength = coreModelObject.FieldLength;
            this.Id = coreModelObject.ID;
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
            this.DataType = (short)coreModelObject.Type;

            // A null Constraints on the core entity keeps this object's current constraints rather
            // than clearing them.
            if (coreModelObject.Constraints != null)
            {
                this.Constraints.ConvertFromCoreModel(coreModelObject.Constraints);
            }

            // Likewise, a null ChoiceItemsSource keeps the current Items untouched.
            if (coreModelObject.ChoiceItemsSource != null)
            {
                this.Items.ConvertFromCoreModel(coreModelObject.ChoiceItemsSource);
            }

            // The same three pairs are mapped back from the static-list names.
            this.LookupId = coreModelObject.StaticListId;
            this.IsLookup = coreModelObject.IsStaticDataList;

            this.LookupCategoryId = coreModelObject.StaticListCategoryId;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Only Name, DataType, Value, Items and CurrencyFormat raise this notification. The
            // other properties change silently.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
