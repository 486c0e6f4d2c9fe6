using System.Collections.Generic;
using System.Linq;
using Agility.Common.Validation;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;

namespace Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles
{
    /// <summary>
    /// Model object to represent all associations using this Barcode and Patchcode profile.
    /// </summary>
    [DataContract(Name = "BarcodePatchcodeProfileAssociations", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BarcodePatchcodeProfileAssociations : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileAssociations>
    {
        /// <summary>
        /// Creates new Barcode and Patchcode Profile Associations objects.
        /// </summary>
        public BarcodePatchcodeProfileAssociations()
        {
            // Created here so that ConvertFromCoreModel can fill the existing collection directly.
            AssociatedProcesses = new ProcessIdentityCollection();
        }

        /// <summary>
        /// List of the Process identities using the Barcode and Patchcode Profile.
        /// </summary>
        [DataMember(IsRequired = false, Name = "AssociatedProcesses", Order = 0)]
        public ProcessIdentityCollection AssociatedProcesses { get; set; }

        /// <summary>
        /// Gets or sets the serialized data from an older object.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #region CoreModel Conversion
        /// <summary>
        /// Converts SDK model object to a Core model object.
        /// Unused in this configuration
        /// </summary>
        public DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileAssociations ConvertToCoreModel()
        {
            // Always returns null, so callers must not pass the result on as a usable core object.
            return null;
        }

        /// <summary>
        /// Populates this model object using information from a Core model.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileAssociations coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.AssociatedProcesses != null)
            {
                // Fills the collection created by the constructor instead of replacing it; a null
                // core collection leaves the current contents unchanged.
                this.AssociatedProcesses.ConvertFromCoreModel(coreModelObject.AssociatedProcesses);
            }
        }
        #endregion
    }
}
