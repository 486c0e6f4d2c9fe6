using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions
{
	///<summary>
	/// Document type class
	///</summary>
	[DataContract(Name = "DocumentType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentType : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.DocumentType>
	{
		#region Constructors

		///<summary>
		/// DocumentType constructor
		///</summary>
		public DocumentType()
		{
			this.Name = string.Empty;
			this.Id = string.Empty;
			this.Fields = new Sdk.Model.CaptureSolutions.DocumentFieldCollection();
			this.Documents = new Sdk.Model.CaptureSolutions.CaptureDocumentCollection();
			// The training results, field reports and predefined type stay null until set, and
			// both conversion methods treat null as "absent" rather than as an empty value.
			this.ClassificationTrainingResult = null;
			this.ExtractionTrainingResult = null;
			this.FieldReports = null;
			this.IsDefaultDocumentType = false;
			this.PredefinedDocumentType = null;
			this.IsPredefinedDocumentType= false;
			// The three collections start empty, not null, because ConvertFromCoreModel fills them
			// in place without checking for null.
			this.TestDocuments = new Sdk.Model.CaptureSolutions.CaptureDocumentCollection();
			this.Description = string.Empty;
			this.ExcludeForGenerativeAIClassification = false;
		}

		#endregion
		#region Properties

		///<summary>
		/// Name
		///</summary>
		[DataMember(Name = "Name", Order = 1, IsRequired = false)]
		public string Name { get; set; }

		///<summary>
		/// Id
		///</summary>
		[DataMember(Name = "Id", Order = 2, IsRequired = false)]
		public string Id { get; set; }

		///<summary>
		/// Fields
		///</summary>
		[DataMember(Name = "Fields", Order = 3, IsRequired = false)]
		public Sdk.Model.CaptureSolutions.DocumentFieldCollection Fields { get; set; }

		///<summary>
		/// Documents
		///</summary>
		[DataMember(Name = "Documents", Order = 4, IsRequired = false)]
		public Sdk.Model.CaptureSolutions.CaptureDocumentCollection Documents { get; set; }

		///<summary>
		/// ClassificationTrainingResult
		///</summary>
		[DataMember(Name = "ClassificationTrainingResult", Order = 5, IsRequired = false)]
		public Sdk.Model.CaptureSolutions.TrainingResult ClassificationTrainingResult { get; set; }

		///<summary>
		/// ExtractionTrainingResult
		///</summary>
		[DataMember(Name = "ExtractionTrainingResult", Order = 6, IsRequired = false)]
		public Sdk.Model.CaptureSolutions.TrainingResult ExtractionTrainingResult { get; set; }

		///<summary>
		/// FieldReports
		///</summary>
		[DataMember(Name = "FieldReports", Order = 7, IsRequired = false)]
		public Agility.Sdk.Model.CaptureSolutions.Extraction.FieldReportCollection FieldReports { get; set; }

		///<summary>
		/// IsDefaultDocumentType
		///</summary>
		[DataMember(Name = "IsDefaultDocumentType", Order = 8, IsRequired = false)]
		public bool IsDefaultDocumentType { get; set; }

		///<summary>
		/// IsPredefinedDocumentType
		///</summary>
		[DataMember(Name = "IsPredefinedDocumentType", Order = 9, IsRequired = false)]
		public bool IsPredefinedDocumentType { get; set; }

		///<summary>
		/// PredefinedDocumentTypeName
		///</summary>
		[DataMember(Name = "PredefinedDocumentTypeName", Order = 10, IsRequired = false)]
		public string PredefinedDocumentTypeName { get; set; }

		///<summary>
		/// IsPremiumDocumentType
		///</summary>
		[DataMember(Name = "IsPremiumDocumentType", Order = 11, IsRequired = false)]
		public bool IsPremiumDocumentType { get; set; }

		///<summary>
		/// PredefinedDocumentType
		///</summary>
		[DataMember(Name = "PredefinedDocumentType", Order = 12, IsRequired = false)]
		public Sdk.Model.CaptureSolutions.PredefinedDocumentType PredefinedDocumentType { get; set; }

		///<summary>
		/// TestDocuments
		///</summary>
		[DataMember(Name = "TestDocuments", Order = 13, IsRequired = false)]
		public CaptureDocumentCollection TestDocuments { get; set; }

		///<summary>
		/// DetectTables
		///</summary>
		[DataMember(Name = "DetectTables", Order = 14, IsRequired = false)]
		public bool DetectTables { get; set; }

		///<summary>
		/// Description
		///</summary>
		[DataMember(Name = "Description", Order = 15, IsRequired = false)]
		public string Description { get; set; }

		///<summary>
		/// ExcludeForGenerativeAIClassification
		///</summary>
		[DataMember(Name = "ExcludeForGenerativeAIClassification", Order = 16, IsRequired = false)]
		public bool ExcludeForGenerativeAIClassification { get; set; }

		#endregion
		#region Public Methods

		///<summary>
		/// IExtensibleDataObject interface implementation
		///</summary>
		public ExtensionDataObject ExtensionData { get; set; }

		#endregion
		#region ICoreModelConvertible Members

		///<summary>
		/// Convert this object to the corresponding Core Model object, 
		/// such as converting this object to a Core Model object to pass to the server via the Server.Core.Service.  
		///</summary>
		///<returns>Core Model object, having same property data as this object</returns>
		public DalsaTix.Core.Model.CaptureSolutions.DocumentType ConvertToCoreModel()
		{
			DalsaTix.Core.Model.CaptureSolutions.DocumentType coreModelObject;

			coreModelObject = new DalsaTix.Core.Model.CaptureSolutions.DocumentType();

			coreModelObject.Name = this.Name;
			coreModelObject.Id = this.Id;
			// A null collection is replaced on this object itself, not just skipped, so converting
			// to the core model has the side effect of leaving Fields, Documents and TestDocuments
			// non-null afterwards.
			if (this.Fields == null)
				this.Fields = new Sdk.Model.CaptureSolutions.DocumentFieldCollection();
			// Items are added one by one into the collection the core object already owns, instead
			// of assigning a new collection, so the core object keeps its own collection instance.
			foreach(DalsaTix.Core.Model.CaptureSolutions.DocumentField coreModelObject2 in this.Fields.ConvertToCoreModel())
				coreModelObject.Fields.Add(coreModelObject2);
			if (this.Documents == null)
				this.Documents = new Sdk.Model.CaptureSolutions.CaptureDocumentCollection();
			foreach(DalsaTix.Core.Model.CaptureSolutions.CaptureDocument coreModelObject3 in this.Documents.ConvertToCoreModel())
				coreModelObject.Documents.Add(coreModelObject3);
			// Optional members are converted only when present; otherwise the core object keeps
			// whatever default its own constructor gives them.
			if (this.ClassificationTrainingResult != null)
			{
				coreModelObject.ClassificationTrainingResult = this.ClassificationTrainingResult.ConvertToCoreModel();
			}
			if (this.ExtractionTrainingResult != null)
			{
				coreModelObject.ExtractionTrainingResult = this.ExtractionTrainingResult.ConvertToCoreModel();
			}
			if (this.FieldReports != null)
			{
				// The SDK collection converts to a generic BaseCollection, so a typed core
				// FieldReportCollection is built and filled from it; the core FieldReports stays
				// null when the SDK side is null, keeping "no reports" distinct from "empty
				// reports".
				DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldReport> fieldReportCollection = this.FieldReports.ConvertToCoreModel();

				coreModelObject.FieldReports = new DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldReportCollection();
				coreModelObject.FieldReports.AddRange(fieldReportCollection);
			}
			coreModelObject.IsDefaultDocumentType = this.IsDefaultDocumentType;
			coreModelObject.IsPredefinedDocumentType = this.IsPredefinedDocumentType;
			if (this.PredefinedDocumentType != null)
			{
				coreModelObject.PredefinedDocumentType = this.PredefinedDocumentType.ConvertToCoreModel();
			}
			if (this.TestDocuments == null)
				this.TestDocuments = new Sdk.Model.CaptureSolutions.CaptureDocumentCollection();
			// This converts TestDocuments the same way as Documents, and items go into the core
			// object's existing TestDocuments collection.
			foreach (DalsaTix.Core.Model.CaptureSolutions.CaptureDocument coreModelObject2 in this.TestDocuments.ConvertToCoreModel())
				coreModelObject.TestDocuments.Add(coreModelObject2);
			// DetectTables, PredefinedDocumentTypeName and IsPremiumDocumentType are not set by
			// the constructor, so they start at their type defaults; only DetectTables is copied
			// across here.
			coreModelObject.DetectTables = this.DetectTables;
			coreModelObject.Description = this.Description;
			coreModelObject.ExcludeForGenerativeAIClassification = this.ExcludeForGenerativeAIClassification;

			return coreModelObject;
		}

		///<summary>
		/// Convert the corresponding Core Model object to this object, such as converting a Core Model object
		/// returned from the server via the Server.Core.Service to this object.  
		///</summary>
		///<param name="coreModelObject">Core Model object, having same property data as this object</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.DocumentType coreModelObject)
		{

			#region Contract Conditions

			// A null argument is rejected up front by the validator, before any property of this
			// object is overwritten, so a failed call leaves the object unchanged.
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			#endregion

			this.Name=coreModelObject.Name;
			this.Id=coreModelObject.Id;
			// Fields, Documents and TestDocuments are not null-checked here, unlike in
			// ConvertToCoreModel; they rely on the constructor having created them, so a caller
			// that set one to null before this call gets a NullReferenceException.
			this.Fields.ConvertFromCoreModel(coreModelObject.Fields);
			this.Documents.ConvertFromCoreModel(coreModelObject.Documents);
			// Each optional member is cleared first so that a value from an earlier conversion on
			// a reused instance cannot survive when the core object has none.
			this.ClassificationTrainingResult = null;
			if (coreModelObject.ClassificationTrainingResult != null)
			{
				this.ClassificationTrainingResult = new Sdk.Model.CaptureSolutions.TrainingResult();
				this.ClassificationTrainingResult.ConvertFromCoreModel(coreModelObject.ClassificationTrainingResult);
			}
			this.ExtractionTrainingResult = null;
			if (coreModelObject.ExtractionTrainingResult != null)
			{
				this.ExtractionTrainingResult = new Sdk.Model.CaptureSolutions.TrainingResult();
				this.ExtractionTrainingResult.ConvertFromCoreModel(coreModelObject.ExtractionTrainingResult);
			}
			// FieldReports is left null when the core side has none, matching the null default set
			// in the constructor.
			this.FieldReports = null;
			if (coreModelObject.FieldReports != null)
			{
				this.FieldReports = new Agility.Sdk.Model.CaptureSolutions.Extraction.FieldReportCollection();
				this.FieldReports.ConvertFromCoreModel(coreModelObject.FieldReports);
			}
			this.IsDefaultDocumentType=coreModelObject.IsDefaultDocumentType;
			this.IsPredefinedDocumentType = coreModelObject.IsPredefinedDocumentType;
			this.PredefinedDocumentType = null;
			if (coreModelObject.PredefinedDocumentType != null)
			{
				this.PredefinedDocumentType = new Sdk.Model.CaptureSolutions.PredefinedDocumentType();
				this.PredefinedDocumentType.ConvertFromCoreModel(coreModelObject.PredefinedDocumentType);
			}
			// When the core object has no TestDocuments, the existing SDK collection is left
			// untouched rather than cleared.
			if (coreModelObject.TestDocuments != null)
			{
				this.TestDocuments.ConvertFromCoreModel(coreModelObject.TestDocuments);
			}
			this.DetectTables = coreModelObject.DetectTables;
			this.Description= coreModelObject.Description;
			this.ExcludeForGenerativeAIClassification = coreModelObject.ExcludeForGenerativeAIClassification;
		}

		#endregion
	}

	///<summary>
	/// DocumentType collection class
	///</summary>
	[System.Runtime.Serialization.CollectionDataContractAttribute(Name = "DocumentTypeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentTypeCollection : Sdk.Model.BaseCollection<Sdk.Model.CaptureSolutions.DocumentType, DalsaTix.Core.Model.CaptureSolutions.DocumentType>
	{
		///<summary>
		/// DocumentTypeCollection constructor
		///</summary>
		public DocumentTypeCollection()
			: base()
		{
		}
	}

	///<summary>
	/// ExtractionStep
	///</summary>
	[DataContract(Name = "ExtractionStep", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ExtractionStep : CaptureSolutionStep, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep>
	{

		#region Constructors

		///<summary>
		/// ExtractionStep constructor
		///</summary>
		public ExtractionStep()
			: base()
		{
		}

		#region Derived Override Methods

		///<summary>
		/// Convert this object to the corresponding Core Model object, 
		/// such as converting this object to a Core Model object to pass to the server via the Server.Core.Service.  
		///</summary>
		///<returns>Core Model object, having same property data as this object</returns>
		public override DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep ConvertToCoreModel()
		{
			// Only the base-class step properties exist on this step, so the conversion copies
			// Enabled, ExpectedDuration and AssignedResources and nothing else.
			DalsaTix.Core.Model.CaptureSolutions.ExtractionStep coreModelObject;

			coreModelObject = new DalsaTix.Core.Model.CaptureSolutions.ExtractionStep();
			{
				#region Base-class Properties
				
				coreModelObject.Enabled = this.Enabled;
				coreModelObject.ExpectedDuration = this.ExpectedDuration;
				// The core step's AssignedResources are added to, not replaced, and stay as the
				// core default when the SDK side is null.
				if (this.AssignedResources != null)
				{
					foreach (DalsaTix.Core.Model.Resources.ResourceIdentity coreModelObject2 in this.AssignedResources.ConvertToCoreModel())
						coreModelObject.AssignedResources.Add(coreModelObject2);
				}
				#endregion

			}
			return coreModelObject;
		}

		///<summary>
		/// Convert the corresponding Core Model object to this object, such as converting a Core Model object
		/// returned from the server via the Server.Core.Service to this object.  
		///</summary>
		///<param name="coreModelObject">Core Model object, having same property data as this object</param>
		public override void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep coreModelObject)
		{

			#region Contract Conditions

			// The argument is typed as the base step, so any CaptureSolutionStep is accepted; only
			// its base-class properties are read.
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			#endregion

			{
				#region Base-class Properties

				this.Enabled= coreModelObject.Enabled;
				this.ExpectedDuration = coreModelObject.ExpectedDuration;
				// A null AssignedResources is replaced with an empty collection before filling, so
				// this conversion also works on a step whose resources were cleared.
				if (this.AssignedResources == null)
					this.AssignedResources = new Sdk.Model.Resources.ResourceIdentityCollection();
				this.AssignedResources.ConvertFromCoreModel(coreModelObject.AssignedResources);

				#endregion

			}
		}

		#endregion
		#endregion
	}
}
