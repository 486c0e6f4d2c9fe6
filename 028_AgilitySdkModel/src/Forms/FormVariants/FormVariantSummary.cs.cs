using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture.Variant;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.FormVariants
{
    /// <summary>
    /// Providing a summary of a form variant
    /// </summary>
    [DataContract(Name = "FormVariantSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormVariantSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormVariants.FormVariantSummary>
    {
        /// <summary>
        /// This holds members the contract does not declare, so they survive a deserialize and
        /// serialize round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private VariantIdentity variantIdentity;
        private FormIdentity formIdentity;

        /// <summary>
        /// Initializes a new instance of the <see cref="Agility.Sdk.Model.Forms.FormVariants.FormVariantSummary" /> class.
        /// </summary>
        public FormVariantSummary()
        {
            // Both identities start as empty objects, so a new summary converts with non-null
            // identities. DataContractSerializer does not run this constructor, so a deserialized
            // instance whose optional members are absent has null identities.
            VariantIdentity = new VariantIdentity();
            FormIdentity = new FormIdentity();
        }

        /// <summary>
        /// The data object extension
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Gets and sets the Variant Identity to which this form belongs
        /// </summary>
        [DataMember(Name = nameof(VariantIdentity), Order = 1, IsRequired = false)]
        public VariantIdentity VariantIdentity
        {
            get
            {
                return variantIdentity;
            }
            set
            {
                variantIdentity = value;
            }
        }

        /// <summary>
        /// Gets and sets the Form Identity details
        /// </summary>
        [DataMember(Name = nameof(FormIdentity), Order = 2, IsRequired = false)]
        public FormIdentity FormIdentity
        {
            get
            {
                return formIdentity;
            }
            set
            {
                formIdentity = value;
            }
        }

        /// <summary>
        /// Converts this object into an equivalent core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public DalsaTix.Core.Model.Forms.FormVariants.FormVariantSummary ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Forms.FormVariants.FormVariantSummary();

            // A null identity leaves the matching core property at its default.
            if (VariantIdentity != null)
            { coreModel.VariantIdentity = VariantIdentity.ConvertToCoreModel(); }

            if (FormIdentity != null)
            { coreModel.FormIdentity = FormIdentity.ConvertToCoreModel(); }

            return coreModel;
        }


        /// <summary>
        /// Converts a core model object into it's model class equivalent.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormVariants.FormVariantSummary coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // A null core identity keeps the current value, for example the empty one from the
            // constructor, rather than setting it to null.
            if (coreModelObject.VariantIdentity != null)
            {
                // A new instance is created and filled instead of the existing one, so any
                // reference held elsewhere is not changed.
                VariantIdentity = new VariantIdentity();
                VariantIdentity.ConvertFromCoreModel(coreModelObject.VariantIdentity);
            }

            if (coreModelObject.FormIdentity != null)
            {
                FormIdentity = new FormIdentity();
                FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }
        }
    }
}
