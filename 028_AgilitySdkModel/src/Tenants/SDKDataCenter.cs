/*
 * Defines a labelled long value and two collection contracts used by activity data rows. DataValue
 * converts one to one with its core counterpart. DataValueCollection holds DataValue items so
 * ActivityDataValues can convert all of a row's values in one call. ActivityDataValuesCollection
 * does the same for a list of ActivityDataValues rows.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Name = "DataValue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataValue :
        IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.Tenants.DataValue>
    {
        [DataMember(Name = "LabelText", Order = 0, IsRequired = false)]
        public string LabelText { get; set; }

        [DataMember(Name = "Value", Order = 1, IsRequired = false)]
        public long Value { get; set; }

        /// <summary>
        /// See <see cref="System.Runtime.Serialization.IExtensibleDataObject.ExtensionData" />
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }


        /// <summary>
        /// Returns a new core DataValue with the same label and number, so a label "Open" with 12
        /// becomes a core value with "Open" and 12.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.DataValue ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Tenants.DataValue
            {
                LabelText = this.LabelText,
                Value = this.Value
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.DataValue coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", (object)coreModelObject);

            this.LabelText = coreModelObject.LabelText;
            this.Value = coreModelObject.Value;
        }
    }

    /// <summary>
    /// ActivityDataValues.ConvertToCoreModel casts this collection's converted result to a List of
    /// core DataValue, so BaseCollection's conversion output must stay a list of that type.
    /// </summary>
    [CollectionDataContract(Name = "DataValueCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataValueCollection :
        BaseCollection<DataValue, DalsaTix.Core.Model.Tenants.DataValue>
    {
    }

    [CollectionDataContract(Name = "ActivityDataValuesCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityDataValuesCollection :
        BaseCollection<ActivityDataValues, DalsaTix.Core.Model.Tenants.ActivityDataValues>
    {
    }
}
