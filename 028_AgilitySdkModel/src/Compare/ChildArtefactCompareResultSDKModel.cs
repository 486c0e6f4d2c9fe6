/*
 * Records one property-level difference between a left and a right artefact: the property name,
 * both values and a status. Status travels as a short and is cast to and from
 * ArtefactCompareResultStatus during core-model conversion; the two values are assigned across as
 * the same object references.
 */
namespace Agility.Sdk.Model.Compare
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.Compare;
    using System.Runtime.Serialization;

    [DataContract(Name = "ChildArtefactCompareResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChildArtefactCompareResult : IExtensibleDataObject, ICoreModelConvertible<CoreModel.ChildArtefactCompareResult>
    {
        [DataMember(Name = "PropertyName", IsRequired = false, Order = 0)]
        public string PropertyName { get; set; }
        [DataMember(Name = "LeftsideValue", IsRequired = false, Order = 1)]
        public object LeftsideValue { get; set; }
        [DataMember(Name = "RightsideValue", IsRequired = false, Order = 2)]
        public object RightsideValue { get; set; }
        [DataMember(Name = "Status", IsRequired = false, Order = 3)]
        public short Status { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreModel.ChildArtefactCompareResult ConvertToCoreModel()
        {
            var model = new CoreModel.ChildArtefactCompareResult();

            model.LeftsideValue = this.LeftsideValue;
            model.RightsideValue = this.RightsideValue;
            model.PropertyName = this.PropertyName;
            // The cast does no range check, so any short passes through: e.g. a Status of 99
            // becomes ArtefactCompareResultStatus value 99 even when no member has that value.
            model.Status = (ArtefactCompareResultStatus)this.Status;
            return model;
        }

        public void ConvertFromCoreModel(CoreModel.ChildArtefactCompareResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.LeftsideValue = coreModelObject.LeftsideValue;
            this.RightsideValue = coreModelObject.RightsideValue;
            this.PropertyName = coreModelObject.PropertyName;
            // The reverse cast yields the enum's numeric value, so a status that started as a
            // short comes back as the same number.
            this.Status = (short)coreModelObject.Status;
        }
    }

    [CollectionDataContract(Name = "ChildArtefactCompareResultCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChildArtefactCompareResultCollection : BaseCollection<ChildArtefactCompareResult, CoreModel.ChildArtefactCompareResult>
    {

    }
}
