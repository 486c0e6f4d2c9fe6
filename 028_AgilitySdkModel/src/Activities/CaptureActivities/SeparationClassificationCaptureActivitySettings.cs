/*
 * Holds the settings of a separation and classification capture step as a serializable data
 * contract and converts them to and from the core settings model. The constructor sets nothing, so
 * every reference member and ProcessLevel start null and the short members start at zero.
 * ConvertToCoreModel builds on the base settings conversion, copies the two identities only when
 * set and casts the short codes to core enumerations. ConvertFromCoreModel reverses this and
 * rebuilds each identity that the core object carries.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    [DataContract(Name = "SeparationClassificationCaptureActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SeparationClassificationCaptureActivitySettings : ActivitySettings, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
    {

        /// <summary>
        /// Backing fields for ClassificationGroupLevel and ClassificationGroup; their properties
        /// read and write them with no extra logic.
        /// </summary>
        private Int16 _classificationGroupLevel;
        private ClassificationGroupIdentity _classificationGroup;

        public SeparationClassificationCaptureActivitySettings()
        {
        }

        [DataMember(Name = "ClassificationGroup", Order = 1, IsRequired = false)] 
        public ClassificationGroupIdentity ClassificationGroup
        {
            get { return _classificationGroup; }
            set { _classificationGroup = value; }
        }

        [DataMember(Name = "SeparationProfile", Order = 2, IsRequired = false)] 
        public SeparationProfileIdentity SeparationProfile { get; set; }

        [DataMember(Name = "ProcessLevel", Order = 3, IsRequired = false)] 
        public bool? ProcessLevel { get; set; }
        
        /// <summary>
        /// Order moves from 3 to 5 here; DataContractSerializer uses Order only to sort members, so
        /// the gap does not change which members are written.
        /// </summary>
        [DataMember(Name = "ClassificationGroupLevel", Order = 5, IsRequired = false)] 
        public short ClassificationGroupLevel
        {
            get { return _classificationGroupLevel; }
            set { _classificationGroupLevel = value; }
        }
        
        [DataMember(Name = "ClassificationGroupVarId", Order = 6, IsRequired = false)]
        public string ClassificationGroupVarId { get; set; }

        /// <summary>
        /// Stored as a short and cast to the core RejectDocumentsOnExceptionsType enumeration, so 1
        /// becomes enumeration value 1 whether or not a member is named for it.
        /// </summary>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 7, IsRequired = false)]
        public short RejectDocumentsOnExceptions { get; set; }

        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            var separationclassificationcaptureactivitysettings = new DalsaTix.Core.Model.Activities.CaptureActivities.SeparationClassificationCaptureActivitySettings();
            // The base conversion fills the fields shared by all activity settings into the new
            // core object; the cast back requires it to return a core separation classification
            // settings object.
            separationclassificationcaptureactivitysettings = (DalsaTix.Core.Model.Activities.CaptureActivities.SeparationClassificationCaptureActivitySettings)base.ConvertToCoreModel(separationclassificationcaptureactivitysettings);
            // Null identities are skipped, leaving the core object's own values; the scalars below
            // are copied unconditionally, including a null ProcessLevel or
            // ClassificationGroupVarId.
            if (ClassificationGroup != null)
            {
                separationclassificationcaptureactivitysettings.ClassificationGroup = (DalsaTix.Core.Model.Capture.ClassificationGroupIdentity)ClassificationGroup.ConvertToCoreModel();
            }
            if (SeparationProfile != null)
            {
                separationclassificationcaptureactivitysettings.SeparationProfile = (DalsaTix.Core.Model.Capture.Separation.SeparationProfileIdentity)SeparationProfile.ConvertToCoreModel();
            }
            separationclassificationcaptureactivitysettings.ProcessLevel = ProcessLevel;
            separationclassificationcaptureactivitysettings.ClassificationGroupLevel = (DalsaTix.Core.Model.Enumerations.ClassificationGroupLevel)ClassificationGroupLevel;
            separationclassificationcaptureactivitysettings.ClassificationGroupVarId = ClassificationGroupVarId;
            separationclassificationcaptureactivitysettings.RejectDocumentsOnExceptions = (DalsaTix.Core.Model.Enumerations.RejectDocumentsOnExceptionsType)RejectDocumentsOnExceptions;
            return separationclassificationcaptureactivitysettings;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Converted with as after the null check, so the steps below assume the argument is a
            // core separation classification settings object.
            var separationclassificationcaptureactivitysettings = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.SeparationClassificationCaptureActivitySettings;
            base.ConvertFromCoreModel(separationclassificationcaptureactivitysettings);
            // Each identity present on the core object replaces the local one with a new instance;
            // an identity that is null there leaves the local value unchanged.
            if (separationclassificationcaptureactivitysettings.ClassificationGroup != null)
            {
                ClassificationGroup = new ClassificationGroupIdentity();
                ClassificationGroup.ConvertFromCoreModel(separationclassificationcaptureactivitysettings.ClassificationGroup);
            }
            if (separationclassificationcaptureactivitysettings.SeparationProfile != null)
            {
                SeparationProfile = new SeparationProfileIdentity();
                SeparationProfile.ConvertFromCoreModel(separationclassificationcaptureactivitysettings.SeparationProfile);
            }
            ProcessLevel = separationclassificationcaptureactivitysettings.ProcessLevel;
            // Core enumerations are narrowed back to Int16, the reverse of the casts in
            // ConvertToCoreModel.
            ClassificationGroupLevel = (Int16)separationclassificationcaptureactivitysettings.ClassificationGroupLevel;
            ClassificationGroupVarId = separationclassificationcaptureactivitysettings.ClassificationGroupVarId;
            RejectDocumentsOnExceptions = (Int16)separationclassificationcaptureactivitysettings.RejectDocumentsOnExceptions;
        } 

    }
}
