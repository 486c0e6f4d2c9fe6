using System.Linq;
using Agility.Common.Validation;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles
{
    /// <summary>
    /// Model object to represent an ID and Name of a Barcode and Patchcode Profile.
    /// </summary>
    [DataContract(Name = "BarcodePatchcodeProfileIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BarcodePatchcodeProfileIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity>
    {
        /// <summary>
        /// Gets or sets the Barcode and Patchcode Profile ID.
        /// </summary>
        [DataMember(Name = "Id", Order=0, IsRequired = false)]
        [Identity]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Barcode and Patchcode Profile name.
        /// </summary>
        [DataMember(Name = "Name", Order=1, IsRequired = false)]
        public string Name { get; set; }

        #region CoreModel Conversion
        /// <summary>
        /// Converts SDK model object to a Core model object.
        /// </summary>        
        public DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity ConvertToCoreModel()
        {
            // Identity values are copied as they stand, with no check on Id or Name; both may be
            // null.
            return new DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity()
            {
                Id = this.Id,
                Name = this.Name
            };
        }

        /// <summary>
        /// Populates this model object using information from a Core model.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity coreModelObject)
        {
            // Throws on null before either field is assigned, so Id and Name are never left
            // half-updated.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
        #endregion

        /// <summary>
        /// Gets or sets the serialized data from an older object.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
