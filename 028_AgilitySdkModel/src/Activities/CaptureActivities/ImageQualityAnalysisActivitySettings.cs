using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;


namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// Settings for the image-quality step, keeping the same member names and order as the node
    /// properties so both contracts line up.
    /// </summary>
    [DataContract(Name = "ImageQualityAnalysisActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Dependency upon Core model, Server model, EPF, validation classes")]
    public class ImageQualityAnalysisActivitySettings : ActivitySettings
    {
        #region Public Constructors
        /// <summary>
        /// These defaults apply to every new node and to any value that is missing when a message
        /// is deserialized with the constructor.
        /// </summary>
        public ImageQualityAnalysisActivitySettings()
        {
            // Assign non-null defaults for properties
            BlurThreshold = 10;
            // The percent thresholds are short values; nothing here limits them to the range 0 to
            // 100.
            BlurPercentThreshold = 70;
            UnderSaturationThreshold = 18;
            UnderSaturationPercentThreshold = 49;
            OversaturationThreshold = 10;
            OversaturationPercentThreshold = 33;
        }
        #endregion
        
        #region Public Properties
        /// <summary>
        /// IsRequired is false, so a missing member deserializes without error and no check on the
        /// shown code restores the default.
        /// </summary>
        [DataMember(Name = "BlurThreshold", Order = 0, IsRequired = false)]
        public short BlurThreshold { get; set; }

        [DataMember(Name = "BlurPercentThreshold", Order = 1, IsRequired = false)]
        public short BlurPercentThreshold { get; set; }

        [DataMember(Name = "UnderSaturationThreshold", Order = 2, IsRequired = false)]
        public short UnderSaturationThreshold { get; set; }

        [DataMember(Name = "UnderSaturationPercentThreshold", Order = 3, IsRequired = false)]
        public short UnderSaturationPercentThreshold { get; set; }

        [DataMember(Name = "OversaturationThreshold", Order = 4, IsRequired = false)]
        public short OversaturationThreshold { get; set; }

        [DataMember(Name = "OversaturationPercentThreshold", Order = 5, IsRequired = false)]
        public short OversaturationPercentThreshold { get; set; }

        /// <summary>
        /// RejectDocumentsOnExceptions has no default set, so it starts at 0, and that value is
        /// cast to the core enumeration as it stands.
        /// </summary>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 6, IsRequired = false)]
        public short RejectDocumentsOnExceptions { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// This helper method is used to transform from the Sdk Model to the Core Model
        /// and vice-versa. It represents the Core model in the Sdk syntax without any 
        /// validation or checking on either side and simply copies members into the target.
        /// </summary>
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            // A new core settings object is created and passed to the base so the shared settings
            // members are mapped before the specific ones.
            DalsaTix.Core.Model.Activities.CaptureActivities.ImageQualityAnalysisActivitySettings retVal = new DalsaTix.Core.Model.Activities.CaptureActivities.ImageQualityAnalysisActivitySettings();
            // Send control to base class for the first round of mapping of properties that match/save naming conventions
            retVal = (DalsaTix.Core.Model.Activities.CaptureActivities.ImageQualityAnalysisActivitySettings)(base.ConvertToCoreModel(retVal));
            retVal.BlurThreshold = this.BlurThreshold;
            retVal.BlurPercentThreshold = this.BlurPercentThreshold;
            retVal.UnderSaturationThreshold = this.UnderSaturationThreshold;
            retVal.UnderSaturationPercentThreshold = this.UnderSaturationPercentThreshold;
            retVal.OversaturationThreshold = this.OversaturationThreshold;
            retVal.OversaturationPercentThreshold = this.OversaturationPercentThreshold;
            // A plain numeric cast; a value with no matching enumeration member is passed through
            // unchanged rather than rejected.
            retVal.RejectDocumentsOnExceptions = (DalsaTix.Core.Model.Enumerations.RejectDocumentsOnExceptionsType)this.RejectDocumentsOnExceptions;

            return retVal;
        }

        /// <summary>
        /// This helper method is used to transform from the Sdk Model to the Core Model
        /// and vice-versa. It represents the Core model in the Sdk syntax without any 
        /// validation or checking on either side and simply copies members into the target.
        /// </summary>
        /// <param name="coreModelObject">A Core model object to be transformed into the Sdk Model and assigned to this instance</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // With an "as" cast, a settings object of another type becomes null; the reads below
            // then throw NullReferenceException.
            DalsaTix.Core.Model.Activities.CaptureActivities.ImageQualityAnalysisActivitySettings imageQualityAnalysisActivitySettings = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.ImageQualityAnalysisActivitySettings;

            // convert base
            base.ConvertFromCoreModel(imageQualityAnalysisActivitySettings);
            this.BlurThreshold = imageQualityAnalysisActivitySettings.BlurThreshold;
            this.BlurPercentThreshold = imageQualityAnalysisActivitySettings.BlurPercentThreshold;
            this.UnderSaturationThreshold = imageQualityAnalysisActivitySettings.UnderSaturationThreshold;
            this.UnderSaturationPercentThreshold = imageQualityAnalysisActivitySettings.UnderSaturationPercentThreshold;
            this.OversaturationThreshold = imageQualityAnalysisActivitySettings.OversaturationThreshold;
            this.OversaturationPercentThreshold = imageQualityAnalysisActivitySettings.OversaturationPercentThreshold;
            // Converts the enumeration back to its short value so the round trip keeps the same
            // number.
            this.RejectDocumentsOnExceptions = (short)imageQualityAnalysisActivitySettings.RejectDocumentsOnExceptions;
        }
        #endregion
    }
}
