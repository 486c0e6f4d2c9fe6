/*
 * Models one table row for the service contract, holding its cells, page rectangles and row-level
 * status, and converts it to and from the core model row. The collection type at the end wraps a
 * list of rows. Scalar values are copied directly, while cells and rectangles go through their
 * collection conversions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using CoreModels = DalsaTix.Core.Model;
using SdkValidator = Agility.Common.Validation.ArgumentValidator;

namespace Agility.Sdk.Model.Capture
{
	/// <summary>
	/// Contains data that represents a single row in a table
	/// </summary>
	[DataContract(Name = "RuntimeTableRow", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class RuntimeTableRow : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModels.Capture.RuntimeTableRow>
	{
		[DataMember(Name = "Cells", Order = 1, IsRequired = false)]
		public RuntimeTableCellCollection Cells { get; set; }

		[DataMember(Name = "ErrorDescription", Order = 2, IsRequired = false)]
		public String ErrorDescription { get; set; }

		/// <summary>
		/// The key used to identify the document page that contains this row
		/// </summary>
		[DataMember(Name = "PageIndex", Order = 3, IsRequired = false)]
		public Int32 PageIndex { get; set; }

		[DataMember(Name = "Valid", Order = 4, IsRequired = false)]
		public Boolean Valid { get; set; }

		[DataMember(Name = "Tag", Order = 5, IsRequired = false)]
		public Int32 Tag { get; set; }

		/// <summary>
		/// Contains the PageRectangle items of the RuntimeTableRow
		/// </summary>
		[DataMember(Name = "PageRectangles", Order = 6, IsRequired = false)]
		public PageRectangleCollection PageRectangles { get; set; }

		/// <summary>
		/// Both collections are created here because the conversion methods below call into them
		/// without null checks.
		/// </summary>
		public RuntimeTableRow()
		{
			Cells = new RuntimeTableCellCollection();
			PageRectangles = new Capture.PageRectangleCollection();
		}

		public ExtensionDataObject ExtensionData { get; set; }

		public CoreModels.Capture.RuntimeTableRow ConvertToCoreModel()
		{
			// Scalars are set in the initializer first. The two collections are then filled into
			// the core row's own collections rather than replacing them.
			var coreModelObject = new CoreModels.Capture.RuntimeTableRow()
			{
				ErrorDescription = ErrorDescription,
				PageIndex = PageIndex,
				Valid = Valid,
				Tag = Tag
			};

			Cells.ConvertCollectionToCoreModel(coreModelObject.Cells);
			PageRectangles.ConvertCollectionToCoreModel(coreModelObject.PageRectangles);
			return coreModelObject;
		}

		/// <summary>
		/// Cells and PageRectangles of this instance must be non-null, and the core row's
		/// collections are passed straight to them with no null check of their own.
		/// </summary>
		public void ConvertFromCoreModel(CoreModels.Capture.RuntimeTableRow coreModelObject)
		{
			SdkValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			ErrorDescription = coreModelObject.ErrorDescription;
			PageIndex = coreModelObject.PageIndex;
			Valid = coreModelObject.Valid;
			Tag = coreModelObject.Tag;

			// The existing SDK collections are filled in place; this method creates no new ones.
			Cells.ConvertFromCoreModel(coreModelObject.Cells);
			PageRectangles.ConvertFromCoreModel(coreModelObject.PageRectangles);
		}
	}

	[CollectionDataContract(Name = "RuntimeTableRowCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class RuntimeTableRowCollection : BaseCollection<RuntimeTableRow, CoreModels.Capture.RuntimeTableRow>
	{
		/// <summary>
		/// Default constructor for RuntimeTableRowCollection
		/// </summary>
		public RuntimeTableRowCollection()
			: base()
		{
		}
	}
}
