using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using CoreModel = DalsaTix.Core.Model;
using CoreModelObject = DalsaTix.Core.Model.Capture.CaptureStorageSettings;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
	/// <summary>
	/// Contains the lists of capture configuration options
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "CaptureStorageSettings")]
    public class CaptureStorageSettings : IExtensibleDataObject, ICoreModelConvertible<CoreModelObject>
    {
        #region Properties

        /// <summary>
        /// Optional member; if a payload leaves it out, it is null, because the serializer does
        /// not run the constructor.
        /// </summary>
        [DataMember(Name = "BlobStorageSettings", Order = 1, IsRequired = false)]
        public BlobStorageSettingsCollection BlobStorageSettings { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public CaptureStorageSettings()
        {
            // Created here so ConvertFromCoreModel can fill it without a null check.
            this.BlobStorageSettings = new BlobStorageSettingsCollection();
        }
        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// IExtensibleDataObject member
        /// </summary>
        /// <remarks>This is used for backward and forward compatibility</remarks>
        public ExtensionDataObject ExtensionData
        {
            // Holds members a newer contract sends that this one does not know, so they survive a
            // round trip.
            get;
            set;
        }

        #endregion

        #region ICoreModelConvertible<CoreModelObject> Members

        /// <summary>
        /// Always returns a new core object; its settings are copied only when the SDK collection
        /// has items.
        /// </summary>
        public CoreModelObject ConvertToCoreModel()
        {
            CoreModelObject obj = new CoreModelObject();

            // When the collection is empty nothing is added and the core object keeps its own
            // default settings list.
            if(this.BlobStorageSettings != null && this.BlobStorageSettings.Count > 0)
            {
                foreach(var item in this.BlobStorageSettings.ConvertToCoreModel())
                {
                    obj.BlobStorageSettings.Add(item);
                }
            }

            return obj;
        }

        public void ConvertFromCoreModel(CoreModelObject coreModelObject)
        {
            // Throws on a null core model; the core settings list itself is passed on without a
            // null check.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.BlobStorageSettings.ConvertFromCoreModel(coreModelObject.BlobStorageSettings);
        }

        #endregion
    }
}
