/*
 * Holds the settings of a scan capture step as a serializable data contract and converts them to
 * and from the core settings model. The constructor creates the scan profile collection,
 * separation profile, after-scan event and barcode/patchcode profile and sets two defaults, while
 * the classification group and default scan profile start null. ConvertToCoreModel starts from the
 * base settings conversion and copies each member, skipping null references and an empty profile
 * collection. ConvertFromCoreModel runs the same steps in reverse. Most identity members are
 * rebuilt there as new objects, but the profile collection and the after-scan event are filled in
 * place when they already exist.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.Events;

namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    [DataContract(Name = "ScanCaptureActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScanCaptureActivitySettings : ActivitySettings, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
    {

        /// <summary>
        /// ClassificationGroup and DefaultScanVrsProfile are not created here, so they stay null
        /// and are left out of the core conversion until set; InheritDocumentModifySettings starts
        /// true and DefaultDisplayPageRendition starts at -1, unlike the zero defaults of the other
        /// numeric members.
        /// </summary>
        public ScanCaptureActivitySettings()
        {
            ScanVrsProfiles = new ScanVrsProfileIdentityCollection();
            SeparationProfile = new SeparationProfileIdentity();
            AfterScanEvent = new EventIdentity();
            DefaultDisplayPageRendition = -1;
            InheritDocumentModifySettings = true;
            BarcodePatchcodeProfile = new BarcodePatchcodeProfileIdentity();
        }

        [DataMember(Name = "ClassificationGroup", Order = 1, IsRequired = false)]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        [DataMember(Name = "ScanVrsProfiles", Order = 2, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        public ScanVrsProfileIdentityCollection ScanVrsProfiles { get; set; }

        [DataMember(Name = "SeparationProfile", Order = 3, IsRequired = false)]
        public SeparationProfileIdentity SeparationProfile { get; set; }
        
        [DataMember(Name = "DefaultScanVrsProfile", Order = 4, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        public ScanVrsProfileIdentity DefaultScanVrsProfile { get; set; }

        /// <summary>
        /// Nullable, so an unset value stays null and passes through both conversions unchanged,
        /// without becoming false.
        /// </summary>
        [DataMember(Name = "ProcessLevel", Order = 5, IsRequired = false)]
        public bool? ProcessLevel { get; set; }

        /// <summary>
        /// Stored as a short and cast to the core ClassificationGroupLevel enumeration on
        /// conversion; the cast does not reject numbers that name no member.
        /// </summary>
        [DataMember(Name = "ClassificationGroupLevel", Order = 6, IsRequired = false)]
        public short ClassificationGroupLevel { get; set; }

        /// <summary>
        /// Maps to the core RenditionLevel property, not to a property of the same name.
        /// </summary>
        [DataMember(Name = "PageRenditionLevel", Order = 7, IsRequired = false)]
        public short PageRenditionLevel { get; set; }

        [DataMember(Name = "SaveScannedImageAsPageRendition", Order = 8, IsRequired = false)]
        public bool SaveScannedImageAsPageRendition { get; set; }

        /// <summary>
        /// Maps to the core PageRendition property and is copied without any cast in both
        /// directions.
        /// </summary>
        [DataMember(Name = "ScannedImagePageRendition", Order = 9, IsRequired = false)]
        public short ScannedImagePageRendition { get; set; }

        [DataMember(Name = "DefaultDisplayPageRendition", Order = 10, IsRequired = false)]
        public short DefaultDisplayPageRendition { get; set; }

        [DataMember(Name = "AutoNavigateToRejectedItems", Order = 11, IsRequired = false)]
        public bool AutoNavigateToRejectedItems { get; set; }

        [DataMember(Name = "AllowCompletionOnlyWhenNoRejectedItems", Order = 12, IsRequired = false)]
        public bool AllowCompletionOnlyWhenNoRejectedItems { get; set; }

        [DataMember(Name = "InheritDocumentModifySettings", Order = 13, IsRequired = false)]
        public bool InheritDocumentModifySettings { get; set; }

        [DataMember(Name = "AllowSplitMergeDeleteImportedDocument", Order = 14, IsRequired = false)]
        public bool AllowSplitMergeDeleteImportedDocument { get; set; }

        [DataMember(Name = "AllowRotateReorderImportedImages", Order = 15, IsRequired = false)]
        public bool AllowRotateReorderImportedImages { get; set; }

        [DataMember(Name = "AfterScanEvent", Order = 16, IsRequired = false)] 
        public EventIdentity AfterScanEvent { get; set; }

        /// <summary>
        /// Short form of the core ScanCaptureOption enumeration, cast in both conversions.
        /// </summary>
        [DataMember(Name = "ScanCaptureOption", Order = 17, IsRequired = false)] 
        public short ScanCaptureOption { get; set; }

        [DataMember(Name = "BarcodePatchcodeProfile", Order = 18, IsRequired = false)] 
        public BarcodePatchcodeProfileIdentity BarcodePatchcodeProfile { get; set; }

        /// <summary>
        /// (Extension) Get the name of the process variable to use for classification group instance ID
        /// </summary>
        [DataMember(Name = "ClassificationGroupVarId", Order = 19, IsRequired = false)]
        public string ClassificationGroupVarId { get; set; }

        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            // A fresh core settings object goes to the base conversion, which fills the fields
            // common to all activity settings; the cast back requires the base to return a core
            // scan capture settings object.
            var scancaptureactivitySettings = new DalsaTix.Core.Model.Activities.CaptureActivities.ScanCaptureActivitySettings();
            scancaptureactivitySettings =
               (DalsaTix.Core.Model.Activities.CaptureActivities.ScanCaptureActivitySettings)base.ConvertToCoreModel(scancaptureactivitySettings);
            if (ClassificationGroup != null)
            {
                scancaptureactivitySettings.ClassificationGroup = (DalsaTix.Core.Model.Capture.ClassificationGroupIdentity)ClassificationGroup.ConvertToCoreModel();
            }
            // Copied unconditionally, null included.
            scancaptureactivitySettings.ClassificationGroupVarId = this.ClassificationGroupVarId;
            // An empty collection is treated like null, and the core ScanVrsProfiles keeps
            // whatever the new core object starts with. Otherwise a new core collection is built
            // and each converted profile is added, so three local profiles give three core
            // entries.
            if (ScanVrsProfiles != null && ScanVrsProfiles.Count > 0)
            {
                var scanvrsprofilescore = ScanVrsProfiles.ConvertToCoreModel();
                scancaptureactivitySettings.ScanVrsProfiles = new DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentityCollection();
                foreach (var scanvrsprofile in scanvrsprofilescore)
                {
                    scancaptureactivitySettings.ScanVrsProfiles.Add(scanvrsprofile);
                }
            }
            if (SeparationProfile != null)
            {
                scancaptureactivitySettings.SeparationProfile = (DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity)SeparationProfile.ConvertToCoreModel();
            }
            if (BarcodePatchcodeProfile != null)
            {
                scancaptureactivitySettings.BarcodePatchcodeProfile = (DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity)BarcodePatchcodeProfile.ConvertToCoreModel();
            }
            if (DefaultScanVrsProfile != null)
            {
                scancaptureactivitySettings.DefaultScanVrsProfile = (DalsaTix.Core.Model.Capture.Scanning.ScanVrsProfileIdentity)DefaultScanVrsProfile.ConvertToCoreModel();
            }
            // Scalars are copied unconditionally and shorts become core enumerations by cast, so
            // ScanCaptureOption 1 becomes core value 1 whether or not a named member exists.
            scancaptureactivitySettings.ProcessLevel = ProcessLevel;
            scancaptureactivitySettings.ClassificationGroupLevel = (DalsaTix.Core.Model.Enumerations.ClassificationGroupLevel)ClassificationGroupLevel;
            scancaptureactivitySettings.RenditionLevel = (DalsaTix.Core.Model.Enumerations.RenditionLevel)PageRenditionLevel;
            scancaptureactivitySettings.SaveScannedImageAsPageRendition = SaveScannedImageAsPageRendition;
            scancaptureactivitySettings.PageRendition = ScannedImagePageRendition;
            scancaptureactivitySettings.DefaultDisplayPageRendition = DefaultDisplayPageRendition;
            scancaptureactivitySettings.AutoNavigateToRejectedItems = AutoNavigateToRejectedItems;
            scancaptureactivitySettings.AllowCompletionOnlyWhenNoRejectedItems = AllowCompletionOnlyWhenNoRejectedItems;
            scancaptureactivitySettings.InheritDocumentModifySettings = InheritDocumentModifySettings;
            scancaptureactivitySettings.AllowRotateReorderImportedImages = AllowRotateReorderImportedImages;
            scancaptureactivitySettings.AllowSplitMergeDeleteImportedDocument = AllowSplitMergeDeleteImportedDocument;
            scancaptureactivitySettings.ScanCaptureOption =
                (DalsaTix.Core.Model.Enumerations.ScanCaptureOption)ScanCaptureOption;
            // The event's conversion already returns the core type, so no cast is needed, unlike
            // the other identity members.
            if (AfterScanEvent != null)
            {
                scancaptureactivitySettings.AfterScanEvent = AfterScanEvent.ConvertToCoreModel();
            }
            return scancaptureactivitySettings;
        }

        /// <summary>
        /// After the null check the argument is converted with as, so every step below assumes a
        /// core scan capture settings object; the base conversion runs first on that object.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {            
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            var scanCaptureActivitySettings = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.ScanCaptureActivitySettings;
            base.ConvertFromCoreModel(scanCaptureActivitySettings);
            // An identity present on the core object replaces the local one with a new instance.
            // An identity that is null there leaves the local value as it was, so converting into
            // a reused object can keep profiles from an earlier call.
            if (scanCaptureActivitySettings.ClassificationGroup != null)
            {
                ClassificationGroup = new ClassificationGroupIdentity();
                ClassificationGroup.ConvertFromCoreModel(scanCaptureActivitySettings.ClassificationGroup);
            }
            // Copied without a null check, so a null value on the core object clears the local id.
            ClassificationGroupVarId = scanCaptureActivitySettings.ClassificationGroupVarId;
            if (scanCaptureActivitySettings.ScanVrsProfiles != null)
            {
                // The collection is reused when present and created only if null, for example when
                // deserialization skipped it; its ConvertFromCoreModel then fills it from the core
                // collection.
                if (ScanVrsProfiles == null)
                {
                    ScanVrsProfiles = new ScanVrsProfileIdentityCollection();
                }
                ScanVrsProfiles.ConvertFromCoreModel(scanCaptureActivitySettings.ScanVrsProfiles);
            }
            if (scanCaptureActivitySettings.SeparationProfile != null)
            {
                SeparationProfile = new SeparationProfileIdentity();
                SeparationProfile.ConvertFromCoreModel(scanCaptureActivitySettings.SeparationProfile);
            }
            if (scanCaptureActivitySettings.BarcodePatchcodeProfile != null)
            {
                BarcodePatchcodeProfile = new BarcodePatchcodeProfileIdentity();
                BarcodePatchcodeProfile.ConvertFromCoreModel(scanCaptureActivitySettings.BarcodePatchcodeProfile);
            }
            if (scanCaptureActivitySettings.DefaultScanVrsProfile != null)
            {
                DefaultScanVrsProfile = new ScanVrsProfileIdentity();
                DefaultScanVrsProfile.ConvertFromCoreModel(scanCaptureActivitySettings.DefaultScanVrsProfile);
            }
            ProcessLevel = scanCaptureActivitySettings.ProcessLevel;
            // Enumerations become their short numbers, the reverse of the casts in
            // ConvertToCoreModel; RenditionLevel and PageRendition feed PageRenditionLevel and
            // ScannedImagePageRendition.
            ClassificationGroupLevel = (short)scanCaptureActivitySettings.ClassificationGroupLevel;
            PageRenditionLevel = (short)scanCaptureActivitySettings.RenditionLevel;
            SaveScannedImageAsPageRendition = scanCaptureActivitySettings.SaveScannedImageAsPageRendition;
            ScannedImagePageRendition = scanCaptureActivitySettings.PageRendition;
            DefaultDisplayPageRendition = scanCaptureActivitySettings.DefaultDisplayPageRendition;
            AutoNavigateToRejectedItems = scanCaptureActivitySettings.AutoNavigateToRejectedItems;
            AllowCompletionOnlyWhenNoRejectedItems = scanCaptureActivitySettings.AllowCompletionOnlyWhenNoRejectedItems;
            InheritDocumentModifySettings = scanCaptureActivitySettings.InheritDocumentModifySettings;
            AllowSplitMergeDeleteImportedDocument = scanCaptureActivitySettings.AllowSplitMergeDeleteImportedDocument;
            AllowRotateReorderImportedImages = scanCaptureActivitySettings.AllowRotateReorderImportedImages;
            ScanCaptureOption =
                (short)scanCaptureActivitySettings.ScanCaptureOption;
            // AfterScanEvent is filled in place and not recreated. It is created on demand if it was
            // set to null or skipped when the object was deserialized.
            if (scanCaptureActivitySettings.AfterScanEvent != null)
            {
                if (AfterScanEvent == null)
                {
                    AfterScanEvent = new EventIdentity();
                }
                AfterScanEvent.ConvertFromCoreModel(scanCaptureActivitySettings.AfterScanEvent);
            }
        }
    }
}
