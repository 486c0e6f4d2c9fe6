/*
 * Defines a serializable table cell that carries a column index alongside the older cell fields,
 * plus a collection type for such cells. ConvertToCoreModel and ConvertFromCoreModel copy the same
 * six values between this contract and the core model cell, in opposite directions.
 * SystemProperties is handled through its own FieldSystemProperties conversion rather than copied.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using CoreModels = DalsaTix.Core.Model;
using SdkValidator = Agility.Common.Validation.ArgumentValidator;

namespace Agility.Sdk.Model.Capture
{
	/// <summary>
	/// Contains a cell with extra values that were not present in RuntimeTableCell.
	/// </summary>
	[DataContract(Name = "RuntimeTableCell2", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class RuntimeTableCell2 : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModels.Capture.RuntimeTableCell2>
	{
		/// <summary>
		/// Data inherited form RuntimeTableCell used when the runtime tables service contains an older version runtime table cell than the client
		/// </summary>
		[DataMember(Name = "ColumnId", Order = 0, IsRequired = false)]
		public String ColumnId { get; set; }
		[DataMember(Name = "ColumnName", Order = 1, IsRequired = false)]
		public String ColumnName { get; set; }
		[DataMember(Name = "Row", Order = 2, IsRequired = false)]
		public Int32 Row { get; set; }
		[DataMember(Name = "Value", Order = 3, IsRequired = false)]
		public object Value { get; set; }
		/// <summary>
		/// The constructor sets this to a new instance, but it can still be null if a caller
		/// assigns null or if deserialization skips the constructor, as the data contract
		/// serializer does; ConvertToCoreModel checks for null before converting it.
		/// </summary>
		[DataMember(Name = "SystemProperties", Order = 4, IsRequired = false)]
		public FieldSystemProperties SystemProperties { get; set; }
		/// <summary>
		/// Extended data
		/// </summary>
		[DataMember(Name = "Column", Order = 5, IsRequired = false)]
		public Int32 Column { get; set; }

		public RuntimeTableCell2()
		{
			SystemProperties = new FieldSystemProperties();
		}

		/// <summary>
		/// Holds members from incoming data that this contract does not declare, so they survive a
		/// read and rewrite through the serializer.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		public CoreModels.Capture.RuntimeTableCell2 ConvertToCoreModel()
		{
			var coreModelObject = new CoreModels.Capture.RuntimeTableCell2();
			coreModelObject.ColumnId = ColumnId;
			coreModelObject.ColumnName = ColumnName;
			// Column has Order 5, so it is serialized after the older cell members.
			coreModelObject.Column = Column;
			coreModelObject.Row = Row;
			// Value is an object reference assigned as-is, so both cells refer to the same
			// instance when it holds a reference type.
			coreModelObject.Value = Value;
			if (SystemProperties != null)
			{
				coreModelObject.SystemProperties = SystemProperties.ConvertToCoreModel();
			}
			return coreModelObject;
		}

		public void ConvertFromCoreModel(CoreModels.Capture.RuntimeTableCell2 coreModelObject)
		{
			SdkValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			ColumnId = coreModelObject.ColumnId;
			ColumnName = coreModelObject.ColumnName;
			Column = coreModelObject.Column;
			Row = coreModelObject.Row;
			Value = coreModelObject.Value;
			// When the core cell has no SystemProperties, the current value is kept; for a newly
			// constructed cell that is the empty object made by the constructor.
			if (coreModelObject.SystemProperties != null)
			{
				SystemProperties = new FieldSystemProperties();
				SystemProperties.ConvertFromCoreModel(coreModelObject.SystemProperties);
			}
		}
	}

	/// <summary>
	/// Collection contract for lists of these cells; its base class is typed with both the SDK and
	/// the core cell types.
	/// </summary>
	[CollectionDataContract(Name = "RuntimeTableCell2Collection", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class RuntimeTableCell2Collection : BaseCollection<RuntimeTableCell2, CoreModels.Capture.RuntimeTableCell2>
	{
		/// <summary>
		/// Default constructor for RuntimeTableCell2Collection
		/// </summary>
		public RuntimeTableCell2Collection()
			: base()
		{
		}
	}
}
