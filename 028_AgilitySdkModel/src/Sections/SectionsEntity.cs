/*
 * Wraps a list of sections as a serializable data contract and converts it to and from the
 * core-model sections entity. ConvertToCoreModel copies each converted item into a new core
 * object. ConvertFromCoreModel passes the core list to the SectionCollection so that it fills
 * itself.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Sections
{
    [DataContract(Name = "SectionsEntity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SectionsEntity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Sections.SectionsEntity>
    {
        /// <summary>
        /// Holds members this contract does not define, so data round-tripped through the
        /// serializer keeps them.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        public SectionsEntity()
        {
            this.Sections = new SectionCollection();
        }

        [DataMember(Name = "Sections", Order = 0, IsRequired = false)]
        public SectionCollection Sections { get; set; }

        public ExtensionDataObject ExtensionData
        {
            get => this.extensionDataObjectvalue;
            set => this.extensionDataObjectvalue = value;
        }

        public DalsaTix.Core.Model.Sections.SectionsEntity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Sections.SectionsEntity coreSections = new DalsaTix.Core.Model.Sections.SectionsEntity();

            // The serializer does not run the constructor, so Sections is null when the element is
            // absent. A null list is treated as empty, so the core object gets no sections instead
            // of a null dereference.
            foreach (var item in (this.Sections ?? new SectionCollection()).ConvertToCoreModel())
            {
                coreSections.Sections.Add(item);
            }

            return coreSections;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Sections.SectionsEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Recreated for the same reason before the core list is converted into it.
            if (this.Sections == null)
            {
                this.Sections = new SectionCollection();
            }

            this.Sections.ConvertFromCoreModel(coreModelObject.Sections);
        }
    }
}
