namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// This class has the contract definition of raise dax event
    /// </summary>
    [DataContract(Name = "RaiseDaxEventData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RaiseDaxEventData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RaiseDaxEventData>
    {
        /// <summary>
        /// Sets nothing, so numeric members start at 0 and strings at null. DaxInstanceName uses
        /// Order 0, so it is serialized before ActionType.
        /// </summary>
        public RaiseDaxEventData()
        {
        }

        /// <summary>
        /// Gets or sets the dax instance name
        /// </summary>
        [DataMember(Name = "DaxInstanceName", Order = 0, IsRequired = false)]
        public string DaxInstanceName { get; set; }

        /// <summary>
        /// Gets or sets the action type
        /// </summary>
        [DataMember(Name = "ActionType", Order = 1, IsRequired = false)]
        public string ActionType { get; set; }

        /// <summary>
        /// Gets or sets the table name related to the event
        /// </summary>
        [DataMember(Name = "TableName", Order = 2, IsRequired = false)]
        public string TableName { get; set; }

        /// <summary>
        /// Gets or sets the table id related to the event
        /// </summary>
        [DataMember(Name = "TableId", Order = 3, IsRequired = false)]
        public int TableId { get; set; }

        /// <summary>
        /// Gets or sets the record id related to the event
        /// </summary>
        [DataMember(Name = "RecordId", Order = 4, IsRequired = false)]
        public long RecordId { get; set; }

        /// <summary>
        /// Gets or sets the original record information before the modification
        /// </summary>
        [DataMember(Name = "OriginalRecord", Order = 5, IsRequired = false)]
        public string OriginalRecord { get; set; }

        /// <summary>
        /// Gets or sets the modified record information
        /// </summary>
        [DataMember(Name = "UpdatedRecord", Order = 6, IsRequired = false)]
        public string UpdatedRecord { get; set; }

        /// <summary>
        /// Gets or sets the fields changed in the record
        /// </summary>
        [DataMember(Name = "FieldsChanged", Order = 7, IsRequired = false)]
        public string FieldsChanged { get; set; }

        #region IExtensibleDataObject Members
        /// <summary>
        /// Holds members this contract does not define, so they are sent back again rather than
        /// lost when the object is passed back.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region Convert to Core Model
        /// <summary>
        /// Builds a new core object on every call and leaves this object unchanged.
        /// </summary>
        public DalsaTix.Core.Model.Integration.RaiseDaxEventData ConvertToCoreModel()
        {
            // Fields are copied one-to-one with no checks. An unset TableId or RecordId arrives as
            // 0. The record and field strings are passed through without being parsed.
            return new DalsaTix.Core.Model.Integration.RaiseDaxEventData()
            {
                ActionType = this.ActionType,
                DaxInstanceName = this.DaxInstanceName,
                FieldsChanged = this.FieldsChanged,
                OriginalRecord = this.OriginalRecord,
                RecordId = this.RecordId,
                TableId = this.TableId,
                TableName = this.TableName,
                UpdatedRecord = this.UpdatedRecord
            };
        }
        #endregion

        #region Convert from Core Model

        /// <summary>
        /// To convert core to SDK model.
        /// This method converts input from core model(Server side object) 
        /// to Data contract model (SDK Object)
        /// </summary>
        /// <param name="coreModelObject">
        /// The core model object. 
        /// It should not be null.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RaiseDaxEventData coreModelObject)
        {
            // Rejects a null source before any field is copied, so a failed call leaves this
            // object as it was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ActionType = coreModelObject.ActionType;
            this.DaxInstanceName = coreModelObject.DaxInstanceName;
            this.FieldsChanged = coreModelObject.FieldsChanged;
            this.OriginalRecord = coreModelObject.OriginalRecord;
            this.RecordId = coreModelObject.RecordId;
            this.TableId = coreModelObject.TableId;
            this.TableName = coreModelObject.TableName;
            this.UpdatedRecord = coreModelObject.UpdatedRecord;
        }
        #endregion
    }
}
