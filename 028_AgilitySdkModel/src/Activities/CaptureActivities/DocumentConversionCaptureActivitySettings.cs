/*
 * Holds the Document Conversion step's settings and converts them to and from the core model
 * settings type. The DocumentConversionActivity node's properties read and write through an
 * instance of this class held in its ActivitySettings. ConvertToCoreModel builds a fresh core
 * object, lets the base class fill the shared settings, then copies each identity that is set plus
 * the two plain values. ConvertFromCoreModel reverses those steps, filling the identity objects
 * this instance already holds where it can.
 */
namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Capture.Import;
    using Agility.Sdk.Model.Capture.Scanning;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Variables;

    /// <summary>Represents the Document Conversion activity settings in the Agility Servers.</summary>
    [DataContract(Name = "DocumentConversionCaptureActivitySettings", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DocumentConversionCaptureActivitySettings : ActivitySettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
    {
        #region Constructors
        /// <summary>Initializes a new instance of the <see cref="DocumentConversionCaptureActivitySettings"/> class.</summary>
        public DocumentConversionCaptureActivitySettings()
        {
            // Both identities are created up front so ConvertFromCoreModel can fill them in place.
            // PasswordsVariable is left null here and is only created when a core object supplies
            // one.
            this.DocumentConversionProfile = new DocumentConversionProfileIdentity();
            this.DocumentConversionProfileVariable = new VariableIdentity2();
        }
        #endregion

        #region Public Properties
        /// <summary>Gets or sets the document conversion profile.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember(Name = "ScanVrsProfiles", Order = 1, IsRequired = false)]
        public DocumentConversionProfileIdentity DocumentConversionProfile { get; set; }

        /// <summary>Gets or sets the document conversion profile variable.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember(Name = "ScanVrsProfileVariable", Order = 2, IsRequired = false)]
        public VariableIdentity2 DocumentConversionProfileVariable { get; set; }

        /// <summary>Gets or sets the Passwords Variable.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
        [DataMember(Name = "PasswordsVariable", Order = 3, IsRequired = false)]
        public VariableIdentity2 PasswordsVariable { get; set; }

        /// <summary>Returns true if pages PDF data should be stored.</summary>
        [DataMember(Name = "SavePagePdfData", Order = 4, IsRequired = false)]
        public bool SavePagePdfData { get; set; }

        /// <summary>Gets or sets RejectDocumentsOnExceptions value</summary>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 5, IsRequired = false)]
        public short RejectDocumentsOnExceptions { get; set; }
        #endregion

        #region Override methods

        /// <summary>Converts the object of class <see cref="DocumentConversionCaptureActivitySettings"/> to core model.</summary>
        /// <returns>Activity settings with core model conversion.</returns>
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.CaptureActivities.DocumentConversionCaptureActivitySettings coreObject =
                    new DalsaTix.Core.Model.Activities.CaptureActivities.DocumentConversionCaptureActivitySettings();
            // The base class copies the settings shared by all activities onto coreObject. The
            // result is cast back so the document-conversion fields can be set on it.
            coreObject = (DalsaTix.Core.Model.Activities.CaptureActivities.DocumentConversionCaptureActivitySettings)base.ConvertToCoreModel(coreObject);

            // A null identity is skipped, so that field stays as the new core object has it.
            if (this.DocumentConversionProfile != null)
            {
                coreObject.DocumentConversionProfile = this.DocumentConversionProfile.ConvertToCoreModel();
            }

            if (this.DocumentConversionProfileVariable != null)
            {
                coreObject.DocumentConversionProfileVariable = this.DocumentConversionProfileVariable.ConvertToCoreModel();
            }

            if (this.PasswordsVariable != null)
            {
                coreObject.PasswordsVariable = this.PasswordsVariable.ConvertToCoreModel();
            }

            coreObject.SavePagePdfData = this.SavePagePdfData;

            // The short is cast to the core enum without a range check. For example, 2 becomes the
            // member whose value is 2, and ConvertFromCoreModel casts it back to 2. A short
            // matching no defined member passes through unchanged.
            coreObject.RejectDocumentsOnExceptions = (DalsaTix.Core.Model.Enumerations.RejectDocumentsOnExceptionsType)this.RejectDocumentsOnExceptions;

            return coreObject;
        }

        /// <summary>Converts from core to publish model.</summary>
        /// <param name="coreModelObject">The core model object to convert.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The as cast yields the document-conversion core type, whose extra fields are read
            // below.
            DalsaTix.Core.Model.Activities.CaptureActivities.DocumentConversionCaptureActivitySettings coreActivitySettings =
                    coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.DocumentConversionCaptureActivitySettings;

            // Base settings are copied first, then the document-conversion fields.
            base.ConvertFromCoreModel(coreActivitySettings);
             
            // When the core profile is null, the current profile is kept rather than cleared.
            if (coreActivitySettings.DocumentConversionProfile != null)
            {
                // Converts into the existing profile object rather than replacing it. A reference
                // to it taken earlier, for example through the node's DocumentConversionProfile
                // property, therefore sees the new values.
                this.DocumentConversionProfile.ConvertFromCoreModel(coreActivitySettings.DocumentConversionProfile);
            }

            if (coreActivitySettings.DocumentConversionProfileVariable != null)
            {
                this.DocumentConversionProfileVariable.ConvertFromCoreModel(coreActivitySettings.DocumentConversionProfileVariable);
            }

            if (coreActivitySettings.PasswordsVariable != null)
            {
                // Unlike the two identities above, PasswordsVariable may still be null from the
                // constructor, so a new instance is made before it is filled. If the core object
                // has no passwords variable, the current value is kept.
                this.PasswordsVariable = new VariableIdentity2();
                this.PasswordsVariable.ConvertFromCoreModel(coreActivitySettings.PasswordsVariable);
            }

            this.SavePagePdfData = coreActivitySettings.SavePagePdfData;
            // Reverses the enum cast in ConvertToCoreModel, giving back the same numeric value.
            this.RejectDocumentsOnExceptions = (short)coreActivitySettings.RejectDocumentsOnExceptions; 
        }
        #endregion
    }
}
