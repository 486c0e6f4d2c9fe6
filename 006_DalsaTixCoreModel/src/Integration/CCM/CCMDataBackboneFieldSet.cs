/*
 * Represents one node of the CCM data backbone tree: a named, typed set holding fields plus child
 * sets of its own type, so nesting can go to any depth. IsCollection is a plain flag that defaults
 * to false.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Variables;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Integration.CCM
{
	[DataContract]
	public class CCMDataBackboneFieldSet
	{
		public CCMDataBackboneFieldSet()
		{
			Initialize();
		}

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string FieldSetType { get; set; }

		/// <summary>
		/// This is the same collection type as CCMDataBackbone.FieldSets, which is what lets sets
		/// nest inside sets.
		/// </summary>
		[DataMember]
		public CCMDataBackboneFieldSetCollection FieldSets { get; set; }

		[DataMember]
		public CCMDataBackboneFieldCollection Fields { get; set; }

		[DataMember]
		public bool IsCollection { get; set; }

		/// <summary>
		/// Each deserialized node gets its own empty child collections before its members are read.
		/// </summary>
		private void Initialize()
		{
			Name = string.Empty;
			FieldSetType = string.Empty;
			FieldSets = new CCMDataBackboneFieldSetCollection();
			Fields = new CCMDataBackboneFieldCollection();
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
