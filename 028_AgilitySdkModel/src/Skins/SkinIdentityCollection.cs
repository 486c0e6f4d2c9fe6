namespace Agility.Sdk.Model.Skins
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Class representing list of skins
    /// </summary>
    [CollectionDataContract(Name = "SkinIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkinIdentityCollection : BaseCollection<SkinIdentity, DalsaTix.Core.Model.Skins.SkinIdentity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SkinIdentityCollection"/> class.
        /// </summary>
        public SkinIdentityCollection()
        {
        }
    }

    /// <summary>
    /// SkinSummary2 class which contains Skin information including process and category
    /// </summary>
    [DataContract(Name = "SkinSummary2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkinSummary2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Skins.SkinSummary2>
    {
        /// <summary>Extension data object</summary>
        ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the SkinSummary2 class.
        /// </summary>
        public SkinSummary2()
        {
            // Every reference member starts non-null so ConvertFromCoreModel can call into
            // SkinIdentity, Category, AssociatedTemplate and LastModified without creating them
            // first; only LockedBy is rebuilt there.
            this.SkinIdentity = new SkinIdentity();
            this.Category = new Categories.CategoryIdentity();
            this.LockedBy = new Resources.ResourceIdentity();
            this.LastModified = new Resources.ResourceIdentity();
            // A default-constructed summary carries the local time of construction, not an empty
            // date, so an unset value is indistinguishable from a real recent modification.
            this.LastModifiedDate = System.DateTime.Now;
            this.AssociatedTemplate = new Processes.ProcessIdentity();
        }

        /// <summary>
        /// Gets or sets the ExtensionDataObject for SkinSummary2
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            // Holds members from a newer contract version that this type does not declare, so a
            // round trip through this client does not drop them.
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }


        /// <summary>
        /// Gets or sets Skin Identity
        /// </summary>
        [DataMember(Name = "SkinIdentity", Order = 1, IsRequired = false)]
        public SkinIdentity SkinIdentity { get; set; }


        /// <summary>
        /// Gets or sets the resource identity which has locked the SkinSummary2
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 2, IsRequired = false)]
        public Resources.ResourceIdentity LockedBy { get; set; }


        /// <summary>
        /// Gets or sets the Category Identity of the SkinSummary2
        /// </summary>
        [DataMember(Name = "Category", Order = 3, IsRequired = false)]
        public Categories.CategoryIdentity Category { get; set; }


        /// <summary>
        /// Gets or sets the identity of the last resource which modified the SkinSummary2
        /// </summary>
        [DataMember(Name = "LastModified", Order = 4, IsRequired = false)]
        public Resources.ResourceIdentity LastModified { get; set; }


        /// <summary>
        /// Gets or sets the date at which the skin, summary2 was last modified.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }


        /// <summary>
        /// Gets or sets the Template to which the Skin is assigned.
        /// </summary>
        [DataMember(Name = "AssociatedTemplate", Order = 6, IsRequired = false)]
        public Processes.ProcessIdentity AssociatedTemplate { get; set; }


        /// <summary>
        /// Gets or sets comments providing version information
        /// </summary>
        [DataMember(Name = "Comments", Order = 7, IsRequired = false)]
        public string Comments { get; set; }


        /// <summary>
        /// Gets Skin name
        /// </summary>
        public string Name
        {
            // Never returns null: a missing SkinIdentity yields an empty string, but a present
            // identity with a null Name passes that null through.
            get
            {
                // Name is not a data member, so it is never serialized; it only reads through
                // SkinIdentity.
                if (SkinIdentity != null)
                    return SkinIdentity.Name;

                return string.Empty;
            }
        }

        /// <summary>
        /// Converts this model type into the core model equivalent.
        /// </summary>
        /// <returns>The core model equivalent of this type.</returns>
        public DalsaTix.Core.Model.Skins.SkinSummary2 ConvertToCoreModel()
        {
            // Reference members left null here are simply skipped, so the core object keeps
            // whatever its own constructor assigns for them.
            var convertedObject = new DalsaTix.Core.Model.Skins.SkinSummary2();

            if (this.SkinIdentity != null)
                convertedObject.SkinIdentity = SkinIdentity.ConvertToCoreModel();

            if (LockedBy != null)
                convertedObject.LockedBy = LockedBy.ConvertToCoreModel();

            if (Category != null)
                convertedObject.Category = Category.ConvertToCoreModel();

            if (AssociatedTemplate != null)
                convertedObject.AssociatedTemplate = AssociatedTemplate.ConvertToCoreModel();

            if (LastModified != null)
                convertedObject.LastModified = LastModified.ConvertToCoreModel();

            // The date is copied as is, including default(DateTime); only the reverse direction
            // replaces the default with the current time.
            convertedObject.LastModifiedDate = LastModifiedDate;

            convertedObject.Comments = Comments;


            return convertedObject;
        }

        /// <summary>
        /// Converts the core module type into this instance.
        /// </summary>
        /// <param name="coreModelObject">The core model instance to convert this instance from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Skins.SkinSummary2 coreModelObject)
        {
            // Throws for a null source before any member is touched, so a failed call leaves this
            // instance unchanged.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            if (coreModelObject.LockedBy != null)
            {
                // LockedBy alone gets a fresh instance, so nothing converted earlier survives into
                // the new lock identity.
                this.LockedBy = new Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }

            // These targets are the instances created by the constructor; if a caller has set one
            // of them to null, converting a non-null source member throws here.
            if (coreModelObject.SkinIdentity != null)
                this.SkinIdentity.ConvertFromCoreModel(coreModelObject.SkinIdentity);

            if (coreModelObject.Category != null)
                this.Category.ConvertFromCoreModel(coreModelObject.Category);

            if (coreModelObject.AssociatedTemplate != null)
                this.AssociatedTemplate.ConvertFromCoreModel(coreModelObject.AssociatedTemplate);

            // A null source member leaves the current value in place instead of clearing it, so a
            // reused instance can keep stale data.
            if (coreModelObject.LastModified != null)
                this.LastModified.ConvertFromCoreModel(coreModelObject.LastModified);

            // The server's unset date (DateTime.MinValue) is replaced by the current local time,
            // so an unset date comes back as a recent modification.
            if (coreModelObject.LastModifiedDate == default(System.DateTime))
            {
                this.LastModifiedDate = DateTime.Now;
            }
            else
            {
                this.LastModifiedDate = coreModelObject.LastModifiedDate;
            }

                // Copied even when null, unlike the reference members above.
                this.Comments = coreModelObject.Comments;
        }
    }

    /// <summary>
    /// Collection class for SkinSummary2
    /// </summary>
    [CollectionDataContract(Name = "SkinSummary2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkinSummary2Collection : BaseCollection<SkinSummary2, DalsaTix.Core.Model.Skins.SkinSummary2>
    {
        /// <summary>
        /// Initializes a new instance of the SkinSummary2s class.
        /// </summary>
        public SkinSummary2Collection()
        {
        }
    }

    /// <summary>
    /// Skin class which contains skin details like name, identity, version, locked resource,category of skin etc
    /// </summary>
    [DataContract(Name = "Skin", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Skin : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Skins.Skin>
    {
        /// <summary>Skin name</summary>
        string skinName;

        /// <summary>Skin Version</summary>
        double version;

        /// <summary> Skin description</summary>
        string description;

        /// <summary>
        /// member stores Active From Date for Skin
        /// </summary>
        System.Nullable<DateTime> activeFromDate;

        /// <summary>
        /// member stores Active to date for Skin
        /// </summary>
        System.Nullable<DateTime> activeToDate;

        /// <summary>
        /// Document rule to be applied on the skin
        /// Like when to trigger the skin for TVC(Template Validation Context/Cancellation)
        /// </summary>
        DocumentContainer.DocumentProcessRuleCollection documentProcessRules;

        /// <summary>
        /// Skin Rule that evaluates to 'true' will trigger the skin.
        /// </summary>
        Rules.Rule ruleData;

        /// <summary>
        /// Initializes a new instance of the Skin class.
        /// </summary>
        public Skin()
        {
            // These three start non-null so callers can fill them directly; SkinRuleData,
            // LockedByResource, SkinProcessVariables and SkinNodes start null and only appear once
            // set or converted.
            this.PropertyData = new SkinPropertyData();
            this.DocumentProcessRules = new DocumentContainer.DocumentProcessRuleCollection();
            this.RuleData = new Rules.Rule();
        }       

        /// <summary>
        /// Gets or sets (Optional)SkinId which is of type string
        /// </summary>
        [DataMember(Name = "SkinId", Order = 1, IsRequired = false)]
        public string SkinId { get; set; }

        /// <summary>
        /// Gets or sets (Mandatory)ProcessId which is of type string
        /// </summary>
        [DataMember(Name = "ProcessId", Order = 2, IsRequired = false)]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets (Mandatory)Process Version
        /// </summary>
        [DataMember(Name = "ProcessVersion", Order = 3, IsRequired = false)]
        public double ProcessVersion { get; set; }

        /// <summary>
        /// Gets or sets (Mandatory)Skin Name
        /// </summary>
        [DataMember(Name = "SkinName", Order = 4, IsRequired = false)]
        public string SkinName
        {
            get
            {
                return this.skinName;
            }

            set
            {
                this.skinName = value;
            }
        }

        /// <summary>
        /// Gets or sets Skin version
        /// </summary>
        [DataMember(Name = "Version", Order = 5, IsRequired = false)]
        public double Version
        {
            get
            {
                return this.version;
            }

            set
            {
                this.version = value;
            }
        }

        /// <summary>
        /// Gets or sets (Optional)Skin Description
        /// </summary>
        [DataMember(Name = "Description", Order = 6, IsRequired = false)]
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
            }
        }

        /// <summary>
        /// Gets or sets AssemblyId which is object of type system string
        /// </summary>
        [DataMember(Name = "AssemblyId", Order = 7, IsRequired = false)]
        public string AssemblyId { get; set; }

        /// <summary>
        /// Gets or sets ResourceId which is of type string             
        /// </summary>
        [DataMember(Name = "ResourceId", Order = 8, IsRequired = false)]
        public string ResourceId { get; set; }

        /// <summary>
        /// Gets or sets ResourceName which is string
        /// </summary>
        [DataMember(Name = "ResourceName", Order = 9, IsRequired = false)]
        public string ResourceName { get; set; }

        /// <summary>
        /// Gets or sets CategoryId which is string
        /// </summary>
        [DataMember(Name = "CategoryId", Order = 10, IsRequired = false)]
        public string CategoryId { get; set; }

        /// <summary>
        /// Gets or sets CategoryName which is of type string
        /// </summary>
        [DataMember(Name = "CategoryName", Order = 11, IsRequired = false)]
        public string CategoryName { get; set; }

        /// <summary>
        /// Gets or sets LastModifiedUser which is of type string
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 12, IsRequired = false)]
        public string LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets LastModifiedDate which is of type datetime
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 13, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets PropertyData
        /// </summary>
        [DataMember(Name = "PropertyData", Order = 14, IsRequired = false)]
        public SkinPropertyData PropertyData { get; set; }

        /// <summary>
        /// Gets or sets SkinRuleData
        /// </summary>
        [DataMember(Name = "SkinRuleData", Order = 15, IsRequired = false)]
        public SkinRule SkinRuleData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the selected Metadata version is latest or not.
        /// </summary>
        [DataMember(Name = "LatestVersion", Order = 16, IsRequired = false)]
        public bool LatestVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether duplicate name check is to be ignored or not. Used while cloning skin.
        /// </summary>
        [DataMember(Name = "IgnoreDuplicateNameCheck", Order = 17, IsRequired = false)]
        public bool IgnoreDuplicateNameCheck { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is a new Skin or not
        /// </summary>
        [DataMember(Name = "IsNewSkin", Order = 18, IsRequired = false)]
        public bool IsNewSkin { get; set; }

        /// <summary>
        /// Gets or sets the ResourceIdentity for the resource that has Skin object Locked
        /// </summary>
        [DataMember(Name = "LockedByResource", Order = 19, IsRequired = false)]
        public Resources.ResourceIdentity LockedByResource { get; set; }

        /// <summary>
        /// Gets or sets the collection of Process Variables within Skin
        /// </summary>
        [DataMember(Name = "SkinProcessVariables", Order = 20, IsRequired = false)]
        public Variables.SkinVariableCollection SkinProcessVariables { get; set; }

        /// <summary>
        ///  Gets or sets the collection of Skin Nodes within Skin
        /// </summary>
        [DataMember(Name = "SkinNodes", Order = 21, IsRequired = false)]
        public Nodes.SkinNodeCollection SkinNodes { get; set; }

        /// <summary>
        /// Gets or sets ActiveFromDate which is of type datetime
        /// </summary>
        [DataMember(Name = "ActiveFromDate", Order = 22, IsRequired = false)]
        public System.Nullable<DateTime> ActiveFromDate
        {
            get
            {
                return this.activeFromDate;
            }

            set
            {
                this.activeFromDate = value;
            }
        }

        /// <summary>
        /// Gets or sets ActiveToDate which is of type datetime
        /// </summary>
        [DataMember(Name = "ActiveToDate", Order = 23, IsRequired = false)]
        public System.Nullable<DateTime> ActiveToDate
        {
            get
            {
                return this.activeToDate;
            }

            set
            {
                this.activeToDate = value;
            }
        }

        /// <summary>
        /// Gets or sets DocumentProcessRules
        /// </summary>
        [DataMember(Name = "DocumentProcessRules", Order = 24, IsRequired = false)]
        public DocumentContainer.DocumentProcessRuleCollection DocumentProcessRules
        {
            get
            {
                return this.documentProcessRules;
            }

            set
            {
                this.documentProcessRules = value;
            }
        }

        /// <summary>
        /// Gets or sets RuleData
        /// </summary>
        [DataMember(Name = "RuleData", Order = 25, IsRequired = false)]
        public Rules.Rule RuleData
        {
            get
            {
                return this.ruleData;
            }

            set
            {
                this.ruleData = value;
            }
        }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        [DataMember(Name = "Comments", Order = 26, IsRequired = false)]
        public string Comments { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionDataObject for Skin
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this model type into the core model equivalent.
        /// </summary>
        /// <returns>The core model equivalent of this type.</returns>
        public DalsaTix.Core.Model.Skins.Skin ConvertToCoreModel()
        {
            // Scalars and dates are copied unconditionally; reference members are converted only
            // when non-null, otherwise the core object's own defaults stay.
            var convertedObject = new DalsaTix.Core.Model.Skins.Skin();

            convertedObject.SkinId = this.SkinId;
            convertedObject.ProcessId = this.ProcessId;
            convertedObject.ProcessVersion = this.ProcessVersion;
            convertedObject.SkinName = this.SkinName;
            convertedObject.Version = this.Version;
            convertedObject.Description = this.Description;
            convertedObject.AssemblyId = this.AssemblyId;
            convertedObject.ResourceId = this.ResourceId;
            convertedObject.ResourceName = this.ResourceName;
            convertedObject.CategoryId = this.CategoryId;
            convertedObject.CategoryName = this.CategoryName;
            convertedObject.LastModifiedUser = this.LastModifiedUser;
            convertedObject.LastModifiedDate = this.LastModifiedDate;
            convertedObject.LatestVersion = this.LatestVersion;
            convertedObject.IgnoreDuplicateNameCheck = this.IgnoreDuplicateNameCheck;
            convertedObject.IsNewSkin = this.IsNewSkin;

            if (PropertyData != null)
            {
                convertedObject.PropertyData = PropertyData.ConvertToCoreModel();
            }

            if (SkinRuleData != null)
            {
                convertedObject.SkinRuleData = SkinRuleData.ConvertToCoreModel();
            }

            if (LockedByResource != null)
            {
                convertedObject.LockedByResource = LockedByResource.ConvertToCoreModel();
            }

            if (SkinProcessVariables != null)
            {
                // A new core collection is built and filled item by item from the converted list,
                // so the core object does not share the list returned by the conversion.
                convertedObject.SkinProcessVariables = new DalsaTix.Core.Model.Variables.SkinVariableCollection();
                foreach (var variableCoreModel in this.SkinProcessVariables.ConvertToCoreModel())
                {
                    convertedObject.SkinProcessVariables.Add(variableCoreModel);
                }
            }

            if (SkinNodes != null)
            {
                // No new collection is assigned here, so this relies on the core Skin creating
                // SkinNodes itself; nodes are appended to whatever that instance already holds.
                foreach (var node in SkinNodes.ConvertToCoreModel())
                {
                    convertedObject.SkinNodes.Add(node);
                }
            }

            // The nullable dates pass through unchanged; null means no bound on that side.
            convertedObject.ActiveFromDate = ActiveFromDate;
            convertedObject.ActiveToDate = ActiveToDate;

            if (DocumentProcessRules != null)
            {
                // Replaces any collection the core constructor made, so the result holds only the
                // converted rules.
                convertedObject.DocumentProcessRules = new DalsaTix.Core.Model.DocumentContainer.DocumentProcessRuleCollection();
                foreach (var docRule in DocumentProcessRules.ConvertToCoreModel())
                {
                    convertedObject.DocumentProcessRules.Add(docRule);
                }
            }

            if (RuleData != null)
                convertedObject.RuleData = RuleData.ConvertToCoreModel();

            convertedObject.Comments = Comments;

            return convertedObject;
        }

        /// <summary>
        /// Converts the core module type into this instance.
        /// </summary>
        /// <param name="coreModelObject">The core model instance to convert this instance from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Skins.Skin coreModelObject)
        {
            // Throws for a null source before any member is copied, so a failed call leaves this
            // instance unchanged.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.SkinId = coreModelObject.SkinId;
            this.ProcessId = coreModelObject.ProcessId;
            this.ProcessVersion = coreModelObject.ProcessVersion;
            this.SkinName = coreModelObject.SkinName;
            this.Version = coreModelObject.Version;
            this.Description = coreModelObject.Description;
            this.AssemblyId = coreModelObject.AssemblyId;
            this.ResourceId = coreModelObject.ResourceId;
            this.ResourceName = coreModelObject.ResourceName;
            this.CategoryId = coreModelObject.CategoryId;
            this.CategoryName = coreModelObject.CategoryName;
            // Unlike SkinSummary2, a default date is kept as is and not replaced by the current
            // time.
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.LastModifiedUser = coreModelObject.LastModifiedUser;
            this.LatestVersion = coreModelObject.LatestVersion;
            this.IgnoreDuplicateNameCheck = coreModelObject.IgnoreDuplicateNameCheck;
            this.IsNewSkin = coreModelObject.IsNewSkin;

            // Each nested member is created on demand and then filled in place, so an instance the
            // caller already holds is updated rather than swapped; a null source member leaves the
            // current value untouched.
            if (coreModelObject.PropertyData != null)
            {
                if (this.PropertyData == null)
                {
                    this.PropertyData = new SkinPropertyData();
                }

                this.PropertyData.ConvertFromCoreModel(coreModelObject.PropertyData);
            }

            if (coreModelObject.SkinRuleData != null)
            {
                if (this.SkinRuleData == null)
                {
                    SkinRuleData = new SkinRule();
                }

                SkinRuleData.ConvertFromCoreModel(coreModelObject.SkinRuleData);
            }

            if (coreModelObject.LockedByResource != null)
            {
                if (this.LockedByResource == null)
                {
                    this.LockedByResource = new Resources.ResourceIdentity();
                }

                this.LockedByResource.ConvertFromCoreModel(coreModelObject.LockedByResource);
            }

            if (coreModelObject.SkinProcessVariables != null)
            {
                if (this.SkinProcessVariables == null)
                {
                    this.SkinProcessVariables = new Variables.SkinVariableCollection();
                }

                // The collection is filled from the source in place; whether earlier items are
                // cleared first depends on the collection's own conversion.
                this.SkinProcessVariables.ConvertFromCoreModel(coreModelObject.SkinProcessVariables);
            }

            if (coreModelObject.SkinNodes != null)
            {
                if (this.SkinNodes == null)
                {
                    this.SkinNodes = new Nodes.SkinNodeCollection();
                }

                SkinNodes.ConvertFromCoreModel(coreModelObject.SkinNodes);
            }

            this.ActiveFromDate = coreModelObject.ActiveFromDate;
            this.ActiveToDate = coreModelObject.ActiveToDate;

            if (coreModelObject.DocumentProcessRules != null)
            {
                if (DocumentProcessRules == null)
                {
                    DocumentProcessRules = new DocumentContainer.DocumentProcessRuleCollection();
                }

                this.DocumentProcessRules.ConvertFromCoreModel(coreModelObject.DocumentProcessRules);
            }

            if (coreModelObject.RuleData != null)
            {
                if (RuleData == null)
                {
                    RuleData = new Rules.Rule();
                }

                RuleData.ConvertFromCoreModel(coreModelObject.RuleData);
            }

            // Copied even when null, unlike the nested members.
            this.Comments = coreModelObject.Comments;
        }
    }

    /// <summary>
    /// Class representing list of skins
    /// </summary>
    [CollectionDataContract(Name = "SkinCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkinCollection : BaseCollection<Skin, DalsaTix.Core.Model.Skins.Skin>
    {
        /// <summary>
        /// Initializes a new instance of the SkinCollection class.
        /// </summary>
        public SkinCollection()
        {
        }
    }
}
