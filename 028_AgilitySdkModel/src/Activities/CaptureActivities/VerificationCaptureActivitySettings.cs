using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// A containter for Verification capture activity node settings. 
    /// This class represents the Application model hierarchy specific
    /// to Verification activity nodes.
    /// </summary>
    [DataContract(Name = "VerificationCaptureActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VerificationCaptureActivitySettings : ActivitySettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
    {
        /// <summary>
        /// Only the display rendition has a non-zero default;
        /// AllowCompleteActivityWithInvalidFields starts false.
        /// </summary>
        public VerificationCaptureActivitySettings()
        {
            DefaultDisplayPageRendition = -1;
        }

        #region ActivitySettings Members

        /// <summary>
        /// Gets or sets the allow complete activity with invalid fields.
        /// </summary>
        /// <value>
        /// The allow complete activity with invalid fields.
        /// </value>
        [DataMember(Name = "AllowCompleteActivityWithInvalidFields", Order = 4, IsRequired = false)]
        public bool AllowCompleteActivityWithInvalidFields { get; set; }

        /// <summary>
        /// Gets or sets the default display page rendition when user clicks the page.
        /// </summary>
        /// <value>
        /// The default display page rendition.
        /// </value>
        [DataMember(Name = "DefaultDisplayPageRendition", Order = 5, IsRequired = false)]
        public short DefaultDisplayPageRendition { get; set; }

        /// <summary>
        /// The base fills the common settings first; the two verification members are then written
        /// on top of them.
        /// </summary>
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.CaptureActivities.VerificationCaptureActivitySettings settings =
                new DalsaTix.Core.Model.Activities.CaptureActivities.VerificationCaptureActivitySettings();

            settings = (DalsaTix.Core.Model.Activities.CaptureActivities.VerificationCaptureActivitySettings)base.ConvertToCoreModel(settings);
            settings.AllowCompleteActivityWithInvalidFields = AllowCompleteActivityWithInvalidFields;
            settings.DefaultDisplayPageRendition = DefaultDisplayPageRendition;
            return settings;
        }

        /// <summary>
        /// A non-verification settings object passes the null check but becomes null through the
        /// "as" cast, and the base call and reads below then use that null.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            DalsaTix.Core.Model.Activities.CaptureActivities.VerificationCaptureActivitySettings settings = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.VerificationCaptureActivitySettings;

            base.ConvertFromCoreModel(settings);

            // The assignment order here is irrelevant; the two properties do not depend on each
            // other.
            DefaultDisplayPageRendition = settings.DefaultDisplayPageRendition;
            AllowCompleteActivityWithInvalidFields = settings.AllowCompleteActivityWithInvalidFields;
        }

        #endregion
    }
}
