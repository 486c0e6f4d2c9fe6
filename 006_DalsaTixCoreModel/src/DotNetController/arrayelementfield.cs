using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// Defines meta-data for a property of a .NET object that represented as an arrayelement field.
	/// </summary>
	[DataContract]
	[Serializable]
	[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
	public class arrayelementfield
	{
		/// <summary>
		/// Gets or sets arrayelement name value.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
		[XmlAttribute]
		[DataMember]
		public string name { get; set; }

		/// <summary>
		/// Gets or sets property source.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
		[XmlAttribute]
		[DataMember]
		public string source { get; set; }

		/// <summary>
		/// Gets or sets the property type.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
		[XmlAttribute]
		[DataMember]
		public string type { get; set; }

		/// <summary>
		/// Gets or sets to specify arrayelement value
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
		[XmlAttribute]
		[DataMember]
		public string value { get; set; }

		/// <summary>
		/// Gets or sets the field to specify the name of the property to get the value from.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
		[XmlAttribute]
		[DataMember]
		public string field { get; set; }

	}
}
