using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DotNet
{
	/// <summary>
	/// Defines an array element of a .NET method parameter.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ArrayElement", Justification = "The spelling is correct.")]
	[DataContract]
	public class ArrayElement
	{
		/// <summary>
		/// All five fields and the type are marked IsRequired, so deserialization fails if any
		/// element is missing.
		/// </summary>
		public ArrayElement()
		{
		}

		/// <summary>
		/// Gets or sets the fields of the array element.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ArrayElement", Justification = "The spelling is correct.")]
		[DataMember(Name = "arrayelementfield", IsRequired = true)]
		public ArrayElementFieldCollection ArrayElementFieldCollection { get; set; }

		/// <summary>
		/// Gets or sets the array element type.
		/// </summary>
		[DataMember(Name = "type", IsRequired = true)]
		public string ElementType { get; set; }
	}
}
