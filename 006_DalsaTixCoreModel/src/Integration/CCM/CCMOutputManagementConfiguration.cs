/*
 * Groups CCM output management settings: two import references, a brand, the recipients and the
 * sender.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;


namespace DalsaTix.Core.Model.Integration.CCM
{
	[DataContract]
	public class CCMOutputManagementConfiguration
	{
		public CCMOutputManagementConfiguration()
		{
			Initialize();
		}

		[DataMember]
		public string ImportRequestReference { get; set; }

		[DataMember]
		public string ImportCorrespondenceReference { get; set; }

		[DataMember]
		public CCMRecipientCollection Recipients { get; set; }

		[DataMember]
		public CCMSender Sender { get; set; }

		[DataMember]
		public string Brand { get; set; }

		/// <summary>
		/// Only the two objects are created; ImportRequestReference, ImportCorrespondenceReference
		/// and Brand stay null until set.
		/// </summary>
		private void Initialize()
		{
			Recipients = new CCMRecipientCollection();
			Sender = new CCMSender();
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
