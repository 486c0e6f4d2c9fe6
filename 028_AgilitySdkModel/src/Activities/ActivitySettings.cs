/*
 * Provides the base data contract for activity settings. It registers every derived settings class
 * twice, with KnownType for the DataContractSerializer and XmlInclude for the XmlSerializer, so an
 * instance sent through a member typed as ActivitySettings can be read back as its real subclass.
 * A new subclass needs both attributes to work with both serializers. The three conversion methods
 * are virtual and the base class holds no fields of its own, so the real mapping lives in
 * overrides. An override such as the one in CSJActivitySettings creates its own core subtype,
 * passes it through the overload that takes a core object, casts the result back, and then copies
 * its own fields. ExtensionData keeps members the contract does not know about across a round
 * trip.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Activities.CaptureActivities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Integration.CCM;
using Agility.Sdk.Model.Integration.Garrotix;

using CorePublishingServices = DalsaTix.Core.Model.Activities.CaptureActivities;
using CoreModel = DalsaTix.Core.Model.Activities;
using SdkModel = Agility.Sdk.Model;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents a collection of settings that can be used in the creation of a capture job.
    /// </summary>
    [DataContract(Name = "ActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.PdfActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.DocumentReviewCaptureActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.ImageProcessingActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.ScanCaptureActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.SeparationClassificationCaptureActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.ValidationCaptureActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.CompositeCaptureActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.VerificationCaptureActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Integration.Garrotix.SignDocumentsActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Integration.Garrotix.SignDocumentsActivitySettings2))]
    [KnownType(typeof(Agility.Sdk.Model.Integration.CCM.CCMComposeActivityConfiguration))]
    [KnownType(typeof(Agility.Sdk.Model.Integration.CCM.CCMDistributeActivityConfiguration))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.DocumentConversionCaptureActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.BarcodePatchcodeDetectionActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.OCRActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.ImageQualityAnalysisActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CSJActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CNJActivitySettings))] 
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.PdfActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.DocumentReviewCaptureActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.ImageProcessingActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.ScanCaptureActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.SeparationClassificationCaptureActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.ValidationCaptureActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.CompositeCaptureActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.VerificationCaptureActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Integration.Garrotix.SignDocumentsActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Integration.Garrotix.SignDocumentsActivitySettings2))]
    [XmlInclude(typeof(Agility.Sdk.Model.Integration.CCM.CCMComposeActivityConfiguration))]
    [XmlInclude(typeof(Agility.Sdk.Model.Integration.CCM.CCMDistributeActivityConfiguration))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.DocumentConversionCaptureActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.BarcodePatchcodeDetectionActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.OCRActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.ImageQualityAnalysisActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CSJActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CNJActivitySettings))]
    [KnownType(typeof(Agility.Sdk.Model.Activities.CaptureActivities.ExtractionCaptureActivitySettings))]
    [XmlInclude(typeof(Agility.Sdk.Model.Activities.CaptureActivities.ExtractionCaptureActivitySettings))]
    public class ActivitySettings : IExtensibleDataObject,
                                    ICoreModelConvertible<CoreModel.ActivitySettings>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ActivitySettings class.
        /// </summary>
        public ActivitySettings()
        {
        }
        #endregion
        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
        #region ICoreModelConvertible<ActivitySettings> Members

        /// <summary>
        /// Converts the type to a core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public virtual CoreModel.ActivitySettings ConvertToCoreModel()
        {
            // This class has no data to copy, so the result is a new, empty base core object. A
            // subclass that does not override this method produces this base type rather than its
            // own core subtype.
            return new CoreModel.ActivitySettings();
        }

        /// <summary>
        /// Converts the type to a core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public virtual CoreModel.ActivitySettings ConvertToCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            // Returns the very instance it was given, not a copy, so the caller keeps the runtime
            // subtype it created. For example, CSJActivitySettings passes in a new
            // CoreModel.CSJActivitySettings and can cast the return value straight back to that
            // type. This overload is where fields shared by all settings would be filled in, and
            // overrides rely on the reference coming back unchanged. A null argument comes back as
            // null.
            return coreModelObject;
        }

        /// <summary>
        /// Converts from a core model object to this type.
        /// </summary>
        /// <param name="coreModelObject">A core model object.</param>
        public virtual void ConvertFromCoreModel(CoreModel.ActivitySettings coreModelObject)
        {
            // The base copies nothing, so the null check is its only effect. Derived overrides
            // call it before they read their own fields, so a null argument is checked here first.
            // In CSJActivitySettings the argument passed down is the result of an "as" cast, so a
            // core object of a different subtype reaches this check as null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        }

        #endregion
    }
}
