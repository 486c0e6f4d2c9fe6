using DalsaTix.Core.Model.Capture.Variant;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Categories;

namespace Agility.Sdk.Model.Capture.Variant
{
    #region VariantSummary
    /// <summary>
    /// Members with the same Order are written alphabetically, so LockedBy comes before
    /// VariantIdentity in the serialized element sequence. Renaming or reordering members changes
    /// that sequence.
    /// </summary>
    [DataContract(Name = "VariantSummary", Namespace = "http://www.vendor.example/agility/services/sdk")] 
    public class VariantSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.VariantSummary>
    {
        /// <summary>
        /// The three identities are created here because ConvertFromCoreModel fills them in place
        /// instead of assigning new objects.
        /// </summary>
        public VariantSummary()
            : base()
        {
            this.VariantIdentity = new VariantIdentity();
            LockedBy = new ResourceIdentity();
            Category = new CategoryIdentity();
        }

        /// <summary>
        /// Identity (ID and Serial Number) of the VariantSummary.
        /// </summary>
        [DataMember(Name = "VariantIdentity", Order = 1, IsRequired = false)]
        public VariantIdentity VariantIdentity { get; set; }

        /// <summary>
        /// Identity (ID and Serial Number) of the Resource that is locking the VariantSummary. May be null if not VariantIdentity is currently unlocked.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 1, IsRequired = false)]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// The current Category of the Variant, i.e. where the Variant is currently located in the Category Tree.
        /// This is just a Reference back to the original Category associated with the current Domain and is usually used
        /// to refer the Client back to the real Category, whether performing a validation or a classification of anotherwise
        /// working with the Category (Metadata/Fields). This Value will not usually be passed in except for reference
        /// and testing purposes.
        /// </summary>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Holds elements the data contract serializer did not recognise, so they are written back
        /// out unchanged on a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Capture.Variant.VariantSummary ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.Variant.VariantSummary variantSummary = new DalsaTix.Core.Model.Capture.Variant.VariantSummary();
            // VariantIdentity is converted without a null check, so it must be set. The
            // constructor ensures this unless a caller later clears it.
            variantSummary.VariantIdentity = this.VariantIdentity.ConvertToCoreModel();
            // A null LockedBy or Category leaves the matching core member unassigned.
            if (LockedBy != null)
            {
               variantSummary.LockedBy = LockedBy.ConvertToCoreModel();
            }

            if (Category != null)
            {
                variantSummary.Category = Category.ConvertToCoreModel();
            }
            return variantSummary;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.VariantSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The identities are filled in place, so each target object must be non-null whenever
            // the matching core member is present.
            this.VariantIdentity.ConvertFromCoreModel(coreModelObject.VariantIdentity);
            if (coreModelObject.LockedBy != null)
            {
                if (LockedBy == null)
                {
                    LockedBy = new ResourceIdentity();
                }
                LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            else
            {
                LockedBy = null;
            }

            if (coreModelObject.Category != null)
            {
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }
        }
    }
    #endregion

    #region VariantSummaryCollection
    [CollectionDataContract(Name = "VariantSummaryCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class VariantSummaryCollection : BaseCollection<VariantSummary, DalsaTix.Core.Model.Capture.Variant.VariantSummary>
    {
        public VariantSummaryCollection() : base(){}
    }
#endregion
}
