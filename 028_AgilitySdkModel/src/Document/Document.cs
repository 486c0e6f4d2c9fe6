/*
 * Defines the data contracts that SDK callers send for document creation and template lookup, and
 * copies them to and from the matching core model types. CreateDocumentInfo converts field by
 * field in both directions. Several members change name on the way: OutFileName becomes
 * TargetFileName, OutFilePath becomes TargetFilePath, DocumentType becomes DocumentFormat, and the
 * save location moves between a short and the core DocumentLocation enum. Document fields go
 * through DocumentFieldCollection, whose conversion methods come from BaseCollection.
 * DocumentTemplateInfo2 maps TemplateName to the core TemplatePath.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using SDKModel = Agility.Sdk.Model;
using SvrModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Document
{
	#region CreateDocumentInfo Structure

	/// <summary>
	/// Input structure for Create Document
	/// </summary>
	[DataContract(Name = "CreateDocumentInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class CreateDocumentInfo : IExtensibleDataObject, SDKModel.Interfaces.CoreModelConversion.ICoreModelConvertible<SvrModel.Document.CreateDocumentInfo>
	{
		/// <summary>
		/// Order fixes where each element sits in the serialized message. With IsRequired false, a
		/// missing element leaves the property at its default, for example null for strings, 0 for
		/// shorts and false for bools.
		/// </summary>
		[DataMember(Name = "TemplatePath", IsRequired = false, Order = 1)]
		public string TemplatePath { get; set; }

		[DataMember(Name = "DocumentTypeId", IsRequired = false, Order = 2)]
		public string DocumentTypeId { get; set; }

		[DataMember(Name = "FolderId", IsRequired = false, Order = 3)]
		public string FolderId { get; set; }

		[DataMember(Name = "FolderTypeId", IsRequired = false, Order = 4)]
		public string FolderTypeId { get; set; }

		[DataMember(Name = "OutFilePath", IsRequired = false, Order = 5)]
		public string OutFilePath { get; set; }

		/// <summary>
		/// Carried as a short on the wire and cast straight to the core DocumentLocation enum with
		/// no range check, so any number the caller sends passes through unchanged.
		/// </summary>
		[DataMember(Name = "DocumentSaveLocationType", IsRequired = false, Order = 6)]
		public short DocumentSaveLocationType { get; set; }

		[DataMember(Name = "OutFileName", IsRequired = false, Order = 7)]
		public string OutFileName { get; set; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OverWrite",
			Justification = "Ok")]
		[DataMember(Name = "OverWrite", IsRequired = false, Order = 8)]
		public bool OverWrite { get; set; }

		[DataMember(Name = "DocumentFields", IsRequired = false, Order = 9)]
		public DocumentFieldCollection DocumentFields { get; set; }

		/// <summary>
		/// Maps to the core DocumentFormat, not to DocumentTypeId.
		/// </summary>
		[DataMember(Name = "DocumentType", IsRequired = false, Order = 10)]
		public short DocumentType { get; set; }

		[DataMember(Name = "DocumentId", IsRequired = false, Order = 11)]
		public string DocumentId { get; set; }

		/// <summary>
		/// Holds elements the contract does not declare, so they survive deserialization and are
		/// written back on reserialization.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		#region ICoreModelConvertible<CreateDocumentInfo> Members

		/// <summary>
		/// Builds a new core object and copies each property across. Fields are renamed as in the
		/// core model, and DocumentSaveLocationType is cast to the enum.
		/// </summary>
		public SvrModel.Document.CreateDocumentInfo ConvertToCoreModel()
		{
			SvrModel.Document.CreateDocumentInfo otherInfo = new SvrModel.Document.CreateDocumentInfo();

			otherInfo.TemplatePath = TemplatePath;
			otherInfo.DocumentId = DocumentId;
			otherInfo.DocumentTypeId = DocumentTypeId;
			otherInfo.FolderId = FolderId;
			otherInfo.FolderTypeId = FolderTypeId;
			otherInfo.DocumentSaveLocationType = (SvrModel.Enumerations.DocumentLocation)DocumentSaveLocationType;
			otherInfo.DocumentFormat = DocumentType;

			// The core collection is always created, so the result never carries null fields, even
			// when this object's DocumentFields is null; in that case it stays empty.
			otherInfo.DocumentFields = new SvrModel.Integration.DocumentFieldCollection();
			if (DocumentFields != null)
			{
				DocumentFields.ConvertCollectionToCoreModel(otherInfo.DocumentFields);
			}
			otherInfo.TargetFileName = OutFileName;
			otherInfo.TargetFilePath = OutFilePath;
			otherInfo.Overwrite = OverWrite;
			otherInfo.TemplatePath = TemplatePath;

			return otherInfo;
		}

		/// <summary>
		/// Mirrors ConvertToCoreModel. The argument is passed to ArgumentValidator before any of
		/// its members are read, and the enum is cast back to short.
		/// </summary>
		public void ConvertFromCoreModel(SvrModel.Document.CreateDocumentInfo coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.TemplatePath = coreModelObject.TemplatePath;
			this.DocumentId = coreModelObject.DocumentId;
			this.DocumentTypeId = coreModelObject.DocumentTypeId;
			this.FolderId = coreModelObject.FolderId;
			this.FolderTypeId = coreModelObject.FolderTypeId;
			this.DocumentSaveLocationType = (short)coreModelObject.DocumentSaveLocationType;
			this.DocumentType = coreModelObject.DocumentFormat;

			// Replaces any existing collection, so earlier contents are dropped. A null core list
			// leaves an empty collection rather than null.
			this.DocumentFields = new DocumentFieldCollection();
			if (coreModelObject.DocumentFields != null)
			{
				DocumentFields.ConvertFromCoreModel(coreModelObject.DocumentFields);
			}

			this.OutFileName = coreModelObject.TargetFileName;
			this.OutFilePath = coreModelObject.TargetFilePath;
			this.OverWrite = coreModelObject.Overwrite;
			this.TemplatePath = coreModelObject.TemplatePath;
		}
		#endregion
	}
	#endregion

	#region DocumentTemplateInfo2 Structure

	/// <summary>
	/// Provide Document Template Info
	/// </summary>
	[DataContract(Name = "DocumentTemplateInfo2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentTemplateInfo2 : IExtensibleDataObject, SDKModel.Interfaces.CoreModelConversion.ICoreModelConvertible<SvrModel.Document.DocumentTemplateInfo>
	{
		/// <summary>
		/// These defaults apply only when the object is built with new. DataContractSerializer does
		/// not run constructors, so a deserialized message that omits TemplateName leaves it null,
		/// not empty.
		/// </summary>
		public DocumentTemplateInfo2()
		{
			TemplateName = string.Empty;
			LoadFromStore = false;
		}

		[DataMember(Name = "TemplateName", IsRequired = false, Order = 1)]
		public string TemplateName { get; set; }

		[DataMember(Name = "LoadFromStore", IsRequired = false, Order = 2)]
		public bool LoadFromStore { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }

		#region ICoreModelConvertible<DocumentTemplateInfo> Members

		/// <summary>
		/// TemplateName becomes the core TemplatePath, and LoadFromStore is copied as is.
		/// </summary>
		public SvrModel.Document.DocumentTemplateInfo ConvertToCoreModel()
		{
			return new SvrModel.Document.DocumentTemplateInfo { TemplatePath = this.TemplateName, LoadFromStore = this.LoadFromStore };
		}

		public void ConvertFromCoreModel(SvrModel.Document.DocumentTemplateInfo coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.TemplateName = coreModelObject.TemplatePath;
			this.LoadFromStore = coreModelObject.LoadFromStore;
		}
		#endregion
	}
	#endregion

	#region DocumentField Collection

	/// <summary>
	/// List of document fields
	/// </summary>
	[CollectionDataContract(Name = "DocumentFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentFieldCollection : BaseCollection<DocumentField, SvrModel.Integration.DocumentField>
	{

	}

	#endregion
}
