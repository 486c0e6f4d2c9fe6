using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a folder identity to use in copy or restore.
    /// </summary>
    [DataContract(Name = "FolderIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FolderIdentity>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the FolderIdentity class.
        /// </summary>
        public FolderIdentity()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Property changed event handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Get or set the folder ID.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 1, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Get or set the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Operations

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns> The core model.</returns>
        public DalsaTix.Core.Model.Capture.FolderIdentity ConvertToCoreModel()
        {
            // FolderId passes through unchanged, including the null that the parameterless
            // constructor leaves in it.
            return new DalsaTix.Core.Model.Capture.FolderIdentity()
            {
                FolderId = this.FolderId
            };
        }

        /// <summary>
        /// Converts carrier field from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FolderIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            FolderId = coreModelObject.FolderId;
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied before the null check. A handler removed on another thread
            // between the check and the call therefore cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // This method is protected, so only this class or a subclass can raise
                // PropertyChanged.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
