/*
 * Carries a document type's id, name and field groups as a serializable data contract and converts
 * it to and from the core DocumentTypeSummary2. The id and name are copied directly, while the
 * field groups are handed to their collection's own conversion methods.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreActions = DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
#pragma warning disable 1591
    [DataContract(Name = "DocumentTypeSummary2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentTypeSummary2 : IExtensibleDataObject, ICoreModelConvertible<CoreActions.DocumentTypeSummary2>
    {
        public DocumentTypeSummary2()
        {
        }

        [DataMember(Order = 1, IsRequired = false, Name = "Id")]
        public string Id { get; set; }

        [DataMember(Order = 2, IsRequired = false, Name = "Name")]
        public string Name { get; set; }

        [DataMember(Order = 3, IsRequired = false, Name = "FieldGroups")]
        public FieldGroupCollection FieldGroups { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreActions.DocumentTypeSummary2 ConvertToCoreModel()
        {
            var returnValue = new CoreActions.DocumentTypeSummary2();
            returnValue.Id = Id;
            returnValue.Name = Name;
            // A null FieldGroups leaves the core object's field groups as the core type sets them;
            // otherwise a fresh core collection is created and passed in to be filled from this
            // one.
            if (FieldGroups != null)
            {
                returnValue.FieldGroups = new CoreActions.FieldGroupCollection();
                FieldGroups.ConvertCollectionToCoreModel(returnValue.FieldGroups);
            }

            return returnValue;
        }

        public void ConvertFromCoreModel(CoreActions.DocumentTypeSummary2 coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
            // When the core object has no field groups, the current FieldGroups value is left
            // unchanged, so a reused instance keeps whatever groups it already held.
            if (coreModelObject.FieldGroups != null)
            {
                FieldGroups = new FieldGroupCollection();
                FieldGroups.ConvertFromCoreModel(coreModelObject.FieldGroups);
            }
        }
    }
#pragma warning restore 1591
}
