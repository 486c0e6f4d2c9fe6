/*
 * Names one field of a variant and whether it is ignored, as a data contract with plain
 * auto-properties. Unlike its sibling types, it raises no change events. Both conversions copy
 * Name and Ignored directly between this object and the core VariantFieldSummary.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// Describes a field in a variant.
	/// </summary>
	[DataContract(Name = "VariantFieldSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class VariantFieldSummary: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Variant.VariantFieldSummary>
	{
		#region Constructors

		public VariantFieldSummary()
		{
			// Ignored keeps its default of false and Name starts empty. A deserialised instance
			// without Name still holds null, because DataContractSerializer skips this
			// constructor.
			this.Name = string.Empty;
		}

		#endregion

		#region Public properties

		[DataMember(Name = "Name", Order = 1, IsRequired = false)]
		public string Name
		{
			get;
			set;
		}

		[DataMember(Name = "Ignored", Order = 2, IsRequired = false)]
		public bool Ignored
		{
			get;
			set;
		}

		/// <inheritdoc />
		public ExtensionDataObject ExtensionData { get; set; }

		#endregion

		#region Implementation of ICoreModelConvertible<VariantFieldSummary>

		public  DalsaTix.Core.Model.Capture.Variant.VariantFieldSummary ConvertToCoreModel()
		{
			return new DalsaTix.Core.Model.Capture.Variant.VariantFieldSummary
			{
				Name =  this.Name,
				Ignored = this.Ignored,
			};
		}

		public  void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Variant.VariantFieldSummary coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.Name = coreModelObject.Name;
			this.Ignored = coreModelObject.Ignored;
		}

		#endregion
	}
}
