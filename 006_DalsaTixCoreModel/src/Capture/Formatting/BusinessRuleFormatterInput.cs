/*
 * Serializable data contracts for a named business rule formatter input and a collection of them.
 * Each input carries an untyped value, its declared simple variable type and an inline flag.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture.Formatting
{
	#region BusinessRuleFormatterInput

	[DataContract]
	public class BusinessRuleFormatterInput
	{
		[DataMember]
		public string BusinessRuleInputName { get; set; }

		[DataMember]
		public object Value { get; set; }

		[DataMember]
		public SimpleVariableType InputType { get; set; }

		[DataMember]
		public bool IsInline { get; set; }
	}

	#endregion

	#region BusinessRuleFormatterInputCollection

	[CollectionDataContract]
	public class BusinessRuleFormatterInputCollection : BaseCollection<BusinessRuleFormatterInput>
	{
	}

	#endregion
}
