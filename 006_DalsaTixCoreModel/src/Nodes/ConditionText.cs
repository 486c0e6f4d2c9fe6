/*
 * Data-contract holder that pairs a condition's text and editor type with its node and validation
 * result, and has no behaviour of its own.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Nodes
{
	[DataContract]
	public class ConditionText
	{
		[DataMember]
		public string Text
		{
			get;
			set;
		}
		[DataMember]
		public RuleEditorType TextType
		{
			get;
			set;
		}
		[DataMember]
		public Node Node
		{
			get;
			set;
		}
		[DataMember]
		public ConditionValidationResult Result
		{
			get;
			set;
		}
	}
}
