/*
 * Groups the business rule and formatter associations of a folder type for the SDK service and
 * converts them to and from the core model. The constructor creates both collections, and both
 * conversions use them without null checks. Converting out copies each converted element into the
 * collections of a new core object. Converting in passes each core collection to the matching SDK
 * collection's own conversion.
 */
namespace Agility.Sdk.Model.Capture
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    [DataContract(Name="FolderTypeAssociations", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class FolderTypeAssociations : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FolderTypeAssociations>
    {
        public FolderTypeAssociations()
        {
            this.AssociatedRules = new BusinessRuleAssociationCollection();
            this.AssociatedFormatters = new FormatterAssociationCollection();
        }

        [DataMember(Name="AssociatedRules", Order=0, IsRequired=false)]
        public BusinessRuleAssociationCollection AssociatedRules { get; set; }

        [DataMember(Name="AssociatedFormatters", Order=1, IsRequired=false)]
        public FormatterAssociationCollection AssociatedFormatters { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Capture.FolderTypeAssociations ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.FolderTypeAssociations associations = new DalsaTix.Core.Model.Capture.FolderTypeAssociations();
            // Adds elements one by one into the collection the new core object already holds,
            // which assumes the core constructor created it.
            foreach (var e in this.AssociatedRules.ConvertToCoreModel())
            {
                associations.AssociatedRules.Add(e);
            }
            foreach (var e in this.AssociatedFormatters.ConvertToCoreModel())
            {
                associations.AssociatedFormatters.Add(e);
            }
            return associations;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FolderTypeAssociations coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The existing collection objects receive the core content, so any reference to them
            // held elsewhere sees the result.
            this.AssociatedRules.ConvertFromCoreModel(coreModelObject.AssociatedRules);
            this.AssociatedFormatters.ConvertFromCoreModel(coreModelObject.AssociatedFormatters);
        }
    }
}
