using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
	/// <summary>A ResourcInfoMapping.</summary>
	[DataContract]
	public class ResourceInfoMapping
	{
		/// <summary>Gets or sets the Resource Attribute.</summary>
		[DataMember]
		public short ResourceAttribute { get; set; }

		/// <summary>Gets or sets the Target variable.</summary>
		[DataMember]
		public VariableSummary TargetVariable { get; set; }
	}
}
