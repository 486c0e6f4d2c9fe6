#region

using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Adapters.AzureOpenAi;
using DalsaTix.Core.Model.Administration.ApplicationServices;
using DalsaTix.Core.Model.Administration.TaldeRoCapture;
using DalsaTix.Core.Model.Analytics;
using DalsaTix.Core.Model.Desktop;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exceptions;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.Garrotix;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Messaging;
using DalsaTix.Core.Model.Platform;
using DalsaTix.Core.Model.Repositories;
using DalsaTix.Core.Model.System;
using DalsaTix.Core.Model.Utilities;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Variables.Collections;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Common.IntegrationSite;
using DalsaTix.Integration.Model;
using DalsaTix.Scripting.Roslyn;
using DalsaTix.UI.ThinClient.Common;
using CSharpScriptActivity = DalsaTix.Core.Model.Activities.CSharpScriptActivity;

#endregion

namespace DalsaTix.Core.Model.Nodes
{
    // Each activity type that can stand where an ActivityNode is expected is listed twice:
    // XmlInclude lets XmlSerializer write and read it, and KnownType lets DataContractSerializer
    // do the same. A new activity subtype needs both attributes. Without XmlInclude, XmlSerializer
    // throws when it meets that type. Without KnownType, DataContractSerializer rejects it, so a
    // stored or transmitted process definition holding that step cannot be saved or loaded.
    // Attributes on any part of this partial class apply to the whole type, so the list can be
    // split across files without changing behaviour. The order of the attributes does not matter
    // to either serializer.
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "porting as it is")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
    [SuppressMessage("Microsoft.Performance", "CA1809:local variables", Justification = "need to have local variables")]
    [XmlInclude(typeof(DotNetActivity))]
    [KnownType(typeof(DotNetActivity))]
    [XmlInclude(typeof(CompositeActivity))]
    [KnownType(typeof(CompositeActivity))]
    [XmlInclude(typeof(DocumentReviewCaptureActivity))]
    [KnownType(typeof(DocumentReviewCaptureActivity))]
    [XmlInclude(typeof(BarcodePatchcodeDetectionActivity))]
    [XmlInclude(typeof(OCRActivity))]
    [KnownType(typeof(BarcodePatchcodeDetectionActivity))]
    [KnownType(typeof(OCRActivity))]
    [XmlInclude(typeof(ExtractionCaptureActivity))]
    [KnownType(typeof(ExtractionCaptureActivity))]
    [XmlInclude(typeof(ImageProcessingActivity))]
    [KnownType(typeof(ImageProcessingActivity))]
    [XmlInclude(typeof(DocumentConversionActivity))]
    [KnownType(typeof(DocumentConversionActivity))]
    [XmlInclude(typeof(PDFGenerationCaptureActivity))]
    [KnownType(typeof(PDFGenerationCaptureActivity))]
    [XmlInclude(typeof(ScanCaptureActivity))]
    [KnownType(typeof(ScanCaptureActivity))]
    [XmlInclude(typeof(SeparationClassificationCaptureActivity))]
    [KnownType(typeof(SeparationClassificationCaptureActivity))]
    [XmlInclude(typeof(ValidationCaptureActivity))]
    [KnownType(typeof(ValidationCaptureActivity))]
    [XmlInclude(typeof(VerificationCaptureActivity))]
    [KnownType(typeof(VerificationCaptureActivity))]
    [XmlInclude(typeof(CreateNewJobActivity))]
    [KnownType(typeof(CreateNewJobActivity))]
    [XmlInclude(typeof(CreateSubJobActivity))]
    [KnownType(typeof(CreateSubJobActivity))]
    [XmlInclude(typeof(CSharpScriptActivity))]
    [KnownType(typeof(CSharpScriptActivity))]
    [XmlInclude(typeof(CreateSubJobActivity))]
    [KnownType(typeof(CreateSubJobActivity))]
    [XmlInclude(typeof(SignDocumentsActivity))]
    [KnownType(typeof(SignDocumentsActivity))]
    [XmlInclude(typeof(ImageQualityAnalysisActivity))]
    [KnownType(typeof(ImageQualityAnalysisActivity))]
    [DataContract]
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {
    }
}
