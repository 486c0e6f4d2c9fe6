/*
 * Carries a runtime table's rows and its changed cells between the service contract and the core
 * model. Both collections start null and are converted only when present, with per-item conversion
 * handed to the collection types.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Capture;

using CoreModels = DalsaTix.Core.Model;
using SdkValidator = Agility.Common.Validation.ArgumentValidator;

namespace Agility.Sdk.Model.Capture
{
	/// <summary>
	/// Used to get the data from Runtime Tables Services
	/// </summary>
	[DataContract(Name = "RuntimeTableField", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class RuntimeTableField : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModels.Capture.RuntimeTableField>
	{

		/// <summary>
		/// The members start at Order 1. Both are null after construction, so converting a new
		/// instance to the core model copies nothing into the core field's collections.
		/// </summary>
		[DataMember(Name = "Rows", Order = 1, IsRequired = false)]
		public RuntimeTableRowCollection Rows { get; set; }
		[DataMember(Name = "ChangedCells", Order = 2, IsRequired = false)]
		public RuntimeTableCellCollection ChangedCells { get; set; }

		public RuntimeTableField()
		{
		}

		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// A null Rows or ChangedCells is skipped. Their items are written
		/// into the collections of the new core object rather than replacing them.
		/// </summary>
		public CoreModels.Capture.RuntimeTableField ConvertToCoreModel()
		{
			var coreModelObject = new CoreModels.Capture.RuntimeTableField();
			if (Rows != null)
			{
				Rows.ConvertCollectionToCoreModel(coreModelObject.Rows);
			}
			if (ChangedCells != null)
			{
				ChangedCells.ConvertCollectionToCoreModel(coreModelObject.ChangedCells);
			}
			return coreModelObject;
		}

		public void ConvertFromCoreModel(CoreModels.Capture.RuntimeTableField coreModelObject)
		{
			SdkValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			if (coreModelObject.Rows != null)
			{
				// An existing Rows collection is reused and filled from the core rows; only a
				// missing one is created here.
				if (Rows == null)
				{
					Rows = new RuntimeTableRowCollection();
				}
				Rows.ConvertFromCoreModel(coreModelObject.Rows);
			}
			// A null core collection leaves the matching SDK collection as it was rather than
			// clearing it.
			if (coreModelObject.ChangedCells != null)
			{
				if (ChangedCells == null)
				{
					ChangedCells = new RuntimeTableCellCollection();
				}
				ChangedCells.ConvertFromCoreModel(coreModelObject.ChangedCells);
			}
		}
	}
}
