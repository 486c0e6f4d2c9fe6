/*
 * Carries the single set-as-working-folder flag of a package add request across the service
 * boundary and copies it to and from the core model type of the same name. Each conversion copies
 * the bool by value, so the wire object and the core object share no state afterwards.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.SourceControl;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.SourceControl
{
    /// <summary>
    /// Specifies the import or export options for adding a SourceControlPackage.
    /// </summary>
    [DataContract(Name = "AddPackageOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AddPackageOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SourceControl.AddPackageOptions>
    {
        #region Properties
        
        /// <summary>
        /// Gets or sets the setAsWorkingFolder flag.
        /// </summary>
        [DataMember(Name = "SetAsWorkingFolder", Order = 1, IsRequired = false)]
        public bool SetAsWorkingFolder { get; set; }

        #endregion
        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds members received in the serialized form that this contract does not declare, so
        /// they survive a read-then-write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        public DalsaTix.Core.Model.SourceControl.AddPackageOptions ConvertToCoreModel()
        {
            DalsaTix.Core.Model.SourceControl.AddPackageOptions addPackageOptions = new DalsaTix.Core.Model.SourceControl.AddPackageOptions();
            addPackageOptions.SetAsWorkingFolder = SetAsWorkingFolder;
            
            return addPackageOptions;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.SourceControl.AddPackageOptions coreModelObject)
        {
            // The not-null check runs before the assignment, so the flag is only overwritten once
            // the argument has passed it.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            SetAsWorkingFolder = coreModelObject.SetAsWorkingFolder;
        }

        #endregion
    }
}
