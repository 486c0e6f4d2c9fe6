/*
 * Carries a pair of folder type identities, a root and a second one, across the SDK service
 * contract, and converts the pair to and from the core model's matching type. Each direction
 * copies an identity only when the source side has one and lets the nested identity convert
 * itself. Where the source side is null, the target property is left as it was.
 */
namespace Agility.Sdk.Model.Capture
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    [DataContract(Name = "AssociatedFolderType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AssociatedFolderType : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.AssociatedFolderType>
    {
        [DataMember(Name="RootFolderTypeIdentity", Order=0, IsRequired=false)]
        public FolderTypeIdentity RootFolderTypeIdentity { get; set; }

        [DataMember(Name="FolderTypeIdentity", Order=1, IsRequired=false)]
        public FolderTypeIdentity FolderTypeIdentity { get; set; }

        /// <summary>
        /// Holds members that arrive in a payload but are unknown to this contract, so they survive
        /// a read and write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds a fresh core object each call, so a null identity here leaves that core property
        /// at the core type's own default.
        /// </summary>
        public DalsaTix.Core.Model.Capture.AssociatedFolderType ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.AssociatedFolderType type = new DalsaTix.Core.Model.Capture.AssociatedFolderType();
            if (this.RootFolderTypeIdentity != null)
            {
                type.RootFolderTypeIdentity = this.RootFolderTypeIdentity.ConvertToCoreModel();
            }
            if (this.FolderTypeIdentity != null)
            {
                type.FolderTypeIdentity = this.FolderTypeIdentity.ConvertToCoreModel();
            }
            return type;
        }

        /// <summary>
        /// A null argument is rejected before any property is read; a null core identity leaves the
        /// matching property here unchanged rather than clearing it.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.AssociatedFolderType coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.RootFolderTypeIdentity != null)
            {
                // A new SDK identity is created for each copy instead of filling any instance
                // already held.
                this.RootFolderTypeIdentity = new FolderTypeIdentity();
                this.RootFolderTypeIdentity.ConvertFromCoreModel(coreModelObject.RootFolderTypeIdentity);
            }
            if (coreModelObject.FolderTypeIdentity != null)
            {
                this.FolderTypeIdentity = new FolderTypeIdentity();
                this.FolderTypeIdentity.ConvertFromCoreModel(coreModelObject.FolderTypeIdentity);
            }
        }
    }
}
