namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.FuzzyDatabase"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FuzzyDatabase", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FuzzyDatabase : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FuzzyDatabase>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FuzzyDatabaseIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        [DataMember(Name = "Host", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Events.FuzzyDatabaseHost Host { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        [DataMember(Name = "Port", Order = 3, IsRequired = false)]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        [DataMember(Name = "Mode", Order = 4, IsRequired = false)]
        public Int16 Mode { get; set; }

        /// <summary>
        /// Gets or sets the fuzzy database type.
        /// </summary>
        [DataMember(Name = "FuzzyDatabaseType", Order = 5, IsRequired = false)]
        public Int16 FuzzyDatabaseType { get; set; }

        /// <summary>
        /// Gets or sets the delimiter characters.
        /// </summary>
        [DataMember(Name = "DelimiterCharacters", Order = 6, IsRequired = false)]
        public string DelimiterCharacters { get; set; }

        /// <summary>
        /// Gets or sets the removed characters.
        /// </summary>
        [DataMember(Name = "RemovedCharacters", Order = 7, IsRequired = false)]
        public string RemovedCharacters { get; set; }

        /// <summary>
        /// Gets or sets the tab as delimiter.
        /// </summary>
        [DataMember(Name = "TabAsDelimiter", Order = 8, IsRequired = false)]
        public bool TabAsDelimiter { get; set; }

        /// <summary>
        /// Gets or sets the subfield delimiter characters.
        /// </summary>
        [DataMember(Name = "SubfieldDelimiterCharacters", Order = 9, IsRequired = false)]
        public string SubfieldDelimiterCharacters { get; set; }

        /// <summary>
        /// Gets or sets the ignore case.
        /// </summary>
        [DataMember(Name = "IgnoreCase", Order = 10, IsRequired = false)]
        public bool IgnoreCase { get; set; }

        /// <summary>
        /// Gets or sets the is filterable.
        /// </summary>
        [DataMember(Name = "IsFilterable", Order = 11, IsRequired = false)]
        public bool IsFilterable { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.FuzzyDatabase ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Events.FuzzyDatabase();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.Host != null)
            {
                coreModelObject.Host = this.Host.ConvertToCoreModel();
            }
            coreModelObject.Port = this.Port;
            coreModelObject.Mode = (DalsaTix.Core.Model.Enumerations.DBExecutionMode)this.Mode;
            coreModelObject.FuzzyDatabaseType = (DalsaTix.Core.Model.Enumerations.FuzzyDatabaseType)this.FuzzyDatabaseType;
            coreModelObject.DelimiterCharacters = this.DelimiterCharacters;
            coreModelObject.RemovedCharacters = this.RemovedCharacters;
            coreModelObject.TabAsDelimiter = this.TabAsDelimiter;
            coreModelObject.SubfieldDelimiterCharacters = this.SubfieldDelimiterCharacters;
            coreModelObject.IgnoreCase = this.IgnoreCase;
            coreModelObject.IsFilterable = this.IsFilterable;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FuzzyDatabase coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Forms.Events.FuzzyDatabaseIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Host != null)
            {
                this.Host = new Agility.Sdk.Model.Forms.Events.FuzzyDatabaseHost();
                this.Host.ConvertFromCoreModel(coreModelObject.Host);
            }
            this.Port = coreModelObject.Port;
            this.Mode = (Int16)coreModelObject.Mode;
            this.FuzzyDatabaseType = (Int16)coreModelObject.FuzzyDatabaseType;
            this.DelimiterCharacters = coreModelObject.DelimiterCharacters;
            this.RemovedCharacters = coreModelObject.RemovedCharacters;
            this.TabAsDelimiter = coreModelObject.TabAsDelimiter;
            this.SubfieldDelimiterCharacters = coreModelObject.SubfieldDelimiterCharacters;
            this.IgnoreCase = coreModelObject.IgnoreCase;
            this.IsFilterable = coreModelObject.IsFilterable;
        }
    }
}
