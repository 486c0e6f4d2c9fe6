namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles;
    using Agility.Sdk.Model.Capture.Scanning;
    using Agility.Sdk.Model.Capture.Separation;
    using Agility.Sdk.Model.Events;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Nodes;
    using Agility.Sdk.Model.Processes;
    using DalsaTix.Core.Model.Factories;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Defines the Scan Capture Activity
    /// </summary>
    [DataContract(Name = "ScanCaptureActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScanCaptureActivity : ActivityNode, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        #region Constructors

        /// <summary>
        /// Instantiate the node for deserialization
        /// </summary>
        public ScanCaptureActivity()
        {
            // The parameterless constructor is the one used for deserialization, so these defaults
            // apply to every deserialized instance before member values are read in, unless the
            // serializer skips constructors.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.ScanCaptureActivity;
            // Every property below casts ActivitySettings to ScanCaptureActivitySettings, so this
            // must be set before any property is touched; replacing it with another settings type
            // makes each accessor throw InvalidCastException.
            this.ActivitySettings = new ScanCaptureActivitySettings();
            ((ScanCaptureActivitySettings)this.ActivitySettings).SaveScannedImageAsPageRendition = true;
            // The setter raises PropertyChanged with PageRenditionLevel during construction, so
            // listeners attached later never see it.
            this.PageRenditionLevel = 1;
            // The ProcessSummary constructor does not set NodeColorGroup or PageRenditionLevel, so
            // the two constructors produce nodes with different defaults.
            this.NodeColorGroup = 2;
        }

        /// <summary>
        /// Instantiate the node with a process summary
        /// </summary>
        /// <param name="process">The summary for the process using the node.</param>
        public ScanCaptureActivity(ProcessSummary process)
            : base(process)
        {
            // Only NodeType and the settings object are set here; the rendition and color defaults
            // of the parameterless constructor are not applied.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.ScanCaptureActivity;
            // Must precede any property access for the same cast reason as in the parameterless
            // constructor.
            this.ActivitySettings = new ScanCaptureActivitySettings();
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// The classification group to use in scanning
        /// </summary>
        /// <value>
        /// The classification group.
        /// </value>
        [DataMember(Name = "ClassificationGroup", Order = 1, IsRequired = false)]
        public ClassificationGroupIdentity ClassificationGroup
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).ClassificationGroup;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).ClassificationGroup = value;
                // Raised after the store, so handlers read the new value through the getter.
                this.OnPropertyChanged(ObjectPropertyNames.ClassificationGroup);
            }
        }

        /// <summary>
        /// The scanvrs profiles to use in scanning
        /// </summary>
        /// <value>
        /// The scan vrs profiles.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember(Name = "ScanVrsProfiles", Order = 2, IsRequired = false)]
        [XmlElement("scanvrsprofiles")]
        public ScanVrsProfileIdentityCollection ScanVrsProfiles
        {
            get
            {
                // Returns the settings' own collection, not a copy; callers adding to it change
                // the node's settings directly.
                return ((ScanCaptureActivitySettings)this.ActivitySettings).ScanVrsProfiles;
            }
            // This setter raises no PropertyChanged, unlike most setters here, so bound views are
            // not notified of a replaced collection.
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).ScanVrsProfiles = value;
            }
        }

        /// <summary>
        /// The separation profile to use in scanning
        /// </summary>
        /// <value>
        /// The separation profile.
        /// </value>
        [DataMember(Name = "SeparationProfile", Order = 3, IsRequired = false)]
        public SeparationProfileIdentity SeparationProfile
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).SeparationProfile;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).SeparationProfile = value;
                this.OnPropertyChanged(ObjectPropertyNames.SeparationProfile);
            }
        }

        /// <summary>
        /// The global va to use (toolkit only run time)
        /// </summary>
        /// <value>
        /// The default scan VRS profile.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember(Name = "DefaultScanVrsProfile", Order = 4, IsRequired = false)]
        public ScanVrsProfileIdentity DefaultScanVrsProfile
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).DefaultScanVrsProfile;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).DefaultScanVrsProfile = value;
                this.OnPropertyChanged(ObjectPropertyNames.DefaultScanVrsProfile);
            }
        }

        /// <summary>
        /// <para>Determines if the scan settings for this node are to be shared across related classificaiton nodes.  Sharing is at the global level vs classificationg group level</para>
        /// <para>true = process level, false = classification group level, null = node level</para>
        /// </summary>
        [DataMember(Name = "ProcessLevel", Order = 5, IsRequired = false)]
        public bool? ProcessLevel
        {
            get
            {
                // Three-state value: true for process level, false for classification group level,
                // null for node level; a plain bool would lose the node-level case.
                return ((ScanCaptureActivitySettings)this.ActivitySettings).ProcessLevel;
            }
            // No change notification is raised for this property.
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).ProcessLevel = value;
            }
        }

        /// <summary>
        /// Defines the "grouping" of data at the classification group level as in logging, page rendition, etc...
        /// </summary>
        [DataMember(Name = "ClassificationGroupLevel", Order = 3, IsRequired = false)]
        public short ClassificationGroupLevel
        {
            get
            {
                // Shares Order 3 with SeparationProfile; with equal Order the data contract
                // serializer falls back to alphabetical member names, so ClassificationGroupLevel
                // is written before SeparationProfile.
                return ((ScanCaptureActivitySettings)this.ActivitySettings).ClassificationGroupLevel;
            }
            // No change notification is raised for this property.
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).ClassificationGroupLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the page rendition level.
        /// </summary>
        /// <value>
        /// The page rendition level.
        /// </value>
        [DataMember(Name = "PageRenditionLevel", Order = 6, IsRequired = false)]
        public short PageRenditionLevel
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).PageRenditionLevel;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).PageRenditionLevel = value;
                this.OnPropertyChanged(ObjectPropertyNames.PageRenditionLevel);
            }
        }

        /// <summary>
        /// True if the user can save an alternate version of a page
        /// </summary>
        [DataMember(Name = "SaveScannedImageAsPageRendition", Order = 7, IsRequired = false)]
        public bool SaveScannedImageAsPageRendition
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).SaveScannedImageAsPageRendition;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).SaveScannedImageAsPageRendition = value;
                this.OnPropertyChanged(ObjectPropertyNames.SaveScannedImageAsPageRendition);
            }
        }

        /// <summary>
        /// Gets or sets the image to save on document as page rendition.
        /// </summary>
        /// <value>
        /// The image to save on document as page rendition.
        /// </value>
        [DataMember(Name = "ScannedImagePageRendition", Order = 8, IsRequired = false)]
        public short ScannedImagePageRendition
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).ScannedImagePageRendition;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).ScannedImagePageRendition = value;
                this.OnPropertyChanged(ObjectPropertyNames.ScannedImagePageRendition);
            }
        }

        /// <summary>
        /// The default rendition to show in the review thumbnail when the page is first created.
        /// </summary>
        [DataMember(Name = "DefaultDisplayPageRendition", Order = 9, IsRequired = false)]
        public short DefaultDisplayPageRendition
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).DefaultDisplayPageRendition;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).DefaultDisplayPageRendition = value;
                this.OnPropertyChanged(ObjectPropertyNames.DefaultDisplayPageRendition);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [auto navigate to rejected items].
        /// </summary>
        /// <value>
        /// <see langword="true" /> if [auto navigate to rejected items]; otherwise, <see langword="false" />.
        /// </value>
        [DataMember(Name = "AutoNavigateToRejectedItems", Order = 10, IsRequired = false)]
        public bool AutoNavigateToRejectedItems
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).AutoNavigateToRejectedItems;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).AutoNavigateToRejectedItems = value;
                this.OnPropertyChanged(ObjectPropertyNames.AutoNavigateToRejectedItems);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow completion only when no rejected items].
        /// </summary>
        /// <value>
        /// <see langword="true" /> if [allow completion only when no rejected items]; otherwise, <see langword="false" />.
        /// </value>
        [DataMember(Name = "AllowCompletionOnlyWhenNoRejectedItems", Order = 11, IsRequired = false)]
        public bool AllowCompletionOnlyWhenNoRejectedItems
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).AllowCompletionOnlyWhenNoRejectedItems;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).AllowCompletionOnlyWhenNoRejectedItems = value;
                this.OnPropertyChanged(ObjectPropertyNames.AllowCompletionOnlyWhenNoRejectedItems);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether document modification operations can be performed on documents.
        /// </summary>
        /// <value>
        /// <see langword="true" /> if document modification operations can be performed on documents; otherwise, <see langword="false" />.
        /// </value>
        [DataMember(Name = "DocumentModificationLevel", Order = 12, IsRequired = false)]
        public bool InheritDocumentModifySettings
        {
            get
            {
                // The data member name is DocumentModificationLevel while the property is
                // InheritDocumentModifySettings; the serialized name must stay as is for existing
                // payloads to round-trip.
                return ((ScanCaptureActivitySettings)this.ActivitySettings).InheritDocumentModifySettings;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).InheritDocumentModifySettings = value;
                this.OnPropertyChanged(ObjectPropertyNames.InheritDocumentModifySettings);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether documents selected for import can be split, merged or deleted.
        /// </summary>
        /// <value>
        /// <see langword="true" /> if document selected for import can be split, merged or deleted; otherwise, <see langword="false" />.
        /// </value>
        [DataMember(Name = "AllowSplitMergeDeleteImportedDocument", Order = 13, IsRequired = false)]
        public bool AllowSplitMergeDeleteImportedDocument
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).AllowSplitMergeDeleteImportedDocument;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).AllowSplitMergeDeleteImportedDocument = value;
                this.OnPropertyChanged(ObjectPropertyNames.AllowSplitMergeDeleteImportedDocument);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether pages in imported documents can be rotated and reordered.
        /// </summary>
        /// <value>
        /// <see langword="true" /> if imported documents can be rotated, or the pages can be reordered; otherwise, <see langword="false" />.
        /// </value>
        [DataMember(Name = "AllowRotateReorderImportedImages", Order = 14, IsRequired = false)]
        public bool AllowRotateReorderImportedImages
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).AllowRotateReorderImportedImages;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).AllowRotateReorderImportedImages = value;
                this.OnPropertyChanged(ObjectPropertyNames.AllowRotateReorderImportedImages);
            }
        }

        /// <summary>
        /// The event to fire after the scan, but before read
        /// </summary>
        /// <value>
        /// The after scan event.
        /// </value>
        [DataMember(Name = "AfterScanEvent", Order = 15, IsRequired = false)]
        public EventIdentity AfterScanEvent
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).AfterScanEvent;
            }
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).AfterScanEvent = value;
                this.OnPropertyChanged(ObjectPropertyNames.AfterScanEvent);
            }
        }

        /// <summary>
        /// This parameter determines if the user sees import, scan, or both.
        /// </summary>
        /// <value>
        /// The scan capture option.
        /// </value>
        [DataMember(Name = "ScanCaptureOption", Order = 16, IsRequired = false)]
        public short ScanCaptureOption
        {
            get
            {
                // Stored as a short rather than an enum, so any value in the short range is
                // accepted without checking.
                return ((ScanCaptureActivitySettings)this.ActivitySettings).ScanCaptureOption;
            }
            // No change notification is raised for this property.
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).ScanCaptureOption = value;
            }
        }

        /// <summary>
        /// This is the barcode and patch code profile definition used by Agility during capture.
        /// </summary>
        /// <value>
        /// The barcode and patch code profile.
        /// </value>
        [DataMember(Name = "BarcodePatchcodeProfile", Order = 17, IsRequired = false)]
        public BarcodePatchcodeProfileIdentity BarcodePatchcodeProfile
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).BarcodePatchcodeProfile;
            }
            // No change notification is raised for this property.
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).BarcodePatchcodeProfile = value;
            }
        }

        /// <summary>
        /// This is the var id for the classification group to use in scanning. Basically, how the classification group
        /// is referenced in the process directly and not have to know its id.
        /// </summary>
        /// <value>
        /// The classification group var identifier.
        /// </value>
        [DataMember(Name = "ClassificationGroupVarId", Order = 18, IsRequired = false)]
        public string ClassificationGroupVarId
        {
            get
            {
                return ((ScanCaptureActivitySettings)this.ActivitySettings).ClassificationGroupVarId;
            }
            // No change notification is raised for this property.
            set
            {
                ((ScanCaptureActivitySettings)this.ActivitySettings).ClassificationGroupVarId = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Maps the properties of this to a new node.
        /// </summary>
        /// <param name="nodeToMap">The node to map to.</param>
        public void MapProperties(Agility.Sdk.Model.Nodes.Node nodeToMap)
        {
            // Throws on null before the base mapping runs, so the base never receives a null
            // target.
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            // Only the base node properties are mapped; none of the scan capture settings are
            // copied to nodeToMap.
            base.MapProperties(nodeToMap);
        }
        /// <summary>
        /// Adds a default ScanVrsProfileIdentity to the ScanVrsProfiles collection.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "VRS", Justification = "This is OK")]
        public void AddDefaultScanVRSProfileIdentity()
        {
            // A new identity is built on each call, so callers share no instance with the
            // collection.
            ScanVrsProfileIdentity defaultProfileIdentity = new ScanVrsProfileIdentity();
            defaultProfileIdentity.Name = "Default";
            // The Id, not the Name, is what the duplicate check below compares, so this value must
            // stay fixed for the method to remain idempotent.
            defaultProfileIdentity.Id = "C525FA863EB74348961543C740ED00A0";

            // When ScanVrsProfiles is null a new collection is created through the property
            // setter, which stores it on the settings object.
            if (this.ScanVrsProfiles == null)
            {
                this.ScanVrsProfiles = new ScanVrsProfileIdentityCollection();
                this.ScanVrsProfiles.Add(defaultProfileIdentity);
            }
            else
            {
                // The query is deferred; it is evaluated by Count() on the next line against the
                // current collection contents.
                var query = from profile in this.ScanVrsProfiles where profile.Id == defaultProfileIdentity.Id select profile;
                // The query expression never yields null, so the Count() check is what decides;
                // calling the method twice adds the default profile only once.
                if (query == null || query.Count() == 0)
                {
                    this.ScanVrsProfiles.Add(defaultProfileIdentity);
                }
            }
        }

        #endregion

        #region ICoreModelConvertible Members
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core object</returns>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // The Process is converted to the core model here and again on the next line; both
            // calls must succeed, so Process must not be null.
            DalsaTix.Core.Model.Nodes.Node coreModelStep = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);
            // This instance is overwritten by the cast result below and is not returned.
            DalsaTix.Core.Model.Activities.CaptureActivities.ScanCaptureActivity coreModelObject = new DalsaTix.Core.Model.Activities.CaptureActivities.ScanCaptureActivity(this.Process.ConvertToCoreModel());

            //Convert basic
            coreModelObject = (DalsaTix.Core.Model.Activities.CaptureActivities.ScanCaptureActivity)ConvertToCoreModel(coreModelStep);

            //Convert specific
            coreModelObject.ActivitySettings = (DalsaTix.Core.Model.Activities.ActivitySettings)this.ActivitySettings.ConvertToCoreModel();

            // The returned node carries the base properties from ConvertToCoreModel(coreModelStep)
            // plus the converted settings.
            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            // Validation happens before the cast, so a null argument throws here rather than at
            // node.ActivitySettings.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            //Cast
            DalsaTix.Core.Model.Activities.CaptureActivities.ScanCaptureActivity node = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.ScanCaptureActivity;


            //Convert basic
            base.ConvertFromCoreModel(coreModelObject);

            //Convert specific
            this.ActivitySettings.ConvertFromCoreModel(node.ActivitySettings);
        }

        #endregion

    }
}
