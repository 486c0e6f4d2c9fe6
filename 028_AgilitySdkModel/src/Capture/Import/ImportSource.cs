namespace Agility.Sdk.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.ImportSource"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ImportSource", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportSource : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportSource>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Import.ImportSourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the active.
        /// </summary>
        [DataMember(Name = "Active", Order = 2, IsRequired = false)]
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        [DataMember(Name = "Settings", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Import.ImportSourceSettings Settings { get; set; }

        /// <summary>
        /// Gets or sets the import source type.
        /// </summary>
        [DataMember(Name = "ImportSourceType", Order = 4, IsRequired = false)]
        public short ImportSourceType { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified resource.
        /// </summary>
        [DataMember(Name = "LastModifiedResource", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedResource { get; set; }

        /// <summary>
        /// Gets or sets the archive path.
        /// </summary>
        [DataMember(Name = "ArchivePath", Order = 7, IsRequired = false)]
        public string ArchivePath { get; set; }

        /// <summary>
        /// Gets or sets the normalize to pdf A.
        /// </summary>
        [DataMember(Name = "NormalizeToPdfA", Order = 8, IsRequired = false)]
        public bool NormalizeToPdfA { get; set; }

        /// <summary>
        /// Gets or sets the normalize incoming docs.
        /// </summary>
        [DataMember(Name = "NormalizeIncomingDocs", Order = 9, IsRequired = false)]
        public bool NormalizeIncomingDocs { get; set; }

        /// <summary>
        /// Gets or sets the skip prep for extensions.
        /// </summary>
        [DataMember(Name = "SkipPrepForExtensions", Order = 10, IsRequired = false)]
        public string SkipPrepForExtensions { get; set; }

        /// <summary>
        /// Gets or sets the skip files less than.
        /// </summary>
        [DataMember(Name = "SkipFilesLessThan", Order = 11, IsRequired = false)]
        public string SkipFilesLessThan { get; set; }

        /// <summary>
        /// Gets or sets the concatenate pdfs.
        /// </summary>
        [DataMember(Name = "ConcatenatePdfs", Order = 12, IsRequired = false)]
        public bool ConcatenatePdfs { get; set; }

        /// <summary>
        /// Gets or sets the use alc for xfa.
        /// </summary>
        [DataMember(Name = "UseAlcForXfa", Order = 13, IsRequired = false)]
        public bool UseAlcForXfa { get; set; }

        /// <summary>
        /// Gets or sets the apply vrs.
        /// </summary>
        [DataMember(Name = "ApplyVrs", Order = 14, IsRequired = false)]
        public bool ApplyVrs { get; set; }

        /// <summary>
        /// Gets or sets the import connection identity.
        /// </summary>
        public Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity ImportConnectionIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.ImportSource ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Import.ImportSource();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Active = this.Active;
            if (this.Settings != null)
            {
                coreModelObject.Settings = this.Settings.ConvertToCoreModel();
            }
            coreModelObject.ImportSourceType = this.ImportSourceType;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedResource != null)
            {
                coreModelObject.LastModifiedResource = this.LastModifiedResource.ConvertToCoreModel();
            }
            coreModelObject.ArchivePath = this.ArchivePath;
            coreModelObject.NormalizeToPdfA = this.NormalizeToPdfA;
            coreModelObject.NormalizeIncomingDocs = this.NormalizeIncomingDocs;
            coreModelObject.SkipPrepForExtensions = this.SkipPrepForExtensions;
            coreModelObject.SkipFilesLessThan = this.SkipFilesLessThan;
            coreModelObject.ConcatenatePdfs = this.ConcatenatePdfs;
            coreModelObject.UseAlcForXfa = this.UseAlcForXfa;
            coreModelObject.ApplyVrs = this.ApplyVrs;
            if (this.ImportConnectionIdentity != null)
            {
                coreModelObject.ImportConnectionIdentity = this.ImportConnectionIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportSource coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.Import.ImportSourceIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Active = coreModelObject.Active;
            if (coreModelObject.Settings != null)
            {
                // The settings of the SDK type named as the core settings' type (a file source's FileSourceSettings).
                Type settingsType = typeof(ImportSourceSettings).Assembly.GetType(typeof(ImportSourceSettings).Namespace + "." + coreModelObject.Settings.GetType().Name);
                this.Settings = settingsType != null && typeof(ImportSourceSettings).IsAssignableFrom(settingsType) ? (ImportSourceSettings)Activator.CreateInstance(settingsType) : new Agility.Sdk.Model.Capture.Import.ImportSourceSettings();
                this.Settings.ConvertFromCoreModel(coreModelObject.Settings);
            }
            this.ImportSourceType = coreModelObject.ImportSourceType;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedResource != null)
            {
                this.LastModifiedResource = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
            }
            this.ArchivePath = coreModelObject.ArchivePath;
            this.NormalizeToPdfA = coreModelObject.NormalizeToPdfA;
            this.NormalizeIncomingDocs = coreModelObject.NormalizeIncomingDocs;
            this.SkipPrepForExtensions = coreModelObject.SkipPrepForExtensions;
            this.SkipFilesLessThan = coreModelObject.SkipFilesLessThan;
            this.ConcatenatePdfs = coreModelObject.ConcatenatePdfs;
            this.UseAlcForXfa = coreModelObject.UseAlcForXfa;
            this.ApplyVrs = coreModelObject.ApplyVrs;
            if (coreModelObject.ImportConnectionIdentity != null)
            {
                this.ImportConnectionIdentity = new Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity();
                this.ImportConnectionIdentity.ConvertFromCoreModel(coreModelObject.ImportConnectionIdentity);
            }
        }
    }
}
