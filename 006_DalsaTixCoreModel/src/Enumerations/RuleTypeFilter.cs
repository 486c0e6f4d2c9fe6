using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
	using System.Diagnostics.CodeAnalysis;
	using System.ServiceModel;

	/// <summary>
	/// This enum is to represent the type of the rules
	/// </summary>
	[DataContract]
	public enum RuleTypeFilter
	{
		/// <summary>
		/// To represent all types of rules
		/// </summary>
		[EnumMember]
		All = 0,

		/// <summary>
		/// To represent Process Rule
		/// </summary>
		[EnumMember]
		FlowRule = 1,

		/// <summary>
		/// To represent DecisionTree
		/// </summary>
		[EnumMember]
		DecisionTree = 2,

		/// <summary>
		/// To represent DecisionTable
		/// </summary>
		[EnumMember]
		DecisionTable = 3,

		/// <summary>
		/// To represent DigitalAssistant
		/// </summary>
		[EnumMember]
		DigitalAssistant = 4
	}
}
