using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
	using System.Diagnostics.CodeAnalysis;
	using System.ServiceModel;

	/// <summary>
	/// Describes the grouping type of the job item
	/// </summary>
	[DataContract]
	public enum ResourceGrouping
	{
		/// <summary>
		/// Represents individual grouping type (ie. individual resource(s)).
		/// </summary>
		[EnumMember]
		Individual = 0,

		/// <summary>
		/// Represents combined grouping type (ie. group resource(s)).
		/// </summary>
		[EnumMember]
		Combined = 1,
		[EnumMember]
		GroupByDept = 2,
		[EnumMember]
		GroupByRole = 3,
	}
}
