/*
 * Holds the CCM sender's contact items. CCMOutputManagementConfiguration creates one by default.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Scripting;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;


namespace DalsaTix.Core.Model.Integration.CCM
{
	[DataContract]
	public class CCMSender
	{
		public CCMSender()
		{
			Initialize();
		}

		[DataMember]
		public CCMContactItemCollection ContactItems { get; set; }

		/// <summary>
		/// Also runs before deserialization, so a sender read without contact items has an empty
		/// collection.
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
