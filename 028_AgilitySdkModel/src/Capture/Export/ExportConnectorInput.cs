/*
 * Carries the settings for one export connector run across a data contract boundary and maps them
 * to and from the core model's ExportConnectorInput. The constructor gives each new instance its
 * defaults. ConvertToCoreModel copies every member onto a new core object, and
 * ConvertFromCoreModel copies them back onto this instance. Plain values are copied as they are,
 * the two identity objects go through their own conversions, and the three short members are cast
 * to and from core enumerations.
 */
using System.Runtime.Serialization;

using OriginalSdkModelNameSpace = DalsaTix.Core.Model.Capture.Export;

namespace Agility.Sdk.Model.Capture.Export
{

#pragma warning disable CA2237 // Mark ISerializable types with serializable

    /// <summary>
    /// DataContractSerializer does not run constructors when it reads a message, so a member
    /// missing from incoming data stays null, false or 0 and does not take the defaults set below;
    /// ExportPageImage and MarkCompleted would then be false.
    /// </summary>
    [DataContract(Name = "ExportConnectorInput", Namespace = "http://services.example/agility/services/sdk")]
	public class ExportConnectorInput : Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.ExportConnectorInput>
	{
		public ExportConnectorInput()
		{
			this.ProcessIdentity = new Processes.ProcessIdentity();
			this.JobActivityIdentity = new Activities.JobActivityIdentity();

			// PageRenditionNumber is not set here and starts at 0, and both ids start null, while
			// ExportPageImage and MarkCompleted start true.
			this.TakePageImageFromRendition = false;
			this.ExportOrder = 0;
			this.ExportSourceDocument = false;
			this.ExportPageImage = true;
			this.MarkCompleted = true;
			this.IncludeAnnotations = 0;
			this.StopOnError = false;
			this.ErrorHandling = 0;
		}

		[DataMember(Name = "DocumentId", Order = 0, IsRequired = false)]
		public string DocumentId
		{ get; set; }

		[DataMember(Name = "FolderId", Order = 1, IsRequired = false)]
		public string FolderId
		{ get; set; }

		[DataMember(Name = "ProcessIdentity", Order = 2, IsRequired = false)]
		public Processes.ProcessIdentity ProcessIdentity
		{ get; set; }

		[DataMember(Name = "JobActivityIdentity", Order = 3, IsRequired = false)]
		public Activities.JobActivityIdentity JobActivityIdentity
		{ get; set; }

		[DataMember(Name = "TakePageImageFromRendition", Order = 4, IsRequired = false)]
		public bool TakePageImageFromRendition
		{ get; set; }

		[DataMember(Name = "PageRenditionNumber", Order = 5, IsRequired = false)]
		public short PageRenditionNumber
		{ get; set; }

		[DataMember(Name = "ExportOrder", Order = 6, IsRequired = false)]
		public short ExportOrder
		{ get; set; }

		[DataMember(Name = "ExportSourceDocument", Order = 7, IsRequired = false)]
		public bool ExportSourceDocument
		{ get; set; }

		[DataMember(Name = "ExportPageImage", Order = 8, IsRequired = false)]
		public bool ExportPageImage
		{ get; set; }

		[DataMember(Name = "MarkCompleted", Order = 9, IsRequired = false)]
		public bool MarkCompleted
		{ get; set; }

		[DataMember(Name = "IncludeAnnotations", Order = 10, IsRequired = false)]
		public short IncludeAnnotations
		{ get; set; }

		[DataMember(Name = "StopOnError", Order = 11, IsRequired = false)]
		public bool StopOnError
		{ get; set; }

		[DataMember(Name = "ErrorHandling", Order = 12, IsRequired = false)]
		public short ErrorHandling
		{ get; set; }

		#region ICoreModelConvertible<OriginalSdkModelNameSpace.ExportConnectorInput> Members

		public OriginalSdkModelNameSpace.ExportConnectorInput ConvertToCoreModel()
		{
			var sdkInput = new OriginalSdkModelNameSpace.ExportConnectorInput();

			sdkInput.DocumentId = DocumentId;
			sdkInput.FolderId = FolderId;
			// When ProcessIdentity is null, the core object's ProcessIdentity is not assigned and
			// keeps whatever the core constructor gave it; JobActivityIdentity below is handled
			// the same way.
			if(ProcessIdentity != null)
			{
				sdkInput.ProcessIdentity = ProcessIdentity.ConvertToCoreModel();
			}
			if(JobActivityIdentity != null)
			{
				sdkInput.JobActivityIdentity = JobActivityIdentity.ConvertToCoreModel();
			}
			sdkInput.TakePageImageFromRendition = TakePageImageFromRendition;
			sdkInput.PageRenditionNumber = PageRenditionNumber;
			// The short is cast straight to the core enumeration with no range check, so a value
			// such as 7 with no matching member passes through as that number; IncludeAnnotations
			// and ErrorHandling behave the same way.
			sdkInput.ExportOrder = (DalsaTix.Core.Model.Enumerations.ExportOrder)ExportOrder;
			sdkInput.ExportSourceDocument = ExportSourceDocument;
			sdkInput.ExportPageImage = ExportPageImage;
			sdkInput.MarkCompleted = MarkCompleted;
			sdkInput.IncludeAnnotations = (DalsaTix.Core.Model.Enumerations.IncludeAnnotationOption)IncludeAnnotations;
			sdkInput.StopOnError = StopOnError;
			sdkInput.ErrorHandling = (DalsaTix.Core.Model.Enumerations.ErrorHandling)ErrorHandling;

			return sdkInput;
		}

		public void ConvertFromCoreModel(OriginalSdkModelNameSpace.ExportConnectorInput coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			DocumentId = coreModelObject.DocumentId;
			FolderId = coreModelObject.FolderId;
			// When the core identity is null, this instance keeps its current value; for an
			// instance built by the constructor, that is an empty identity object, not null.
			if(coreModelObject.ProcessIdentity != null)
			{
				ProcessIdentity = new Processes.ProcessIdentity();
				ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
			}
			if(coreModelObject.JobActivityIdentity != null)
			{
				JobActivityIdentity = new Activities.JobActivityIdentity();
				JobActivityIdentity.ConvertFromCoreModel(coreModelObject.JobActivityIdentity);
			}
			TakePageImageFromRendition = coreModelObject.TakePageImageFromRendition;
			PageRenditionNumber = coreModelObject.PageRenditionNumber;
			// Casting the enumeration back to short keeps the number, so a value sent out through
			// ConvertToCoreModel comes back as the same short.
			ExportOrder = (short)coreModelObject.ExportOrder;
			ExportSourceDocument = coreModelObject.ExportSourceDocument;
			ExportPageImage = coreModelObject.ExportPageImage;
			MarkCompleted = coreModelObject.MarkCompleted;
			IncludeAnnotations = (short)coreModelObject.IncludeAnnotations;
			StopOnError = coreModelObject.StopOnError;
			ErrorHandling = (short)coreModelObject.ErrorHandling;
		}

		#endregion
	}

	/// <summary>
	/// Exposes ConnectorDeploymentProperty items as a named collection contract, with all behavior
	/// taken from BaseCollection, which is typed with the core ConnectorDeploymentProperty as each
	/// item's counterpart.
	/// </summary>
	[CollectionDataContract(Name = "ConnectorDeploymentPropertyCollection", Namespace = "http://services.example/agility/services/sdk")]
	public class ConnectorDeploymentPropertyCollection : BaseCollection<ConnectorDeploymentProperty, OriginalSdkModelNameSpace.ConnectorDeploymentProperty>
	{

	}
}
