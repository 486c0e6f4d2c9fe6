/*
 * Describes a CCM data backbone by name and format. Its top-level field sets are the root of a
 * tree that CCMDataBackboneFieldSet nests further.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Integration.CCM
{
	[DataContract]
	public class CCMDataBackbone
	{
		public CCMDataBackbone()
		{
			Initialize();
		}

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public CCMDataBackboneFieldSetCollection FieldSets { get; set; }

		[DataMember]
		public string Format { get; set; }

		/// <summary>
		/// Only FieldSets gets a default; Name and Format stay null until assigned.
		/// </summary>
		private void Initialize()
		{
			FieldSets = new CCMDataBackboneFieldSetCollection();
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
