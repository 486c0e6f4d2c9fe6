/*
 * Describes one named, typed field inside a CCM data backbone field set.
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
	public class CCMDataBackboneField
	{
		public CCMDataBackboneField()
		{
			Initialize();
		}

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string FieldType { get; set; }

		/// <summary>
		/// Both strings default to empty, also before deserialization, so fields missing from the
		/// stream read as empty text.
		/// </summary>
		private void Initialize()
		{
			Name = string.Empty;
			FieldType = string.Empty;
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
