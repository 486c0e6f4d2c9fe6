using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DotNet
{
	/// <summary>
	/// Defines a field of an array element.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ArrayElement", Justification = "The spelling is correct.")]
	[DataContract]
	public class ArrayElementField
	{
		/// <summary>
		/// Every member is IsRequired, so a field missing any of name, source, type, value or field
		/// is rejected when read.
		/// </summary>
		public ArrayElementField()
		{
		}

		/// <summary>
		/// Gets or sets the field name.
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the field source.
		/// </summary>
		[DataMember(Name = "source", IsRequired = true)]
		public string Source { get; set; }

		/// <summary>
		/// Gets or sets the field type.
		/// </summary>
		[DataMember(Name = "type", IsRequired = true)]
		public string FieldType { get; set; }

		/// <summary>
		/// Gets or sets the field value.
		/// </summary>
		[DataMember(Name = "value", IsRequired = true)]
		public string Value { get; set; }

		/// <summary>
		/// Gets or sets the name of the field to get the value from.
		/// </summary>
		[DataMember(Name = "field", IsRequired = true)]
		public string Field { get; set; }
	}
}
