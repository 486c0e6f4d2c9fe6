/*
 * Holds one name and value pair of CCM contact data, kept in contact item collections.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Integration.CCM
{
	[DataContract]
	public class CCMContactItem
	{
		public CCMContactItem()
		{
			Initialize();
		}

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Value { get; set; }

		/// <summary>
		/// Sets nothing, so Name and Value stay null unless assigned or read from the stream.
		/// </summary>
		private void Initialize()
		{
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
