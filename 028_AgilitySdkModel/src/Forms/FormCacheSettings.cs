namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormCacheSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormCacheSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormCacheSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormCacheSettings>
    {
        /// <summary>
        /// Gets or sets the activity form cache enabled.
        /// </summary>
        [DataMember(Name = "ActivityFormCacheEnabled", Order = 1, IsRequired = false)]
        public bool ActivityFormCacheEnabled { get; set; }

        /// <summary>
        /// Gets or sets the document form cache enabled.
        /// </summary>
        [DataMember(Name = "DocumentFormCacheEnabled", Order = 2, IsRequired = false)]
        public bool DocumentFormCacheEnabled { get; set; }

        /// <summary>
        /// Gets or sets the folder form cache enabled.
        /// </summary>
        [DataMember(Name = "FolderFormCacheEnabled", Order = 3, IsRequired = false)]
        public bool FolderFormCacheEnabled { get; set; }

        /// <summary>
        /// Gets or sets the activity form cache max size.
        /// </summary>
        [DataMember(Name = "ActivityFormCacheMaxSize", Order = 4, IsRequired = false)]
        public short ActivityFormCacheMaxSize { get; set; }

        /// <summary>
        /// Gets or sets the document form cache max size.
        /// </summary>
        [DataMember(Name = "DocumentFormCacheMaxSize", Order = 5, IsRequired = false)]
        public short DocumentFormCacheMaxSize { get; set; }

        /// <summary>
        /// Gets or sets the folder form cache max size.
        /// </summary>
        [DataMember(Name = "FolderFormCacheMaxSize", Order = 6, IsRequired = false)]
        public short FolderFormCacheMaxSize { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormCacheSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormCacheSettings();
            coreModelObject.ActivityFormCacheEnabled = this.ActivityFormCacheEnabled;
            coreModelObject.DocumentFormCacheEnabled = this.DocumentFormCacheEnabled;
            coreModelObject.FolderFormCacheEnabled = this.FolderFormCacheEnabled;
            coreModelObject.ActivityFormCacheMaxSize = this.ActivityFormCacheMaxSize;
            coreModelObject.DocumentFormCacheMaxSize = this.DocumentFormCacheMaxSize;
            coreModelObject.FolderFormCacheMaxSize = this.FolderFormCacheMaxSize;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormCacheSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ActivityFormCacheEnabled = coreModelObject.ActivityFormCacheEnabled;
            this.DocumentFormCacheEnabled = coreModelObject.DocumentFormCacheEnabled;
            this.FolderFormCacheEnabled = coreModelObject.FolderFormCacheEnabled;
            this.ActivityFormCacheMaxSize = coreModelObject.ActivityFormCacheMaxSize;
            this.DocumentFormCacheMaxSize = coreModelObject.DocumentFormCacheMaxSize;
            this.FolderFormCacheMaxSize = coreModelObject.FolderFormCacheMaxSize;
        }
    }
}
