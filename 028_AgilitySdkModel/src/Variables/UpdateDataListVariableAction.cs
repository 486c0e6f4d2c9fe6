#region using statements

using System;
using System.Runtime.Serialization; // Used for the DataContract, DataMember, and EnumMember attributes

using Agility.Common.Validation; // Used by the ConvertFromCoreModel method... for parameter validation.
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

#endregion using statements

namespace Agility.Sdk.Model.Variables
{
    /// <summary>
    /// The <c>UpdateDataListVariableAction</c> part defines the Data List Variable Action type.
    /// </summary>
    /// <remarks>
    /// The <c>UpdateDataListVariableAction</c> part is used as an Underlying Data Type (UDT) by a wide variety of Actions and Expressions within the SDK.
    /// The UpdateDataList Action is a generic action that enables you to create/read/update/delete or append rows to a Data List of a business case. 
    /// You can use the UpdateDataList action to validate your data against custom validations prior to updating the row data in the Data List.
    /// </remarks>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UpdateDataListVariableAction : ICoreModelConvertible<DalsaTix.Core.Model.Variables.UpdateDataListVariableAction>
    {
        /// <summary>
        /// Action is held as Int16 and cast numerically to the core enum on conversion, with no
        /// range check. Its numbers must match the enum's underlying values.
        /// </summary>
        private Int16 action;
        private Int16 rowIndex;
        private object dataListVariableValue;
        /// <summary>
        /// Backs FieldData, whose DataMember name is "FieldData" followed by two spaces, exactly as
        /// written. Peers must use that exact name for the member to bind.
        /// </summary>
        private DataListFieldMappingCollection fieldData;
        private DataListFieldMappingCollection searchCriteria;

        /// <summary>
        /// The constructor makes both collections and both identities non-null, and the conversion
        /// methods depend on that. DataContractSerializer does not run this constructor, so a
        /// deserialized instance holds only what the message carried.
        /// </summary>
        public UpdateDataListVariableAction()
        {
            this.DataListVariableValue = null;
            this.FieldData = new DataListFieldMappingCollection();
            this.SearchCriteria = new DataListFieldMappingCollection();
            CurrentProcessIdentity = new Processes.ProcessIdentity();
            AssociatedCaseProcessIdentity = new Processes.ProcessIdentity();
        }

        #region Public Members

        /// <summary>
        /// The type of action to perform on the row: Create, Update or Delete.
        /// </summary>
        [DataMember(IsRequired = false, Name = "Action", Order = 0)]
        public Int16 Action
        {
            get => action;
            set => action = value;
        }

        /// <summary>
        /// This property will hold value of the referenced DataList Variable.
        /// </summary>
        /// <remarks>
        /// This property is used to hold the data list variable value.
        /// Type is UDT of DataList.
        /// </remarks>
        [DataMember(IsRequired = false, Name = "DataListVariableValue", Order = 1)]
        public object DataListVariableValue
        {
            get => dataListVariableValue;
            set => dataListVariableValue = value;
        }

        /// <summary>
        /// List of Key-Value pair representing DataList field names and values 
        /// </summary>
        [DataMember(IsRequired = false, Name = "FieldData  ", Order = 2)]
        public DataListFieldMappingCollection FieldData
        {
            get => fieldData;
            set => fieldData = value;
        }

        /// <summary>
        /// The Row index of the DataList row being updated, deleted or retrieved (read)
        /// </summary>
        [DataMember(IsRequired = false, Name = "RowIndex", Order = 3)]
        public Int16 RowIndex
        {
            // RowIndex is Int16, so the largest index it can carry is 32767.
            get => (rowIndex);
            set => rowIndex = value;
        }

        /// <summary>
        /// List of key-value pair in which the 'key' is a regular expression used to identify fields, the value is a hard-coded literal or an expression that evaluates at runtime to properties in a data set.
        /// These values are used in creating and 'executing' a query against an external Data Model to search for the DataList row to be updated or deleted.
        /// </summary>
        [DataMember(IsRequired = false, Name = "SearchCriteria", Order = 4)]
        public DataListFieldMappingCollection SearchCriteria
        {
            get => searchCriteria;
            set => searchCriteria = value;
        }

        /// <summary>
        /// Every member from Order 5 on has IsRequired = false. Any member missing from a message
        /// keeps its CLR default: null for strings and identities, false for bools.
        /// </summary>
        [DataMember(IsRequired = false, Name = "CurrentProcessIdentity", Order = 5)]
        public Processes.ProcessIdentity CurrentProcessIdentity { get; set; }

        [DataMember(IsRequired = false, Name = "AssociatedCaseProcessIdentity", Order = 6)]
        public Processes.ProcessIdentity AssociatedCaseProcessIdentity { get; set; }

        [DataMember(IsRequired = false, Name = "DataModelId", Order = 7)]
        public string DataModelId { get; set; }

        [DataMember(IsRequired = false, Name = "IsTopLevelMapping", Order = 8)]
        public bool IsTopLevelMapping { get; set; }
        
        [DataMember(IsRequired = false, Name = "MappedFieldId", Order = 9)]
        public string MappedFieldId { get; set; }

        [DataMember(IsRequired = false, Name = "MappedDataObjectModelId", Order = 10)]
        public string MappedDataObjectModelId { get; set; }

        [DataMember(IsRequired = false, Name = "ReturnFirstFound", Order = 11)]
        public bool ReturnFirstFound { get; set; }

        [DataMember(IsRequired = false, Name = "IsSearchTopLevelMapping", Order = 12)]
        public bool IsSearchTopLevelMapping { get; set; }

        /// <summary>
        /// Converts from a value type of this object model to a value type of the Core Model.
        /// </summary>
        /// <returns>A value type of the Core Model.</returns>        
        public DalsaTix.Core.Model.Variables.UpdateDataListVariableAction ConvertToCoreModel()
        {
            // A new core item is filled on each call. Action is cast straight to the core enum,
            // and FieldData and SearchCriteria are written into the collections the core item
            // already holds rather than assigned.
            DalsaTix.Core.Model.Variables.UpdateDataListVariableAction coreItem = new DalsaTix.Core.Model.Variables.UpdateDataListVariableAction();
            // Now we copy the properties from our object to the Core Model of the same name and type.
            //
            // NOTE: As a general rule, only change code within a 'CONVERSION MODIFICATION' area to add/remove properties.
            //       The rest of this file (outside those areas) ideally is model generated code should not be hand modified in any way.

            //******************** CONVERSION MODIFICATIONS **************************//
            // START: Code added to support properties/model members that need 
            //        special handling ie. anything not a string or base data type
            //        or needs a UI support attribute or to be marked mandatory.

            coreItem.Action = (DalsaTix.Core.Model.Enumerations.UpdateDataListVariableActionType)this.Action;
            // DataListVariableValue is passed by reference and not converted, whatever type it
            // holds.
            coreItem.DataListVariableValue = this.DataListVariableValue;
            coreItem.DataModelId = this.DataModelId;            
            // A null collection skips conversion, which leaves the core item's own FieldData as
            // the core constructor made it.
            if (this.FieldData != null)
            {
                this.FieldData.ConvertCollectionToCoreModel(coreItem.FieldData);
            }
            coreItem.RowIndex = this.RowIndex;
            if (this.SearchCriteria != null)
            {
                this.SearchCriteria.ConvertCollectionToCoreModel(coreItem.SearchCriteria);
            }

            // A null identity skips conversion, which leaves the core item's own identity as
            // the core constructor made it.
            if (CurrentProcessIdentity != null)
            {
                coreItem.CurrentProcessIdentity = CurrentProcessIdentity.ConvertToCoreModel();
            }
            if (AssociatedCaseProcessIdentity != null)
            {
                coreItem.AssociatedCaseProcessIdentity = AssociatedCaseProcessIdentity.ConvertToCoreModel();
            }

            coreItem.DataModelId = DataModelId;
            coreItem.IsTopLevelMapping = IsTopLevelMapping;
            coreItem.MappedFieldId = MappedFieldId;
            coreItem.MappedDataObjectModelId = MappedDataObjectModelId;
            coreItem.ReturnFirstFound = ReturnFirstFound;
            coreItem.IsSearchTopLevelMapping = IsSearchTopLevelMapping;

            return coreItem;
        }

        /// <summary>
        /// Converts from the core model to this object model.
        /// </summary>
        /// <param name="coreModelObject">The object to be converted.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if the method input parameter identified by <c>coreModelObject</c> is NULL.
        /// </exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.UpdateDataListVariableAction coreModelObject)
        {
            // Throws before any member is touched, so a null argument leaves this instance
            // unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Now we copy the properties from the Core Model into our properties of the same name and type.
            //
            // NOTE: As a general rule, only change code within a 'CONVERSION MODIFICATION' area to add/remove properties.
            //       The rest of this file (outside those areas) ideally is model generated code should not be hand modified in any way.

            //******************** CONVERSION MODIFICATIONS **************************//
            // START: Code added to support properties/model members that need 
            //        special handling ie. anything not a string or base data type
            //        or needs a UI support attribute or to be marked mandatory.

            this.Action = (Int16)coreModelObject.Action;
            this.DataListVariableValue = coreModelObject.DataListVariableValue;
            this.DataModelId = coreModelObject.DataModelId;     
            // FieldData and SearchCriteria must be non-null here, because conversion fills the
            // existing collections rather than creating new ones.
            this.FieldData.ConvertFromCoreModel(coreModelObject.FieldData);
            this.RowIndex = coreModelObject.RowIndex;
            this.IsTopLevelMapping = coreModelObject.IsTopLevelMapping;
            this.SearchCriteria.ConvertFromCoreModel(coreModelObject.SearchCriteria);

            // Both identities are converted in place rather than replaced, so they must already
            // exist.
            CurrentProcessIdentity.ConvertFromCoreModel(coreModelObject.CurrentProcessIdentity);
            AssociatedCaseProcessIdentity.ConvertFromCoreModel(coreModelObject.AssociatedCaseProcessIdentity);
            MappedFieldId = coreModelObject.MappedFieldId; 
            MappedDataObjectModelId = coreModelObject.MappedDataObjectModelId;
            ReturnFirstFound = coreModelObject.ReturnFirstFound;
            IsSearchTopLevelMapping = coreModelObject.IsSearchTopLevelMapping;

            // END: Code added to support properties/model members that need 
            //      special handling ie. anything not a string or base data type
            //      or needs a UI support attribute or to be marked mandatory.
            //******************** CONVERSION MODIFICATIONS **************************//
        }

        #endregion Public Members
    }
}
