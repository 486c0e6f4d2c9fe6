/*
 * Carries the data captured in a test: a document identity, a folder identity, a set of assets and
 * a variable id string. It converts both ways to the core model type of the same name. Single
 * nested members convert through their own methods. The asset set is copied into a target
 * collection made here, and the variable id is assigned directly in both directions.
 */
namespace Agility.Sdk.Model.Processes.Test
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.Test.CaptureData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.CaptureData>
    {
        /// <summary>
        /// Gets or sets the document identity.
        /// </summary>
        [DataMember(Name = "DocumentIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentIdentity DocumentIdentity { get; set; }

        /// <summary>
        /// Gets or sets the folder identity.
        /// </summary>
        [DataMember(Name = "FolderIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FolderIdentity FolderIdentity { get; set; }

        /// <summary>
        /// Gets or sets the assets.
        /// </summary>
        [DataMember(Name = "Assets", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Assets.AssetCollection Assets { get; set; }

        /// <summary>
        /// Gets or sets the var id.
        /// </summary>
        [DataMember(Name = "VarId", Order = 4, IsRequired = false)]
        public string VarId { get; set; }

        /// <summary>
        /// Any unknown serialized members kept here for round trips are not carried into the core
        /// model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.Test.CaptureData ConvertToCoreModel()
        {
            // Created before any check, so capture data with nothing set still converts to an
            // empty core object rather than null.
            var coreModelObject = new DalsaTix.Core.Model.Processes.Test.CaptureData();
            if (this.DocumentIdentity != null)
            {
                coreModelObject.DocumentIdentity = this.DocumentIdentity.ConvertToCoreModel();
            }
            if (this.FolderIdentity != null)
            {
                coreModelObject.FolderIdentity = this.FolderIdentity.ConvertToCoreModel();
            }
            if (this.Assets != null)
            {
                // Whether the asset set exists, not its size, decides whether a core collection is
                // created. An empty set still gets one, and a null set gets none.
                coreModelObject.Assets = new DalsaTix.Core.Model.Assets.AssetCollection();
                this.Assets.ConvertCollectionToCoreModel(coreModelObject.Assets);
            }
            // The variable id needs no null guard, since a null string is simply assigned across.
            coreModelObject.VarId = this.VarId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.CaptureData coreModelObject)
        {
            // Validation runs before any member is read or changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core member leaves this instance's matching member as it was; only members
            // that are present are replaced with fresh SDK objects.
            if (coreModelObject.DocumentIdentity != null)
            {
                this.DocumentIdentity = new Agility.Sdk.Model.Capture.DocumentIdentity();
                this.DocumentIdentity.ConvertFromCoreModel(coreModelObject.DocumentIdentity);
            }
            if (coreModelObject.FolderIdentity != null)
            {
                this.FolderIdentity = new Agility.Sdk.Model.Capture.FolderIdentity();
                this.FolderIdentity.ConvertFromCoreModel(coreModelObject.FolderIdentity);
            }
            if (coreModelObject.Assets != null)
            {
                this.Assets = new Agility.Sdk.Model.Assets.AssetCollection();
                this.Assets.ConvertFromCoreModel(coreModelObject.Assets);
            }
            this.VarId = coreModelObject.VarId;
        }
    }
}
