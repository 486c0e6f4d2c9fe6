/*
 * Carries one search hit between the SDK contract and the core search model. The item type travels
 * as a short, and the two identities are nested SDK objects. ConvertToCoreModel builds a fresh
 * core object from the current properties, while ConvertFromCoreModel overwrites this instance in
 * place from a non-null core object.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Search;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Search
{
    /// <summary>
    /// This class represents the data returned from a search.
    /// </summary>
    [DataContract(
        Name = "SearchArtifactsResult",
        Namespace = "http://www.galtarix.com/agility/services/sdk"
    )]
    public class SearchArtifactsResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Search.SearchArtifactsResult>
    {
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "Version", Order = 2, IsRequired = false)]
        public double Version { get; set; }

        [DataMember(Name = "DocumentTypeIdentity", Order = 3, IsRequired = false)]
        public Capture.DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        [DataMember(Name = "DocumentVariantIdentity", Order = 4, IsRequired = false)]
        public Capture.Variant.VariantIdentity DocumentVariantIdentity { get; set; }

        /// <summary>
        /// Stored as a short so the contract holds a plain number. Both conversions cast to and
        /// from the core SearchItemType enum, and a number with no matching enum member passes
        /// through the cast unchanged.
        /// </summary>
        [DataMember(Name = "SearchItemType", Order = 5, IsRequired = false)]
        public short SearchItemType { get; set; }

        [DataMember(Name = "IsItemLocked", Order = 6, IsRequired = false)]
        public bool IsItemLocked { get; set; }
        [DataMember(Name = "Description", Order = 7, IsRequired = false)]
        public string Description { get; set; }
        /// <summary>
        /// Provides a data structure to store extra data elements that are not defined in the current version of a data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        public SearchArtifactsResult()
        {

        }
        public DalsaTix.Core.Model.Search.SearchArtifactsResult ConvertToCoreModel()
        {
            // Nested identities are converted only when present, so a null identity stays null in
            // the core result instead of throwing NullReferenceException.
            var returnVal = new DalsaTix.Core.Model.Search.SearchArtifactsResult
            {
                Id = Id,
                SearchItemType = (DalsaTix.Core.Model.Enumerations.SearchItemType)SearchItemType,
                Name = Name,
                DocumentTypeIdentity = DocumentTypeIdentity != null ? DocumentTypeIdentity.ConvertToCoreModel() : null,
                DocumentVariantIdentity = DocumentVariantIdentity != null ? DocumentVariantIdentity.ConvertToCoreModel() : null,
                IsItemLocked = IsItemLocked,
                Version = Version,
                Description = Description
            };

            return returnVal;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Search.SearchArtifactsResult coreModelObject)
        {
            // Checked first because every line below dereferences coreModelObject.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Version = coreModelObject.Version;
            // When the source identity is null, the current DocumentTypeIdentity is left as it was
            // rather than cleared. The same holds for DocumentVariantIdentity below.
            if (coreModelObject.DocumentTypeIdentity != null)
            {
                DocumentTypeIdentity = new Capture.DocumentTypeIdentity();
                DocumentTypeIdentity.ConvertFromCoreModel(coreModelObject.DocumentTypeIdentity);
            }
            if (coreModelObject.DocumentVariantIdentity != null)
            {
                DocumentVariantIdentity = new Capture.Variant.VariantIdentity();
                DocumentVariantIdentity.ConvertFromCoreModel(coreModelObject.DocumentVariantIdentity);
            }
            this.IsItemLocked = coreModelObject.IsItemLocked;
            // The cast keeps the enum's underlying number, so a member whose value is 3 is stored
            // as 3.
            this.SearchItemType = (short)coreModelObject.SearchItemType;
            this.Version = coreModelObject.Version;
            this.Description = coreModelObject.Description;
        }
    }

}
