/*
 * Describes one CCM recipient as a recipient type plus a collection of contact items.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Integration.CCM
{
	[DataContract]
	public class CCMRecipient
	{
		public CCMRecipient() 
		{
			Initialize();
		}

		[DataMember]
		public CCMContactItemCollection ContactItems { get; set; }

		[DataMember]
		public string RecipientType { get; set; }

		/// <summary>
		/// RecipientType is left null; only the contact collection is created.
		/// </summary>
		private void Initialize()
		{
			ContactItems = new CCMContactItemCollection();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
