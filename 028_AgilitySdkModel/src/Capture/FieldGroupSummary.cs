/*
 * Holds a field group's id and name as a serializable data contract and copies both values into a
 * new core FieldGroupSummary or back from an existing one.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreActions = DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
#pragma warning disable 1591
    [DataContract(Name = "FieldGroupSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldGroupSummary : IExtensibleDataObject, ICoreModelConvertible<CoreActions.FieldGroupSummary>
    {
        public FieldGroupSummary()
        {
            // Defaults both strings to empty for instances built in code; deserialized instances
            // skip this constructor, so an absent element stays null.
            Id = string.Empty;
            Name = string.Empty;
        }

        [DataMember(Order = 1, IsRequired = false, Name = "Id")]
        public string Id { get; set; }

        [DataMember(Order = 2, IsRequired = false, Name = "Name")]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreActions.FieldGroupSummary ConvertToCoreModel()
        {
            return new CoreActions.FieldGroupSummary() { Id = this.Id, Name = this.Name };
        }

        public void ConvertFromCoreModel(CoreActions.FieldGroupSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
        }
    }
#pragma warning restore 1591
}
