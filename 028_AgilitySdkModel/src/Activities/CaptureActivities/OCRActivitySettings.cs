/*
 * Holds the OCR settings of an activity as a data contract and copies them to and from the Core
 * model settings object. Each setting comes as a plain value, and most also as a VariableIdentity2
 * reference, which is converted only when it is not null. ConvertToCoreModel builds a new Core
 * object, lets the base class map the shared members first and then copies the OCR members.
 * ConvertFromCoreModel runs the same steps in the opposite direction into this instance. OCRMode
 * travels as a short here and as the Core OCRMode enumeration there.
 */
using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Variables;


namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// Serialized under the SDK namespace. The Order values fix the member order on the wire, and
    /// IsRequired=false lets a message omit any member.
    /// </summary>
    [DataContract(Name = "OCRActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Dependency upon Core model, Server model, EPF, validation classes")]
    public class OCRActivitySettings : ActivitySettings
    {
        #region Public Constructors
        /// <summary>
        /// Sets nothing, so a new instance has DetectOrientation, CreatePerfectedImage and
        /// StoreRawJsonResults false, OCRMode 0, and Language, ProviderName and every variable
        /// reference null.
        /// </summary>
        public OCRActivitySettings()
        {
        }
        #endregion
        
        #region Public Properties
        [DataMember(Name = "DetectOrientation", Order = 0, IsRequired = false)]
        public bool DetectOrientation { get; set; }

        [DataMember(Name = "DetectOrientationVariable", Order = 1, IsRequired = false)]
        public VariableIdentity2 DetectOrientationVariable { get; set; }

        /// <summary>
        /// Stored as a short so it serializes as a number; both conversions cast it to and from the
        /// Core OCRMode enumeration.
        /// </summary>
        [DataMember(Name = "OCRMode", Order = 2, IsRequired = false)]
        public short OCRMode { get; set; }

        [DataMember(Name = "OCRModeVariable", Order = 3, IsRequired = false)]
        public VariableIdentity2 OCRModeVariable { get; set; }

        [DataMember(Name = "Language", Order = 4, IsRequired = false)]
        public string Language { get; set; }

        [DataMember(Name = "LanguageVariable", Order = 5, IsRequired = false)]
        public VariableIdentity2 LanguageVariable { get; set; }

        [DataMember(Name = "CreatePerfectedImageVariable", Order = 6, IsRequired = false)]
        public VariableIdentity2 CreatePerfectedImageVariable { get; set; }

        [DataMember(Name = "CreatePerfectedImage", Order = 7, IsRequired = false)]
        public bool CreatePerfectedImage { get; set; }

        [DataMember(Name = "ProviderName", Order = 8, IsRequired = false)]
        public string ProviderName { get; set; }

        [DataMember(Name = "StoreRawJsonResults", Order = 9, IsRequired = false)]
        public bool StoreRawJsonResults { get; set; }

        [DataMember(Name = "StoreRawJsonResultsVariable", Order = 10, IsRequired = false)]
        public VariableIdentity2 StoreRawJsonResultsVariable { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// This helper method is used to transform from the Sdk Model to the Core Model
        /// and vice-versa. It represents the Core model in the Sdk syntax without any 
        /// validation or checking on either side and simply copies members into the target.
        /// </summary>
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            // A new Core object is created on each call and filled in place. The base mapping runs
            // first, so the OCR-specific assignments below are the last writes to their members.
            DalsaTix.Core.Model.Activities.CaptureActivities.OCRActivitySettings retVal = new DalsaTix.Core.Model.Activities.CaptureActivities.OCRActivitySettings();
            // Send control to base class for the first round of mapping of properties that match/save naming conventions
            retVal = (DalsaTix.Core.Model.Activities.CaptureActivities.OCRActivitySettings)(base.ConvertToCoreModel(retVal));
            // Variable references are converted only when set; a null one leaves the matching Core
            // property as the new Core object and the base mapping left it.
            if (this.DetectOrientationVariable != null)
            {
                retVal.DetectOrientationVariable = this.DetectOrientationVariable.ConvertToCoreModel();
            }
            if (this.OCRModeVariable != null)
            {
                retVal.OCRModeVariable = this.OCRModeVariable.ConvertToCoreModel();
            }
            if (this.LanguageVariable != null)
            {
                retVal.LanguageVariable = this.LanguageVariable.ConvertToCoreModel();
            }
            retVal.DetectOrientation = this.DetectOrientation;
            // The cast does not check the range: any short, for example 7, becomes an enumeration
            // value even if no named member has it.
            retVal.OCRMode = (DalsaTix.Core.Model.Enumerations.OCRMode)this.OCRMode;
            retVal.Language = this.Language;
            if (this.CreatePerfectedImageVariable != null)
            {
                retVal.CreatePerfectedImageVariable = new DalsaTix.Core.Model.Variables.VariableIdentity();
                retVal.CreatePerfectedImageVariable = this.CreatePerfectedImageVariable.ConvertToCoreModel();
            }
            retVal.CreatePerfectedImage = this.CreatePerfectedImage;
            retVal.ProviderName = this.ProviderName;
            // StoreRawJsonResultsVariable gets the same null check as the other variables, while
            // the plain flag after it is copied whether or not a variable is set.
            if (this.StoreRawJsonResultsVariable != null)
            {
                retVal.StoreRawJsonResultsVariable = new DalsaTix.Core.Model.Variables.VariableIdentity();
                retVal.StoreRawJsonResultsVariable = this.StoreRawJsonResultsVariable.ConvertToCoreModel();
            }
            retVal.StoreRawJsonResults = this.StoreRawJsonResults;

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

            // The argument must be the Core OCR settings type, because every member below is read
            // from this cast result.
            DalsaTix.Core.Model.Activities.CaptureActivities.OCRActivitySettings oCRActivitySettings = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.OCRActivitySettings;

            // convert base
            base.ConvertFromCoreModel(oCRActivitySettings);
            // Each variable is rebuilt as a new VariableIdentity2 only when the Core one is not
            // null. Otherwise this instance keeps the reference it already held, so loading into a
            // reused instance can retain an earlier variable.
            if (oCRActivitySettings.DetectOrientationVariable != null)
            {
                this.DetectOrientationVariable = new VariableIdentity2();
                this.DetectOrientationVariable.ConvertFromCoreModel(oCRActivitySettings.DetectOrientationVariable);
            }
            if (oCRActivitySettings.OCRModeVariable != null)
            {
                this.OCRModeVariable = new VariableIdentity2();
                this.OCRModeVariable.ConvertFromCoreModel(oCRActivitySettings.OCRModeVariable);
            }
            if (oCRActivitySettings.LanguageVariable != null)
            {
                this.LanguageVariable = new VariableIdentity2();
                this.LanguageVariable.ConvertFromCoreModel(oCRActivitySettings.LanguageVariable);
            }
            // The enumeration is narrowed back to short, the inverse of the cast in
            // ConvertToCoreModel, so a value round-trips unchanged as long as it fits in a short.
            this.OCRMode = (short)oCRActivitySettings.OCRMode;
            this.DetectOrientation = oCRActivitySettings.DetectOrientation;
            // Plain values are copied unconditionally, so a null Language or ProviderName on the
            // Core object replaces the current string with null.
            this.Language = oCRActivitySettings.Language;
            if (oCRActivitySettings.CreatePerfectedImageVariable != null)
            {
                this.CreatePerfectedImageVariable = new VariableIdentity2();
                this.CreatePerfectedImageVariable.ConvertFromCoreModel(oCRActivitySettings.CreatePerfectedImageVariable);
            }
            this.CreatePerfectedImage = oCRActivitySettings.CreatePerfectedImage;
            this.ProviderName = oCRActivitySettings.ProviderName;
            if (oCRActivitySettings.StoreRawJsonResultsVariable != null)
            {
                this.StoreRawJsonResultsVariable = new VariableIdentity2();
                this.StoreRawJsonResultsVariable.ConvertFromCoreModel(oCRActivitySettings.StoreRawJsonResultsVariable);
            }
            this.StoreRawJsonResults = oCRActivitySettings.StoreRawJsonResults;
        }
        #endregion
    }
}
