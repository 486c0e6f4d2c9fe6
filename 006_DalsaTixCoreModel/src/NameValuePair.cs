/*
 * Serializable name and value string pair; the parameterless constructor leaves both null, and the
 * other constructor sets both.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model
{
	[DataContract]
	public class NameValuePair
	{
		public NameValuePair()
		{ }

		public NameValuePair(string name, string value)
		{
			this.Name = name;
			this.Value = value;
		}

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Value { get; set; }
	}
}
