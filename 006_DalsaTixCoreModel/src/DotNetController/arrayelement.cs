using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.DotNetController
{
	/// <summary>
	/// Defines meta-data for a .NET method call.
	/// </summary>
	[DataContract]
	[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "arrayelement is a proper name for us.")]
	[Serializable]
	public class arrayelement
	{
		/// <summary>
		/// Gets or sets possible object properties represented as <see cref="arrayelementfield"/> array.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
		[XmlElement("arrayelementfield", Form = XmlSchemaForm.Unqualified)]
		[DataMember]
		public arrayelementfieldCollection arrayelementfield { get; set; }

		/// <summary>
		/// Gets or sets arrayelement type.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
		[XmlAttribute]
		[DataMember]
		public string type { get; set; }

	}
}
