/*
 * Empty serializable base class for every kind of activity settings, from capture, OCR, PDF and
 * document conversion to signing and CCM compose or distribute. Code holds settings through this
 * base type, and the attribute list on the class tells both the data contract serializer and
 * XmlSerializer which derived types may appear in that place. The class adds no members, so each
 * derived type carries all of its own data.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

using Agility.Common;

using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Activities {
  // Each derived type is named twice, with KnownType for DataContractSerializer and XmlInclude for
  // XmlSerializer, because each serializer reads only its own attribute. A serializer writes the
  // concrete type name next to the data and, when reading, maps that name back to a type listed
  // here. A new settings subclass sent through an ActivitySettings member needs both attributes
  // added. Without KnownType, DataContractSerializer throws a SerializationException on the
  // unknown type. Without XmlInclude, XmlSerializer throws an InvalidOperationException.
  [KnownType(typeof(Activities.CaptureActivities.SeparationClassificationCaptureActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.SeparationClassificationCaptureActivitySettings))]
  [KnownType(typeof(CompositeCaptureActivitySettings))]
  [XmlInclude(typeof(CompositeCaptureActivitySettings))]
  [KnownType(typeof(CompositeRuntimeActivitySettings))]
  [XmlInclude(typeof(CompositeRuntimeActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.DocumentReviewCaptureActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.DocumentReviewCaptureActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.ExtractionActivityRuntimeSettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.ExtractionActivityRuntimeSettings))]
  [KnownType(typeof(Activities.CaptureActivities.ImageProcessingActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.ImageProcessingActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.ImageProcessingRuntimeActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.ImageProcessingRuntimeActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.OCRRuntimeActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.OCRRuntimeActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.DocumentConversionCaptureActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.DocumentConversionCaptureActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.DocumentConversionRuntimeActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.DocumentConversionRuntimeActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.BarcodePatchcodeDetectionActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.BarcodePatchcodeDetectionActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.BarcodePatchcodeDetectionRuntimeSettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.BarcodePatchcodeDetectionRuntimeSettings))]
  [KnownType(typeof(Activities.CaptureActivities.OCRActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.OCRActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.ScanCaptureActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.ScanCaptureActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.SeparationClassificationCaptureActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.SeparationClassificationCaptureActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.SeparationClassificationRuntimeActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.SeparationClassificationRuntimeActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.ValidationCaptureActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.ValidationCaptureActivitySettings))]
  [KnownType(typeof(PdfActivityRuntimeSettings))]
  [XmlInclude(typeof(PdfActivityRuntimeSettings))]
  [KnownType(typeof(PdfActivitySettings))]
  [XmlInclude(typeof(PdfActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.VerificationCaptureActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.VerificationCaptureActivitySettings))]
  [KnownType(typeof(Integration.Garrotix.SignDocumentsActivitySettings))]
  [XmlInclude(typeof(Integration.Garrotix.SignDocumentsActivitySettings))]
  [KnownType(typeof(Integration.CCM.CCMComposeActivityConfiguration))]
  [XmlInclude(typeof(Integration.CCM.CCMComposeActivityConfiguration))]
  [KnownType(typeof(Integration.CCM.CCMDistributeActivityConfiguration))]
  [XmlInclude(typeof(Integration.CCM.CCMDistributeActivityConfiguration))]
  [KnownType(typeof(Activities.CaptureActivities.ImageQualityAnalysisActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.ImageQualityAnalysisActivitySettings))]
  [KnownType(typeof(Activities.CSJActivitySettings))]
  [XmlInclude(typeof(Activities.CSJActivitySettings))]
  [KnownType(typeof(Activities.CNJActivitySettings))]
  [XmlInclude(typeof(Activities.CNJActivitySettings))]
  [KnownType(typeof(Activities.CaptureActivities.ExtractionCaptureActivitySettings))]
  [XmlInclude(typeof(Activities.CaptureActivities.ExtractionCaptureActivitySettings))]
  [DataContract]
  public class ActivitySettings {
  }
}
