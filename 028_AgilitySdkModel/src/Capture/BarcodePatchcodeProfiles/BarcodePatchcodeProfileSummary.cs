using System.Linq;
using Agility.Common.Validation;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles
{
    /// <summary>
    /// Model object to represent the Identity and Description of a Barcode and Patchcode Profile.
    /// </summary>
    [DataContract(Name = "BarcodePatchcodeProfileSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BarcodePatchcodeProfileSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileSummary>
    {
        /// <summary>
        /// Creates new Barcode and Patchcode Profile Summary objects.
        /// </summary>
        public BarcodePatchcodeProfileSummary()
        {
            // Created here because both conversion methods dereference Identity without a null
            // check.
            this.Identity = new BarcodePatchcodeProfileIdentity();
            this.Description = string.Empty;
        }

        /// <summary>
        /// Gets or sets the Identity of the Barcode and Patchcode Profile.
        /// </summary>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public BarcodePatchcodeProfileIdentity Identity{ get; set; }

        /// <summary>
        /// Gets or sets the description of the BarcodePatchcodeProfile.
        /// </summary>
        [DataMember(Name = "Description", Order = 1, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the serialized data from an older object.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #region CoreModel Conversion
        /// <summary>
        /// Converts SDK model object to a Core model object.
        /// </summary>        
        public DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileSummary ConvertToCoreModel()
        {
            // Throws NullReferenceException if Identity has been set to null, for example by
            // deserializing an explicit nil element.
            return new DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileSummary()
            {
                Identity = this.Identity.ConvertToCoreModel(),
                Description = this.Description
            };
        }

        /// <summary>
        /// Populates this model object using information from a Core model.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Updates the existing Identity in place; a null core Identity is rejected by that
            // method's own argument check.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Description = coreModelObject.Description;
        }
        #endregion
    }
}
