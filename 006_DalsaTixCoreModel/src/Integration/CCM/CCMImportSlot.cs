/*
 * Describes one import slot of a CCM template by name and whether it is required.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Compare;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Integration.CCM
{
	[DataContract]
	public class CCMImportSlot
	{
		public CCMImportSlot()
		{
			Initialize();
		}

		[DataMember]
		public string SlotName { get; set; }

		[DataMember]
		public bool IsRequired { get; set; }

		/// <summary>
		/// Defaults to an empty name and a slot that is not required. These defaults also apply
		/// before deserialization, so absent members keep them.
		/// </summary>
		private void Initialize()
		{
			SlotName = string.Empty;
			IsRequired = false;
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
