/*
 * Lists what a CCM document pack template holds: its document template identities and its import
 * slots.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Integration.CCM
{
	[DataContract]
	public class CCMPackTemplateData
	{
		public CCMPackTemplateData()
		{
			Initialize();
		}

		[DataMember]
		public CCMDocumentTemplateIdentityCollection DocumentTemplates { get; set; }

		[DataMember]
		public CCMImportSlotCollection ImportSlots { get; set; }

		/// <summary>
		/// Both collections start empty, also before deserialization, so a stream that omits one
		/// yields an empty collection rather than null.
		/// </summary>
		private void Initialize()
		{
			DocumentTemplates = new CCMDocumentTemplateIdentityCollection();
			ImportSlots = new CCMImportSlotCollection();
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
