/*
 * Bundles what a scan session needs at start-up into one serializable object: document and folder
 * types, scan and separation profiles, permissions, a job identity and an opaque session result.
 * ConvertToCoreModel builds a core ScanCNJInitializationData and sets each value through its
 * CaptureInitializationData view, and ConvertFromCoreModel reads the same view back. The two
 * directions treat missing members differently. Going to the core model, only JobIdentity may be
 * null; coming from it, every null member is skipped. SessionInitResult and SingleDocumentFlag are
 * passed across without conversion.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using CoreModels = DalsaTix.Core.Model;
using SdkModels = Agility.Sdk.Model;
using SdkValidator = Agility.Common.Validation.ArgumentValidator;

namespace Agility.Sdk.Model.Capture
{
	[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "Name is correct")]
	[DataContract(Name = "ScanCNJInitializationData", Namespace = "http://www.vendor.example/agility/services/sdk")]
	[KnownType(typeof(Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionInitResult))]
	public class ScanCNJInitializationData : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModels.Capture.ScanCNJInitializationData>
	{
		/// <summary>
		/// This member is typed as object. The KnownType attribute on the class lets the data
		/// contract serializer read and write a SessionInitResult instance here.
		/// </summary>
		[DataMember(Name = "sessionInitResult")]
		public object SessionInitResult { get; set; }

		/// <summary>
		/// No member sets Order, so the serializer writes them in alphabetical order of their data
		/// member names; none is marked required.
		/// </summary>
		[DataMember(Name = "usedDocumentTypes")]
		public DocumentTypeCollection UsedDocumentTypes { get; set; }

		[DataMember(Name = "documentTypes")]
		public DocumentTypeCollection DocumentTypes { get; set; }

		[DataMember(Name = "documentType")]
		public DocumentType DocumentType { get; set; }

		[DataMember(Name = "folderTypes")]
		public FolderTypeCollection FolderTypes { get; set; }

		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "The name is correct.")]
		[DataMember(Name = "scanVrsProfiles")]
		public Scanning.ScanVrsProfileCollection ScanVrsProfiles { get; set; }

		[DataMember(Name = "separationProfiles")]
		public Separation.SeparationProfileCollection SeparationProfiles { get; set; }

		[DataMember(Name = "capturePermissions")]
		public CapturePermissions CapturePermissions { get; set; }

		[SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "Property Name is correct.")]
		[DataMember(Name = "singleDocumentFlag")]
		public Boolean SingleDocumentFlag { get; set; }

		[DataMember(Name = "jobIdentity")]
		public Jobs.JobIdentity JobIdentity { get; set; }

		[DataMember(Name = "barcodePatchcodeProfile")]
		public BarcodePatchcodeProfiles.BarcodePatchcodeProfile BarcodePatchcodeProfile { get; set; }


		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Leaves every reference member null, so all of them except JobIdentity must be assigned
		/// before ConvertToCoreModel, which calls into each one.
		/// </summary>
		public ScanCNJInitializationData()
		{
		}

		public CoreModels.Capture.ScanCNJInitializationData ConvertToCoreModel()
		{
			// Each collection conversion result is cast to the specific core collection type that
			// the target property expects. The document type, barcode profile and permissions
			// objects convert directly.
			var result = new CoreModels.Capture.ScanCNJInitializationData();
			((CoreModels.Capture.CaptureInitializationData)result).UsedDocumentTypes = (CoreModels.Capture.DocumentTypeCollection)this.UsedDocumentTypes.ConvertToCoreModel();
			((CoreModels.Capture.CaptureInitializationData)result).DocumentTypes = (CoreModels.Capture.DocumentTypeCollection)this.DocumentTypes.ConvertToCoreModel();
			((CoreModels.Capture.CaptureInitializationData)result).DocumentType = this.DocumentType.ConvertToCoreModel();
			((CoreModels.Capture.CaptureInitializationData)result).FolderTypes = (CoreModels.Capture.FolderTypeCollection)this.FolderTypes.ConvertToCoreModel();
			((CoreModels.Capture.CaptureInitializationData)result).ScanVrsProfiles = (CoreModels.Capture.Scanning.ScanVrsProfileCollection)this.ScanVrsProfiles.ConvertToCoreModel();
			((CoreModels.Capture.CaptureInitializationData)result).SeparationProfiles = (CoreModels.Capture.Separation.SeparationProfileCollection)this.SeparationProfiles.ConvertToCoreModel();
			((CoreModels.Capture.CaptureInitializationData)result).BarcodePatchcodeProfile = this.BarcodePatchcodeProfile.ConvertToCoreModel();
			((CoreModels.Capture.CaptureInitializationData)result).CapturePermissions = this.CapturePermissions.ConvertToCoreModel();
			((CoreModels.Capture.CaptureInitializationData)result).SingleDocumentFlag = this.SingleDocumentFlag;
			((CoreModels.Capture.CaptureInitializationData)result).SessionInitResult = this.SessionInitResult;
			// JobIdentity is the only optional reference here. When it is null, the new core
			// object keeps whatever JobIdentity it was created with.
			if (this.JobIdentity != null)
			{
				((CoreModels.Capture.CaptureInitializationData)result).JobIdentity = this.JobIdentity.ConvertToCoreModel();
			}
			return result;
		}

		public void ConvertFromCoreModel(CoreModels.Capture.ScanCNJInitializationData coreModelObject)
		{
			SdkValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			if (coreModelObject != null)
			{
				// Each core member that is present is replaced with a new SDK object filled from
				// it. A null core member leaves this instance's current value untouched, so a
				// reused instance keeps what it already held.
				if (((CoreModels.Capture.CaptureInitializationData)coreModelObject).UsedDocumentTypes != null)
				{
					UsedDocumentTypes = new DocumentTypeCollection();
					UsedDocumentTypes.ConvertFromCoreModel(((CoreModels.Capture.CaptureInitializationData)coreModelObject).UsedDocumentTypes);
				}
				if (((CoreModels.Capture.CaptureInitializationData)coreModelObject).DocumentTypes != null)
				{
					DocumentTypes = new DocumentTypeCollection();
					DocumentTypes.ConvertFromCoreModel(((CoreModels.Capture.CaptureInitializationData)coreModelObject).DocumentTypes);
				}
				if (((CoreModels.Capture.CaptureInitializationData)coreModelObject).DocumentType != null)
				{
					DocumentType = new DocumentType();
					DocumentType.ConvertFromCoreModel(((CoreModels.Capture.CaptureInitializationData)coreModelObject).DocumentType);
				}
				if (((CoreModels.Capture.CaptureInitializationData)coreModelObject).FolderTypes != null)
				{
					FolderTypes = new FolderTypeCollection();
					FolderTypes.ConvertFromCoreModel(((CoreModels.Capture.CaptureInitializationData)coreModelObject).FolderTypes);
				}
				if (((CoreModels.Capture.CaptureInitializationData)coreModelObject).ScanVrsProfiles != null)
				{
					ScanVrsProfiles = new Scanning.ScanVrsProfileCollection();
					ScanVrsProfiles.ConvertFromCoreModel(((CoreModels.Capture.CaptureInitializationData)coreModelObject).ScanVrsProfiles);
				}
				if (((CoreModels.Capture.CaptureInitializationData)coreModelObject).SeparationProfiles != null)
				{
					SeparationProfiles = new Separation.SeparationProfileCollection();
					SeparationProfiles.ConvertFromCoreModel(((CoreModels.Capture.CaptureInitializationData)coreModelObject).SeparationProfiles);
				}
				if (((CoreModels.Capture.CaptureInitializationData)coreModelObject).BarcodePatchcodeProfile != null)
				{
					BarcodePatchcodeProfile = new BarcodePatchcodeProfiles.BarcodePatchcodeProfile();
					BarcodePatchcodeProfile.ConvertFromCoreModel(((CoreModels.Capture.CaptureInitializationData)coreModelObject).BarcodePatchcodeProfile);
				}
				if (((CoreModels.Capture.CaptureInitializationData)coreModelObject).CapturePermissions != null)
				{
					CapturePermissions = new CapturePermissions();
					CapturePermissions.ConvertFromCoreModel(((CoreModels.Capture.CaptureInitializationData)coreModelObject).CapturePermissions);
				}
				if (((CoreModels.Capture.CaptureInitializationData)coreModelObject).JobIdentity != null)
				{
					JobIdentity = new Jobs.JobIdentity();
					JobIdentity.ConvertFromCoreModel(((CoreModels.Capture.CaptureInitializationData)coreModelObject).JobIdentity);
				}
				// These two values are copied unconditionally, including a null SessionInitResult,
				// which then overwrites any earlier value.
				SingleDocumentFlag = ((CoreModels.Capture.CaptureInitializationData)coreModelObject).SingleDocumentFlag;
				SessionInitResult = ((CoreModels.Capture.CaptureInitializationData)coreModelObject).SessionInitResult;
			}
		}
	}
}
