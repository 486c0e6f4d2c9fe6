/*
 * Records, for one import slot, the slot name and required flag as in CCMImportSlot, plus the
 * document mapped into it and its file type.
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
	public class CCMImportSlotDocument
	{
		public CCMImportSlotDocument()
		{
			Initialize();
		}

		[DataMember]
		public string SlotName { get; set; }

		[DataMember]
		public bool IsRequired { get; set; }

		[DataMember]
		public string MappedDocument { get; set; }

		[DataMember]
		public string FileType { get; set; }

		/// <summary>
		/// All strings default to empty and IsRequired to false. Running this before
		/// deserialization makes members missing from the stream keep these values.
		/// </summary>
		private void Initialize()
		{
			SlotName = string.Empty;
			IsRequired = false;
			MappedDocument = string.Empty;
			FileType = string.Empty;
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
