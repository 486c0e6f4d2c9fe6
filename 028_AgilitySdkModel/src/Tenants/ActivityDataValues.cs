using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Represents a row of "Activity Data Values".
    /// </summary>
    [DataContract(Name = "ActivityDataValues", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityDataValues :
        IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.Tenants.ActivityDataValues>
    {
        /// <summary>
        /// Members are written in Order sequence. Changing a Name or an Order changes the wire
        /// contract that existing clients already use.
        /// </summary>
        [DataMember(Name = "IsCaptureActivity", Order = 0, IsRequired = false)]
        public bool IsCaptureActivity { get; set; }

        /// <summary>
        /// An ordered list of the data values in this row.
        /// </summary>
        [DataMember(Name = "Values", Order = 1, IsRequired = false)]
        public DataValueCollection Values { get; set; }

        /// <summary>
        /// A status indicator for the row.
        /// </summary>
        [DataMember(Name = "Status", Order = 2, IsRequired = false)] //this property would ideally be an enum, but WCF seems to use string serialization for enum values -
        //anything else causes problems with the format of certain generated .net objects (i.e. the interface and data contract for the SDK web service).
        public short Status { get; set; }

        /// <summary>
        /// See <see cref="System.Runtime.Serialization.IExtensibleDataObject.ExtensionData" />
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }


        /// <summary>
        /// See <see cref="ICoreModelConvertible{CORE_MODEL_OBJECT_TYPE}.ConvertToCoreModel" />
        /// </summary>
        public DalsaTix.Core.Model.Tenants.ActivityDataValues ConvertToCoreModel()
        {
            // Always builds a new core object, so later changes to it never reach this contract
            // instance.
            DalsaTix.Core.Model.Tenants.ActivityDataValues coreModelObject = new DalsaTix.Core.Model.Tenants.ActivityDataValues();

            coreModelObject.IsCaptureActivity = this.IsCaptureActivity;
            // A null Values stays null on the core object. It does not become an empty collection.
            if (this.Values != null)
            {
                coreModelObject.Values = new DalsaTix.Core.Model.Tenants.DataValueCollection();

                // The cast throws InvalidCastException unless both collections are List of core
                // DataValue. Items are added one by one in their existing order.
                foreach (DalsaTix.Core.Model.Tenants.DataValue valueItem in (List<DalsaTix.Core.Model.Tenants.DataValue>)this.Values.ConvertToCoreModel())
                    ((List<DalsaTix.Core.Model.Tenants.DataValue>)coreModelObject.Values).Add(valueItem);
            }
            // The short is cast straight to LiveActivityStatus with no range check. A number with
            // no named member passes through unchanged.
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.LiveActivityStatus)this.Status;

            return coreModelObject;
        }

        /// <summary>
        /// See <see cref="ICoreModelConvertible{CORE_MODEL_OBJECT_TYPE}.ConvertFromCoreModel" />
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.ActivityDataValues coreModelObject)
        {
            // A null argument throws here, before any property of this object is overwritten.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", (object)coreModelObject);

            this.IsCaptureActivity = coreModelObject.IsCaptureActivity;
            // If the core Values is null, this.Values keeps its previous value rather than being
            // cleared.
            if (coreModelObject.Values != null)
            {
                this.Values = new DataValueCollection();
                this.Values.ConvertFromCoreModel(coreModelObject.Values);
            }
            // This reverses the cast in ConvertToCoreModel, so a round trip keeps the same numeric
            // status.
            this.Status = (short)coreModelObject.Status;
        }
    }
}
